using System;
using UnityEngine;

/// <summary>
/// This component holds all the 2D sounds that can be played from GUI
/// </summary>
public class GUISounds : MonoBehaviour
{
/// <summary>
/// Shortest gap in seconds between two points sounds; a call inside this window after the last one
/// is dropped.
/// </summary>
private const float c_minPointsAudioDelta = 0.05f;
private const string c_shineSoundPath = "Audio/ShineLoop";
private const float c_shineVolume = 0.5f;

	//General sound enum
	public enum eGUISound { none = -1, click, close, startgame, levelcomplete, winbronzecup, winsilvercup, wingoldcup, winsharkcup, treasureminiflash, treasuretransformswoosh, thunder, pausegame, qty}

	//Sounds files paths
	private static string[] c_arSoundPaths = { 	
		"Audio/MenuSelectGeneral",			// click
		"Audio/MenuCloseGeneral",			// close
		"Audio/StartGame",					// startgame
		"Audio/LevelCompleteWin",			// levelcomplete
		"Audio/WinBronzeCup",				// winbronzecup
		"Audio/WinSilverCup",				// winsilvercup
		"Audio/WinGoldCup",				// wingoldcup
		"Audio/SharkTrophyAppear",			// winsharkcup
		"Audio/TreasureMiniFlash",			// treasureminiflash
		"Audio/TreasureTransformSwoosh",	// treasuretransformswoosh
		"Audio/Thunder Intense",			// thunder
		"Audio/PauseGame"					// pausegame
	};

	//Reference to this sound container GameObject
	private GameObject m_rootSounds;

	//List of sounds
	private AudioSource[] m_arAudio = new AudioSource[(int)eGUISound.qty];
	/// <summary>
	/// Pool of ten sources for the points sound, so quick scores can overlap instead of cutting
	/// each other off.
	/// </summary>
	private AudioSource[] m_arPointsAudio = new AudioSource[10];

	//FLAG for sound volume state
	private bool m_isEnabled = true;
	private float m_lastPointsTime;
	
	//Shine audio
	private AudioSource m_shineAudio;
	
	/// <summary>
	/// Fills sounds AudioSource array and set childs to sound container GameObject.
	/// </summary>
	private void Start() 
	{
		//Create a container for all sounds
		m_rootSounds = new GameObject("Sounds");
		m_rootSounds.transform.parent = transform;

		//This is a "cool" thing, it allows fast creation of GameObject with several components whose name we don't know at design time
		for(int i = 0; i < (int)eGUISound.qty; i++)
		{
			// The enum value's position picks both the object name and the path, so c_arSoundPaths
			// must stay in the same order as eGUISound up to qty.
			m_arAudio[i] = CreateAudioSource( ((eGUISound)i).ToString(), c_arSoundPaths[i]);
		}

		for(int i = 0; i < m_arPointsAudio.Length; i++)
		{
			m_arPointsAudio[i] = CreateAudioSource( "points"+i, "Audio/FruitCounterScore");
		}

		m_shineAudio = CreateAudioSource( "shineloop", c_shineSoundPath);
		// Read here as well as in UpdateEnabled, so the starting state matches the saved setting
		// before any toggle.
		m_isEnabled = Game.INSTANCE.GameData.HasSFX.Value;
	}

	/// <summary>
	/// Enables/Disables sounds based on game property HasSFX.
	/// </summary>
	public void UpdateEnabled()
	{
		m_isEnabled = Game.INSTANCE.GameData.HasSFX.Value;
	}
	
	/// <summary>
	/// Plays any sound.
	/// </summary>
	public void PlaySound( eGUISound sound)
	{
		// none is -1 and would index outside m_arAudio, so it is filtered out before the lookup.
		if (!m_isEnabled || sound == eGUISound.none)
		{
			return;	
		}
		
		m_arAudio[(int)sound].Play();
	}

	public void PlayPoints()
	{
		// Checked before the pool scan, so a burst of calls inside 0.05 s plays only once.
		if (OTCore.INSTANCE.Time.ApplicationTime < m_lastPointsTime + c_minPointsAudioDelta || !m_isEnabled)
		{
			return;
		}

		for(int i = 0; i < m_arPointsAudio.Length; i++)
		{
			if (m_arPointsAudio[i].isPlaying == false)
			{
				// The time is stamped only when a free source is found; if all ten are busy the
				// call is silent and the window is not renewed.
				m_lastPointsTime = OTCore.INSTANCE.Time.ApplicationTime;
				// A pitch spread of 0.9 to 1.1 keeps repeated points sounds from sounding
				// identical.
				m_arPointsAudio[i].pitch = UnityEngine.Random.Range(0.9f, 1.1f);
				m_arPointsAudio[i].Play();
				return;
			}
		}
	}

	public void PlayShine()
	{
		if (!m_isEnabled)
		{
			return;
		}

		m_shineAudio.loop = true;
		m_shineAudio.volume = c_shineVolume;
		m_shineAudio.Play();
	}
	
	/// <summary>
	/// Not gated by m_isEnabled, so a loop started before sound was turned off can still be
	/// stopped.
	/// </summary>
	public void StopShine()
	{
		m_shineAudio.Stop();
	}

	/// <summary>
	/// Creates a tipical audio source with a name and a path.
	/// </summary>
	/// <returns>The audio source.</returns>
	/// <param name="name">Audio source name</param>
	/// <param name="path">Audio source path</param>
	private AudioSource CreateAudioSource(string name, string path)
	{
		GameObject go = new GameObject(name);
		// Needs m_rootSounds to exist, so Start must create the container before any source.
		go.transform.parent = m_rootSounds.transform;
		AudioSource audio = go.AddComponent<AudioSource>();
		audio.clip = Resources.Load<AudioClip>(path);
		return audio;
	}
}
