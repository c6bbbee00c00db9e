using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Thin wrapper that hands the game's custom events on to the analytics service.
/// </summary>
public static class AnalyticsManager
{
	public static void SendAnalyticsCustomEvent(string eventName, Dictionary<string, object> eventData)
	{
		Analytics.CustomEvent(eventName, eventData);
	}
}
