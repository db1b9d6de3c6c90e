using UnityEngine;
using Xunit;

// The main menu (its buttons, the rate prompt every 5th start, the quit dialog on Back).
public class MenuTests
{
	// A start of the program with the cameras, the Game and the menu; the menu shows itself after 2 s.
	internal static MenuGUIManager Start()
	{
		UnityHost.Reset();
		Scene.Cameras();
		Scene.Game();
		MenuGUIManager menu = Scene.Menu();
		Scene.Frames(1);
		return menu;
	}

	private static OTSpriteButton Button(MenuGUIManager menu, string name)
	{
		return menu.transform.FindChild("Buttons").FindChild(name).GetComponent<OTSpriteButton>();
	}

	[Fact]
	public void MenuSlidesInAndItsButtonsOpenTheirScreens()
	{
		Scene.Reset();
		MenuGUIManager menu = Start();
		SettingsGUIManager settings = SettingsScreenTests.Settings();
		Transform title = menu.transform.FindChild("Title");
		Assert.False(title.gameObject.activeSelf);

		// After the 2 s fade the title starts one screen height (2 x 1.28) above its spot and slides down in 0.75 s.
		UnityHost.Run(2f);
		Assert.True(menu.IsVisible);
		Assert.True(title.position.y > 1.28f + 1f);
		UnityHost.Run(0.2f);
		Assert.InRange(title.position.y, 1.29f, 1.28f + 2.56f);
		UnityHost.Run(0.56f);
		Assert.Equal(1.28f, title.position.y, 3);

		Scene.Click(Button(menu, "leaderboards"));
		Scene.Click(Button(menu, "achievements"));
		Assert.Equal(1, GooglePlayManager.instance.LeaderBoardsUIShown);
		Assert.Equal(1, GooglePlayManager.instance.AchievementsUIShown);

		Scene.Click(Button(menu, "settings"));
		Assert.False(menu.IsVisible);
		Assert.True(settings.transform.FindChild("Pivot").gameObject.activeSelf);
		UnityHost.Run(1f);
		Assert.False(title.gameObject.activeSelf);
		Assert.Contains(("Main Menu", "Button Click", "Settings"), AndroidGoogleAnalytics.instance.SentEvents);
		Assert.Contains(AndroidGoogleAnalytics.instance.SentEvents, e => e.Category == "Main Menu" && e.Action == "Visible Time");
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void RateDialogOpensEveryFifthStartUntilAnswered()
	{
		Scene.Reset();
		for (int run = 1; run <= 4; run++)
		{
			Start();
			UnityHost.Run(2f);
			Assert.Empty(BaseDialog.Open);
		}

		// 5th start: the rate popup; "remind me" keeps it coming back on the 10th.
		Start();
		UnityHost.Run(2f);
		AndroidRateUsPopUp popup = Assert.IsType<AndroidRateUsPopUp>(Assert.Single(BaseDialog.Open));
		Assert.Equal(Constants.rateTitle, popup.Title);
		popup.Answer(AndroidDialogResult.REMIND);
		Assert.False(Game.INSTANCE.GameData.SawRate.Value);

		PlayerPrefs.SetInt("AppRun", 9);
		Start();
		UnityHost.Run(2f);
		Assert.IsType<AndroidRateUsPopUp>(Assert.Single(BaseDialog.Open)).Answer(AndroidDialogResult.DECLINED);
		Assert.True(Game.INSTANCE.GameData.SawRate.Value);

		// Answered: no more prompt on the 15th start.
		PlayerPrefs.SetInt("AppRun", 14);
		Start();
		UnityHost.Run(2f);
		Assert.Equal(15, Game.INSTANCE.GameData.NbAppRun.Value);
		Assert.Empty(BaseDialog.Open);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void BackAsksBeforeQuittingAndOnlyPositiveQuits()
	{
		Scene.Reset();
		Start();
		// Not while the menu is still hidden.
		Input.PressKey(KeyCode.Escape);
		Scene.Frames(1);
		Assert.Empty(BaseDialog.Open);

		UnityHost.Run(2f);
		Input.PressKey(KeyCode.Escape);
		Scene.Frames(1);
		Input.PressKey(KeyCode.Escape);
		Scene.Frames(1);
		BaseDialog dialog = Assert.IsType<AndroidDialog>(Assert.Single(BaseDialog.Open));
		Assert.Equal("Quit?", dialog.Title);
		dialog.Answer(AndroidDialogResult.NO);
		Scene.Frames(2);
		Assert.False(Application.IsQuitRequested);

		UnityHost.Run(0.3f);
		Input.PressKey(KeyCode.Escape);
		Scene.Frames(1);
		Assert.Single(BaseDialog.Open).Answer(AndroidDialogResult.POSITIVE);
		Scene.Frames(1);
		Assert.True(Application.IsQuitRequested);
		Assert.Empty(Debug.Errors);
	}
}
