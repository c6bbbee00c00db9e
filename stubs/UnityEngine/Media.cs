// Stand-in for UnityEngine's media assets and players: AudioClip, AudioSource, Animator,
// RuntimeAnimatorController, AnimationClip, Sprite, Texture2D, Material, Shader. Nothing is decoded, played or
// animated: players record their state (clip playing, state played, parameters, colours) for the game and tests.
// An AudioSource starts (playOnAwake) when it becomes enabled on an active object and stops when it stops being so.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		public float length { get; set; }
	}

	public partial class AudioSource : Behaviour
	{
		[System.NonSerialized] bool m_paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public int priority { get; set; } = 128;
		public float maxDistance { get; set; } = 500f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		[field: System.NonSerialized] public bool isPlaying { get; private set; }

		[System.NonSerialized] bool m_on;   // enabled on an active scene object, as last seen

		// As in Unity: becoming enabled and active starts a playOnAwake source with a clip; disabling stops it.
		internal override void Refresh()
		{
			if (Engine.Suspend > 0) return;
			bool on = m_enabled && !m_destroyed && m_gameObject.activeInHierarchy && !m_gameObject.IsAsset;
			if (on == m_on) return;
			m_on = on;
			if (!on) Stop();
			else if (playOnAwake && clip != null) Play();
		}

		public void Play()
		{
			isPlaying = true;
			m_paused = false;
			time = 0f;
		}

		public void PlayDelayed(float delay) => Play();

		public void Stop()
		{
			isPlaying = false;
			m_paused = false;
			time = 0f;
		}

		public void Pause()
		{
			if (isPlaying) m_paused = true;
			isPlaying = false;
		}

		public void UnPause()
		{
			if (m_paused) isPlaying = true;
			m_paused = false;
		}
	}

	public partial class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
	}

	public partial class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public partial class Animator : Behaviour
	{
		// Replaced, never changed in place, so a cloned animator never shares parameters with its original.
		Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;

		// Host side: the last state asked for with Play (null before any).
		[field: System.NonSerialized] public string CurrentState { get; private set; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			CurrentState = stateName;
			EnterState(normalizedTime);
		}

		void Set(string name, object value)
		{
			m_Parameters = new Dictionary<string, object>(m_Parameters);
			m_Parameters[name] = value;
		}

		public void SetTrigger(string name) => Set(name, true);
		public void ResetTrigger(string name) => Set(name, false);
		public void SetBool(string name, bool value) => Set(name, value);
		public void SetInteger(string name, int value) => Set(name, value);
		public void SetFloat(string name, float value) => Set(name, value);
		public bool GetBool(string name) => m_Parameters.TryGetValue(name, out object v) && v is bool b && b;
		public int GetInteger(string name) => m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
		public float GetFloat(string name) => m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
	}

	public partial class Sprite : Object
	{
		public Texture2D texture { get; set; }
	}

	public partial class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public partial class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public partial class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Material() { m_Colors["_Color"] = Color.white; }

		public Material(Shader shader) : this() { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
		}

		public Shader shader { get; set; }

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		public bool HasProperty(string name) => m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name);
		public void SetColor(string name, Color value) => m_Colors[name] = value;
		public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color c) ? c : default(Color);
		public void SetFloat(string name, float value) => m_Floats[name] = value;
		public float GetFloat(string name) => m_Floats.TryGetValue(name, out float f) ? f : 0f;
	}
}
