// Stand-in for the iAd plugin: a banner (see AdBanner) that sends AD_LOADED_ACTION (no data) when it loads.
public class iAdBanner : AdBanner
{
	public iAdBanner(int id) : base(id)
	{
	}

	internal override void Load()
	{
		base.Load();
		dispatchEvent(iAdBannerView.AD_LOADED_ACTION);
	}
}
