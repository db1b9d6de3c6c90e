using UnityEngine;
using Xunit;

// The settings screen (music, SFX, recording, analytics, sign-in, cheat codes, credits).
public class SettingsScreenTests
{
	// The settings screen as the scene holds it: a pivot with its buttons and checkboxes.
	internal static SettingsGUIManager Settings()
	{
		GameObject root = Scene.Make("Settings");
		Transform pivot = Scene.Make("Pivot", root.transform, typeof(OTGUIScreenAlign)).transform;
		foreach (string name in new[] { "GameCenterBtn", "GooglePlayBtn", "BackButton", "CreditsButton" })
			Scene.Button(name, pivot);
		foreach (string name in new[] { "MusicCheck", "SfxCheck", "RecordingCheck", "AnalyticsCheck" })
		{
			GameObject check = Scene.Make(name, pivot);
			check.SetActive(false);
			Scene.Make("idle", check.transform, typeof(SpriteRenderer));
			Scene.Make("active", check.transform, typeof(SpriteRenderer));
			check.AddComponent<OTSpriteCheckbox>();
			check.SetActive(true);
		}
		return root.AddComponent<SettingsGUIManager>();
	}

	// The program started, with the settings screen opened from the menu and its input unlocked.
	internal static Transform Open()
	{
		MenuGUIManager menu = MenuTests.Start();
		Transform pivot = Settings().transform.FindChild("Pivot");
		Scene.Messages();
		UnityHost.Run(2f);
		Scene.Click(menu.transform.FindChild("Buttons").FindChild("settings"));
		UnityHost.Run(1.5f);
		return pivot;
	}

	private static OTSpriteCheckbox Check(Transform pivot, string name)
	{
		OTSpriteCheckbox check = pivot.FindChild(name).GetComponent<OTSpriteCheckbox>();
		Scene.Call(check, "OnClick");
		return check;
	}

	private static void Keys(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
			Input.PressKey(key);
		Scene.Frames(1);
	}

	[Fact]
	public void TogglesAreSavedAndShownOnTheNextStart()
	{
		Scene.Reset();
		Transform pivot = Open();
		Assert.Equal(OTSpriteCheckbox.eState.active, pivot.FindChild("MusicCheck").GetComponent<OTSpriteCheckbox>().State);
		// The recorder is not available on Android: its toggle is hidden.
		Assert.False(pivot.FindChild("RecordingCheck").gameObject.activeSelf);

		Assert.Equal(OTSpriteCheckbox.eState.idle, Check(pivot, "MusicCheck").State);
		Check(pivot, "SfxCheck");
		Assert.False(Game.INSTANCE.GameData.HasMusic.Value);
		Assert.Equal(0f, Scene.Get<AudioSource>(Game.INSTANCE.GameMusic, "m_ambient").volume);
		Assert.False(Scene.Get<bool>(Game.INSTANCE.Sounds, "m_isEnabled"));

		// Back (Escape) slides the screen out and brings the menu back.
		Input.PressKey(KeyCode.Escape);
		UnityHost.Run(0.8f);
		Assert.False(pivot.gameObject.activeSelf);
		Assert.True(MenuGUIManager.INSTANCE.IsVisible);

		pivot = Open();
		Assert.False(Game.INSTANCE.GameData.HasMusic.Value);
		Assert.Equal(OTSpriteCheckbox.eState.idle, pivot.FindChild("MusicCheck").GetComponent<OTSpriteCheckbox>().State);
		Assert.Equal(OTSpriteCheckbox.eState.idle, pivot.FindChild("SfxCheck").GetComponent<OTSpriteCheckbox>().State);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void AnalyticsOptOutIsSentLastAndOptInFirst()
	{
		Scene.Reset();
		Transform pivot = Open();
		var sent = AndroidGoogleAnalytics.instance.SentEvents;
		Assert.Equal(OTSpriteCheckbox.eState.active, pivot.FindChild("AnalyticsCheck").GetComponent<OTSpriteCheckbox>().State);

		Check(pivot, "AnalyticsCheck");
		Assert.Equal(("analytics", "enable", "false"), sent[sent.Count - 1]);
		Assert.Equal(0, PlayerPrefs.GetInt(OTAnalytics.HAS_ANALYTICS_PREF, 1));
		// The screen says why the data is wanted.
		Scene.Frames(1);
		Assert.Equal("ANALYTICS", MessageTests.Shown().Text);

		// Started opted out, opting in starts tracking and sends its event.
		pivot = Open();
		sent = AndroidGoogleAnalytics.instance.SentEvents;
		Check(pivot, "AnalyticsCheck");
		Assert.Equal(("analytics", "enable", "true"), Assert.Single(sent));
		Assert.True(OTCore.INSTANCE.Analytics.HasAnalytics);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void SignInButtonsConnectAndFollowTheConnection()
	{
		Scene.Reset();
		Transform pivot = Open();
		OTSpriteButton googlePlay = pivot.FindChild("GooglePlayBtn").GetComponent<OTSpriteButton>();
		// Signed in at start: the buttons are disabled.
		Assert.False(googlePlay.enabled);

		GooglePlayConnection.instance.disconnect();
		Assert.True(googlePlay.enabled);
		Assert.True(pivot.FindChild("GameCenterBtn").GetComponent<OTSpriteButton>().enabled);

		Scene.Click(googlePlay);
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.False(googlePlay.enabled);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void CheatCodesAreHeldKeysWhileTheScreenIsOpen()
	{
		Scene.Reset();
		Transform pivot = Open();
		Keys(KeyCode.T, KeyCode.O, KeyCode.A, KeyCode.S);
		Assert.True(OTCore.IsCheating);
		UnityHost.Run(0.8f);
		Assert.False(pivot.gameObject.activeSelf);
		Assert.True(MenuGUIManager.INSTANCE.IsVisible);
		// Closed screen: no cheat.
		Keys(KeyCode.R, KeyCode.E, KeyCode.S, KeyCode.T);
		Assert.True(OTCore.IsCheating);

		Open();
		Keys(KeyCode.P, KeyCode.A, KeyCode.T, KeyCode.C, KeyCode.H);
		Assert.Equal(100, Game.INSTANCE.GameData.GetMissionPercent(2));

		// Reset: progress and the unlock are gone, also on the next start.
		Open();
		Assert.Equal(100, Game.INSTANCE.GameData.GetMissionPercent(2));
		Keys(KeyCode.R, KeyCode.E, KeyCode.S, KeyCode.T);
		Assert.False(OTCore.IsCheating);
		Assert.Equal(0, Game.INSTANCE.GameData.GetMissionPercent(2));
		Open();
		Assert.Equal(0, Game.INSTANCE.GameData.GetMissionPercent(2));
		PlayScene.OneButtonScreen();
		Keys(KeyCode.K, KeyCode.A, KeyCode.R, KeyCode.O, KeyCode.E);
		Assert.Equal(eMission.karaoke, Constants.ForcedMission);
		Assert.True(OTCore.INSTANCE.GUI.IsGameUIHidden);
		Assert.True(OneButtonGUIManager.INSTANCE.IsShowing);
		Assert.Empty(Debug.Errors);
	}
}
