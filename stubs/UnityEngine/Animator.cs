// Stand-in for the Unity engine: an animator; nothing is animated, the parameters set on it go nowhere.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;

		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
	}
}
