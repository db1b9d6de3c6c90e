// Stand-in for the Unity engine: a sound asset (the sounds are engine assets: none are loaded).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
