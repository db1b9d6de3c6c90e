using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Survival: modes, video ad every N games, waves, finish screen, best per mode, restart and home.
public class SurvivalTests
{
	[Fact]
	public void SurvivalFromTheMenuPlaysToTheFinishScreenAndATapRestarts()
	{
		Scene.Reset();
		Game game = SurvivalScene.Build();
		PlayScene.Play(2);
		Scene.Click(PlayScene.Child(PlayScene.Menu, "Buttons/survival"));
		PlayScene.Play(1.6f);
		Scene.Click(PlayScene.Child(SurvivalScene.Select, "Pivot/ClassicBtn"));
		PlayScene.MouthOpen = true;
		PlayScene.PlayTo(Game.eState.Gameplay, 10);
		Assert.Equal(Game.eMode.survival, game.Mode);
		Assert.Same(Waves.GetSurvival(eSurvival.classic, 0), game.GetCurrentWave());
		Player player = game.Player;
		Assert.True(PlayScene.PlayUntil(() => player.TotalProjectilesEaten.Count >= 3, 20));
		PlayScene.MouthOpen = false;
		PlayScene.PlayTo(Game.eState.None, 20);
		SurvivalScene.FinishIsWaiting();
		int eaten = player.TotalProjectilesEaten.Count;
		Assert.Equal(eaten.ToString(), PlayScene.Child(SurvivalScene.Finish, "Results/ScoreVal").GetComponent<OTText>().Text);
		Assert.Equal(eaten, game.GameData.HighSurvivalScore.Value);
		Assert.Equal(eaten, new GameData().HighSurvivalScore.Value);

		// A tap anywhere starts a new classic run.
		Input.ClickMouse(Vector3.zero);
		PlayScene.PlayTo(Game.eState.Start, 3);
		Assert.Equal(2, game.GameData.NbGamesPlayed.Value);
		Assert.True(player == null && game.Player != null);
		Assert.Empty(game.Player.TotalProjectilesEaten);
		Assert.Same(Waves.GetSurvival(eSurvival.classic, 0), game.GetCurrentWave());
		Assert.Empty(Debug.Errors);
	}

	// Every third survival game opens with a video ad (settings: nbsurvivalforad 3), then starts 2 s later; none for no-ads.
	[Fact]
	public void EveryThirdSurvivalGameOpensWithAVideoAd()
	{
		Scene.Reset();
		Game game = SurvivalScene.Build();
		int shows = Advertisement.Shows.Count;
		game.GameData.NbGamesPlayed.Value = 2;
		game.OnSurvivalStart(eSurvival.classic, 0);
		Assert.Equal(Game.eState.VideoAd, game.GameState);
		Assert.Equal(shows + 1, Advertisement.Shows.Count);
		PlayScene.Play(1.9f);
		Assert.Equal(Game.eState.VideoAd, game.GameState);
		PlayScene.PlayTo(Game.eState.Start, 0.2f);

		// The fourth game (a restart) has none.
		SurvivalScene.FinishWith(0);
		Input.ClickMouse(Vector3.zero);
		PlayScene.PlayTo(Game.eState.Start, 3);
		Assert.Equal(4, game.GameData.NbGamesPlayed.Value);

		// Nor the sixth once no-ads is bought.
		SurvivalScene.FinishWith(0);
		game.GameData.NbGamesPlayed.Value = 5;
		game.GameData.HasNoAds.Value = true;
		Input.ClickMouse(Vector3.zero);
		PlayScene.PlayTo(Game.eState.Start, 3);
		Assert.Equal(shows + 1, Advertisement.Shows.Count);
		Assert.Empty(Debug.Errors);
	}

	// When a survival wave's projectiles are all thrown, the next wave starts with its own settings (shark scale, rain).
	[Fact]
	public void TheNextSurvivalWaveTakesItsOwnSettings()
	{
		Scene.Reset();
		Game game = SurvivalScene.Build();
		game.OnSurvivalStart(eSurvival.extreme, 2);
		PlayScene.MouthOpen = true;
		PlayScene.PlayTo(Game.eState.Gameplay);
		Player player = game.Player;
		OTTransformBump bump = player.GetComponent<OTTransformBump>();
		Assert.Equal(Vector3.one, Scene.Get<Vector3>(bump, "m_initScale"));

		Assert.True(PlayScene.PlayUntil(() => game.WaveNumber == 3 && game.GameState == Game.eState.Gameplay));
		Wave next = Waves.GetSurvival(eSurvival.extreme, 3);
		Assert.Same(player, game.Player);
		Assert.Equal(next.SharkScale, Scene.Get<Vector3>(bump, "m_initScale"));
		Assert.Equal(next.RainState, Scene.Get<Rain.eState>(PlayScene.Rain, "m_state"));
		// Its projectiles are its own count, with nothing left over from the wave before.
		Assert.Equal(next.NbProjectiles, game.EnemyManager.NbActiveProjectiles - Projectile.NbActive);
		Assert.Empty(Debug.Errors);
	}

