// Stand-in for UnityEngine.Time and the yield instructions. Time only moves when Host.Step runs a frame
// (timeScale scales deltaTime, time and WaitForSeconds; unscaled/realtime values follow the frame length).
// The yield classes are markers read by the coroutine runner in Engine; AsyncOperation is a scene load.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Time
	{
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public partial class YieldInstruction { }

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_WaitUntil;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; m_WaitUntil = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup + Engine.Eps < m_WaitUntil;
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction { }

	public sealed partial class WaitForFixedUpdate : YieldInstruction { }

	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;       // what the routine yielded last
		internal float m_deadline;    // for WaitForSeconds / WaitForSecondsRealtime
		internal int m_frame;         // frame in which it last ran
		internal bool m_done;

		internal Coroutine() { }
	}

	public partial class AsyncOperation : YieldInstruction
	{
		internal string m_scene;
		internal int m_frame;

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }

		// Called by Host.Step: 0.9 from the frame after the request, done once activation is allowed.
		internal void Tick()
		{
			if (isDone || Time.frameCount <= m_frame) return;
			progress = 0.9f;
			if (!allowSceneActivation) return;
			progress = 1f;
			isDone = true;
			Host.LoadedScene = m_scene;
			Host.Loads.Remove(this);
		}
	}
}
