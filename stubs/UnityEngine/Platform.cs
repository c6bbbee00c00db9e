// Stand-in for UnityEngine's platform services: Debug (messages go to Host.Logs, nothing is printed), Gizmos
// (no-ops), PlayerPrefs (typed values in memory), Application (Quit/OpenURL recorded on Host), Input, Touch,
// TouchPhase, KeyCode, Screen, and the Host calls that feed them (SetTouches, PressKey, SetMouse, SetScreen).
// Input comes only from those Host calls; key presses, mouse edges and touches last one frame (Host.Step).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Debug
	{
		static void Add(object message) => Host.Logs.Add(message == null ? "Null" : message.ToString());

		public static void Log(object message) => Add(message);
		/// <summary>
		/// The context object is ignored here; in Unity it links the console entry to that object.
		/// </summary>
		public static void Log(object message, Object context) => Add(message);
		public static void LogWarning(object message) => Add(message);
		public static void LogWarning(object message, Object context) => Add(message);
		public static void LogError(object message) => Add(message);
		public static void LogError(object message, Object context) => Add(message);
		public static void LogException(Exception exception) => Add(exception);
		public static void LogFormat(string format, params object[] args) => Add(string.Format(format, args));
		public static void LogWarningFormat(string format, params object[] args) => Add(string.Format(format, args));
		public static void LogErrorFormat(string format, params object[] args) => Add(string.Format(format, args));
		/// <summary>
		/// These draw nothing here; in Unity they draw only in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
	}

	public static partial class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public static partial class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) => s_Values[key] = value;
		public static void SetFloat(string key, float value) => s_Values[key] = value;
		public static void SetString(string key, string value) => s_Values[key] = value;

		// A value stored as another type reads as the default, as in Unity.
		public static int GetInt(string key, int defaultValue = 0) => s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static bool HasKey(string key) => s_Values.ContainsKey(key);
		public static void DeleteKey(string key) => s_Values.Remove(key);
		public static void DeleteAll() => s_Values.Clear();
		/// <summary>
		/// Does nothing: values live only in memory and Host.Reset clears them, whereas Unity
		/// writes them to disk.
		/// </summary>
		public static void Save() { }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17,
	}

	public static partial class Application
	{
		// The game is a mobile game: the stand-in runs as its Android build.
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		/// <summary>
		/// Only stored here; frames come from Host.Step and its seconds argument, not from this
		/// rate.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() => Host.QuitRequested = true;
		public static void Quit(int exitCode) => Host.QuitRequested = true;
		public static void OpenURL(string url) => Host.OpenedUrls.Add(url);
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
	}

	public static partial class Input
	{
		internal static Touch[] s_Touches = new Touch[0];
		internal static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
		internal static Vector3 s_MousePosition;
		internal static bool s_MouseHeld, s_MouseDown, s_MouseUp;

		public static Vector3 mousePosition => s_MousePosition;
		public static int touchCount => s_Touches.Length;
		public static Touch[] touches => (Touch[])s_Touches.Clone();
		public static Touch GetTouch(int index) => s_Touches[index];

		public static bool GetKey(KeyCode key) => s_KeysHeld.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_KeysUp.Contains(key);
		public static bool anyKey => s_KeysHeld.Count > 0 || s_MouseHeld;
		public static bool anyKeyDown => s_KeysDown.Count > 0 || s_MouseDown;

		// Only the left button (0) exists.
		public static bool GetMouseButton(int button) => button == 0 && s_MouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_MouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && s_MouseUp;
	}

	public static partial class Screen
	{
		/// <summary>
		/// Fixed default size; in Unity the screen size comes from the device's display and has no
		/// setter.
		/// </summary>
		internal const int DefaultWidth = 1080, DefaultHeight = 1920;
		public static int width { get; internal set; } = DefaultWidth;
		public static int height { get; internal set; } = DefaultHeight;
	}

	public static partial class Host
	{
		// Touches for the next frame only (a touch is an event of one frame).
		public static void SetTouches(params Touch[] touches) => Input.s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();

		// The key is down (GetKeyDown, GetKey) during the next frame; GetKeyUp follows in the frame after.
		public static void PressKey(KeyCode key)
		{
			Input.s_KeysHeld.Add(key);
			Input.s_KeysDown.Add(key);
			Input.s_KeysUp.Remove(key);
		}

		// Moves the mouse and sets the left button; a change of the button gives a down/up edge for the next frame.
		public static void SetMouse(Vector3 position, bool held)
		{
			Input.s_MousePosition = position;
			if (held && !Input.s_MouseHeld) Input.s_MouseDown = true;
			if (!held && Input.s_MouseHeld) Input.s_MouseUp = true;
			Input.s_MouseHeld = held;
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		static partial void ResetValues()
		{
			PlayerPrefs.s_Values.Clear();
			Input.s_Touches = new Touch[0];
			Input.s_KeysHeld.Clear();
			Input.s_KeysDown.Clear();
			Input.s_KeysUp.Clear();
			Input.s_MousePosition = Vector3.zero;
			Input.s_MouseHeld = Input.s_MouseDown = Input.s_MouseUp = false;
			Screen.width = Screen.DefaultWidth;
			Screen.height = Screen.DefaultHeight;
			Application.targetFrameRate = -1;
			Random.InitState(Random.FixedSeed);
		}

		static partial void EndFrameInput()
		{
			// Pressed keys were down for one frame: they come up in the next one.
			Input.s_KeysUp.Clear();
			Input.s_KeysUp.UnionWith(Input.s_KeysHeld);
			Input.s_KeysHeld.Clear();
			Input.s_KeysDown.Clear();
			Input.s_MouseDown = Input.s_MouseUp = false;
			Input.s_Touches = new Touch[0];
		}
	}
}
