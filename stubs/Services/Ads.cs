// Stand-in for the rewarded video of the Google Mobile Ads plug-in (GoogleMobileAds.Api.RewardBasedVideoAd). It
// shows, sends and earns nothing and talks to no ad network: it has no video unless a test's own call loads one
// (LoadTestVideo, a host-side method that the game never calls). Show() plays that one video at once: OnAdStarted,
// then OnAdRewarded when it is watched to the end, then OnAdClosed. HostReset (called by Host.Reset) removes the
// video and every handler. The event-argument types live in stubs/Plugins/GoogleMobileAds.cs.
using System;

namespace GoogleMobileAds.Api
{
	public partial class RewardBasedVideoAd
	{
		private static RewardBasedVideoAd _instance;

		private bool _isLoaded;
		private bool _watchToEnd;

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		// Never raised: a stand-in video never leaves the application.
#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLeftApplication;
#pragma warning restore CS0067

		public static RewardBasedVideoAd Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new RewardBasedVideoAd();
				}
				return _instance;
			}
		}

		public bool IsLoaded()
		{
			return _isLoaded;
		}

		/// <summary>
		/// Plays the loaded video, if any, and uses it up. Without one it tells OnAdFailedToLoad.
		/// </summary>
		public void Show()
		{
			if (!_isLoaded)
			{
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
				return;
			}

			_isLoaded = false;
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			if (_watchToEnd)
			{
				OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
			}
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Host side, for tests only: makes one video available. watchToEnd false plays it as skipped.
		/// </summary>
		public static void LoadTestVideo(bool watchToEnd)
		{
			Instance._isLoaded = true;
			Instance._watchToEnd = watchToEnd;
		}

		internal static void HostReset()
		{
			_instance = null;
		}
	}
}
