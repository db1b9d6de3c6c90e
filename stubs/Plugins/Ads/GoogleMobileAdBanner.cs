// Stand-in for the AdMob plugin: a banner (see AdBanner).
public class GoogleMobileAdBanner : AdBanner
{
	public GoogleMobileAdBanner(int id) : base(id)
	{
	}
}
