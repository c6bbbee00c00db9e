// Internal machinery of the engine stand-in: the MonoBehaviour lifecycle (Awake/OnEnable/OnDisable/OnDestroy),
// message lookup by name, destruction, Instantiate's tree cloning, coroutines and Invoke. Host.Step drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const float Eps = 1e-4f;
		internal static int Suspend;   // > 0 while Instantiate builds a clone: no messages yet

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		// Most-derived declaration first, any access level, at most one parameter.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(flags))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) { found = m; break; }
			s_methods[(type, name)] = found;
			return found;
		}

		// Calls the message if the script has it; an IEnumerator result runs as a coroutine (IEnumerator Start()).
		internal static bool Send(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			// Exceptions from a message reach the caller of Send unwrapped, so they stop whatever
			// lifecycle step or frame sent it; Unity logs an exception thrown by a message and
			// carries on.
			object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			if (result is IEnumerator routine) mb.StartCoroutine(routine);
			return true;
		}

		// Collision/trigger messages: every script of an active scene object, enabled or not.
		internal static void SendAll(GameObject go, string name, object arg)
		{
			if (go is null || go.m_destroyed || !go.activeInHierarchy || go.IsAsset) return;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed) Send(mb, name, arg);
		}

		internal static bool IsRunning(MonoBehaviour mb) => mb.m_live && !mb.m_destroyed && !mb.m_gameObject.m_dying && !mb.m_gameObject.IsAsset;

		// ---- lifecycle ----

		internal static void Refresh(GameObject go)
		{
			if (Suspend > 0 || go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray())
				c.Refresh();
			foreach (Transform child in go.m_transform.m_children.ToArray())
				Refresh(child.m_gameObject);
		}

		// Brings one script in line with its object's state: Awake once, then OnEnable/OnDisable on changes.
		internal static void UpdateScript(MonoBehaviour mb)
		{
			GameObject go = mb.m_gameObject;
			if (Suspend > 0 || mb.m_destroyed || go.m_dying || go.IsAsset) return;
			if (go.activeInHierarchy && !mb.m_awoken)
			{
				mb.m_awoken = true;
				Send(mb, "Awake");
			}
			bool live = mb.m_awoken && !mb.m_destroyed && go.activeInHierarchy && mb.m_enabled;
			if (live && !mb.m_live)
			{
				mb.m_live = true;
				Send(mb, "OnEnable");
			}
			else if (!live && mb.m_live)
			{
				mb.m_live = false;
				Send(mb, "OnDisable");
			}
			if (!go.activeInHierarchy) mb.StopAllCoroutines();
		}

		// ---- destruction ----

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_destroyed) return;
			if (obj is GameObject go) DestroyObject(go);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c) DestroyComponent(c);
			else obj.m_destroyed = true;
		}

		static void DestroyObject(GameObject root)
		{
			var all = new List<GameObject>();
			Subtree(root, all);
			foreach (GameObject go in all) go.m_dying = true;
			foreach (GameObject go in all)
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb && mb.m_live) { mb.m_live = false; Send(mb, "OnDisable"); }
			foreach (GameObject go in all)
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) Send(mb, "OnDestroy");
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_components) Forget(c);
				go.m_destroyed = true;
				Host.Objects.Remove(go);
			}
			Transform parent = root.m_transform.m_parent;
			if (parent is not null) parent.m_children.Remove(root.m_transform);
			root.m_transform.m_parent = null;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.m_live) { mb.m_live = false; Send(mb, "OnDisable"); }
				if (mb.m_awoken) Send(mb, "OnDestroy");
			}
			Forget(c);
			c.m_gameObject.m_components.Remove(c);
		}

		static void Forget(Component c)
		{
			c.m_destroyed = true;
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				mb.CancelInvoke();
				Host.Scripts.Remove(mb);
			}
		}

		internal static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.m_transform.m_children) Subtree(child.m_gameObject, into);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (original is null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.m_gameObject;
			if (source is null)
			{
				// Any other object gets a shallow copy in this stub, so its array, list and class
				// fields are shared with the original, while Unity's Instantiate copies the
				// serialized data.
				var copy = original is Material mat ? new Material(mat) : (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.m_id = Object.NextId();
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject root;
			Suspend++;
			try
			{
				root = CopyTree(source, map, pairs);
				root.m_name = source.m_name + "(Clone)";
				foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
				if (parent is not null) root.m_transform.SetParent(parent, worldStays);
				if (position.HasValue) root.m_transform.position = position.Value;
				if (rotation.HasValue) root.m_transform.rotation = rotation.Value;
			}
			finally { Suspend--; }
			Refresh(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, Object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(source.m_name) { m_tag = source.m_tag, m_layer = source.m_layer, m_activeSelf = source.m_activeSelf };
			Transform from = source.m_transform, to = go.m_transform;
			to.m_localPosition = from.m_localPosition;
			to.m_localRotation = from.m_localRotation;
			to.m_localScale = from.m_localScale;
			map[source] = go;
			map[from] = to;
			foreach (Component c in source.m_components)
			{
				if (c is Transform) continue;
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)d).m_enabled = b.m_enabled;
				go.Attach(d);
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (Transform child in from.m_children)
			{
				GameObject childCopy = CopyTree(child.m_gameObject, map, pairs);
				childCopy.m_transform.m_parent = to;
				to.m_children.Add(childCopy.m_transform);
			}
			return go;
		}

		// All instance fields below the stand-in base classes (their bookkeeping is not copied), except [NonSerialized]
		// ones, which Unity does not copy either (the stand-ins' runtime playback state).
		static void CopyFields(Component from, Component to, Dictionary<object, Object> map)
		{
			// Private fields without [SerializeField] are copied as well, where Unity leaves them
			// at their initial values, and plain class instances are shared rather than copied as
			// Unity does for [Serializable] ones.
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(flags))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			return value;
		}

		// ---- coroutines ----

		// Runs the coroutine until it yields something to wait for (nested IEnumerators run inline).
		internal static void Advance(Coroutine co)
		{
			try
			{
				while (!co.m_done)
				{
					co.m_frame = Time.frameCount;
					IEnumerator top = co.m_stack.Peek();
					if (!top.MoveNext())
					{
						co.m_stack.Pop();
						if (co.m_stack.Count == 0) Finish(co);
						continue;
					}
					object y = top.Current;
					co.m_wait = y;
					if (y is WaitForSeconds w) { co.m_deadline = Time.time + w.m_Seconds; return; }
					if (y is WaitForSecondsRealtime r) { co.m_deadline = Time.realtimeSinceStartup + r.waitTime; return; }
					if (y is CustomYieldInstruction c) { if (c.keepWaiting) return; continue; }
					if (y is IEnumerator e) { co.m_stack.Push(e); continue; }
					if (y is Coroutine other && other.m_done) continue;
					return;
				}
			}
			catch
			{
				// The coroutine ends and the exception goes on to StartCoroutine or
				// ResumeCoroutines; Unity logs an exception from a coroutine and goes on with the
				// frame.
				Finish(co);
				throw;
			}
		}

		internal static void Finish(Coroutine co)
		{
			co.m_done = true;
			Host.Coroutines.Remove(co);
		}

		// phase 0: after FixedUpdate, 1: after Update, 2: end of frame.
		internal static void ResumeCoroutines(int phase)
		{
			foreach (Coroutine co in Host.Coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy) { Finish(co); continue; }
				bool ready;
				if (phase == 0) ready = co.m_wait is WaitForFixedUpdate && co.m_frame < Time.frameCount;
				else if (phase == 2) ready = co.m_wait is WaitForEndOfFrame;
				else ready = co.m_frame < Time.frameCount && IsReady(co.m_wait, co.m_deadline);
				if (ready) Advance(co);
			}
		}

		static bool IsReady(object wait, float deadline)
		{
			switch (wait)
			{
				case WaitForFixedUpdate _: case WaitForEndOfFrame _: return false;
				case WaitForSeconds _: return Time.time + Eps >= deadline;
				case WaitForSecondsRealtime _: return Time.realtimeSinceStartup + Eps >= deadline;
				case CustomYieldInstruction c: return !c.keepWaiting;
				case AsyncOperation op: return op.isDone;
				case Coroutine other: return other.m_done;
				default: return true;
			}
		}

		// ---- Invoke ----

		internal sealed class Invocation
		{
			internal readonly MonoBehaviour Target;
			internal readonly string Method;
			internal float Due;
			internal readonly float Repeat;   // <= 0: once

			internal Invocation(MonoBehaviour target, string method, float due, float repeat)
			{
				Target = target; Method = method; Due = due; Repeat = repeat;
			}
		}

		// Due invokes run on scaled time, whether the object is active or not.
		internal static void RunInvokes()
		{
			foreach (Invocation inv in Host.Invokes.ToArray())
			{
				while (Host.Invokes.Contains(inv) && Time.time + Eps >= inv.Due)
				{
					if (inv.Target.m_destroyed) { Host.Invokes.Remove(inv); break; }
					if (inv.Repeat > 0f) inv.Due += inv.Repeat;
					else Host.Invokes.Remove(inv);
					if (!Send(inv.Target, inv.Method))
						Debug.LogError("Trying to Invoke method: " + inv.Target.GetType().Name + "." + inv.Method + " couldn't be called.");
					if (inv.Repeat <= 0f) break;
				}
			}
		}
	}
}
