/*
 * Runs one mission's detail panel. Show turns ads on, refreshes every MissionIcon under the pivot
 * and the prize display, then slides the pivot up from a full view height below. Back, or Escape
 * while the panel is active and the GUI is unlocked, locks input for a second, slides the panel
 * down and reopens the mission selection screen. LateHide deactivates the pivot after the slide.
 */
using UnityEngine;

public class MissionGUIManager : MonoBehaviour
{
    /// <summary>
    /// Public, so it can be set per panel in the Unity inspector; UpdatePrize shows either its
    /// unlocked or its locked object.
    /// </summary>
    public ePrize m_prize = ePrize.decoration_crystal_blue_1st;

    private Transform m_pivot = null;
    private GameObject m_prizeUnlocked, m_prizeLocked;

	// Use this for initialization
	void Start()
	{
        m_pivot = transform.FindChild("Pivot");
        m_pivot.FindChild("BackButton").GetComponent<OTSpriteButton>().DelOnClick = OnBack;
        m_prizeUnlocked = m_pivot.FindChild("UnlockedPrize").gameObject;
        m_prizeLocked = m_pivot.FindChild("LockedPrize").gameObject;

        m_pivot.gameObject.SetActive(false);
	}

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && m_pivot.gameObject.activeSelf && !OTCore.INSTANCE.GUI.IsGUILocked)
        {
            Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.close);
            OnBack();
        }
    }

    public void Show()
    {
        OTCore.INSTANCE.Ads.State = OTAds.eState.Show;
        Game.INSTANCE.GameMusic.PlayAmbient();
        m_pivot.gameObject.SetActive(true);

        foreach (MissionIcon icon in m_pivot.GetComponentsInChildren<MissionIcon>() )
        {
            icon.UpdateGraphics();
        }

        m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
        m_pivot.position = m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition() + new Vector3(0f, -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2f, 0f);
        // Waits 0.75s, then eases to the aligned y over another 0.75s.
        iTween.MoveTo(m_pivot.gameObject, iTween.Hash("y", m_pivot.GetComponent<OTGUIScreenAlign>().GetFinalPosition().y, "time", 0.75f, "delay", 0.75f, "easetype", iTween.EaseType.easeOutExpo));

        UpdatePrize();
    }

    public void Hide()
    {

        m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
        iTween.MoveAdd(m_pivot.gameObject, iTween.Hash("y", -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
        // LateHide fires after the 0.5s slide-out has ended.
        Invoke("LateHide", 0.75f);
    }

    void UpdatePrize()
    {
        m_prizeUnlocked.SetActive(GamePrizes.IsPrizeUnlocked(m_prize));
        m_prizeLocked.SetActive(!GamePrizes.IsPrizeUnlocked(m_prize));
    }

    void OnBack()
    {
        OTCore.INSTANCE.GUI.SetGUILocked(true, 1f);
        Hide();
        MissionSelectGUIManager.INSTANCE.Show();
    }

    void LateHide()
    {
        m_pivot.gameObject.SetActive(false);
    }

}
