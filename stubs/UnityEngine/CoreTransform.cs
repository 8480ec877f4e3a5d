// Part of the plain stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation and scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_pos = Vector3.zero, m_scale = Vector3.one;
		internal Quaternion m_rot = Quaternion.identity;

		/// <summary>Setting it keeps the world position, rotation and scale, as Unity does.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (ReferenceEquals(value, m_parent))
					return;
				if (value != null && value.IsChildOf(this))
				{
					Debug.LogError("Cannot make '" + name + "' a child of its own descendant '" + value.name + "'.");
					return;
				}
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null)
					value.m_children.Add(this);
				position = wp;
				rotation = wr;
				m_scale = value == null ? ws : Div(ws, value.lossyScale);
				Engine.RefreshTree(m_gameObject);
			}
		}

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.m_parent)
				if (ReferenceEquals(t, p))
					return true;
			return false;
		}
		/// <summary>
		/// This walks a copy of the child list, so reparenting inside a foreach still visits every
		/// original child, while Unity's enumerator reads the live children by index and can skip
		/// some.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		public void DetachChildren()
		{
			foreach (Transform c in m_children.ToArray())
				c.parent = null;
		}

		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_children)
					if (c.name == part)
					{
						next = c;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Vector3 localPosition { get { return m_pos; } set { m_pos = value; } }
		public Quaternion localRotation { get { return m_rot; } set { m_rot = value; } }
		public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }
		public Vector3 position
		{
			get { return m_parent == null ? m_pos : m_parent.TransformPoint(m_pos); }
			set { m_pos = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_rot : m_parent.rotation * m_rot; }
			set { m_rot = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_pos + m_rot * Vector3.Scale(m_scale, p);
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(m_rot) * (v - m_pos), m_scale);
		}
		public Matrix4x4 worldToLocalMatrix { get { return Affine(InverseTransformPoint); } }

		static Matrix4x4 Affine(Func<Vector3, Vector3> f)
		{
			Vector3 o = f(Vector3.zero), x = f(Vector3.right) - o, y = f(Vector3.up) - o, z = f(Vector3.forward) - o;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = x.x; m.m10 = x.y; m.m20 = x.z;
			m.m01 = y.x; m.m11 = y.y; m.m21 = y.z;
			m.m02 = z.x; m.m12 = z.y; m.m22 = z.z;
			m.m03 = o.x; m.m13 = o.y; m.m23 = o.z;
			return m;
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
