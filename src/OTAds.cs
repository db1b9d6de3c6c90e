/*
 * Base class for ad back-ends; subclasses override InitImpl, CreateBanner, DestroyBanner,
 * UpdateHide and UpdateShow. Init calls the subclass setup, creates a hidden banner and subscribes
 * to the online settings XML. After Init, Update calls UpdateHide or UpdateShow once per second,
 * depending on the current state. The State setter forces Hide while ads are inactive, while the
 * XML has not loaded, while an ad block is on, or while banners are switched off. Video and
 * interstitial requests report success at once unless a subclass overrides them.
 */
using UnityEngine;
using System.Xml;
using System;

/**
 * OTAds
 * 
 * Used as an interface for ad services.  Contains helper methods and variables.
 * 
 */
public class OTAds : MonoBehaviour
{
	public enum eState
	{
		Hide,
		Show
	};

    public enum eInterstitialState
    {
        idle,
        loading,
        ready,
        showing
    }

	public delegate void VideoAdCompleteDelegate(bool didComplete, string message);

    public delegate void InterstitialAdCompleteDelegate(bool didComplete, string message);

	//-----------------------------------------------------------------------------------------------
	protected VideoAdCompleteDelegate m_onVideoAdComplete;
    protected InterstitialAdCompleteDelegate m_onInterstitialAdComplete;

	protected eState m_state = eState.Hide;
    protected eInterstitialState m_interstitialState = eInterstitialState.idle;
    /// <summary>
    /// Seconds since the last periodic UpdateState; it is compared with c_tickTime.
    /// </summary>
    private float m_tickCounter = 0;
    protected bool m_isActive = true;
    private const float c_tickTime = 1;
    /// <summary>
    /// Set at the end of Init. Until then Update does nothing.
    /// </summary>
    private bool m_isInit = false;
    protected bool m_isXMLLoaded = false;
    /// <summary>
    /// Set by a dated "adblock" node. Nothing here sets it back to false.
    /// </summary>
    protected bool m_areAdsBlocked = false;
    protected bool m_areBannerActive = true;

	//-----------------------------------------------------------------------------------------------
	public bool IsActive
	{
		get{ return m_isActive; }
		set
		{
			Debug.LogWarning("Ads active="+value);
			m_isActive =value;
		}
	}

    //-----------------------------------------------------------------------------------------------
    public eState State
    {
        set 
        {
            // When a requested state is refused, the state becomes Hide without an immediate
            // UpdateState call. UpdateHide then runs on the next one-second tick.
            if(!m_isActive || !m_isXMLLoaded || m_areAdsBlocked || !m_areBannerActive)
            {
                m_state = eState.Hide;
                return;
            }

            m_state = value;
            // Resetting the counter puts the next periodic update a full second after the
            // immediate one.
            m_tickCounter = 0;
            UpdateState();
        }
    }

    //-----------------------------------------------------------------------------------------------
    public eInterstitialState InterstitialState
    {
        get { return m_interstitialState; }
    }

	//-----------------------------------------------------------------------------------------------
	public virtual void CreateVideo(VideoAdCompleteDelegate OnVideoAdComplete)
	{
		if (OnVideoAdComplete != null){
			// The base class has no ad service, so it reports a finished ad with an empty message
			// straight away.
			OnVideoAdComplete(true, string.Empty);
		}
	}

	//-----------------------------------------------------------------------------------------------
    public virtual void CreateInterstitial(InterstitialAdCompleteDelegate OnInterstitialAdComplete)
	{
		if (OnInterstitialAdComplete != null){
			OnInterstitialAdComplete(true, string.Empty);
		}
	}

	//-----------------------------------------------------------------------------------------------
	protected virtual void InitImpl(string gameid, string adid)
	{
	}

    //-----------------------------------------------------------------------------------------------
    protected virtual void UpdateHide()
    {
	}

	//-----------------------------------------------------------------------------------------------
	protected virtual void UpdateShow()
    {
	}

	//-----------------------------------------------------------------------------------------------
	protected virtual void CreateBanner(bool showOnLoad)
	{
	}

	//-----------------------------------------------------------------------------------------------
	protected virtual void DestroyBanner()
	{
	}

	//-----------------------------------------------------------------------------------------------
	public void Init(string gameid, string adid)
    {
		InitImpl(gameid, adid);
		CreateBanner(false);

        // If the settings document is already loaded, registering calls OnOnlineXMLDone at once.
        // So the ad flags can be set before Init returns.
        OTCore.INSTANCE.XML.RegisterXMLDownloadedDelegate(new OTOnlineXML.XMLDownloadedDelegate(OnOnlineXMLDone));
        m_isInit = true;
    }

	//-----------------------------------------------------------------------------------------------
	void Update()
    {
        if(!m_isInit)
        {
            return;
        }

        // With c_tickTime = 1, a 60 fps game calls UpdateState about every 60 frames.
        m_tickCounter += Time.deltaTime;
        if (m_tickCounter >= c_tickTime)
        {
            UpdateState();
            m_tickCounter = 0;
        }
    }

    //-----------------------------------------------------------------------------------------------
    void UpdateState()
    {
        switch(m_state)
        {
            case eState.Hide:
                {
                    UpdateHide();
                    break;
                }
            case eState.Show:
                {
                    UpdateShow();
                    break;
                }
        }
    }

    //-----------------------------------------------------------------------------------------------
    void OnOnlineXMLDone(XmlDocument xml)
    {
        try
        {
            // The settings are read from the children of the document's first node.
            XmlNode node = xml.FirstChild;
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes[i].Name == "adblock")
                {
                    XmlNode blockNode = node.ChildNodes[i];
                    // A missing attribute throws. The catch below then skips the rest of the scan
                    // and m_isXMLLoaded stays as it was.
                    string day = blockNode.Attributes.GetNamedItem("day").Value;
                    string month = blockNode.Attributes.GetNamedItem("month").Value;
                    string year = blockNode.Attributes.GetNamedItem("year").Value;

                    // Ads stay blocked while local time is before midnight at the start of the
                    // given date. int.Parse throws on text that is not a number.
                    if (DateTime.Now < new DateTime(int.Parse(year), int.Parse(month), int.Parse(day)))
                    {
                        Debug.Log("Ads are blocked!");
                        m_areAdsBlocked = true;
                    }
                }

                if (node.ChildNodes[i].Name == "bannerads")
                {
                    XmlNode banner = node.ChildNodes[i];
                    // Any value other than exactly "true", including "True", switches banners off.
                    m_areBannerActive = banner.Attributes.GetNamedItem("active").Value == "true";
                }
            }

            // Set only when the whole scan succeeds. Flags set before an exception keep their new
            // values.
            m_isXMLLoaded = true;
        }
        catch (Exception)
        {
        }
    }
}
