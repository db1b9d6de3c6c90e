// Stand-in for the Unity engine: the keys the scripts read (Unity's numbers).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		A = 97,
		C = 99,
		E = 101,
		H = 104,
		K = 107,
		O = 111,
		P = 112,
		R = 114,
		S = 115,
		T = 116
	}
}
