/*
 * Drives the main menu. It wires six sprite buttons to handlers and fades in from black. After a
 * two-second delay it counts the app run, may show a rating prompt, then slides the title and
 * button groups into view. Four handlers lock the GUI, slide the menu out and show another
 * screen's manager, while leaderboards and achievements open over the menu. Escape on the
 * unlocked, active menu opens a quit dialog, and a positive answer sets a flag that LateUpdate
 * acts on. MessageGUIManager reads IsVisible before showing feed messages.
 */
using UnityEngine;
using UnionAssets.FLE;

public class MenuGUIManager : MonoBehaviour
{
	
	//-----------------------------------------------------------------------------------
	//  member variables
	//-----------------------------------------------------------------------------------

	private static MenuGUIManager m_instance = null;

    private Transform m_title = null;
    private Transform m_buttons = null;
	/// <summary>
	/// Set by the quit dialog callback; the quit itself happens on the next LateUpdate, which then
	/// clears the flag.
	/// </summary>
	bool m_doQuit = false;

    /// <summary>
    /// Set at the start of SetMainMenuVisible, before the slide tween has finished.
    /// </summary>
    private bool m_isVisible = false;	// has the transition moved the main menu into place (for input)
    /// <summary>
    /// Zero means no visible period is being timed; SetMainMenuVisible(false) only reports a
    /// duration when it is nonzero.
    /// </summary>
    private float m_visibleTime = 0f;	// when is the 'menu' open... for analytics

	//-----------------------------------------------------------------------------------
	//  public properties
	//-----------------------------------------------------------------------------------

    public bool IsVisible { get { return m_isVisible; } }

	public static MenuGUIManager INSTANCE
	{
		get
		{
			return m_instance;
		}
	}

	//-----------------------------------------------------------------------------------
	//  implementation
	//-----------------------------------------------------------------------------------

    void Awake()
    {
        // Awake runs before Start, so OTCore exists before Start and every handler here
        // dereferences OTCore.INSTANCE.
        if (!(OTCore.IsCreated))
        {
            OTCore.Create();
        }
    }

	// Use this for initialization
	void Start()
	{
        m_instance = this;

        m_title = transform.FindChild("Title");
        m_buttons = transform.FindChild("Buttons");

        m_buttons.FindChild("mission").GetComponent<OTSpriteButton>().DelOnClick = OnMission;
        m_buttons.FindChild("survival").GetComponent<OTSpriteButton>().DelOnClick = OnSurvival;
        m_buttons.FindChild("leaderboards").GetComponent<OTSpriteButton>().DelOnClick = OnLeaderboards;
        m_buttons.FindChild("achievements").GetComponent<OTSpriteButton>().DelOnClick = OnAchievements;
        m_buttons.FindChild("shop").GetComponent<OTSpriteButton>().DelOnClick = OnShop;
        m_buttons.FindChild("settings").GetComponent<OTSpriteButton>().DelOnClick = OnSettings;

        Game.INSTANCE.GameMusic.PlayAmbient();

        // Fades the black overlay out over one second on the foreground GUI layer while the menu
        // groups are still hidden.
        OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, 1.0f, Color.black, eSortingLayer.Foreground, 50, eLayer.GUI);

