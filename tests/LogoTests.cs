using UnityEngine;
using Xunit;

// The splash logos, which end by loading the level "Game".
public class LogoTests
{
	// The splash scene: the logo with its toast, and the full-screen fade.
	private static void Splash()
	{
		Scene.Make("Fade", null, typeof(SpriteRenderer), typeof(OTSpriteFade));
		GameObject logo = Scene.Make("Logo");
		Scene.Make("Toast", logo.transform, typeof(SpriteRenderer));
		logo.AddComponent<LogoBlack>();
	}

	[Fact]
	public void SplashLoadsTheGameOnceAfterFourSecondsAndTheFade()
	{
		Scene.Reset();
		Splash();
		Assert.True(OTCore.IsCreated);
		UnityHost.Run(5f);
		Assert.Empty(Application.LoadedLevels);
		UnityHost.Run(0.2f);
		Assert.Equal(new[] { "Game" }, Application.LoadedLevels);
		UnityHost.Run(2f);
		Assert.Single(Application.LoadedLevels);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void KeySkipsTheSplashOnlyAfterTheFadeIn()
	{
		Scene.Reset();
		Splash();
		Scene.Frames(1);
		Input.PressKey(KeyCode.Escape);
		UnityHost.Run(1f);
		Input.PressKey(KeyCode.Escape);
		UnityHost.Run(1.05f);
		Assert.Empty(Application.LoadedLevels);
		UnityHost.Run(0.1f);
		Assert.Equal(new[] { "Game" }, Application.LoadedLevels);
	}

	[Fact]
	public void OtherSplashesLoadTheGameToo()
	{
		// The toast logo: its timeline ends at 5 s.
		Scene.Reset();
		Scene.Make("IxviraText", null, typeof(TextMesh));
		Scene.Make("Toast", null, typeof(Logo));
		UnityHost.Run(4.9f);
		Assert.Empty(Application.LoadedLevels);
		UnityHost.Run(0.2f);
		Assert.Equal(new[] { "Game" }, Application.LoadedLevels);

		// The cartoon logo: a tap skips it after the fade.
		Scene.Reset();
		Scene.Make("Fade", null, typeof(SpriteRenderer), typeof(OTSpriteFade));
		GameObject toon = Scene.Make("Toon");
		Scene.Make("LogoCamera", toon.transform, typeof(Camera));
		toon.AddComponent<LogoToon>();
		UnityHost.Run(1f);
		Input.Tap(new Vector2(10f, 10f));
		UnityHost.Run(1.2f);
		Assert.Equal(new[] { "Game" }, Application.LoadedLevels);

		// The 3D logo waits 31 s unless a key is pressed.
		Scene.Reset();
		Scene.Make("Fade", null, typeof(SpriteRenderer), typeof(OTSpriteFade));
		Scene.Make("Camera", null, typeof(Camera));
		Scene.Make("Logo3D", null, typeof(Logo3D));
		UnityHost.Run(32.2f);
		Assert.Equal(new[] { "Game" }, Application.LoadedLevels);
		Assert.Empty(Debug.Errors);
	}
}
