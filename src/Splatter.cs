using UnityEngine;

/// <summary>
/// A splatter decal. Subclasses pick SplatterSprite in their OnEnable before calling the base,
/// which shows it on this object's SpriteRenderer.
/// </summary>
public class Splatter : TrickBehaviour2D
{
	public Sprite SplatterSprite;

	public virtual void OnEnable()
	{
		if (spriteRenderer != null)
		{
			spriteRenderer.sprite = SplatterSprite;
		}
	}
}
