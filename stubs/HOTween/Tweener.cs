// Tween library replacement: a running tween (Tweener), the interface of tween objects, and the property access by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>What HOTween.GetTweensById returns.</summary>
	public interface IHOTweenComponent
	{
		/// <summary>Stops the tween where it is and removes it; no callback is called.</summary>
		void Kill();
	}

	/// <summary>Changes properties of one target over time; made by HOTween.To / Punch / Shake and advanced every
	/// frame by the runner (HOTween's object) with Time.deltaTime.</summary>
	public class Tweener : IHOTweenComponent
	{
		readonly List<PropertyTween> props = new List<PropertyTween>();
		readonly float duration;
		readonly int loops;
		readonly LoopType loopType;
		readonly float easeAmplitude, easePeriod;
		readonly TweenCallbackSlot onUpdate, onStepComplete, onComplete;
		float delayLeft, elapsed;
		int completedLoops;
		bool started, paused, complete, killed;

		internal readonly string id;

		internal Tweener(object p_target, float p_duration, TweenParms p)
		{
			target = p_target;
			duration = p_duration;
			id = p.id;
			easeType = p.easeType;
			easeAmplitude = p.easeAmplitude;
			easePeriod = p.easePeriod;
			delayLeft = p.delay;
			loops = p.loops;
			loopType = p.loopType;
			onUpdate = p.onUpdate;
			onStepComplete = p.onStepComplete;
			onComplete = p.onComplete;
			autoKillOnComplete = true;
			if (p_target == null) return;
			foreach (TweenParms.PropEntry e in p.props)
			{
				PropertyTween pt = PropertyTween.Find(p_target, e.name, e.plugin);
				if (pt != null) props.Add(pt);
			}
		}

		/// <summary>The object whose properties change.</summary>
		public object target { get; private set; }

		/// <summary>The ease; may be changed while the tween runs (it acts from the next frame on).</summary>
		public EaseType easeType { get; set; }

		/// <summary>true (the default): the tween is removed when it completes.</summary>
		public bool autoKillOnComplete { get; set; }

		/// <summary>true when the tween drives no property: none could be found, or it was killed.</summary>
		public bool isEmpty { get { return props.Count == 0; } }

		/// <summary>With LoopType.Yoyo / YoyoInverse: the current loop runs from the end back to the start. In an
		/// OnStepComplete callback it still tells the loop that has just ended.</summary>
		public bool isLoopingBack
		{
			get { return (loopType == LoopType.Yoyo || loopType == LoopType.YoyoInverse) && completedLoops % 2 == 1; }
		}

		/// <summary>Goes on after Pause.</summary>
		public void Play() { paused = false; }

		/// <summary>Stops advancing, keeping the tween and its values.</summary>
		public void Pause() { paused = true; }

		public void Kill()
		{
			if (killed) return;
			killed = true;
			props.Clear();
			HOTween.Remove(this);
		}

		internal bool isKilled { get { return killed; } }

		/// <summary>Moves the tween on by dt seconds: the delay first, then the loops; values are written and the
		/// callbacks called. A target that was destroyed ends the tween without callbacks.</summary>
		internal void Advance(float dt)
		{
			if (killed || paused || complete) return;
			if (TargetDestroyed()) { Kill(); return; }
			if (delayLeft > 0f)
			{
				delayLeft -= dt;
				if (delayLeft > 0f) return;
				dt = -delayLeft;
				delayLeft = 0f;
			}
			if (!started)
			{
				started = true;
				Startup();
			}
			elapsed += dt;
			while (true)
			{
				if (duration > 0f && elapsed < duration)
				{
					Apply(elapsed / duration);
					Fire(onUpdate);
					return;
				}
				Apply(1f);
				if (loops >= 0 && completedLoops + 1 >= Math.Max(1, loops))
				{
					complete = true;
					Fire(onUpdate);
					Fire(onStepComplete);
					Fire(onComplete);
					if (autoKillOnComplete) Kill();
					return;
				}
				Fire(onStepComplete);
				completedLoops++;
				elapsed = duration > 0f ? elapsed - duration : 0f;
				if (killed || paused || duration <= 0f)
				{
					if (!killed) Fire(onUpdate);
					return;
				}
			}
		}

		bool TargetDestroyed()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return !ReferenceEquals(o, null) && o == null;
		}

		void Startup()
		{
			for (int i = props.Count - 1; i >= 0; i--)
				if (!props[i].Startup()) props.RemoveAt(i);
		}

		// Writes the values for the position f (0..1) inside the current loop.
		void Apply(float f)
		{
			float progress;
			if (isLoopingBack && loopType == LoopType.Yoyo) progress = EaseCurves.Evaluate(easeType, 1f - f, easeAmplitude, easePeriod);
			else if (isLoopingBack) progress = 1f - EaseCurves.Evaluate(easeType, f, easeAmplitude, easePeriod);
			else progress = EaseCurves.Evaluate(easeType, f, easeAmplitude, easePeriod);
			int increments = loopType == LoopType.Incremental ? completedLoops : 0;
			foreach (PropertyTween pt in props.ToArray()) pt.Set(pt.plugin.Evaluate(progress, increments));
		}

		void Fire(TweenCallbackSlot slot)
		{
			if (slot == null) return;
			try { slot.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	/// <summary>One public property or field of a target, read and written by reflection, and its plugin.</summary>
	internal sealed class PropertyTween
	{
		readonly object target;
		readonly string name;
		readonly PropertyInfo property;
		readonly FieldInfo fieldInfo;
		internal readonly ABSTweenPlugin plugin;

		PropertyTween(object target, string name, PropertyInfo property, FieldInfo fieldInfo, ABSTweenPlugin plugin)
		{
			this.target = target;
			this.name = name;
			this.property = property;
			this.fieldInfo = fieldInfo;
			this.plugin = plugin;
		}

		Type type { get { return property != null ? property.PropertyType : fieldInfo.FieldType; } }

		internal static PropertyTween Find(object target, string name, ABSTweenPlugin plugin)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
			Type t = target.GetType();
			PropertyInfo p = null;
			try { p = t.GetProperty(name, flags); }
			catch (AmbiguousMatchException) { for (Type b = t; b != null && p == null; b = b.BaseType) p = b.GetProperty(name, flags | BindingFlags.DeclaredOnly); }
			if (p != null && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
				return new PropertyTween(target, name, p, null, plugin);
			FieldInfo f = t.GetField(name, flags);
			if (f != null && !f.IsInitOnly && !f.IsLiteral) return new PropertyTween(target, name, null, f, plugin);
			Debug.LogWarning("HOTween: " + t.Name + " has no public writable property or field \"" + name + "\"; it is not tweened.");
			return null;
		}

		internal bool Startup()
		{
			if (plugin.Startup(Get(), type)) return true;
			Debug.LogWarning("HOTween: the value given for " + target.GetType().Name + "." + name + " (" + type.Name + ") cannot be tweened; it is skipped.");
			return false;
		}

		object Get() { return property != null ? property.GetValue(target, null) : fieldInfo.GetValue(target); }

		internal void Set(object value)
		{
			if (property != null) property.SetValue(target, value, null);
			else fieldInfo.SetValue(target, value);
		}
	}
}
