// Tween library replacement: what a callback with parameters receives (the values given with the callback).
namespace Holoville.HOTween
{
	public class TweenEvent
	{
		internal TweenEvent(object[] p_parms)
		{
			parms = p_parms;
		}

		/// <summary>The values given after the callback (OnComplete(f, a, b) gives { a, b }); null if none were given.</summary>
		public object[] parms { get; private set; }
	}
}
