// Tween library replacement: the entry point (To, Punch, Shake, Kill, look-ups) and the list of running tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>Starts and finds tweens. The tweens advance in the Update of a runner behaviour on a GameObject
	/// named "HOTween", made at the first use; when that object is destroyed (EngineLoop.ResetScene,
	/// Application.LoadLevel) every tween is dropped, and the next use makes a new runner.</summary>
	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static HOTweenRunner runner;

		/// <summary>Changes the properties named in p_parms of p_target, from their values when the tween starts
		/// (after its delay) to the given ones, over p_duration seconds per loop.</summary>
		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			if (p_parms == null) p_parms = new TweenParms();
			Tweener tweener = new Tweener(p_target, p_duration, p_parms);
			if (p_target == null)
			{
				Debug.LogWarning("HOTween.To: the target is null; nothing is tweened.");
				tweener.Kill();
				return tweener;
			}
			EnsureRunner();
			tweens.Add(tweener);
			return tweener;
		}

		/// <summary>Like To, with an elastic landing: the values shoot past the given ones and swing back and
		/// forth around them, settling there at the end. p_punchPeriod is the length of one swing as a share of the
		/// duration; p_punchAmplitude above 1 makes the swings larger.</summary>
		public static Tweener Punch(object p_target, float p_duration, TweenParms p_parms, float p_punchAmplitude, float p_punchPeriod)
		{
			if (p_parms == null) p_parms = new TweenParms();
			p_parms.Ease(EaseType.EaseOutElastic, p_punchAmplitude, p_punchPeriod);
			return To(p_target, p_duration, p_parms);
		}

		/// <summary>Shakes the properties: each jumps to the given value and swings back and forth around its own
		/// value, the swings dying away, ending where it was. p_shakePeriod is the length of one swing as a share of
		/// the duration; p_shakeAmplitude above 1 makes the swings larger.</summary>
		public static Tweener Shake(object p_target, float p_duration, TweenParms p_parms, float p_shakeAmplitude, float p_shakePeriod)
		{
			if (p_parms == null) p_parms = new TweenParms();
			p_parms.Ease(EaseType.EaseOutElastic, p_shakeAmplitude, p_shakePeriod);
			foreach (TweenParms.PropEntry e in p_parms.props) e.plugin.isFrom = true;
			return To(p_target, p_duration, p_parms);
		}

		/// <summary>Kills the tweens with that id; returns how many.</summary>
		public static int Kill(string p_id)
		{
			if (p_id == null) return 0;
			return KillWhere(t => t.id == p_id);
		}

		/// <summary>Kills the tweens of that target; returns how many.</summary>
		public static int Kill(object p_target)
		{
			if (p_target == null) return 0;
			return KillWhere(t => ReferenceEquals(t.target, p_target));
		}

		/// <summary>The running tweens with that id (and the completed ones kept by autoKillOnComplete = false).
		/// Tweens are never nested here, so p_includeNestedTweens changes nothing.</summary>
		public static List<IHOTweenComponent> GetTweensById(string p_id, bool p_includeNestedTweens = false)
		{
			List<IHOTweenComponent> found = new List<IHOTweenComponent>();
			if (p_id == null) return found;
			foreach (Tweener t in Current()) if (t.id == p_id) found.Add(t);
			return found;
		}

		/// <summary>The running tweens of that target. p_includeNestedTweens changes nothing (see GetTweensById).</summary>
		public static List<Tweener> GetTweenersByTarget(object p_target, bool p_includeNestedTweens = false)
		{
			List<Tweener> found = new List<Tweener>();
			if (p_target == null) return found;
			foreach (Tweener t in Current()) if (ReferenceEquals(t.target, p_target)) found.Add(t);
			return found;
		}

		static int KillWhere(Predicate<Tweener> match)
		{
			int count = 0;
			foreach (Tweener t in Current())
			{
				if (!match(t)) continue;
				t.Kill();
				count++;
			}
			return count;
		}

		// A copy of the list, so that callers and callbacks may start or kill tweens while it is walked.
		static Tweener[] Current()
		{
			DropIfRunnerGone();
			return tweens.ToArray();
		}

		static void EnsureRunner()
		{
			DropIfRunnerGone();
			if (!ReferenceEquals(runner, null)) return;
			GameObject go = new GameObject("HOTween");
			runner = go.AddComponent<HOTweenRunner>();
		}

		// The runner's object was destroyed without its OnDestroy reaching us (or before): forget its tweens.
		static void DropIfRunnerGone()
		{
			if (!ReferenceEquals(runner, null) && runner == null) Drop();
		}

		static void Drop()
		{
			runner = null;
			Tweener[] all = tweens.ToArray();
			tweens.Clear();
			foreach (Tweener t in all) t.Kill();
		}

		internal static void Remove(Tweener t)
		{
			tweens.Remove(t);
		}

		/// <summary>Called by the runner each frame.</summary>
		internal static void Advance(HOTweenRunner from, float dt)
		{
			if (!ReferenceEquals(from, runner)) return;
			foreach (Tweener t in tweens.ToArray())
			{
				if (t.isKilled) continue;
				try { t.Advance(dt); }
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		/// <summary>Called by the runner when its object is destroyed.</summary>
		internal static void RunnerDestroyed(HOTweenRunner from)
		{
			if (ReferenceEquals(from, runner)) Drop();
		}
	}

	/// <summary>The behaviour that advances the tweens, on the GameObject "HOTween".</summary>
	internal sealed class HOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			HOTween.Advance(this, Time.deltaTime);
		}

		void OnDestroy()
		{
			HOTween.RunnerDestroyed(this);
		}
	}
}
