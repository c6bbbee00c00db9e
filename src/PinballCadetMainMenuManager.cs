/*
 * Runs the main menu: it seeds the player preferences for the cadet board, starts loading the next
 * scene in the background at once, and opens or closes the menu's pop-ups. Launching the game
 * either shows the out-of-credits pop-up or reveals the CloseScene object and lets the preloaded
 * scene activate. StartSceneLoad must have run before ChangeScene, because ChangeScene polls the
 * async operation it stored. Each pop-up opens by activating its object before calling OpenPanel
 * on its LevelPanelManager, and closes through ClosePanel alone.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class PinballCadetMainMenuManager : TrickBehaviour2D
{
    /// <summary>
    /// Set in Awake, so the last menu to wake wins.
    /// </summary>
    public static PinballCadetMainMenuManager Instance;
    #region Pop Ups
    public GameObject OutOfCreditsPopUp;
    #endregion
    public GameObject StatsPopUp;
    public GameObject MiniShopPopUp;
    public GameObject LogInPopUp;
    public GameObject MissionsPopUp;
    public GameObject LeaderBoardsPopUp;
    public GameObject CreditsPopUp;
    public GameObject PurchaseStatusPopUp;
    public GameObject CloseScene;
    public Button LaunchButton;
    /// <summary>
    /// Start copies this into _nextScene, and both the preload and the synchronous fallbacks use
    /// that copy.
    /// </summary>
    public string NextSceneName;

    private string _nextScene;
    /// <summary>
    /// Holds the background load from StartSceneLoad, and activation stays off until ChangeScene
    /// releases it.
    /// </summary>
    private AsyncOperation async;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    private void Start()
    {
        _nextScene = NextSceneName;

        // These keys are written every time the menu starts, overwriting any stored level, chapter
        // and board choice.
        PlayerPrefs.SetInt("LevelNumber", 10000);
        PlayerPrefs.SetInt("ChapterNumber", 1);
        PlayerPrefs.SetString("BoardCustomPrefab", GlobalDeclarations.LevelBoardNames.PinballCadetBoard.ToString());

        PlayerPrefs.SetString("BaseBoardCustomPrefab", GlobalDeclarations.BaseBoardNames.PinballCadetBase.ToString());
        StartCoroutine(StartSceneLoad(_nextScene));
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// To run co-routines the class must be MonoBehaviour. we may use StartCoroutine..!
    /// </summary>
    public IEnumerator StartSceneLoad(string sceneName)
    {
        try
        {
            // With allowSceneActivation false the load runs, but the scene does not switch in
            // until ChangeScene sets it true.
            async = SceneManager.LoadSceneAsync(sceneName);
            async.allowSceneActivation = false;
        }
        catch (Exception)
        {
            // If starting the async load throws, the menu falls back to loading _nextScene
            // synchronously right away.
            SceneManager.LoadScene(_nextScene);
        }
        // Yielding the operation keeps this coroutine waiting until the load completes, which
        // cannot happen while activation is held off.
        yield return async;
    }

    public void LoadNextScene()
    {
        // Turned on first, so it appears even when the async start fails and the fallback load
        // runs.
        CloseScene.SetActive(true);

        try
        {
            // Start the async load of our control scene.
            LoadSceneAsync();
        }
        catch (Exception)
        {
            SceneManager.LoadScene(_nextScene);
        }
    }

    /// <summary>
    /// Loading scene in background.
    /// </summary>
    public void LoadSceneAsync()
    {
        StartCoroutine(ChangeScene());
    }

    /// <summary>
    /// changeScene by checking progress of scene loading.
    /// </summary>
    public IEnumerator ChangeScene()
    {
        // A fixed 2.7 s wait happens before progress is checked, even when the scene is already
        // loaded.
        yield return new WaitForSeconds(2.7f);

        // Unity reports progress only up to 0.9 while activation is held off, so 0.9 means only
        // activation remains; a value such as 0.45 keeps the loop waiting another frame.
        while (async.progress < 0.9f)
        {
            Debug.Log("Scene Load Progress: " + async.progress);
            yield return null;
        }

        async.allowSceneActivation = true; //(Activate)
    }

    public void LaunchGame()
    {
        OpenOutOfCreditsPopUpIfNeeded();
    }

    private void OpenOutOfCreditsPopUpIfNeeded()
    {
        MusicManager.Instance.PlayBigButtonPressedSound();
        // The launch button stays disabled until CloseOutOfCreditsPopUp re-enables it or the scene
        // changes.
        LaunchButton.interactable = false;

        // A stored value above 0 means the controls tutorial is done, and a missing key counts as
        // 0.
        bool tutorialCompleted = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 0) > 0;

        // Only a player who finished the tutorial and lacks infinite credits is stopped by the
        // pop-up; everyone else goes on to the next scene.
        if (!InventoryManager.IsInfiniteCredits() && tutorialCompleted)
        {
            OpenOutOfCreditsPopUp();
        }
        else
        {
            // The current local time is stored as text under LastVideoSeenTimestamp before the
            // scene change starts.
            PlayerPrefs.SetString(GlobalDeclarations.LastVideoSeenTimestamp, System.DateTime.Now.ToString());
            LoadNextScene();
        }
    }

    public void OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult result, Action<string> callback)
    {
        LevelPanelManager panelManager = PurchaseStatusPopUp.GetComponent<LevelPanelManager>();
        PurchaseResultDialog resultDialog = PurchaseStatusPopUp.GetComponent<PurchaseResultDialog>();

        // The callback and status are set before the pop-up is shown, so the dialog opens already
        // holding the result.
        panelManager.CloseDialogCallback = callback;
        resultDialog.SetStatus(result);

        PurchaseStatusPopUp.SetActive(true);
        panelManager.OpenPanel();
    }

    public void OpenOutOfCreditsPopUp()
    {
        LevelPanelManager outOfCreditsPopUpPanelManager = OutOfCreditsPopUp.GetComponent<LevelPanelManager>();

        OutOfCreditsPopUp.SetActive(true);
        outOfCreditsPopUpPanelManager.OpenPanel();
    }

    public void CloseOutOfCreditsPopUp(bool resetButton=true)
    {
        // With resetButton true the big-button sound plays and the launch button is re-enabled,
        // and the normal button sound below plays either way.
        if (resetButton) { 
            MusicManager.Instance.PlayBigButtonPressedSound();
            LaunchButton.interactable = true;
        }

        MusicManager.Instance.PlayButtonPressedSound();
        OutOfCreditsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }


    public void OpenStatsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager statsPopUpPanelManager = StatsPopUp.GetComponent<LevelPanelManager>();

        StatsPopUp.SetActive(true);
        statsPopUpPanelManager.OpenPanel();
    }

    public void CloseStatsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        StatsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenMiniShopPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager miniShopPopUpPanelManager = MiniShopPopUp.GetComponent<LevelPanelManager>();

        MiniShopPopUp.SetActive(true);
        miniShopPopUpPanelManager.OpenPanel();
    }

    public void CloseMiniShopPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        MiniShopPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenLogInPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager logInPopUpPanelManager = LogInPopUp.GetComponent<LevelPanelManager>();
        LogInPopUp.SetActive(true);
        logInPopUpPanelManager.OpenPanel();
    }

    public void OpenMissionsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        int highscoreWithoutContinues = PinballCadetMissionManager.GetHighScoreWithoutContinues();

        LevelPanelManager missionsPopUp = MissionsPopUp.GetComponent<LevelPanelManager>();
        MissionsPopUp.SetActive(true);
        // Only the high score without continues is passed, while the name and the other numbers
        // are empty or 0.
        missionsPopUp.UpdateLevel(string.Empty, 0, highscoreWithoutContinues, 0);
        missionsPopUp.OpenPanel();
    }

    public void CloseMissionsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        MissionsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void RedirectToRegister()
    {
        HelperMethods.OpenUrl(GlobalDeclarations.RegisterUrl);
    }

    public void CloseLogInPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LogInPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenLeaderboardsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager leaderboardsPopUpPanelManager = LeaderBoardsPopUp.GetComponent<LevelPanelManager>();
        LeaderBoardsPopUp.SetActive(true);
        leaderboardsPopUpPanelManager.OpenPanel();
    }

    public void CloseLeaderboardsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LeaderBoardsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenCreditsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager creditsPopUpPanelManager = CreditsPopUp.GetComponent<LevelPanelManager>();

        CreditsPopUp.SetActive(true);
        creditsPopUpPanelManager.OpenPanel();
    }

    public void CloseCreditsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        CreditsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OnKickstarterButtonPressed()
    {
        HelperMethods.OpenUrl(GlobalDeclarations.KickstarterURL);
    }

    public void OnOpenTricksFacebookPressed()
    {
        HelperMethods.OpenFbUrl(GlobalDeclarations.TrickFacebookPageId);
    }

    public void OnOpenSolbeTecsFacebookPressed()
    {
        HelperMethods.OpenFbUrl(GlobalDeclarations.SolbeTeckFacebookPageId);
    }
}
