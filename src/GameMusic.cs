/*
 * Plays the game's music track and a looping ambient sound on two AudioSources created as children
 * in Start, which must run before any public method touches them. Play, StopMusic, PlayAmbient and
 * StopAmbient mostly set clips and state; Update then carries out pitch glides and volume fades
 * each frame. Target volumes come from the saved music setting through Game.INSTANCE, and Play
 * takes loop mode and pitch from the current wave, so it needs a game with a current wave.
 */
using UnityEngine;
 
public class GameMusic : MonoBehaviour
{
	private const float c_fadeoutTime			= 1f;
	private const float c_fadeinAmbientTime		= 6f;
	private const float c_musicVolume			= 0.5f;
	private const float c_ambientVolume			= 0.3f;
	private const string c_ambientName			= "Music/Sea and Seagulls";

	public enum eMusic
	{
		/// <summary>
		/// none is a marker outside c_arSongNames; every other value indexes that array in order,
		/// from cocoisland at 0 to retro at 6.
		/// </summary>
		none		= -1,
		cocoisland	= 0,
		tortillabay,
		veggiebandido,
		banarama,
		banaramareverse,
		tortillabayreverse,
		retro
	}

	public enum eMusicType
	{
		looping		= 0,
		once,
	}

	private enum eState
	{
		none		= 0,
		fadeout,
	}

	private enum eAmbientState
	{
		none		= 0,
		fadeinambient,
		fadeoutambient
	}


	private static string[] c_arSongNames = {"Music/Coco Island", "Music/Tortilla Bay",
		"Music/Veggie Bandido", "Music/Banarama", "Music/Banarama Reverse", "Music/Tortilla Bay Reverse", "Music/Retro"};

	// Variables
	private AudioSource m_music;
	private AudioSource m_ambient;

	private eState m_state	= eState.none;
	private eAmbientState m_ambientState	= eAmbientState.none;
 
	private float m_pitchVel	= 0f;

	private eMusic m_musicPlaying	= eMusic.none;

	private float m_pitchTarget = 1f;
 
	void Start()
	{
		GameObject go = new GameObject("Music");
		go.transform.parent = transform;
		m_music = go.AddComponent<AudioSource>();

		GameObject go2 = new GameObject("Ambient");
		go2.transform.parent = transform;
		m_ambient = go2.AddComponent<AudioSource>();

		m_ambient.clip = Resources.Load<AudioClip>(c_ambientName);
		m_ambient.loop = true;
		m_ambient.volume = GetAmbientVolume();
	}
 
	void Update()
	{		
		switch(m_state)
		{
		case eState.none:
			// We wait for the music to change.
			if(m_music.isPlaying && m_pitchTarget != m_music.pitch)
			{
				// SmoothDamp only approaches the target, so the pitch snaps once within 0.001,
				// which lets the inequality check above end the glide.
				if(Mathf.Abs(m_music.pitch - m_pitchTarget) < 0.001f)
				{
					m_music.pitch = m_pitchTarget;
				}
				else
				{
					m_music.pitch = Mathf.SmoothDamp(m_music.pitch, m_pitchTarget, ref m_pitchVel, c_fadeoutTime);
				}
			}
			break;
		case eState.fadeout:
			// If we're fading out, wait for the volume to be 0 before playing the music.
			m_music.volume -= (OTCore.INSTANCE.Time.DeltaTime * GetMusicVolume()) / c_fadeoutTime;
			m_music.volume = Mathf.Clamp01(m_music.volume);
			if(m_music.volume == 0)
			{
				if(m_music.isPlaying)
				{
					m_music.Stop();
				}
				
				m_state = eState.none;
			}
			break;
		}

		switch(m_ambientState)
		{
		case eAmbientState.fadeoutambient:
			// If we're fading out, wait for the volume to be 0 before playing the music.
			m_ambient.volume -= (OTCore.INSTANCE.Time.DeltaTime * GetAmbientVolume()) / c_fadeoutTime;
			m_ambient.volume = Mathf.Clamp01(m_ambient.volume);
			if(m_ambient.volume == 0)
			{
				if(m_ambient.isPlaying)
				{
					m_ambient.Stop();
				}
				
				m_ambientState = eAmbientState.none;
			}
			break;
		case eAmbientState.fadeinambient:
			m_ambient.volume += (OTCore.INSTANCE.Time.DeltaTime * GetAmbientVolume()) / c_fadeinAmbientTime;
			// Clamping to the target makes the equality check below reachable; 0.3 rises at 0.05
			// per second and takes about 6 seconds. With music off the target is 0, so the fade
			// ends at once.
			m_ambient.volume = Mathf.Clamp(m_ambient.volume, 0f, GetAmbientVolume());
			if(m_ambient.volume == GetAmbientVolume())
			{
				m_ambientState = eAmbientState.none;
			}
			break;
		}
	}

