/*
 * Checks what the Game brings up at start and the timing rules of OTGUI and OTTime. Each test
 * resets the scene, makes the Game, and steps the host with UnityHost.Run or Scene.Frames before
 * asserting. The services, store, sign-in, GUI lock and time scale are each read through
 * OTCore.INSTANCE or the plugins' instances.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The start-up of OTCore and its Android services, and the OTGUI/OTTime rules every screen rests on.
public class StartTests
{
	[Fact]
	public void GameBringsUpOTCoreWithItsAndroidServices()
	{
		Scene.Reset();
		Scene.Game();
		// Ten frames of 0.02 s each, the step set in Scene, let start-up run.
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
		// 3 is the bundled value, because Scene.Reset points the settings download at a port where
		// nothing listens.
		Assert.Equal(3f, core.XML.GetInt("videoad", "nbsurvivalforad"));

		// Signed in, tracking, the banner made hidden with the AdMob id, video ads ready.
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.True(core.Engine.IsPlayerConnected());
		Assert.Equal(1, AndroidGoogleAnalytics.instance.StartTrackingCalls);
		Assert.Equal(Constants.AdMobBannerAdUnitId, Assert.Single(AndroidAdMobController.instance.InitIds));
		GoogleMobileAdBanner banner = Assert.Single(AndroidAdMobController.instance.Banners);
		Assert.True(banner.IsLoaded && !banner.IsOnScreen);
		Assert.Contains(Constants.UnityAdsGameIdAndroid, Advertisement.InitializedGameIds);
		Assert.True(Advertisement.isReady());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TheShopInTheSceneConnectsTheStoreAtStart()
	{
		Scene.Reset();
		Scene.Game();
		Scene.Shop();
		// The shop is made after the Game, and two frames let its start connect the store.
		Scene.Frames(2);

		AndroidInAppPurchaseManager store = AndroidInAppPurchaseManager.instance;
		Assert.True(store.IsConnected);
		Assert.Equal(new[] { Constants.IAP_noads, Constants.IAP_skincthulhu }, store.Products);
		Assert.True(OTIAP.isInited);
		Assert.False(OTCore.INSTANCE.IAP.IsProductPurchased(Constants.IAP_noads));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void SignInReportsDisconnectAndReconnect()
	{
		Scene.Reset();
		Scene.Game();
		OTEngine engine = OTCore.INSTANCE.Engine;
		// A nullable flag, so Assert.False fails if the event never fired.
		bool? heard = null;
		engine.OnPlayerConnect += isConnected => heard = isConnected;

		engine.Disconnect();
		Assert.False(heard);
		Assert.False(engine.IsPlayerConnected());
		engine.Init();
		Assert.True(heard);
		Assert.True(engine.IsPlayerConnected());
	}

	[Fact]
	public void AGUILockEndsAfterItsTimeoutEvenWhileTheGameIsPausedButAMessageKeepsItLocked()
	{
		Scene.Reset();
		Scene.Game();
		OTGUI gui = OTCore.INSTANCE.GUI;
		// The game is paused, yet the 1 s lock is still on at 0.9 s and off at 1.1 s, so the
		// timeout keeps counting while paused.
		OTCore.INSTANCE.Time.State = OTTime.eState.paused;
		gui.SetGUILocked(true, 1f);
		UnityHost.Run(0.9f);
		Assert.True(gui.IsGUILocked);
		UnityHost.Run(0.2f);
		Assert.False(gui.IsGUILocked);

		// No timeout: locked until unlocked by hand.
		gui.SetGUILocked(true);
		UnityHost.Run(5f);
		Assert.True(gui.IsGUILocked);
		gui.SetGUILocked(false);
		Assert.False(gui.IsGUILocked);

		// While a message is shown the lock outlives its 0.5 s timeout. Clearing the message ends
		// it at once, since the timeout has passed.
		gui.SetDisplayingMsg(true);
		gui.SetGUILocked(true, 0.5f);
		UnityHost.Run(1f);
		Assert.True(gui.IsGUILocked);
		gui.SetDisplayingMsg(false);
		Assert.False(gui.IsGUILocked);
	}

	[Fact]
	public void PausedGameTimeStandsStillAndResumesAtItsScale()
	{
		Scene.Reset();
		Scene.Game();
		OTTime time = OTCore.INSTANCE.Time;
		time.Target = 0.5f;
		// One second lets the scale reach its 0.5 target.
		UnityHost.Run(1f);
		Assert.Equal(0.5f, time.TimeScale);

		float appTime = time.ApplicationTime, fixedTime = time.FixedTime;
		time.State = OTTime.eState.paused;
		UnityHost.Run(2f);
		Assert.Equal(0f, time.TimeScale);
		Assert.Equal(0f, time.DeltaTime);
		Assert.Equal(0f, time.FixedDeltaTime);
		Assert.Equal(appTime, time.ApplicationTime, 3);
		Assert.Equal(fixedTime, time.FixedTime, 3);

		time.State = OTTime.eState.normal;
		UnityHost.Run(1f);
		Assert.Equal(0.5f, time.TimeScale);
		// 0.01 is the 0.02 s frame times the 0.5 scale.
		Assert.Equal(0.01f, time.DeltaTime, 5);
		// Application and fixed time each advance a full second here, although the scale is 0.5.
		Assert.Equal(appTime + 1f, time.ApplicationTime, 3);
		Assert.Equal(fixedTime + 1f, time.FixedTime, 3);
	}
}
