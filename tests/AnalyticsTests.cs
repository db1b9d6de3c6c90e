using System.Linq;
using UnityEngine;
using Xunit;

// Analytics events (OTAndroidAnalytics) and the player's opt-out.
public class AnalyticsTests
{
	// The main menu and the survival select screen as the scene holds them, after the menu has come in;
	// gives the menu's survival button and the survival screen's back button.
	internal static (OTSpriteButton survival, OTSpriteButton back) Menus()
	{
		Scene.Cameras();
		Transform survival = Scene.Menu().transform.FindChild("Buttons/survival");
		Transform back = SurvivalScene.SelectScreen().transform.FindChild("Pivot/BackBtn");
		UnityHost.Run(2.5f);
		Assert.True(MenuGUIManager.INSTANCE.IsVisible);
		return (survival.GetComponent<OTSpriteButton>(), back.GetComponent<OTSpriteButton>());
	}

	[Fact]
	public void AMenuTapReachesAnalytics()
	{
		Scene.Reset();
		Scene.Game();
		var menus = Menus();

		Scene.Click(menus.survival);

		Assert.Equal(1, AndroidGoogleAnalytics.instance.StartTrackingCalls);
		Assert.Contains(("Main Menu", "Button Click", "Survival"), AndroidGoogleAnalytics.instance.SentEvents);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void AfterOptingOutNothingIsSentNowNorAfterARestart()
	{
		Scene.Reset();
		Scene.Game();
		var menus = Menus();
		OTCore.INSTANCE.Analytics.HasAnalytics = false;
		Scene.Click(menus.survival);
		Assert.Empty(AndroidGoogleAnalytics.instance.SentEvents);

		// The choice is kept: the next start tracks nothing and sends nothing.
		UnityHost.Reset();
		Scene.Game();
		menus = Menus();
		Scene.Click(menus.survival);
		UnityHost.Run(1f);
		Assert.False(OTCore.INSTANCE.Analytics.HasAnalytics);
		Assert.Equal(0, AndroidGoogleAnalytics.instance.StartTrackingCalls);
		Assert.Empty(AndroidGoogleAnalytics.instance.SentEvents);
		Assert.Empty(Debug.Errors);
	}
}
