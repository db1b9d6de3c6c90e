// Stand-in for the iAd plugin: a banner (see AdBanner) that sends AD_LOADED_ACTION (no data) when it loads.
using UnityEngine;

public class iAdBanner : AdBanner
{
	public iAdBanner(int id, TextAnchor anchor) : base(id, anchor)
	{
	}

	internal override void Load()
	{
		base.Load();
		dispatchEvent(iAdBannerView.AD_LOADED_ACTION);
	}
}
