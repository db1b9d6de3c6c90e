/*
 * Shows one of three background objects per mission skin and raises OnBackgroundChange after each
 * switch so listeners can retint. Awake stores the static instance.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
	public BackgroundChangeDelegate OnBackgroundChange;
	public GameObject m_normal;
	public GameObject m_night;
	public GameObject m_retro;
	
	// Instance
	private static BackgroundManager m_instance = null;
	public static BackgroundManager INSTANCE
	{
		get { return m_instance; }
	}
	
	private void Awake()
	{
		m_instance = this;
	}
	
	private void Start()
	{
		Reset();
	}
	
	public void OnWaveStart()
	{
		// Each object is enabled only when the current wave's skin matches it, so a skin other
		// than these three leaves all of them hidden.
		m_normal.SetActive(Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.normal);
		m_night.SetActive(Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.night);
		m_retro.SetActive(Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.retro);	
		
		if (OnBackgroundChange != null)
			OnBackgroundChange(Game.INSTANCE.GetCurrentWave().MissionSkin);	
	}

	public void Reset()
	{
		// Start calls this, so the normal background shows and listeners are told normal until
		// OnWaveStart runs.
		m_normal.SetActive(true);
		m_night.SetActive(false);
		m_retro.SetActive(false);
		
		if (OnBackgroundChange != null)
			OnBackgroundChange(eMissionSkin.normal);
	}
	
	#region Delegates
	public delegate void BackgroundChangeDelegate(eMissionSkin skin);
	#endregion
}
