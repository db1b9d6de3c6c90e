// Stand-in for the Unity engine: the shapes GameObject.CreatePrimitive makes.
namespace UnityEngine
{
	public enum PrimitiveType
	{
		Quad
	}
}
