using UnityEngine;

/// <summary>
/// An energy pickup. A BALL collects it (it hides until the mission manager brings the set back), and
/// Initialize shows it again after a delay, tinted for the new ball level.
/// </summary>
public class EnergyBall : TrickBehaviour2D
{
	[HideInInspector]
	public bool isCollected;

	private int _level;

	void Start()
	{
		PinballCadetMissionManager.Instance.AddEnergyBall(this);
		SetLevelColor(PinballCadetMissionManager.CurrentBallLevel);
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (isCollected || !collider.CompareTag("BALL"))
		{
			return;
		}
		// Set first, so further triggers are ignored until the ball comes back.
		isCollected = true;
		PinballCadetMissionManager.IncreaseTotalEnergy(1);
		PinballCadetMissionManager.Instance.CollectEnergyBall();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The caller activates the object first. It stays hidden and uncollectable for the delay.
	/// </summary>
	public void Initialize(float delay, int level)
	{
		_level = level;
		spriteRenderer.enabled = false;
		Invoke("Reappear", delay);
	}

	private void Reappear()
	{
		SetLevelColor(_level);
		spriteRenderer.enabled = true;
		isCollected = false;
	}

	/// <summary>
	/// Level 1 takes the first of the manager's EnergyBallColors, and higher levels wrap round them.
	/// </summary>
	private void SetLevelColor(int level)
	{
		Color[] colors = PinballCadetMissionManager.Instance.EnergyBallColors;
		if (colors == null || colors.Length == 0)
		{
			return;
		}
		spriteRenderer.color = colors[(Mathf.Max(level, 1) - 1) % colors.Length];
	}
}
