// Tween library replacement: the path plugin (a Vector3 property moves along a list of points).
using System;
using System.Collections.Generic;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	/// <summary>Moves a Vector3 property (position, localPosition, localScale, localEulerAngles...) through the
	/// given points at an even speed. The path starts at the property's value when the tween starts; the first
	/// point is skipped when it is that value already. The progress fraction is a share of the path's length,
	/// so an ease acts on the whole path; a progress outside 0..1 (Back, Elastic) goes on past the ends along
	/// the first or last direction.</summary>
	public class PlugVector3Path : ABSTweenPlugin
	{
		const int SamplesPerSegment = 24;

		readonly Vector3[] waypoints;
		readonly PathType pathType;

		// The path measured: sample points and the length of the path up to each of them.
		Vector3[] samples;
		float[] lengthAt;
		Vector3 loopShift;

		public PlugVector3Path(Vector3[] p_path) : this(p_path, PathType.Curved) { }

		public PlugVector3Path(Vector3[] p_path, PathType p_type)
		{
			waypoints = p_path == null ? new Vector3[0] : (Vector3[])p_path.Clone();
			pathType = p_type;
		}

		internal override bool Startup(object current, Type propertyType)
		{
			if (propertyType != typeof(Vector3) || !(current is Vector3)) return false;
			Vector3 from = (Vector3)current;
			List<Vector3> points = new List<Vector3> { from };
			for (int i = 0; i < waypoints.Length; i++)
			{
				Vector3 p = isRelative ? from + waypoints[i] : waypoints[i];
				if (i == 0 && (p - from).sqrMagnitude < 1e-10f) continue;
				points.Add(p);
			}
			loopShift = points[points.Count - 1] - points[0];
			Measure(points.ToArray());
			return true;
		}

		internal override object Evaluate(float t, int increments)
		{
			Vector3 shift = loopShift * increments;
			int last = samples.Length - 1;
			float total = lengthAt[last];
			if (last == 0 || total <= 0f) return samples[0] + shift;
			if (t <= 0f) return samples[0] + Direction(false) * (t * total) + shift;
			if (t >= 1f) return samples[last] + Direction(true) * ((t - 1f) * total) + shift;

			float distance = t * total;
			int lo = 0, hi = last;
			while (hi - lo > 1)
			{
				int mid = (lo + hi) / 2;
				if (lengthAt[mid] <= distance) lo = mid; else hi = mid;
			}
			float span = lengthAt[hi] - lengthAt[lo];
			float f = span > 0f ? (distance - lengthAt[lo]) / span : 0f;
			return Vector3.LerpUnclamped(samples[lo], samples[hi], f) + shift;
		}

		// The direction in which the path leaves its first point (atEnd false) or reaches its last one (atEnd true).
		Vector3 Direction(bool atEnd)
		{
			int last = samples.Length - 1;
			Vector3 end = atEnd ? samples[last] : samples[0];
			for (int i = 1; i <= last; i++)
			{
				Vector3 d = atEnd ? end - samples[last - i] : samples[i] - end;
				if (d.sqrMagnitude > 1e-12f) return d.normalized;
			}
			return Vector3.zero;
		}

		void Measure(Vector3[] points)
		{
			List<Vector3> list = new List<Vector3> { points[0] };
			for (int seg = 0; seg < points.Length - 1; seg++)
			{
				if (pathType == PathType.Linear) { list.Add(points[seg + 1]); continue; }
				Vector3 p0 = seg > 0 ? points[seg - 1] : points[0] * 2f - points[1];
				Vector3 p3 = seg + 2 < points.Length ? points[seg + 2] : points[seg + 1] * 2f - points[seg];
				for (int s = 1; s <= SamplesPerSegment; s++)
				{
					float u = s / (float)SamplesPerSegment;
					list.Add(pathType == PathType.CatmullRom
						? Centripetal(p0, points[seg], points[seg + 1], p3, u)
						: Uniform(p0, points[seg], points[seg + 1], p3, u));
				}
			}
			samples = list.ToArray();
			lengthAt = new float[samples.Length];
			for (int i = 1; i < samples.Length; i++)
				lengthAt[i] = lengthAt[i - 1] + (samples[i] - samples[i - 1]).magnitude;
		}

		// The uniform spline: the tangent at each inner point is half the chord between its neighbours.
		static Vector3 Uniform(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
		{
			float u2 = u * u, u3 = u2 * u;
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
		}

		// The centripetal spline: the knots are spaced by the square root of the distance between points, and
		// the point is found by repeated linear blends between them.
		static Vector3 Centripetal(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
		{
			float t0 = 0f;
			float t1 = t0 + Knot(p0, p1);
			float t2 = t1 + Knot(p1, p2);
			float t3 = t2 + Knot(p2, p3);
			float t = t1 + (t2 - t1) * u;
			Vector3 a1 = Blend(p0, p1, t0, t1, t);
			Vector3 a2 = Blend(p1, p2, t1, t2, t);
			Vector3 a3 = Blend(p2, p3, t2, t3, t);
			Vector3 b1 = Blend(a1, a2, t0, t2, t);
			Vector3 b2 = Blend(a2, a3, t1, t3, t);
			return Blend(b1, b2, t1, t2, t);
		}

		static float Knot(Vector3 a, Vector3 b)
		{
			return Mathf.Max(1e-4f, Mathf.Sqrt((b - a).magnitude));
		}

		static Vector3 Blend(Vector3 a, Vector3 b, float ta, float tb, float t)
		{
			return a * ((tb - t) / (tb - ta)) + b * ((t - ta) / (tb - ta));
		}
	}
}
