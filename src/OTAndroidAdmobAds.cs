/*
 * Shows AdMob banners on Android and keeps at most one banner in m_currentAd. UpdateShow creates
 * the banner on demand or shows it, and defers through ShowOnLoad until it loads. UpdateHide hides
 * a loaded banner that is on screen, and CreateBanner destroys any old banner first.
 */
using UnityEngine;

public class OTAndroidAdmobAds : OTAds 
{
	private GoogleMobileAdBanner m_currentAd;

	protected override void InitImpl(string gameid, string adid)
	{
		AndroidAdMobController.instance.Init(Constants.AdMobBannerAdUnitId);
	}

	protected override void UpdateHide()
	{
		if (m_currentAd == null)
		{
			return;
		}

		if (m_currentAd.IsLoaded && m_currentAd.IsOnScreen)
		{
			m_currentAd.Hide();
		}
	}

	protected override void UpdateShow()
	{
		if (m_currentAd == null)
		{
			CreateBanner(true);
		}
		else if (!m_currentAd.IsOnScreen)
		{
			if (m_currentAd.IsLoaded)
			{
				m_currentAd.Show();
			}
			else
			{
				// The banner is not loaded yet, so it is asked to appear as soon as loading
				// completes.
				m_currentAd.ShowOnLoad = true;
			}
		}
	}

	protected override void CreateBanner(bool showOnLoad)
	{
		if (m_currentAd != null)
		{
			DestroyBanner();
		}

		
		m_currentAd = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
		m_currentAd.ShowOnLoad = showOnLoad;

	}

	protected override void DestroyBanner()
	{
		if (m_currentAd != null)
		{
			AndroidAdMobController.instance.DestroyBanner(m_currentAd.id);
			m_currentAd = null;
		}
	}
}
