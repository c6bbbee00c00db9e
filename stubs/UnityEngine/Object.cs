// Stand-in for UnityEngine.Object: name, instance id, Unity's null semantics (a destroyed object compares equal
// to null), Destroy (end of frame, or after t seconds of scaled time), Instantiate (clones a whole GameObject tree,
// see Engine.Clone) and FindObject(s)OfType over the active scene objects. No assets, no serialization.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		static int s_nextId;
		internal int m_id = NextId();
		internal string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return this is Component c && c.m_gameObject is not null ? c.m_gameObject.m_name : m_name; }
			set { if (this is Component c && c.m_gameObject is not null) c.m_gameObject.m_name = value; else m_name = value; }
		}

		internal static int NextId() => ++s_nextId;
		public int GetInstanceID() => m_id;

		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => m_id;

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return Compare(this, other as Object);
		}

		static bool Compare(Object x, Object y)
		{
			bool xNull = x is null, yNull = y is null;
			if (xNull && yNull) return true;
			if (yNull) return x.m_destroyed;
			if (xNull) return y.m_destroyed;
			return x.m_id == y.m_id;
		}

		public static bool operator ==(Object x, Object y) => Compare(x, y);
		public static bool operator !=(Object x, Object y) => !Compare(x, y);
		public static implicit operator bool(Object exists) => !Compare(exists, null);

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.m_destroyed) return;
			Host.Destroys.Add((obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		/// <summary>
		/// Does nothing in this stub. In Unity, the target is kept alive when a new scene loads,
		/// instead of being destroyed with the old scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) => Engine.Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
			=> (T)Engine.Clone(original, parent, instantiateInWorldSpace, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
			=> (T)Engine.Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
			=> (T)Engine.Clone(original, parent, false, position, rotation);

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (Object o in FindObjectsOfType(typeof(T))) found.Add((T)o);
			return found.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Active scene objects only: no assets (prefabs), no inactive objects, nothing destroyed.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Host.Objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy || go.IsAsset) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
