// Tween library replacement: the base of the plugins that move one property from its start to its end.
using System;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
	/// <summary>Drives the value of one property of a tween's target. Startup runs once, when the tween's
	/// delay is over, with the property's value at that moment; Evaluate then gives the value at each eased
	/// progress fraction (0 = start, 1 = end; overshooting eases give values outside 0..1).</summary>
	public abstract class ABSTweenPlugin
	{
		internal ABSTweenPlugin() { }

		/// <summary>The end value is added to the start value instead of being the end value.</summary>
		internal bool isRelative;

		/// <summary>The tween runs from the given value to the property's current value (Shake).</summary>
		internal bool isFrom;

		/// <summary>Takes the property's current value; false if the plugin cannot drive a property of that type.</summary>
		internal abstract bool Startup(object current, Type propertyType);

		/// <summary>The value at progress t, after that many incremental loops (0 unless LoopType.Incremental).</summary>
		internal abstract object Evaluate(float t, int increments);
	}

	/// <summary>The plugin made for a plain value given to TweenParms.Prop: float, int, Vector2, Vector3, Color
	/// or string (a string is typed in, character by character, over the old text).</summary>
	internal sealed class PlugValue : ABSTweenPlugin
	{
		readonly object given;
		object start, end;

		internal PlugValue(object value, bool relative)
		{
			given = value;
			isRelative = relative;
		}

		internal override bool Startup(object current, Type propertyType)
		{
			object value = ValueMath.Convert(given, propertyType);
			if (value == null || current == null) return false;
			if (isFrom)
			{
				start = value;
				end = current;
			}
			else
			{
				start = current;
				end = isRelative ? ValueMath.Add(current, value) : value;
			}
			return end != null;
		}

		internal override object Evaluate(float t, int increments)
		{
			object a = start, b = end;
			if (increments != 0)
			{
				object offset = ValueMath.Scale(ValueMath.Sub(end, start), increments);
				if (offset != null)
				{
					a = ValueMath.Add(a, offset);
					b = ValueMath.Add(b, offset);
				}
			}
			return ValueMath.Lerp(a, b, t);
		}
	}

	/// <summary>Arithmetic on the value types that tweens drive. null = not possible for that type.</summary>
	internal static class ValueMath
	{
		/// <summary>value as a value of the property's type (numbers between float and int, Vector3 and Vector2).</summary>
		internal static object Convert(object value, Type type)
		{
			if (value == null) return null;
			if (type.IsInstanceOfType(value)) return value;
			if (type == typeof(float) && IsNumber(value)) return System.Convert.ToSingle(value);
			if (type == typeof(int) && IsNumber(value)) return (int)Math.Round(System.Convert.ToDouble(value));
			if (type == typeof(Vector2) && value is Vector3) return (Vector2)(Vector3)value;
			if (type == typeof(Vector3) && value is Vector2) return (Vector3)(Vector2)value;
			if (type == typeof(string)) return value.ToString();
			return null;
		}

		static bool IsNumber(object v)
		{
			return v is float || v is int || v is double || v is long || v is short || v is byte || v is decimal;
		}

		internal static object Add(object a, object b)
		{
			if (a is float) return (float)a + (float)b;
			if (a is int) return (int)a + (int)b;
			if (a is Vector3) return (Vector3)a + (Vector3)b;
			if (a is Vector2) return (Vector2)a + (Vector2)b;
			if (a is Color) return (Color)a + (Color)b;
			if (a is string) return (string)a + (string)b;
			return null;
		}

		internal static object Sub(object a, object b)
		{
			if (a is float) return (float)a - (float)b;
			if (a is int) return (int)a - (int)b;
			if (a is Vector3) return (Vector3)a - (Vector3)b;
			if (a is Vector2) return (Vector2)a - (Vector2)b;
			if (a is Color) return (Color)a - (Color)b;
			return null;
		}

		internal static object Scale(object a, float k)
		{
			if (a is float) return (float)a * k;
			if (a is int) return (int)Math.Round((int)a * k);
			if (a is Vector3) return (Vector3)a * k;
			if (a is Vector2) return (Vector2)a * k;
			if (a is Color) return (Color)a * k;
			return null;
		}

		/// <summary>a + (b - a) * t, not clamped (overshooting eases); an int is rounded, a string shows the first
		/// t-th part of b followed by what is left of a.</summary>
		internal static object Lerp(object a, object b, float t)
		{
			if (a is float) return Mathf.LerpUnclamped((float)a, (float)b, t);
			if (a is int) return (int)Math.Round(Mathf.LerpUnclamped((int)a, (int)b, t));
			if (a is Vector3) return Vector3.LerpUnclamped((Vector3)a, (Vector3)b, t);
			if (a is Vector2) return Vector2.LerpUnclamped((Vector2)a, (Vector2)b, t);
			if (a is Color) return Color.LerpUnclamped((Color)a, (Color)b, t);
			if (a is string)
			{
				string from = (string)a, to = (string)b;
				int shown = (int)Math.Round(Mathf.Clamp01(t) * to.Length);
				return to.Substring(0, shown) + (from.Length > shown ? from.Substring(shown) : "");
			}
			return b;
		}
	}
}
