/*
 * Spawns a star here with this object's layer and sorting, then destroys itself; each point waits
 * 0.2 seconds longer than the previous.
 */
using UnityEngine;

public class StarSpawnPoint : TrickBehaviour2D 
{
	public static float SpawnDelay;
	public bool IsSecondFloor = false;
	
	void Start()
	{
		Invoke("SpawnStar", SpawnDelay);
		SpawnDelay += 0.2f;
	}
	
	void SpawnStar()
	{
		StarController.Instance.SpawnAt(transform.position, this.gameObject.layer,spriteRenderer.sortingLayerID, spriteRenderer.sortingOrder, IsSecondFloor);
		Destroy(this.gameObject);
	}
}