	public void UpdateVolumes()
	{
		if(m_music.isPlaying)
		{
			m_music.volume = GetMusicVolume();
		}
		if(m_ambient.isPlaying)
		{
			m_ambient.volume = GetAmbientVolume();
		}
	}

	public void Play(eMusic music)
	{
		// We do nothing if the sound is already playing.
		if((m_music.isPlaying && music == m_musicPlaying) || (music == eMusic.none))
		{
			// The early return still refreshes the pitch target, so a new wave on the same track
			// glides to its pitch; none leaves whatever is playing untouched.
			if(m_pitchTarget != Game.INSTANCE.GetCurrentWave().MusicPitch)
			{
				m_pitchTarget = Game.INSTANCE.GetCurrentWave().MusicPitch;
			}
			return;
		}
 
		// Sets the track; a fade-out still running would stop it.
		m_state			= eState.none;
		m_musicPlaying	= music;
		m_music.clip	= Resources.Load<AudioClip>(c_arSongNames[(int)m_musicPlaying]);
		m_music.loop	= Game.INSTANCE.GetCurrentWave().MusicType == GameMusic.eMusicType.looping ? true : false;

		// Set the volume before playing the music
		m_music.volume = GetMusicVolume();

		// Set the pitch
		m_music.pitch = m_pitchTarget = Game.INSTANCE.GetCurrentWave().MusicPitch;

		m_music.Play();
	}

	public void SetVolume(float volume)
	{
		if(m_music.isPlaying)
		{
			// volume is a factor on the base level, so 0.5 with music on gives 0.25; a source that
			// is not playing keeps its old volume.
			m_music.volume = GetMusicVolume() * volume;
		}
	}

	public void StopMusic()
	{
		m_state			= eState.fadeout;
		// Clearing the track lets a later Play of the same song restart it instead of taking the
		// early return.
		m_musicPlaying	= eMusic.none;
	}

	public void PlayAmbient()
	{
		if(m_ambient.isPlaying)
		{
			// Still fading out: fade back in from where it is.
			if(m_ambientState == eAmbientState.fadeoutambient)
			{
				m_ambientState = eAmbientState.fadeinambient;
			}
			return;
		}

		m_ambient.volume	= 0f;
		m_ambient.loop		= true;
		m_ambient.Play();
 
		m_ambientState = eAmbientState.fadeinambient;
	}

	public void StopAmbient()
	{
		if(m_ambient.isPlaying)
		{
			m_ambientState = eAmbientState.fadeoutambient;
		}
	}

	private float GetMusicVolume()
	{
		if(Game.INSTANCE.GameData.HasMusic.Value)
		{
			return c_musicVolume;
		}
		else
		{
			return 0f;
		}
	}

	private float GetAmbientVolume()
	{
		if(Game.INSTANCE.GameData.HasMusic.Value)
		{
			return c_ambientVolume;
		}
		else
		{
			return 0f;
		}
	}
}
