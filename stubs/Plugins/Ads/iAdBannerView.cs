// Stand-in for the iAd plugin: the names of a banner's events.
public static class iAdBannerView
{
	public const string FAIL_TO_RECEIVE_AD = "fail_to_receive_ad";
	public const string AD_LOADED_ACTION = "ad_loaded_action";
	public const string AD_VIEW_LOADED_ACTION = "ad_view_loaded_action";
	public const string AD_VIEW_ACTION_BEGIN = "ad_view_action_begin";
	public const string AD_VIEW_ACTION_FINISHED = "ad_view_action_finished";
}
