using System;
using UnityEngine;

/// <summary>
/// A path that moves walkers along its points.
/// </summary>
public interface IFollowPath
{
	bool Loop { get; set; }
	float PathDuration { get; set; }
	float PathStartDelay { get; set; }
	bool StartAtRandomPoint { get; set; }
	/// <summary>
	/// Called when a walker reaches the end of a path that does not loop.
	/// </summary>
	Action MovementFinishedCallback { get; set; }

	void PutOnPath(GameObject pathWalker, bool orientToPath);
	Vector3 GetPathInitialPosition();
	Transform[] GetPathPoints();
	Vector3[] GetPathPointsAsVector();
}
