// Stand-in for the Unity engine: the base of the renderers: materials, sorting and bounds.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material m_sharedMaterial;

		public int sortingLayerID;
		public int sortingOrder;

		// The material this renderer draws with; with none assigned, a plain one with a texture
		// (the engine's art is not here, and the scripts set its texture's filter mode).
		public Material sharedMaterial
		{
			get
			{
				if (m_sharedMaterial == null)
				{
					m_sharedMaterial = new Material(Shader.Find("Sprites/Default"));
					m_sharedMaterial.mainTexture = new Texture();
				}
				return m_sharedMaterial;
			}
			set { m_sharedMaterial = value; }
		}

		// This renderer's own copy of its material, made on first use, as in Unity; from then on
		// it is also the shared material. Setting it makes the given material this renderer's own.
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (shared.m_owner != this)
				{
					m_sharedMaterial = new Material(shared);
					m_sharedMaterial.name = shared.name + " (Instance)";
					m_sharedMaterial.m_owner = this;
				}
				return m_sharedMaterial;
			}
			set
			{
				m_sharedMaterial = value;
				if (value != null) value.m_owner = this;
			}
		}

		// A box at the object's position with its world scale as size (a unit quad or sprite scaled).
		public Bounds bounds
		{
			get
			{
				Vector3 scale = Vector3.one;
				for (Transform t = transform; t != null; t = t.parent)
					scale = new Vector3(scale.x * t.localScale.x, scale.y * t.localScale.y, scale.z * t.localScale.z);
				return new Bounds(transform.position, new Vector3(System.Math.Abs(scale.x), System.Math.Abs(scale.y), System.Math.Abs(scale.z)));
			}
		}
	}
}
