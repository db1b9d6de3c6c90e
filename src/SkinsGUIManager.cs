/*
 * Runs the skins menu panel, which is opened from the survival or mission select screen and
 * returns to whichever one opened it. Show records that origin, sets ads to show, starts ambient
 * music, refreshes every SkinIcon under the pivot and slides the panel in. OnBack slides the panel
 * out and reopens the recorded screen. Purchases and resets reported by the IAP service refresh
 * the icons while the panel is active.
 */
using UnityEngine;

// ---------------------------------------------------------------- //
// SkinsGUIManager                                                  //
// ---------------------------------------------------------------- //

public class SkinsGUIManager : MonoBehaviour
{
  /// <summary>
  /// none means no origin is recorded; OnBack then reopens nothing.
  /// </summary>
  public enum eProvenance
  {
    none = -1,
    survival_menu,
    mission_menu
  }

  private Transform				m_pivot      = null;
  private eProvenance           m_provenance = eProvenance.none;

  private static SkinsGUIManager m_instance  = null;
  public static SkinsGUIManager INSTANCE     { get { return m_instance; } }

	// ---------------------------------------------------------------- //
	// Awake()															//
	// ---------------------------------------------------------------- //
	
	private void Awake()
	{
    // These are static events, so they are unsubscribed in OnDestroy to keep them from calling a
    // destroyed instance.
    OTIAP.OnAnyPurchase += OnIAPChange;
    OTIAP.OnAnyReset += OnIAPChange;
	}

	// ---------------------------------------------------------------- //
	// OnDestroy()														//
	// ---------------------------------------------------------------- //
	
	private void OnDestroy()
	{
    OTIAP.OnAnyPurchase -= OnIAPChange;
    OTIAP.OnAnyReset -= OnIAPChange;
	}

	// ---------------------------------------------------------------- //
	// Start()															//
	// ---------------------------------------------------------------- //
	
	private void Start()
	{
	  // Set in Start, not Awake; SkinIcon.OnCheck relies on it being set before any icon is
	  // clicked.
	  m_instance = this;
    m_pivot = transform.FindChild("Pivot");

    m_pivot.FindChild("BackButton").GetComponent<OTSpriteButton>().DelOnClick = OnBack;

    m_pivot.gameObject.SetActive(false);
	}

  // ---------------------------------------------------------------- //
  // LateUpdate()                                                     //
  // ---------------------------------------------------------------- //

  private void LateUpdate()
  {
    // Back
    //
    if (Input.GetKeyDown(KeyCode.Escape) && m_pivot.gameObject.activeSelf == true && OTCore.INSTANCE.GUI.IsGUILocked == false)
    {
      Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.close);

      OnBack();
    }
  }

	// ---------------------------------------------------------------- //
	// UpdateSkins()													//
	// ---------------------------------------------------------------- //

  public void UpdateSkins()
  {
    // Collected on each call rather than cached. GetComponentsInChildren without an argument skips
    // inactive objects, so icons under an inactive parent are not refreshed.
    SkinIcon[] skins = m_pivot.GetComponentsInChildren<SkinIcon>();

    foreach (SkinIcon icon in skins)
    {
      icon.UpdateGraphics();
    }
  }

	// ---------------------------------------------------------------- //
	// Show()															//
	// ---------------------------------------------------------------- //

	public void Show(eProvenance provenance)
  {
    m_provenance = provenance;

    OTCore.INSTANCE.Ads.State = OTAds.eState.Show;

    Game.INSTANCE.GameMusic.PlayAmbient();

    m_pivot.gameObject.SetActive(true);

    // Called after the pivot is activated, since UpdateSkins would miss the icons while they were
    // inactive.
    UpdateSkins();
  
    // Bring the element off the screen
    //
    m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
    m_pivot.position = m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition() + new Vector3(0, -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2.0f, 0);

    iTween.MoveTo(m_pivot.gameObject, iTween.Hash("y", m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition().y, "time", 0.75f, "delay", 0.75f, "easetype", iTween.EaseType.easeOutExpo));
  }

	// ---------------------------------------------------------------- //
	// OnIAPChange()													//
	// ---------------------------------------------------------------- //

  private void OnIAPChange(string SKU)
  {
    // Skipped while hidden, because Show refreshes the icons on the next open anyway.
    if (m_pivot.gameObject.activeSelf == true)
    {
      UpdateSkins();
    }
  }

	// ---------------------------------------------------------------- //
	// OnBack()															//
	// ---------------------------------------------------------------- //

  private void OnBack()
  {
    // The origin screen is shown straight away while this panel slides out, and LateHide
    // deactivates the panel 0.75 s later.
    OTCore.INSTANCE.GUI.SetGUILocked(true, 1f);

    Hide();

    switch (m_provenance)
    {
      case eProvenance.mission_menu:
        MissionSelectGUIManager.INSTANCE.Show();
        break;

      case eProvenance.survival_menu:
        SurvivalSelectGUIManager.INSTANCE.Show();
        break;
    }

    // Cleared so that a later OnBack without a new Show reopens nothing.
    m_provenance = eProvenance.none;
  }

	// ---------------------------------------------------------------- //
	// Hide()															//
	// ---------------------------------------------------------------- //

  public void Hide()
  {
    // Unlike OnBack, this public Hide sets no GUI lock of its own.
    m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
    iTween.MoveAdd(m_pivot.gameObject, iTween.Hash("y", -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));

    Invoke("LateHide", 0.75f);
  }

	// ---------------------------------------------------------------- //
	// LateHide()														//
	// ---------------------------------------------------------------- //
	
	private void LateHide()
  {
    m_pivot.gameObject.SetActive(false);
  }
}