	// The finish screen: the trophy and its cup sound, the best kept per mode, Back goes home; the select screen's
	// Back and mode buttons.
	[Fact]
	public void FinishScreenKeepsEachModesBestAndGoesHome()
	{
		Scene.Reset();
		Game game = SurvivalScene.Build();
		game.GameData.HighExtremeSurvivalScore.Value = 50;
		Transform survival = PlayScene.Child(PlayScene.Menu, "Buttons/survival");
		PlayScene.Play(2);
		Scene.Click(survival);
		PlayScene.Play(1.6f);
		Scene.Click(PlayScene.Child(SurvivalScene.Select, "Pivot/ExtremeBtn"));
		PlayScene.Play(2.1f);
		Assert.Same(Waves.GetSurvival(eSurvival.extreme, 0), game.GetCurrentWave());
		SurvivalScene.FinishWith(40);

		// 40 is a silver bowl: the silver cup sound, loaded from its own file; the best (50) stays.
		Assert.Equal(1, SurvivalScene.Trophies.CurrentTrophy);
		Assert.Equal(new[] { "Audio/WinSilverCup" }, CupSoundsPlaying(game));
		Assert.Equal("50", Text("Results/BestVal"));
		Assert.Equal("BEST", Text("Results/Best"));
		Assert.Equal(50, game.GameData.HighExtremeSurvivalScore.Value);
		Assert.Equal(0, game.GameData.HighSurvivalScore.Value);

		// Back: home to the main menu.
		Input.PressKey(KeyCode.Escape);
		PlayScene.Play(1.1f);
		Assert.True(PlayScene.Menu.IsVisible);
		Assert.Equal(Game.eState.None, game.GameState);
		Assert.True(game.Player == null);

		// The select screen: Back returns to the menu; Lightning starts lightning survival.
		Scene.Click(survival);
		PlayScene.Play(1.6f);
		Input.PressKey(KeyCode.Escape);
		PlayScene.Play(1f);
		Assert.True(PlayScene.Menu.IsVisible);
		Assert.Equal(Game.eState.None, game.GameState);
		Scene.Click(survival);
		PlayScene.Play(1.6f);
		Scene.Click(PlayScene.Child(SurvivalScene.Select, "Pivot/LightningBtn"));
		PlayScene.Play(2.1f);
		Assert.Same(Waves.GetSurvival(eSurvival.lightning, 0), game.GetCurrentWave());

		// 75 is a gold bowl and a new best for lightning only.
		SurvivalScene.FinishWith(75);
		Assert.Equal(2, SurvivalScene.Trophies.CurrentTrophy);
		Assert.Equal(new[] { "Audio/WinGoldCup" }, CupSoundsPlaying(game).Except(new[] { "Audio/WinSilverCup" })); // a sound never ends here
		Assert.Equal("NEW BEST", Text("Results/Best"));
		Assert.Equal(75, game.GameData.HighLightningSurvivalScore.Value);
		Assert.Equal(50, game.GameData.HighExtremeSurvivalScore.Value);
		Assert.Equal(new[] { (Constants.LeaderboardExtremeSurvival, 50), (Constants.LeaderboardLightningSurvival, 75) }, GooglePlayManager.instance.SubmittedScores);
		Assert.Empty(Debug.Errors);
	}

	// The files of the cup sounds playing (the sources are named after GUISounds.eGUISound; clips are engine assets).
	private static string[] CupSoundsPlaying(Game game)
	{
		AudioSource[] sources = Scene.Get<AudioSource[]>(game.Sounds, "m_arAudio");
		string[] paths = Scene.Get<string[]>(typeof(GUISounds), "c_arSoundPaths");
		return paths.Where((path, i) => path.StartsWith("Audio/Win") && sources[i].isPlaying).ToArray();
	}

	private static string Text(string path)
	{
		return PlayScene.Child(SurvivalScene.Finish, path).GetComponent<OTText>().Text;
	}
}
