// Part of the Unity engine stand-in: Transform (hierarchy, local and world position/rotation/scale, euler angles in [0, 360)).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		// the local euler angles last set (normalized), read back as they were set, as long as the rotation is not changed otherwise
		internal bool m_hasHint;
		internal Vector3 m_hint;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Transform p = value == null ? null : value;
				if (ReferenceEquals(p, m_parent)) return;
				for (Transform t = p; t != null; t = t.m_parent)
					if (ReferenceEquals(t, this)) { Debug.LogError("Can't make a transform a child of itself"); return; }
				bool wasActive = gameObject.activeInHierarchy;
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				Quaternion oldParentRot = m_parent == null ? Quaternion.identity : m_parent.rotation;
				if (m_parent != null) m_parent.m_children.RemoveAll(x => ReferenceEquals(x, this));
				m_parent = p;
				if (p != null) p.m_children.Add(this);
				Quaternion newParentRot = p == null ? Quaternion.identity : p.rotation;
				Vector3 newParentScale = p == null ? Vector3.one : p.lossyScale;
				bool keepHint = m_hasHint && oldParentRot.Equals(newParentRot);
				rotation = wr;
				m_hasHint = keepHint;
				position = wp;
				m_localScale = new Vector3(
					newParentScale.x != 0f ? ws.x / newParentScale.x : m_localScale.x,
					newParentScale.y != 0f ? ws.y / newParentScale.y : m_localScale.y,
					newParentScale.z != 0f ? ws.z / newParentScale.z : m_localScale.z);
				if (wasActive != gameObject.activeInHierarchy) Host.ActivationChanged(gameObject);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null) t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }

		// a direct child by name ("a/b" walks down), null when none
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_children)
					if (!c.m_destroyed && c.gameObject.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; m_hasHint = false; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 localEulerAngles
		{
			get { return m_hasHint ? m_hint : m_localRotation.eulerAngles; }
			set
			{
				m_localRotation = Quaternion.Euler(value);
				m_hint = new Vector3(Mathf.Repeat360(value.x), Mathf.Repeat360(value.y), Mathf.Repeat360(value.z));
				m_hasHint = true;
			}
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : (m_parent.rotation * m_localRotation).Normalized(); }
			set
			{
				m_localRotation = m_parent == null ? value : (Quaternion.Inverse(m_parent.rotation) * value).Normalized();
				m_hasHint = false;
			}
		}

		public Vector3 eulerAngles
		{
			get { return m_parent == null ? localEulerAngles : rotation.eulerAngles; }
			set
			{
				if (m_parent == null) localEulerAngles = value;
				else rotation = Quaternion.Euler(value);
			}
		}

		public Vector3 lossyScale
		{
			// This is a per-axis product of the scales that ignores rotation, unlike Unity, whose
			// lossyScale comes from the world matrix and so changes when a non-uniformly scaled
			// parent is rotated.
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// in local space, like Unity's default
		public void Rotate(Vector3 eulers)
		{
			m_localRotation = (m_localRotation * Quaternion.Euler(eulers)).Normalized();
			m_hasHint = false;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude < 1e-12f) return;
			rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
