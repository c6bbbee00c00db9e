// Part of the engine stand-in: joins the plug-in and service stand-ins to the host frame loop and to Host.Reset.
namespace UnityEngine
{
	public static partial class Host
	{
		static partial void UpdatePlugins(float deltaTime, float unscaledDeltaTime)
		{
			Animator.HostUpdate(deltaTime);
			MovementEffects.Timing.HostUpdate(deltaTime);
			DG.Tweening.DOTween.HostUpdate(deltaTime, unscaledDeltaTime);
		}

		static partial void ResetPlugins()
		{
			DG.Tweening.DOTween.HostReset();
			MovementEffects.Timing.HostReset();
			UnityEngine.Analytics.Analytics.HostReset();
			GoogleMobileAds.Api.RewardBasedVideoAd.HostReset();
			UnityEngine.Purchasing.Store.HostReset();
		}
	}
}
