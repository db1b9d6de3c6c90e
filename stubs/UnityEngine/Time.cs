// Stand-in for the Unity engine: game time, advanced by UnityHost.Step.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double m_time;
		internal static double m_fixedTime;
		internal static float m_deltaTime;
		internal static bool m_inFixedStep;
		private static readonly float m_fixedDeltaTime = 0.02f;

		// Inside FixedUpdate, time and deltaTime give the fixed step's values, as in Unity.
		public static float time { get { return (float)(m_inFixedStep ? m_fixedTime : m_time); } }
		public static float deltaTime { get { return m_inFixedStep ? m_fixedDeltaTime : m_deltaTime; } }
		public static float fixedTime { get { return (float)m_fixedTime; } }
		public static float fixedDeltaTime { get { return m_fixedDeltaTime; } }

		internal static void Reset()
		{
			m_time = m_fixedTime = 0.0;
			m_deltaTime = 0f;
			m_inFixedStep = false;
		}
	}
}
