/*
 * Keeps the current game's score, computes multiplied rewards, and takes pooled objects to show
 * scores and multipliers as digit sprites. AddScore is the only place the running score grows.
 * When an addition carries the score across the point target, it pays a bonus, and every call
 * refreshes mission and menu state. The delayed variants run MEC coroutines that wait before
 * adding or showing a score. Per-level best scores are stored in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

public class ScoreManager : TrickBehaviour2D
{
    public static ScoreManager Instance;

    [Header("Sprites:")]
    public Sprite[] Numbers;
    public Sprite[] Multipliers;
    public Sprite Multiplier;

    private int _currentScore;
    
    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    /// <summary>
    /// A multiplier past the last sprite is clamped to the last index, and the clamped value is
    /// written back to Ball2d.GlobalScoreMultiplier. The sprite and particle colours share that
    /// index. Any exception returns null.
    /// </summary>
    public GameObject GetMultiplier(int multiplier)
    {
        try
        {
            GameObject mult = TrickPoolManager.Instance.GetMultiplier();
            Multiplier multComponent = mult.GetComponent<Multiplier>();
            if (multiplier >= Multipliers.Length)
            {
                multiplier = Multipliers.Length - 1;
                Ball2d.GlobalScoreMultiplier = multiplier;
            }
            multComponent.SetSprite(Multipliers[multiplier]);
            multComponent.SetParticleColors(BoardStateManager.Instance.MultiplierColors[multiplier]);
            return mult;
        }
        catch (Exception)
        {
        }

        return null;
    }

    GameObject GetScore(int score)
    {
        try
        {
            GameObject scoreObject = TrickPoolManager.Instance.GetScore();
            string scoreString = score.ToString();
            Score sc = scoreObject.GetComponent<Score>();
            sc.ResetScore();
            // Digits are read from the right, so slot 0 holds the ones digit; 305 puts 5, 0 and 3
            // into slots 0, 1 and 2. A minus sign fails to parse and is skipped.
            for (int i = 0; i < scoreString.Length; i++)
            {
                int digit = 0;
                bool success = int.TryParse(scoreString[scoreString.Length - 1 - i].ToString(), out digit);
                if (success && digit < Numbers.Length)
                {
                    sc.SetSprite(i, Numbers[digit]);
                }
            }
            return scoreObject;
        }
        catch (Exception)
        {
            return null;
        }
    }

    public int GetCurrentScore()
    {
        return _currentScore;
    }

    /// <summary>
    /// The result is the floored product of the base, the ball multiplier, the player-level
    /// multiplier and the badge multiplier. For example, base 500 at ball multiplier 3, level 1 and
    /// no badge gives 1500.
    /// </summary>
    public static int ApplyMultipliers(int baseScore, GlobalDeclarations.BadgeType missionBadge = GlobalDeclarations.BadgeType.None)
    {
        try
        {
            return (int) Mathf.Floor(baseScore * Ball2d.GlobalScoreMultiplier * ProgressionController.PerLevelMultiplier() * ProgressionController.GetBadgeEffectMultiplier(missionBadge));
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public void AddScore(int score)
    {
        try
        {
            // With a target of 10000, a score of 9500 and an addition of 800, the score first
            // becomes 10300. The bonus is then added through a recursive call, which sees the
            // score already past the target and does not pay again.
            if (_currentScore < GlobalDeclarations.PointTarget && 
                _currentScore + score >= GlobalDeclarations.PointTarget)
            {
                int extraReward = ScoreManager.ApplyMultipliers((GlobalDeclarations.GetPointsReward), GlobalDeclarations.BadgeType.GetPoints);
                
                _currentScore += score;
                // Zeroing the score keeps the shared add below from counting this addition twice.
                score = 0;
                AddScore(extraReward);
                MissionOverlay.Instance.ShowCurrentGoal(1, GlobalStrings.GetPointsCompleteText,
                    PinballCadetMissionManager.Instance.GetPointsIcon(), HelperMethods.FormatRewardText(extraReward));

                int beforeLvl = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.GetPoints);
                PinballCadetMissionManager.IncreaseGetPoints();
                int afterLvl = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.GetPoints);
                if (beforeLvl < afterLvl)
                {
                    MenuLogic2d.Instance.OpenBadgeUnlockedPopUp(GlobalDeclarations.BadgeType.GetPoints);
                }
            }

            _currentScore += score;
            // Runs after every addition, including the recursive bonus call.
            MissionSystem.SetGoalState(false);
            MenuLogic2d.Instance.GameUpdate();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public void ShowScore(int score, Vector3 position)
    {
        try
        {
            GameObject scoreObject = GetScore(score);
            
            scoreObject.transform.position = position;

        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Waits for the delay, adds the score, then shows it where the object is at that moment. If
    /// the object has been destroyed, Unity's null check falls back to the given position.
    /// </summary>
    public void SaveAndShowScore(int score, Vector3 position, float delay, Transform objTransform)
    {
        try
        {
            _coroutineHandles.Add(Timing.RunCoroutine(_DelayedSaveAndShowScore(score, position, delay, objTransform)));
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    IEnumerator<float> _DelayedSaveAndShowScore(int score, Vector3 position, float delay, Transform objTransform)
    {
        yield return Timing.WaitForSeconds(delay);
        AddScore(score);
        if (objTransform == null)
        {
            ShowScore(score, position);
        }
        else
        {
            ShowScore(score, objTransform.position);
        }
    }

    /// <summary>
    /// Same delayed display as SaveAndShowScore, but the score is not added.
    /// </summary>
    public void ShowScore(int score, Vector3 position, float delay, Transform objTransform)
    {
        _coroutineHandles.Add(Timing.RunCoroutine(_DelayedShowScore(score, position, delay, objTransform)));
    }

    IEnumerator<float> _DelayedShowScore(int score, Vector3 position, float delay, Transform objTransform)
    {
        yield return Timing.WaitForSeconds(delay);
        if (objTransform == null)
        {
            ShowScore(score, position);
        }
        else
        {
            ShowScore(score, objTransform.position);
        }
    }

    /// <summary>
    /// Saves the current score as the level's best only when it beats the stored value. The method
    /// does nothing while no level manager exists.
    /// </summary>
    public void DoScoreMaintenance()
    {
        if (GameLogic2d.Instance.LevelManager == null)
        {
            return;
        }
        int currentLevel = GameLogic2d.Instance.LevelManager.GetCurrentLevel();
        int score = GetScoreForLevel(currentLevel);
        if (_currentScore > score)
        {
            SetScoreForLevel(currentLevel, _currentScore);
        }
    }

    // Save & Load Score for level:

    public static int GetScoreForLevel(int level)
    {
        // Each level's best score is stored under ScoresKey with the level number appended, and it
        // reads 0 when none has been saved.
        return PlayerPrefs.GetInt(GlobalDeclarations.ScoresKey + level, 0);
    }

    public static void SetScoreForLevel(int level, int score)
    {
        PlayerPrefs.SetInt(GlobalDeclarations.ScoresKey + level, score);
    }
}
