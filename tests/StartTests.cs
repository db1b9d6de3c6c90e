using UnityEngine;
using Xunit;

// Job 1: the start-up of OTCore and its Android services.
public class StartTests
{
	[Fact]
	public void GameBringsUpOTCoreWithItsAndroidServices()
	{
		Scene.Reset();
		Scene.Game();
		Scene.Frames(10);

		OTCore core = OTCore.INSTANCE;
		Assert.IsType<OTAndroidEngine>(core.Engine);
		Assert.IsType<OTAndroidLeaderboard>(core.Leaderboard);
		Assert.IsType<OTAndroidAchievement>(core.Achievement);
		Assert.IsType<OTAndroidIAP>(core.IAP);
		Assert.IsType<OTAndroidRate>(core.Rate);
		Assert.IsType<OTAndroidAnalytics>(core.Analytics);
		Assert.IsType<OTAndroidAdmobAds>(core.Ads);
		Assert.IsType<OTMultiUnityAds>(core.VideoAds);
		Assert.Equal(3f, core.XML.GetInt("videoad", "nbsurvivalforad"));
		Assert.Empty(Debug.Errors);
	}
}
