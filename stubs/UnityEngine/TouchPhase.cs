// Stand-in for the Unity engine: the stage of a touch.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Ended
	}
}
