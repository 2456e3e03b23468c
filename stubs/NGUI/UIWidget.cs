// UI toolkit replacement: the widget base shared by labels, sprites and textures (size, colour, depth, corners).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;
	int mWidth = 100, mHeight = 100;

	public int depth;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = Mathf.Clamp01(value); }
	}

	// When set, a BoxCollider on the same object follows the widget's size.
	public bool autoResizeBoxCollider;

	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); ResizeCollider(); } }

	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); ResizeCollider(); } }

	// Centre pivot: the corners lie half the size away from the transform's position, scaled like the object.
	// Order: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			Vector3 c = transform.position, s = transform.lossyScale;
			float x = mWidth * 0.5f * s.x, y = mHeight * 0.5f * s.y;
			return new Vector3[] {
				new Vector3(c.x - x, c.y - y, c.z), new Vector3(c.x - x, c.y + y, c.z),
				new Vector3(c.x + x, c.y + y, c.z), new Vector3(c.x + x, c.y - y, c.z) };
		}
	}

	public Vector3 worldCenter { get { return transform.position; } }

	// Sets the size to the natural size of what the widget shows (sprites override it).
	public virtual void MakePixelPerfect()
	{
	}

	void ResizeCollider()
	{
		if (!autoResizeBoxCollider) return;
		BoxCollider box = UICamera.Existing<BoxCollider>(gameObject);
		if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
	}
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UI2DSprite : UIWidget
{
	float mFill = 1f;

	public Sprite sprite2D;
	public Material material;
	// Radial fill direction of the filled part; kept as state.
	public bool invert;

	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }

	public override void MakePixelPerfect()
	{
		if (sprite2D == null) return;
		Rect r = sprite2D.rect;
		if (r.width > 0f && r.height > 0f)
		{
			width = Mathf.RoundToInt(r.width);
			height = Mathf.RoundToInt(r.height);
		}
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
