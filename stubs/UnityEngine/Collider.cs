// Stand-in for the Unity engine: the base of the colliders (there is no physics scene).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}
}
