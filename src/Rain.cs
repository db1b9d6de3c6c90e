/*
 * Drives the weather layer. The State setter picks emission rates for the rain, splash and
 * water-splash particles, starts or stops the child particle systems, fades the extreme-rain
 * sprites and plays a looping rain sound only in the extreme and lightning states. In heavy,
 * extreme and lightning, Update counts down a random timer that calls Lightning, which flashes the
 * overlay, plays thunder and shows a sprite that Update then fades out.
 */
using System;
using UnityEngine;

public class Rain : MonoBehaviour
{
	public enum eState
	{
		none = 0,
		light,
		heavy,
		extreme,
		lightning,
		
		qty,
	};

	#region Constants
	private const float c_rainVolume = 0.25f;
	
	private const float c_lightningAvgTime = 5;
	private const float c_lightningDeltaTime = 2;
	private const float c_lightningEffectTime = 0.5f;
	#endregion
	
	#region Class members
	private eState m_state;
	private Transform m_rain;
	private Transform m_splash;
	private Transform m_waterSplash;
	private ParticleSystem m_windSplash;
	private SpriteRenderer m_lightning;
	private Transform m_extremeRain;
	private AudioSource m_rainAudio;
	private float m_lightningTimer;
	#endregion
	
	#region Member properties
	public eState State
	{
		set
		{
			m_state = value;
			switch (m_state)
			{
			case eState.none:
				SetEmissionRate(0, 0, 0);
				SetActive(false);
				SetExtremeRainActive(false);
				break;
				
			case eState.light:
				SetEmissionRate(10, 5, 20);
				SetActive(true);
				SetExtremeRainActive(false);
				break;
				
			case eState.heavy:
				Lightning();
				SetEmissionRate(50, 10, 40);
				SetActive(true);
				SetExtremeRainActive(false);
				break;
				
			case eState.extreme:
				Lightning();
				// Normal rain emission is zero here; the extreme-rain sprites enabled below
				// replace it.
				SetEmissionRate(0, 10, 40);
				SetActive(true);
				SetExtremeRainActive(true);
				break;
				
			// Same setup as extreme; it differs only in Lightning, which quarters the strike
			// interval instead of halving it.
			case eState.lightning:
				Lightning();
				SetEmissionRate(0, 10, 40);
				SetActive(true);
				SetExtremeRainActive(true);
				break;
				
			default:
				break;
			}
			
			// SFX
			if (m_state == eState.extreme || m_state == eState.lightning)
			{
				// The loop starts only when the SFX setting is on, and is not restarted if it is
				// already playing.
				if (!m_rainAudio.isPlaying && Game.INSTANCE.GameData.HasSFX.Value)
					m_rainAudio.Play();
			}
			else
			{
				if (m_rainAudio.isPlaying)
					m_rainAudio.Stop();
			}
		}
	}
	#endregion

	Color c_lightningColor = new Color(1, 1, 1, 0.3f);

	#region Built-in methods
	private void Start()
	{
		OTCameras.OnCameraUpdate += UpdateShape;
		
		m_rain = transform.FindChild("Rain");
		m_splash = transform.FindChild("Splash");
		m_waterSplash = transform.FindChild("WaterSplash");
		m_lightning = transform.FindChild("Lightning").GetComponent<SpriteRenderer>();
		
		m_extremeRain = transform.FindChild("ExtremeRain");
		for (int i = 0; i < m_extremeRain.childCount; i++)
			m_extremeRain.GetChild(i).gameObject.SetActive(false);
		m_lightning.gameObject.SetActive(false);
		
		// SFX
		m_rainAudio = gameObject.AddComponent<AudioSource>();
		m_rainAudio.clip = (AudioClip)Resources.Load("Audio/rain");
		m_rainAudio.loop = true;
		m_rainAudio.playOnAwake = false;
		m_rainAudio.volume = c_rainVolume;
		
		// Wind splash
		m_windSplash = transform.FindChild("WindSplash").GetComponent<ParticleSystem>();
		
		// Runs last, after the children and the audio source exist, because the setter uses them.
		State = eState.none;
	}
	
	private void Update()
	{
		// Lightning
		if (m_state == eState.heavy || m_state == eState.extreme || m_state == eState.lightning)
		{
			m_lightningTimer -= OTCore.INSTANCE.Time.DeltaTime;
			if (m_lightningTimer <= 0)
				Lightning();
		}
		
		if (m_lightning.gameObject.activeSelf)
		{
			// Alpha drops by DeltaTime / 0.5 each frame, so a flash at alpha 1 fades to 0 in half
			// a second, and then the sprite is hidden.
			float t = Mathf.Clamp01(m_lightning.color.a - OTCore.INSTANCE.Time.DeltaTime / c_lightningEffectTime);
			m_lightning.color = new Color(1, 1, 1, t);
			
			if (t == 0)
				m_lightning.gameObject.SetActive(false);
		}
	}
	
