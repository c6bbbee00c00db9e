// Stand-in for the Unity Analytics service (UnityEngine.Analytics). It sends nothing: CustomEvent only
// records the event name and a copy of its data in Events, so tests can read what the game reported.
// HostReset (called by Host.Reset) clears the record.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static partial class Analytics
	{
		/// <summary>Every custom event asked for since the last reset, oldest first.</summary>
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events =
			new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			IDictionary<string, object> data = eventData == null
				? new Dictionary<string, object>()
				: new Dictionary<string, object>(eventData);
			Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, data));
		}

		internal static void HostReset()
		{
			Events.Clear();
		}
	}
}
