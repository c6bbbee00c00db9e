using TMPro;
using UnityEngine;

/// <summary>
/// The in-game HUD: the mission being played and the coin count. Both labels are optional.
/// </summary>
public class GameHudController : TrickBehaviour2D
{
	public static GameHudController Instance;

	public TextMeshProUGUI LevelLabel;
	public TextMeshProUGUI CoinLabel;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// Shows the mission number, "MISSION 3" for level 3, and starts the coins at 0.
	/// </summary>
	public void Initialize(int level)
	{
		// LevelPrefix has no trailing space of its own.
		if (LevelLabel != null)
			LevelLabel.text = GlobalStrings.LevelPrefix + " " + level;

		SetCoinAmmount(0);
	}

	public void SetCoinAmmount(int amount)
	{
		if (CoinLabel != null)
			CoinLabel.text = amount.ToString();
	}
}
