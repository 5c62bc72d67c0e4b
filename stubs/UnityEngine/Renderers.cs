// Stand-in for UnityEngine renderers and colliders (plain .NET replacement, not the engine; nothing is drawn or hit-tested here).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		Material m_Material;

		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material();
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}
}
