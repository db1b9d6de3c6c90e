// Stand-in for Unity Ads: ready after Initialize; a shown video ends at once with NextResult (Finished unless a test sets another).
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		private static readonly List<string> m_initializedGameIds = new List<string>();
		private static readonly List<ShowOptions> m_shows = new List<ShowOptions>();
		private static bool m_isInitialized;

		// Test hook: how every shown video ends, until a test sets another result.
		public static ShowResult NextResult = ShowResult.Finished;

		public static bool isSupported { get { return true; } }

		public static bool allowPrecache;

		// Every Initialize call's game id, in order.
		public static List<string> InitializedGameIds { get { return m_initializedGameIds; } }

		// The options of every Show call, in order.
		public static List<ShowOptions> Shows { get { return m_shows; } }

		public static void Initialize(string appId, bool testMode)
		{
			m_initializedGameIds.Add(appId);
			m_isInitialized = true;
			Debug.Log("Unity Ads: initialised with " + appId);
		}

		// A video is ready once Initialize was called.
		public static bool isReady()
		{
			return m_isInitialized;
		}

		// Plays the video: the callback hears NextResult at once (Failed when not initialized).
		public static void Show(string zoneId, ShowOptions options)
		{
			m_shows.Add(options);
			ShowResult result = m_isInitialized ? NextResult : ShowResult.Failed;
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}
	}
}
