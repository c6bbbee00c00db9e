using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The in-game menu and its labels: score, remaining enemies and goal, and the pop-ups opened during a
/// level (badge unlocked, out of credits, purchase status, level lost). Every pop-up is opened and closed through
/// its LevelPanelManager, as the other menus do. Labels are optional.
/// </summary>
public class MenuLogic2d : TrickBehaviour2D
{
	public static MenuLogic2d Instance;

	public TextMeshProUGUI ScoreLabel;
	public TextMeshProUGUI RemainingEnemiesLabel;
	public TextMeshProUGUI GoalLabel;

	[Header("Pop Ups")]
	public GameObject BadgeUnlockedPopUp;
	public TextMeshProUGUI BadgeNameLabel;
	public TextMeshProUGUI BadgeLevelLabel;
	public GameObject OutOfCreditsPopUp;
	public GameObject PurchaseStatusPopUp;
	[Tooltip("The level-won panel, whose coin reward DuplicateCoinReward doubles")]
	public LevelPanelManager LevelWonPanel;
	[Tooltip("The level-lost panel: the score tally, the level-up bar and the extra-ball video")]
	public LevelPanelManager LevelLostPanel;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// Shows the badge pop-up with that badge's name and its new level.
	/// </summary>
	public void OpenBadgeUnlockedPopUp(GlobalDeclarations.BadgeType badgeType)
	{
		if (BadgeNameLabel != null)
			BadgeNameLabel.text = GetBadgeName(badgeType);

		if (BadgeLevelLabel != null)
			BadgeLevelLabel.text = string.Format(GlobalStrings.BadgeLevelTemplate, ProgressionController.GetBadgeLevel(badgeType));

		LevelPanelManager panelManager = BadgeUnlockedPopUp.GetComponent<LevelPanelManager>();
		BadgeUnlockedPopUp.SetActive(true);
		panelManager.OpenPanel();
	}

	/// <summary>
	/// Refreshes the score label from ScoreManager.
	/// </summary>
	public void GameUpdate()
	{
		if (ScoreLabel != null && ScoreManager.Instance != null)
			ScoreLabel.text = ScoreManager.Instance.GetCurrentScore().ToString();
	}

	public void SetTotalRemainingEnemies(string count)
	{
		if (RemainingEnemiesLabel != null)
			RemainingEnemiesLabel.text = count;
	}

	/// <summary>
	/// Shows the goal count, or hides the goal label when show is false.
	/// </summary>
	public void SetGoal(int goal, bool show)
	{
		if (GoalLabel == null)
			return;

		GoalLabel.text = goal.ToString();
		GoalLabel.gameObject.SetActive(show);
	}

	/// <summary>
	/// Doubles the coin reward that the level-won panel shows ("+ 120" becomes "+ 240").
	/// </summary>
	public void DuplicateCoinReward()
	{
		int coins;
		string shown = LevelWonPanel.TextMeshLevelCoins.text.Replace("+", string.Empty).Trim();
		if (!int.TryParse(shown, out coins))
			return;

		LevelWonPanel.DuplicateCoinReward((coins * 2).ToString());
	}

	/// <summary>
	/// Opens the level-lost panel, which tallies the round's score.
	/// </summary>
	public void OpenLevelLostPopUp(int score)
	{
		LevelLostPanel.gameObject.SetActive(true);
		LevelLostPanel.OpenPanel();
		LevelLostPanel.UpdateLevel(string.Empty, 0, score, 0);
	}

	public void CloseOutOfCreditsPopUp()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		OutOfCreditsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
	}

	public void OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult result, Action<string> callback)
	{
		LevelPanelManager panelManager = PurchaseStatusPopUp.GetComponent<LevelPanelManager>();
		PurchaseResultDialog resultDialog = PurchaseStatusPopUp.GetComponent<PurchaseResultDialog>();

		// The callback and status are set before the panel opens, so they are in place when it
		// closes.
		panelManager.CloseDialogCallback = callback;
		resultDialog.SetStatus(result);

		PurchaseStatusPopUp.SetActive(true);
		panelManager.OpenPanel();
	}

	/// <summary>
	/// Loads the scene being played again from the start.
	/// </summary>
	public void ForceReload()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	private string GetBadgeName(GlobalDeclarations.BadgeType badgeType)
	{
		switch (badgeType)
		{
			case GlobalDeclarations.BadgeType.ActivateLetters:
				return GlobalStrings.ActivateLettersBadgeName;
			case GlobalDeclarations.BadgeType.CollectStars:
				return GlobalStrings.CollectStarsBadgeName;
			case GlobalDeclarations.BadgeType.CollectEnergy:
				return GlobalStrings.CollectEnergyBadgeName;
			case GlobalDeclarations.BadgeType.ActivateMultiball:
				return GlobalStrings.MultiballBadgeName;
			case GlobalDeclarations.BadgeType.ClearTheater:
				return GlobalStrings.ClearTheatreBadgeName;
			case GlobalDeclarations.BadgeType.GetPoints:
				return GlobalStrings.GetPointsBadgeName;
			case GlobalDeclarations.BadgeType.HitTargets:
				return GlobalStrings.HitTargetsBadgeName;
			case GlobalDeclarations.BadgeType.DefeatWorm:
				return GlobalStrings.DefeatWormBadgeName;
			default:
				return string.Empty;
		}
	}
}
