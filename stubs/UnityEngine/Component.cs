// Stands in for UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject; Behaviour adds `enabled`
// (Lifecycle runs OnEnable/OnDisable when it changes).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;
		// Life-cycle state (Lifecycle): Awake called, OnEnable called and not yet OnDisable, Start called / queued.
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_onEnabled;
		[NonSerialized] internal bool m_started;
		[NonSerialized] internal bool m_startQueued;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return m_gameObject.m_transform; } }

		public override string name
		{
			get { return m_gameObject != null ? m_gameObject.name : base.name; }
			set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }

		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Lifecycle.EnabledChanged(this);
			}
		}

		internal void SetEnabledSilently(bool value) { m_Enabled = value; }

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
		}
	}
}
