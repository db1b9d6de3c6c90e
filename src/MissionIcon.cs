/*
 * Drives one mission button on the selection panel. UpdateLock derives a lock state from the
 * mission's type, progress on the previous mission, purchases and a seen-video flag.
 * UpdateGraphics then shows the name, a percentage, Play Now or the unlock text to match. A click
 * starts the mission two seconds later; for a premium mission not yet unlocked it plays a video
 * ad, and a completed ad unlocks the mission. Errors go to MessageGUIManager as popups. While
 * cheating is on, every mission counts as unlocked.
 */
using UnityEngine;

public class MissionIcon : MonoBehaviour
{
    /// <summary>
    /// premiumlocked marks a premium mission still needing its video; locked marks a normal mission
    /// whose predecessor has no progress.
    /// </summary>
    private enum eLockType { unlocked, locked, premiumlocked};

    public eMission m_missionId = eMission.none;
    public Color m_greenColor = Color.green;
    public Color m_yellowColor = Color.yellow;
    public Color m_redColor = Color.red;

    private Transform m_icon = null;
    private Transform m_locked = null;
    private Transform m_unlocked = null;
    private OTText m_name = null;
    private OTText m_percent = null;
    private OTText m_playNow = null;
    private OTText m_unlock = null;

    /// <summary>
    /// Recomputed by UpdateLock at the start of each UpdateGraphics, so the default only holds
    /// until the first refresh.
    /// </summary>
    private eLockType m_lockType = eLockType.locked;

    void Awake()
    {
        m_icon = transform.FindChild("Icon");
        m_locked = transform.FindChild("Locked");
        m_unlocked = transform.FindChild("Unlocked");
        m_name = transform.FindChild("Name").GetComponent<OTText>();
        m_percent = transform.FindChild("Percent").GetComponent<OTText>();
        m_playNow = transform.FindChild("PlayNow").GetComponent<OTText>();
        m_unlock = transform.FindChild("Unlock").GetComponent<OTText>();

        m_icon.GetComponent<OTSpriteButton>().DelOnClick = OnButton;
    }

    void Update()
    {

        // Redraws only while cheating is on and the icon is not yet unlocked; one refresh sets it
        // unlocked, and the check then stops.
        if (OTCore.IsCheating && m_lockType != eLockType.unlocked)
        {
            UpdateGraphics();
        }
    }

    public void UpdateGraphics()
    {
        UpdateLock();

        // Only plain locked disables the button; a premium-locked icon stays clickable so OnButton
        // can offer the video.
        m_icon.GetComponent<OTSpriteButton>().IsLocked = m_lockType == eLockType.locked;
        m_locked.gameObject.SetActive(m_lockType != eLockType.unlocked);
        m_unlocked.gameObject.SetActive(m_lockType == eLockType.unlocked);

        switch (m_lockType)
        {
            case eLockType.unlocked:
                m_name.gameObject.SetActive(true);

                m_name.Text = Waves.GetMission(m_missionId).Name;
                m_name.renderer.material.color = Color.white;
                int percent = Game.INSTANCE.GameData.GetMissionPercent( (int)m_missionId);
                // Zero progress shows Play Now instead of a percentage. Otherwise 100 is green, 26
                // to 99 yellow and 1 to 25 red, so 25% is red and 26% is yellow.
                if(percent == 0)
                {
                    m_percent.gameObject.SetActive(false);
                    m_playNow.gameObject.SetActive(true);
                }else
                {
                    m_percent.gameObject.SetActive(true);
                    m_playNow.gameObject.SetActive(false);
                    m_percent.Text = percent.ToString() + "%";

                    if(percent == 100)
                    {
                        m_percent.renderer.material.color = m_greenColor;
                    }else if(percent > 25)
                    {
                        m_percent.renderer.material.color = m_yellowColor;
                    }else
                    {
                        m_percent.renderer.material.color = m_redColor;
                    }
                }
                m_unlock.gameObject.SetActive(false);

                break;
            case eLockType.locked:	// locked?
                m_name.gameObject.SetActive(true);

                m_name.Text = Waves.GetMission(m_missionId).Name;
                // Locked missions show the name and a Locked label, both in light grey.
                m_name.renderer.material.color = new Color(0.8f, 0.8f, 0.8f, 1f);
                m_percent.Text = "Locked";
                m_percent.renderer.material.color = new Color(0.8f, 0.8f, 0.8f, 1f);
                m_percent.gameObject.SetActive(true);
                m_playNow.gameObject.SetActive(false);
                m_unlock.gameObject.SetActive(false);

                break;
            case eLockType.premiumlocked: // premium locked?
                // Premium-locked icons show only the unlock text.
                m_name.gameObject.SetActive(false);
                m_percent.gameObject.SetActive(false);
                m_playNow.gameObject.SetActive(false);
                m_unlock.gameObject.SetActive(true);

                break;
        }
    }