	private void OnDestroy()
	{
		OTCameras.OnCameraUpdate -= UpdateShape;
	}
	#endregion
	
	#region Public methods
	
	public void DoWind()
	{
	}
	
	public void DoWindSplash(Vector3 pos)
	{
		// The splash is black only on a night skin while the player is playing; otherwise it is
		// white.
		if (Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.night && Game.INSTANCE.Player.IsPlaying)
		{
			m_windSplash.startColor = Color.black;
		}
		else
		{
			m_windSplash.startColor = Color.white;
		}
		
		m_windSplash.gameObject.transform.position = pos;
		m_windSplash.Play();
	}
	#endregion
	
	#region Helper methods
	private void SetActive(bool isActive)
	{
		if (isActive)
		{
			UpdateShape();
			// The rain shape is resized first, and only stopped systems are started, so running
			// ones are not restarted.
			foreach (ParticleSystem ps in transform.GetComponentsInChildren<ParticleSystem>())
				if (!ps.isPlaying)
					ps.Play();
		}
		else
		{
			foreach (ParticleSystem ps in transform.GetComponentsInChildren<ParticleSystem>())
				ps.Stop();
		}
	}
	
	private void UpdateShape()
	{
		// Widens the rain by the camera aspect but never below 1. For example, aspect 1.78 gives x
		// scale 1.78, while a portrait aspect of 0.56 keeps 1.
		if (m_rain != null && m_rain.GetComponentsInChildren<ParticleSystem>() != null)
			foreach (ParticleSystem ps in m_rain.GetComponentsInChildren<ParticleSystem>())
				ps.transform.localScale = new Vector3(Mathf.Max(1f, Camera.main.aspect), 1.0f, 1.0f);
	}
	
	private void SetEmissionRate(float rainRate, float splashRate, float waterSplashRate)
	{
		foreach (ParticleSystem ps in m_rain.GetComponentsInChildren<ParticleSystem>())
			ps.emissionRate = rainRate;
		foreach (ParticleSystem ps in m_splash.GetComponentsInChildren<ParticleSystem>())
			ps.emissionRate = splashRate;
		
		// The rows get a third, one and two times the rate, so light rain (20) gives about 6.7, 20
		// and 40.
		m_waterSplash.FindChild("RainSplashRow_top").GetComponent<ParticleSystem>().emissionRate = waterSplashRate / 3;
		m_waterSplash.FindChild("RainSplashRow_mid").GetComponent<ParticleSystem>().emissionRate = waterSplashRate;
		m_waterSplash.FindChild("RainSplashRow_bottom").GetComponent<ParticleSystem>().emissionRate = waterSplashRate * 2;
	}
	
	private void Lightning()
	{
		Game.INSTANCE.Sounds.PlaySound( GUISounds.eGUISound.thunder );
		// The overlay flash is skipped while a Rainbow effect runs, but thunder and the sprite
		// still happen.
		if (OTCore.INSTANCE.Overlay.CurrentEffect != OTOverlay.eEffect.Rainbow)
		   OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeStobeInFadeOut, c_lightningEffectTime, c_lightningColor, eSortingLayer.Player, 100, eLayer.Game);
		
		// The next strike comes in 5 ± 2 s, which is 3 to 7 s. Extreme halves this to 1.5 to 3.5 s
		// and lightning quarters it to 0.75 to 1.75 s.
		m_lightningTimer = c_lightningAvgTime + UnityEngine.Random.Range(-c_lightningDeltaTime, c_lightningDeltaTime);
		if (m_state == eState.extreme)
			m_lightningTimer /= 2;
		else if (m_state == eState.lightning)
			m_lightningTimer /= 4;
		m_lightning.gameObject.SetActive(true);
		m_lightning.color = new Color(1, 1, 1, 1);
		// The flash sprite appears at full alpha at a random x between -1 and 1, keeping its y and
		// z.
		m_lightning.transform.position = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), m_lightning.transform.position.y, m_lightning.transform.position.z);
	}
	
	private void SetExtremeRainActive(bool isActive)
	{
		for (int i = 0; i < m_extremeRain.childCount; i++)
		{
			// Activating shows every child and starts its fade-in. Deactivating fades out only
			// visible children, and the fade itself hides them at the end.
			if (isActive)
			{
				m_extremeRain.GetChild(i).gameObject.SetActive(true);
				m_extremeRain.GetChild(i).GetComponent<OTSpriteFade>().State = OTSpriteFade.eState.fadein;
			}
			else
				if (m_extremeRain.GetChild(i).gameObject.activeSelf)
					m_extremeRain.GetChild(i).GetComponent<OTSpriteFade>().State = OTSpriteFade.eState.fadeout;
		}
	}
	#endregion
}
