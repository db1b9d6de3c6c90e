/*
 * Shows video ads through Unity Ads. InitImpl initializes the service with the game id where the
 * platform supports it. CreateVideo shows an ad only when ads are active, the settings XML is
 * loaded, ads are not blocked and Unity Ads is ready, and it reports the outcome through
 * m_onVideoAdComplete.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class OTMultiUnityAds : OTAds 
{
	protected override void InitImpl(string gameid, string adID)
	{
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize(gameid, false);
        }
	}

	public override void CreateVideo(VideoAdCompleteDelegate onVideoAdComplete)
	{
		m_onVideoAdComplete = onVideoAdComplete;

		if (m_isActive && m_isXMLLoaded && !m_areAdsBlocked && Advertisement.isReady())
		{
			ShowOptions options = new ShowOptions();
			options.pause = true;
		
			// The callback reads m_onVideoAdComplete only when the ad ends, so a later CreateVideo
			// call changes who hears this ad's result.
			options.resultCallback = result =>
			{
				if (m_onVideoAdComplete != null)
				{
					switch(result)
					{
						case ShowResult.Failed:
							m_onVideoAdComplete(false, "video ad\nfailed\n\nplease try again");
							break;
						case ShowResult.Skipped:
							m_onVideoAdComplete(false, "video ad\nskipped\n\nplease try again");
							break;
						case ShowResult.Finished:
							m_onVideoAdComplete(true, string.Empty);
							break;
					}
				}

				Debug.Log(result.ToString());
			};

			Advertisement.Show(null, options);
		}
		else
		{
			if (m_onVideoAdComplete != null)
			{
				// When several checks fail, the first one in this order sets the message: XML,
				// active, blocked, then readiness.
				if (!m_isXMLLoaded)
				{
					m_onVideoAdComplete(false, "settings xml\ncould not load");
				}
				else if (!m_isActive)
				{
					m_onVideoAdComplete(false, "video ads\nnot active\n\nplease try again");
				}
				else if (m_areAdsBlocked)
				{
					m_onVideoAdComplete(false, "ads are\nblocked");
				}
				else if (!Advertisement.isReady())
				{
					m_onVideoAdComplete(false, "advertisements\nare not ready\n\nplease try again");
				}
			}
		}
	}
}
