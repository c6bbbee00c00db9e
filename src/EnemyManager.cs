using UnityEngine;

/// <summary>
/// Holds the templates that enemy spawn points instantiate.
/// </summary>
public class EnemyManager : TrickBehaviour2D
{
	public static EnemyManager Instance;

	public GameObject ShootingTargetTemplate;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}
}