    void OnButton()
    {
        // Input is locked for two seconds on every click, including the video and error paths.
        OTCore.INSTANCE.GUI.SetGUILocked(true, 2.0f);


        // The same premium test as in UpdateLock, so this branch runs exactly when the icon is
        // premium-locked.
        if (!OTCore.IsCheating && Waves.GetMission(m_missionId).MissionType == eMissionType.premium && !Game.INSTANCE.GameData.IsMissionVideoSeen((int)m_missionId) && !Game.INSTANCE.GameData.EverythingFree.Value && !Game.INSTANCE.GameData.HasNoAds.Value)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Game.INSTANCE.CreateVideoAd(OnVideoAdComplete);
            }
            else
            {
                // Without a connection no ad is requested and an error popup is queued instead.
                MessageGUIManager.INSTANCE.QueuePopMessage(new GUIMessage("VIDEO_FAILED", "ERROR", "\n\nno internet\nconnection\n\nplease try again", string.Empty));
            }
        }else
        {
            Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.startgame);
        MissionSelectGUIManager.INSTANCE.CurrentMissionMenu.Hide();
        // The mission starts two seconds after the click, matching the input lock; LateGameStart
        // hides ads first.
        Invoke("LateGameStart",2f);

        // A mission at 100 percent is reported as complete, and anything lower as incomplete.
        if (Game.INSTANCE.GameData.GetMissionPercent((int)m_missionId) == 100)
        {
            OTCore.INSTANCE.Analytics.SendEvent("Mission Menu", "Complete Mission Clicked", m_missionId.ToString());
        }else
        {
            OTCore.INSTANCE.Analytics.SendEvent("Mission Menu", "Incomplete Mission Clicked", m_missionId.ToString());
        }
        }
    }

    void OnVideoAdComplete(bool didComplete, string message)
    {
        if (didComplete)
        {
            // The seen flag is saved at once, and UpdateLock reads it, so the mission stays
            // unlocked in later runs.
            Game.INSTANCE.GameData.SetMissionVideoSeen((int)m_missionId, true);
            Game.INSTANCE.GameData.Save();
            UpdateLock();
            UpdateGraphics();
            m_unlocked.transform.FindChild("UnlockParticles").GetComponent<ParticleSystem>().Play();
            Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.treasuretransformswoosh);
        }
        else if (message != string.Empty)
        {
            // Shown only when the failed ad reports a non-empty message; otherwise the failure
            // shows nothing.
            MessageGUIManager.INSTANCE.QueuePopMessage(new GUIMessage("VIDEO_FAILED", "ERROR", "\n\nsomething went wrong\nplease try again", string.Empty));
        }
    }

    void LateGameStart()
    {
        OTCore.INSTANCE.Ads.State = OTAds.eState.Hide;
        Game.INSTANCE.OnMissionStart(m_missionId);
    }

    void UpdateLock()
    {
        if (OTCore.IsCheating)
        {
            m_lockType = eLockType.unlocked;
        }
        else
        {
            switch (Waves.GetMission(m_missionId).MissionType)
            {
                case eMissionType.free: // always unlocked?
                    m_lockType = eLockType.unlocked;
                    break;
                case eMissionType.normal:	// locked?
                    // Normal missions unlock in sequence: any progress on mission n-1 unlocks
                    // mission n, and mission 0 is never locked. Example: mission 3 stays locked
                    // while mission 2 is at 0%.
                    if ((int)m_missionId != 0 && Game.INSTANCE.GameData.GetMissionPercent((int)m_missionId - 1) == 0)
                    {
                        m_lockType = eLockType.locked;
                    }
                    else
                    {
                        m_lockType = eLockType.unlocked;
                    }

                    break;
                case eMissionType.premium: // premium locked?
                    // Owning no-ads, the everything-free flag or having watched this mission's
                    // video each unlocks a premium mission.
                    if (Game.INSTANCE.GameData.HasNoAds.Value || Game.INSTANCE.GameData.EverythingFree.Value || Game.INSTANCE.GameData.IsMissionVideoSeen((int)m_missionId))
                    {
                        m_lockType = eLockType.unlocked;
                    }
                    else
                    {
                        m_lockType = eLockType.premiumlocked;
                    }

                    break;
            }
        }
    }

}
