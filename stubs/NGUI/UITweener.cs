// UI toolkit replacement: the component tweens (a base that runs a 0..1 factor each frame, and the colour tween).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop }

	public Style style = Style.Once;
	public float duration = 1f;

	float mTime;

	void OnEnable() { mTime = 0f; }

	void Update()
	{
		mTime += Time.deltaTime;
		float d = duration > 0f ? duration : 0.0001f;
		float f = mTime / d;
		if (style == Style.Once)
		{
			Apply(Mathf.Clamp01(f));
			if (f >= 1f) enabled = false;
		}
		else Apply(f - Mathf.Floor(f));
	}

	// Applies the tween at factor f (0 = start, 1 = end).
	protected abstract void Apply(float f);
}

// Changes the colour of the widgets on its object between from and to.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Apply(float f)
	{
		Color c = Color.Lerp(from, to, f);
		foreach (UIWidget w in GetComponents<UIWidget>()) w.color = c;
	}
}
