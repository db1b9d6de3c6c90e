// Stand-in for the Unity engine: the base of the game's scripts (messages are found by name, see UnityHost).
namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { UnityHost.AddInvoke(this, methodName, time); }

		public void CancelInvoke(string methodName) { UnityHost.CancelInvoke(this, methodName); }

		public void StartCoroutine(string methodName) { UnityHost.StartCoroutine(this, methodName); }

		public void StopAllCoroutines() { UnityHost.StopCoroutines(this); }
	}
}
