/*
 * Tints a particle system's start colour to match the mission skin. The night skin uses
 * m_nightColor and every other skin uses m_normalColor. It subscribes to background changes in
 * Awake and applies the current wave's skin once in Start.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class BackgroundDependantColour : MonoBehaviour
{
	public ParticleSystem m_particles;
	public Color m_normalColor = Color.white;
	public Color m_nightColor = Color.black;
	
	private void Awake()
	{
		if (Game.INSTANCE != null && Game.INSTANCE.Background != null)
		{
			Game.INSTANCE.Background.OnBackgroundChange += OnBackgroundChange;
		}
	}
	
	private void Start()
	{
		// Applies the current wave's skin even if no change event arrives.
		OnBackgroundChange(Game.INSTANCE.GetCurrentWave().MissionSkin);
	}
	
	private void OnDestroy()
	{
		if (!OTCore.IsAppQuitting && Game.INSTANCE.Background != null)
		{
			Game.INSTANCE.Background.OnBackgroundChange -= OnBackgroundChange;
		}
	}
	
	private void OnBackgroundChange(eMissionSkin skin)
	{
		switch (skin)
		{
		case eMissionSkin.night:
			m_particles.startColor = m_nightColor;
			break;	
		default:
			m_particles.startColor = m_normalColor;
			break;
		}
	}
}
