// Stand-in for the Unity engine: position, rotation and scale of an object, and its place in the hierarchy.
// No rotation enters positions: position = parent.position + parent's world scale * localPosition.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		private Transform m_parent;
		private readonly List<Transform> m_children = new List<Transform>();
		private Vector3 m_localPosition;
		private Vector3 m_localEulerAngles;
		private Vector3 m_localScale = new Vector3(1f, 1f, 1f);

		// Re-parenting keeps localPosition (Unity would keep the world position).
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (ReferenceEquals(value, m_parent) || ((object)value != null && value.m_isDestroyed))
					return;
				for (Transform t = value; t != null; t = t.m_parent)
					if (ReferenceEquals(t, this))
						return;
				bool wasActive = gameObject.activeInHierarchy;
				Detach();
				m_parent = value;
				if (value != null)
					value.m_children.Add(this);
				gameObject.ActivateChanged(wasActive);
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		// A direct child by name (inactive ones too), or a path "a/b" of children.
		public Transform FindChild(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
			{
				found = found.m_children.Find(child => child.name == part);
				if (found == null)
					return null;
			}
			return found;
		}

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		// Angles are read back as Unity reads them from the rotation: each in [0, 360).
		public Vector3 localEulerAngles { get { return Wrap(m_localEulerAngles); } set { m_localEulerAngles = value; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + Multiply(m_parent.WorldScale, m_localPosition); }
			set
			{
				if (m_parent == null)
				{
					m_localPosition = value;
					return;
				}
				Vector3 offset = value - m_parent.position, scale = m_parent.WorldScale;
				m_localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
			}
		}

		// Euler angles add up along the hierarchy.
		public Vector3 eulerAngles
		{
			get { return Wrap(m_parent == null ? m_localEulerAngles : m_parent.eulerAngles + m_localEulerAngles); }
			set { m_localEulerAngles = m_parent == null ? value : value - m_parent.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		public void Rotate(Vector3 eulerAngles) { m_localEulerAngles += eulerAngles; }

		// Turns to face the point (forward = +z, no roll).
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)), yaw = Math.Atan2(d.x, d.z);
			eulerAngles = new Vector3((float)(pitch * 180.0 / Math.PI), (float)(yaw * 180.0 / Math.PI), 0f);
		}

		private Vector3 WorldScale { get { return m_parent == null ? m_localScale : Multiply(m_parent.WorldScale, m_localScale); } }

		private static Vector3 Multiply(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		private static Vector3 Wrap(Vector3 angles) { return new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z)); }

		// An angle in degrees as read back from a rotation: in [0, 360).
		internal static float Wrap(float angle)
		{
			float wrapped = angle % 360f;
			wrapped = wrapped < 0f ? wrapped + 360f : wrapped;
			return wrapped >= 360f ? 0f : wrapped;
		}

		private static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

		internal Transform[] Children() { return m_children.ToArray(); }

		internal void Detach()
		{
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = null;
		}

		// For Instantiate: the same local values, placed under parent without any messages.
		internal void CopyLocal(Transform original, Transform parent)
		{
			m_localPosition = original.m_localPosition;
			m_localEulerAngles = original.m_localEulerAngles;
			m_localScale = original.m_localScale;
			m_parent = parent;
			if (parent != null)
				parent.m_children.Add(this);
		}
	}
}
