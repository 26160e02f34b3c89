// Part of the engine stand-in (no Unity counterpart): runs scripts the way Unity does — Awake when first active,
// OnEnable, Start before the first Update, Update, LateUpdate, OnDisable, OnDestroy (found by reflection, public or
// private); coroutines, Invoke, SendMessage, the end-of-frame Destroy queue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		internal sealed class Messages
		{
			public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
		}

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, Messages> s_messages = new Dictionary<Type, Messages>();
		static readonly Dictionary<string, List<MethodInfo>> s_receivers = new Dictionary<string, List<MethodInfo>>();

		// Scene components that may get messages, in creation order.
		internal static readonly List<Component> s_behaviours = new List<Component>();
		static readonly List<Component> s_startQueue = new List<Component>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();

		// While > 0 (a scene or prefab is being built, or a tree copied) Awake/OnEnable wait in s_pending.
		internal static int s_deferDepth;
		static readonly List<Component> s_pending = new List<Component>();

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public bool cancelled;
		}

		internal static Messages Of(Type type)
		{
			Messages m;
			if (!s_messages.TryGetValue(type, out m))
			{
				m = new Messages
				{
					Awake = FindMethod(type, "Awake", 0),
					OnEnable = FindMethod(type, "OnEnable", 0),
					Start = FindMethod(type, "Start", 0),
					Update = FindMethod(type, "Update", 0),
					LateUpdate = FindMethod(type, "LateUpdate", 0),
					OnDisable = FindMethod(type, "OnDisable", 0),
					OnDestroy = FindMethod(type, "OnDestroy", 0)
				};
				s_messages[type] = m;
			}
			return m;
		}

		/// <summary>The most derived method of that name and parameter count, public or private, below Component.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(Declared))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == parameters) return mi;
			return null;
		}

		static bool IsEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b == null || b.enabled;
		}

		internal static void Report(Exception ex)
		{
			while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
			// With Engine.ThrowExceptions set, the exception escapes to the caller, where Unity
			// only logs it and goes on with the next script.
			if (Engine.ThrowExceptions) ExceptionDispatchInfo.Capture(ex).Throw();
			Engine.Write(LogType.Exception, ex);
		}

		static object Call(Component c, MethodInfo m, object[] args)
		{
			if (m == null) return null;
			try
			{
				return m.Invoke(c, args);
			}
			catch (Exception ex)
			{
				Report(ex);
				return null;
			}
		}

		// ---- components and activation ----

		/// <summary>Creates the component (and the ones its [RequireComponent] asks for) with no life-cycle call.</summary>
		internal static Component AddComponentRaw(GameObject go, Type type, List<Component> added, bool required)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type)) return go.m_transform;
			if (required)
			{
				foreach (Type req in RequiredTypes(type))
					if (go.GetComponent(req) == null) AddComponentRaw(go, req, added, true);
			}
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (Exception ex)
			{
				Report(ex);
				return null;
			}
			go.Attach(c);
			if (!go.m_isAsset) s_behaviours.Add(c);
			if (added != null) added.Add(c);
			return c;
		}

		static IEnumerable<Type> RequiredTypes(Type type)
		{
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (CustomAttributeData a in t.GetCustomAttributesData())
				{
					if (a.AttributeType.Name != "RequireComponent" && a.AttributeType.Name != "RequireComponentAttribute") continue;
					foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
						if (arg.Value is Type) yield return (Type)arg.Value;
				}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			var added = new List<Component>();
			Component c = AddComponentRaw(go, type, added, true);
			foreach (Component a in added) ComponentAdded(a);
			return c;
		}

		internal static void ComponentAdded(Component c)
		{
			if (c == null || c.m_gameObject.m_isAsset) return;
			if (s_deferDepth > 0) s_pending.Add(c);
			else Activate(c);
		}

		internal static void BeginDefer() { s_deferDepth++; }

		internal static void EndDefer()
		{
			if (--s_deferDepth > 0) return;
			while (s_pending.Count > 0)
			{
				Component[] batch = s_pending.ToArray();
				s_pending.Clear();
				foreach (Component c in batch) Activate(c);
			}
		}

		static void Activate(Component c)
		{
			GameObject go = c.m_gameObject;
			if (c.m_destroyed || go.m_isAsset || !go.activeInHierarchy) return;
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				Call(c, Of(c.GetType()).Awake, null);
			}
			if (!c.m_destroyed && !c.m_onEnabled && IsEnabled(c) && go.activeInHierarchy)
			{
				c.m_onEnabled = true;
				Call(c, Of(c.GetType()).OnEnable, null);
				if (!c.m_started && !c.m_startQueued)
				{
					c.m_startQueued = true;
					s_startQueue.Add(c);
				}
			}
		}

		internal static void Activated(GameObject go)
		{
			if (s_deferDepth > 0) { CollectActive(go.m_transform, s_pending); return; }
			var list = new List<Component>();
			CollectActive(go.m_transform, list);
			foreach (Component c in list) Activate(c);
		}

		static void CollectActive(Transform t, List<Component> into)
		{
			GameObject go = t.m_gameObject;
			if (!go.m_activeSelf || go.m_destroyed) return;
			into.AddRange(go.m_components);
			foreach (Transform child in t.m_children) CollectActive(child, into);
		}

		internal static void Deactivated(GameObject go)
		{
			var list = new List<Component>();
			CollectDeactivated(go.m_transform, list, true);
			foreach (Component c in list)
			{
				if (!c.m_onEnabled || c.m_destroyed) continue;
				c.m_onEnabled = false;
				Call(c, Of(c.GetType()).OnDisable, null);
			}
			// Unity stops the coroutines of a deactivated object.
			foreach (Coroutine co in s_coroutines)
				if (!co.m_done && (!co.m_owner || !co.m_owner.m_gameObject.activeInHierarchy)) co.m_done = true;
		}

		static void CollectDeactivated(Transform t, List<Component> into, bool root)
		{
			GameObject go = t.m_gameObject;
			if ((!root && !go.m_activeSelf) || go.m_destroyed) return;
			into.AddRange(go.m_components);
			foreach (Transform child in t.m_children) CollectDeactivated(child, into, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			GameObject go = b.m_gameObject;
			if (b.m_destroyed || go == null || go.m_isAsset || !b.m_awoken) return;
			if (b.enabled)
			{
				if (go.activeInHierarchy && !b.m_onEnabled) Activate(b);
			}
			else if (b.m_onEnabled)
			{
				b.m_onEnabled = false;
				Call(b, Of(b.GetType()).OnDisable, null);
			}
		}

		// ---- frame phases ----

		internal static void RunStarts()
		{
			for (int round = 0; round < 100 && s_startQueue.Count > 0; round++)
			{
				Component[] batch = s_startQueue.ToArray();
				s_startQueue.Clear();
				var waiting = new List<Component>();
				foreach (Component c in batch)
				{
					if (c.m_destroyed) { c.m_startQueued = false; continue; }
					if (!c.m_onEnabled || !c.m_gameObject.activeInHierarchy || !IsEnabled(c)) { waiting.Add(c); continue; }
					c.m_startQueued = false;
					c.m_started = true;
					IEnumerator routine = Call(c, Of(c.GetType()).Start, null) as IEnumerator;
					if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
				}
				bool anyNew = s_startQueue.Count > 0;
				s_startQueue.InsertRange(0, waiting);
				if (!anyNew) break;
			}
		}

		internal static void RunUpdate(bool late)
		{
			foreach (Component c in s_behaviours.ToArray())
			{
				if (c.m_destroyed || !c.m_started || !c.m_onEnabled) continue;
				Messages m = Of(c.GetType());
				MethodInfo mi = late ? m.LateUpdate : m.Update;
				if (mi == null || !IsEnabled(c) || !c.m_gameObject.activeInHierarchy) continue;
				Call(c, mi, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner || owner.m_gameObject.m_isAsset || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner ? owner.name : "null") + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo mi = FindMethod(owner.GetType(), methodName, hasValue ? 1 : 0) ?? FindMethod(owner.GetType(), methodName, hasValue ? 0 : 1);
			if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = mi.GetParameters().Length == 1 ? new[] { value } : null;
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)mi.Invoke(owner, args);
			}
			catch (Exception ex)
			{
				Report(ex);
				return null;
			}
			return StartCoroutine(owner, routine);
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception ex)
				{
					co.m_done = true;
					Report(ex);
					return;
				}
				if (co.m_done) return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0)
					{
						co.m_done = true;
						// A coroutine waiting on this one (yield return StartCoroutine(...)) goes on at once.
						foreach (Coroutine waiter in s_coroutines.ToArray())
							if (waiter.m_waitFor == co && !waiter.m_done) { waiter.m_waitFor = null; Advance(waiter); }
						return;
					}
					continue;
				}
				object y = top.Current;
				co.m_yieldFrame = Time.frameCount;
				co.m_resumeTime = float.NegativeInfinity;
				co.m_waitFor = null;
				co.m_endOfFrame = false;
				if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine) { if (!((Coroutine)y).m_done) co.m_waitFor = (Coroutine)y; return; }
				if (y is WaitForSeconds) { co.m_resumeTime = Time.time + ((WaitForSeconds)y).m_Seconds; return; }
				if (y is WaitForEndOfFrame) { co.m_endOfFrame = true; return; }
				// Any other yielded value, null included, resumes on the next frame, so a
				// WaitForFixedUpdate or an AsyncOperation yielded here resumes then too, where
				// Unity waits for the physics step or for the operation to finish.
				return;
			}
		}

		internal static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_endOfFrame != endOfFrame) continue;
				if (!co.m_owner || !co.m_owner.m_gameObject.activeInHierarchy) { co.m_done = true; continue; }
				if (!endOfFrame)
				{
					if (co.m_yieldFrame >= Time.frameCount) continue;
					if (co.m_waitFor != null && !co.m_waitFor.m_done) continue;
					if (Time.time < co.m_resumeTime) continue;
				}
				co.m_endOfFrame = false;
				Advance(co);
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == owner) co.m_done = true;
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_invokes)
				if (e.owner == owner && (method == null || e.method == method)) e.cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_invokes)
				if (!e.cancelled && e.owner == owner && e.method == method) return true;
			return false;
		}

		internal static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.cancelled) continue;
				if (!e.owner) { e.cancelled = true; continue; }
				if (Time.time < e.time) continue;
				e.cancelled = true;
				MethodInfo mi = FindMethod(e.owner.GetType(), e.method, 0);
				if (mi == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else Call(e.owner, mi, null);
			}
			s_invokes.RemoveAll(x => x.cancelled);
		}

		// ---- SendMessage ----

		static List<MethodInfo> Receivers(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "|" + name;
			List<MethodInfo> list;
			if (!s_receivers.TryGetValue(key, out list))
			{
				list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(Declared))
						if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) list.Add(mi);
				s_receivers[key] = list;
			}
			return list;
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go && go.activeInHierarchy)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_destroyed) continue;
					List<MethodInfo> candidates = Receivers(mb.GetType(), methodName);
					if (candidates.Count == 0) continue;
					received = true;
					MethodInfo chosen = null;
					object[] args = null;
					if (hasValue)
					{
						foreach (MethodInfo mi in candidates)
						{
							if (mi.GetParameters().Length != 1) continue;
							Type pt = mi.GetParameters()[0].ParameterType;
							if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) { chosen = mi; args = new[] { value }; break; }
						}
					}
					if (chosen == null)
						foreach (MethodInfo mi in candidates)
							if (mi.GetParameters().Length == 0) { chosen = mi; break; }
					if (chosen == null)
					{
						Type pt = candidates[0].GetParameters()[0].ParameterType;
						Debug.LogError("Failed to call function " + methodName + " of class " + mb.GetType().Name + "\n" +
							(hasValue ? "Calling function " + methodName + " with an argument of type " + (value == null ? "null" : value.GetType().Name) + " but the function requires " + pt.Name
							          : "Calling function " + methodName + " with no parameters but the function requires 1."));
						continue;
					}
					IEnumerator routine = Call(mb, chosen, args) as IEnumerator;
					if (routine != null && mb && mb.m_gameObject.activeInHierarchy) StartCoroutine(mb, routine);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Calls a message with arguments on every active, enabled script that has it (e.g. OnApplicationPause).</summary>
		internal static void Broadcast(string methodName, object[] args)
		{
			foreach (Component c in s_behaviours.ToArray())
			{
				if (c.m_destroyed || !c.m_onEnabled) continue;
				MethodInfo mi = FindMethod(c.GetType(), methodName, args.Length);
				if (mi != null) Call(c, mi, args);
			}
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float t)
		{
			if (!obj) return;
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, t <= 0f ? float.NegativeInfinity : Time.time + t));
		}

		internal static void RunDestroyQueue()
		{
			for (int round = 0; round < 100 && s_destroyQueue.Count > 0; round++)
			{
				var due = new List<Object>();
				var later = new List<KeyValuePair<Object, float>>();
				foreach (var e in s_destroyQueue)
				{
					if (Time.time >= e.Value) due.Add(e.Key);
					else later.Add(e);
				}
				s_destroyQueue.Clear();
				s_destroyQueue.AddRange(later);
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				if (go.m_isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
				var list = new List<Component>();
				CollectAll(go.m_transform, list);
				foreach (Component c in list)
					if (c.m_onEnabled && !c.m_destroyed) { c.m_onEnabled = false; Call(c, Of(c.GetType()).OnDisable, null); }
				foreach (Component c in list)
					if (c.m_awoken && !c.m_destroyed) Call(c, Of(c.GetType()).OnDestroy, null);
				Transform p = go.m_transform.m_parent;
				if (p != null) p.m_children.Remove(go.m_transform);
				MarkDestroyed(go.m_transform);
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				if (comp.m_onEnabled) { comp.m_onEnabled = false; Call(comp, Of(comp.GetType()).OnDisable, null); }
				if (comp.m_awoken) Call(comp, Of(comp.GetType()).OnDestroy, null);
				comp.m_gameObject.m_components.Remove(comp);
				comp.m_destroyed = true;
				if (comp is MonoBehaviour) { StopAllCoroutines((MonoBehaviour)comp); CancelInvoke((MonoBehaviour)comp, null); }
			}
			else obj.m_destroyed = true;
		}

		static void CollectAll(Transform t, List<Component> into)
		{
			into.AddRange(t.m_gameObject.m_components);
			foreach (Transform child in t.m_children) CollectAll(child, into);
		}

		internal static void MarkDestroyed(Transform t)
		{
			GameObject go = t.m_gameObject;
			go.m_destroyed = true;
			foreach (Component c in go.m_components)
			{
				c.m_destroyed = true;
				if (c is MonoBehaviour) { StopAllCoroutines((MonoBehaviour)c); CancelInvoke((MonoBehaviour)c, null); }
			}
			foreach (Transform child in t.m_children) MarkDestroyed(child);
		}

		/// <summary>Drops destroyed objects and finished coroutines from the lists.</summary>
		internal static void Sweep()
		{
			Engine.s_objects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(c => c.m_destroyed);
			s_coroutines.RemoveAll(co => co.m_done);
		}

		internal static void Clear()
		{
			s_behaviours.Clear();
			s_startQueue.Clear();
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			s_invokes.Clear();
			s_pending.Clear();
			s_deferDepth = 0;
		}
	}
}
