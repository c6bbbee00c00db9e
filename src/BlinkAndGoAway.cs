/*
 * On each enable, alternates the sprite between its original color and 60% of its original alpha,
 * TimesToBlink times at 0.3 s per phase. It then clears GameLogic2d.InvincibilityActivated and
 * deactivates itself.
 */
using System.Collections;
using UnityEngine;

public class BlinkAndGoAway : TrickBehaviour2D
{

	SpriteRenderer _spriteRenderer;
	private Color _originalColor;
	public int TimesToBlink = 10;

	public override void Awake()
	{
		base.Awake();
		_spriteRenderer = GetComponent<SpriteRenderer>();
		if ( _spriteRenderer != null )
		{
			_originalColor = _spriteRenderer.color;
		}
	}



	public IEnumerator DoBlink()
	{
		if ( _spriteRenderer != null )
		{
			Color newColor = _spriteRenderer.color;
			newColor.a = _originalColor.a * 0.6f;

			// With the default of 10, this takes 10 × 0.6 = 6 seconds of scaled time.
			for ( int i = 0 ; i < TimesToBlink ; i++ )
			{
				_spriteRenderer.color = newColor;
				yield return new WaitForSeconds( 0.3f );

				_spriteRenderer.color = _originalColor;
				yield return new WaitForSeconds( 0.3f );
			}
		}

		// This is also reached when there is no SpriteRenderer, which clears the flag at once.
		GameLogic2d.InvincibilityActivated = false;
		gameObject.SetActive( false );

	}

	private void OnEnable ()
	{
		StartCoroutine( DoBlink() );
	}

}
