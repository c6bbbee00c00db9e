using UnityEngine;

/// <summary>
/// A trigger that reports, through the static IsBallInArea, whether a BALL is inside it.
/// </summary>
public class BallInAreaTrigger : TrickBehaviour2D
{
	public static bool IsBallInArea;

	private static int _ballsInArea;

	public override void Awake()
	{
		base.Awake();
		// The statics outlive the scene, so a reloaded board starts with no ball in the area.
		_ballsInArea = 0;
		IsBallInArea = false;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (!collider.CompareTag("BALL"))
		{
			return;
		}
		_ballsInArea++;
		IsBallInArea = true;
	}

	void OnTriggerExit2D(Collider2D collider)
	{
		if (!collider.CompareTag("BALL"))
		{
			return;
		}
		_ballsInArea = Mathf.Max(0, _ballsInArea - 1);
		IsBallInArea = _ballsInArea > 0;
	}
}
