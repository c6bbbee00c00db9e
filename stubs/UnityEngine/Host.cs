// Not part of Unity: the host calls that the engine would make (frames, physics contacts, prefabs, reset) and the
// records of what the game asked the engine for. Input/screen setters live in Platform.cs's part of this partial class;
// plug-ins hook into the frame through the partial methods below.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		// Records
		public static string LoadedScene;
		public static readonly List<string> SceneRequests = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static readonly List<string> Logs = new List<string>();

		// Scene registry and frame-loop state
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, float due)> Destroys = new List<(Object, float)>();
		internal static readonly List<Engine.Invocation> Invokes = new List<Engine.Invocation>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();

		static partial void ResetValues();
		static partial void EndFrameInput();
		static partial void UpdatePlugins(float deltaTime, float unscaledDeltaTime);
		static partial void ResetPlugins();

		// One frame: time, scene loads, Start, FixedUpdate, Update, Invoke, coroutines, plug-ins, LateUpdate,
		// end of frame, then the destroys that are due.
		public static void Step(float seconds = 1f / 60f)
		{
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += seconds;
			Time.realtimeSinceStartup += seconds;
			Time.frameCount++;

			foreach (AsyncOperation op in Loads.ToArray()) op.Tick();
			foreach (MonoBehaviour mb in Scripts.ToArray())
				if (Engine.IsRunning(mb) && !mb.m_started) { mb.m_started = true; Engine.Send(mb, "Start"); }
			Each("FixedUpdate");
			Engine.ResumeCoroutines(0);
			Each("Update");
			Engine.RunInvokes();
			Engine.ResumeCoroutines(1);
			UpdatePlugins(Time.deltaTime, seconds);
			Each("LateUpdate");
			Engine.ResumeCoroutines(2);
			EndFrameInput();
			FlushDestroys();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Scripts.ToArray())
				if (mb.m_started && Engine.IsRunning(mb)) Engine.Send(mb, message);
		}

		static void FlushDestroys()
		{
			while (true)
			{
				var due = Destroys.FindAll(d => Time.time + Engine.Eps >= d.due);
				if (due.Count == 0) return;
				Destroys.RemoveAll(d => Time.time + Engine.Eps >= d.due);
				foreach ((Object obj, float _) in due) Engine.DestroyNow(obj);
			}
		}

		// Frames of `frame` seconds (the last one shorter) until `seconds` of unscaled time have passed.
		public static void Run(float seconds, float frame = 1f / 60f)
		{
			float done = 0f;
			while (done + Engine.Eps < seconds)
			{
				float dt = Math.Min(frame, seconds - done);
				Step(dt);
				done += dt;
			}
		}

		// OnCollisionEnter2D to both sides; each sees the other one, the normal and velocity as seen from `a`
		// (negated for `b`).
		public static void Collide(GameObject a, GameObject b, Vector2 point, Vector2 normal, Vector2 relativeVelocity) =>
			SendCollision(a, b, point, normal, relativeVelocity, "OnCollisionEnter2D");

		// OnCollisionExit2D to both sides: the contact that Collide began has ended.
		public static void CollideExit(GameObject a, GameObject b) =>
			SendCollision(a, b, Vector2.zero, Vector2.zero, Vector2.zero, "OnCollisionExit2D");

		static void SendCollision(GameObject a, GameObject b, Vector2 point, Vector2 normal, Vector2 relativeVelocity, string message)
		{
			Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
			Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
			Collision2D forA = Contact(b, cb, rb, ca, ra, point, normal, relativeVelocity);
			Collision2D forB = Contact(a, ca, ra, cb, rb, point, -normal, -relativeVelocity);
			Engine.SendAll(a, message, forA);
			Engine.SendAll(b, message, forB);
		}

		static Collision2D Contact(GameObject other, Collider2D collider, Rigidbody2D rigidbody, Collider2D own, Rigidbody2D ownBody,
			Vector2 point, Vector2 normal, Vector2 relativeVelocity)
		{
			var contact = new ContactPoint2D { point = point, normal = normal, collider = collider, otherCollider = own };
			return new Collision2D
			{
				gameObject = other, collider = collider, otherCollider = own, rigidbody = rigidbody, otherRigidbody = ownBody,
				contacts = new[] { contact }, relativeVelocity = relativeVelocity
			};
		}

		public static void Trigger(GameObject trigger, GameObject other) => SendTrigger(trigger, other, "OnTriggerEnter2D");
		public static void TriggerExit(GameObject trigger, GameObject other) => SendTrigger(trigger, other, "OnTriggerExit2D");

		static void SendTrigger(GameObject trigger, GameObject other, string message)
		{
			Collider2D ct = trigger.GetComponent<Collider2D>() ?? trigger.AddComponent<CircleCollider2D>();
			Collider2D co = other.GetComponent<Collider2D>() ?? other.AddComponent<CircleCollider2D>();
			Engine.SendAll(trigger, message, co);
			Engine.SendAll(other, message, ct);
		}

		// Marks go and everything under it as an asset: no messages, not found in the scene; clones are live.
		public static GameObject Prefab(GameObject go)
		{
			go.m_asset = true;
			return go;
		}

		// An empty scene (objects dropped without messages), fresh time, records, input and plug-in state.
		public static void Reset()
		{
			foreach (GameObject go in Objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			Objects.Clear();
			Scripts.Clear();
			Destroys.Clear();
			Invokes.Clear();
			Coroutines.Clear();
			Loads.Clear();
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0f;
			Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Time.frameCount = 0;
			Engine.Suspend = 0;
			LoadedScene = null;
			SceneRequests.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Logs.Clear();
			ResetValues();
			ResetPlugins();
		}
	}
}
