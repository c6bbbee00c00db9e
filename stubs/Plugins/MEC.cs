// Stand-in for More Effective Coroutines 1.x (namespace MovementEffects): IEnumerator<float> coroutines stepped by the
// host frame loop through Timing.HostUpdate (scaled time). The handle is the coroutine itself. The first step runs at
// once in RunCoroutine; a yielded value is the LocalTime at which to resume (anything not in the future resumes next
// frame). Only the Update segment exists; coroutines are not tied to any object. An exception in a step ends that
// coroutine and is passed on to the caller (as the engine stand-in does for its own coroutines).
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
	public partial class Timing : MonoBehaviour
	{
		sealed class Entry { public IEnumerator<float> routine; public float resumeAt; public bool dead; }

		static readonly List<Entry> entries = new List<Entry>();
		static double localTime;

		/// <summary>Scaled seconds since the last reset.</summary>
		public static float LocalTime => (float)localTime;

		public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine)
		{
			if (coroutine == null) return null;
			Entry e = new Entry { routine = coroutine };
			entries.Add(e);
			Step(e);
			return coroutine;
		}

		/// <summary>The LocalTime at which to resume; `yield return Timing.WaitForSeconds(t)`.</summary>
		public static float WaitForSeconds(float waitTime) => LocalTime + waitTime;

		public static int KillCoroutines(IEnumerator<float> handle)
		{
			int n = 0;
			foreach (Entry e in entries)
			{
				if (!e.dead && ReferenceEquals(e.routine, handle)) { e.dead = true; n++; }
			}
			entries.RemoveAll(x => x.dead);
			return n;
		}

		public static int KillCoroutines()
		{
			int n = entries.Count;
			foreach (Entry e in entries) e.dead = true;
			entries.Clear();
			return n;
		}

		static void Step(Entry e)
		{
			bool more;
			try { more = e.routine.MoveNext(); }
			catch
			{
				e.dead = true;
				entries.Remove(e);
				throw;
			}
			if (!more) { e.dead = true; entries.Remove(e); return; }
			e.resumeAt = e.routine.Current;
		}

		internal static void HostUpdate(float deltaTime)
		{
			localTime += deltaTime;
			// A small tolerance so that waits summed from float frame times end on the expected frame.
			double now = localTime + 1e-5;
			foreach (Entry e in entries.ToArray())
			{
				if (!e.dead && e.resumeAt <= now) Step(e);
			}
		}

		internal static void HostReset()
		{
			KillCoroutines();
			localTime = 0;
		}
	}
}
