// Stand-in for the Unity engine: an animator; the parameters set on it are kept for tests to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;

		// Every trigger set, in order (stand-in only).
		public List<string> Triggers = new List<string>();
		// The last value of each bool parameter (stand-in only).
		public Dictionary<string, bool> Bools = new Dictionary<string, bool>();

		public void SetTrigger(string name) { Triggers.Add(name); }
		public void SetBool(string name, bool value) { Bools[name] = value; }
	}
}
