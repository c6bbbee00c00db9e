using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Principal HUB Log-in PopUp Scripts
/// Contains the inputs and logic for logging in a user to the leaderboards service.
/// </summary>
public class LogInPopUp : MonoBehaviour {
    /// <summary>
    /// Reference to the UI Input for username.
    /// </summary>
    public TMP_InputField UsernameInput;

    /// <summary>
    /// Reference to the UI Input for password.
    /// </summary>
    public TMP_InputField PasswordInput;

    /// <summary>
    /// Reference to the UI element that indicates the player is waiting 
    /// for a log in response.
    /// </summary>
    public GameObject LoadingIndicator;

    /// <summary>
    /// Reference to the UI element that indicates the log in failed
    /// </summary>
    public GameObject LogInFailed;

    /// <summary>
    /// Reference to the UI element that displays the standard error message
    /// </summary>
    public TextMeshProUGUI ErrorMessage;

    /// <summary>
    /// Called on start.
    /// Reset popup UI.
    /// </summary>
    public void OnEnable()
    {
        // Runs each time the popup is shown, so a previous attempt's indicator or error never
        // carries over.
        LoadingIndicator.SetActive(false);
        LogInFailed.SetActive(false);
        ErrorMessage.text = string.Empty;
    }

    /// <summary>
    /// User manually closes the pop up.
    /// </summary>
    public void OnCloseLogInPopUp()
    {
        //Play Close Sound
        MusicManager.Instance.PlayButtonPressedSound();

        //Tell Main HUB
        (PinballCadetMainMenuManager.Instance as PinballCadetMainMenuManager).CloseLogInPopUp();
    }

    /// <summary>
    /// User presses the sign in button
    /// </summary>
    public void OnPressLoginButton()
    {
        //Play sign in button
        MusicManager.Instance.PlayButtonPressedSound();

        //Display the waiting indicator
        LoadingIndicator.SetActive(true);

        //Log In
        LeaderboardsController.Instance.AttemptLogin(UsernameInput.text, PasswordInput.text, LoginCallback);
    }

    /// <summary>
    /// The background log in process should be aborted.
    /// </summary>
    public void OnPressCancelButton()
    {
        //Play cancel sound
        MusicManager.Instance.PlayButtonPressedSound();

        //Abort Login Process
        LeaderboardsController.Instance.AbortLogin();

        //Hide Popup care
        LoadingIndicator.SetActive(false);
        // AbortLogin stops the request without invoking LoginCallback, so the indicator must be
        // hidden here.
        LogInFailed.SetActive(false);
    }

    /// <summary>
    /// A response from a log in process has been retrieved.
    /// </summary>
    public void LoginCallback(string result)
    {
        // An empty result means success; any other text is the message to display.
        if (result.Equals(string.Empty))
        {
            //Success. Overlay closes.
            OnCloseLogInPopUp();
        }
        else
        {
            ErrorMessage.text = result;

            LoadingIndicator.SetActive(false);
            LogInFailed.SetActive(true);
        }
    }

}
