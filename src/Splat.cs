/*
 * A particle explosion: skips the animator setup, plays its particles, despawns after
 * ExplosionLengthMultiplier seconds and colours only their start colour.
 */
using DG.Tweening;
using UnityEngine;

public class Splat : Explosion 
{
	ParticleSystem _splatter;
	public Color SystemStartColor;
	
	public override void Init()
	{
        _splatter	 = GetComponent<ParticleSystem>();		
	}
	
	public override void Enable()
	{
		_splatter.Play();
		Invoke("DisableIn", ExplosionLengthMultiplier);
	}
	
	public override void SetColor(Color color)
	{
		SystemStartColor = color;
		_splatter.startColor = SystemStartColor;
	}
}
