/*
 * A button that offers a rewarded video and grants RewardType afterwards. Update polls AdManager
 * every frame to set the button's state, label and icon, until a video has been seen or one is
 * showing. DoReward blocks the UI and asks AdManager for an AdMob rewarded ad, passing the
 * callbacks below. The success and skip callbacks open a status pop-up on whichever menu manager
 * exists and complete the reward, either directly or through that pop-up, while a load failure
 * only releases the UI. A timestamp saved in PlayerPrefs decides the cooldown, during which credit
 * refills become a free-game button.
 */
using System;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VideoReward : TrickBehaviour2D
{
    /// <summary>
    /// Selects what CompleteReward grants and which labels Update shows.
    /// </summary>
    public GlobalDeclarations.PurchaseResult RewardType;

    [Tooltip("Use this to block the UI while the video ys playing")]
    public GameObject Foreground;

    /// <summary>
    /// Set by CompleteReward for ExtraBallAwarded, and reset to false by each instance's Start.
    /// </summary>
    public static bool WatchedExtraBallVideo;

    private Button _button;
    private TextMeshProUGUI _buttonLabel;
    /// <summary>
    /// Once either the success or skip callback sets this, Update stops touching the button, so it
    /// stays non-interactable.
    /// </summary>
    private bool _alreadySeenVideo;
    /// <summary>
    /// True from DoReward until a callback runs; it blocks repeat taps and freezes Update.
    /// </summary>
    private bool _showingAd;
    private Transform _icon;
    /// <summary>
    /// Cached from IsTooSoonSinceLastVideo in OnEnable and every Update, and read by DoReward to
    /// compute noAd.
    /// </summary>
    private bool _dateTooSoon;

    void Start()
    {
        _button = GetComponent<Button>();
        // Starts disabled, and Update enables it once an ad is reported available.
        _button.interactable = false;
        // Expects a child named Label, while the Icon child may be missing, because later code
        // checks _icon for null.
        _buttonLabel = transform.Find("Label").GetComponent<TextMeshProUGUI>();
        _alreadySeenVideo = false;
        _icon = transform.Find("Icon");
        WatchedExtraBallVideo = false;
    }

    private void OnEnable()
    {
        if (Foreground != null)
            Foreground.SetActive(false);
        
        _dateTooSoon = IsTooSoonSinceLastVideo();
    }

    private void Update()
    {
        // Any exception, such as a null AdManager.Instance, is swallowed, and the button keeps its
        // last state for that frame.
        try
        {
            _dateTooSoon = IsTooSoonSinceLastVideo();

            if (_alreadySeenVideo || _showingAd)
                return;

            bool adIsAvailable = AdManager.Instance.IsRewardedVideoAvailable();
            _button.interactable = adIsAvailable;

            // For credit refills, a cooldown or an unavailable ad turns this into an
            // always-interactable free-game button. Other reward types fall through.
            if (_dateTooSoon || !adIsAvailable)
            {
                if (RewardType == GlobalDeclarations.PurchaseResult.CreditsRefillVideo)
                {
                    // Let the user reset the credits watching the ad again
                    _button.interactable = true;
                    _buttonLabel.text = GlobalStrings.FreeGame;
                    
                    if (_icon != null)
                        _icon.gameObject.SetActive(false);
                    
                    return;
                }
            }

            // Credit refills reach this point only when an ad is available and the cooldown allows
            // it.
            if (RewardType == GlobalDeclarations.PurchaseResult.CreditsRefillVideo)
            {
                if (_icon != null)
                    _icon.gameObject.SetActive(true);

                _buttonLabel.text = GlobalStrings.WatchToPlay;
                return;
            }

            // For other reward types, interactable was just set from adIsAvailable, so false here
            // means no ad is available.
            if (!GetComponent<Button>().interactable)
            {
                _buttonLabel.text = GlobalStrings.NoVideoAvailable;
                return;
            }

            // RewardDuplicated keeps whatever label it had. The icon is hidden when credits are
            // infinite.
            if (RewardType == GlobalDeclarations.PurchaseResult.ExtraBallAwarded)
            {
                if (_icon != null) 
                    _icon.gameObject.SetActive(!InventoryManager.IsInfiniteCredits());
                
                _buttonLabel.text = GlobalStrings.ExtraBall;
            }
        }
        catch (Exception)
        {
        }
    }

    public void DoReward()
    {
        if (_showingAd)
            return;

        _showingAd = true;
        GetComponent<Button>().interactable = false;

        if (Foreground != null)
            Foreground.SetActive(true);

        // Free games are watched, no ad is shown
        var noAd = InventoryManager.IsInfiniteCredits() || (_dateTooSoon && RewardType == GlobalDeclarations.PurchaseResult.CreditsRefillVideo);
        
        switch (GlobalDeclarations.SelectedAdNetwork)
        {
            case GlobalDeclarations.AdNetworks.Admob:
                // Both skip and left-app events go to the same handler, so either one leads to the
                // reward path.
                AdManager.Instance.ShowAdMobRewardedVideoAd(FailedToLoadCallback, SuccessCallback, SkippedOrLeftAppCallback, SkippedOrLeftAppCallback, AdStartedCallback, noAd);
                break;
            case GlobalDeclarations.AdNetworks.Chartboost:
                break;
        }
    }

    /// <summary>
    /// Takes a string so it can serve as the pop-up callback, but its body reads only RewardType.
    /// </summary>
    public void CompleteReward(string param)
    {
        switch (RewardType)
        {
            case GlobalDeclarations.PurchaseResult.RewardDuplicated:
                MenuLogic2d.Instance.DuplicateCoinReward();
                break;

            case GlobalDeclarations.PurchaseResult.ExtraBallAwarded:
                WatchedExtraBallVideo = true;
                GameLogic2d.Instance.ContinueWithExtraBalls(1);
                break;

            case GlobalDeclarations.PurchaseResult.CreditsRefillVideo:
            case GlobalDeclarations.PurchaseResult.CreditsRefillSocial:
                // PinballCadetMainMenuManager is preferred, then MenuLogic2d. If neither exists,
                // nothing happens.
                if ( PinballCadetMainMenuManager.Instance != null)
                {
                    PinballCadetMainMenuManager.Instance.CloseOutOfCreditsPopUp(false);
                    PinballCadetMainMenuManager.Instance.LoadNextScene();
                }
                else if (MenuLogic2d.Instance != null)
                {
                    MenuLogic2d.Instance.CloseOutOfCreditsPopUp();
                    MenuLogic2d.Instance.ForceReload();
                }
                break;
        }
    }

    /// <summary>
    /// Returns false when no timestamp parses, or when elapsed minutes fall strictly between the
    /// min and max. With min 5 and max 60: 2 minutes gives true, 10 gives false, and 90 gives true
    /// and also resaves the current time, so later calls see roughly 0 minutes.
    /// </summary>
    private bool IsTooSoonSinceLastVideo()
    {
         bool success = DateTime.TryParse(PlayerPrefs.GetString(GlobalDeclarations.LastVideoSeenTimestamp, String.Empty), out DateTime saveDate);

        if (success)
        {
            double totalMinutes = (DateTime.Now - saveDate).TotalMinutes;
            if (totalMinutes > GlobalDeclarations.MinTimeBetweenVideos )
            {
                if (totalMinutes < GlobalDeclarations.MaxTimeBetweenVideos)
                {
                    success = false;
                }
                else
                {
                    // Written in the current culture's format, which is the same format TryParse
                    // reads back.
                    PlayerPrefs.SetString(GlobalDeclarations.LastVideoSeenTimestamp, DateTime.Now.ToString());
                }
            }
        }

        return success;
    }

    public void AdStartedCallback(object sender, EventArgs args)
    {
        try
        {
            Debug.Log("Ad Started");
            // Music is paused when the ad starts. Resuming it is left to other code.
            MusicManager.Instance.SetPause(true);
        }
        catch (Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }
    }

    // User watched the entire video successfully
    public void SuccessCallback(object sender, Reward args)
    {
        try
        {
            Debug.Log("Video completed - Offer a reward to the player");

            // Checks the managers in a fixed order and uses the first one present. If none exists,
            // no reward is granted, but the state below is still reset.
            if (MapLevelUIManager.Instance != null)
            {
                MapLevelUIManager.Instance.OpenPurchaseStatusPopUp(RewardType, null);
                CompleteReward(String.Empty);
            }
            else if (MenuLogic2d.Instance != null)
            {
                // On MenuLogic2d, extra-ball rewards get no pop-up, only the reward itself.
                if (RewardType != GlobalDeclarations.PurchaseResult.ExtraBallAwarded)
                    MenuLogic2d.Instance.OpenPurchaseStatusPopUp(RewardType, null);
                CompleteReward(String.Empty);
            }
            else if (PinballCadetMainMenuManager.Instance != null)
            {
                PinballCadetMainMenuManager.Instance.OpenPurchaseStatusPopUp(RewardType, null);
                CompleteReward(String.Empty);
            }
            
            _alreadySeenVideo = true;
            CommonCallbackCode();
        }
        catch (Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }
    }

    // User skipped the video after it started to play
    public void SkippedOrLeftAppCallback(object sender, EventArgs args)
    {
        try
        {
            Debug.Log("Video was skipped - Do NOT reward the player - But reward anyway :)");

            if (MapLevelUIManager.Instance != null)
            {
                // Here the pop-up receives CompleteReward instead of calling it directly.
                MapLevelUIManager.Instance.OpenPurchaseStatusPopUp(RewardType, CompleteReward);
            }
            else if (MenuLogic2d.Instance != null)
            {
                if (RewardType != GlobalDeclarations.PurchaseResult.ExtraBallAwarded)
                    MenuLogic2d.Instance.OpenPurchaseStatusPopUp(RewardType, CompleteReward);
                else
                    CompleteReward(String.Empty);
                
            }
            else if (PinballCadetMainMenuManager.Instance != null)
            {
                PinballCadetMainMenuManager.Instance.OpenPurchaseStatusPopUp(RewardType, CompleteReward);
            }

            // A skip also counts as seen, so the button stays disabled afterwards.
            _alreadySeenVideo = true;
            CommonCallbackCode();
        }
        catch (Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }
    }

    public void FailedToLoadCallback(object sender, AdFailedToLoadEventArgs args)
    {
        try
        {
            Debug.Log("Video failed to load");

            // _alreadySeenVideo stays false, so Update can re-enable the button for another
            // attempt.
            _showingAd = false;
            if (Foreground != null)
                Foreground.SetActive(false);
        }
        catch (Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }
    }

    /// <summary>
    /// The shared ending of the success and skip paths: it disables the button, clears _showingAd
    /// and unblocks the UI.
    /// </summary>
    private void CommonCallbackCode()
    {
        try
        {
            GetComponent<Button>().interactable = false;
            _showingAd = false;

            if (Foreground != null)
                Foreground.SetActive(false);
        }
        catch (Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }
    }
}
