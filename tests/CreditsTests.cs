/*
 * Builds a credits screen from bare objects, with five link buttons, a back button and a version
 * text under a pivot, and drives it from the settings screen. The pivot must start hidden, appear
 * while the settings hide after the credits button is clicked, and show the version as "v" plus
 * Constants.Version. Each link click must open a URL under the studio's site, and no two links may
 * open the same URL.
 */
using UnityEngine;
using Xunit;

// The credits screen, opened from the settings, and its links.
public class CreditsTests
{
	[Fact]
	public void CreditsOpenFromSettingsWithTheirLinksAndGoBack()
	{
		Scene.Reset();
		Transform settings = SettingsScreenTests.Open();
		GameObject root = Scene.Make("Credits");
		Transform pivot = Scene.Make("Pivot", root.transform, typeof(OTGUIScreenAlign)).transform;
		string[] links = { "BtnOT", "BtnSL", "BtnSS", "BtnSSF", "BtnSLC" };
		foreach (string name in links)
			Scene.Button(name, pivot);
		Scene.Button("BackButton", pivot);
		Scene.Make("Version", pivot, typeof(TextMesh));
		root.AddComponent<CreditsGUIManager>();
		// One frame gives the newly added CreditsGUIManager its start-up before the pivot is
		// checked as hidden.
		Scene.Frames(1);
		Assert.False(pivot.gameObject.activeSelf);

		Scene.Click(settings.FindChild("CreditsButton"));
		// 0.8 s lets the screen switch finish before checking which screen is active.
		UnityHost.Run(0.8f);
		Assert.False(settings.gameObject.activeSelf);
		Assert.True(pivot.gameObject.activeSelf);
		Assert.Equal("v" + Constants.Version, pivot.FindChild("Version").GetComponent<TextMesh>().text);

		foreach (string name in links)
			Scene.Click(pivot.FindChild(name));
		Assert.Equal(5, Application.OpenedURLs.Count);
		Assert.All(Application.OpenedURLs, url => Assert.StartsWith("http://www.studio.example/", url));
		// Five distinct entries in a set of the opened URLs mean that each button opened a
		// different link.
		Assert.Equal(5, new System.Collections.Generic.HashSet<string>(Application.OpenedURLs).Count);

		// Back (Escape) once the screen is unlocked: the settings come back.
		UnityHost.Run(1f);
		Input.PressKey(KeyCode.Escape);
		UnityHost.Run(0.8f);
		Assert.False(pivot.gameObject.activeSelf);
		Assert.True(settings.gameObject.activeSelf);
		Assert.Empty(Debug.Errors);
	}
}
