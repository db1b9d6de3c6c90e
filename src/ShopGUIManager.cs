/*
 * Runs the shop panel for two in-app products, no-ads and the Cthulhu skin, with an optional
 * restore button. Start wires the buttons and registers both products, each with a purchase and a
 * reset callback, before initialising the IAP service. On the first run it also decides whether a
 * promotion makes everything free: first from constant UTC start and end times, or, outside that
 * window, from an online XML document delivered later to OnOnlineXMLDone. The EverythingFree flag
 * and purchase state together drive UpdateButtons and whether ads stay active. Show slides the
 * panel in, and OnBack slides it out and calls Hide after 0.75 s to deactivate it and return to
 * the main menu.
 */
using System.Xml;
using UnityEngine;

// ---------------------------------------------------------------- //
// ShopGUIManager                                                   //
// ---------------------------------------------------------------- //

public class ShopGUIManager : MonoBehaviour
{
  private Transform				m_pivot                 = null;
  private OTSpriteButton        m_noAdsButton           = null;
  private OTSpriteButton        m_cthulhuButton         = null;
  private OTSpriteButton        m_restoreButton         = null;
  /// <summary>
  /// Pending promotion popup, set before a two-second Invoke. DelayedPromoMessage queues it and
  /// clears it.
  /// </summary>
  private GUIMessage            m_everythingFreeMessage = null;

  private static ShopGUIManager m_instance             = null;
  public static ShopGUIManager INSTANCE                { get { return m_instance; } }

	// ---------------------------------------------------------------- //
	// Start()															//
	// ---------------------------------------------------------------- //
	
