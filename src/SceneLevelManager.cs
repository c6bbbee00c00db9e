using UnityEngine;

/// <summary>
/// Knows the level being played: the number the menu stored before loading the board.
/// </summary>
public class SceneLevelManager : TrickBehaviour2D
{
	public static SceneLevelManager Instance;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// 1-based level number ("LevelNumber" in PlayerPrefs), 1 when none was stored.
	/// </summary>
	public int GetCurrentLevel()
	{
		return PlayerPrefs.GetInt("LevelNumber", 1);
	}
}
