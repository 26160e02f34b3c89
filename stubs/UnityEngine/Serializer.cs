// Part of the engine stand-in (no Unity counterpart): what Unity's serializer does for the scripts —
// Instantiate's deep copy of a GameObject tree (fields copied, references into the tree pointed at the copies), and
// filling a built object's serialized fields the way a scene file would (Engine.Build).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
	internal static class Serializer
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		sealed class RefComparer : IEqualityComparer<object>
		{
			public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
			public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		internal static bool IsEngineType(Type t)
		{
			string ns = t.Namespace;
			return ns != null && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal));
		}

		static bool IsCoreType(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static Type ElementType(Type t)
		{
			return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
		}

		static bool HasAttribute(FieldInfo f, string name)
		{
			foreach (CustomAttributeData a in f.GetCustomAttributesData())
			{
				string n = a.AttributeType.Name;
				if (n == name || n == name + "Attribute") return true;
			}
			return false;
		}

		static readonly Dictionary<Type, bool> s_serializable = new Dictionary<Type, bool>();

		/// <summary>A type Unity's serializer stores (primitives, strings, enums, Objects, engine structs and
		/// classes, [Serializable] own types, one-level arrays/Lists of those).</summary>
		static bool IsSerializableType(Type t)
		{
			bool r;
			if (s_serializable.TryGetValue(t, out r)) return r;
			if (t.IsArray) r = t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			else if (IsList(t)) r = IsSerializableElement(t.GetGenericArguments()[0]);
			else if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) r = false;
			else if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) r = true;
			else if (IsEngineType(t)) r = true;
			else if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.", StringComparison.Ordinal))) r = false;
			else r = t.IsSerializable && !t.IsAbstract;
			s_serializable[t] = r;
			return r;
		}

		static bool IsSerializableElement(Type t)
		{
			return !t.IsArray && !IsList(t) && IsSerializableType(t);
		}

		/// <summary>A field of a script that Unity serializes: public or [SerializeField], not [NonSerialized],
		/// not readonly/const/static, of a serializable type.</summary>
		static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && !HasAttribute(f, "SerializeField")) return false;
			return IsSerializableType(f.FieldType);
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					yield return f;
		}

		static object CreateInstance(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : FormatterServices.GetUninitializedObject(t);
		}

		// ---------------- Instantiate ----------------

		internal static Object Instantiate(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if (go == null) go = comp.m_gameObject;
			var map = new Dictionary<object, object>(new RefComparer());
			var pairs = new List<KeyValuePair<Component, Component>>();
			Lifecycle.BeginDefer();
			GameObject root;
			try
			{
				root = CopyTree(go.m_transform, null, map, pairs);
				Transform src = go.m_transform, dst = root.m_transform;
				dst.m_localPosition = src.position;
				dst.m_localRotation = src.rotation;
				foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			}
			finally
			{
				Lifecycle.EndDefer();
			}
			return go == original ? (Object)root : (Object)map[comp];
		}

		static GameObject CopyTree(Transform src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject sg = src.m_gameObject;
			var g = new GameObject(parent == null ? sg.name + "(Clone)" : sg.name);
			g.m_activeSelf = sg.m_activeSelf;
			g.tag = sg.tag;
			g.layer = sg.layer;
			Transform t = g.m_transform;
			t.m_localPosition = src.m_localPosition;
			t.m_localRotation = src.m_localRotation;
			t.m_localScale = src.m_localScale;
			var sr = src as RectTransform;
			var dr = t as RectTransform;
			if (sr != null && dr != null)
			{
				dr.m_anchorMin = sr.m_anchorMin;
				dr.m_anchorMax = sr.m_anchorMax;
				dr.m_pivot = sr.m_pivot;
				dr.m_anchoredPosition = sr.m_anchoredPosition;
				dr.m_sizeDelta = sr.m_sizeDelta;
			}
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			map[sg] = g;
			map[src] = t;
			foreach (Component c in sg.m_components.ToArray())
			{
				if (c is Transform || c.m_destroyed) continue;
				Component nc = Lifecycle.AddComponentRaw(g, c.GetType(), null, false);
				if (nc == null) continue;
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
				Lifecycle.ComponentAdded(nc);
			}
			foreach (Transform child in src.m_children.ToArray())
				if (!child.m_destroyed) CopyTree(child, t, map, pairs);
			return g;
		}

		/// <summary>Scripts: their serialized fields; engine components: every field not marked [NonSerialized].</summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				bool copy = IsEngineType(f.DeclaringType) ? !f.IsStatic && !f.IsNotSerialized : IsSerializedField(f);
				if (copy) f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
			var sb = src as Behaviour;
			if (sb != null) ((Behaviour)dst).SetEnabledSilently(sb.enabled);
		}

		static readonly Dictionary<Type, bool> s_hasRefs = new Dictionary<Type, bool>();

		static bool HasReferenceFields(Type t)
		{
			bool r;
			if (!s_hasRefs.TryGetValue(t, out r))
			{
				r = false;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (!f.FieldType.IsValueType || HasReferenceFields(f.FieldType))) { r = true; break; }
				s_hasRefs[t] = r;
			}
			return r;
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// A null array, List or [Serializable] class value stays null in the copy here.
			// Unity's serializer gives such a field an empty array or a new default instance
			// instead.
			if (v == null) return null;
			Type t = v.GetType();
			object done;
			if (v is Object) return map.TryGetValue(v, out done) ? done : v;
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Delegate) return RemapDelegate((Delegate)v, map);
			if (t.IsValueType)
			{
				if (!HasReferenceFields(t)) return v;
				object n = Activator.CreateInstance(t);
				CopyAllFields(v, n, map);
				return n;
			}
			// The map makes fields that share one plain [Serializable] class instance share one
			// copy, and it ends cycles. Unity stores such values inline, so shared instances
			// become separate copies, and a cycle stops at its depth limit of 10.
			if (map.TryGetValue(v, out done)) return done;
			if (t.IsArray)
			{
				var a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (IsList(t))
			{
				var n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object item in (IList)v) n.Add(CopyValue(item, map));
				return n;
			}
			if (IsEngineType(t) || IsSerializableType(t))
			{
				object n = CreateInstance(t);
				map[v] = n;
				CopyAllFields(v, n, map);
				return n;
			}
			return v;
		}

		static void CopyAllFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					bool copy = IsEngineType(t) ? !f.IsNotSerialized : IsSerializedField(f);
					if (copy) f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList())
			{
				Delegate np = part;
				object target;
				if (part.Target != null && map.TryGetValue(part.Target, out target) && !ReferenceEquals(target, part.Target))
					np = Delegate.CreateDelegate(part.GetType(), target, part.Method);
				result = Delegate.Combine(result, np);
			}
			return result;
		}

		// ---------------- Filling built objects ----------------

		static readonly Dictionary<Type, bool> s_singleton = new Dictionary<Type, bool>();

		/// <summary>A type with a static field or property of its own type (an Instance).</summary>
		static bool IsSingleton(Type t)
		{
			bool r;
			if (!s_singleton.TryGetValue(t, out r))
			{
				const BindingFlags sf = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
				r = false;
				foreach (FieldInfo f in t.GetFields(sf)) if (f.FieldType == t) r = true;
				foreach (PropertyInfo p in t.GetProperties(sf)) if (p.PropertyType == t) r = true;
				s_singleton[t] = r;
			}
			return r;
		}

		/// <summary>Fills the script's serialized fields that are still null, as the scene file would have
		/// (rules in Engine.Build).</summary>
		internal static void Fill(Component c)
		{
			if (c == null || c.m_destroyed) return;
			if (IsEngineType(c.GetType())) FillArt(c);
			else FillFields(c, c.GetType(), c, 0);
		}

		/// <summary>An engine component of a scene or prefab holds its art (a SpriteRenderer's sprite, an AudioSource's
		/// clip): blank placeholders.</summary>
		static void FillArt(Component c)
		{
			for (Type t = c.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					Type ft = f.FieldType;
					if (f.IsStatic || f.IsInitOnly || ft.IsAbstract || !typeof(Object).IsAssignableFrom(ft) || typeof(Component).IsAssignableFrom(ft)
					    || ft == typeof(GameObject) || f.GetValue(c) != null) continue;
					var art = (Object)CreateInstance(ft);
					art.name = c.m_gameObject.name;
					f.SetValue(c, art);
				}
		}

		static bool IsFillable(FieldInfo f)
		{
			return IsSerializedField(f) && !HasAttribute(f, "HideInInspector");
		}

		static void FillFields(object target, Type type, Component owner, int depth)
		{
			if (depth > 7) return;
			for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (!IsFillable(f)) continue;
					Type ft = f.FieldType;
					object cur = f.GetValue(target);
					Type[] parts;
					if (Engine.TryGetFieldComponents(type, f.Name, out parts) && parts.Length == 0) continue;
					if (ft.IsArray || IsList(ft))
					{
						Type et = ElementType(ft);
						int length;
						bool has = Engine.TryGetArrayLength(type, f.Name, out length);
						IList list = cur as IList;
						if (has || list == null)
						{
							if (!has) length = 0;
							list = ft.IsArray ? (IList)Array.CreateInstance(et, length) : (IList)Activator.CreateInstance(ft);
							if (!ft.IsArray) for (int i = 0; i < length; i++) list.Add(et.IsValueType ? Activator.CreateInstance(et) : null);
							f.SetValue(target, list);
						}
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] != null) continue;
							object v = parts != null ? MakePart(et, f.Name + "[" + i + "]", owner, parts) : MakeValue(et, f.Name + "[" + i + "]", owner, depth);
							if (v != null) list[i] = v;
						}
					}
					else if (cur == null)
					{
						object v = Engine.IsFieldOnOwnObject(type, f.Name) ? owner.m_gameObject.GetComponent(ft) : null;
						if (v == null) v = parts != null ? MakePart(ft, f.Name, owner, parts) : MakeValue(ft, f.Name, owner, depth);
						if (v != null) f.SetValue(target, v);
					}
				}
		}

		static object MakeValue(Type ft, string name, Component owner, int depth)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsValueType) return null;
			if (ft == typeof(GameObject))
			{
				GameObject named = NamedDescendant(owner, name);
				return named != null ? named : NewChild(owner, name);
			}
			if (typeof(Transform).IsAssignableFrom(ft))
			{
				GameObject named = NamedDescendant(owner, name);
				return (named != null ? named : NewChild(owner, name)).m_transform;
			}
			if (typeof(Component).IsAssignableFrom(ft) || ft.IsInterface)
			{
				GameObject named = NamedDescendant(owner, name);
				Component found = named != null ? named.GetComponent(ft) : null;
				if (found != null) return found;
				if (ft.IsInterface || ft.IsAbstract) return null;
				if (IsEngineType(ft)) return AddFilled(NewChild(owner, name), ft);
				for (Transform t = owner.m_gameObject.m_transform; t != null; t = t.m_parent)
				{
					found = t.m_gameObject.GetComponent(ft);
					if (found != null) return found;
				}
				if (IsSingleton(ft)) return Object.FindObjectOfType(ft);
				return AddFilled(NewChild(owner, name), ft);
			}
			if (typeof(Object).IsAssignableFrom(ft))
			{
				if (ft.IsAbstract) return null;
				var art = (Object)CreateInstance(ft);
				art.name = name;
				return art;
			}
			if (typeof(Delegate).IsAssignableFrom(ft) || ft.IsInterface || ft.IsAbstract || !IsSerializableType(ft)) return null;
			object o = CreateInstance(ft);
			if (!IsEngineType(ft)) FillFields(o, ft, owner, depth + 1);
			return o;
		}

		/// <summary>A field whose object the host describes (Engine.SetFieldComponents): the descendant named after it,
		/// else a new child of that name with those components, filled.</summary>
		static object MakePart(Type ft, string name, Component owner, Type[] parts)
		{
			GameObject go = NamedDescendant(owner, name);
			if (go == null)
			{
				go = NewChild(owner, name);
				var added = new List<Component>();
				foreach (Type p in parts)
					if (go.GetComponent(p) == null)
					{
						Lifecycle.AddComponentRaw(go, p, added, true);
						Engine.AddCompanions(go, p, added);
					}
				foreach (Component a in added) Lifecycle.ComponentAdded(a);
				foreach (Component a in added) Fill(a);
			}
			if (ft == typeof(GameObject)) return go;
			if (typeof(Transform).IsAssignableFrom(ft)) return go.m_transform;
			return go.GetComponent(ft);
		}

		static Component AddFilled(GameObject go, Type type)
		{
			var added = new List<Component>();
			Component c = Lifecycle.AddComponentRaw(go, type, added, true);
			Engine.AddCompanions(go, type, added);
			foreach (Component a in added) Lifecycle.ComponentAdded(a);
			foreach (Component a in added) Fill(a);
			return c;
		}

		static GameObject NewChild(Component owner, string name)
		{
			var go = new GameObject(name, owner.m_gameObject.m_isAsset);
			go.m_transform.m_parent = owner.m_gameObject.m_transform;
			owner.m_gameObject.m_transform.m_children.Add(go.m_transform);
			return go;
		}

		static GameObject NamedDescendant(Component owner, string name)
		{
			var queue = new Queue<Transform>(owner.m_gameObject.m_transform.m_children);
			while (queue.Count > 0)
			{
				Transform t = queue.Dequeue();
				if (t.m_destroyed) continue;
				if (t.m_gameObject.name == name) return t.m_gameObject;
				foreach (Transform c in t.m_children) queue.Enqueue(c);
			}
			return null;
		}
	}
}