	private void Start()
	{
	  // Set in Start rather than Awake, so anything reading INSTANCE before this Start runs gets
	  // null.
	  m_instance = this;
    m_pivot = transform.FindChild("Pivot");

    m_noAdsButton = m_pivot.FindChild("NoAdsButton").GetComponent<OTSpriteButton>();
    m_noAdsButton.DelOnClick = OnNoAds;

    m_cthulhuButton = m_pivot.FindChild("CthulhuButton").GetComponent<OTSpriteButton>();
    m_cthulhuButton.DelOnClick = OnCthulhu;

    // The restore button is optional in the hierarchy. When it is absent, m_restoreButton stays
    // null.
    if (m_pivot.FindChild("RestoreButton") != null)
    {
      m_restoreButton = m_pivot.FindChild("RestoreButton").GetComponent<OTSpriteButton>();
      m_restoreButton.DelOnClick = OnRestore;
    }
    
    m_pivot.FindChild("BackButton").GetComponent<OTSpriteButton>().DelOnClick = OnBack;

    m_pivot.gameObject.SetActive(false);

    // Register IAP
    //
    OTCore.INSTANCE.IAP.RegisterIAP(new IAPConfig(Constants.IAP_noads, OnNoAdsPurchase, OnNoAdsReset));
    // Both products are registered before Init, so their purchase and reset callbacks are already
    // in place when the service starts.
    OTCore.INSTANCE.IAP.RegisterIAP(new IAPConfig(Constants.IAP_skincthulhu, OnCthulhuPurchase, OnCthulhuReset));
    OTCore.INSTANCE.IAP.Init();

    // The promotion check runs once per install: FirstRun is cleared and saved right after,
    // whichever branch ran.
    if (Game.INSTANCE.GameData.FirstRun.Value == true)
    {
      // Both bounds are inclusive and compared with UTC now, so the constant times act as UTC.
      if (System.DateTime.UtcNow >= Constants.PromoStartTime && System.DateTime.UtcNow <= Constants.PromoEndTime)
      {
        Debug.Log("Everything free!");

        Game.INSTANCE.GameData.EverythingFree.Value = true;

        m_everythingFreeMessage = new GUIMessage(string.Empty, Constants.PromoTitle, Constants.PromoMessage, string.Empty);
        Invoke("DelayedPromoMessage", 2f);
      }
      else
      {
        // Outside the constant window, the online XML can still grant the promotion when its
        // download completes. This delegate is only registered on the first run.
        OTCore.INSTANCE.XML.RegisterXMLDownloadedDelegate(OnOnlineXMLDone);
      }

      Game.INSTANCE.GameData.FirstRun.Value = false;
      Game.INSTANCE.GameData.Save();
    }
    
    // Runs on every start, so once the saved flag is set, ads stay off from then on.
    if (Game.INSTANCE.GameData.EverythingFree.Value == true)
    {
      OTCore.INSTANCE.Ads.IsActive = false;
      OTCore.INSTANCE.VideoAds.IsActive = false;
    }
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
	// UpdateButtons()													//
	// ---------------------------------------------------------------- //

  private void UpdateButtons()
  {
    // The buttons are assigned in Start before the products are registered; the guard covers any
    // call made before that.
    if (m_noAdsButton == null || m_cthulhuButton == null)
    {
      return;
    }

    // A bought product, or the free promotion, freezes its button in the hover look and disables
    // it. Otherwise the button is only re-enabled.
    if (OTCore.INSTANCE.IAP.IsProductPurchased(Constants.IAP_skincthulhu) || Game.INSTANCE.GameData.EverythingFree.Value)
    {
      m_cthulhuButton.ForceState(OTSpriteButton.eState.hover);
      m_cthulhuButton.enabled = false;
    }
    else
    {
      m_cthulhuButton.enabled = true;
    }

    if (OTCore.INSTANCE.IAP.IsProductPurchased(Constants.IAP_noads) || Game.INSTANCE.GameData.EverythingFree.Value)
    {
      m_noAdsButton.ForceState(OTSpriteButton.eState.hover);
      m_noAdsButton.enabled = false;
    }
    else
    {
      m_noAdsButton.enabled = true;
    }
  }

  // ---------------------------------------------------------------- //
  // OnOnlineXMLDone()                                                //
  // ---------------------------------------------------------------- //

  private void OnOnlineXMLDone(XmlDocument xml)
  {
    try
    {
      // Expects the first child to be the root element. Every "everythingfree" child under it is
      // checked, and any one whose window contains now turns the promotion on.
      XmlNode ssNode = xml.FirstChild;

      foreach (XmlNode child in ssNode.ChildNodes)
      {
        if (child.Name == "everythingfree")
        {
          // A missing attribute makes GetNamedItem return null and .Value throw, and a non-numeric
          // value makes int.Parse throw. Either ends in the empty catch, which skips everything
          // after it, including the save.
          string dayStart = child.Attributes.GetNamedItem("daystart").Value;
          string monthStart = child.Attributes.GetNamedItem("monthstart").Value;
          string yearStart = child.Attributes.GetNamedItem("yearstart").Value;
          string hourStart = child.Attributes.GetNamedItem("hourstart").Value;

          string dayEnd = child.Attributes.GetNamedItem("dayend").Value;
          string monthEnd = child.Attributes.GetNamedItem("monthend").Value;
          string yearEnd = child.Attributes.GetNamedItem("yearend").Value;
          string hourEnd = child.Attributes.GetNamedItem("hourend").Value;

          string message = child.Attributes.GetNamedItem("message").Value;

          // Minutes and seconds are zero and the comparison is against UtcNow, so hours are read
          // as UTC. For example, hourstart 9 and hourend 18 on the same day give 09:00 to 18:00
          // UTC, inclusive. An impossible date, such as month 13, throws into the catch.
          System.DateTime startTime = new System.DateTime(int.Parse(yearStart), int.Parse(monthStart), int.Parse(dayStart), int.Parse(hourStart), 0, 0);
          System.DateTime endTime = new System.DateTime(int.Parse(yearEnd), int.Parse(monthEnd), int.Parse(dayEnd), int.Parse(hourEnd), 0, 0);

          if (System.DateTime.UtcNow >= startTime && System.DateTime.UtcNow <= endTime)
          {
            Debug.Log("Everything free!");

            Game.INSTANCE.GameData.EverythingFree.Value = true;

            // Each matching node overwrites the pending message and schedules another
            // DelayedPromoMessage. With two matches, the first call shows the last node's text and
            // the second finds null and does nothing.
            m_everythingFreeMessage = new GUIMessage(string.Empty, "PROMOTION", message, string.Empty);
            Invoke("DelayedPromoMessage", 2f);
          }
        }
      }

      // Reads the saved flag rather than a local result, so a promotion granted earlier also turns
      // ads off here.
      if (Game.INSTANCE.GameData.EverythingFree.Value == true)
      {
        OTCore.INSTANCE.Ads.IsActive = false;
        OTCore.INSTANCE.VideoAds.IsActive = false;
      }

      // Saved even when no node matched.
      Game.INSTANCE.GameData.Save();
    }
    catch (System.Exception)
    {
      // NOOP
    }
  }

	// ---------------------------------------------------------------- //
	// DelayedPromoMessage()											//
	// ---------------------------------------------------------------- //
	// We want to titilate the player	:^)

  private void DelayedPromoMessage()
  {
    // The null check makes repeated scheduled calls harmless: only the first one queues the
    // message.
    if (m_everythingFreeMessage != null)
    {
      MessageGUIManager.INSTANCE.QueuePopMessage(m_everythingFreeMessage);

      m_everythingFreeMessage = null;
    }
  }

  // ---------------------------------------------------------------- //
  // OnCthulhu()                                                      //
  // ---------------------------------------------------------------- //

  private void OnCthulhu()
  {
    // Locks the GUI for 1 s while the purchase request starts. The outcome arrives later through
    // the callbacks registered in Start.
    OTCore.INSTANCE.GUI.SetGUILocked(true, 1f);
    OTCore.INSTANCE.IAP.Purchase(Constants.IAP_skincthulhu);
  }

  // ---------------------------------------------------------------- //
  // OnRestore()                                                      //
  // ---------------------------------------------------------------- //

  private void OnRestore()
  {
    OTCore.INSTANCE.GUI.SetGUILocked(true, 1f);
    OTCore.INSTANCE.IAP.RestorePurchases();
  }

  // ---------------------------------------------------------------- //
  // OnNoAds()                                                        //
  // ---------------------------------------------------------------- //

  private void OnNoAds()
  {
    OTCore.INSTANCE.GUI.SetGUILocked(true, 1f);
    OTCore.INSTANCE.IAP.Purchase(Constants.IAP_noads);
  }

	// ---------------------------------------------------------------- //
	// OnBack()															//
	// ---------------------------------------------------------------- //

  private void OnBack()
  {
    // Same slide-out as the other panels: a 1 s lock, a 0.5 s move down by one view height, then
    // Hide after 0.75 s.
    OTCore.INSTANCE.GUI.SetGUILocked(true, 1f);

    m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;

    iTween.MoveAdd(m_pivot.gameObject, iTween.Hash("y", -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));

    Invoke("Hide", 0.75f);
  }

	// ---------------------------------------------------------------- //
	// Show()															//
	// ---------------------------------------------------------------- //

  public void Show()
  {
    m_pivot.gameObject.SetActive(true);

    // Bring the element off the screen
    //
    m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
    m_pivot.position = m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition() + new Vector3(0, -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2.0f, 0);

    iTween.MoveTo(m_pivot.gameObject, iTween.Hash("y", m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition().y, "time", 0.75f, "delay", 0.75f, "easetype", iTween.EaseType.easeOutExpo));

    // Runs on every open, after the tween is queued, so purchase state changed while the panel was
    // hidden is shown.
    UpdateButtons();
  }

  // ---------------------------------------------------------------- //
  // Hide()                                                           //
  // ---------------------------------------------------------------- //

  private void Hide()
  {
    m_pivot.gameObject.SetActive(false);

    MenuGUIManager.INSTANCE.SetMainMenuVisible(true);
  }

  // ---------------------------------------------------------------- //
  // OnCthulhuPurchase()                                              //
  // ---------------------------------------------------------------- //

  private void OnCthulhuPurchase()
  {
    Debug.Log("OnCthulhuPurchase");

    // Grants the skin in game data. The saved seen-flag limits the thank-you popup to one showing,
    // even if this callback fires again.
    Game.INSTANCE.GameData.HasCthulhu.Value = true;

    if (Game.INSTANCE.GameData.SawCthulhuPurchasePopup.Value == false)
    {
      MessageGUIManager.INSTANCE.QueuePopMessage(new GUIMessage("cthulhuPurchase", "SUCCESS", "THANK YOU\n\nYOU CAN NOW PLAY\nAS CTHULHU\n\nSELECT HIM FROM THE\nSKINS MENU", string.Empty));

      Game.INSTANCE.GameData.SawCthulhuPurchasePopup.Value = true;
    }

    UpdateButtons();
  }

  // ---------------------------------------------------------------- //
  // OnCthulhuReset()                                                 //
  // ---------------------------------------------------------------- //

  private void OnCthulhuReset()
  {
    // PlayerSkin is reset whatever skin is selected, not only when Cthulhu is chosen.
    Game.INSTANCE.GameData.HasCthulhu.Reset();
    Game.INSTANCE.GameData.PlayerSkin.Reset();

    UpdateButtons();
  }

  // ---------------------------------------------------------------- //
  // OnNoAdsPurchase()                                                //
  // ---------------------------------------------------------------- //

  private void OnNoAdsPurchase()
  {
    Game.INSTANCE.GameData.HasNoAds.Value = true;

    // Hides any ad on screen and turns off both the regular and the video ad services.
    OTCore.INSTANCE.Ads.State = OTAds.eState.Hide;
    OTCore.INSTANCE.Ads.IsActive = false;
    OTCore.INSTANCE.VideoAds.IsActive = false;

    if (Game.INSTANCE.GameData.SawNoAdsPurchasePopup.Value == false)
    {
      MessageGUIManager.INSTANCE.QueuePopMessage(new GUIMessage("noAdsPurchase", "SUCCESS", "THANK YOU\n\nADS ARE NOW\nDEACTIVATED", string.Empty));

      Game.INSTANCE.GameData.SawNoAdsPurchasePopup.Value = true;
    }

    UpdateButtons();
  }

  // ---------------------------------------------------------------- //
  // OnNoAdsReset()                                                   //
  // ---------------------------------------------------------------- //

  private void OnNoAdsReset()
  {
    // Only the regular ads can be turned back on here; VideoAds is left untouched.
    Game.INSTANCE.GameData.HasNoAds.Reset();

    // Online XML may turn it off.
    //
    if (Game.INSTANCE.GameData.EverythingFree.Value == false)
    {
      OTCore.INSTANCE.Ads.IsActive = true;
    }

    UpdateButtons();
  }
}
