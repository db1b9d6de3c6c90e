/*
 * Each test resets the scene, starts a mission through PlayScene, steps play to a game state and
 * checks what that mission's wave set on the camera, overlay, rain or background. GoHome then
 * pauses and goes home, so the same test can check the effect is undone. Tests that need a shorter
 * run change the wave object that Waves returns and put the old value back in finally, so later
 * tests see the wave unchanged.
 */
using UnityEngine;
using Xunit;

// Weather and camera effects set by a wave (rain, overlay, zoom, translate, spiral, sleepy camera, background).
public class WeatherTests
{
	[Fact]
	public void WaveOverlayAndSpiralRunDuringPlayAndEndWithTheMission()
	{
		Scene.Reset();
		Game game = PlayScene.StartMission(eMission.mushrooms);
		Transform camera = OTCameras.INSTANCE.GameCamera.transform;
		// The scene's gradient sky, redrawn on each camera update.
		MeshFilter sky = Scene.Make("Sky", null, typeof(OTGradientBackground)).GetComponent<MeshFilter>();
		// One frame first, so the sky has built its mesh before that mesh is kept for the identity
		// check below.
		PlayScene.Frame();
		Mesh skyMesh = sky.mesh;
		PlayScene.PlayTo(Game.eState.Gameplay, 5);
		PlayScene.Play(1);
		Assert.Equal(OTOverlay.eEffect.Rainbow, OTCore.INSTANCE.Overlay.CurrentEffect);
		// The spiral's Spin child is on and the camera is rolled off zero while the wave plays.
		Assert.True(camera.FindChild("Spiral").FindChild("Spin").gameObject.activeSelf);
		Assert.NotEqual(0f, camera.localEulerAngles.z);
		// The spinning camera moves the sky's corners in its one mesh; none is made anew.
		Assert.Same(skyMesh, sky.mesh);

		GoHome(game);
		Assert.Equal(OTOverlay.eEffect.None, OTCore.INSTANCE.Overlay.CurrentEffect);
		Assert.False(camera.FindChild("Spiral").FindChild("Spin").gameObject.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void RainFollowsTheWaveStateAndStopsWhenTheMissionEnds()
	{
		Assert.Equal(10f, RainAtIntro(eMission.montease).FindChild("Rain").GetComponent<ParticleSystem>().emissionRate);
		Assert.Equal(50f, RainAtIntro(eMission.brocoline).FindChild("Rain").GetComponent<ParticleSystem>().emissionRate);
		// This reads the rain left by brocoline, the last RainAtIntro call before it.
		Assert.True(PlayScene.Rain.transform.FindChild("Lightning").gameObject.activeSelf);

		// rain_drain throws no falling rain (rate 0), but its splash row, extreme rain, sound and
		// splash are all on.
		Transform rain = RainAtIntro(eMission.rain_drain);
		Assert.Equal(0f, rain.FindChild("Rain").GetComponent<ParticleSystem>().emissionRate);
		Assert.Equal(40f, rain.FindChild("WaterSplash/RainSplashRow_mid").GetComponent<ParticleSystem>().emissionRate);
		Assert.True(rain.FindChild("ExtremeRain").GetChild(0).gameObject.activeSelf);
		Assert.True(rain.GetComponent<AudioSource>().isPlaying);
		Assert.True(rain.FindChild("Splash").GetComponent<ParticleSystem>().isPlaying);

		GoHome(Game.INSTANCE);
		// Going home stops the splash, zeroes its rate and stops the rain sound.
		Assert.False(rain.FindChild("Splash").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(0f, rain.FindChild("Splash").GetComponent<ParticleSystem>().emissionRate);
		Assert.False(rain.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void ZoomAndTranslateFollowTheWaveUntilResults()
	{
		Wave wave = Waves.GetMission(eMission.myopia);
		int projectiles = wave.NbProjectiles;
		try
		{
			// Two projectiles end the wave quickly enough to reach Results within 15 s.
			wave.NbProjectiles = 2;
			Scene.Reset();
			PlayScene.StartMission(eMission.myopia);
			Camera camera = OTCameras.INSTANCE.GameCamera.camera;
			PlayScene.PlayTo(Game.eState.Gameplay, 5);
			// During gameplay the camera zooms to about half size and centres on the mouth; by
			// Results it is back to size 1.28 at x and y 0.
			Assert.InRange(camera.orthographicSize, 0.5f, 0.52f);
			Assert.True(Vector3.Distance(PlayScene.Mouth, camera.transform.position) < 0.05f);

			PlayScene.PlayTo(Game.eState.Results, 15);
			PlayScene.Play(5);
			Assert.Equal(1.28f, camera.orthographicSize, 2);
			Assert.Equal(0f, camera.transform.position.x, 2);
			Assert.Equal(0f, camera.transform.position.y, 2);
		}
		finally
		{
			wave.NbProjectiles = projectiles;
		}
	}

	[Fact]
	public void SleepyCameraHoldsThroughGameplayAndEndAndWakesAtResults()
	{
		Wave wave = Waves.GetMission(eMission.sleepy_shark);
		string pattern = wave.Pattern;
		try
		{
			// A short pattern keeps the run brief enough to reach End within 10 s; the old pattern
			// is restored in finally.
			wave.Pattern = "XX";
			Scene.Reset();
			PlayScene.StartMission(eMission.sleepy_shark);
			Camera camera = OTCameras.INSTANCE.GameCamera.camera;
			// The mask before gameplay is what the camera normally sees; 0 means it draws nothing.
			int seen = camera.cullingMask;
			PlayScene.PlayTo(Game.eState.Gameplay, 5);
			PlayScene.Frame();
			Assert.Equal(0, camera.cullingMask);
			// Opening the mouth brings the view back; closing it during End hides it again until
			// Results.
			PlayScene.MouthOpen = true;
			PlayScene.Play(0.1f);
			Assert.Equal(seen, camera.cullingMask);

			PlayScene.PlayTo(Game.eState.End, 10);
			PlayScene.MouthOpen = false;
			PlayScene.Play(0.1f);
			Assert.Equal(0, camera.cullingMask);
			PlayScene.PlayTo(Game.eState.Results, 4);
			PlayScene.Play(1);
			Assert.Equal(seen, camera.cullingMask);
		}
		finally
		{
			wave.Pattern = pattern;
		}
	}

	[Fact]
	public void BackgroundFollowsTheWaveSkinAndNormalIsTheDefault()
	{
		// Each array is normal, night and retro, in that order; the test mission gets normal as
		// the default.
		Assert.Equal(new[] { true, false, false }, BackgroundAtStart(eMission.test));
		Assert.Equal(new[] { false, false, true }, BackgroundAtStart(eMission.shark_bits));
		Assert.Equal(new[] { false, true, false }, BackgroundAtStart(eMission.shark_night));
		GoHome(Game.INSTANCE);
		Assert.True(PlayScene.Background.m_normal.activeSelf);
		Assert.False(PlayScene.Background.m_night.activeSelf);
	}

	private static bool[] BackgroundAtStart(eMission mission)
	{
		// Each call resets the scene, so only the last mission's background is left when GoHome
		// runs.
		Scene.Reset();
		PlayScene.StartMission(mission);
		BackgroundManager background = PlayScene.Background;
		return new[] { background.m_normal.activeSelf, background.m_night.activeSelf, background.m_retro.activeSelf };
	}

	private static Transform RainAtIntro(eMission mission)
	{
		Scene.Reset();
		PlayScene.StartMission(mission);
		PlayScene.PlayTo(Game.eState.Intro, 2);
		PlayScene.Frame();
		return PlayScene.Rain.transform;
	}

	// Pause, home, and on to the mission menu.
	private static void GoHome(Game game)
	{
		// The pause button is used from gameplay, so play first reaches Gameplay; the last two
		// seconds let the menu finish its transition.
		PlayScene.PlayTo(Game.eState.Gameplay, 5);
		Scene.Click(PlayScene.GameGUI.PauseButton);
		Scene.Click(PlayScene.Child(PlayScene.Pause, "Results/home"));
		Assert.True(PlayScene.PlayUntil(() => game.GameState == Game.eState.None, 5));
		PlayScene.Play(2);
	}
}
