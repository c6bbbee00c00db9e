using UnityEngine;

/// <summary>
/// Pooled score-multiplier pop-up: a sprite showing the multiplier and particles tinted to match.
/// </summary>
public class Multiplier : TrickBehaviour2D
{
	public void SetSprite(Sprite sprite)
	{
		spriteRenderer.sprite = sprite;
	}

	public void SetParticleColors(Color color)
	{
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].startColor = color;
		}
	}
}
