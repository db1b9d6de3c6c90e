// Stand-in for the Unity engine: where a text or banner is anchored.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperCenter
	}
}
