using UnityEngine;

/// <summary>
/// The level-map scene: its scrolling camera, whether a level panel is open over it, and the chapter
/// and levels the player has reached.
/// </summary>
public class LevelsMap : TrickBehaviour2D
{
	public static LevelsMap Instance;

	/// <summary>
	/// True while a level panel covers the map; MapCamera does not scroll then.
	/// </summary>
	public static bool IsLevelPanelOpen;

	public MapCamera MapCamera;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// 1-based chapter that the menu stored ("ChapterNumber"), 1 when none was stored.
	/// </summary>
	public static int GetCurrentChapter()
	{
		return PlayerPrefs.GetInt("ChapterNumber", 1);
	}

	/// <summary>
	/// Level 1 is always open, and every level with a saved score opens the next one, up to the last
	/// configured level. Saved scores for levels 1 and 2 and none for 3 give 3.
	/// </summary>
	public static int GetMaxUnlockedLevel()
	{
		int level = 1;
		while (level < MissionConfig.LevelConfiguration.Length && ScoreManager.GetScoreForLevel(level) > 0)
		{
			level++;
		}
		return level;
	}
}
