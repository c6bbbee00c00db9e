using UnityEngine;

/// <summary>
/// The current level's missions, set by LevelController from MissionConfig before StartMission.
/// Progress is counted from StartMission on: the score from ScoreManager, and enemies, bosses and
/// energy rounds from the lifetime counters of PinballCadetMissionManager, read against their
/// values at the start.
/// </summary>
public static class MissionSystem
{
	public static GlobalDeclarations.MissionType[] Missions;
	/// <summary>
	/// Pairs with Missions by index; true marks a required objective.
	/// </summary>
	public static bool[] RequiredObjectives;
	public static GlobalDeclarations.VictoryType VictoryType;
	public static bool DefeatRemainingEnemies;
	public static int KillAllAmmount;
	public static int TotalEnemies;
	public static int TargetScore;

	private static int _enemiesAtStart;
	private static int _bossesAtStart;
	private static int _energyAtStart;
	private static bool _isGoalShowing;

	/// <summary>
	/// Resets progress: only what happens from now on counts.
	/// </summary>
	public static void StartMission()
	{
		_enemiesAtStart = GetEnemiesCounter();
		_bossesAtStart = PinballCadetMissionManager.GetDefeatWorm();
		_energyAtStart = PinballCadetMissionManager.GetCollectEnergy();
		_isGoalShowing = false;
	}

	/// <summary>
	/// Records whether the goal banner is showing.
	/// </summary>
	public static void SetGoalState(bool isShowing)
	{
		_isGoalShowing = isShowing;
	}

	/// <summary>
	/// The description of that type with TargetScore in {0}, followed by the optional marker when
	/// not required: "Score 70000 points (optional)".
	/// </summary>
	public static string FormatMissionText(GlobalDeclarations.MissionType missionType, bool required)
	{
		string text = string.Format(GlobalStrings.MissionDescription[(int) missionType], TargetScore);
		return required ? text : text + GlobalStrings.OptionalObjectiveText;
	}

	public static bool IsObjectiveComplete(int objectiveIndex)
	{
		return ObjectiveCompletion(objectiveIndex) >= 1f;
	}

	/// <summary>
	/// 0..1 for the objective at that index of Missions.
	/// </summary>
	public static float ObjectiveCompletion(int objectiveIndex)
	{
		switch (Missions[objectiveIndex])
		{
			case GlobalDeclarations.MissionType.MakeXPoints:
				if (TargetScore <= 0)
				{
					return 1f;
				}
				int score = ScoreManager.Instance != null ? ScoreManager.Instance.GetCurrentScore() : 0;
				return Mathf.Clamp01(score / (float) TargetScore);
			case GlobalDeclarations.MissionType.DefeatBoss:
				return PinballCadetMissionManager.GetDefeatWorm() > _bossesAtStart ? 1f : 0f;
			case GlobalDeclarations.MissionType.CollectAllCoins:
				// A finished energy round completes it; until then the current round's energy shows.
				if (PinballCadetMissionManager.GetCollectEnergy() > _energyAtStart)
				{
					return 1f;
				}
				return Mathf.Clamp01(PinballCadetMissionManager.CurrentEnergyPercentage);
			default:
				return PercentageOfEnemiesDefeated();
		}
	}

	/// <summary>
	/// True when every required objective is complete; false with no missions set.
	/// </summary>
	public static bool IsMissionAccomplished()
	{
		if (Missions == null)
		{
			return false;
		}

		for (int i = 0; i < Missions.Length; i++)
		{
			bool required = RequiredObjectives == null || i >= RequiredObjectives.Length || RequiredObjectives[i];
			if (required && !IsObjectiveComplete(i))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Enemies defeated since StartMission against TotalEnemies, 0..1. With no enemies to defeat it
	/// is 1.
	/// </summary>
	public static float PercentageOfEnemiesDefeated()
	{
		if (TotalEnemies <= 0)
		{
			return 1f;
		}

		int defeated = GetEnemiesCounter() - _enemiesAtStart;
		return Mathf.Clamp01(defeated / (float) TotalEnemies);
	}

	/// <summary>
	/// Every enemy kind that scores BaseEnemyScore: targets, boxes and theatre seats.
	/// </summary>
	private static int GetEnemiesCounter()
	{
		return PinballCadetMissionManager.GetTotalTargets() + PinballCadetMissionManager.GetTotalBoxes() +
			PinballCadetMissionManager.GetTotalSeats();
	}
}
