// Stands in for UnityEngine.Transform and UnityEngine.RectTransform: parent/children, local and world
// position/rotation/scale (2D/3D affine, no rendering). Every GameObject here carries a RectTransform, so
// GetComponent<RectTransform>() and the UI's rectTransform always find one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();
		[NonSerialized] internal Vector3 m_localPosition;
		[NonSerialized] internal Quaternion m_localRotation = Quaternion.identity;
		[NonSerialized] internal Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return m_parent; }
			// Unity logs a warning when a RectTransform's parent is set through this property,
			// pointing to SetParent. This stub sets it without one.
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent) return;
			for (Transform t = p; t != null; t = t.m_parent)
				if (t == this) { Debug.LogError("SetParent: a transform can't be parented to itself or to one of its children."); return; }
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = lossyScale;
			bool wasActive = m_gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool isActive = m_gameObject.activeInHierarchy;
			if (!m_gameObject.m_isAsset && wasActive != isActive)
			{
				if (isActive) Lifecycle.Activated(m_gameObject);
				else Lifecycle.Deactivated(m_gameObject);
			}
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		/// <summary>A child by name, or by path "a/b" below this transform (inactive children too).</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.m_children)
					if (!c.m_destroyed && c.m_gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void SetAsLastSibling()
		{
			if (m_parent == null)
			{
				// Roots are ordered by creation in the scene list.
				if (Engine.s_objects.Remove(m_gameObject)) Engine.s_objects.Add(m_gameObject);
				return;
			}
			m_parent.m_children.Remove(this);
			m_parent.m_children.Add(this);
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.localToWorldMatrix.MultiplyPoint3x4(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Multiplies scales axis by axis and ignores rotation. Unity derives lossyScale from
			// the world matrix. With a parent scaled (2, 1, 1) and a child turned 90° about z,
			// Unity reports about (1, 2, 1), while this gives (2, 1, 1).
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			m_localRotation = m_localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
	}

	public sealed class RectTransform : Transform
	{
		[NonSerialized] internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
		[NonSerialized] internal Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
		[NonSerialized] internal Vector2 m_pivot = new Vector2(0.5f, 0.5f);
		[NonSerialized] internal Vector2 m_anchoredPosition;
		[NonSerialized] internal Vector2 m_sizeDelta;

		internal RectTransform() { }

		public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
		public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }
		public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
		public Vector2 anchoredPosition { get { return m_anchoredPosition; } set { m_anchoredPosition = value; } }
		public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

		public Vector2 offsetMin
		{
			get { return m_anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot); }
			set
			{
				Vector2 offset = value - offsetMin;
				m_sizeDelta -= offset;
				m_anchoredPosition += Vector2.Scale(offset, Vector2.one - m_pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return m_anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot); }
			set
			{
				Vector2 offset = value - offsetMax;
				m_sizeDelta += offset;
				m_anchoredPosition += Vector2.Scale(offset, m_pivot);
			}
		}
	}
}
