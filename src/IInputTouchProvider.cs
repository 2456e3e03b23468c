namespace Framework
{
	/// <summary>
	/// A source of touch input: Process reads the device once a frame and sends the touch events;
	/// touch_data is the touch it follows.
	/// </summary>
	public interface IInputTouchProvider
	{
		InputTouchData touch_data { get; }

		void Process();
	}
}
