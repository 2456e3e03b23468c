// Tween library replacement: the ease curves (maps a tween's time fraction to its progress fraction).
using System;
using UnityEngine;

namespace Holoville.HOTween.Core.Easing
{
	/// <summary>Ease math. Each family has an "in" curve f(t) (slow start); "out" is 1 - f(1 - t) and "in-out"
	/// runs the in curve over the first half and the out curve over the second. Back and Elastic leave 0..1
	/// on the way (overshoot), every curve starts at 0 and ends at 1.</summary>
	public static class EaseCurves
	{
		const float BackOvershoot = 1.70158f;

		// Numbered as EaseType counts them; the families that no named EaseType uses are left out.
		enum Family { Sine, Quad, Cubic, Expo = 5, Elastic = 7, Back, Bounce }

		/// <summary>The progress at time fraction t (0..1). amplitude and period shape the elastic curves
		/// (0 = their defaults: amplitude 1, period 0.3 of the duration, 0.45 for in-out).</summary>
		public static float Evaluate(EaseType type, float t, float amplitude, float period)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			if (type == EaseType.Linear) return t;
			int index = (int)type - 1;
			Family family = (Family)(index / 3);
			switch (index % 3)
			{
				case 0: return In(family, t, amplitude, period);
				case 1: return 1f - In(family, 1f - t, amplitude, period);
				default:
					if (period <= 0f) period = 0.45f;
					return t < 0.5f
						? In(family, t * 2f, amplitude, period) * 0.5f
						: 1f - In(family, 2f - t * 2f, amplitude, period) * 0.5f;
			}
		}

		static float In(Family family, float t, float amplitude, float period)
		{
			switch (family)
			{
				case Family.Sine: return 1f - (float)Math.Cos(t * Math.PI / 2.0);
				case Family.Quad: return t * t;
				case Family.Cubic: return t * t * t;
				case Family.Expo: return t <= 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (t - 1.0));
				case Family.Back: return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
				case Family.Bounce: return 1f - BounceOut(1f - t);
				default: return ElasticIn(t, amplitude, period);
			}
		}

		// A sine wave whose size grows exponentially towards the end; the wave's phase is chosen so that
		// it is 0 at t = 0 and reaches -1 (i.e. progress 1 after the sign flip) at t = 1.
		static float ElasticIn(float t, float amplitude, float period)
		{
			if (period <= 0f) period = 0.3f;
			float phase;
			if (amplitude <= 1f)
			{
				amplitude = 1f;
				phase = period / 4f;
			}
			else phase = period / (2f * Mathf.PI) * (float)Math.Asin(1.0 / amplitude);
			float u = t - 1f;
			return -(amplitude * (float)Math.Pow(2.0, 10.0 * u) * (float)Math.Sin((u - phase) * 2.0 * Math.PI / period));
		}

		// Four falling parabolas of shrinking height, touching 1 at their ends: a ball dropped on the floor.
		static float BounceOut(float t)
		{
			const float k = 7.5625f;
			if (t < 1f / 2.75f) return k * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return k * t * t + 0.984375f;
		}
	}
}
