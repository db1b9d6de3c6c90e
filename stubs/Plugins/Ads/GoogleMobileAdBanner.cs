// Stand-in for the AdMob plugin: a banner; it loads on the frame after it is made, appearing then if ShowOnLoad is set.
using UnityEngine;

public class GoogleMobileAdBanner
{
	private readonly int m_id;
	private readonly TextAnchor m_anchor;
	private readonly GADBannerSize m_size;
	private bool m_isLoaded;
	private bool m_isOnScreen;

	public bool ShowOnLoad;

	public GoogleMobileAdBanner(int id, TextAnchor anchor, GADBannerSize size)
	{
		m_id = id;
		m_anchor = anchor;
		m_size = size;
	}

	public int id { get { return m_id; } }

	public TextAnchor Anchor { get { return m_anchor; } }

	public GADBannerSize Size { get { return m_size; } }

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

	// The ad arrived (AndroidAdMobController, the frame after creation).
	internal void Load()
	{
		m_isLoaded = true;
		if (ShowOnLoad)
		{
			m_isOnScreen = true;
		}
	}

	// The banner was destroyed: it leaves the screen.
	internal void Remove()
	{
		m_isOnScreen = false;
	}
}
