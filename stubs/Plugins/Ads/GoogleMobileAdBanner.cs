// Stand-in for the AdMob plugin: a banner (see AdBanner) of the size it was asked for.
using UnityEngine;

public class GoogleMobileAdBanner : AdBanner
{
	private readonly GADBannerSize m_size;

	public GoogleMobileAdBanner(int id, TextAnchor anchor, GADBannerSize size) : base(id, anchor)
	{
		m_size = size;
	}

	public GADBannerSize Size { get { return m_size; } }
}
