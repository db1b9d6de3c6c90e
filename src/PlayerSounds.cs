/*
 * Builds and plays the player's sound effects. LoadSounds creates a child Sounds object and hangs
 * one AudioSource per clip under it, choosing appear, mouth, lose, disappear and meat-chomp clips
 * by skin; it must run before any play method, as Player.Awake does. Every play method returns at
 * once when sound effects were off at load time, since the setting is read only then.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
	GameObject m_rootSounds;

	/// <summary>
	/// Four plain chomp variants, one picked at random per bite.
	/// </summary>
	AudioSource[] m_arChomps = new AudioSource[4];
	AudioSource   m_chompGiant;
	/// <summary>
	/// Filled only for the cthulhu skin; other skins leave all three entries null, which ChompMeat
	/// checks before playing.
	/// </summary>
	AudioSource[] m_chompMeat = new AudioSource[3];
	AudioSource   m_asOuch;
	AudioSource   m_asOpenMouth;
	AudioSource   m_asCloseMouth;
	AudioSource   m_asAppear;
	AudioSource   m_asDissapear;
	AudioSource   m_asLoseHunger;
	AudioSource   m_asLoseMeat;

	bool m_isEnabled = true;

	const float c_openMouthVolume = 0.23f;
	const float c_closeMouthVolume = 0.75f;
	const float c_appearVolume = 0.5f;
	const float c_dissapearVolume = 0.75f;
	
	public void LoadSounds(Player.eSkin skin)
	{
		m_rootSounds = new GameObject("Sounds");
		m_rootSounds.transform.parent = transform;

		m_arChomps[0] = CreateAudioSource("chomp", "Audio/pw0");
		m_arChomps[1] = CreateAudioSource("chomp", "Audio/pw1");
		m_arChomps[2] = CreateAudioSource("chomp", "Audio/pw2");
		m_arChomps[3] = CreateAudioSource("chomp", "Audio/pw3");
		m_chompGiant = CreateAudioSource("chompgiant", "Audio/pw_giant");
		m_asOuch = CreateAudioSource("ouch", "Audio/SharkHeadBounce");

		switch (skin)
		{
			case Player.eSkin.cthulhu:
				m_asAppear = CreateAudioSource("appear", "Audio/CthuluAppear_01");
				m_asOpenMouth = CreateAudioSource("openmouth", "Audio/CthuluOpenMouth");
				m_asCloseMouth = CreateAudioSource("closemouth", "Audio/CthuluCloseMouth");
				m_asLoseHunger = CreateAudioSource("losehunger", "Audio/CthuluDeath_01");
				m_asLoseMeat = CreateAudioSource("losemeat", "Audio/CthuluDeath_01");
				m_chompMeat[0] = CreateAudioSource("chompmeat", "Audio/CthuluOuch_01");
				m_chompMeat[1] = CreateAudioSource("chompmeat", "Audio/CthuluOuch_02");
				m_chompMeat[2] = CreateAudioSource("chompmeat", "Audio/CthuluOuch_03");
				m_asDissapear = CreateAudioSource("dissapear", "Audio/CthuluDissappear");
				break;	
			default:
				m_asAppear = CreateAudioSource("appear", "Audio/SharkAppearSplash");
				m_asOpenMouth = CreateAudioSource("openmouth", "Audio/OpenMouth");
				m_asCloseMouth = CreateAudioSource("closemouth", "Audio/CloseMouth");
				m_asLoseHunger = CreateAudioSource("losehunger", "Audio/SharkDrownLose");
				m_asLoseMeat = CreateAudioSource("losemeat", "Audio/SharkDrownLoseMeat");
				m_asDissapear = CreateAudioSource("dissapear", "Audio/EndLevelWaterSplash");

				// The volume constants apply only to the default set; cthulhu sources keep the
				// AudioSource default volume.
				m_asOpenMouth.volume = c_openMouthVolume;
				m_asCloseMouth.volume = c_closeMouthVolume;
				m_asAppear.volume = c_appearVolume;
				m_asDissapear.volume = c_dissapearVolume;
				break;
		}

		m_isEnabled = Game.INSTANCE.GameData.HasSFX.Value;
	}

	public void Chomp()
	{
		if (!m_isEnabled)
		{
			return;
		}
		m_arChomps[Random.Range(0, m_arChomps.Length)].Play();
	}

	public void ChompGiant()
	{
		if (!m_isEnabled)
		{
			return;
		}
		m_chompGiant.Play();
	}

	public void ChompMeat()
	{
		if (!m_isEnabled)
		{
			return;
		}
		AudioSource sound = m_chompMeat[Random.Range(0, m_chompMeat.Length)];
		if (sound != null)
		{
			sound.Play();
		}
	}

	public void Ouch()
	{		
		if (!m_isEnabled)
		{
			return;
		}
		m_asOuch.Play();
	}

	public void OpenMouth()
	{
		if (!m_isEnabled)
		{
			return;
		}
		m_asOpenMouth.Play();
	}

	public void CloseMouth()
	{
		if (!m_isEnabled)
		{
			return;
		}
		m_asCloseMouth.Play();
	}

	public void Appear()
	{
		if (!m_isEnabled)
		{
			return;
		}
		m_asAppear.Play();
	}

	public void Dissapear()
	{
		if (!m_isEnabled)
		{
			return;
		}
		m_asDissapear.Play();
	}

	public void Lose(bool isMeat)
	{
		if (!m_isEnabled)
		{
			return;
		}
		
		if (isMeat)
		{
			m_asLoseMeat.Play();
		}
		else
		{
			m_asLoseHunger.Play();
		}
	}
	
	AudioSource CreateAudioSource(string name, string path)
	{
		GameObject soundObject = new GameObject(name);
		
		// Requires m_rootSounds, so this works only after LoadSounds has created it.
		soundObject.transform.parent = m_rootSounds.transform;
		AudioSource sound = soundObject.AddComponent<AudioSource>();
		
		sound.clip = Resources.Load<AudioClip>(path);
		
		return sound;
	}
}
