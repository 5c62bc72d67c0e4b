// Stand-in for UnityEngine.Transform (plain .NET replacement, not the engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == m_Parent) return;
			Vector3 world = position;
			Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null) newParent.m_Children.Add(this);
			// World rotation is not kept here, because localRotation stays as it was, whereas
			// Unity keeps world rotation too when worldPositionStays is true.
			if (worldPositionStays) { position = world; localScale = Divide(scale, ParentScale()); }
			Engine.ParentChanged(gameObject, was);
		}

		Vector3 ParentScale() { return m_Parent != null ? m_Parent.lossyScale : Vector3.one; }
		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0 ? a.x / b.x : a.x, b.y != 0 ? a.y / b.y : a.y, b.z != 0 ? a.z / b.z : a.z);
		}

		/// <summary>
		/// This multiplies the scales per axis and ignores the parent's rotation, which Unity's
		/// lossyScale takes into account.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 p = ParentScale();
				return new Vector3(localScale.x * p.x, localScale.y * p.y, localScale.z * p.z);
			}
		}

		public Vector3 position
		{
			get
			{
				if (m_Parent == null) return localPosition;
				Vector3 s = m_Parent.lossyScale;
				Vector3 scaled = new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
				return m_Parent.position + m_Parent.rotation * scaled;
			}
			set
			{
				if (m_Parent == null) { localPosition = value; return; }
				localPosition = Divide(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale);
			}
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public void DetachChildren() { while (m_Children.Count > 0) m_Children[0].parent = null; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_Children) if (c.gameObject.name == part && !c.m_Destroyed) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }
	}
}
