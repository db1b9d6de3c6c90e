// Stand-in for the Unity engine: a mesh, holding its vertices, triangles and vertex colours.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
	}
}
