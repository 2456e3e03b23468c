using UnityEngine;

/// <summary>
/// Fits UI sprites into square boxes.
/// </summary>
public static class SpriteSize
{
	/// <summary>
	/// Sizes the sprite so that its longer side is the given size and the other keeps the
	/// sprite's proportion (a sprite without a size fills the square).
	/// </summary>
	public static void SetMiddle(this UI2DSprite sprite, int size)
	{
		if (sprite == null)
			return;

		float spriteWidth = 0f;
		float spriteHeight = 0f;
		if (sprite.sprite2D != null)
		{
			spriteWidth = sprite.sprite2D.rect.width;
			spriteHeight = sprite.sprite2D.rect.height;
		}

		if (spriteWidth <= 0f || spriteHeight <= 0f)
		{
			sprite.width = size;
			sprite.height = size;
		}
		else if (spriteWidth >= spriteHeight)
		{
			sprite.width = size;
			sprite.height = Mathf.RoundToInt(size * spriteHeight / spriteWidth);
		}
		else
		{
			sprite.height = size;
			sprite.width = Mathf.RoundToInt(size * spriteWidth / spriteHeight);
		}
	}
}
