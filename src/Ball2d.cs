using DG.Tweening;
using UnityEngine;

/// <summary>
/// The ball (an object tagged BALL). It changes its sprites' sorting on ramps, switches its trails, tells the
/// flippers it touches, and shows the flipper-hit effects.
/// </summary>
public class Ball2d : TrickBehaviour2D
{
	/// <summary>
	/// Applied to every score. ScoreManager clamps it to its multiplier sprites.
	/// </summary>
	public static int GlobalScoreMultiplier = 1;

	/// <summary>
	/// Sum of the sort-order shifts of the ramps entered, so an exit can undo them in one step.
	/// </summary>
	[HideInInspector]
	public int AccumulatedSortOrder;

	[Tooltip("Sprite flashed by Shine when a flipper hits the ball")]
	public SpriteRenderer ShineSprite;
	public float ShineDuration = 0.3f;

	[Tooltip("How far FastSwapLayers lifts the ball's sprites, and for how long")]
	public int FastSwapOrderStep = 10;
	public float FastSwapDuration = 0.1f;

	private bool _layersSwapped;

	/// <summary>
	/// Moves every sprite of the ball to the sorting layer and shifts its order by orderDelta, never
	/// above maxSortOrder.
	/// </summary>
	public void AdjustSpriteRenderersSortOrder(int orderDelta, string sortingLayerName, int maxSortOrder)
	{
		SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>(true);
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].sortingLayerName = sortingLayerName;
			sprites[i].sortingOrder = Mathf.Min(sprites[i].sortingOrder + orderDelta, maxSortOrder);
		}
	}

	public void SetTrailRenderersEnabled(bool trailsEnabled)
	{
		TrailRenderer[] trails = GetComponentsInChildren<TrailRenderer>(true);
		for (int i = 0; i < trails.Length; i++)
		{
			trails[i].enabled = trailsEnabled;
		}
	}

	/// <summary>
	/// Draws the ball above its neighbours for a moment after a flipper hit. A second hit in that moment
	/// only restarts the timer.
	/// </summary>
	public void FastSwapLayers()
	{
		if (!_layersSwapped)
		{
			_layersSwapped = true;
			ShiftSortOrder(FastSwapOrderStep);
		}
		CancelInvoke("RestoreLayers");
		Invoke("RestoreLayers", FastSwapDuration);
	}

	private void RestoreLayers()
	{
		_layersSwapped = false;
		ShiftSortOrder(-FastSwapOrderStep);
	}

	private void ShiftSortOrder(int delta)
	{
		SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>(true);
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].sortingOrder += delta;
		}
	}

	// A contact with a flipper's collider reaches the flipper, which kicks the ball while it rises.
	void OnCollisionEnter2D(Collision2D collision)
	{
		Flipper2d flipper = collision.gameObject.GetComponentInParent<Flipper2d>();
		if (flipper != null)
			flipper.SetCollision(true, gameObject);
	}

	void OnCollisionExit2D(Collision2D collision)
	{
		Flipper2d flipper = collision.gameObject.GetComponentInParent<Flipper2d>();
		if (flipper != null)
			flipper.ExitCollision(gameObject);
	}

	/// <summary>
	/// Flashes ShineSprite to full alpha and fades it out.
	/// </summary>
	public void Shine()
	{
		if (ShineSprite == null)
		{
			return;
		}
		ShineSprite.DOKill();
		Color shineColor = ShineSprite.color;
		shineColor.a = 1f;
		ShineSprite.color = shineColor;
		shineColor.a = 0f;
		ShineSprite.DOColor(shineColor, ShineDuration);
	}
}
