using UnityEngine;

/// <summary>
/// Moves the Walker (the worm) from point to point along PathPoints at Speed × SpeedMultiplier units a
/// second, going round from the last point back to the first.
/// </summary>
public class SectionedMovementPath : TrickBehaviour2D
{
	public Transform Walker;
	public Transform[] PathPoints;
	public float Speed = 1f;

	/// <summary>
	/// Scales Speed; PiecedEnemyController lowers it as pieces are destroyed.
	/// </summary>
	[HideInInspector]
	public float SpeedMultiplier = 1f;

	private int _nextPoint;

	void Update()
	{
		if (PathPoints == null || PathPoints.Length == 0)
		{
			return;
		}

		Vector3 target = PathPoints[_nextPoint].position;
		Walker.position = Vector3.MoveTowards(Walker.position, target, Speed * SpeedMultiplier * Time.deltaTime);
		if (Walker.position == target)
		{
			_nextPoint = (_nextPoint + 1) % PathPoints.Length;
		}
	}
}
