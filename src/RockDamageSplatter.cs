/*
 * On enable, picks a random rock-damage sprite and a 0.8–1.2 scale, then runs the base splatter.
 */
using UnityEngine;

public class RockDamageSplatter : Splatter 
{
	public override void OnEnable()
	{
		int length = PrefabManager.Instance.RockDamageSprites.Length;
		SplatterSprite = PrefabManager.Instance.RockDamageSprites[Random.Range(0,length)];
		transform.localScale = Vector3.one * Random.Range(0.8f, 1.2f);
		base.OnEnable();
	}
}
