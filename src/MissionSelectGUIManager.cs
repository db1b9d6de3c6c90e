/*
 * Drives the mission selection panel. Show slides the Pivot child up from one screen height below
 * its aligned position, and every button handler first calls Hide to slide it back down before
 * opening the next screen. The classic and premium buttons store the chosen MissionGUIManager so
 * other code can read it through CurrentMissionMenu. Back clears that choice and, after a delay,
 * hides ads and returns to the main menu. Escape acts as Back only while the panel is active and
 * the GUI is not locked.
 */
using UnityEngine;

public class MissionSelectGUIManager : MonoBehaviour
{
	private static MissionSelectGUIManager m_instance = null;
	public static MissionSelectGUIManager INSTANCE
	{
		get { return m_instance; }
	}
	
	public MissionGUIManager m_classicMission;
	public MissionGUIManager m_premiumMission;
	
	private Transform m_pivot;
	private MissionGUIManager m_currentMissionMenu;
	public MissionGUIManager CurrentMissionMenu
	{
		get { return m_currentMissionMenu; }
	}

	// Use this for initialization
	void Start () 
	{
		m_instance = this;
		
		// Start needs a child named Pivot that holds BackBtn, ClassicBtn, PremiumBtn and SkinBtn;
		// the panel stays inactive until Show is called.
		m_pivot = transform.FindChild("Pivot");

		m_pivot.FindChild("BackBtn").GetComponent<OTSpriteButton>().DelOnClick = OnBack;
		m_pivot.FindChild("ClassicBtn").GetComponent<OTSpriteButton>().DelOnClick = OnClassic;
		m_pivot.FindChild("PremiumBtn").GetComponent<OTSpriteButton>().DelOnClick = OnPremium;
		m_pivot.FindChild("SkinBtn").GetComponent<OTSpriteButton>().DelOnClick = OnSkin;
		
		m_pivot.gameObject.SetActive(false);
	}
	
	void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !OTCore.INSTANCE.GUI.IsGUILocked && m_pivot.gameObject.activeSelf)
		{
			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.close);
			OnBack();
		}
	}

	private void OnBack()
	{
		m_currentMissionMenu = null;
		Hide();
		
		// The 0.75 second wait lets the 0.5 second slide-down finish before the main menu appears.
		Invoke("LateShowMenu", 0.75f);
	}
	
	private void LateShowMenu()
	{
		OTCore.INSTANCE.Ads.State = OTAds.eState.Hide;
		MenuGUIManager.INSTANCE.SetMainMenuVisible(true);
	}

	private void OnClassic()
	{
		Hide();
		
		m_currentMissionMenu = m_classicMission;
		m_currentMissionMenu.Show();
	}

	private void OnPremium()
	{
		Hide();
		
		m_currentMissionMenu = m_premiumMission;
		m_currentMissionMenu.Show();
	}

	private void OnSkin()
	{
		Hide();
		
		SkinsGUIManager.INSTANCE.Show(SkinsGUIManager.eProvenance.mission_menu);
	}
	
	private void Hide()
	{
		// The 1.5 second lock blocks clicks and Escape while the slide-out and the 1 second
		// deactivation run.
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1.5f);

		// Screen alignment is turned off so it doesn't hold the pivot in place while iTween moves
		// it down by twice the orthographic size, which is one full screen height.
		m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
		iTween.MoveAdd(m_pivot.gameObject, iTween.Hash(
			"y", -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeInBack));
			
		Invoke("LateDeactivate", 1f);
	}
	
	private void LateDeactivate()
	{
		m_pivot.gameObject.SetActive(false);
	}
	
	public void Show()
	{
		OTCore.INSTANCE.Ads.State = OTAds.eState.Show;
		
		m_pivot.gameObject.SetActive(true);
		m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
		
		// Starts one screen height below the aligned position, then after a 0.75 second delay
		// eases up to the aligned y.
		m_pivot.position = m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition() + new Vector3(0, -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2, 0);
		iTween.MoveTo(m_pivot.gameObject, iTween.Hash(
			"y", m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition().y,
			"time", 0.75f,
			"delay", 0.75f,
			"easetype", iTween.EaseType.easeOutExpo));
	}
}
