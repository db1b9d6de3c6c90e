using UnityEngine;


public class OTCore : MonoBehaviour
{
	private static bool m_isCreated = false;

	private OTEngine m_engine = null;

	private OTOnlineXML m_xml = null;

	private OTGUI m_gui = null;

	private OTTime m_time = null;

	private OTLeaderboard m_leaderboard = null;

	private OTAchievement m_achievement = null;

	private OTAds m_ads = null;
	private OTAds m_videoAds = null;

	private OTAnalytics m_analytics = null;

	private OTOverlay m_overlay = null;

	private OTIAP m_iap = null;

	private OTRate m_rate = null;

	private OTRecorder m_recorder = null;
	
	private static bool m_isCheating = false;
	private static bool m_isScreenshot = false;
	private static bool m_isAppQuitting = false;

	private static OTCore m_instance = null;
	public static OTCore INSTANCE 
	{ 
		get 
		{ 
			if (m_instance == null)
			{
				Create();
			}
			
			return m_instance; 
		} 
	}

	public OTEngine Engine { get { return m_engine; }}

	public OTOnlineXML XML { get { return m_xml; }}

	public OTGUI GUI { get { return m_gui; }}

	public OTTime Time { get { return m_time; }}

	public OTLeaderboard Leaderboard { get { return m_leaderboard; }}

	public OTAchievement Achievement { get { return m_achievement; }}

	public OTAds Ads { get { return m_ads; }}
	public OTAds VideoAds { get { return m_videoAds; }}

	public OTAnalytics Analytics { get { return m_analytics; }}

	public OTOverlay Overlay { get { return m_overlay; }}

	public OTIAP IAP { get { return m_iap; }}

	public OTRate Rate { get { return m_rate; }}

	public OTRecorder Recorder { get { return m_recorder; }}

	public static bool IsCreated { get { return m_isCreated; }}

	public static bool IsCheating { get { return m_isCheating; } set { m_isCheating = value; } }
	public static bool IsScreenshot { get { return m_isScreenshot; } set { m_isScreenshot = value; } }

	public static bool IsAppQuitting { get { return m_isAppQuitting; } }
	
	public static void Create()
	{
		if (GameObject.Find("_OT") == null)
		{
			GameObject obj = new GameObject("_OT");
			obj.AddComponent<OTCore>();
			
			DontDestroyOnLoad(obj);

			m_isCreated = true;
		}
	}

	private void Awake()
	{
		m_instance = this;

		Input.multiTouchEnabled = false;
		Input.simulateMouseWithTouches = false;

		#if UNITY_ANDROID
		m_engine = AddService<OTAndroidEngine>() as OTEngine;
		#elif UNITY_IOS || UNITY_IPHONE
		m_engine = AddService<OTIOSEngine>() as OTEngine;
		#else
		m_engine = AddService<OTEngine>() as OTEngine;
		#endif

		m_xml = AddService<OTOnlineXML>() as OTOnlineXML;
		m_xml.Init(string.Format(Constants.settingsPathFormat, Constants.platformExtension), string.Format(Constants.settingsURLFormat, Constants.platformExtension));

		m_gui = AddService<OTGUI>() as OTGUI;
		m_time = AddService<OTTime>() as OTTime;
		m_overlay = AddService<OTOverlay>() as OTOverlay;


		#if UNITY_ANDROID
		m_leaderboard = AddService<OTAndroidLeaderboard>() as OTLeaderboard;
		m_achievement = AddService<OTAndroidAchievement>() as OTAchievement;
		m_iap = AddService<OTAndroidIAP>() as OTIAP;
		m_rate = AddService<OTAndroidRate>() as OTRate;
		m_analytics = AddService<OTAndroidAnalytics>() as OTAnalytics;
		m_recorder = AddService<OTRecorder>() as OTRecorder;

		m_ads = AddService<OTAndroidAdmobAds>() as OTAds;
		m_ads.Init(string.Empty, Constants.AdMobBannerAdUnitId);

		#elif UNITY_IOS || UNITY_IPHONE
		m_leaderboard = AddService<OTIOSLeaderboard>() as OTLeaderboard;
		m_achievement = AddService<OTIOSAchievement>() as OTAchievement;
		m_iap = AddService<OTIOSIAP>() as OTIAP;
		m_rate = AddService<OTIOSRate>() as OTRate;
		m_analytics = AddService<OTAnalytics>() as OTAnalytics;
		m_recorder = AddService<OTRecorder>() as OTRecorder;

		m_ads = AddService<OTIOSiAds>() as OTAds;
		m_ads.Init(string.Empty, Constants.iAdBannerID);
		#else
		m_leaderboard = AddService<OTLeaderboard>() as OTLeaderboard;
		m_achievement = AddService<OTAchievement>() as OTAchievement;
		m_iap = AddService<OTIAP>() as OTIAP;
		m_rate = AddService<OTRate>() as OTRate;
		m_analytics = AddService<OTAnalytics>() as OTAnalytics;
		m_recorder = AddService<OTRecorder>() as OTRecorder;

		m_ads = AddService<OTAds>() as OTAds;
		#endif

		m_videoAds = AddService<OTMultiUnityAds>() as OTAds;
		m_videoAds.Init(Constants.UnityAdsGameIdAndroid, Constants.UnityAdsID);
	}

	private void OnApplicationQuit()
	{
		m_isAppQuitting = true;
	}
	
	private Component AddService<T>()
	{
		GameObject serviceObject = new GameObject(typeof(T).ToString());
		serviceObject.transform.parent = this.transform;

		return serviceObject.AddComponent(typeof(T));
	}
}
