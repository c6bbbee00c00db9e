// Stand-in for UnityEngine's renderers, ParticleSystem and Camera. Nothing is drawn: renderers keep their
// state (enabled, sorting, material, colour, sprite, line points); a ParticleSystem plays for `duration`
// seconds of game time after Play() (or activation, with playOnAwake) unless `loop` (default false here) is
// set; Camera.main is the first enabled camera tagged "MainCamera" and maps screen <-> world orthographically
// around its position (z passed through).
namespace UnityEngine
{
	public partial class Renderer : Component
	{
		Material m_Material;
		[System.NonSerialized] bool m_Instanced;

		public bool enabled { get; set; } = true;
		public bool isVisible { get; set; } = true;
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		// As in Unity, reading `material` gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_Material = m_Material != null ? new Material(m_Material) : new Material();
					m_Instanced = true;
				}
				return m_Material;
			}
			set { m_Material = value; m_Instanced = true; }
		}

		public Material sharedMaterial
		{
			get => m_Material;
			set { m_Material = value; m_Instanced = false; }
		}
	}

	public partial class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public partial class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		public int positionCount
		{
			get => m_Positions.Length;
			set
			{
				var next = new Vector3[value < 0 ? 0 : value];
				System.Array.Copy(m_Positions, next, System.Math.Min(m_Positions.Length, next.Length));
				m_Positions = next;
			}
		}

		public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;

		// Sets the first positionCount points (or fewer, if the array is shorter).
		public void SetPositions(Vector3[] positions) => System.Array.Copy(positions, m_Positions, System.Math.Min(positions.Length, m_Positions.Length));

		public int GetPositions(Vector3[] positions)
		{
			int n = System.Math.Min(positions.Length, m_Positions.Length);
			System.Array.Copy(m_Positions, positions, n);
			return n;
		}
	}

	public partial class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public bool emitting { get; set; } = true;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		public void Clear() { }
	}

	public partial class ParticleSystemRenderer : Renderer
	{
	}

	public partial class ParticleSystem : Component
	{
		[System.NonSerialized] bool m_Playing;
		[System.NonSerialized] bool m_Paused;
		[System.NonSerialized] float m_StartTime;
		[System.NonSerialized] float m_PausedAt;

		public Color startColor { get; set; } = Color.white;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		[System.NonSerialized] bool m_on;   // on an active scene object, as last seen

		// As in Unity: a playOnAwake system starts when its object becomes active; deactivation stops it.
		internal override void Refresh()
		{
			if (Engine.Suspend > 0) return;
			bool on = !m_destroyed && m_gameObject.activeInHierarchy && !m_gameObject.IsAsset;
			if (on == m_on) return;
			m_on = on;
			if (!on) Stop();
			else if (playOnAwake) Play();
		}

		public bool isPlaying => m_Playing && (loop || Time.time - m_StartTime < duration);
		public bool isPaused => m_Paused;
		public bool isStopped => !isPlaying && !m_Paused;

		public void Play()
		{
			m_StartTime = m_Paused ? Time.time - m_PausedAt : Time.time;
			m_Playing = true;
			m_Paused = false;
		}

		public void Stop() { m_Playing = false; m_Paused = false; }

		public void Pause()
		{
			if (!isPlaying) return;
			m_PausedAt = Time.time - m_StartTime;
			m_Playing = false;
			m_Paused = true;
		}

		public void Clear() { }
	}

	public partial class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public float aspect => (float)Screen.width / Screen.height;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		// Screen pixels (origin bottom-left) to world units: the screen height spans 2 * orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unitsPerPixel, c.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixelsPerUnit = Screen.height / (2f * orthographicSize);
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - c.x) * pixelsPerUnit, Screen.height / 2f + (position.y - c.y) * pixelsPerUnit, position.z);
		}
	}
}
