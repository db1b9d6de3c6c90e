/*
 * Shows one skin slot in the skins menu and tracks whether it is unlocked, locked or sold by
 * in-app purchase. UpdateGraphics is called by the skins menu, and by Update while the cheat flag
 * is on. It derives the lock type and shows or hides the name, unlock text, background and
 * checkbox from it. Ticking the checkbox stores this skin as the player's skin and has the menu
 * refresh every icon, so only one stays ticked. Clicking a locked icon's background opens the
 * optional unlock message.
 */
using UnityEngine;

// ---------------------------------------------------------------- //
// SkinIcon                                                         //
// ---------------------------------------------------------------- //

public class SkinIcon : MonoBehaviour
{
  /// <summary>
  /// Assigned in the inspector and may be null, in which case clicking a locked icon does nothing.
  /// </summary>
  public IAPMessageGUIManager   m_unlockMessage		= null;
  public Player.eSkin           m_skinId            = Player.eSkin.none;
  private OTText                m_name              = null;
  private OTText                m_unlock            = null;
  private OTSpriteCheckbox      m_check             = null;
  private OTSpriteButton        m_background        = null;
  /// <summary>
  /// Stays locked until UpdateGraphics first runs.
  /// </summary>
  private eLockType             m_lockType          = eLockType.locked;

  private enum eLockType
  {
    unlocked,
    locked,
    iap
  }

  // ---------------------------------------------------------------- //
  // Awake()                                                          //
  // ---------------------------------------------------------------- //

	private void Awake()
	{
    m_name = transform.FindChild("Name").GetComponent<OTText>();
    m_check = transform.FindChild("Check").GetComponent<OTSpriteCheckbox>();
    m_background = transform.FindChild("Background").GetComponent<OTSpriteButton>();
    m_unlock = transform.FindChild("UnlockText").GetComponent<OTText>();

    m_background.DelOnClick = OnButton;
    m_check.DelOnClick = OnCheck;
	}

  // ---------------------------------------------------------------- //
  // Update()                                                         //
  // ---------------------------------------------------------------- //

  private void Update()
  {
    // Polls the cheat flag so icons unlock without the menu being reopened. Once an icon is
    // unlocked the check stops, so clearing the flag later does not relock it from here.
    if (OTCore.IsCheating == true &&
        m_lockType != eLockType.unlocked)
    {
      UpdateGraphics();
    }
  }

  // ---------------------------------------------------------------- //
  // UpdateGraphics()                                                 //
  // ---------------------------------------------------------------- //

  public void UpdateGraphics()
  {
    UpdateLock();

    m_name.gameObject.SetActive(m_lockType == eLockType.unlocked);
    m_unlock.gameObject.SetActive(m_lockType != eLockType.unlocked);
    
    // For an unlocked icon the background's collider is off, leaving the checkbox as the control.
    // A locked icon keeps its background clickable for OnButton.
    m_background.IsLocked = (m_lockType == eLockType.unlocked);
    m_background.collider.enabled = (m_lockType != eLockType.unlocked);

    m_check.gameObject.SetActive(m_lockType == eLockType.unlocked);
    // Ticked when the saved skin index equals this icon's enum value cast to int.
    m_check.State = (Game.INSTANCE.GameData.PlayerSkin.Value == (int) m_skinId) ? OTSpriteCheckbox.eState.active : OTSpriteCheckbox.eState.idle;
  }

	// ---------------------------------------------------------------- //
	// OnButton()														//
	// ---------------------------------------------------------------- //

  private void OnButton()
  {
    if (m_unlockMessage != null)
    {
      m_unlockMessage.Show();
    }
  }

  // ---------------------------------------------------------------- //
  // OnCheck()                                                        //
  // ---------------------------------------------------------------- //

  private void OnCheck(bool isActive)
  {
    // isActive is ignored: any click selects this skin. UpdateSkins then re-derives every tick
    // from the saved value, which unticks the previous skin.
    Game.INSTANCE.GameData.PlayerSkin.Value = (int) m_skinId;

    SkinsGUIManager.INSTANCE.UpdateSkins();
  }

	// ---------------------------------------------------------------- //
	// UpdateLock()														//
	// ---------------------------------------------------------------- //

  private void UpdateLock()
  {
    // Checked in order: the cheat flag, then the player's unlock rules, then the Cthulhu skin,
    // which is marked as an in-app purchase. Anything else stays locked.
    if (OTCore.IsCheating == true)
    {
      m_lockType = eLockType.unlocked;
    }
    else if (Player.IsSkinUnlocked(m_skinId) == true)
    {
      m_lockType = eLockType.unlocked;
    }
    else if (m_skinId == Player.eSkin.cthulhu)
    {
      m_lockType = eLockType.iap;
    }
    else
    {
      m_lockType = eLockType.locked;
    }
  }
}
