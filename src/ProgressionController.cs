/*
 * Turns the saved lifetime point total into a player level, rank and progress value, and turns
 * saved mission completion counts into badge levels and reward multipliers. Awake builds a static
 * table of cumulative XP thresholds once, keeps the object alive across scene loads and clears the
 * cached level. The level cache is recalculated only when it is unset or a caller forces a
 * refresh. Several lookups catch exceptions and return a fallback instead.
 */
using System;
using UnityEngine;

public class ProgressionController : TrickBehaviour2D
{


    #region Variables ----------------------------------------------------

    public static ProgressionController Instance;

    /// <summary>
    /// PerLevelXP[i] is the total needed to reach level i + 1, so level L covers totals from
    /// PerLevelXP[L - 1] up to just below PerLevelXP[L].
    /// </summary>
    public static int[] PerLevelXP;

    public Sprite[] BadgeLevelSprite;

    public Sprite[] BlockRankBgSprite;

    /// <summary>
    /// A value of -1 means the level has not been calculated yet.
    /// </summary>
    private static int _cachedLevel;

    #endregion ------------------------------------------------- Variables




    #region Lifecycle ----------------------------------------------------

    public override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(transform.gameObject);
        Instance = this;

        _cachedLevel = -1;
        // The table is static, so it is built only by the first Awake and reused after later scene
        // loads.
        if (PerLevelXP == null)
        {
            InitializeXPArray();
        }
    }




    #endregion --------------------------------------------------- Lifecycle




    #region Payer level related methods ----------------------------------

    /// <summary>
    /// The cached level does not follow changes in total points by itself. Callers must pass
    /// forceRefresh after adding points to see a new level.
    /// </summary>
    public static int GetCurrentLevel(bool forceRefresh = false)
    {
        if (forceRefresh || _cachedLevel == -1)
        {
            _cachedLevel = CalculateLevel();
        }

        return _cachedLevel;
    }

    public static float PerLevelMultiplier()
    {
        return 1 + GetCurrentEffectPercentage() / 100.0f;
    }

    public static int GetCurrentEffectPercentage()
    {

        if (_cachedLevel == -1)
        {
            _cachedLevel = CalculateLevel();
        }

        // Level 1 gives no bonus, and any other level gives a bonus equal to its number in
        // percent. Level 5, for example, makes PerLevelMultiplier 1.05.
        return _cachedLevel == 1 ? 0 : _cachedLevel;
    }

    public static GlobalDeclarations.PlayerRanks GetCurrentRank()
    {
        try
        {
            int currlevel = GetCurrentLevel();

            // The rank is the enum value at position level / LevelsPerRank, floored, taken in
            // value order. An index past the last rank throws, and the catch returns Recruit.
            int rankIndex = (int) Mathf.Floor(currlevel / GlobalDeclarations.LevelsPerRank);
            Array values = Enum.GetValues(typeof (GlobalDeclarations.PlayerRanks));

            return (GlobalDeclarations.PlayerRanks) values.GetValue(rankIndex);
        }
        catch (Exception)
        {
            return GlobalDeclarations.PlayerRanks.Recruit;
        }
    }

    /// <summary>
    /// Progress is the share of the current level's span already earned, capped at 1. With
    /// thresholds 1000 and 3000 for the current level and its next, a total of 2000 gives currXP
    /// 1000, nextLvlXp 2000 and 0.5.
    /// </summary>
    public static float GetProgressToNextLevel(out int currXP, out int nextLvlXp)
    {
        try
        {
            int currentLevel = GetCurrentLevel();
            // Level 0 indexes -1 and lands in the catch, and MaxLevel has no next threshold. Both
            // report -1 and -1 with progress 1.
            int startXP = PerLevelXP[currentLevel - 1];

            int completedXP = PinballCadetMissionManager.GetTotalPoints() - startXP;
            currXP = completedXP;
            if (currentLevel < PerLevelXP.Length)
            {
                int endXP = PerLevelXP[currentLevel];
                int requiredXP = endXP - startXP;
                nextLvlXp = requiredXP;
                // Guards the division when two thresholds are equal, while nextLvlXp still reports
                // the real gap of 0.
                if (requiredXP == 0)
                {
                    requiredXP = 1;
                }
               
                float progress = (completedXP / (float) requiredXP);
                if (progress > 1)
                {
                    progress = 1;
                }
                return progress;
            }
        }
        catch (Exception)
        {
        }

        currXP = -1;
        nextLvlXp = -1;
        return 1f;
    }

    /// <summary>
    /// Returns the XP width of the given level. At MaxLevel this is the width of the last gap, and
    /// level 0 returns PerLevelXP[1]. An index out of range lands in the catch and returns 0.
    /// </summary>
    public static int GetNextXPFromCurrentLevel(int currentLevel)
    {
        try
        {
            if (currentLevel == GlobalDeclarations.MaxLevel)
            {
                return PerLevelXP[GlobalDeclarations.MaxLevel - 1] - PerLevelXP[GlobalDeclarations.MaxLevel - 2];
            }
            if (currentLevel == 0)
            {
                return PerLevelXP[currentLevel + 1];
            }
            return PerLevelXP[currentLevel] - PerLevelXP[currentLevel - 1];
        }
        catch (Exception)
        {
        }

        return 0;
    }


    #endregion ------------------------------------- Payer level related methods




    #region Badge (missions rank) methods --------------------------------

    /// <summary>
    /// At the top badge level both outputs stay -1. Otherwise they give the completions so far and
    /// the requirement for the next level.
    /// </summary>
    public static int GetBadgeLevel(MissionBadge badge, out int currProgress, out int nextLvProgress)
    {
        int timesComplete = PinballCadetMissionManager.GetAmount(badge.MissionCompletionKey);

        int badgeLevel = GetBadgeLevelInternal(timesComplete);

        currProgress = -1;
        nextLvProgress = -1;
        try
        {
            if (badgeLevel == GlobalDeclarations.BadgeReqPerLevel.Length)
            {
                currProgress = -1;
                nextLvProgress = -1;
            }
            else
            {
                nextLvProgress = GlobalDeclarations.BadgeReqPerLevel[badgeLevel];
                currProgress = timesComplete;
            }
        }
        catch (Exception)
        {
        }

        return badgeLevel;

    }

    public static int GetBadgeLevel(GlobalDeclarations.BadgeType badgeType)
    {
        MissionBadge badge = BadgesConfig.GetMissionBadgeByType(badgeType);
        int timesComplete = PinballCadetMissionManager.GetAmount(badge.MissionCompletionKey);
        return GetBadgeLevelInternal(timesComplete);
    }

    public static int GetBadgeLevel(MissionBadge badge)
    {
        int timesComplete = PinballCadetMissionManager.GetAmount(badge.MissionCompletionKey);
        return GetBadgeLevelInternal(timesComplete);
    }

    /// <summary>
    /// Each badge level adds BadgeEffectPerLevel percent. At 5 per level, badge level 3 gives 1.15,
    /// and BadgeType.None always gives 1.
    /// </summary>
    public static float GetBadgeEffectMultiplier(GlobalDeclarations.BadgeType badgeType)
    {
        if (badgeType.Equals(GlobalDeclarations.BadgeType.None))
        {
            return 1;
        }

        MissionBadge badge = BadgesConfig.GetMissionBadgeByType(badgeType);
        int badgeLevel = GetBadgeLevel(badge);
        float percentage = (float) badge.BadgeEffectPerLevel * badgeLevel;
        
        return 1 + (percentage/100);
    }


    #endregion ----------------------------------------- Badge (missions rank) methods




    #region Privates -----------------------------------------------------
    
    private static int CalculateLevel()
    {
        try
        {
            int currTotalScore = PinballCadetMissionManager.GetTotalPoints();
            // Returns the first level whose threshold exceeds the total. PerLevelXP[0] is 0, so a
            // non-negative total gives at least 1. A total at or past the last threshold, or any
            // exception, yields MaxLevel.
            for (int i = 0; i < GlobalDeclarations.MaxLevel; i++)
            {
                if (currTotalScore < PerLevelXP[i])
                {
                    return i;
                }
            }
        }
        catch (Exception)
        {
        }

        return GlobalDeclarations.MaxLevel;
    }

    private static void InitializeXPArray()
    {
        int currXP = 0;
        PerLevelXP = new int[GlobalDeclarations.MaxLevel];
        for (int i = 0; i < GlobalDeclarations.MaxLevel; i++)
        {
            float stepXP = GlobalDeclarations.XPBase * Mathf.Pow(i + 1, GlobalDeclarations.XPFactor);
            PerLevelXP[i] = currXP;
            // Each step is rounded to the nearest hundred with Math.Round's default half-to-even
            // rule. A step of 1250 rounds to 12 hundreds and adds 1200, and entry i holds the sum
            // of steps 1 to i.
            currXP += Convert.ToInt32(Math.Round(Convert.ToDouble(stepXP)/100, 0)*100);
        }
    }

    /// <summary>
    /// Counts how many leading requirements are met and stops at the first unmet one. With
    /// requirements 1, 5 and 10, seven completions give level 2.
    /// </summary>
    private static int GetBadgeLevelInternal(int timesComplete)
    {
        int badgeLevel = 0;
        for (int i = 0; i < GlobalDeclarations.BadgeReqPerLevel.Length; i++)
        {
            if (GlobalDeclarations.BadgeReqPerLevel[i] <= timesComplete)
            {
                badgeLevel = i + 1;
            }
            else
            {
                break;
            }
        }

        return badgeLevel;
    }


    #endregion ------------------------------------------------- Privates
}
