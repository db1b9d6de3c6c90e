/*
 * Runs the credits panel. Start wires the panel's buttons, writes the version label and hides the
 * panel. Show slides the panel up from one screen height below into its aligned spot. Back, from
 * the button or Escape, locks the GUI, slides the panel down and, 0.75 s later, hides it and shows
 * the settings screen. Every member works on the child named Pivot, which is found in Start, so
 * Show depends on Start having run first.
 */
using UnityEngine;

public class CreditsGUIManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start. It stays null until a Start runs, and the last instance to start replaces any
	/// earlier one.
	/// </summary>
	private static CreditsGUIManager m_instance = null;
	public static CreditsGUIManager INSTANCE
	{
		get { return m_instance; }
	}
	
	private Transform m_pivot;
	
	private void Start()
	{
		m_instance = this;
		
		m_pivot = transform.FindChild("Pivot");
		
		m_pivot.FindChild("BackButton").GetComponent<OTSpriteButton>().DelOnClick = OnBack;
		m_pivot.FindChild("BtnOT").GetComponent<OTSpriteButton>().DelOnClick = OnBtnOT;
		m_pivot.FindChild("BtnSL").GetComponent<OTSpriteButton>().DelOnClick = OnBtnSL;
		m_pivot.FindChild("BtnSS").GetComponent<OTSpriteButton>().DelOnClick = OnBtnSS;
        m_pivot.FindChild("BtnSSF").GetComponent<OTSpriteButton>().DelOnClick = OnBtnSSF;

	    m_pivot.FindChild("BtnSLC").GetComponent<OTSpriteButton>().DelOnClick = OnBtnSLC;
		
		m_pivot.FindChild("Version").GetComponent<TextMesh>().text = "v" + Constants.Version;

		// The panel starts hidden and appears only when Show is called.
		m_pivot.gameObject.SetActive(false);
	}
	
	private void LateUpdate()
	{
		// Escape counts as Back only while the panel is open and the GUI is unlocked. OnBack locks
		// the GUI, so further presses during the slide-out do nothing.
		if (Input.GetKeyDown(KeyCode.Escape) && OTCore.INSTANCE.GUI.IsGUILocked == false && m_pivot.gameObject.activeSelf == true)
		{
			Game.INSTANCE.Sounds.PlaySound (GUISounds.eGUISound.close);
		    OnBack();
		}
	}
	
	private void OnBack()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1);
		
		m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
		// Twice the orthographic size is the full visible height. For example, a size of 5 moves
		// the panel 10 units down over 0.5 s.
		iTween.MoveAdd(m_pivot.gameObject, iTween.Hash("y", -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
					  
		// The 0.75 s wait lets the 0.5 s slide finish before the panel is deactivated.
		Invoke("Hide", 0.75f);
	}
	
	private void OnBtnOT()
	{
		// Each of these handlers opens a fixed web page in the browser.
		Application.OpenURL("http://www.studio.example/");
	}
	
	private void OnBtnSL()
	{
		Application.OpenURL("http://www.studio.example/fw/member-one/");
	}
	
	private void OnBtnSS()
	{
		Application.OpenURL("http://www.studio.example/fw/member-two/");
	}
	 
	private void OnBtnSSF()
	{
		Application.OpenURL("http://www.studio.example/fw/member-three/");
	}

    private void OnBtnSLC()
	{
		Application.OpenURL("http://www.studio.example/fw/member-four/");
	}
	
	private void Hide()
	{
		m_pivot.gameObject.SetActive(false);
		// Closing credits always returns to the settings screen.
		SettingsGUIManager.INSTANCE.Show();
	}
	
	public void Show()
	{
		m_pivot.gameObject.SetActive(true);
		
		m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
		// The panel first jumps one visible height below its aligned position, so the tween below
		// raises it into view.
		m_pivot.position = m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition() + new Vector3(0, -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2, 0);
		// The 0.75 s delay equals the time OnBack waits before calling Hide.
		iTween.MoveTo(m_pivot.gameObject, iTween.Hash("y", m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition().y, "time", 0.75f, "delay", 0.75f, "easetype", iTween.EaseType.easeOutExpo));
	}
}
