/*
 * Plays the test mission through the game's state machine, using PlayScene's scene and its frame
 * loop. MouthOpen holds a tap in every frame, so the shark eats whatever reaches its mouth, and
 * closing it misses the rest. Each PlayTo bounds one stage in seconds, so a stalled state fails
 * with the state it stopped in. Saved results are read back through a new GameData to show they
 * were stored, and the critique text is read from the results screen.
 */
using UnityEngine;
using Xunit;

// Play a mission (tutorial, start, intro, gameplay, end, results, percent saved, forced mission).
public class MissionTests
{
	[Fact]
	public void FirstMissionShowsTheTutorialThenPlaysThroughToTheMissionMenu()
	{
		Scene.Reset();
		Game game = PlayScene.Build();
		// The mouth is open before the start, so both projectiles of the test mission are eaten,
		// which gives PERFECT and 100.
		PlayScene.MouthOpen = true;
		game.OnMissionStart(eMission.test);
		// The tutorial has not been seen, so the start stops on the Tutorial state until its
		// button is tapped.
		PlayScene.Play(1);
		Assert.Equal(Game.eState.Tutorial, game.GameState);
		Scene.Click(PlayScene.Child(PlayScene.Tutorial, "Button"));
		PlayScene.PlayTo(Game.eState.Start, 1);
		// Tapping the tutorial button both moves the game to Start and saves the seen flag.
		Assert.True(new GameData().SawTutorial.Value);

		PlayScene.PlayTo(Game.eState.Intro, 2);
		Assert.Equal(Waves.GetMission(eMission.test).Name, PlayScene.GameGUI.WaveText.Text);
		PlayScene.PlayTo(Game.eState.Gameplay, 4);
		Assert.True(PlayScene.GameGUI.PauseButton.gameObject.activeSelf);
		PlayScene.PlayTo(Game.eState.End, 10);
		PlayScene.PlayTo(Game.eState.Results, 4);
		Assert.Equal(2, game.Player.ProjectilesEaten.Count);
		Assert.False(PlayScene.GameGUI.PauseButton.gameObject.activeSelf);

		PlayScene.LeaveResults();
		Assert.Equal("PERFECT", PlayScene.Child(PlayScene.Results, "Results/Critique").GetComponent<OTText>().Text);
		Assert.Equal(100, new GameData().GetMissionPercent((int)eMission.test));
		// Build leaves the classic list as the current menu, so that list is the one that
		// reappears.
		Assert.True(PlayScene.PlayUntil(() => PlayScene.Child(PlayScene.ClassicMissions, "Pivot").gameObject.activeSelf, 3));
		Assert.Equal(Game.eState.None, game.GameState);
		// Player is a component, and Unity's == treats a destroyed object as null, which
		// Assert.Null would not.
		Assert.True(game.Player == null);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void ThePercentSavedIsTheBestShareOfFruitEaten()
	{
		Scene.Reset();
		Game game = PlayScene.Build();
		game.GameData.SawTutorial.Value = true;
		// With the tutorial seen, the start goes straight to Start, and the earlier best of 40 is
		// stored first.
		game.GameData.SetMissionPercent((int)eMission.test, 40);
		game.OnMissionStart(eMission.test);
		Assert.Equal(Game.eState.Start, game.GameState);
		PlayScene.MouthOpen = true;
		Assert.True(PlayScene.PlayUntil(() => game.Player.ProjectilesEaten.Count == 1, 15));
		// Eating 1 of 2 projectiles gives 50%, which beats 40, so 50 is saved and the critique is
		// GOOD.
		PlayScene.MouthOpen = false;
		PlayScene.PlayTo(Game.eState.Results, 10);
		PlayScene.LeaveResults();
		Assert.Equal("GOOD", Critique());
		Assert.Equal(50, new GameData().GetMissionPercent((int)eMission.test));

		// Played again with everything missed: the best share stays.
		PlayScene.PlayTo(Game.eState.None, 3);
		game.OnMissionStart(eMission.test);
		PlayScene.PlayTo(Game.eState.Results, 15);
		// Eating 0 of 2 gives OOPS, but the saved best stays at 50.
		Assert.Equal(2, game.Player.ProjectilesMissed.Count);
		PlayScene.LeaveResults();
		Assert.Equal("OOPS", Critique());
		Assert.Equal(50, new GameData().GetMissionPercent((int)eMission.test));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void PatternLettersAPAndSThrowApplesPeppersAndRaisins()
	{
		Wave wave = Waves.GetMission(eMission.test);
		try
		{
			// The mission's Pattern is changed for this test only; the finally block restores it
			// even if an assert fails.
			wave.Pattern = "APS";
			Scene.Reset();
			Game game = PlayScene.StartMission(eMission.test);
			PlayScene.MouthOpen = true;
			PlayScene.PlayTo(Game.eState.End, 20);
			var eaten = game.Player.ProjectilesEaten;
			Assert.Equal(3, eaten.Count);
			// Each letter throws one fruit, in order, and either of two variants is allowed per
			// letter.
			Assert.Contains(eaten[0], new[] { Projectile.eFruitType.apple01, Projectile.eFruitType.apple02 });
			Assert.Contains(eaten[1], new[] { Projectile.eFruitType.pepper01, Projectile.eFruitType.pepper02 });
			Assert.Contains(eaten[2], new[] { Projectile.eFruitType.raisin01, Projectile.eFruitType.raisin02 });
		}
		finally
		{
			wave.Pattern = string.Empty;
		}
	}

	[Fact]
	public void ForcedMissionStartsFromTheOneButtonScreenAndEndsWithItsMessage()
	{
		Scene.Reset();
		Constants.ForcedMission = eMission.test;
		Game game = PlayScene.Build();
		game.GameData.SawTutorial.Value = true;
		PlayScene.MainMenu();
		// Two seconds on, the forced mission replaces the main menu with the one-button screen.
		PlayScene.Play(2.5f);
		Assert.False(PlayScene.Menu.IsVisible);
		Assert.True(PlayScene.OneButton.IsShowing);
		Assert.Equal(Constants.ForcedMissionTitle, PlayScene.Child(PlayScene.OneButton, "Results/Title").GetComponent<OTText>().Text);

		Scene.Click(PlayScene.Child(PlayScene.OneButton, "Results/button"));
		Assert.Equal(Game.eState.Start, game.GameState);
		PlayScene.MouthOpen = true;
		PlayScene.PlayTo(Game.eState.Results, 15);
		PlayScene.LeaveResults();
		Assert.True(PlayScene.PlayUntil(() => PlayScene.Messages.IsShowing, 4));
		Assert.Equal(Constants.ForcedMissionEnd, PlayScene.Child(PlayScene.Messages, "Pivot/Body").GetComponent<OTText>().Text);
		Assert.True(PlayScene.OneButton.IsShowing);
		// A forced mission ends on its message and the one-button screen rather than on the
		// mission list.
		Assert.False(PlayScene.Child(PlayScene.ClassicMissions, "Pivot").gameObject.activeSelf);
		Assert.Equal(100, game.GameData.GetMissionPercent((int)eMission.test));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void SharkWearsTheSavedSkinOnlyOnTheThrowPathsUnlessTheWaveForcesOne()
	{
		// Test keeps the saved hat; around_the_world uses the normal skin; ss_cthulhu and
		// shark_bits force their own skin whatever is saved.
		Assert.Equal(Player.eSkin.tophat, StartedSkin(eMission.test, Player.eSkin.tophat));
		Assert.Equal(Player.eSkin.normal, StartedSkin(eMission.around_the_world, Player.eSkin.tophat));
		Assert.Equal(Player.eSkin.cthulhu, StartedSkin(eMission.ss_cthulhu, Player.eSkin.tophat));
		Assert.Equal(Player.eSkin.retro, StartedSkin(eMission.shark_bits, Player.eSkin.normal));
	}

	private static Player.eSkin StartedSkin(eMission mission, Player.eSkin saved)
	{
		Scene.Reset();
		// The saved skin is written after Reset and before the build, so the new shark reads it.
		PlayerPrefs.SetInt("PlayerSkin", (int)saved);
		return PlayScene.StartMission(mission).Player.m_skin;
	}

	private static string Critique()
	{
		return PlayScene.Child(PlayScene.Results, "Results/Critique").GetComponent<OTText>().Text;
	}
}
