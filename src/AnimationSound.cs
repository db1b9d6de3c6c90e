/*
 * Plays one-shot sounds, each on its own GameObject with an AudioSource under a child root, and
 * once a second destroys every such object whose source has stopped playing.
 */
using UnityEngine;

public class AnimationSound : MonoBehaviour
{
	private const float c_tickCheck = 1.0f;
	
	private GameObject m_root;
	
	private float m_timer;
	
	void Awake()
	{
		m_root = new GameObject("AnimationSoundRoot");
		m_root.transform.parent = transform;
	}

	public void LateUpdate()
	{
		m_timer += Time.deltaTime;
		
		if( m_timer >= c_tickCheck )
		{
			m_timer = 0;
			AudioSource[] audioSourceArray = m_root.GetComponentsInChildren<AudioSource>();
			for( int index = 0; index < audioSourceArray.Length; ++index )
			{
				if( ! audioSourceArray[index].isPlaying )
					Destroy( audioSourceArray[index].gameObject );
			}
		}
	}

	public void PlaySound( string path )
	{
		GameObject obj = new GameObject( path );
		obj.transform.parent = m_root.transform;
		
		AudioSource audio = obj.AddComponent<AudioSource>();		
		audio.clip = Resources.Load<AudioClip>( path );
		// With sound effects off the clip still plays at zero volume, so it is removed on the same
		// schedule as audible sounds.
		audio.volume = ( Game.INSTANCE.GameData.HasSFX.Value ) ? 1.0f : 0;
		audio.Play();
	}
}
