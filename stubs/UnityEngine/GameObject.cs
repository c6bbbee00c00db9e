// Stand-in for UnityEngine.GameObject: a named node with a Transform and a list of components, tag, layer and
// active state. AddComponent honours [RequireComponent]; GetComponent* match subclasses and interfaces.
// Activation drives the MonoBehaviour lifecycle (see Engine.Refresh). No scene files, no SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal string m_tag = "Untagged";
		internal int m_layer;
		internal bool m_activeSelf = true;
		internal bool m_asset;   // set by Host.Prefab: no messages, not in the scene
		internal bool m_dying;   // OnDisable/OnDestroy being sent

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			m_name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Host.Objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject => this;
		public Transform transform => m_transform;
		/// <summary>
		/// Any string is taken as a tag in this stub; Unity throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		/// <summary>
		/// Any int is stored as the layer in this stub; Unity logs an error for a layer outside 0
		/// to 31.
		/// </summary>
		public int layer { get { return m_layer; } set { m_layer = value; } }
		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent is null || m_transform.m_parent.m_gameObject.activeInHierarchy);
		public bool CompareTag(string tag) => m_tag == tag;

		internal bool IsAsset => m_asset || (m_transform.m_parent is not null && m_transform.m_parent.m_gameObject.IsAsset);

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (FieldInfo f in req.GetType().GetFields())
					if (f.FieldType == typeof(Type) && f.GetValue(req) is Type needed && !needed.IsAbstract && GetComponent(needed) is null)
						AddComponent(needed);
			}
			// [DisallowMultipleComponent] is not checked in this stub, so a second copy is added;
			// Unity refuses it.
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour mb) Host.Scripts.Add(mb);
			c.Refresh();
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (Component c in m_components)
				if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_components)
				if (c is T t) found.Add(t);
			foreach (Transform child in go.m_transform.m_children)
				Collect(child.m_gameObject, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t is not null; t = t.m_parent)
			{
				if (!t.m_gameObject.activeInHierarchy) continue;
				T found = t.m_gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}
	}
}
