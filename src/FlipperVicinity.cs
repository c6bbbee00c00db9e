using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger around a flipper. With it, the flipper rises only while a BALL is inside
/// (Flipper2d.IsVicinityEnabled / SetBallsInVicinity).
/// </summary>
public class FlipperVicinity : TrickBehaviour2D
{
	[Tooltip("Defaults to the Flipper2d on this object or a parent")]
	public Flipper2d Flipper;

	private List<GameObject> _ballsInside;

	public override void Awake()
	{
		base.Awake();
		_ballsInside = new List<GameObject>();
		if (Flipper == null)
		{
			Flipper = GetComponentInParent<Flipper2d>();
		}
	}

	void Start()
	{
		// Registered in Start, because EnableForMultiball empties its list in Awake.
		EnableForMultiball.Instance.FlipperVicinities.Add(this);
		SetAllActive();
	}

	/// <summary>
	/// Re-arms the vicinity: active, no ball counted inside, and the flipper waiting for a ball.
	/// </summary>
	public void SetAllActive()
	{
		gameObject.SetActive(true);
		_ballsInside.Clear();
		Flipper.IsVicinityEnabled = true;
		Flipper.SetBallsInVicinity(false);
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (!collider.CompareTag("BALL"))
		{
			return;
		}
		if (!_ballsInside.Contains(collider.gameObject))
		{
			_ballsInside.Add(collider.gameObject);
		}
		Flipper.SetBallsInVicinity(true);
	}

	void OnTriggerExit2D(Collider2D collider)
	{
		if (!collider.CompareTag("BALL"))
		{
			return;
		}
		_ballsInside.Remove(collider.gameObject);
		// Balls destroyed inside never leave, so they are dropped here.
		_ballsInside.RemoveAll(ball => ball == null);
		Flipper.SetBallsInVicinity(_ballsInside.Count > 0);
	}
}
