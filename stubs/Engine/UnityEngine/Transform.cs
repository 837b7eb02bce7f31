// Stand-in for UnityEngine.Transform (Unity engine): position, rotation and scale of a GameObject, local to its
// parent, and the parent/children hierarchy with "a/b/c" path lookup.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_lstChildren = new List<Transform>();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		// The Euler angles last set, read back as set while the rotation is unchanged.
		private bool m_bEulerHint;
		private Vector3 m_localEulerHint;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return m_parent; }
			set { SetParentKeepWorld(value); }
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null)
					t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return m_lstChildren.Count; } }

		public Transform GetChild(int index)
		{
			return m_lstChildren[index];
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_lstChildren.Count; i++)
				yield return m_lstChildren[i];
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set
			{
				m_localRotation = value;
				m_bEulerHint = false;
			}
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_bEulerHint ? m_localEulerHint : m_localRotation.eulerAngles; }
			set
			{
				m_localRotation = Quaternion.Euler(value);
				m_localEulerHint = value;
				m_bEulerHint = true;
			}
		}

		internal Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : Quaternion.Mul(m_parent.rotation, m_localRotation); }
			set { localRotation = m_parent == null ? value : Quaternion.Mul(Quaternion.Inverse(m_parent.rotation), value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value, Vector3.up); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		internal Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = Quaternion.Mul(m_localRotation, Quaternion.Euler(eulerAngles));
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitudeInternal > 1e-10f)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public Transform FindChild(string name)
		{
			// When the object lies under a placeholder, a step that is not found is created as a
			// blank active child. Unity gives null here instead. Otherwise this stub also gives
			// null.
			return FindPath(name, m_gameObject.IsUnderPlaceholder);
		}

		public Transform Find(string name)
		{
			return FindPath(name, m_gameObject.IsUnderPlaceholder);
		}

		// Follows "a/b/c" from this transform; with bCreate a missing step is made as a blank child.
		internal Transform FindPath(string path, bool bCreate)
		{
			if (path == null)
				return null;
			Transform cur = this;
			foreach (string step in path.Split('/'))
			{
				if (step.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform child in cur.m_lstChildren)
				{
					if (child.m_gameObject.name == step)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					if (!bCreate)
						return null;
					GameObject go = new GameObject(step, cur.m_gameObject.m_bIsAsset);
					go.m_bActiveSelf = true;
					go.transform.SetParentLocal(cur);
					next = go.transform;
				}
				cur = next;
			}
			return cur;
		}

		private bool IsChildOf(Transform t)
		{
			for (Transform p = this; p != null; p = p.m_parent)
			{
				if (p == t)
					return true;
			}
			return false;
		}

		private void SetParentKeepWorld(Transform newParent)
		{
			if (newParent == m_parent || (newParent != null && newParent.IsChildOf(this)))
				return;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			SetParentLocal(newParent);
			position = worldPos;
			rotation = worldRot;
			Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
			m_localScale = new Vector3(ps.x != 0f ? worldScale.x / ps.x : worldScale.x, ps.y != 0f ? worldScale.y / ps.y : worldScale.y, ps.z != 0f ? worldScale.z / ps.z : worldScale.z);
		}

		// Re-links this transform under newParent leaving its local values as they are.
		internal void SetParentLocal(Transform newParent)
		{
			EngineRuntime.ChangeActive(m_gameObject, () =>
			{
				if (m_parent != null)
					m_parent.m_lstChildren.Remove(this);
				m_parent = newParent;
				if (newParent != null)
					newParent.m_lstChildren.Add(this);
			});
		}
	}
}
