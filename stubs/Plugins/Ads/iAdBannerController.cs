// Stand-in for the iAd plugin: banners (each loads on the next frame) and interstitials (load and finish at once when asked).
using System.Collections.Generic;
using UnityEngine;

public class iAdBannerController : PluginSingleton<iAdBannerController>
{
	public const string INTERSTITIAL_AD_DID_LOAD_ACTION = "interstitial_ad_did_load_action";
	public const string INTERSTITIAL_AD_ACTION_DID_FINISH = "interstitial_ad_action_did_finish";
	public const string INTERSTITIAL_AD_WILL_LOAD = "interstitial_ad_will_load";
	public const string INTERSTITIAL_FAILED = "interstitial_failed";

	private readonly List<iAdBanner> m_banners = new List<iAdBanner>();
	private int m_lastId;

	// Sends INTERSTITIAL_AD_WILL_LOAD, then INTERSTITIAL_AD_DID_LOAD_ACTION, at once (no data).
	public void LoadInterstitialAd()
	{
		dispatchEvent(INTERSTITIAL_AD_WILL_LOAD);
		dispatchEvent(INTERSTITIAL_AD_DID_LOAD_ACTION);
	}

	// The player watches and closes it: INTERSTITIAL_AD_ACTION_DID_FINISH is sent at once (no data).
	public void ShowInterstitialAd()
	{
		dispatchEvent(INTERSTITIAL_AD_ACTION_DID_FINISH);
	}

	public iAdBanner CreateAdBanner(TextAnchor anchor)
	{
		m_lastId++;
		iAdBanner banner = new iAdBanner(m_lastId);
		m_banners.Add(banner);
		return banner;
	}

	public void DestroyBanner(int id)
	{
		iAdBanner banner = m_banners.Find(b => b.id == id);
		if (banner != null)
		{
			banner.Remove();
			m_banners.Remove(banner);
		}
	}

	private void Update()
	{
		foreach (iAdBanner banner in m_banners.ToArray())
		{
			if (!banner.IsLoaded)
			{
				banner.Load();
			}
		}
	}
}
