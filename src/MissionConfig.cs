/*
 * Defines a fixed table of per-level mission settings as LevelConfig objects built by static field
 * initializers. Each level pairs its list of objectives with a parallel array of required flags,
 * and also sets a victory rule, a points target and an enemy count. The public LevelConfiguration
 * array exposes Level1 to Level16 in order, so the level at index i is Level(i+1). LevelConfig is
 * a class and the array holds references, so any change to an entry is seen by every later reader
 * in the same run.
 */
using System;
using UnityEngine;

public static class MissionConfig
{
    /// <summary>
    /// A single required Default objective with KillAll victory and a zero points target. Every
    /// KillAll level shown has this shape and differs only in enemy count and description.
    /// </summary>
    private static LevelConfig Level1 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
        },
        ObjectiveRequired = new bool[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 18,
        LevelDescription = "First Level With Controls Tutorial"
    };

    private static LevelConfig Level2 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
        },
        ObjectiveRequired = new bool[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 24,
        LevelDescription = "Simple formation"
    };

    private static LevelConfig Level3 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
        },
        ObjectiveRequired = new bool[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 24,
        LevelDescription = "Regular Level"
    };

    private static LevelConfig Level4 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
        },
        ObjectiveRequired = new bool[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 30,
        LevelDescription = "Fourth Level and Saver Ball Usage Tutorial"
    };

    /// <summary>
    /// The first mixed level. ObjectiveRequired { true, false } makes the Default objective
    /// required and the MakeXPoints objective not required. ScoreTarget is nonzero here, as it is
    /// in every shown level that lists MakeXPoints.
    /// </summary>
    private static LevelConfig Level5 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
            GlobalDeclarations.MissionType.MakeXPoints
        },
        ObjectiveRequired = new bool[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 40000,
        TotalEnemies = 36,
        LevelDescription = "Regular Level"
    };

    private static LevelConfig Level6 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
            GlobalDeclarations.MissionType.MakeXPoints
        },
        ObjectiveRequired = new bool[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 70000,
        TotalEnemies = 36,
        LevelDescription = "Regular Level"
    };

    /// <summary>
    /// Lists only MakeXPoints and has TotalEnemies of 0. Its 70000 target is the figure quoted in
    /// the objective tutorials in GlobalStrings.
    /// </summary>
    private static LevelConfig Level7 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.MakeXPoints
        },
        ObjectiveRequired = new bool[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 70000,
        TotalEnemies = 0,
        LevelDescription = "First Level with Missions"
    };

    private static LevelConfig Level8 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
            GlobalDeclarations.MissionType.MakeXPoints
        },
        ObjectiveRequired = new bool[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 110000,
        TotalEnemies = 40,
        LevelDescription = "Regular Level"
    };

    /// <summary>
    /// Both objectives are required. TotalEnemies is 2 even though Default is absent, which makes
    /// this the only shown level without Default whose enemy count is not zero.
    /// </summary>
    private static LevelConfig Level9 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.DefeatPinkEnemies,
            GlobalDeclarations.MissionType.MakeXPoints
        },
        ObjectiveRequired = new bool[] { true, true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 80000,
        TotalEnemies = 2,
        LevelDescription = "Defeat Pink Enemies"
    };

    private static LevelConfig Level10 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
        },
        ObjectiveRequired = new bool[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 36,
        LevelDescription = "Tenth Level and Spit/Heal Ball Usage Tutorial"
    };

    private static LevelConfig Level11 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
            GlobalDeclarations.MissionType.MakeXPoints
        },
        ObjectiveRequired = new bool[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 75000,
        TotalEnemies = 43,
        LevelDescription = "Regular Level - Rainbow Road"
    };

    /// <summary>
    /// CollectAllCoins and MakeXPoints are both flagged as required, and the level has no enemy
    /// count.
    /// </summary>
    private static LevelConfig Level12 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.CollectAllCoins,
            GlobalDeclarations.MissionType.MakeXPoints
        },
        ObjectiveRequired = new bool[] { true, true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 100000,
        TotalEnemies = 0,
        LevelDescription = "Double Arches Level"
    };

    private static LevelConfig Level13 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
            GlobalDeclarations.MissionType.MakeXPoints
        },
        ObjectiveRequired = new bool[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 70000,
        TotalEnemies = 42,
        LevelDescription = "Space Cadet"

    };

    private static LevelConfig Level14 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
            GlobalDeclarations.MissionType.MakeXPoints
        },
        ObjectiveRequired = new bool[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 50000,
        TotalEnemies = 28,
        LevelDescription = "Regular Level"

    };

    /// <summary>
    /// A boss level with one DefeatBoss objective; ScoreTarget and TotalEnemies are both 0.
    /// </summary>
    private static LevelConfig Level15 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.DefeatBoss,
        },
        ObjectiveRequired = new bool[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 0,
        TotalEnemies = 0,
        LevelDescription = "Worm Boss Level"
    };

    /// <summary>
    /// A 400000 points target, the largest in this table, is the level's only objective.
    /// </summary>
    private static LevelConfig Level16 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.MakeXPoints

        },
        ObjectiveRequired = new bool[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 400000,
        TotalEnemies = 0,
        LevelDescription = "Fire Ball Tutorial"
    };


    /// <summary>
    /// Has the same KillAll shape as Level1, with 32 enemies.
    /// </summary>
    private static LevelConfig Level17 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.Default,
        },
        ObjectiveRequired = new bool[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 32,
        LevelDescription = "Regular Level"
    };

    /// <summary>
    /// Has the same shape as Level15: DefeatBoss is the sole objective, and ScoreTarget and
    /// TotalEnemies are both zero.
    /// </summary>
    private static LevelConfig Level20 = new LevelConfig()
    {
        LevelObjectives = new GlobalDeclarations.MissionType[] {
            GlobalDeclarations.MissionType.DefeatBoss,
        },
        ObjectiveRequired = new bool[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 0,
        TotalEnemies = 0,
        LevelDescription = "Alien Queen Level"
    };

    /// <summary>
    /// C# runs static field initializers in textual order, so this array must stay below the LevelN
    /// fields it lists. Declared above them, it would capture null for every entry. It holds 16
    /// entries: index 0 is Level1 and index 15 is Level16.
    /// </summary>
    public static LevelConfig[] LevelConfiguration = { 
        Level1,Level2,Level3,Level4,Level5,
        Level6,Level7,Level8,Level9,Level10,
        Level11,Level12,Level13,Level14,Level15,Level16 };
}

/// <summary>
/// Holds one level's settings in public, mutable fields; the class itself does no validation.
/// </summary>
public class LevelConfig 
{
    /// <summary>
    /// The level's objectives in order; in every shown level its length matches that of
    /// ObjectiveRequired.
    /// </summary>
    public GlobalDeclarations.MissionType[] LevelObjectives;
    /// <summary>
    /// Parallel to LevelObjectives: entry i says whether objective i is required. For example,
    /// Level5's { true, false } marks its MakeXPoints objective as not required.
    /// </summary>
    public bool[] ObjectiveRequired;
    /// <summary>
    /// Enemy count for the level. It is 0 in every shown level whose objectives omit Default,
    /// except Level9, which has 2.
    /// </summary>
    public int TotalEnemies;
    /// <summary>
    /// Points target. It is 0 in every shown level that does not list MakeXPoints.
    /// </summary>
    public int ScoreTarget;
    /// <summary>
    /// Either KillAll or Missions in the levels shown; KillAll appears only with a single Default
    /// objective.
    /// </summary>
    public GlobalDeclarations.VictoryType VictoryCondition;
    /// <summary>
    /// A free-text note for each level, separate from GlobalStrings.MissionDescription.
    /// </summary>
    public string LevelDescription;
}
