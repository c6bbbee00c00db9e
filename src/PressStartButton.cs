/*
 * Chooses the scene for the start button: a player who has not finished the controls tutorial goes
 * to FirstTimeNextSceneName with the cadet board preferences seeded, and everyone else goes to
 * NextSceneName.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class PressStartButton : MonoBehaviour
{
    public string NextSceneName;
    public string FirstTimeNextSceneName;

    private string _nextScene;

    private void Start()
    {
        bool tutorialCompleted = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 0) > 0;
        _nextScene = NextSceneName;

        if (!tutorialCompleted)
        {
            _nextScene = FirstTimeNextSceneName;

            PlayerPrefs.SetInt("LevelNumber", 10000);
            PlayerPrefs.SetInt("ChapterNumber", 1);
            PlayerPrefs.SetString("BoardCustomPrefab", GlobalDeclarations.LevelBoardNames.PinballCadetBoard.ToString());
            PlayerPrefs.SetString("BaseBoardCustomPrefab", GlobalDeclarations.BaseBoardNames.PinballCadetBase.ToString());
        }
    }

    public void LoadNextScene()
    {
        // Loads synchronously, and Start must have run first to set _nextScene.
        SceneManager.LoadScene(_nextScene);
    }
}
