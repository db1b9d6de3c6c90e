/*
 * Keeps a settings XML document up to date. Init loads the cached copy from PlayerPrefs, or the
 * bundled resource the first time, and then starts a state machine in Update. In the idle state
 * the download starts if the network is reachable. A good download replaces the cache, is parsed
 * again, and reaches listeners in the downloaded state. Failures and 30 s timeouts go to the error
 * state, which returns to idle after 30 s to try again. Listeners get the document when they
 * register if it exists, and again after every load. GetFloat and GetInt read attributes from
 * top-level nodes.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System;
using System.Collections.Generic;
using System.Globalization;

/*
 * OTOnlineXML
 * 
 * This component downloads an XML and updates the stored version in player prefs.
 * 
 */
public class OTOnlineXML : MonoBehaviour 
{
	//-----------------------------------------------------------------------------------------------
	public delegate void XMLDownloadedDelegate(XmlDocument xml);

    private enum eState
    {
        /// <summary>
        /// Update ignores none, so nothing happens before Init.
        /// </summary>
        none = -1,
        idle,
        downloading,
        downloaded,
        done,
        error,
        qty
    }
    
    /// <summary>
    /// The PlayerPrefs key for the cached XML text. It outlives the app session.
    /// </summary>
    private const string c_localSaveName = "SETTINGSXML";
    private const float c_downloadTimeout = 30;
	private const float c_errorTimeout = 30;

	/// <summary>
	/// Time spent in the current state. The State setter resets it.
	/// </summary>
	private float m_stateTimer = 0;
    private XmlDocument m_document;
    private string m_localXMLPath = string.Empty;
    private string m_XMLURL = string.Empty;
    private eState m_state = eState.none;
    /// <summary>
    /// Listeners are never removed, and each one is called after every load.
    /// </summary>
    private List<XMLDownloadedDelegate> m_downloadedDelegates = new List<XMLDownloadedDelegate>();

	//-----------------------------------------------------------------------------------------------
    private eState State
    {
        set
        {
            m_stateTimer = 0;
            m_state = value;
        }
    }

	//-----------------------------------------------------------------------------------------------
	private void Update()
    {
        m_stateTimer += Time.deltaTime;

        // Every state except none and qty has a handler.
        switch (m_state)
        {
            case eState.idle: UpdateIdle(); break;
            case eState.downloading: UpdateDownloading(); break;
            case eState.downloaded: UpdateDownloaded(); break;
            case eState.done: UpdateDone(); break;
            case eState.error: UpdateError(); break;
        }
    }

	//-----------------------------------------------------------------------------------------------
	public void Init(string LocalPath, string XMLURL)
    {
        // A second Init only logs an error. It still reloads the document and restarts from idle.
        if (m_state != eState.none)
        {
            Debug.LogError("Invalid state for init");
        }

        m_localXMLPath = LocalPath;
        m_XMLURL = XMLURL;
        // The document is loaded before the state machine starts, so readers have settings before
        // any download.
        InitLocalXML();
        State = eState.idle;
    }

	//-----------------------------------------------------------------------------------------------
	public void RegisterXMLDownloadedDelegate(XMLDownloadedDelegate del)
    {
        m_downloadedDelegates.Add(del);
        // A late registration is served at once, so no listener misses a document that is already
        // loaded.
        if (m_document != null)
        {
            del(m_document);
        }
    }

