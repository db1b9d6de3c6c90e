// Stand-in for the Unity engine: a 3D text, holding its string (it comes with a MeshRenderer, as in Unity).
namespace UnityEngine
{
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
	}
}
