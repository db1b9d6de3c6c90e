// Stand-in for the Unity engine: a sound player, holding its clip and settings and whether it plays.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private bool m_isPlaying;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;

		// Playing from Play until Stop (no sound is heard, so a clip never ends by itself).
		public bool isPlaying { get { return m_isPlaying; } }

		public void Play() { m_isPlaying = true; }
		public void Stop() { m_isPlaying = false; }
	}
}
