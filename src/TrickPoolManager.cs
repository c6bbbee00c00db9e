using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one pool per prefab below. A Get reuses an inactive instance of that prefab, or makes a new one
/// under this object, and hands it back active. DespawnPooledObject deactivates an instance, so that a
/// later Get of its prefab can reuse it.
/// </summary>
public class TrickPoolManager : TrickBehaviour2D
{
	public static TrickPoolManager Instance;

	[Header("Impact particles (by magnitude):")]
	public GameObject SmallImpactParticlePrefab;
	public GameObject MediumImpactParticlePrefab;
	public GameObject BigImpactParticlePrefab;

	[Header("Laser sparkles:")]
	public GameObject LaserImpactSparklesPrefab;
	public GameObject RedLaserImpactSparklesPrefab;
	public GameObject YellowLaserImpactSparklesPrefab;

	[Header("Shards:")]
	public GameObject GreenShardsPrefab;
	public GameObject YellowShardsPrefab;
	public GameObject RedShardsPrefab;
	public GameObject BlueShardsPrefab;

	[Header("Board objects:")]
	public GameObject BoxPrefab;
	public GameObject GrabStarEffectPrefab;
	public GameObject MultiplierPrefab;
	public GameObject ScorePrefab;
	public GameObject WormPrefab;

	private Dictionary<GameObject, List<GameObject>> _pools;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
		_pools = new Dictionary<GameObject, List<GameObject>>();
	}

	/// <summary>
	/// Small up to 15, medium over 15, big over 30 (the thresholds of MovingBox.GetIndexByMagnitude).
	/// </summary>
	public GameObject GetImpactParticleByMagnitude(float magnitude)
	{
		if (magnitude > 30)
		{
			return Get(BigImpactParticlePrefab);
		}
		if (magnitude > 15)
		{
			return Get(MediumImpactParticlePrefab);
		}
		return Get(SmallImpactParticlePrefab);
	}

	public GameObject GetLaserImpactSparkles()
	{
		return Get(LaserImpactSparklesPrefab);
	}

	public GameObject GetRedLaserImpactSparkles()
	{
		return Get(RedLaserImpactSparklesPrefab);
	}

	public GameObject GetYellowLaserImpactSparkles()
	{
		return Get(YellowLaserImpactSparklesPrefab);
	}

	public GameObject GetGreenShards()
	{
		return Get(GreenShardsPrefab);
	}

	public GameObject GetYellowShards()
	{
		return Get(YellowShardsPrefab);
	}

	public GameObject GetRedShards()
	{
		return Get(RedShardsPrefab);
	}

	public GameObject GetBlueShards()
	{
		return Get(BlueShardsPrefab);
	}

	public GameObject GetBox()
	{
		return Get(BoxPrefab);
	}

	public GameObject GetGrabStarEffect()
	{
		return Get(GrabStarEffectPrefab);
	}

	public GameObject GetMultiplier()
	{
		return Get(MultiplierPrefab);
	}

	public GameObject GetScore()
	{
		return Get(ScorePrefab);
	}

	public GameObject GetWorm()
	{
		return Get(WormPrefab);
	}

	/// <summary>
	/// Deactivates the object after the delay (at once for 0), which puts it back in its pool.
	/// </summary>
	public void DespawnPooledObject(Transform pooled, float delay = 0)
	{
		if (delay > 0)
		{
			StartCoroutine(DespawnIn(pooled, delay));
			return;
		}
		pooled.gameObject.SetActive(false);
	}

	private IEnumerator DespawnIn(Transform pooled, float delay)
	{
		yield return new WaitForSeconds(delay);
		// The object may have been destroyed while waiting.
		if (pooled != null)
		{
			pooled.gameObject.SetActive(false);
		}
	}

	private GameObject Get(GameObject prefab)
	{
		List<GameObject> pool;
		if (!_pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			_pools.Add(prefab, pool);
		}

		// Destroyed instances (a worm is destroyed, not despawned) leave the pool.
		pool.RemoveAll(pooled => pooled == null);

		GameObject instance = pool.Find(pooled => !pooled.activeSelf);
		if (instance == null)
		{
			instance = Instantiate(prefab, transform);
			pool.Add(instance);
		}
		instance.SetActive(true);
		return instance;
	}
}
