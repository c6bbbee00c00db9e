/*
 * Tracks the board's three repeating missions (letter droppers, energy balls and multiball
 * switches) and keeps saved per-mission completion counters. Board objects register through the
 * Add methods, which raise both a total and a remaining count. Hit callbacks then count the
 * remaining value down. Reaching a goal pays a multiplied reward, shows the mission overlay, bumps
 * a saved counter and opens a badge popup if that counter lifts the badge level. Letters and
 * energy balls reset after a 0.5 second Invoke guarded by a flag, while switches wait for an
 * explicit ResetMultiBall call. The saved counters are read by key through HelperMethods, and the
 * total points among them feed ProgressionController's levels.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PinballCadetMissionManager : TrickBehaviour2D
{
    public static PinballCadetMissionManager Instance;

    /// <summary>
    /// These are static so other classes can read them without the instance. Statics keep their
    /// values across scene loads, which is why Awake sets them back to their starting values.
    /// </summary>
    public static int CurrentBallLevel;
    public static int CurrentTargetsLevel;
    public static int TheaterRelatedDroppers;
    public static int TheaterSeats;
    public static bool IsTheaterPendingReset;
    public static float CurrentEnergyPercentage;
    /// <summary>
    /// ActivateButton calls OpenGate on this when the last switch is pressed, so it must be
    /// assigned before then.
    /// </summary>
    public static MultiBallGate MultiBallGate;

    // Letters:
    [HideInInspector]
    public List<Dropper> Droppers;

    /// <summary>
    /// _currentLetters counts droppers still standing. _totalLetters is the registered count that
    /// ResetLetters restores it to.
    /// </summary>
    private int _currentLetters;
    private int _totalLetters;
    /// <summary>
    /// True from the completing hit until the delayed reset finishes, so hits during the 0.5 second
    /// wait cannot queue a second reset.
    /// </summary>
    private bool _isResettingLetters;

    // EnergyBalls:
    [HideInInspector]
    public List<EnergyBall> EnergyBalls;

    public Color[] EnergyBallColors;

    /// <summary>
    /// _currentEnergyBalls is the number left to collect, and _totalEnergyBalls the registered
    /// count restored on reset.
    /// </summary>
    private int _totalEnergyBalls;
    private int _currentEnergyBalls;
    private bool _isResettingBalls;

    // MultiBall:
    [HideInInspector]
    public List<Switch> Switches;

    /// <summary>
    /// _currentButtons is the number of switches not yet pressed. It also serves as the index of
    /// the next gate light to switch on.
    /// </summary>
    private int _currentButtons;
    private int _totalButtons;
    private bool _isResettingButtons;

    // Missions icons:
    [Header("Missions icons:")]
    public Sprite[] MissionIcons;

    // MultiBall:
    [Header("MultiBall Stuff:")]
    [HideInInspector]
    public List<Animator> MultiBallGateLights;

    /// <summary>
    /// The lists are created here, not in field initializers. Any object that registered before
    /// this Awake ran is dropped, so registration has to come after it.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Instance = this;

        _totalEnergyBalls = 0;
        _totalButtons = 0;
        _totalLetters = 0;

        _currentEnergyBalls = 0;
        _currentLetters = 0;
        _currentButtons = 0;

        CurrentBallLevel = 1;
        CurrentTargetsLevel = 1;
        CurrentEnergyPercentage = 0;

        TheaterRelatedDroppers = 0;
        TheaterSeats = 0;
        IsTheaterPendingReset = false;

        _isResettingBalls = false;
        _isResettingLetters = false;
        _isResettingButtons = false;

        EnergyBalls = new List<EnergyBall>();
        Droppers = new List<Dropper>();
        Switches = new List<Switch>();

        MultiBallGateLights = new List<Animator>();
    }

    /// <summary>
    /// Each registration raises the remaining and the total count together, so the two match until
    /// the first hit. Registering the same switch twice counts it twice.
    /// </summary>
    public void AddSwitch(Switch newSwitch)
    {
        Switches.Add(newSwitch);
        _currentButtons++;
        _totalButtons++;
    }

    public void AddDropper(Dropper newDropper)
    {
        Droppers.Add(newDropper);
        _currentLetters++;
        _totalLetters++;
    }

    public void AddEnergyBall(EnergyBall newEnergyBall)
    {
        EnergyBalls.Add(newEnergyBall);
        _currentEnergyBalls++;
        _totalEnergyBalls++;
    }

    /// <summary>
    /// The count is decremented before it is used as an index, so lights come on from the highest
    /// index down. With three switches, presses light index 2, then 1, then 0, and the third press
    /// opens the gate.
    /// </summary>
    public void ActivateButton()
    {
        _currentButtons--;
        MultiBallGateLights[_currentButtons].enabled = true;

        if (_currentButtons.Equals(0))
        {
            MultiBallGate.OpenGate();
            MusicManager.Instance.PlayRainbowRoadActivationSound();

            MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.MultiballGateOpen, GetMultiballIcon(), string.Empty);
        }
    }

    /// <summary>
    /// The badge level is read before and after the saved counter goes up, so the unlock popup
    /// opens only on the completion that reaches a new requirement.
    /// </summary>
    public void CompleteMultiBall()
    {
        int oldLvl = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.ActivateMultiball);
        IncreaseActivateMultiball();
        int newLvl = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.ActivateMultiball);
        if (oldLvl < newLvl)
        {
            MenuLogic2d.Instance.OpenBadgeUnlockedPopUp(GlobalDeclarations.BadgeType.ActivateMultiball);
        }

        MusicManager.Instance.PlayRainbowRoadActivationSound();

        // The reward is the base multiball value scaled by the ball, player-level and
        // multiball-badge multipliers in ScoreManager.ApplyMultipliers.
        int score = ScoreManager.ApplyMultipliers((GlobalDeclarations.MultiballReward),
            GlobalDeclarations.BadgeType.ActivateMultiball);
        ScoreManager.Instance.AddScore(score);

        MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.ActivateMultiBallText, GetMultiballIcon(),
            HelperMethods.FormatRewardText(score));
    }

    public void ResetMultiBall()
    {
        // Tweens the main camera's orthographic size back to the bottom-floor value over one
        // second at a constant rate.
        Camera.main.DOOrthoSize(GlobalDeclarations.BottomFloorOrthoSize, 1.0f).SetEase(Ease.Linear);
        // This loop expects MultiBallGateLights to hold at least as many entries as Switches.
        for (int i = 0; i < Switches.Count; i++)
        {
            MultiBallGateLights[i].enabled = false;
            Switches[i].Reset();
        }
        // Restores the count to the number of registered switches, ready for the next round of
        // presses.
        _currentButtons = Switches.Count;
    }

    /// <summary>
    /// Called once per collected ball, and it updates the HUD-facing percentage before checking for
    /// completion.
    /// </summary>
    public void CollectEnergyBall()
    {
        _currentEnergyBalls--;

        // pct is the fraction of balls still uncollected.
        float pct = ((float) _currentEnergyBalls / _totalEnergyBalls);
        // Rescales the collected fraction so that reaching the completion threshold reads as 1.
        // For example, with 10 balls, a threshold of 0.2 and 4 collected, pct is 0.6 and the
        // result is 0.4 / 0.8, about 0.5.
        CurrentEnergyPercentage = (1 - pct) / (1 - GlobalDeclarations.EnergyBallCompletionPercentage);
        CurrentEnergyPercentage = CurrentEnergyPercentage > 1 ? 1 : CurrentEnergyPercentage;

        // Completion fires once the remaining fraction drops below the threshold, not when every
        // ball is gone. Balls collected during the wait still count down until ResetEnergyBalls
        // restores the total.
        if (!_isResettingBalls && pct < GlobalDeclarations.EnergyBallCompletionPercentage)
        {
            _isResettingBalls = true;
            // Invoke finds the target method by its string name, so renaming
            // ResetEnergyBallsDelayed stops the reset without a compile error.
            Invoke("ResetEnergyBallsDelayed", 0.5f);
        }
    }

    public void DropLetter()
    {
        _currentLetters--;
        // The reset begins only when every registered dropper is down. Invoke then calls
        // ResetLettersDelayed by name after 0.5 seconds.
        if (!_isResettingLetters && _currentLetters.Equals(0))
        {
            _isResettingLetters = true;
            Invoke("ResetLettersDelayed", 0.5f);
        }
    }

    /// <summary>
    /// Runs from the Invoke in DropLetter. It counts the completion and checks for a badge level-up
    /// before ResetLetters pays the reward.
    /// </summary>
    void ResetLettersDelayed()
    {
        int oldLvl = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.ActivateLetters);
        IncreaseActivateLetters();
        int newLvl = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.ActivateLetters);
        if (oldLvl < newLvl)
        {
            MenuLogic2d.Instance.OpenBadgeUnlockedPopUp(GlobalDeclarations.BadgeType.ActivateLetters);
        }
        ResetLetters();
        // The flag is cleared only after the counter is restored, so DropLetter cannot start a new
        // reset against a stale count.
        _isResettingLetters = false;
    }

    /// <summary>
    /// Runs from the Invoke in CollectEnergyBall and follows the same badge check as the letters
    /// reset.
    /// </summary>
    void ResetEnergyBallsDelayed()
    {
        int oldLvl = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.CollectEnergy);
        IncreaseCollectEnergy();
        int newLvl = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.CollectEnergy);
        if (oldLvl < newLvl)
        {
            MenuLogic2d.Instance.OpenBadgeUnlockedPopUp(GlobalDeclarations.BadgeType.CollectEnergy);
        }

        ResetEnergyBalls();
       
        // Cleared after ResetEnergyBalls so the HUD starts the new round at zero. The coin display
        // is zeroed to match.
        CurrentEnergyPercentage = 0;

        GameHudController.Instance.SetCoinAmmount(0);
        _isResettingBalls = false;
    }

    /// <summary>
    /// CurrentTargetsLevel starts at 1, so the first completion moves it to 2 and sets board base
    /// state 1. The analytics event reports the level just finished.
    /// </summary>
    public void TargetsComplete()
    {
        CurrentTargetsLevel++;
        
        MusicManager.Instance.PlayRainbowRoadActivationSound();

        BoardStateManager.Instance.SetBaseState(CurrentTargetsLevel - 1);
        
        // Send analytics event:
        AnalyticsManager.SendAnalyticsCustomEvent("mission_targets",
            new Dictionary<string, object>{{"targetsLevel", CurrentTargetsLevel - 1}});
    }

    /// <summary>
    /// Raises the ball level first, so the balls brought back below are initialized at the new
    /// level.
    /// </summary>
    private void ResetEnergyBalls()
    {
        CurrentBallLevel++;

        _currentEnergyBalls = _totalEnergyBalls;
        for (int i = 0; i < _totalEnergyBalls; i++)
        {
            EnergyBall ball = EnergyBalls[i];
            // Only collected balls are reactivated and reinitialized; balls never collected this
            // round keep their current state.
            if (ball.isCollected)
            {
                ball.gameObject.SetActive(true);
                ball.Initialize(0.5f, CurrentBallLevel);
            }
        }

        // The reward is scaled by the CollectEnergy badge multiplier on top of the ball and level
        // multipliers.
        int score = ScoreManager.ApplyMultipliers((GlobalDeclarations.CollectEnergyReward), GlobalDeclarations.BadgeType.CollectEnergy);
        ScoreManager.Instance.AddScore(score);
        
        MusicManager.Instance.PlayRainbowRoadActivationSound();

        MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.CollectEnergyText, GetEnergyIcon(),
            HelperMethods.FormatRewardText(score));
    }

    /// <summary>
    /// Deactivates every registered dropper and restores the count. The letter reward is then paid
    /// through the same multiplier path as the other missions.
    /// </summary>
    void ResetLetters()
    {
        for (int i = 0; i < _totalLetters; i++)
        {
            Dropper dropper = Droppers[i];
            dropper.Deactivate();
        }

        _currentLetters = _totalLetters;
        
        int score = ScoreManager.ApplyMultipliers(GlobalDeclarations.LettersReward, GlobalDeclarations.BadgeType.ActivateLetters);
        ScoreManager.Instance.AddScore(score);

        MusicManager.Instance.PlayRainbowRoadActivationSound();

        MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.ActivateLettersText, GetLettersIcon(),
            HelperMethods.FormatRewardText(score));
    }

    /// <summary>
    /// Reads a saved counter by key and returns 0 when the key has never been written.
    /// </summary>
    public static int GetAmount(string key)
    {
        return HelperMethods.GetInt(key, 0);
    }

    /// <summary>
    /// This is a read-then-write of the saved value. amount defaults to 1 for mission completions,
    /// while the Total methods pass larger amounts.
    /// </summary>
    private static void IncreaseAmount(string key, int amount = 1)
    {
        HelperMethods.SetInt(key, GetAmount(key) + amount);
    }

    public static void IncreaseCollectEnergy()
    {
        IncreaseAmount(GlobalDeclarations.CollectEnergy);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_energy", new Dictionary<string, object>{});
    }

    public static int GetCollectEnergy()
    {
        return GetAmount(GlobalDeclarations.CollectEnergy);
    }

    /// <summary>
    /// Unlike most of the Increase methods, HitTargets and GetPoints send no analytics event.
    /// </summary>
    public static void IncreaseHitTargets()
    {
        IncreaseAmount(GlobalDeclarations.HitTargets);
    }

    public static int GetHitTargets()
    {
        return GetAmount(GlobalDeclarations.HitTargets);
    }

    public static void IncreaseActivateMultiball()
    {
        IncreaseAmount(GlobalDeclarations.ActivateMultiball);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_multiball", new Dictionary<string, object>{});
    }

    public static int GetActivateMultiball()
    {
        return GetAmount(GlobalDeclarations.ActivateMultiball);
    }

    public static void IncreaseCollectStars()
    {
        IncreaseAmount(GlobalDeclarations.CollectStars);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_stars", new Dictionary<string, object>{});
    }

    public static int GetCollectStars()
    {
        return GetAmount(GlobalDeclarations.CollectStars);
    }

    public static void IncreaseGetPoints()
    {
        IncreaseAmount(GlobalDeclarations.GetPoints);
    }

    public static int GetPoints()
    {
        return GetAmount(GlobalDeclarations.GetPoints);
    }

    public static void IncreaseActivateLetters()
    {
        IncreaseAmount(GlobalDeclarations.ActivateLetters);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_letters", new Dictionary<string, object>{});
    }

    public static int GetActivateLetters()
    {
        return GetAmount(GlobalDeclarations.ActivateLetters);
    }

    public static void IncreaseDefeatWorm()
    {
        IncreaseAmount(GlobalDeclarations.DefeatWorm);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_worm", new Dictionary<string, object>{});
    }

    public static int GetDefeatWorm()
    {
        return GetAmount(GlobalDeclarations.DefeatWorm);
    }

    public static void IncreaseClearTheater()
    {
        IncreaseAmount(GlobalDeclarations.ClearTheater);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_theater", new Dictionary<string, object>{});
    }

    public static int GetClearTheater()
    {
        return GetAmount(GlobalDeclarations.ClearTheater);
    }

    public static void IncreaseSecretMission()
    {
        IncreaseAmount(GlobalDeclarations.SecretMission);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_secret", new Dictionary<string, object>{});
    }

    public static int GetSecretMission()
    {
        return GetAmount(GlobalDeclarations.SecretMission);
    }

    // TOTAL:
    public static void IncreaseTotalStars(int amount = 1)
    {
        IncreaseAmount(GlobalDeclarations.TotalStars, amount);
    }

    public static int GetTotalStars()
    {
        return GetAmount(GlobalDeclarations.TotalStars);
    }

    public static void IncreaseTotalTargets(int amount = 1)
    {
        IncreaseAmount(GlobalDeclarations.TotalTargets, amount);
    }

    public static int GetTotalTargets()
    {
        return GetAmount(GlobalDeclarations.TotalTargets);
    }

    public static void IncreaseTotalPoints(int amount = 1)
    {
        IncreaseAmount(GlobalDeclarations.TotalPoints, amount);
    }

    public static int GetTotalPoints()
    {
        return GetAmount(GlobalDeclarations.TotalPoints);
    }

    public static void IncreaseTotalSeats(int amount = 1)
    {
        IncreaseAmount(GlobalDeclarations.TotalSeats, amount);
    }

    public static int GetTotalSeats()
    {
        return GetAmount(GlobalDeclarations.TotalSeats);
    }

    public static void IncreaseTotalBoxes(int amount = 1)
    {
        IncreaseAmount(GlobalDeclarations.TotalBoxes, amount);
    }

    public static int GetTotalBoxes()
    {
        return GetAmount(GlobalDeclarations.TotalBoxes);
    }

    public static void IncreaseTotalEnergy(int amount = 1)
    {
        IncreaseAmount(GlobalDeclarations.TotalEnergy, amount);
    }

    public static int GetTotalEnergy()
    {
        return GetAmount(GlobalDeclarations.TotalEnergy);
    }

    /// <summary>
    /// Scores of zero or less change nothing. A positive score is added to lifetime points, which
    /// ProgressionController uses as XP, and may raise the stored best.
    /// </summary>
    public static void SaveNewScoreWithoutContinues(int score) {
        if (score <= 0) {
            return;
        }

        IncreaseTotalPoints(score);
        int max = GetAmount(GlobalDeclarations.MaxScoreWithoutContinues);

        if (max < score) {
            HelperMethods.SetInt(GlobalDeclarations.MaxScoreWithoutContinues, score);
        }

        // The pending score is replaced only by a higher one. For example, after a sync resets it
        // to 0, a score of 500 becomes pending and marks it dirty, and a later 300 leaves both
        // untouched.
        int pending = HelperMethods.GetInt(GlobalDeclarations.PendingScoreKey, 0);
        if (score > pending) {
            HelperMethods.SetInt(GlobalDeclarations.MaxScoreWithoutContinuesIsDirty, 1);
            HelperMethods.SetInt(GlobalDeclarations.PendingScoreKey, score);
        }
    } 

    //MaxScoreWithoutContinues
    public static int GetHighScoreWithoutContinues() {

        return GetAmount(GlobalDeclarations.MaxScoreWithoutContinues);
    }

    /// <summary>
    /// Clears the pending score and the dirty flag, so the next positive score becomes pending
    /// again.
    /// </summary>
    public static void SetHighScoreSynced() {

        HelperMethods.SetInt(GlobalDeclarations.PendingScoreKey, 0);
        HelperMethods.SetInt(GlobalDeclarations.MaxScoreWithoutContinuesIsDirty, 0);
    }

    public static bool MustSyncHighScore() {

        // The default of 1 makes a missing dirty flag count as needing a sync.
        return HelperMethods.GetInt(GlobalDeclarations.MaxScoreWithoutContinuesIsDirty, 1).Equals(1);
    }

    public static int GetPendingScore() {

        return GetAmount(GlobalDeclarations.PendingScoreKey);
    }

    /// <summary>
    /// A boss fight overrides the board colour and shows the worm icon. Otherwise base states 0 to
    /// 3 map to icon slots 0 to 3, and any other state falls back to slot 0.
    /// </summary>
    public Sprite GetTargetsIcon()
    {
        Sprite targetsIcon = MissionIcons[0];
        if (ShootingTargetGroup.IsFightingBoss)
        {
            targetsIcon = Instance.GetWormIcon();
            return targetsIcon;
        }
        switch (BoardStateManager.Instance.GetBaseState())
        {
            case 0: // Green
                targetsIcon = MissionIcons[0];
                break;
            case 1: // Yellow
                targetsIcon = MissionIcons[1];
                break;
            case 2: // Red
                targetsIcon = MissionIcons[2];
                break;
            case 3: // Blue
                targetsIcon = MissionIcons[3];
                break;
            default:
                targetsIcon = MissionIcons[0];
                break;
        }
        return targetsIcon;
    }

    /// <summary>
    /// The icon getters read fixed slots 0 to 11 of MissionIcons, so the inspector array needs at
    /// least twelve sprites in this order.
    /// </summary>
    public Sprite GetGreenTargetsIcon()
    {
        return MissionIcons[0];
    }

    public Sprite GetYellowTargetsIcon()
    {
        return MissionIcons[1];
    }

    public Sprite GetRedTargetsIcon()
    {
        return MissionIcons[2];
    }

    public Sprite GetBlueTargetsIcon()
    {
        return MissionIcons[3];
    }

    public Sprite GetEnergyIcon()
    {
        return MissionIcons[4];
    }

    public Sprite GetStarsIcon()
    {
        return MissionIcons[5];
    }

    public Sprite GetPointsIcon()
    {
        return MissionIcons[6];
    }

    public Sprite GetWormIcon()
    {
        return MissionIcons[7];
    }

    public Sprite GetSecretIcon()
    {
        return MissionIcons[8];
    }

    public Sprite GetTheatreIcon()
    {
        return MissionIcons[9];
    }

    public Sprite GetLettersIcon()
    {
        return MissionIcons[10];
    }

    public Sprite GetMultiballIcon()
    {
        return MissionIcons[11];
    }
}
