using System;
using System.Net;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Ads: the banner per screen and per settings document (bannerads, adblock date), no-ads.
public class AdsTests
{
	private static bool BannerOnScreen()
	{
		return AndroidAdMobController.instance.Banners.Exists(banner => banner.IsOnScreen);
	}

	[Fact]
	public void TheBannerComesWithTheSurvivalScreenAndGoesWithIt()
	{
		Scene.Reset();
		Scene.Game();
		var menus = AnalyticsTests.Menus();
		Assert.False(BannerOnScreen());

		Scene.Click(menus.survival);
		Assert.True(BannerOnScreen());

		Scene.Click(menus.back);
		UnityHost.Run(1f);
		Assert.False(BannerOnScreen());
		Assert.Single(AndroidAdMobController.instance.Banners);
		Assert.Empty(Debug.Errors);
	}

	// A screen asks for the banner once the served settings document is in.
	private static bool BannerShownWith(string document)
	{
		Scene.Reset();
		using HttpListener server = SettingsTests.Serve(document);
		Scene.Game();
		Scene.Frames(5);
		OTCore.INSTANCE.Ads.State = OTAds.eState.Show;
		UnityHost.Run(1.5f);
		return BannerOnScreen();
	}

	[Fact]
	public void TheSettingsDocumentDecidesWhetherBannersMayShow()
	{
		int year = DateTime.Now.Year;
		Assert.True(BannerShownWith(SettingsTests.Document(3, "1.0", year - 1)));
		Assert.False(BannerShownWith(SettingsTests.Document(3, "1.0", year - 1, "false")));
		Assert.False(BannerShownWith(SettingsTests.Document(3, "1.0", year + 1)));

		// Blocked ads hold back rewarded videos too.
		string message = null;
		int shows = Advertisement.Shows.Count;
		OTCore.INSTANCE.VideoAds.CreateVideo((done, text) => message = text);
		Assert.Equal("ads are\nblocked", message);
		Assert.Equal(shows, Advertisement.Shows.Count);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void NoAdsKeepsTheBannerOffAndGivesVideoRewardsWithoutAVideo()
	{
		Scene.Reset();
		Scene.Game();
		Game.INSTANCE.GameData.HasNoAds.Value = true;

		// The next start.
		UnityHost.Reset();
		Scene.Game();
		Scene.Frames(5);
		OTCore.INSTANCE.Ads.State = OTAds.eState.Show;
		UnityHost.Run(1.5f);
		Assert.False(BannerOnScreen());

		bool? rewarded = null;
		int shows = Advertisement.Shows.Count;
		Game.INSTANCE.CreateVideoAd((done, text) => rewarded = done);
		Assert.True(rewarded);
		Assert.Equal(shows, Advertisement.Shows.Count);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TheBannerFollowsAStateChangeWithinASecond()
	{
		Scene.Reset();
		Scene.Game();
		// A screen comes and goes before the banner has loaded: it loads showing, and the next tick hides it.
		OTCore.INSTANCE.Ads.State = OTAds.eState.Show;
		OTCore.INSTANCE.Ads.State = OTAds.eState.Hide;
		Scene.Frames(2);
		Assert.True(BannerOnScreen());
		UnityHost.Run(1f);
		Assert.False(BannerOnScreen());
		Assert.Empty(Debug.Errors);
	}
}
