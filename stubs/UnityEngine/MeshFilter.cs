// Stand-in for the Unity engine: the component holding an object's mesh.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
