using UnityEngine;

/// <summary>
/// The multiball gate, registered as PinballCadetMissionManager.MultiBallGate; the last switch opens it.
/// A BALL passing the open gate starts multiball: BallGenerator2d puts the extra balls in play, the
/// multiball objects are enabled and the mission is completed. When only one ball is left, multiball ends:
/// the objects are disabled and the switches reset.
/// </summary>
public class MultiBallGate : TrickBehaviour2D
{
	[Tooltip("Blocks the lane while the gate is closed; optional")]
	public GameObject Blocker;
	public int ExtraBalls = 2;
	[Tooltip("The gate lights, one a switch: lit by PinballCadetMissionManager.ActivateButton")]
	public Animator[] Lights;

	private bool _isOpen;
	private bool _isMultiBallRunning;

	public override void Awake()
	{
		base.Awake();
		PinballCadetMissionManager.MultiBallGate = this;
		_isOpen = false;
		_isMultiBallRunning = false;
	}

	void Start()
	{
		// Registered in Start, because the mission manager empties its light list in Awake.
		PinballCadetMissionManager.Instance.MultiBallGateLights.AddRange(Lights);
	}

	public void OpenGate()
	{
		_isOpen = true;
		if (Blocker != null)
		{
			Blocker.SetActive(false);
		}
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (!_isOpen || !collider.CompareTag("BALL"))
		{
			return;
		}

		// The gate closes behind the ball, so one pass starts one multiball.
		_isOpen = false;
		if (Blocker != null)
		{
			Blocker.SetActive(true);
		}

		_isMultiBallRunning = true;
		for (int i = 0; i < ExtraBalls; i++)
		{
			BallGenerator2d.Instance.SpawnBall();
		}
		if (EnableForMultiball.Instance != null)
		{
			EnableForMultiball.Instance.EnableObjects();
		}
		PinballCadetMissionManager.Instance.CompleteMultiBall();
	}

	void Update()
	{
		if (!_isMultiBallRunning || BallGenerator2d.Instance.IsMultiBall)
		{
			return;
		}

		_isMultiBallRunning = false;
		if (EnableForMultiball.Instance != null)
		{
			EnableForMultiball.Instance.DisableObjects();
		}
		PinballCadetMissionManager.Instance.ResetMultiBall();
	}
}
