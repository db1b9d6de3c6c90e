// Stand-in for the Unity engine: random numbers from one shared generator.
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random m_random = new System.Random();

		// A float in [min, max]: the maximum can come out.
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(m_random.Next(0, 0x1000001) / (double)0x1000000);
		}

		// An int in [min, max): the maximum never comes out (min when max <= min).
		public static int Range(int min, int max)
		{
			return max <= min ? min : m_random.Next(min, max);
		}
	}
}
