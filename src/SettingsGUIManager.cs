/*
 * Drives the settings panel, whose controls all sit under a child named "Pivot". Start finds the
 * controls by child name, wires their click delegates and hides the panel. Show then reloads every
 * checkbox from saved game data and slides the panel up from below the GUI camera's view. Checkbox
 * callbacks write straight into game data or the analytics service. Exits go through Hide, which
 * locks the GUI and slides the panel down, and then a delayed Invoke deactivates the panel, saves
 * and opens the next screen. While the panel is open and unlocked, Update watches held-key
 * combinations that run debug actions through ProcessCheat, and the connect event keeps the two
 * platform buttons in step with the player's connection.
 */
using UnityEngine;

// ---------------------------------------------------------------- //
// SettingsGUIManager                                               //
// ---------------------------------------------------------------- //

public class SettingsGUIManager : MonoBehaviour
{
  /// <summary>
  /// Root of every control. Its active flag is how Update, LateUpdate and UpdateButtons' callers
  /// tell whether the panel is showing.
  /// </summary>
  private Transform				m_pivot				= null;
  private OTSpriteCheckbox		m_music				= null;
  private OTSpriteCheckbox		m_sfx				= null;
  private OTSpriteCheckbox		m_recording			= null;
  private OTSpriteCheckbox		m_analytics			= null;
  private OTSpriteButton		m_gcBtn				= null;
  private OTSpriteButton		m_gpBtn				= null;
  /// <summary>
  /// Multi-touch setting captured in Show before it is forced on, so that Hide can put it back.
  /// </summary>
  private bool					m_oldMultiTouch		= false;

  /// <summary>
  /// Set in Awake, so it is in place before any Start runs for objects loaded with it. A second
  /// instance would overwrite it.
  /// </summary>
  private static SettingsGUIManager m_instance			= null;
  public static SettingsGUIManager INSTANCE				{ get { return m_instance; } }

	// ---------------------------------------------------------------- //
	// Awake()															//
	// ---------------------------------------------------------------- //

	private void Awake()
	{
		// Set our instance
		//
		m_instance = this;
		
    // Register multiplayer events
    //
    OTCore.INSTANCE.Engine.OnPlayerConnect += OnPlayerConnect;
	}

	// ---------------------------------------------------------------- //
	// Start()															//
	// ---------------------------------------------------------------- //

  private void Start()
  {
    // FindChild returns null for a missing child, so each lookup chain below throws if the
    // hierarchy lacks the named object.
    m_pivot = transform.FindChild("Pivot");

    // Kept in fields for UpdateButtons. They stay null until Start runs, but the connect event is
    // subscribed in Awake and can arrive earlier, which is why UpdateButtons checks for null.
    m_gcBtn = m_pivot.FindChild("GameCenterBtn").GetComponent<OTSpriteButton>();
    m_gpBtn = m_pivot.FindChild("GooglePlayBtn").GetComponent<OTSpriteButton>();

    m_pivot.FindChild("BackButton").GetComponent<OTSpriteButton>().DelOnClick = OnBack;
    m_pivot.FindChild("CreditsButton").GetComponent<OTSpriteButton>().DelOnClick = OnCredits;

    m_gcBtn.DelOnClick = OnGameCenter;
    m_gpBtn.DelOnClick = OnGooglePlay;

    m_music = m_pivot.FindChild("MusicCheck").GetComponent<OTSpriteCheckbox>();
    m_sfx = m_pivot.FindChild("SfxCheck").GetComponent<OTSpriteCheckbox>();
    m_recording = m_pivot.FindChild("RecordingCheck").GetComponent<OTSpriteCheckbox>();
    m_analytics = m_pivot.FindChild("AnalyticsCheck").GetComponent<OTSpriteCheckbox>();

    m_music.DelOnClick = OnMusic;
    m_sfx.DelOnClick = OnSFX;
    m_recording.DelOnClick = OnRecording;
    m_analytics.DelOnClick = OnAnalytics;

    // Hidden once when the service is disabled. Show never reactivates it, unlike the recording
    // checkbox.
    if (OTCore.INSTANCE.Analytics.IsEnabled() == false)
    {
      m_analytics.gameObject.SetActive(false);
    }

    // The panel starts inactive, and within this class only Show activates it.
    m_pivot.gameObject.SetActive(false);
  }

	// ---------------------------------------------------------------- //
	// OnDestroy()														//
	// ---------------------------------------------------------------- //

