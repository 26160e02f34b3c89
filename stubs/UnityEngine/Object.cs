// Stands in for UnityEngine.Object: a destroyed object compares equal to null and is false; Instantiate deep-copies
// a GameObject tree (Serializer); Destroy happens at the end of the frame (Lifecycle).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string m_name;
		[NonSerialized] internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		internal Object ShallowCopy()
		{
			Object o = (Object)MemberwiseClone();
			o.m_destroyed = false;
			return o;
		}

		public override string ToString()
		{
			return (name ?? "") + " (" + GetType().FullName + ")";
		}

		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null) && !exists.m_destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !x;
			bool yNull = !y;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static Object Instantiate(Object original)
		{
			return Serializer.Instantiate(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Serializer.Instantiate(original);
		}

		public static void Destroy(Object obj)
		{
			Lifecycle.QueueDestroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Lifecycle.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go == null) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_dontDestroy = true;
		}

		/// <summary>The first component of the type on an active scene object (creation order), or null.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>All components of the type on active scene objects, in creation order.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			var result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}
	}
}
