// Stand-in for the Unity engine: what a raycast hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
	}
}