	private void OnDestroy()
	{
    // No multiplayer stuff on quit
    //
    if (OTCore.IsAppQuitting == false)
    {
      // Skipped while the app is quitting, so OTCore.INSTANCE is not touched during shutdown.
      OTCore.INSTANCE.Engine.OnPlayerConnect -= OnPlayerConnect;
    }
	}

	// ---------------------------------------------------------------- //
	// Update()															//
	// ---------------------------------------------------------------- //

  private void Update()
  {
    // The combinations use GetKey, which reports held keys, so an action can repeat on later
    // frames while the keys stay down. Each handled action reaches Hide, which locks the GUI and
    // ends the polling.
    if (m_pivot.gameObject.activeSelf && OTCore.INSTANCE.GUI.IsGUILocked == false)
    {
      // The combinations share letters. Holding R, E, S, T, O and A runs reset and then unlockall
      // in the same frame, because reset clears the cheat flag first, and the cheat flag ends up
      // set.
      if (Input.GetKey(KeyCode.R) && Input.GetKey(KeyCode.E) && Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.T))
      {
        ProcessCheat("reset");
      }

      if (Input.GetKey(KeyCode.T) && Input.GetKey(KeyCode.O) && Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.S))
      {
        ProcessCheat("unlockall");
      }

      if (Input.GetKey(KeyCode.P) && Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.T) && Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.H))
      {
        ProcessCheat("patch");
      }

      if (Input.GetKey(KeyCode.K) && Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.R) && Input.GetKey(KeyCode.O) && Input.GetKey(KeyCode.E))
      {
        ProcessCheat("karaoke");
      }
    }
  }

  // ---------------------------------------------------------------- //
  // ProcessCheat()                                                   //
  // ---------------------------------------------------------------- //

  private void ProcessCheat(string cheatName)
  {
    // Dispatches on the exact name, and unknown names do nothing. Exits go either through OnBack
    // (main menu after 0.75 s) or through Hide plus a delayed Deactivate while the one-button
    // screen opens immediately.
    if (cheatName == "reset")
    {
      Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.thunder);

      // Game data is reset and saved before PlayerPrefs.DeleteAll. Clearing IsCheating afterwards
      // makes SkinIcon.UpdateLock apply the normal unlock rules again.
      Game.INSTANCE.GameData.Reset();
      Game.INSTANCE.GameData.Save();
      OTCore.INSTANCE.IAP.Reset();

      PlayerPrefs.DeleteAll();

      OTCore.IsCheating = false;

      OnBack();
    }
    else if (cheatName == "unlockall" && OTCore.IsCheating == false)
    {
      Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.winsharkcup);

      // A static flag that is not saved here. SkinIcon.Update polls it every frame and unlocks
      // icons while it is set.
      OTCore.IsCheating = true;

      OnBack();
    }
    else if (cheatName == "simax")
    {
      Hide();

      Invoke("Deactivate", 0.75f);

      Constants.ForcedMission = eMission.simax;
      Constants.ForcedMissionTitle = "SIMAX";
      Constants.ForcedMissionEnd = "GOOD JOB";

      OneButtonGUIManager.INSTANCE.Show();
    }
    else if (cheatName == "karaoke")
    {
      // The one-button screen is shown right away while this panel is still sliding out.
      // Deactivate turns the panel off and saves 0.75 s later.
      Hide();

      Invoke("Deactivate", 0.75f);

      Constants.ForcedMission = eMission.karaoke;
      Constants.ForcedMissionTitle = "KARAOKE MODE";
      Constants.ForcedMissionEnd = "GOOD JOB";

      // Of the shown branches, only karaoke hides the game UI.
      OTCore.INSTANCE.GUI.IsGameUIHidden = true;

      OneButtonGUIManager.INSTANCE.Show();
    }
    else if (cheatName == "disconnect")
    {
      Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.thunder);

      OTCore.INSTANCE.Engine.Disconnect();

      OnBack();
    }
    else if (cheatName == "patch")
    {
      Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.thunder);

      Game.INSTANCE.GameData.PatchSaveForSS();

      OnBack();
    }
    else if (cheatName == "interstitial")
    {
      OTCore.INSTANCE.Ads.CreateInterstitial(null);
    }
    else if (cheatName == "video")
    {
      OTCore.INSTANCE.VideoAds.CreateVideo(null);
    }
  }

  // ---------------------------------------------------------------- //
  // LateUpdate()                                                     //
  // ---------------------------------------------------------------- //

  private void LateUpdate()
  {
    // Back
    //
    if (Input.GetKeyDown(KeyCode.Escape) &&
        OTCore.INSTANCE.GUI.IsGUILocked == false &&
        m_pivot.gameObject.activeSelf == true)
    {
      // Same guards as the cheat keys (panel showing, GUI unlocked), but GetKeyDown fires once per
      // press rather than every held frame.
      Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.close);

      OnBack();
    }
  }

	// ---------------------------------------------------------------- //
	// OnPlayerConnect()												//
	// ---------------------------------------------------------------- //
	
	private void OnPlayerConnect(bool isConnected)
	{
    // The flag is ignored; UpdateButtons asks the engine for the current connection state instead.
    UpdateButtons();
	}

	// ---------------------------------------------------------------- //
	// UpdateButtons()													//
	// ---------------------------------------------------------------- //

  private void UpdateButtons()
  {
    if (m_gpBtn == null || m_gcBtn == null)
    {
      return;
    }

    // While connected, both platform buttons are frozen in the hover look and disabled. Otherwise
    // they are only re-enabled.
    if (OTCore.INSTANCE.Engine.IsPlayerConnected())
    {
      m_gpBtn.ForceState(OTSpriteButton.eState.hover);
      m_gpBtn.enabled = false;

      m_gcBtn.ForceState(OTSpriteButton.eState.hover);
      m_gcBtn.enabled = false;
    }
    else
    {
      m_gpBtn.enabled = true;
      m_gcBtn.enabled = true;
    }
  }

	// ---------------------------------------------------------------- //
	// OnMusic()														//
	// ---------------------------------------------------------------- //

  private void OnMusic(bool isActive)
  {
    // Writes the saved flag, then has the music re-read it. Nothing is written to disk until
    // Deactivate saves.
    Game.INSTANCE.GameData.HasMusic.Value = isActive;

    Game.INSTANCE.GameMusic.UpdateVolumes();
  }

	// ---------------------------------------------------------------- //
	// OnSFX()															//
	// ---------------------------------------------------------------- //

  private void OnSFX(bool isActive)
  {
    // Same pattern as OnMusic: store the flag, then let the sound player re-read it.
    Game.INSTANCE.GameData.HasSFX.Value = isActive;

    Game.INSTANCE.Sounds.UpdateEnabled();
  }

	// ---------------------------------------------------------------- //
	// OnRecording()													//
	// ---------------------------------------------------------------- //

  private void OnRecording(bool isActive)
  {
    // Only stored; no recorder call is made here.
    Game.INSTANCE.GameData.HasRecording.Value = isActive;
  }

	// ---------------------------------------------------------------- //
	// OnAnalytics()													//
	// ---------------------------------------------------------------- //

  private void OnAnalytics(bool isActive)
  {
    // With isActive false, the "false" event is sent before the flag drops. With true, the "true"
    // event is sent only after the flag rises. Either way the event is sent while analytics is on.
    if (isActive == false)
    {
      OTCore.INSTANCE.Analytics.SendEvent("analytics", "enable", "false");
    }

    // This has to be done after the last analytics event because
    // it may turn itself off.
    //
    OTCore.INSTANCE.Analytics.HasAnalytics = isActive;

    if (isActive == true)
    {
      OTCore.INSTANCE.Analytics.SendEvent("analytics", "enable", "true");
    }

    // Turning analytics on queues a short thank-you popup, padded down with newlines. Turning it
    // off also stops the current session and queues a longer explanatory popup.
    if (isActive)
    {
      MessageGUIManager.INSTANCE.QueuePopMessage(new GUIMessage(string.Empty, "ANALYTICS", "\n\n\n\n\nTHANK YOU", string.Empty));
    }
    else
    {
      OTCore.INSTANCE.Analytics.StopSession();

      MessageGUIManager.INSTANCE.QueuePopMessage(new GUIMessage(string.Empty, "ANALYTICS", "SALAD SHARK COLLECTS\nANONYMOUS DATA TO\nHELP IMPROVE THE GAME\n\nWE WOULD LIKE IT\nIF YOU ENABLED THIS\nHARMLESS FEATURE\n\nBUT WE UNDERSTAND IF\nYOU DONT WANT TO\n\n\n               -IXVIRA", string.Empty));
    }
  }

	// ---------------------------------------------------------------- //
	// Hide()															//
	// ---------------------------------------------------------------- //

  private void Hide()
  {
    // Locks input for 1.5 s. That covers the 0.5 s slide-out and the 0.75 s delayed call that
    // every caller of Hide schedules.
    OTCore.INSTANCE.GUI.SetGUILocked(true, 1.5f);
    Input.multiTouchEnabled = m_oldMultiTouch;

    // The align component is disabled before any tween moves the pivot, as Show does too.
    m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;

    // Moves the pivot down by twice the orthographic size, which is the camera's full view height.
    // For example, a size of 5 moves it 10 units, off screen within 0.5 s.
    iTween.MoveAdd(m_pivot.gameObject, iTween.Hash("y", -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
  }

	// ---------------------------------------------------------------- //
	// Deactivate()														//
	// ---------------------------------------------------------------- //

	private void Deactivate()
	{
    // Every exit path that reaches Deactivate saves the toggled settings here.
    m_pivot.gameObject.SetActive(false);

    // Save
    //
    Game.INSTANCE.GameData.Save();
	}

	// ---------------------------------------------------------------- //
	// OnGameCenter()													//
	// ---------------------------------------------------------------- //

  private void OnGameCenter()
  {
    // The Game Center and Google Play buttons make the same engine call.
    OTCore.INSTANCE.Engine.Init();
  }

	// ---------------------------------------------------------------- //
	// OnGooglePlay()													//
	// ---------------------------------------------------------------- //
	
	private void OnGooglePlay()
  {
    OTCore.INSTANCE.Engine.Init();
  }

	// ---------------------------------------------------------------- //
	// OnBack()															//
	// ---------------------------------------------------------------- //

	private void OnBack()
  {
    // The 0.75 s delay lets the 0.5 s slide-out finish before the panel is deactivated and the
    // main menu is shown.
    Hide();

    Invoke("HideToMainMenu", 0.75f);
  }

	// ---------------------------------------------------------------- //
	// OnCredits()														//
	// ---------------------------------------------------------------- //

	private void OnCredits()
  {
    Hide();

    Invoke("HideToCredits", 0.75f);
  }

	// ---------------------------------------------------------------- //
	// HideToMainMenu()													//
	// ---------------------------------------------------------------- //
	
	private void HideToMainMenu()
  {
    Deactivate();

    MenuGUIManager.INSTANCE.SetMainMenuVisible(true);
  }

	// ---------------------------------------------------------------- //
	// HideToCredits()													//
	// ---------------------------------------------------------------- //
	
	private void HideToCredits()
  {
    Deactivate();

    CreditsGUIManager.INSTANCE.Show();
  }

	// ---------------------------------------------------------------- //
	// Show()															//
	// ---------------------------------------------------------------- //

	public void Show()
  {
    // Hide restores the value captured here, so each Show should be followed by exactly one Hide.
    m_oldMultiTouch = Input.multiTouchEnabled;
    Input.multiTouchEnabled = true;

    m_pivot.gameObject.SetActive(true);

    // Refreshed on every open, because connection changes are otherwise only tracked through the
    // event.
    UpdateButtons();

    // Checkbox states are rebuilt from saved data on every open, so values changed elsewhere (such
    // as by the reset cheat) show up.
    m_music.State = Game.INSTANCE.GameData.HasMusic.Value ? OTSpriteCheckbox.eState.active : OTSpriteCheckbox.eState.idle;
    m_sfx.State = Game.INSTANCE.GameData.HasSFX.Value ? OTSpriteCheckbox.eState.active : OTSpriteCheckbox.eState.idle;
    m_recording.State = Game.INSTANCE.GameData.HasRecording.Value ? OTSpriteCheckbox.eState.active : OTSpriteCheckbox.eState.idle;
    m_analytics.State = OTCore.INSTANCE.Analytics.HasAnalytics ? OTSpriteCheckbox.eState.active : OTSpriteCheckbox.eState.idle;

    // Follows the recorder's availability on each open, unlike analytics, which Start hides once.
    m_recording.gameObject.SetActive(OTCore.INSTANCE.Recorder.IsEnabled);

    // Bring the element off the screen
    //
    m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
    // Starts the pivot one full view height below its aligned spot. For example, with an aligned y
    // of 0 and size 5 it starts at -10, then the tween brings y back after a 0.75 s delay over
    // 0.75 s.
    m_pivot.position = m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition() + new Vector3(0, -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2.0f, 0);

    iTween.MoveTo(m_pivot.gameObject, iTween.Hash("y", m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition().y, "time", 0.75f, "delay", 0.75f, "easetype", iTween.EaseType.easeOutExpo));
  }
}
