using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Draw order and colour of an object and everything under it: the sprite renderers' sorting
/// order (world objects) and the UI widgets' depth and colour. A depth set here is added to each
/// renderer's own order inside the object (as the prefab had it), so the parts keep their order.
/// </summary>
public class ViewTool : MonoBehaviour
{
	public bool uiObject;
	public int lastSettedCommonDepth;
	public Color currentColor = Color.white;
	public bool blinking;

	// Half a blink (seconds) and the alpha the colour blinks down to.
	public float blinkTime = 0.3f;
	public float blinkAlpha = 0.5f;

	private Dictionary<Component, int> ownDepths = new Dictionary<Component, int>();
	private Coroutine blinkRoutine;

	/// <summary>
	/// uiObject: the object is drawn by UI widgets rather than sprite renderers. depth: the first
	/// draw order (0 keeps the object's own).
	/// </summary>
	public void Initialization(bool isUIObject, int depth = 0)
	{
		uiObject = isUIObject;
		SetDepth(depth);
	}

	/// <summary>
	/// Setting it is SetDepth.
	/// </summary>
	public int SetDepthValue
	{
		get { return lastSettedCommonDepth; }
		set { SetDepth(value); }
	}

	public void SetDepth(int depth)
	{
		lastSettedCommonDepth = depth;

		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
		{
			spriteRenderer.sortingOrder = depth + OwnDepth(spriteRenderer, spriteRenderer.sortingOrder);
		}

		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.depth = depth + OwnDepth(widget, widget.depth);
		}
	}

	public void SetColor(Color color)
	{
		currentColor = color;
		ApplyColor(color);
	}

	/// <summary>
	/// The colour pulses (its alpha goes down and up) until SetColor_Blink_Stop; SetColor keeps
	/// working meanwhile and the pulse follows it.
	/// </summary>
	public void SetColor_Blink_Start()
	{
		if (blinking)
			return;

		blinking = true;
		blinkRoutine = StartCoroutine(Blink());
	}

	public void SetColor_Blink_Stop()
	{
		if (!blinking)
			return;

		blinking = false;
		if (blinkRoutine != null)
			StopCoroutine(blinkRoutine);
		blinkRoutine = null;

		ApplyColor(currentColor);
	}

	/// <summary>
	/// Fades the object out over the time, then calls the method (may be null).
	/// </summary>
	public void SetColorDisappear(float time, Action onComplete)
	{
		SetColor_Blink_Stop();
		StartCoroutine(Disappear(time, onComplete));
	}

	private IEnumerator Blink()
	{
		float elapsed = 0f;
		while (blinking)
		{
			elapsed += Time.deltaTime;
			// 1 -> blinkAlpha -> 1 every two blink times.
			float phase = Mathf.PingPong(elapsed / blinkTime, 1f);
			Color color = currentColor;
			color.a = currentColor.a * Mathf.Lerp(1f, blinkAlpha, phase);
			ApplyColor(color);
			yield return null;
		}
	}

	private IEnumerator Disappear(float time, Action onComplete)
	{
		Color startColor = currentColor;
		float elapsed = 0f;
		while (elapsed < time)
		{
			elapsed += Time.deltaTime;
			Color color = startColor;
			color.a = startColor.a * (1f - Mathf.Clamp01(elapsed / time));
			ApplyColor(color);
			yield return null;
		}

		Color goneColor = startColor;
		goneColor.a = 0f;
		currentColor = goneColor;
		ApplyColor(goneColor);

		if (onComplete != null)
			onComplete();
	}

	private void ApplyColor(Color color)
	{
		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
		{
			spriteRenderer.color = color;
		}

		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.color = color;
		}
	}

	/// <summary>
	/// The renderer's order inside the object, taken the first time it is seen.
	/// </summary>
	private int OwnDepth(Component drawer, int currentDepth)
	{
		int ownDepth;
		if (!ownDepths.TryGetValue(drawer, out ownDepth))
		{
			ownDepth = currentDepth;
			ownDepths[drawer] = ownDepth;
		}
		return ownDepth;
	}
}
