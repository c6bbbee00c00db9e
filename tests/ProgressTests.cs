/*
 * Covers scoring, lifetime counters and the screens that show them, badge and player-level
 * progression, level start with its intro and camera pan, mission objectives in the pause pop-up
 * and overlay, and the won and lost end-of-round panels. Tests build the managers with
 * SceneKit.Managers plus one Host step, change counters through PinballCadetMissionManager's
 * static methods (imported with using static), and read back labels, sprites and fill amounts. The
 * constructor resets the Host and every static the game reads, and Dispose resets the scoring and
 * mission statics again. Time moves only through Host.Step or Host.Run, so animations and tallies
 * are checked at fixed points.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static GlobalDeclarations;
using static PinballCadetMissionManager;

/// <summary>Score, lifetime counters and stats screens, progression, level start and missions, end-of-round panel.</summary>
public class ProgressTests : IDisposable
{
	/// <summary>
	/// Tests here assume a score multiplier of 1, no loaded missions, working flippers, an enabled
	/// pause menu and no extra-ball video yet.
	/// </summary>
	public ProgressTests()
	{
		Host.Reset();
		Ball2d.GlobalScoreMultiplier = 1;
		MissionSystem.Missions = null;
		GameLogic2d.AreFlippersDisabled = false;
		PauseMenuEnabled.IsPauseMenuEnabled = true;
		VideoReward.WatchedExtraBallVideo = false;
	}

	public void Dispose()
	{
		Host.Reset();
		Ball2d.GlobalScoreMultiplier = 1;
		MissionSystem.Missions = null;
	}

	private static TextMeshProUGUI Tmp(GameObject parent) => SceneKit.Label("L", parent);

	private static void Managers()
	{
		// One step after building lets the managers run their start code before the test reads
		// them.
		SceneKit.Managers();
		Host.Step();
	}

	/// <summary>
	/// The field is looked up only on the direct base type; if it is not declared there, GetField
	/// returns null and the SetValue call throws.
	/// </summary>
	private static void Set(object target, string field, object value) =>
		target.GetType().BaseType.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);

	// A board scene's level objects; the pan goes 7 units up.
	private static LevelController Level(int level, bool intro)
	{
		// LevelNumber is written before the managers are built, so the level they set up is this
		// one.
		PlayerPrefs.SetInt("LevelNumber", level);
		Managers();
		var controller = SceneKit.Level(intro);
		// The kill amount of 12 reappears as MissionSystem.KillAllAmmount, and the 7-unit pan as
		// CameraZoom's CameraPanAmount.
		controller.KillAmmount = 12;
		BoardSettings.Instance.CameraPanAmount = 7f;
		Host.Step();
		return controller;
	}

	// --- 1. scoring ---

	[Fact]
	public void ScorePopUpSpellsTheScoreAndGoesBackToThePool()
	{
		Managers();
		var score = ScoreManager.Instance;
		var gone = SceneKit.Make("Bumper");
		// The score of 305 is added only after the 0.5 s delay, and the anchor is destroyed first
		// to show the pop-up still appears at its stored position.
		score.SaveAndShowScore(305, new Vector3(1, 2, 0), 0.5f, gone.transform);
		UnityEngine.Object.Destroy(gone);
		Host.Step();
		Assert.Equal(0, score.GetCurrentScore());

		Host.Run(0.6f);
		Assert.Equal(305, score.GetCurrentScore());
		Assert.Equal("305", MenuLogic2d.Instance.ScoreLabel.text);
		var popUp = TrickPoolManager.Instance.GetComponentsInChildren<Score>(true).Single();
		Assert.Equal(new Vector3(1, 2, 0), popUp.ScoreSprites[0].transform.position);
		// Digits are laid out least significant first: 305 gives digit5, digit0, digit3, and the
		// last two sprites stay disabled.
		Assert.Equal(new[] { "digit5", "digit0", "digit3" }, popUp.ScoreSprites.Take(3).Select(s => s.sprite.name));
		Assert.Equal(new[] { true, true, true, false, false }, popUp.ScoreSprites.Select(s => s.enabled));
		Assert.Equal("ScorePop", popUp.ScoreAnimation.GetComponent<Animator>().CurrentState);

		// After its life the pop-up is back in the pool; the next score (a zero) reuses it where it is asked.
		Host.Run(popUp.lifeTime);
		Assert.False(popUp.gameObject.activeSelf);
		score.ShowScore(0, new Vector3(5, 5, 0));
		Assert.Same(popUp, TrickPoolManager.Instance.GetComponentsInChildren<Score>(true).Single());
		Assert.True(popUp.gameObject.activeSelf);
		Assert.Equal(new Vector3(5, 5, 0), popUp.ScoreSprites[0].transform.position);
		Assert.Equal("digit0", popUp.ScoreSprites[0].sprite.name);
		// A zero still shows one digit, and ShowScore only displays it, so the total stays at 305.
		Assert.Equal(new[] { true, false, false, false, false }, popUp.ScoreSprites.Select(s => s.enabled));
		Assert.Equal(305, score.GetCurrentScore());
	}

	[Fact]
	public void GetMultiplierShowsItsSpriteAndClampsTheGlobalMultiplier()
	{
		Managers();
		var prefab = SceneKit.Prefab("Mult", typeof(SpriteRenderer), typeof(Multiplier));
		new GameObject("Sparks", typeof(ParticleSystem)).transform.SetParent(prefab.transform, false);
		TrickPoolManager.Instance.MultiplierPrefab = prefab;

		Ball2d.GlobalScoreMultiplier = 2;
		var shown = ScoreManager.Instance.GetMultiplier(2);
		Assert.Equal("x2", shown.GetComponent<SpriteRenderer>().sprite.name);
		// A ×2 multiplier shows the x2 sprite with green sparks and sets the global multiplier to
		// 2.
		Assert.Equal(Color.green, shown.GetComponentInChildren<ParticleSystem>().startColor);
		Assert.Equal(2, Ball2d.GlobalScoreMultiplier);

		// Requests of 6 and 40 are both clamped to 5, with the x5 sprite and gray sparks.
		foreach (int asked in new[] { 6, 40 })
		{
			shown = ScoreManager.Instance.GetMultiplier(asked);
			Assert.Equal("x5", shown.GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal(Color.gray, shown.GetComponentInChildren<ParticleSystem>().startColor);
			Assert.Equal(5, Ball2d.GlobalScoreMultiplier);
		}
		// With the multiplier at 5 and the player at level 1, 100 points become 500.
		Assert.Equal(500, ScoreManager.ApplyMultipliers(100));
	}

	[Fact]
	public void ScoreMaintenanceKeepsTheBestScoreOfTheCurrentLevel()
	{
		PlayerPrefs.SetInt("LevelNumber", 3);
		Managers();
		var score = ScoreManager.Instance;
		// With no score this round, maintenance writes no key for level 3.
		score.DoScoreMaintenance();
		Assert.False(PlayerPrefs.HasKey(ScoresKey + 3));

		ScoreManager.SetScoreForLevel(3, 900);
		// 500 does not beat the stored 900; after another 600 the round total is 1100, which
		// replaces it.
		score.AddScore(500);
		score.DoScoreMaintenance();
		Assert.Equal(900, ScoreManager.GetScoreForLevel(3));
		score.AddScore(600);
		score.DoScoreMaintenance();
		Assert.Equal(1100, ScoreManager.GetScoreForLevel(3));

		// Maintenance writes to whatever LevelNumber is at that moment, so level 4 receives 1100,
		// and a level never written reads 0.
		PlayerPrefs.SetInt("LevelNumber", 4);
		score.DoScoreMaintenance();
		Assert.Equal(1100, ScoreManager.GetScoreForLevel(4));
		Assert.Equal(0, ScoreManager.GetScoreForLevel(2));
	}

	// --- 2. lifetime counters and stats screens ---

	[Fact]
	public void StatsPopUpShowsEveryStoredCounterOnEnable()
	{
		var go = SceneKit.Make("Stats");
		var stats = SceneKit.Add<StatsPopUp>(go);
		stats.HighScoreLabel = Tmp(go);
		// BestScoreWithoutContinues is left to the scene: the pop-up shows the best score in HighScoreLabel.
		var fields = typeof(StatsPopUp).GetFields().Where(f => f.FieldType == typeof(Text) && f.Name != "BestScoreWithoutContinues").ToArray();
		var texts = fields.Select(f => { var t = SceneKit.Ui<Text>("U", go); f.SetValue(stats, t); return t; }).ToArray();
		go.SetActive(true);
		Assert.Equal("0", stats.HighScoreLabel.text);
		Assert.All(texts, t => Assert.Equal("0", t.text));

		SaveNewScoreWithoutContinues(4200); SaveNewScoreWithoutContinues(0); SaveNewScoreWithoutContinues(300);
		IncreaseTotalEnergy(2); IncreaseTotalStars(3); IncreaseTotalTargets(4); IncreaseTotalSeats(5); IncreaseTotalBoxes(6);
		IncreaseCollectEnergy(); IncreaseCollectStars(); IncreaseCollectStars(); IncreaseHitTargets(); IncreaseClearTheater();
		IncreaseActivateMultiball(); IncreaseGetPoints(); IncreaseActivateLetters(); IncreaseDefeatWorm(); IncreaseSecretMission(); IncreaseSecretMission();
		// Labels are filled only on enable, so new counters stay hidden until the object is turned
		// off and on.
		Assert.Equal("0", stats.TotalPointsLabel.text);

		go.SetActive(false);
		go.SetActive(true);
		// The high score is the best of 4200, 0 and 300, and the sixth value, 4500, is the sum of
		// those three saved scores.
		Assert.Equal("4200", stats.HighScoreLabel.text);
		// In declaration order: the totals, then the missions (energy, stars, targets, theater, multiball, points, letters, worm, secret).
		Assert.Equal(new[] { "2", "3", "4", "5", "6", "4500", "1", "2", "1", "1", "1", "1", "1", "1", "2" }, texts.Select(t => t.text));
	}

	private static PinballCadetMissionUI MissionUI(out GameObject go)
	{
		go = SceneKit.Make("MissionUI");
		var ui = SceneKit.Add<PinballCadetMissionUI>(go);
		// Every public TextMeshProUGUI and Image field is filled by reflection, so new fields of
		// those types are covered without changes here.
		foreach (var f in typeof(PinballCadetMissionUI).GetFields())
		{
			if (f.FieldType == typeof(TextMeshProUGUI)) f.SetValue(ui, Tmp(go));
			else if (f.FieldType == typeof(Image)) f.SetValue(ui, SceneKit.Ui<Image>("U", go));
		}
		ui.MissionsPage = SceneKit.Make("Missions", go);
		ui.PlayerStatsPage = SceneKit.Make("Player", go);
		return ui;
	}

	[Theory]
	[InlineData(0, "RANK: RECRUIT", "LEVEL: 1", "+0% points", "0/1000", 0f, "rank0")]
	[InlineData(111500, "RANK: CADET", "LEVEL: 10", "+10% points", "500/31600", 500f / 31600f, "rank1")]
	[InlineData(6895500, "RANK: CAPTAIN", "LEVEL: 50", "+50% points", "MAX LEVEL", 1f, "rank5")]
	[InlineData(7000000, "RANK: CAPTAIN", "LEVEL: 50", "+50% points", "MAX LEVEL", 1f, "rank5")]
	public void StatsPageShowsRankLevelEffectAndProgress(int points, string rank, string level, string effect, string progress, float fill, string badge)
	{
		Managers();
		IncreaseTotalPoints(points);
		// The cached player level is refreshed after adding points; without this the page would
		// show the old level.
		ProgressionController.GetCurrentLevel(true);
		var ui = MissionUI(out GameObject go);
		go.SetActive(true);

		// The menu opens on the player stats page.
		Assert.True(ui.PlayerStatsPage.activeSelf);
		Assert.False(ui.MissionsPage.activeSelf);
		Assert.Equal(rank, ui.PlayerRank.text);
		if (level != null) Assert.Equal(level, ui.PlayerLevel.text);
		if (effect != null) Assert.Equal(effect, ui.PlayerLevelEffect.text);
		Assert.Equal(progress, ui.PlayerLevelProgress.text);
		Assert.Equal(fill, ui.PlayerLevelProgressBar.fillAmount, 4);
		Assert.Equal(badge, ui.PlayerRankBadge.sprite.name);
		// The background sprite name reuses the badge's number: "rank1" becomes "bg1".
		Assert.Equal("bg" + badge.Substring(4), ui.PlayerRankBlockBg.sprite.name);
	}

	[Fact]
	public void MissionsPageShowsCountsAndBadgeRewardsAndReloadsOnReopen()
	{
		Managers();
		for (int i = 0; i < 5; i++) IncreaseCollectEnergy();
		for (int i = 0; i < 5; i++) IncreaseDefeatWorm();
		var ui = MissionUI(out GameObject go);
		go.SetActive(true);

		// With five completions each, the energy and worm rewards read +5500 and +22000, the
		// targets reward reads +10000, and the secret reward stays hidden as "?????".
		ui.OnActivateMissionsPage();
		Assert.True(ui.MissionsPage.activeSelf);
		Assert.False(ui.PlayerStatsPage.activeSelf);
		Assert.Equal("5", ui.CollectEnergyLabel.text);
		Assert.Equal("5", ui.DefeatWormLabel.text);
		Assert.Equal("0", ui.SecretMissionLabel.text);
		Assert.Equal("+5500 points", ui.CollectEnergyRewardLabel.text);
		Assert.Equal("+22000 points", ui.DefeatWormRewardLabel.text);
		Assert.Equal("+10000 points", ui.HitTargetsRewardLabel.text);
		Assert.Equal("?????", ui.SecretMissionRewardLabel.text);

		// Counts are read once an opening; a menu closed and reopened on the missions page reads them again.
		IncreaseSecretMission();
		// Reopening the page while the menu is active keeps the counts it read earlier.
		ui.OnActivateMissionsPage();
		Assert.Equal("0", ui.SecretMissionLabel.text);
		go.SetActive(false);
		go.SetActive(true);
		// Turning the menu off and on keeps the missions page selected and reads the counts again.
		Assert.True(ui.MissionsPage.activeSelf);
		Assert.Equal("1", ui.SecretMissionLabel.text);
	}

	// --- 3. progression ---

	[Fact]
	public void BadgeProgressAndEffectFollowCompletions()
	{
		Managers();
		var badge = BadgesConfig.GetMissionBadgeByType(BadgeType.HitTargets);
		// Each tuple is (level, current, next): 0 → (0,0,1), 1 → (1,1,5), 5 → (2,5,10), and from
		// 10 up the top level 3 reports −1 for both.
		var expected = new[] { (0, 0, 1), (1, 1, 5), (1, 4, 5), (2, 5, 10), (3, -1, -1), (3, -1, -1) };
		int[] completions = { 0, 1, 4, 5, 10, 12 };
		for (int i = 0; i < completions.Length; i++)
		{
			PlayerPrefs.SetInt(HitTargets, completions[i]);
			int level = ProgressionController.GetBadgeLevel(badge, out int current, out int next);
			Assert.Equal(expected[i], (level, current, next));
			// The effect multiplier is 1 + 0.05 × level, so level 3 gives 1.15, and BadgeType.None
			// always gives 1.
			Assert.Equal(1 + 0.05 * level, ProgressionController.GetBadgeEffectMultiplier(BadgeType.HitTargets), 5);
		}
		Assert.Equal(1f, ProgressionController.GetBadgeEffectMultiplier(BadgeType.None));

		// The level is cached until refreshed: points won mid-round count from the next refresh.
		Assert.Equal(1, ProgressionController.GetCurrentLevel());
		IncreaseTotalPoints(1000);
		Assert.Equal(1, ProgressionController.GetCurrentLevel());
		// 1000 points take the player to level 2 only when refreshed, and level 2 gives a
		// per-level multiplier of 1.02.
		Assert.Equal(2, ProgressionController.GetCurrentLevel(true));
		Assert.Equal(1.02, ProgressionController.PerLevelMultiplier(), 5);
	}

	// --- 4. level start and missions ---

	[Fact]
	public void LevelWithTheIntroFreezesTimeUntilDismissed()
	{
		var level = Level(5, intro: true);
		// With the intro, time is frozen, the level UI is shown, the board and level music are
		// off, and level 5's target score is 40000.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(level.LevelUI.activeSelf);
		Assert.False(level.LevelElements.activeSelf);
		Assert.False(MusicManager.Instance.LevelMusic.activeSelf);
		Assert.Equal(40000, MissionSystem.TargetScore);

		level.OnLevelUIDismiss();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(level.LevelElements.activeSelf);
		Assert.True(MusicManager.Instance.LevelMusic.activeSelf);
		Assert.Equal("MISSION 5", GameHudController.Instance.LevelLabel.text);
		Assert.Equal(7f, CameraZoom.Instance.CameraPanAmount);
		// After dismissal the flippers and pause menu stay off while the camera pans.
		Assert.True(GameLogic2d.AreFlippersDisabled);
		Assert.False(PauseMenuEnabled.IsPauseMenuEnabled);

		// The pan runs from the dismissal: a touch raises no flipper until its end gives the flippers and the pause
		// menu back.
		Flipper2d flipper = SceneKit.Flipper(Vector3.zero, false);
		// At 2.5 s the camera is still away from its start, and a touch raises no flipper.
		Host.Run(2.5f);
		Assert.NotEqual(Vector3.zero, CameraZoom.Instance.transform.position);
		Host.SetTouches(new Touch { position = new Vector2(100, 100) });
		Host.Step();
		Assert.False(flipper.IsUp());
		Host.Run(1f);
		// By 3.5 s the camera is back at the origin, and flippers and pause return, so the same
		// touch now raises the flipper.
		Assert.Equal(Vector3.zero, CameraZoom.Instance.transform.position);
		Assert.False(GameLogic2d.AreFlippersDisabled);
		Assert.True(PauseMenuEnabled.IsPauseMenuEnabled);
		Host.SetTouches(new Touch { position = new Vector2(100, 100) });
		Host.Step();
		Assert.True(flipper.IsUp());
	}

	[Fact]
	public void LevelWithoutTheIntroStartsAtOnceWithItsLevelConfig()
	{
		var level = Level(1, intro: false);
		// Without the intro, play starts at once; level 1 is a KillAll level with 18 enemies, and
		// its kill amount comes from the controller.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(level.LevelUI.activeSelf);
		Assert.True(level.LevelElements.activeSelf);
		Assert.True(MusicManager.Instance.GameplayMusicAudio.activeSelf);
		Assert.Equal(7f, CameraZoom.Instance.CameraPanAmount);
		Assert.Equal("MISSION 1", GameHudController.Instance.LevelLabel.text);
		Assert.Equal(VictoryType.KillAll, MissionSystem.VictoryType);
		Assert.Equal(18, MissionSystem.TotalEnemies);
		Assert.Equal(12, MissionSystem.KillAllAmmount);
	}

	private static PausePopUpMissions PausePopUp()
	{
		var go = SceneKit.Make("Pause");
		var popUp = SceneKit.Add<PausePopUpMissions>(go);
		// Each row is active and gets a label, a Tick child and a fill image, which are written
		// into the pop-up's private arrays.
		var rows = Enumerable.Range(0, 3).Select(i => { var row = SceneKit.Make("Row" + i, go); row.SetActive(true); return row; }).ToArray();
		Set(popUp, "_missionLabels", rows.Select(Tmp).ToArray());
		Set(popUp, "_missionTicks", rows.Select(r => SceneKit.Make("Tick", r)).ToArray());
		Set(popUp, "_missionFills", rows.Select(r => SceneKit.Ui<Image>("U", r)).ToArray());
		go.SetActive(true);
		return popUp;
	}

	private static bool[] Rows(PausePopUpMissions popUp) =>
		Enumerable.Range(0, 3).Select(i => popUp.transform.GetChild(i).gameObject.activeSelf).ToArray();

	[Fact]
	public void PausePopUpListsEachObjectiveOrTheGenericGoal()
	{
		Level(5, intro: false);
		var popUp = PausePopUp();
		IncreaseTotalTargets(9);
		ScoreManager.Instance.AddScore(40000);
		// Level 5 shows two rows: its main goal at a quarter fill with nine targets counted, and
		// the optional 40000-point goal, which is met, ticked and full.
		popUp.SetMissionText();

		Assert.Equal(new[] { true, true, false }, Rows(popUp));
		var labels = popUp.GetComponentsInChildren<TextMeshProUGUI>(true);
		var fills = popUp.GetComponentsInChildren<Image>(true);
		Assert.Equal("Defeat all the enemies", labels[0].text);
		Assert.Equal("Score 40000 points (optional)", labels[1].text);
		Assert.False(popUp.transform.GetChild(0).Find("Tick").gameObject.activeSelf);
		Assert.True(popUp.transform.GetChild(1).Find("Tick").gameObject.activeSelf);
		Assert.Equal(0.25f, fills[0].fillAmount);
		Assert.Equal(1f, fills[1].fillAmount);

		// A KillAll level shows only the middle row: the generic goal and the enemies defeated.
		Level(1, intro: false);
		IncreaseTotalBoxes(18);
		popUp.SetMissionText();
		Assert.Equal(new[] { false, true, false }, Rows(popUp));
		Assert.Equal("Defeat all the Invaders", labels[1].text);
		Assert.Equal(1f, fills[1].fillAmount);
		Assert.True(popUp.transform.GetChild(1).Find("Tick").gameObject.activeSelf);
	}

	[Fact]
	public void OverlayShowsTheCurrentGoalForItsTime()
	{
		Level(5, intro: false);
		var overlay = MissionOverlay.Instance;
		// The banner waits out the 0.5 s delay before showing, and its text is prefixed with
		// "CURRENT OBJECTIVE: ".
		overlay.ShowCurrentGoal(0.5f);
		Host.Step();
		Assert.False(overlay.Banner.activeSelf);
		Host.Run(0.6f);
		Assert.True(overlay.Banner.activeSelf);
		Assert.Equal("CURRENT OBJECTIVE: Defeat all the enemies", overlay.GoalLabel.text);

		// Once 36 seats complete the main goal, the overlay shows the optional score goal as
		// current, then hides after ShowDuration.
		IncreaseTotalSeats(36);
		overlay.ShowCurrentGoal(0f);
		Host.Step();
		Assert.Equal("CURRENT OBJECTIVE: Score 40000 points (optional)", overlay.GoalLabel.text);
		Host.Run(overlay.ShowDuration + 0.1f);
		Assert.False(overlay.Banner.activeSelf);
	}

	// --- 5. end-of-round panel ---

	private static LevelPanelManager Panel(PopUpType type)
	{
		Managers();
		// The end panel is built for the given type before activation, so its enable-time code
		// sees the right type.
		var panel = SceneKit.EndPanel(type);
		panel.gameObject.SetActive(true);
		return panel;
	}

	[Fact]
	public void LostPanelTalliesSavesAndAnimatesEveryLevelGained()
	{
		IncreaseTotalPoints(61000);
		var panel = Panel(PopUpType.LevelLost);
		var block = panel.LevelUpBlock;
		// Before the round, 61000 points put the player at level 7 with 18100/18500, but the 51000
		// is added to the total (112000) and high score at once.
		panel.UpdateLevel("", 0, 51000, 0);

		// Before the tally: the stats before the round; the score is already saved.
		Assert.Equal("LEVEL: 7", block.PlayerLevel.text);
		Assert.Equal("RANK: RECRUIT", block.PlayerRank.text);
		Assert.Equal("18100/18500", block.PlayerLevelProgress.text);
		Assert.Equal(112000, GetTotalPoints());
		Assert.Equal(51000, GetHighScoreWithoutContinues());

		Host.Run(1f);
		// The score counts up for several seconds, so it is not yet final after 1 s.
		Assert.NotEqual("51000", panel.TextMeshLevelScore.text);
		Host.Run(8f);
		Assert.Equal("51000", panel.TextMeshLevelScore.text);
		Assert.True(panel.HighScore.activeSelf);
		// At 112000 total points the player is level 10 with 1000 into a 31600 level, which also
		// changes the rank and plays the badge animation.
		Assert.Equal("LEVEL: 10", block.PlayerLevel.text);
		Assert.Equal("+10% points", block.PlayerLevelEffect.text);
		Assert.Equal("1000/31600", block.PlayerLevelProgress.text);
		Assert.Equal(1000f / 31600f, block.PlayerLevelProgressBar.fillAmount, 4);
		Assert.Equal("RANK: CADET", block.PlayerRank.text);
		Assert.Equal("rank1", block.PlayerRankBadge.sprite.name);
		Assert.Equal("BadgeAppear", block.BadgeAnimator.CurrentState);
	}

	[Fact]
	public void LostPanelWithAZeroScoreOrAtMaxLevelShowsTheScoreWithoutLevelling()
	{
		var panel = Panel(PopUpType.LevelLost);
		// A zero score is shown at once, adds nothing, and does not turn on the high-score marker.
		panel.UpdateLevel("", 0, 0, 0);
		Assert.Equal("0", panel.TextMeshLevelScore.text);
		Assert.Equal(0, GetTotalPoints());
		Host.Run(3f);
		Assert.Equal("0/1000", panel.LevelUpBlock.PlayerLevelProgress.text);
		Assert.False(panel.HighScore.activeSelf);

		// At 7,000,000 points, after a refresh, the player is at max level; the 5000 still beats
		// the earlier best of 0, so HighScore shows.
		IncreaseTotalPoints(7000000);
		ProgressionController.GetCurrentLevel(true);
		panel = Panel(PopUpType.LevelLost);
		panel.UpdateLevel("", 0, 5000, 0);
		Host.Run(4f);
		Assert.Equal("5000", panel.TextMeshLevelScore.text);
		Assert.Equal("MAX LEVEL", panel.LevelUpBlock.PlayerLevelProgress.text);
		Assert.Equal(1f, panel.LevelUpBlock.PlayerLevelProgressBar.fillAmount);
		Assert.Equal("RANK: CAPTAIN", panel.LevelUpBlock.PlayerRank.text);
		Assert.True(panel.HighScore.activeSelf);
	}

	[Fact]
	public void LostPanelTallyThatReachesTheTopStopsAtMaxLevel()
	{
		IncreaseTotalPoints(6852500);
		var panel = Panel(PopUpType.LevelLost);
		var block = panel.LevelUpBlock;
		panel.UpdateLevel("", 0, 100000, 0);
		// 6852500 points is level 49, and adding 100000 passes 6895500, so the tally stops at
		// level 50 with a full bar.
		Assert.Equal("LEVEL: 49", block.PlayerLevel.text);

		Host.Run(8f);
		Assert.Equal("LEVEL: 50", block.PlayerLevel.text);
		Assert.Equal("+50% points", block.PlayerLevelEffect.text);
		Assert.Equal(1f, block.PlayerLevelProgressBar.fillAmount);
	}

	[Theory]
	[InlineData(false, false, false, null)]
	[InlineData(true, false, true, "Do you want to play an extra ball?")]
	[InlineData(false, true, true, "Do you want to watch a video for 1 extra ball?")]
	public void LostPanelOffersTheVideoOnlyWithCreditsOrAVideo(bool infinite, bool video, bool offered, string title)
	{
		var panel = Panel(PopUpType.LevelLost);
		if (infinite) Store.SetOwned(Stores.StoreCatalog.InfiniteCreditsProductId, true);
		if (video) GoogleMobileAds.Api.RewardBasedVideoAd.LoadTestVideo(true);
		// The video offer shows with infinite credits or a loaded video, each with its own title;
		// with neither, only the no-video options show.
		panel.UpdateLevel("", 0, 50, 0);
		Assert.Equal(offered, panel.GameOverVideoOptions.activeSelf);
		Assert.Equal(!offered, panel.GameOverNoVideoOptions.activeSelf);
		if (title != null) Assert.Equal(title, panel.VideoOptionsTitle.text);

		// After the extra-ball video has been watched, the offer never shows again.
		VideoReward.WatchedExtraBallVideo = true;
		panel.UpdateLevel("", 0, 50, 0);
		Assert.False(panel.GameOverVideoOptions.activeSelf);
		Assert.True(panel.GameOverNoVideoOptions.activeSelf);
	}

	[Fact]
	public void WonPanelCountsTheCoinsUpAndShowsTheStars()
	{
		var panel = Panel(PopUpType.LevelWon);
		panel.UpdateLevel("Mission 3", 2, 5000, 120);
		// The won panel shows the score at once but, unlike the lost panel, adds nothing to total
		// points.
		Assert.Equal("5000", panel.TextMeshLevelScore.text);
		Assert.Equal(0, GetTotalPoints());
		Host.Run(1.5f);
		// Coins count up from zero; Substring(2) strips the "+ " prefix, so after 1.5 s the value
		// is strictly between 0 and 120.
		int counted = int.Parse(panel.TextMeshLevelCoins.text.Substring(2));
		Assert.InRange(counted, 1, 119);
		Host.Run(1.5f);
		Assert.Equal("+ 120", panel.TextMeshLevelCoins.text);

		var stars = new[] { panel.Star1, panel.Star2, panel.Star3 };
		for (int count = 0; count <= 3; count++)
		{
			panel.UpdateLevel("", count, 0, 0);
			for (int i = 0; i < 3; i++)
			{
				// Earned stars are fully opaque and the rest transparent; the first star stays
				// active even at zero, and the others only when earned.
				Assert.Equal(i < count ? 1f : 0f, stars[i].color.a);
				Assert.Equal(i == 0 || i < count, stars[i].gameObject.activeSelf);
			}
		}
	}
}
