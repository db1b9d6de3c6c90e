using UnityEngine;

/// <summary>
/// Survival mode picker that slides in from below the screen; Start assigns a static instance so
/// other managers can call Show on it.
/// </summary>
public class SurvivalSelectGUIManager : MonoBehaviour 
{
    #region Member Variables.

    Transform m_pivot;
    eSurvival m_currentSurvival = eSurvival.none;


    #endregion


    #region Static Variables.

    static SurvivalSelectGUIManager m_instance = null;


    #endregion


    #region Accessors/Mutators.

    public eSurvival CurrentSurvival
    {
        get { return m_currentSurvival; }
    }
    public static SurvivalSelectGUIManager INSTANCE
    {
        get { return m_instance; }
    }


    #endregion


    #region Mono Functions.

    // Called after instantiation.
    void Start() 
	{
	    // Set instance to this.
        m_instance = this;

        // Get transform.
        m_pivot = this.transform.FindChild("Pivot");

        // Add listeners to expirence buttons.
        m_pivot.FindChild("BackBtn").GetComponent<OTSpriteButton>().DelOnClick = OnBack;
        // Each mode button hides the menu, stores its mode and starts the level once the slide-out
        // has finished.
        m_pivot.FindChild("ClassicBtn").GetComponent<OTSpriteButton>().DelOnClick = OnClassic;
        m_pivot.FindChild("ExtremeBtn").GetComponent<OTSpriteButton>().DelOnClick = OnExtreme;
        m_pivot.FindChild("LightningBtn").GetComponent<OTSpriteButton>().DelOnClick = OnLightning;
        m_pivot.FindChild("SkinBtn").GetComponent<OTSpriteButton>().DelOnClick = OnSkin;

        // Hide interface.
        m_pivot.gameObject.SetActive(false);
	}


    // Called every late update.
    void LateUpdate()
    {
        // If escape is pressed and the menu is active go back.
        if (Input.GetKeyDown(KeyCode.Escape) && !OTCore.INSTANCE.GUI.IsGUILocked && m_pivot.gameObject.activeSelf)
        {
            // Escape is handled only while the pivot is active and the GUI is unlocked, so it
            // cannot trigger again during the 1.5 second lock set by Hide.
            Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.close);
            OnBack();
        }
    }


    #endregion


    #region Public Functions.

    // Shows the menu.
    public void Show()
    {
        // Show the ads.
        OTCore.INSTANCE.Ads.State = OTAds.eState.Show;

        // Activate the menu.
        m_pivot.gameObject.SetActive(true);

        // Disable alignment.
        m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;

        // Set begin position.
        m_pivot.position = m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition() + new Vector3(0, -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2, 0);

        // Tween into screen.
        iTween.MoveTo(m_pivot.gameObject, iTween.Hash("y", m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition().y, "time", 0.75f, "delay", 0.75f, "easetype", iTween.EaseType.easeOutExpo));
    }


    #endregion


    #region Private Functions.

    // Called when back is clicked.
    void OnBack()
    {
        // Set the survival to none.
        m_currentSurvival = eSurvival.none;

        // Hide the menu.
        Hide();

        // Go back to main menu.
        Invoke("LateShowMenu", 0.75f);
    }


    /// <summary>
    /// Runs 0.75 s after back, once the menu has mostly slid off, so the main menu never appears on
    /// top of it.
    /// </summary>
    void LateShowMenu()
    {
        // Hide the ads.
        OTCore.INSTANCE.Ads.State = OTAds.eState.Hide;

        // Show the menu.
        MenuGUIManager.INSTANCE.SetMainMenuVisible(true);
    }


    // Called when classic is clicked.
    void OnClassic()
    {
        // Hide the menu.
        Hide();

        // Set current survival type.
        m_currentSurvival = eSurvival.classic;

        // Wait for menu swipe then load level.
        Invoke("LateGameStart", 2f);
    }


    // Called when extreme is clicked.
    void OnExtreme()
    {
        // Hide the menu.
        Hide();

        // Set current survival type.
        m_currentSurvival = eSurvival.extreme;

        // Wait for menu swipe then load level.
        Invoke("LateGameStart", 2f);
    }


    // Called when lightning mode is clicked.
    void OnLightning()
    {
        // Hide the menu.
        Hide();

        // Set current survival type.
        m_currentSurvival = eSurvival.lightning;

        // Wait for menu swipe then load level.
        Invoke("LateGameStart", 2f);
    }


	/// <summary>
	/// Runs 2 s after a mode click, well after the 0.5 s slide-out and the 1 s deactivate;
	/// m_currentSurvival must still hold the chosen mode here.
	/// </summary>
	void LateGameStart()
    {
        // Hide the ads.
        OTCore.INSTANCE.Ads.State = OTAds.eState.Hide;

		// The trailing 0 is passed unchanged for every mode.
		Game.INSTANCE.OnSurvivalStart( m_currentSurvival, 0 );
    }


    void OnSkin()
    {
        // Hide the menu.
        Hide();

        // Show skins.
        SkinsGUIManager.INSTANCE.Show(SkinsGUIManager.eProvenance.survival_menu);
    }


    // Hides the menu.
    void Hide()
    {
        // Lock controls
        OTCore.INSTANCE.GUI.SetGUILocked(true, 1.5f);

        // Disable alignment.
        m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;

        // Tween our of screen.
        iTween.MoveAdd(m_pivot.gameObject, iTween.Hash("y", -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));

        // Deactivate the menu.
        Invoke("LateDeactivate", 1f);
    }


    // Deactivates the whole menu.
    void LateDeactivate()
    {
        // Left disabled until Show runs, so the escape check in LateUpdate stays inactive while
        // hidden.
        m_pivot.gameObject.SetActive(false);
    }

    #endregion
}
