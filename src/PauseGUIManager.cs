/*
 * Runs the in-game pause popup. Show freezes OTCore time, halves the music volume, pauses any
 * recording and shows ads; Deactivate undoes each of these after the close animation. Show also
 * takes the delegate that the home button calls before closing, while the back button and Escape
 * only close the popup. m_keepAds decides whether Deactivate hides the ads: Home keeps them shown,
 * and a plain close hides them.
 */
using UnityEngine;

public class PauseGUIManager : MonoBehaviour
{
	public delegate void StateDelegate();
	
	private static PauseGUIManager m_instance = null;
	public static PauseGUIManager INSTANCE
	{
		get { return m_instance; }
	}
	
	private StateDelegate m_homeDelegate;
	
	private bool m_isShowing;
	public bool IsShowing
	{
		get { return m_isShowing; }
	}
	
	/// <summary>
	/// Reset to false on each Show; only Home sets it to true.
	/// </summary>
	private bool m_keepAds;
	
	private Transform m_results;

	void Awake ()
	{
		m_instance = this;

		m_results = transform.FindChild("Results");
		m_results.FindChild("back").GetComponent<OTSpriteButton>().DelOnClick = Hide;
		m_results.FindChild("home").GetComponent<OTSpriteButton>().DelOnClick = Home;
		
		m_results.gameObject.SetActive(false);
	}
	
	void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !OTCore.INSTANCE.GUI.IsGUILocked && m_isShowing)
		{
			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.close);
			Hide();
		}
	}
	
	public void Show(StateDelegate homeDelegate)
	{
		// A second Show while the popup is open is ignored, so the first caller's home delegate is
		// kept.
		if(m_isShowing)
			return;
		m_isShowing = true;
		
		OTCore.INSTANCE.Ads.State = OTAds.eState.Show;
		m_keepAds = false;

		m_homeDelegate = homeDelegate;
		
		// Recording is paused only when GameData reports one, the same check Deactivate makes
		// before resuming it.
		if(Game.INSTANCE.GameData.HasRecording.Value)
			OTCore.INSTANCE.Recorder.PauseRecording();
		
		OTCore.INSTANCE.Time.State = OTTime.eState.paused;
		Game.INSTANCE.GameMusic.SetVolume(0.5f);
		
		Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.pausegame);
		
		OTCore.INSTANCE.GUI.SetGUILocked(true, 0.5f);
		
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", 1f, "y", 1f, "z", 1f,
			"time", 0.25f, 
			"easetype", iTween.EaseType.spring)
			);
		
		m_results.gameObject.SetActive(true);
	}
	
	private void Hide()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 0.5f);
		
		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", 0f, "y", 0f,
			"time", 0.25f,
			"easetype", iTween.EaseType.easeInBack));
		Invoke("Deactivate", 0.25f);
	}
	
	private void Home()
	{
		if(m_homeDelegate != null)
		{
			m_homeDelegate();
		}
		
		// Set after the delegate runs and before Hide, so Deactivate sees it 0.25 seconds later.
		m_keepAds = true;
		Hide();
	}
	
	private void Deactivate()
	{
		if(!m_keepAds)
			OTCore.INSTANCE.Ads.State = OTAds.eState.Hide;
		
		m_isShowing = false;
		
		m_results.gameObject.SetActive(false);
		
		if(Game.INSTANCE.GameData.HasRecording.Value)
			OTCore.INSTANCE.Recorder.ResumeRecording();
		
		OTCore.INSTANCE.Time.State = OTTime.eState.normal;
		Game.INSTANCE.GameMusic.SetVolume(1f);
		
		OTCore.INSTANCE.GUI.SetGUILocked(false, 0);
	}
}
