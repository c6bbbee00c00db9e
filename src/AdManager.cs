using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Plays AdMob rewarded videos and reports how each one ended through the callbacks of the call that
/// showed it.
/// </summary>
public class AdManager : TrickBehaviour2D
{
	public static AdManager Instance;

	private EventHandler<AdFailedToLoadEventArgs> _onFailedToLoad;
	private EventHandler<Reward> _onRewarded;
	private EventHandler<EventArgs> _onSkippedOrClosed;
	private EventHandler<EventArgs> _onLeftApplication;
	private EventHandler<EventArgs> _onStarted;
	private bool _reported;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public bool IsRewardedVideoAvailable()
	{
		return RewardBasedVideoAd.Instance.IsLoaded();
	}

	/// <summary>
	/// noAd grants the reward at once (onRewarded) without a video. Otherwise, with no video loaded,
	/// onFailedToLoad; with one, onStarted and then onRewarded when it was watched to the end, or
	/// onSkippedOrClosed when it was closed before.
	/// </summary>
	public void ShowAdMobRewardedVideoAd(EventHandler<AdFailedToLoadEventArgs> onFailedToLoad, EventHandler<Reward> onRewarded,
		EventHandler<EventArgs> onSkippedOrClosed, EventHandler<EventArgs> onLeftApplication, EventHandler<EventArgs> onStarted, bool noAd)
	{
		if (noAd)
		{
			if (onRewarded != null)
				onRewarded(this, new Reward());
			return;
		}

		RewardBasedVideoAd video = RewardBasedVideoAd.Instance;

		if (!video.IsLoaded())
		{
			if (onFailedToLoad != null)
				onFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No video loaded" });
			return;
		}

		_onFailedToLoad = onFailedToLoad;
		_onRewarded = onRewarded;
		_onSkippedOrClosed = onSkippedOrClosed;
		_onLeftApplication = onLeftApplication;
		_onStarted = onStarted;
		_reported = false;

		// Listens only while this video plays; HandleClosed or HandleFailedToLoad stops listening.
		video.OnAdFailedToLoad += HandleFailedToLoad;
		video.OnAdStarted += HandleStarted;
		video.OnAdRewarded += HandleRewarded;
		video.OnAdClosed += HandleClosed;
		video.OnAdLeftApplication += HandleLeftApplication;

		video.Show();
	}

	private void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		EventHandler<AdFailedToLoadEventArgs> callback = _onFailedToLoad;
		StopListening();
		if (callback != null)
			callback(this, args);
	}

	private void HandleStarted(object sender, EventArgs args)
	{
		if (_onStarted != null)
			_onStarted(this, args);
	}

	/// <summary>
	/// The reward and the leaving of the app report once a video, whichever comes first.
	/// </summary>
	private void HandleRewarded(object sender, Reward args)
	{
		if (_reported)
			return;
		_reported = true;
		if (_onRewarded != null)
			_onRewarded(this, args);
	}

	private void HandleLeftApplication(object sender, EventArgs args)
	{
		if (_reported)
			return;
		_reported = true;
		if (_onLeftApplication != null)
			_onLeftApplication(this, args);
	}

	/// <summary>
	/// A video closed after its reward or its leaving the app reports nothing more; one closed before
	/// either is a skip.
	/// </summary>
	private void HandleClosed(object sender, EventArgs args)
	{
		EventHandler<EventArgs> callback = _reported ? null : _onSkippedOrClosed;
		StopListening();
		// VideoReward.AdStartedCallback pauses the game's sounds for the video; they come back when it closes.
		MusicManager.Instance.SetPause(false);
		if (callback != null)
			callback(this, args);
	}

	private void StopListening()
	{
		RewardBasedVideoAd video = RewardBasedVideoAd.Instance;
		video.OnAdFailedToLoad -= HandleFailedToLoad;
		video.OnAdStarted -= HandleStarted;
		video.OnAdRewarded -= HandleRewarded;
		video.OnAdClosed -= HandleClosed;
		video.OnAdLeftApplication -= HandleLeftApplication;

		_onFailedToLoad = null;
		_onRewarded = null;
		_onSkippedOrClosed = null;
		_onLeftApplication = null;
		_onStarted = null;
	}
}
