// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour. Component forwards to its GameObject;
// Behaviour.enabled sends OnEnable/OnDisable; MonoBehaviour carries the lifecycle flags and the Invoke and
// coroutine API (run by Host.Step, see Engine). Messages are found by name via reflection (Engine.Send).
using System.Collections;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject.m_transform;
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string tag) => m_gameObject.CompareTag(tag);

		public Component GetComponent(System.Type type) => m_gameObject.GetComponent(type);
		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

		// Follows a change of the component's enabled or active state; overridden where the engine acts on it.
		internal virtual void Refresh() { }
	}

	public partial class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Refresh();
			}
		}

		public bool isActiveAndEnabled => m_enabled && m_gameObject.activeInHierarchy;
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;   // Awake sent
		internal bool m_live;     // OnEnable sent, OnDisable not yet
		internal bool m_started;  // Start sent

		internal override void Refresh() => Engine.UpdateScript(this);

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A null routine gives null in this stub, unlike Unity, which throws a
			// NullReferenceException.
			if (routine == null) return null;
			if (!m_gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = this, m_routine = routine };
			co.m_stack.Push(routine);
			Host.Coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) Engine.Finish(routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in Host.Coroutines.ToArray())
				if (ReferenceEquals(co.m_owner, this) && co.m_routine == routine) Engine.Finish(co);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Host.Coroutines.ToArray())
				if (ReferenceEquals(co.m_owner, this)) Engine.Finish(co);
		}

		public void Invoke(string methodName, float time) => Host.Invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1f));

		/// <summary>
		/// A repeatRate at or below zero makes a one-shot call in this stub, because
		/// Engine.Invocation treats it so; Unity throws for a rate that is negative or above zero
		/// but not above 0.00001.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
			=> Host.Invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));

		public void CancelInvoke() => Host.Invokes.RemoveAll(i => ReferenceEquals(i.Target, this));
		public void CancelInvoke(string methodName) => Host.Invokes.RemoveAll(i => ReferenceEquals(i.Target, this) && i.Method == methodName);
		public bool IsInvoking() => Host.Invokes.Exists(i => ReferenceEquals(i.Target, this));
		public bool IsInvoking(string methodName) => Host.Invokes.Exists(i => ReferenceEquals(i.Target, this) && i.Method == methodName);
	}
}
