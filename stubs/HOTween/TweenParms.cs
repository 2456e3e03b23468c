// Tween library replacement: the settings of a tween (properties and their end values, ease, delay, loops, id, callbacks).
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween
{
	/// <summary>Collected with chained calls and handed to HOTween.To. A callback set again replaces the one set
	/// before (OnComplete(A).OnComplete(B) calls only B).</summary>
	public class TweenParms
	{
		internal struct PropEntry
		{
			public string name;
			public ABSTweenPlugin plugin;
		}

		internal readonly List<PropEntry> props = new List<PropEntry>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal float easeAmplitude, easePeriod;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal string id;
		internal TweenCallbackSlot onUpdate, onStepComplete, onComplete;

		/// <summary>Tweens the target's public property or field p_propName to p_endVal: a value of the member's
		/// type (a number is converted between int and float) or a plugin such as PlugVector3Path.</summary>
		public TweenParms Prop(string p_propName, object p_endVal)
		{
			ABSTweenPlugin plugin = p_endVal as ABSTweenPlugin ?? new PlugValue(p_endVal, false);
			props.Add(new PropEntry { name = p_propName, plugin = plugin });
			return this;
		}

		/// <summary>Drops the properties set so far and tweens only this one; p_isRelative: p_endVal is added to
		/// the value the property has when the tween starts.</summary>
		public TweenParms NewProp(string p_propName, object p_endVal, bool p_isRelative)
		{
			props.Clear();
			Prop(p_propName, p_endVal);
			props[0].plugin.isRelative = p_isRelative;
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		internal TweenParms Ease(EaseType p_easeType, float amplitude, float period)
		{
			easeType = p_easeType;
			easeAmplitude = amplitude;
			easePeriod = period;
			return this;
		}

		/// <summary>Seconds before the tween starts (once, not before each loop).</summary>
		public TweenParms Delay(float p_delay)
		{
			delay = p_delay;
			return this;
		}

		/// <summary>How many times the tween plays (-1: without end), restarting each time.</summary>
		public TweenParms Loops(int p_loops)
		{
			return Loops(p_loops, LoopType.Restart);
		}

		public TweenParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}

		/// <summary>A name for HOTween.GetTweensById / HOTween.Kill(id); several tweens may share it.</summary>
		public TweenParms Id(string p_id)
		{
			id = p_id;
			return this;
		}

		/// <summary>Called each frame in which the tween changed its target.</summary>
		public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function)
		{
			onUpdate = new TweenCallbackSlot(p_function);
			return this;
		}

		/// <summary>Called at the end of each loop (the last one too).</summary>
		public TweenParms OnStepComplete(TweenDelegate.TweenCallback p_function)
		{
			onStepComplete = new TweenCallbackSlot(p_function);
			return this;
		}

		/// <summary>Called once, when the last loop has ended.</summary>
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = new TweenCallbackSlot(p_function);
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onComplete = new TweenCallbackSlot(p_function, p_funcParms);
			return this;
		}
	}

	/// <summary>One callback of a tween: without arguments, or with a TweenEvent carrying the given values.</summary>
	internal sealed class TweenCallbackSlot
	{
		readonly TweenDelegate.TweenCallback plain;
		readonly TweenDelegate.TweenCallbackWParms withEvent;
		readonly object[] parms;

		internal TweenCallbackSlot(TweenDelegate.TweenCallback function)
		{
			plain = function;
		}

		internal TweenCallbackSlot(TweenDelegate.TweenCallbackWParms function, object[] funcParms)
		{
			withEvent = function;
			parms = funcParms != null && funcParms.Length > 0 ? funcParms : null;
		}

		internal void Invoke()
		{
			if (plain != null) plain();
			else if (withEvent != null) withEvent(new TweenEvent(parms));
		}
	}
}
