// Stand-in for Unity's animation events (AnimationEvent, AnimationClip.events) and for the animator's playback
// time, as far as events need it: an animator that runs with no state asked for enters its default state (taken
// to be the controller's first clip); the state's time advances with Time.deltaTime * speed after Update, and an
// event is sent (by name, to every script of the animator's object) when the time passes it. Clips play once
// (no looping); nothing is drawn or blended. CurrentState, the host record, still names only states asked for with Play.
namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public partial class AnimationClip
	{
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public partial class Animator
	{
		[System.NonSerialized] string m_state;   // the state playing: the last one played, or the default state (CurrentState stays null)
		[System.NonSerialized] float m_stateTime;

		void EnterState(float normalizedTime)
		{
			m_state = CurrentState;
			AnimationClip clip = StateClip();
			m_stateTime = float.IsInfinity(normalizedTime) || clip == null ? 0f : normalizedTime * clip.length;
		}

		AnimationClip StateClip()
		{
			if (runtimeAnimatorController == null) return null;
			foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
				if (clip != null && clip.name == m_state) return clip;
			return null;
		}

		// Called by Host.Step after Update for the animators of the scene.
		internal static void HostUpdate(float deltaTime)
		{
			foreach (GameObject go in Host.Objects.ToArray())
				if (!go.m_destroyed && go.activeInHierarchy && !go.IsAsset)
					foreach (Component c in go.m_components.ToArray())
						if (c is Animator animator && animator.m_enabled && !animator.m_destroyed) animator.Advance(deltaTime);
		}

		void Advance(float deltaTime)
		{
			if (m_state == null && runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Length > 0)
			{
				m_state = runtimeAnimatorController.animationClips[0].name;
				m_stateTime = 0f;
			}
			AnimationClip clip = StateClip();
			if (clip == null) return;
			float from = m_stateTime;
			m_stateTime += deltaTime * speed;
			foreach (AnimationEvent e in clip.events)
				if (e.time <= m_stateTime + Engine.Eps && (from <= 0f || e.time > from + Engine.Eps))
					foreach (Component c in m_gameObject.m_components.ToArray())
						if (c is MonoBehaviour mb && !mb.m_destroyed && !m_gameObject.m_destroyed) Engine.Send(mb, e.functionName);
		}
	}
}
