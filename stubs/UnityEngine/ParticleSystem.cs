// Stand-in for the Unity engine: a particle system, holding its settings and whether it plays.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool m_isPlaying;

		public float emissionRate = 10f;
		public Color startColor = Color.white;
		public int maxParticles = 1000;

		public bool isPlaying { get { return m_isPlaying; } }

		public void Play() { m_isPlaying = true; }
		public void Stop() { m_isPlaying = false; }
	}
}
