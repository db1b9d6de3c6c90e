// Stand-in for the Unity engine: the renderer of a mesh (a MeshFilter's, or a TextMesh's).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
