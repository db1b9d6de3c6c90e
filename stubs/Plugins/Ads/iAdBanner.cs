// Stand-in for the iAd plugin: a banner; it loads on the frame after it is made, appearing then if ShowOnLoad is set, and sends AD_LOADED_ACTION.
using UnityEngine;
using UnionAssets.FLE;

public class iAdBanner : EventDispatcherBase
{
	private readonly int m_id;
	private readonly TextAnchor m_anchor;
	private bool m_isLoaded;
	private bool m_isOnScreen;

	public bool ShowOnLoad;

	public iAdBanner(int id, TextAnchor anchor)
	{
		m_id = id;
		m_anchor = anchor;
	}

	public int id { get { return m_id; } }

	public TextAnchor Anchor { get { return m_anchor; } }

	public bool IsLoaded { get { return m_isLoaded; } }

	public bool IsOnScreen { get { return m_isOnScreen; } }

	// Puts a loaded banner on screen; an unloaded one stays off.
	public void Show()
	{
		if (m_isLoaded)
		{
			m_isOnScreen = true;
		}
	}

	public void Hide()
	{
		m_isOnScreen = false;
	}

	// The ad arrived (iAdBannerController, the frame after creation): shown if ShowOnLoad, then
	// AD_LOADED_ACTION is sent at once (no data).
	internal void Load()
	{
		m_isLoaded = true;
		if (ShowOnLoad)
		{
			m_isOnScreen = true;
		}
		dispatchEvent(iAdBannerView.AD_LOADED_ACTION);
	}

	// The banner was destroyed: it leaves the screen.
	internal void Remove()
	{
		m_isOnScreen = false;
	}
}