	//-----------------------------------------------------------------------------------------------
	public float GetFloat(string childName, string attributeName)
    {
		// Both getters return 0 before Init.
		if (m_document == null)
        {
			return 0;
        }

		float val = 0;
        try
        {
            // Only the first node with the given name is read.
            XmlNode node = m_document.FirstChild;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == childName)
                {
                    string value = child.Attributes.GetNamedItem(attributeName).Value;
                    // Exact "1.0" and "0.0" are matched as text. Other values are read with the
                    // document's own number format (a dot), whatever the device's locale.
                    if (value == "1.0")
                    {
                        val = 1;
                    }
                    else if (value == "0.0")
                    {
                        val = 0;
                    }
                    else
                    {
						// A value that fails to parse leaves val at 0. For example, "2.5" gives
						// 2.5 and "abc" gives 0.
						float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out val);

                    }

                    break;
                }
            }
        }
        catch (Exception)
        {
        }

        // A missing node also returns 0. A missing attribute throws, the catch handles it, and 0
        // is returned.
        return val;
    }

	//-----------------------------------------------------------------------------------------------
	public float GetInt(string childName, string attributeName)
    {
		if (m_document == null)
        {
			return 0;
        }

		int val = 0;
        try
        {
            XmlNode node = m_document.FirstChild;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == childName)
                {
                    string value = child.Attributes.GetNamedItem(attributeName).Value;
					// Parsed with the device's current culture. The int result is returned as a
					// float.
					int.TryParse(value, out val);

                    break;
                }
            }
        }
        catch (Exception)
        {
        }

        return val;
    }

    //-----------------------------------------------------------------------------------------------
    private void InitLocalXML()
    {
        // Load Settings XML
        string localXmlString = PlayerPrefs.GetString(c_localSaveName,string.Empty);
        // An empty cache means first launch, or nothing has been saved yet.
        if (localXmlString == string.Empty)
        {
            // The path is relative to a Resources folder. If the asset is missing, the next line
            // throws.
            TextAsset assetText = Resources.Load<TextAsset>(m_localXMLPath); // load XML
            localXmlString = assetText.text;

            // Store in prefs in case we dont get called for updated XML later
            PlayerPrefs.SetString(c_localSaveName, localXmlString);
        }

        m_document = new XmlDocument();
        // Malformed XML in the cache throws here, and the exception propagates to the caller.
        m_document.LoadXml(localXmlString);
        // Listeners are notified on every load. This includes the load inside FetchXML, which
        // comes before UpdateDownloaded notifies them again.
        foreach (XMLDownloadedDelegate del in m_downloadedDelegates)
        {
            del(m_document);
        }
    }

    //-----------------------------------------------------------------------------------------------
    private void UpdateIdle()
    {
        // With no network, the state waits out the error timeout instead of starting a request.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("XML no internet ...");
            State = eState.error;
            return;
        }

        // ok to try download
        StartCoroutine("FetchXML");
        // The coroutine and this state are set in the same frame, so the timeout clock starts with
        // the request.
        State = eState.downloading;
    }

	//-----------------------------------------------------------------------------------------------
	private void UpdateDownloading()
    {
        // Download failure timeout
		if (m_stateTimer >= c_downloadTimeout)
        {
            // Stops the pending request. A late reply can then not change the state after the
            // timeout.
            StopAllCoroutines();

            Debug.Log("XML download timeout ...");
            State = eState.error;
            return;
        }
    }

	//-----------------------------------------------------------------------------------------------
	private void UpdateDownloaded()
    {
        // Runs one frame after the coroutine finishes, giving listeners a second call with the new
        // document.
        foreach (XMLDownloadedDelegate del in m_downloadedDelegates)
        {
            del(m_document);
        }
        // Done has no handler, so after one good download there are no more fetches this session.
        State = eState.done;
    }

	//-----------------------------------------------------------------------------------------------
	private void UpdateDone()
    {
    }

	//-----------------------------------------------------------------------------------------------
	private void UpdateError()
    {
		if (m_stateTimer >= c_errorTimeout)
        {
            // Set directly, not through the State setter. UpdateIdle resets the timer when it
            // changes state.
            m_state = eState.idle;
        }
    }

    //-----------------------------------------------------------------------------------------------
    private IEnumerator FetchXML()
    {
        WWW www = new WWW(m_XMLURL);
        // Waits until the request finishes or fails; the timeout in UpdateDownloading can stop it
        // first.
        yield return www;

        try
        {
            if (www.error == null)
            {
                // Parsed before it is saved, so a broken download throws into the error state and the
                // copy in use stays; a good one becomes the local copy used on the next launch.
                new XmlDocument().LoadXml(www.text);
                PlayerPrefs.SetString(c_localSaveName, www.text);
                InitLocalXML();
                // A state change from inside the coroutine is picked up by the next Update.
                State = eState.downloaded;
            }
            else
            {
                Debug.Log("XML ERR: " + www.error);
                State = eState.error;
            }
        }
        catch (Exception e)
        {
            Debug.Log("XML ERR: " + e.Message);
            // Parse errors from the test parse or from InitLocalXML end here, like a network
            // error.
            State = eState.error;
        }
    }
}
