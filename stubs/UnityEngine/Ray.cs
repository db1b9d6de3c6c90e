// Stand-in for the Unity engine: a ray (origin and unit direction).
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			float length = direction.magnitude;
			this.direction = length > 0f ? direction / length : direction;
		}
	}
}
