// Stand-in for the AdMob plugin: makes and destroys banners, keeping the live ones; a banner loads on the next frame.
using System.Collections.Generic;
using UnityEngine;

public class AndroidAdMobController : PluginSingleton<AndroidAdMobController>
{
	private readonly List<string> m_initIds = new List<string>();
	private readonly List<GoogleMobileAdBanner> m_banners = new List<GoogleMobileAdBanner>();
	private int m_lastId;

	// Every Init call's ad unit id, in order.
	public List<string> InitIds { get { return m_initIds; } }

	// The banners made and not destroyed, oldest first.
	public List<GoogleMobileAdBanner> Banners { get { return m_banners; } }

	public void Init(string adUnitId)
	{
		m_initIds.Add(adUnitId);
		Debug.Log("AdMob: initialised with " + adUnitId);
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		m_lastId++;
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner(m_lastId);
		m_banners.Add(banner);
		return banner;
	}

	public void DestroyBanner(int id)
	{
		GoogleMobileAdBanner banner = m_banners.Find(b => b.id == id);
		if (banner != null)
		{
			banner.Remove();
			m_banners.Remove(banner);
		}
	}

	private void Update()
	{
		foreach (GoogleMobileAdBanner banner in m_banners.ToArray())
		{
			if (!banner.IsLoaded)
			{
				banner.Load();
			}
		}
	}
}
