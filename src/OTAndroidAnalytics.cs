/*
 * Sends Android analytics through the Google Analytics plugin, gated by HasAnalytics. Tracking
 * starts in Start or on the first SendEvent, and m_isInitialized keeps StartTracking from running
 * twice.
 */
using UnityEngine;

public class OTAndroidAnalytics : OTAnalytics 
{
	private bool m_isInitialized = false;

	private void Start()
	{
		if (HasAnalytics)
		{
			Initialize();
		}
	}

	public override bool IsEnabled()
	{
		return true;
	}

	public override void SendEvent(string category, string action, string label)
	{
		if (HasAnalytics)
		{
			// An event sent before initialization triggers initialization and is then sent.
			if (!m_isInitialized)
			{
				Initialize();
			}
			AndroidGoogleAnalytics.instance.SendEvent(category, action, label);
		}
	}

	private void Initialize()
	{
		if (m_isInitialized)
		{
			return;
		}
		
		m_isInitialized = true;

		AndroidGoogleAnalytics.instance.StartTracking();
	}
}
