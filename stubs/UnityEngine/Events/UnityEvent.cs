// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>).
// As in Unity: the calls wired in the scene (persistent) run first, then the listeners added at run
// time, each in the order added; RemoveAllListeners removes only the run-time ones; an Invoke works
// on the list as it was when it began.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		List<Delegate> m_PersistentCalls = new List<Delegate>();

		// Not serialized in Unity, so a copy made by Instantiate starts without them.
		[NonSerialized] List<Delegate> m_RuntimeCalls;

		List<Delegate> RuntimeCalls
		{
			get { return m_RuntimeCalls ?? (m_RuntimeCalls = new List<Delegate>()); }
		}

		/// <summary>Host: the methods of the calls the scene and prefab files wire (the host's `call` runs no other).</summary>
		public static readonly HashSet<MethodInfo> PersistentMethods = new HashSet<MethodInfo>();

		protected void AddCall(Delegate call, bool persistent)
		{
			if (persistent) PersistentMethods.Add(call.Method);
			(persistent ? m_PersistentCalls : RuntimeCalls).Add(call);
		}

		protected Delegate[] PrepareInvocation()
		{
			var calls = new Delegate[m_PersistentCalls.Count + RuntimeCalls.Count];
			m_PersistentCalls.CopyTo(calls, 0);
			RuntimeCalls.CopyTo(calls, m_PersistentCalls.Count);
			return calls;
		}

		public void RemoveAllListeners()
		{
			RuntimeCalls.Clear();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call, false); }

		/// <summary>Host: a call the scene file wires to this event in the inspector.</summary>
		public void AddPersistentListener(UnityAction call) { AddCall(call, true); }

		public void Invoke()
		{
			foreach (var call in PrepareInvocation())
				((UnityAction)call)();
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call, false); }

		/// <summary>Host: a call the scene file wires to this event in the inspector.</summary>
		public void AddPersistentListener(UnityAction<T0> call) { AddCall(call, true); }

		public void Invoke(T0 arg0)
		{
			foreach (var call in PrepareInvocation())
				((UnityAction<T0>)call)(arg0);
		}
	}
}
