/*
 * Runs iOS iAd banners and interstitials. One banner lives in m_iAdBanner and is created on
 * demand, shown or hidden; its load events re-check m_state so a banner loading while ads are
 * hidden stays off. Interstitials follow m_interstitialState: init starts loading, the loaded
 * event marks the ad ready, CreateInterstitial shows a ready ad, finishing reloads, and failure
 * drops back to idle.
 */
using UnityEngine;
using UnionAssets.FLE;

public class OTIOSiAds : OTAds 
{
	private iAdBanner m_iAdBanner;

	public override void CreateInterstitial(InterstitialAdCompleteDelegate OnInterstitialAdComplete)
	{
		m_onInterstitialAdComplete = OnInterstitialAdComplete;

		// Only idle and ready act here. In loading or showing the call does nothing now, and the
		// stored callback waits for a later finish or failure event.
		switch(m_interstitialState)
		{
			case eInterstitialState.idle:
				m_interstitialState = eInterstitialState.loading;
				// From idle a new load starts, but the caller is told at once that no ad is ready.
				// The callback is then dropped, so this load's own events do not report to it.
				iAdBannerController.instance.LoadInterstitialAd();
				if (m_onInterstitialAdComplete != null)
				{
					m_onInterstitialAdComplete(false, "Interstitial ad\nnot ready\n\nplease try again");
				}
				m_onInterstitialAdComplete = null;
				break;
			case eInterstitialState.ready:
				m_interstitialState = eInterstitialState.showing;
				iAdBannerController.instance.ShowInterstitialAd();
				break;
		}
	}

	protected override void InitImpl(string gameid, string adid)
	{
		iAdBannerController.instance.addEventListener(iAdBannerController.INTERSTITIAL_AD_DID_LOAD_ACTION, OnInterstitialLoaded);
		iAdBannerController.instance.addEventListener(iAdBannerController.INTERSTITIAL_AD_ACTION_DID_FINISH, OnInterstitialFinish);
		iAdBannerController.instance.addEventListener(iAdBannerController.INTERSTITIAL_AD_WILL_LOAD, OnInterstitialWillLoad);
		iAdBannerController.instance.addEventListener(iAdBannerController.INTERSTITIAL_FAILED, OnInterstitialFail);

		m_interstitialState = eInterstitialState.loading;
		iAdBannerController.instance.LoadInterstitialAd();
	}

	protected override void UpdateHide()
	{
		if (m_iAdBanner == null)
		{
			return;
		}
		
		if (m_iAdBanner.IsLoaded && m_iAdBanner.IsOnScreen)
		{
			m_iAdBanner.Hide();
		}
	}

	protected override void UpdateShow()
	{
		if (m_iAdBanner == null)
		{
			CreateBanner(true);
		}
		else if (!m_iAdBanner.IsOnScreen)
		{
			if (m_iAdBanner.IsLoaded)
			{
				m_iAdBanner.Show();
			}
			else
			{
				m_iAdBanner.ShowOnLoad = true;
			}
		}
	}

	protected override void CreateBanner(bool showOnLoad)
	{
		if (m_iAdBanner != null)
		{
			DestroyBanner();
		}

		m_iAdBanner = iAdBannerController.instance.CreateAdBanner(TextAnchor.UpperCenter);
		m_iAdBanner.addEventListener(iAdBannerView.FAIL_TO_RECEIVE_AD, OnFailToReceiveAd);
		m_iAdBanner.addEventListener(iAdBannerView.AD_LOADED_ACTION, OnAdLoaded);
		m_iAdBanner.addEventListener(iAdBannerView.AD_VIEW_LOADED_ACTION, OnViewLoaded);
		m_iAdBanner.addEventListener(iAdBannerView.AD_VIEW_ACTION_BEGIN, OnViewActionBegin);
		m_iAdBanner.addEventListener(iAdBannerView.AD_VIEW_ACTION_FINISHED, OnViewActionFinished);
		m_iAdBanner.ShowOnLoad = showOnLoad;
	}

	protected override void DestroyBanner()
	{
		if (m_iAdBanner != null)
		{
			iAdBannerController.instance.DestroyBanner(m_iAdBanner.id);
			m_iAdBanner = null;
		}
	}

	private void OnFailToReceiveAd(CEvent e)
	{}

	private void OnViewActionBegin (CEvent e)
	{}

	private void OnViewActionFinished (CEvent e)
	{}

	private void OnAdLoaded (CEvent e)
	{ 
		// When m_state is Hide, the newly loaded banner is hidden and ShowOnLoad is cleared, so it
		// appears later only through UpdateShow.
		if (m_iAdBanner != null && m_state == eState.Hide)
		{
			m_iAdBanner.ShowOnLoad = false;
			m_iAdBanner.Hide();
		}
	}

	private void OnViewLoaded (CEvent e)
	{ 
		if (m_iAdBanner != null && m_state == eState.Hide)
		{
			m_iAdBanner.ShowOnLoad = false;
		}
	}

	private void OnInterstitialLoaded()
	{
		Debug.Log("OnInterstitialLoaded");
		
		m_interstitialState = eInterstitialState.ready;
	}
	
	private void OnInterstitialFinish()
	{
		Debug.Log("OnInterstitialFinish");
		
		if (m_onInterstitialAdComplete != null)
		{
			m_onInterstitialAdComplete(true, string.Empty);
		}
		
		m_onInterstitialAdComplete = null;
		
		// Each finished interstitial queues the next load at once, so the state cycles loading,
		// ready, showing, then loading again.
		m_interstitialState = eInterstitialState.loading;
		iAdBannerController.instance.LoadInterstitialAd();
	}
	
	private void OnInterstitialWillLoad()
	{
		Debug.Log("OnInterstitialWillLoad");
		
		m_interstitialState = eInterstitialState.loading;
	}
	
	private void OnInterstitialFail()
	{
		Debug.Log("OnInterstitialFail");
		
		if (m_onInterstitialAdComplete != null)
		{
			m_onInterstitialAdComplete(false, "Interstitial failed\n\nplease try again");
		}
		
		m_onInterstitialAdComplete = null;
		// Failure returns to idle, so the next CreateInterstitial starts a fresh load instead of
		// waiting.
		m_interstitialState = eInterstitialState.idle;
	}

}
