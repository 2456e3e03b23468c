// Tween library replacement: what a callback with parameters receives (the tween and the values given with the callback).
namespace Holoville.HOTween
{
	public class TweenEvent
	{
		internal TweenEvent(IHOTweenComponent p_tween, object[] p_parms)
		{
			tween = p_tween;
			parms = p_parms;
		}

		/// <summary>The tween that calls.</summary>
		public IHOTweenComponent tween { get; private set; }

		/// <summary>The values given after the callback (OnComplete(f, a, b) gives { a, b }); null if none were given.</summary>
		public object[] parms { get; private set; }
	}
}
