// Tween library replacement: the callback types a tween calls (each update, end of each loop, end).
namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		/// <summary>A callback without arguments.</summary>
		public delegate void TweenCallback();

		/// <summary>A callback that receives the tween and the values given when it was set.</summary>
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}
