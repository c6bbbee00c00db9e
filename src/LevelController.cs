/*
 * Sets up a pinball level scene from inspector flags. It shows or skips an intro panel, freezing
 * time while the panel shows, and passes ball and flipper settings to the game systems. Unless an
 * external controller is chosen, it also loads the level's mission configuration into
 * MissionSystem. OnLevelUIDismiss resumes time, shows the board, starts music and runs the camera
 * pan entrance.
 */
using UnityEngine;

public class LevelController : TrickBehaviour2D {
	public static LevelController Instance;

	public GameObject LevelUI;

	public GameObject LevelElements;

	public bool ShowIntroUI;

	public int KillAmmount;

	public bool InfiniteBalls;

	public bool DisableExtraFlippers;

	public bool DisablePowerUps;

	[Tooltip("For complex mission where the missions shouldn't be controlled with the default Mission System")]
	public bool ExternalMissionController;

	[Tooltip("After Missions have been completed, defeat enemies on the screen? Or end Mission right away?")]
	public bool DefeatRemainingEnemies;

	public GlobalDeclarations.BaseBoardNames BaseBoardName;

	public GlobalDeclarations.LevelBoardNames LevelBoardName;

	//Mission Hack
	private int _currentLevel;
	
	
	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}
	
	private void Start()
	{
		LevelUI.SetActive(ShowIntroUI);
		
		// A time scale of 0 pauses the game until OnLevelUIDismiss sets it back to 1.
		Time.timeScale = ShowIntroUI ? 0f : 1f;

		if (!ShowIntroUI)
		{
			// Without an intro the level starts at once, including the camera entrance.
			OnLevelUIDismiss(false);
		}

		GameLogic2d.Instance.InfiniteBalls = InfiniteBalls;

		if(DisableExtraFlippers)
		{
			BoardStateManager.Instance.DisableExtraFlippers();
		}
		
		_currentLevel = SceneLevelManager.Instance.GetCurrentLevel();

		if (!ExternalMissionController)
		{
			// Levels are numbered from 1 and the config array from 0: level 3 reads
			// LevelConfiguration[2].
			LevelConfig lc = MissionConfig.LevelConfiguration[_currentLevel - 1];
			MissionSystem.Missions = lc.LevelObjectives;
			MissionSystem.DefeatRemainingEnemies = DefeatRemainingEnemies;
			MissionSystem.VictoryType = lc.VictoryCondition;
			MissionSystem.KillAllAmmount = KillAmmount;
			MissionSystem.TotalEnemies = lc.TotalEnemies;
			MissionSystem.TargetScore = lc.ScoreTarget;
			MissionSystem.RequiredObjectives = lc.ObjectiveRequired;
			// StartMission comes last, after all the mission fields are assigned.
			MissionSystem.StartMission();
		}
	}

	public void OnTutorialDismissed()
	{
		GameLogic2d.AreFlippersDisabled = false;
		
		LevelUI.SetActive(false);

		LevelElements.SetActive(true);
	}

	public void OnTutorialSeen()
	{
		MissionOverlay.Instance.ShowCurrentGoal(2f);
		
		GameLogic2d.AreFlippersDisabled = false;

		// Destroyed rather than hidden, so the intro panel cannot be shown again later.
		Destroy(LevelUI);
		
		LevelElements.SetActive(true);

		AnimationsManager.Instance.PlayBallEntrance();
	}

	public void OnLevelUIDismiss(bool skipCameraEntrance = false)
	{
		// Start froze the game while the intro showed.
		Time.timeScale = 1f;

		GameLogic2d.AreFlippersDisabled = false;
		
		LevelElements.SetActive(true);

		MusicManager.Instance.PlayLevelMusic();

		BoardSettings.Instance.Initialize();
		
		// With the entrance, flippers and the pause menu are disabled while the camera pans; this
		// method does not re-enable them.
		if (!skipCameraEntrance)
		{
			//We need to disable the pause during the surface
			PauseMenuEnabled.IsPauseMenuEnabled = false;
			
			//Override by settings
			GameLogic2d.AreFlippersDisabled = true;
			
			//And do a camera surface
			CameraZoom.Instance.DoCameraPan = BoardSettings.Instance.DoCameraPan;
			CameraZoom.Instance.CameraPanDelay = BoardSettings.Instance.CameraPanDelay;
			CameraZoom.Instance.CameraPanDuration = BoardSettings.Instance.CameraPanDuration;
			CameraZoom.Instance.CameraPanReturnDelay = BoardSettings.Instance.CameraPanReturnDelay;
			CameraZoom.Instance.CameraPanAmount = BoardSettings.Instance.CameraPanAmount;
			CameraZoom.Instance.Initialize();
		}
		else
		{
			//No entrance, make sure camera surface doesn't start
			CameraZoom.Instance.enabled = false;
		}
		
		// Skipped when either singleton is missing from the scene.
		if (GameHudController.Instance != null && SceneLevelManager.Instance != null)
		{
			GameHudController.Instance.Initialize(SceneLevelManager.Instance.GetCurrentLevel());
		}
	}

	public void ActivateIntroUI()
	{
		LevelUI.SetActive(true);
		GameLogic2d.AreFlippersDisabled = true;
	}

	public void DeactivateIntroUI()
	{
		LevelUI.SetActive(false);		
		GameLogic2d.AreFlippersDisabled = false;
	}
}
