/*
 * Runs waves of shooting targets followed by a worm boss. Targets register themselves, and
 * ResetGroup arms a shuffled subset sized by the targets level. Each hit lowers the active count;
 * at zero, FinishGroup pauses the balls, grants the targets reward and badge, and ActivateBoss
 * spawns the worm. When the worm's count reaches zero, FinishGroup grants the worm reward,
 * completes the mission objective and resets. Steps are chained with one-second Invoke delays, and
 * ActivatingNextGroup blocks target hits between them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootingTargetGroup : TrickBehaviour2D
{
    /// <summary>
    /// Static, so every group shares one value; ResetGroup clears it.
    /// </summary>
    public static bool IsFightingBoss;

    private List<ShootingTarget> _targets;
    private int _totalTargets;
    private int _activeTargets;
    private GameObject _currentWorm;
    public bool ActivatingNextGroup;

    //Initializes all the variables
    public override void Awake()
    {
        base.Awake();

        _targets = new List<ShootingTarget>();
        _totalTargets = 0;
        _activeTargets = 0;
    }

    private void Start()
    {
        Invoke("ResetGroup", 1);
    }

    /// <summary>
    /// A worm spawns only during the boss phase, while the enemy is not dying and no worm is
    /// present.
    /// </summary>
    public void SpawnWorm()
    {
        if (IsFightingBoss)
        {
            if (PiecedEnemyController.IsDying)
            {
                return;
            }

            if (_currentWorm == null)
            {
                ActivateBoss();
            }
        }
    }

    public void DespawnWorm()
    {
        if (IsFightingBoss)
        {
            if (PiecedEnemyController.IsDying)
            {
                return;
            }

            if (_currentWorm != null)
            {
                // Regular music resumes only when a worm actually exists.
                GameplayMusicManager.Instance.PlayRandomGameplayMusic();
            }

            Destroy(_currentWorm);
        }
    }

    public void RegisterNewTarget(ShootingTarget newTarget)
    {
        _targets.Add(newTarget);
        _totalTargets++;
        _activeTargets++;
    }

    /// <summary>
    /// ActivateBoss sets the count to 1, so during the boss phase a single call ends it.
    /// </summary>
    public void NotifyTargetDown()
    {
        _activeTargets--;
        PinballCadetMissionManager.IncreaseTotalTargets();

        //Updates the UI Panel
        MenuLogic2d.Instance.SetTotalRemainingEnemies(_activeTargets.ToString());
        MenuLogic2d.Instance.SetGoal(_activeTargets, true);

        // The transition is flagged at once, so targets ignore hits during the one-second wait
        // before FinishGroup.
        if (_activeTargets.Equals(0))
        {
            ActivatingNextGroup = true;

            Invoke("FinishGroup", 1);
        }
    }

    private void FinishGroup()
    {
        BallGenerator2d.Instance.PauseAllBalls();

        // The flag shows which wave just ended: false means the targets, true means the worm.
        if (!IsFightingBoss)
        {
            IsFightingBoss = true;

            //score for finishing previous targets
            var reward = ScoreManager.ApplyMultipliers(GlobalDeclarations.HitTargetsReward, GlobalDeclarations.BadgeType.HitTargets);

            ScoreManager.Instance.AddScore(reward);

            MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.TargetsHitCompleteText, PinballCadetMissionManager.Instance.GetTargetsIcon(), HelperMethods.FormatRewardText(reward));

            //awards the badge for hitting objectives
            var oldLevel = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.HitTargets);

            PinballCadetMissionManager.IncreaseHitTargets();

            var newLevel = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.HitTargets);

            if (oldLevel < newLevel)
            {
                MenuLogic2d.Instance.OpenBadgeUnlockedPopUp(GlobalDeclarations.BadgeType.HitTargets);
            }
            Invoke("ActivateBoss", 1);
        }
        else
        {
            IsFightingBoss = false;
            GameplayMusicManager.Instance.PlayRandomGameplayMusic();

            var reward = ScoreManager.ApplyMultipliers(GlobalDeclarations.WormReward, GlobalDeclarations.BadgeType.DefeatWorm);

            ScoreManager.Instance.AddScore(reward);

            MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.WormBossDefeatedText, PinballCadetMissionManager.Instance.GetWormIcon(), HelperMethods.FormatRewardText(reward));

            //complete mission objective
            PinballCadetMissionManager.Instance.TargetsComplete();

            //awards the badge for defeating the worm
            var oldLevel = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.DefeatWorm);
            PinballCadetMissionManager.IncreaseDefeatWorm();
            var newLevel = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.DefeatWorm);
            if (oldLevel < newLevel)
            {
                MenuLogic2d.Instance.OpenBadgeUnlockedPopUp(GlobalDeclarations.BadgeType.DefeatWorm);
            }

            Invoke("ResetGroup", 1);
        }
    }

    private void ResetGroup()
    {
        IsFightingBoss = false;
        BallGenerator2d.Instance.ResumeAllBalls();

        //Reset all targets
        var numberOfTargets = 12 + GlobalDeclarations.TargetsPerLevel * (PinballCadetMissionManager.CurrentTargetsLevel - 1);

        if (numberOfTargets > GlobalDeclarations.MaxNumberOfTargets)
        {
            numberOfTargets = GlobalDeclarations.MaxNumberOfTargets;
        }

        // Shuffling before arming the first entries picks a different random subset each wave, and
        // the rest stay in their hit state.
        _targets.Shuffle();

        for (var i = 0; i < numberOfTargets; i++)
        {
            _targets[i].ResetTarget();
        }

        _activeTargets = numberOfTargets;

        //Updates the UI Panel
        MenuLogic2d.Instance.SetTotalRemainingEnemies(numberOfTargets.ToString());

        Invoke("GroupActivated", 1);
    }

    private void ActivateBoss()
    {
        BallGenerator2d.Instance.ResumeAllBalls();

        IsFightingBoss = true;

        var worm = TrickPoolManager.Instance.GetWorm();

        // The worm sits at the group's origin, and its head's Manager points back here before it
        // is activated.
        worm.transform.parent = transform;
        worm.transform.localPosition = Vector3.zero;

        worm.transform.Find("BossController/Head").GetComponent<DeformablePiece>().Manager = this;

        worm.SetActive(true);

        _activeTargets = 1;
        _currentWorm = worm;

        //Updates the UI Panel
        MenuLogic2d.Instance.SetTotalRemainingEnemies(_activeTargets.ToString());

        Invoke("GroupActivated", 1);
    }

    private void GroupActivated()
    {
        ActivatingNextGroup = false;
        MenuLogic2d.Instance.SetGoal(_activeTargets, true);
    }
}
