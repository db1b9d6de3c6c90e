/*
 * Shows one message panel at a time from two sources. Feed messages are parsed from a downloaded
 * XML document and each is shown once per id on the main menu; error popups are queued by other
 * code. Update dispatches on m_state. Show scales the panel in and marks it showing half a second
 * later. OnBack scales it out, records a feed message as read in PlayerPrefs and calls Hide after
 * 0.75s. OTCore's displaying-message flag is raised in Show and lowered in Hide.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Message record; an empty link hides the link button when the message is shown.
/// </summary>
public class GUIMessage
{
    public string id = string.Empty;
    public string title = string.Empty;
    public string body = string.Empty;
    public string link = string.Empty;

    public GUIMessage(string _id, string _title, string _body, string _link = "")
    {
        id = _id;
        title = _title;
        body = _body;
        link = _link;
    }
}

public class MessageGUIManager : MonoBehaviour
{
    private static MessageGUIManager m_instance = null;

    /// <summary>
    /// xml shows unread feed messages on the main menu; popup drains the queued error messages.
    /// Queuing a popup switches the state, and it switches back once the last popup is closed.
    /// </summary>
    private eState m_state = eState.xml;
    /// <summary>
    /// True from 0.5s after Show until Hide runs; Back, link and Escape input are ignored outside
    /// that window.
    /// </summary>
    private bool m_isShowing = false;
    /// <summary>
    /// Set only after the whole XML feed parses without an exception.
    /// </summary>
    private bool m_isLoaded = false;
    /// <summary>
    /// Set once no unread feed message is found; nothing in this class resets it, so the feed is
    /// not checked again this session.
    /// </summary>
    private bool m_isChecked = false;

    private Transform m_pivot = null;
    private OTText m_title = null;
    private OTText m_body = null;
    /// <summary>
    /// Non-null from Show until OnBack, covering the half second before m_isShowing turns true so
    /// UpdateXML does not show the same message twice.
    /// </summary>
    private GUIMessage m_currentMessage = null;

    private OTSpriteButton m_linkButton = null;

    /// <summary>
    /// Feed messages in document order; popups are kept separately and shown oldest first.
    /// </summary>
    private List<GUIMessage> m_messages = new List<GUIMessage>();
    private List<GUIMessage> m_popMessages = new List<GUIMessage>();

    public enum eState { xml, popup, qty };

    //===========================================================
    //  properties
    //===========================================================

    public bool IsShowing { get { return m_isShowing; } }
    public bool IsLoaded { get { return m_isLoaded; } }
    public static MessageGUIManager INSTANCE { get { return m_instance; } }

    //===========================================================
    //  implementation
    //===========================================================

    void Start()
    {
        m_instance = this;

        m_pivot = transform.FindChild("Pivot");
        m_pivot.FindChild("BackButton").GetComponent<OTSpriteButton>().DelOnClick = OnBack;
        m_pivot.FindChild("BackButton").GetComponent<OTSpriteButton>().CanBeDisabled = false;
        m_linkButton = m_pivot.FindChild("LinkButton").GetComponent<OTSpriteButton>();
        m_linkButton.DelOnClick = OnLink;
        m_linkButton.CanBeDisabled = false;
        m_title = m_pivot.FindChild("Title").GetComponent<OTText>();
        m_body = m_pivot.FindChild("Body").GetComponent<OTText>();

        m_pivot.gameObject.SetActive(false);

        OTCore.INSTANCE.XML.RegisterXMLDownloadedDelegate(OnOnlineXMLDone);
    }

    void Update()
    {
        switch (m_state)
        {
            case eState.xml:
                UpdateXML();
                break;
            case eState.popup:
                UpdatePopup();
                break;
        }
    }

    void LateUpdate()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && m_isShowing)
        {
            Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.close);
            OnBack();
        }
    }

    void UpdateXML()
    {
        // Requires the feed loaded, no panel open or opening, the feed not yet exhausted and the
        // main menu visible, so MenuGUIManager must exist by then.
        if (m_isLoaded && !m_isShowing && m_currentMessage == null && !m_isChecked && MenuGUIManager.INSTANCE.IsVisible)
        {
            GUIMessage msg = GetNewMessage();

            if (msg == null)
            {
                m_isChecked = true;
            }
            else
            {
                Show(msg, eState.xml);
            }
        }
    }

    void UpdatePopup()
    {
        if (m_popMessages.Count > 0 && !m_isShowing && !OTCore.INSTANCE.GUI.IsGUILocked)
        {
            // The oldest popup is shown and removed; the next one waits until Hide clears
            // m_isShowing and the GUI lock has lapsed.
            GUIMessage msg = m_popMessages[0];
            Show(msg, eState.popup);
            m_popMessages.RemoveAt(0);
        }
        else if (m_popMessages.Count == 0 && m_currentMessage == null)
        {
            // Returning to xml needs an empty queue and no open message; OnBack clears
            // m_currentMessage at once, so this can happen before the panel's Hide.
            m_state = eState.xml;
        }
    }

    GUIMessage GetNewMessage()
    {
        if(m_messages.Count == 0)
        {
            return null;
        }

        foreach(GUIMessage msg in m_messages)
        {
            // A missing key reads as 0, meaning unread. Example: with messages a and b and
            // msgread_a set to 1, b is returned.
            if(PlayerPrefs.GetInt("msgread_" + msg.id, 0)==0)
            {
                return msg;
            }
        }

        return null;
    }

    void OnOnlineXMLDone(System.Xml.XmlDocument xml)
    {
        try
        {
            // Only children of the document's first node are scanned; each element under a
            // messages node becomes one message, and an absent attribute stays empty.
            System.Xml.XmlNode rootNode = xml.FirstChild;

            foreach (System.Xml.XmlNode node in rootNode.ChildNodes)
            {
                if (node != null && node.Name == "messages" && node.ChildNodes != null && node.ChildNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in node.ChildNodes)
                    {
                        string id = string.Empty;
                        string title = string.Empty;
                        string body = string.Empty;
                        string link = string.Empty;

                        if (element.HasAttribute("id")) id = element.Attributes.GetNamedItem("id").Value;
                        if (element.HasAttribute("title")) title = element.Attributes.GetNamedItem("title").Value;
                        if (element.HasAttribute("body")) body = element.Attributes.GetNamedItem("body").Value;
                        if (element.HasAttribute("link")) link = element.Attributes.GetNamedItem("link").Value;

                        GUIMessage msg = new GUIMessage(id, title, body, link);
                        m_messages.Add(msg);
                    }
                }
            }

            // An exception anywhere above skips this line, so UpdateXML never shows feed messages
            // from that download.
            m_isLoaded = true;
        }
        catch (System.Exception)
        {
        }
    }

    void OnBack()
    {
        // Ignores presses while the panel is still opening or has already closed.
        if (!m_isShowing)
        {
            return;
        }

        m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.25f, "easetype", iTween.EaseType.easeInBack) );

        // Only feed messages with an id are marked read, even while a popup waits; popups are never persisted.
        if (m_currentMessage != null && m_messages.Contains(m_currentMessage) && m_currentMessage.id != string.Empty)
        {
            PlayerPrefs.SetInt("msgread_" + m_currentMessage.id, 1);
        }

        m_currentMessage = null;

        // Hide runs after the 0.25s shrink, and m_isShowing stays true until then so no new
        // message starts mid-close.
        Invoke("Hide", 0.75f);
    }

    void OnLink()
    {
        if (!m_isShowing || m_currentMessage == null)
        {
            return;
        }

        // The click is recorded by message id before the link is checked.
        OTCore.INSTANCE.Analytics.SendEvent("message", "link_click", m_currentMessage.id);

        if (m_currentMessage.link != string.Empty)
        {
            Application.OpenURL(m_currentMessage.link);
        }
    }

    void Hide()
    {
        m_isShowing = false;
        m_pivot.gameObject.SetActive(false);

        // Lowers the flag raised in Show.
        OTCore.INSTANCE.GUI.SetDisplayingMsg(false);
    }

    void LateShowing()
    {
        m_isShowing = true;
    }

    void Show(GUIMessage msg, eState state)
    {
        // Show called from UpdatePopup keeps the popup state, and called from UpdateXML keeps the
        // xml state.
        m_state = state;

        Invoke("LateShowing", 0.5f);
        OTCore.INSTANCE.GUI.SetDisplayingMsg(true);

        Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.click);
        m_pivot.gameObject.SetActive(true);

        m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;

        m_currentMessage = msg;

        m_title.Text = m_currentMessage.title;
        m_body.Text = m_currentMessage.body;

        m_linkButton.gameObject.SetActive(m_currentMessage.link != string.Empty);

        // This half-second lock also holds UpdatePopup back, since it waits for the GUI to be
        // unlocked.
        OTCore.INSTANCE.GUI.SetGUILocked(true, 0.5f);

        // The panel grows from zero to full scale over 0.25s; OnBack shrinks it back to zero.
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.25f, "easetype", iTween.EaseType.spring));
    }

    public void QueuePopMessage(GUIMessage msg)
    {
        m_popMessages.Add(msg);
        // Switching now makes Update stop checking the feed until the queue drains; the popup
        // appears once no message is open and the GUI is unlocked.
        m_state = eState.popup;
    }
		
}
