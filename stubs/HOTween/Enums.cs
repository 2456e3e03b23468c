// Tween library replacement: the ease, loop and path kinds that tweens are given.
namespace Holoville.HOTween
{
	/// <summary>How a tween's progress is shaped over its duration (see Core.Easing.EaseCurves).
	/// After Linear the kinds come in threes per curve family (Sine, Quad, Cubic, Quart, Quint, Expo, Circ,
	/// Elastic, Back, Bounce): in, out, in-out. Only the kinds that the game uses are named.</summary>
	public enum EaseType
	{
		Linear,
		EaseInSine = 1,
		EaseInQuad = 4, EaseOutQuad,
		EaseInOutCubic = 9,
		EaseInExpo = 16, EaseInOutExpo = 18,
		EaseOutElastic = 23, EaseInOutElastic,
		EaseInBack, EaseOutBack,
		EaseOutBounce = 29
	}

	/// <summary>What a tween does when a loop ends and more loops follow.</summary>
	public enum LoopType
	{
		/// <summary>Jump back to the start and play forward again.</summary>
		Restart,
		/// <summary>Every other loop plays backwards in time (the ease is reversed too).</summary>
		Yoyo,
		/// <summary>Every other loop goes from the end back to the start with the same ease shape as the forward one.</summary>
		YoyoInverse,
		/// <summary>Each loop starts where the last one ended, adding the change again.</summary>
		Incremental
	}

	/// <summary>How a path plugin joins its points.</summary>
	public enum PathType
	{
		/// <summary>Straight segments between the points.</summary>
		Linear,
		/// <summary>A smooth spline through every point (uniform Catmull-Rom).</summary>
		Curved,
		/// <summary>A smooth spline through every point that keeps tight to unevenly spaced points
		/// (centripetal Catmull-Rom: no loops or cusps).</summary>
		CatmullRom
	}
}
