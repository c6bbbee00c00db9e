using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts balls in play and holds them. Every active Ball2d in the scene counts as a ball in play, whether
/// the scene placed it or SpawnBall made it.
/// </summary>
public class BallGenerator2d : TrickBehaviour2D
{
	public static BallGenerator2d Instance;

	[Tooltip("Ball made by SpawnBall at this object's position")]
	public GameObject BallPrefab;

	private List<PausedBall> _pausedBalls;

	private class PausedBall
	{
		public Rigidbody2D Body;
		public Vector2 Velocity;
		public float AngularVelocity;
		public bool WasKinematic;
	}

	public override void Awake()
	{
		base.Awake();
		Instance = this;
		_pausedBalls = new List<PausedBall>();
	}

	/// <summary>
	/// True while more than one ball is in play.
	/// </summary>
	public bool IsMultiBall
	{
		get { return BallsInPlay().Count > 1; }
	}

	/// <summary>
	/// True while a ball is in play.
	/// </summary>
	public bool IsBallInPlay
	{
		get { return BallsInPlay().Count > 0; }
	}

	/// <summary>
	/// Puts a new ball in play at this object's position.
	/// </summary>
	internal GameObject SpawnBall()
	{
		return Instantiate(BallPrefab, transform.position, Quaternion.identity);
	}

	/// <summary>
	/// Freezes every ball in play and keeps its motion for ResumeAllBalls. A ball already paused keeps
	/// its first record.
	/// </summary>
	public void PauseAllBalls()
	{
		List<Ball2d> balls = BallsInPlay();
		for (int i = 0; i < balls.Count; i++)
		{
			Rigidbody2D body = balls[i].GetComponent<Rigidbody2D>();
			if (body == null || _pausedBalls.Exists(paused => paused.Body == body))
			{
				continue;
			}
			_pausedBalls.Add(new PausedBall
			{
				Body = body,
				Velocity = body.velocity,
				AngularVelocity = body.angularVelocity,
				WasKinematic = body.isKinematic
			});
			body.velocity = Vector2.zero;
			body.angularVelocity = 0;
			body.isKinematic = true;
		}
	}

	/// <summary>
	/// Gives every paused ball its motion back. Balls that were not paused are left alone.
	/// </summary>
	public void ResumeAllBalls()
	{
		for (int i = 0; i < _pausedBalls.Count; i++)
		{
			PausedBall paused = _pausedBalls[i];
			// The ball may have left play while paused.
			if (paused.Body == null)
			{
				continue;
			}
			paused.Body.isKinematic = paused.WasKinematic;
			paused.Body.velocity = paused.Velocity;
			paused.Body.angularVelocity = paused.AngularVelocity;
		}
		_pausedBalls.Clear();
	}

	private List<Ball2d> BallsInPlay()
	{
		List<Ball2d> balls = new List<Ball2d>();
		Ball2d[] found = FindObjectsOfType<Ball2d>();
		for (int i = 0; i < found.Length; i++)
		{
			if (found[i].gameObject.activeInHierarchy)
			{
				balls.Add(found[i]);
			}
		}
		return balls;
	}
}