        // Title and buttons stay inactive until LateVisible, which also keeps the Escape check in
        // LateUpdate from firing during that time.
        SetMenuActive(false);
        Invoke("LateVisible", 2f);
	}

	void LateUpdate()
	{
        // Quitting happens one frame after the dialog answer; the rest of that frame's input
        // handling is skipped.
        if (m_doQuit)
        {
            Application.Quit();
            m_doQuit = false;
            return;
        }

		// The quit dialog is offered only with no GUI lock in effect and both menu groups active,
		// so Escape during transitions or on other screens does nothing here.
		if ( (!(OTCore.INSTANCE.GUI.IsGUILocked)) && (m_buttons.gameObject.activeSelf) && (m_title.gameObject.activeSelf) )
		{
		    if (Input.GetKeyDown(KeyCode.Escape))
            {
                // show dialog
                OTCore.INSTANCE.GUI.SetGUILocked(true, 0.25f);

                AndroidDialog dialog = AndroidDialog.Create("Quit?", "Are you sure you want to quit?");
                // OnDialogClose removes this listener again, so each dialog reports once.
                dialog.addEventListener(AndroidDialog.COMPLETE, OnDialogClose);
            }
		}
	}

	void OnDialogClose(CEvent e) 
	{
		AndroidDialog dialog = e.dispatcher as AndroidDialog;

		dialog.removeEventListener(AndroidDialog.COMPLETE, OnDialogClose);
        // e.data carries the chosen button as a boxed int, converted to the result enum; only
        // POSITIVE sets the quit flag, and any other answer leaves the menu as it was.
        AndroidDialogResult result = (AndroidDialogResult)((int)e.data);

	    switch (result)
        {
            case AndroidDialogResult.POSITIVE:
				m_doQuit = true;
                break;
        }
    }

    void OnRateComplete(OTRate.eRateResult result)
    {
        // Any answer except Remind records that the prompt was seen, which stops LateVisible from
        // offering it again.
        if (result != OTRate.eRateResult.Remind) 
        {
            Game.INSTANCE.GameData.SawRate.Value = true;
        }
    }

    void LateVisible()
    {
        // Counts once per LateVisible, which runs once per Start. Example: with a rateRunCount of
        // 5 the prompt appears on runs 5, 10, 15 and so on until SawRate is true.
        Game.INSTANCE.GameData.NbAppRun.Value++;

        if ((Game.INSTANCE.GameData.NbAppRun.Value % Constants.rateRunCount == 0) && (!(Game.INSTANCE.GameData.SawRate.Value)))
        {
            OTCore.INSTANCE.Rate.Rate(Constants.rateTitle, Constants.rateMessage, Constants.rateUrl, OnRateComplete);
        }

        // When a mission is forced, the main menu stays hidden and the one-button screen is shown
        // instead.
        if(Constants.ForcedMission == eMission.none)
        {
            SetMainMenuVisible(true);
        }else
        {
            OneButtonGUIManager.INSTANCE.Show();
        }
    }

    /// <summary>
    /// Invoked one second after the slide-out starts, after its 0.5s tween has ended, so the groups
    /// deactivate off screen.
    /// </summary>
    void LateDeactivate()
    {
        SetMenuActive(false);
    }

    void OnSurvival()
    {
        // The 1.5s lock spans the slide-out and the next screen's entry; OnMission, OnShop and
        // OnSettings follow the same pattern.
        OTCore.INSTANCE.GUI.SetGUILocked(true, 1.5f);
        SetMainMenuVisible(false);
        SurvivalSelectGUIManager.INSTANCE.Show();

        OTCore.INSTANCE.Analytics.SendEvent("Main Menu", "Button Click", "Survival");
    }

    void OnMission()
    {
        OTCore.INSTANCE.GUI.SetGUILocked(true, 1.5f);
        SetMainMenuVisible(false);
        MissionSelectGUIManager.INSTANCE.Show();

        OTCore.INSTANCE.Analytics.SendEvent("Main Menu", "Button Click", "Mission");
    }

    void OnLeaderboards()
    {
        // Leaderboards and achievements open without hiding the menu or locking the GUI.
        OTCore.INSTANCE.Leaderboard.Show();

        OTCore.INSTANCE.Analytics.SendEvent("Main Menu", "Button Click", "Leaderboards");
    }

    void OnAchievements()
    {
        OTCore.INSTANCE.Achievement.Show();

        OTCore.INSTANCE.Analytics.SendEvent("Main Menu", "Button Click", "Achievements");
    }

    void OnShop()
    {
        OTCore.INSTANCE.GUI.SetGUILocked(true, 1.5f);
        SetMainMenuVisible(false);
        ShopGUIManager.INSTANCE.Show();

        OTCore.INSTANCE.Analytics.SendEvent("Main Menu", "Button Click", "Shop");
    }

    void OnSettings()
    {
        OTCore.INSTANCE.GUI.SetGUILocked(true, 1.5f);
        SetMainMenuVisible(false);
        SettingsGUIManager.INSTANCE.Show();

        OTCore.INSTANCE.Analytics.SendEvent("Main Menu", "Button Click", "Settings");
    }

    void SetMenuActive(bool isActive)
    {
        m_title.gameObject.SetActive(isActive);
        m_buttons.gameObject.SetActive(isActive);
    }

    private bool HasNewMessage()
    {
        return false;
    }

    public void SetMainMenuVisible(bool isVisible)
    {
        // Set immediately, before any tween, so IsVisible is already true while the menu is still
        // sliding in.
        m_isVisible = isVisible;

        if(isVisible)
        {
            Game.INSTANCE.GameMusic.PlayAmbient();
            // Start of the visible period, which is reported as Visible Time when the menu is
            // hidden again.
            m_visibleTime = OTCore.INSTANCE.Time.ApplicationTime;
            
            // Resets the game camera to full-screen zoom, idle translation and no spiral before
            // the menu appears.
            OTCameras.INSTANCE.GameCamera.FinalZoom = OTCameras.INSTANCE.GameCamera.FullScreen;
            OTCameras.INSTANCE.GameCamera.SetTranslateState(OTGameCamera.eTranslateState.Idle);
			OTCameras.INSTANCE.GameCamera.SetSpiralActive(false);

            SetMenuActive(true);

            // With alignment switched off, each group is placed a full view height (twice the
            // orthographic size) past its aligned position, title above and buttons below, then
            // tweened back to the aligned y over 0.75s.
            m_title.GetComponent<OTGUIScreenAlign>().IsActive = false;
            m_buttons.GetComponent<OTGUIScreenAlign>().IsActive = false;
            m_title.position = m_title.GetComponent<OTGUIScreenAlign>().GetFinalPosition() + new Vector3(0f, OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2f, 0f);
            m_buttons.position = m_buttons.GetComponent<OTGUIScreenAlign>().GetFinalPosition() + new Vector3(0f, -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2f, 0f);
            iTween.MoveTo(m_title.gameObject, iTween.Hash("y", m_title.GetComponent<OTGUIScreenAlign>().GetFinalPosition().y, "time", 0.75f, "easetype", iTween.EaseType.easeOutExpo));
            iTween.MoveTo(m_buttons.gameObject, iTween.Hash("y", m_buttons.GetComponent<OTGUIScreenAlign>().GetFinalPosition().y, "time", 0.75f, "easetype", iTween.EaseType.easeOutExpo));
        }else
        {
            // Example: shown at 12.0s and hidden at 412.4s gives 400, which is clamped to 300 and
            // sent as "300"; a 3.6s visit sends "4".
            if(m_visibleTime != 0f)
            {
                OTCore.INSTANCE.Analytics.SendEvent("Main Menu", "Visible Time", Mathf.Clamp( Mathf.RoundToInt( OTCore.INSTANCE.Time.ApplicationTime - m_visibleTime), 0,300).ToString());
            }
            m_visibleTime = 0f;
            m_title.GetComponent<OTGUIScreenAlign>().IsActive = false;
            iTween.MoveAdd(m_title.gameObject, iTween.Hash("y", OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
            m_buttons.GetComponent<OTGUIScreenAlign>().IsActive = false;
            iTween.MoveAdd(m_buttons.gameObject, iTween.Hash("y", -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
            // LateDeactivate runs after the 0.5s slide-out, leaving the groups inactive until the
            // next SetMainMenuVisible(true).
            Invoke("LateDeactivate",1f);
        }
    }

    
}
