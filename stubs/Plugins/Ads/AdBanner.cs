// Stand-in helper for the ad plugins: a banner; it loads on the frame after it is made, appearing then if ShowOnLoad is set.
using UnionAssets.FLE;

public class AdBanner : EventDispatcherBase
{
	private readonly int m_id;
	private bool m_isLoaded;
	private bool m_isOnScreen;

	public bool ShowOnLoad;

	public AdBanner(int id)
	{
		m_id = id;
	}

	public int id { get { return m_id; } }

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

	// The ad arrived (its controller, the frame after creation).
	internal virtual void Load()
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
