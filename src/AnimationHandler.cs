using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays named animations on the Animators of the game's objects and calls back when an
/// animation has run its time (the length of the Animator's current state; animationTime for an
/// object without Animator). It remembers the animation each object plays last.
/// </summary>
public class AnimationHandler : MonoBehaviour
{
	#region Singleton
	public static AnimationHandler get { get { return Singleton<AnimationHandler>.Instance; } }
	#endregion

	public float animationTime = 1f;

	private class AnimatedObject
	{
		public Animator animator;
		public string lastAnimation;
		public Coroutine waiting;
	}

	private Dictionary<GameObject, AnimatedObject> animatedObjects = new Dictionary<GameObject, AnimatedObject>();

	/// <summary>
	/// Takes the object's Animator in.
	/// </summary>
	public void Add(GameObject target)
	{
		Entry(target);
	}

	public void Remove(GameObject target)
	{
		if (target == null)
		{
			ForgetDestroyed();
			return;
		}

		AnimatedObject animated;
		if (animatedObjects.TryGetValue(target, out animated))
		{
			StopWaiting(animated);
			animatedObjects.Remove(target);
		}
	}

	public void Play(GameObject target, string animationName)
	{
		Play(target, animationName, 0f);
	}

	/// <summary>
	/// Plays the animation from the given point of it (0 = start, 1 = end).
	/// </summary>
	public void Play(GameObject target, string animationName, float normalizedTime)
	{
		AnimatedObject animated = Entry(target);
		if (animated == null)
			return;

		StopWaiting(animated);
		PlayOn(animated, animationName, normalizedTime);
	}

	/// <summary>
	/// Plays the animation and calls the method when it has run its time.
	/// </summary>
	public void Play(GameObject target, string animationName, Action returnMethod)
	{
		AnimatedObject animated = Entry(target);
		if (animated == null)
			return;

		StopWaiting(animated);
		PlayOn(animated, animationName, 0f);
		animated.waiting = StartCoroutine(AfterAnimation(target, animated, returnMethod, null));
	}

	/// <summary>
	/// Plays the animation, then the return animation when it has run its time.
	/// </summary>
	public void Play(GameObject target, string animationName, string returnAnimation)
	{
		AnimatedObject animated = Entry(target);
		if (animated == null)
			return;

		StopWaiting(animated);
		PlayOn(animated, animationName, 0f);
		animated.waiting = StartCoroutine(AfterAnimation(target, animated, null, returnAnimation));
	}

	/// <summary>
	/// Stops the animation if it is the one the object plays (its callback is dropped).
	/// </summary>
	public void Stop(GameObject target, string animationName)
	{
		AnimatedObject animated = Find(target);
		if (animated == null || animated.lastAnimation != animationName)
			return;

		StopOn(animated);
	}

	/// <summary>
	/// Stops whatever animation the object plays last.
	/// </summary>
	public void StopLast(GameObject target)
	{
		AnimatedObject animated = Find(target);
		if (animated == null)
			return;

		StopOn(animated);
	}

	private void PlayOn(AnimatedObject animated, string animationName, float normalizedTime)
	{
		animated.lastAnimation = animationName;

		if (animated.animator != null && !string.IsNullOrEmpty(animationName))
			animated.animator.Play(animationName, 0, normalizedTime);
	}

	private void StopOn(AnimatedObject animated)
	{
		StopWaiting(animated);
		animated.lastAnimation = null;
	}

	private IEnumerator AfterAnimation(GameObject target, AnimatedObject animated, Action returnMethod, string returnAnimation)
	{
		yield return new WaitForSeconds(AnimationLength(animated));

		animated.waiting = null;

		// An object destroyed meanwhile gets no callback.
		if (target == null)
		{
			animatedObjects.Remove(target);
			yield break;
		}

		if (returnMethod != null)
			returnMethod();
		else if (returnAnimation != null)
			PlayOn(animated, returnAnimation, 0f);
	}

	private float AnimationLength(AnimatedObject animated)
	{
		if (animated.animator == null)
			return animationTime;

		float speed = Mathf.Max(animated.animator.speed, 0.01f);
		return animated.animator.GetCurrentAnimatorStateInfo(0).length / speed;
	}

	private void StopWaiting(AnimatedObject animated)
	{
		if (animated.waiting != null)
		{
			StopCoroutine(animated.waiting);
			animated.waiting = null;
		}
	}

	private AnimatedObject Find(GameObject target)
	{
		if (target == null)
			return null;

		AnimatedObject animated;
		animatedObjects.TryGetValue(target, out animated);
		return animated;
	}

	/// <summary>
	/// The object's entry, made (with its Animator) on first use.
	/// </summary>
	private AnimatedObject Entry(GameObject target)
	{
		if (target == null)
			return null;

		AnimatedObject animated = Find(target);
		if (animated == null)
		{
			ForgetDestroyed();
			animated = new AnimatedObject();
			animatedObjects[target] = animated;
		}

		if (animated.animator == null)
			animated.animator = target.GetComponent<Animator>();

		return animated;
	}

	private void ForgetDestroyed()
	{
		List<GameObject> destroyed = new List<GameObject>();
		foreach (GameObject key in animatedObjects.Keys)
		{
			if (key == null)
				destroyed.Add(key);
		}
		foreach (GameObject key in destroyed)
		{
			animatedObjects.Remove(key);
		}
	}
}
