/*
 * Shows a tutorial panel over a darkened overlay and closes it on a button click or the Escape
 * key, recording that the tutorial was seen. Awake registers the single instance and hides the
 * panel's three children. Show locks the GUI briefly, fades the overlay in and springs the panel
 * up from zero scale. Hide shrinks the panel, and after the same 0.25 seconds Deactivate hides the
 * children, clears the flag and fades the overlay out.
 */
using UnityEngine;
using System.Collections.Generic;		// For List<>.
using System.Text;						// For multiline text.

public class TutorialGUIManager : MonoBehaviour
{
    #region Member Variables.

    /// <summary>
    /// Stays true through the closing tween until Deactivate runs.
    /// </summary>
    bool m_isShowing;


    #endregion


    #region Static Variables.

    static TutorialGUIManager m_instance = null;


    #endregion


    #region Accessors/Mutators.

    public bool IsShowing
    {
        get { return m_isShowing; }
    }
    public static TutorialGUIManager INSTANCE
    {
        get { return m_instance; }
    }

    #endregion


    #region Mono Funtions.

    void Awake()
    {
        // Cache instance.
        m_instance = this;

        // Assign listeners.
        transform.FindChild("Button").GetComponent<OTSpriteButton>().DelOnClick = Hide;


        // Hide.
        transform.FindChild("Button").gameObject.SetActive(false);
        transform.FindChild("Tutorial_01").gameObject.SetActive(false);
        transform.FindChild("results_0").gameObject.SetActive(false);
    }


    // Called every late update.
    void LateUpdate()
    {
        // If escape is pressed and the menu is active go back.
        if (Input.GetKeyDown(KeyCode.Escape) && !OTCore.INSTANCE.GUI.IsGUILocked && m_isShowing)
        {
            // Show and Hide each lock the GUI for 0.5 seconds, so Escape is ignored during the
            // opening tween and cannot start a second Hide right after the first.
            Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.close);
            Hide();
        }
    }

    #endregion


    #region Public Functions.

    public void Show()
    {
        m_isShowing = true;
        Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.click);

        // Prevent pausing.
        OTCore.INSTANCE.GUI.SetGUILocked(true, 0.5f);

        // Change the overlay.
        OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeIn, 0.25f, new Color(0f, 0f, 0f, 0.75f), eSortingLayer.UI, 10, eLayer.GUI);

        // Scale up.
        this.transform.localScale = Vector3.zero;
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.25f, "easetype", iTween.EaseType.spring));

        // Show.
        transform.FindChild("Button").gameObject.SetActive(true);
        transform.FindChild("Tutorial_01").gameObject.SetActive(true);
        transform.FindChild("results_0").gameObject.SetActive(true);
    }

    #endregion


    #region Private Functions.

    /// <summary>
    /// The Deactivate delay equals the tween time, so the children are hidden only after the panel
    /// has shrunk.
    /// </summary>
    void Hide()
    {
        // Prevent pausing.
        OTCore.INSTANCE.GUI.SetGUILocked(true, 0.5f);

        // Scale down.
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.25f, "easetype", iTween.EaseType.easeInBack));

        // Deactivate invoke.
        Invoke("Deactivate", 0.25f);
    }


    // Called when hide is complete.
    void Deactivate()
    {
        // Saw.
        Game.INSTANCE.GameData.SawTutorial.Value = true;

        // Not showing.
        m_isShowing = false;

        // Change the overlay.
        OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, 0.25f, new Color(0f, 0f, 0f, 0.75f), eSortingLayer.UI, 10, eLayer.GUI);

        // Hide.
        transform.FindChild("Button").gameObject.SetActive(false);
        transform.FindChild("Tutorial_01").gameObject.SetActive(false);
        transform.FindChild("results_0").gameObject.SetActive(false);
    }


    #endregion
}
