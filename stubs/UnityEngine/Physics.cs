// Stands in for Unity's Collider, BoxCollider, SphereCollider, Renderer, and MeshRenderer (no physics or drawing).
namespace UnityEngine
{
	internal static class Shape
	{
		/// <summary>The world box around a box local to a transform.</summary>
		internal static Bounds WorldBounds(Transform tr, Vector3 center, Vector3 size)
		{
			Matrix4x4 m = tr.localToWorldMatrix;
			Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return Shape.WorldBounds(transform, center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds { get { return Shape.WorldBounds(transform, center, Vector3.one * radius * 2f); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_materials = new Material[0];
		bool m_bInstanced;

		public Material[] sharedMaterials { get { return (Material[])m_materials.Clone(); } set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); m_bInstanced = false; } }
		public Material sharedMaterial { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { sharedMaterials = new Material[] { value }; } }

		/// <summary>Like Unity, the first read makes the renderer's own copies of its materials.</summary>
		public Material[] materials
		{
			get
			{
				if (!m_bInstanced)
				{
					for (int i = 0; i < m_materials.Length; i++)
						if (m_materials[i] != null)
							m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)" };
					m_bInstanced = true;
				}
				return (Material[])m_materials.Clone();
			}
			set { sharedMaterials = value; m_bInstanced = true; }
		}
		public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } set { materials = new Material[] { value }; } }
	}

	public class MeshRenderer : Renderer
	{
	}
}
