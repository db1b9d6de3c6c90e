// Stand-in for the AdMob plugin: a banner's size.
public enum GADBannerSize
{
	SMART_BANNER
}
