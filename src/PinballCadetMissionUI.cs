/*
 * Shows a player stats page and a missions page, switched by button handlers. OnEnable refreshes
 * rank, level, effect and level progress from ProgressionController and clears _missionsLoaded, so
 * mission counts and rewards are read again the next time the missions page is shown.
 * OnActivateMissionsPage fills those labels once per enable, then swaps the pages; if the missions
 * page is already visible on enable, it is refilled at once.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;

public class PinballCadetMissionUI : TrickBehaviour2D
{
	public TextMeshProUGUI CollectEnergyLabel;
	public TextMeshProUGUI HitTargetsLabel;
	public TextMeshProUGUI ActivateMultiballLabel;
	public TextMeshProUGUI CollectStarsLabel;
	public TextMeshProUGUI GetPointsLabel;
	public TextMeshProUGUI ActivateLettersLabel;
	public TextMeshProUGUI DefeatWormLabel;
	public TextMeshProUGUI ClearTheaterLabel;
	public TextMeshProUGUI SecretMissionLabel;

	public TextMeshProUGUI CollectEnergyRewardLabel;
	public TextMeshProUGUI HitTargetsRewardLabel;
	public TextMeshProUGUI ActivateMultiballRewardLabel;
	public TextMeshProUGUI CollectStarsRewardLabel;
	public TextMeshProUGUI GetPointsRewardLabel;
	public TextMeshProUGUI ActivateLettersRewardLabel;
	public TextMeshProUGUI DefeatWormRewardLabel;
	public TextMeshProUGUI ClearTheaterRewardLabel;
	public TextMeshProUGUI SecretMissionRewardLabel;

	public GameObject MissionsPage;
	public GameObject PlayerStatsPage;
	public TextMeshProUGUI PlayerRank;
	public TextMeshProUGUI PlayerLevel;
	public TextMeshProUGUI PlayerLevelProgress;
	public TextMeshProUGUI PlayerLevelEffect;
	public Image PlayerRankBadge;
	public Image PlayerLevelProgressBar;
	public Image PlayerRankBlockBg;

	public bool _missionsLoaded = false;

	public override void Awake()
	{
		base.Awake();
		// Awake runs before the first OnEnable, so on first showing the stats page is active and
		// the missions labels are left unfilled.
		OnActivateStatsPage();
	}
	
	public void OnActivateStatsPage()
	{
		// This also plays the button sound when called from Awake, not only on a press.
		MusicManager.Instance.PlayButtonPressedSound();
		MissionsPage.SetActive(false);
		PlayerStatsPage.SetActive(true);
	}
	
	public void OnActivateMissionsPage()
	{
		MusicManager.Instance.PlayButtonPressedSound();

		// Set after the first fill and cleared in OnEnable, so repeated tab switches reuse the
		// labels until the panel is enabled again.
		if (!_missionsLoaded)
		{
			CollectEnergyLabel.text = PinballCadetMissionManager.GetCollectEnergy().ToString();
			HitTargetsLabel.text = PinballCadetMissionManager.GetHitTargets().ToString();
			ActivateMultiballLabel.text = PinballCadetMissionManager.GetActivateMultiball().ToString();
			CollectStarsLabel.text = PinballCadetMissionManager.GetCollectStars().ToString();
			GetPointsLabel.text = PinballCadetMissionManager.GetPoints().ToString();
			ActivateLettersLabel.text = PinballCadetMissionManager.GetActivateLetters().ToString();
			DefeatWormLabel.text = PinballCadetMissionManager.GetDefeatWorm().ToString();
			ClearTheaterLabel.text = PinballCadetMissionManager.GetClearTheater().ToString();
			SecretMissionLabel.text = PinballCadetMissionManager.GetSecretMission().ToString();

			// Each reward is the base reward times the player's badge multiplier for that mission,
			// floored: a base of 100 with multiplier 1.25 shows 125, and with 1.255 it still shows
			// 125.
			CollectEnergyRewardLabel.text = HelperMethods.FormatRewardText(Mathf.FloorToInt(GlobalDeclarations.CollectEnergyReward * ProgressionController.GetBadgeEffectMultiplier(GlobalDeclarations.BadgeType.CollectEnergy)));
			HitTargetsRewardLabel.text = HelperMethods.FormatRewardText(Mathf.FloorToInt(GlobalDeclarations.HitTargetsReward * ProgressionController.GetBadgeEffectMultiplier(GlobalDeclarations.BadgeType.HitTargets)));
			ActivateMultiballRewardLabel.text = HelperMethods.FormatRewardText(Mathf.FloorToInt(GlobalDeclarations.MultiballReward * ProgressionController.GetBadgeEffectMultiplier(GlobalDeclarations.BadgeType.ActivateMultiball)));
			CollectStarsRewardLabel.text = HelperMethods.FormatRewardText(Mathf.FloorToInt(GlobalDeclarations.StarsReward * ProgressionController.GetBadgeEffectMultiplier(GlobalDeclarations.BadgeType.CollectStars)));
			GetPointsRewardLabel.text = HelperMethods.FormatRewardText(Mathf.FloorToInt(GlobalDeclarations.GetPointsReward * ProgressionController.GetBadgeEffectMultiplier(GlobalDeclarations.BadgeType.GetPoints)));
			ActivateLettersRewardLabel.text = HelperMethods.FormatRewardText(Mathf.FloorToInt(GlobalDeclarations.LettersReward * ProgressionController.GetBadgeEffectMultiplier(GlobalDeclarations.BadgeType.ActivateLetters)));
			DefeatWormRewardLabel.text = HelperMethods.FormatRewardText(Mathf.FloorToInt(GlobalDeclarations.WormReward * ProgressionController.GetBadgeEffectMultiplier(GlobalDeclarations.BadgeType.DefeatWorm)));
			ClearTheaterRewardLabel.text = HelperMethods.FormatRewardText(Mathf.FloorToInt(GlobalDeclarations.TheatreReward * ProgressionController.GetBadgeEffectMultiplier(GlobalDeclarations.BadgeType.ClearTheater)));
			// The secret mission's reward is never computed; its label is a fixed placeholder.
			SecretMissionRewardLabel.text = "?????";

			_missionsLoaded = true;
		}

		MissionsPage.SetActive(true);
		PlayerStatsPage.SetActive(false);
	}

	void OnEnable()
	{
		_missionsLoaded = false;

		// An exception partway through leaves the remaining stats labels as they were; the
		// missions refresh below still runs.
		try
		{
			var rank = ProgressionController.GetCurrentRank();
			var level = ProgressionController.GetCurrentLevel(false);
			var effect = ProgressionController.GetCurrentEffectPercentage();
			
			this.PlayerRank.text = string.Format(GlobalStrings.PlayerRankTemplate, rank.ToString().ToUpper());
			this.PlayerLevel.text = string.Format(GlobalStrings.PlayerLevelTemplate, level.ToString().ToUpper());
			this.PlayerLevelEffect.text = string.Format(GlobalStrings.PlayerLevelEffectTemplate, effect.ToString().ToUpper());			
			// The rank's integer value indexes both sprite arrays, so each array needs an entry
			// for every rank.
			this.PlayerRankBadge.sprite = ProgressionController.Instance.BadgeLevelSprite[(int)rank];
			this.PlayerRankBlockBg.sprite = ProgressionController.Instance.BlockRankBgSprite[(int)rank];
			
			int numerator;
			int denominator;
			float progress = ProgressionController.GetProgressToNextLevel(out numerator, out denominator);

			// A numerator of -1 marks the top level: the label shows MaxLevel and the bar is drawn
			// full instead of using the returned progress.
			if (numerator != -1)
			{
				this.PlayerLevelProgress.text = string.Format(GlobalStrings.PlayerLevelProgressTemplate, numerator, denominator);
				this.PlayerLevelProgressBar.fillAmount = progress;
			}
			else
			{
				this.PlayerLevelProgress.text = GlobalStrings.MaxLevel;
				this.PlayerLevelProgressBar.fillAmount = 1f;
			}
		}
		catch (Exception)
		{
			// Any operation in this function can fail if the player logs in and immediately opens the menu.
			// In that scenario, the server data has not had a chance to return.
		}

		// Refills the missions page when the panel is enabled with it still active, since
		// _missionsLoaded was just cleared above.
		if (MissionsPage.activeSelf)
		{
			OnActivateMissionsPage();
		}
	}
}
