/*
 * Pauses a mission by its button, by Escape and through UnityHost.Pause, then resumes it or leaves
 * with home. A pause shows the panel and sets the time scale to 0, which freezes the player's
 * hunger; resuming sets it back to 1. The state-by-state test shows that Escape and the app pause
 * open the panel only during Gameplay and End. Resume taps back and waits half a second.
 */
using UnityEngine;
using Xunit;

// Pause (the pause button and Back during play, resume, home, the app sent to the background).
public class PauseTests
{
	[Fact]
	public void PauseButtonFreezesTheGameAndBackResumesIt()
	{
		Scene.Reset();
		Game game = PlayScene.StartMission(eMission.test);
		PlayScene.PlayTo(Game.eState.Gameplay, 5);
		PlayScene.Play(0.5f);
		Scene.Click(PlayScene.GameGUI.PauseButton);
		Assert.True(PlayScene.Pause.IsShowing);
		Assert.True(PlayScene.Child(PlayScene.Pause, "Results").gameObject.activeSelf);
		// At time scale 0, five more seconds leave both the state and the hunger unchanged.
		Assert.Equal(0f, OTCore.INSTANCE.Time.TimeScale);

		int hunger = game.Player.Hunger.Hunger;
		PlayScene.Play(5);
		Assert.Equal(Game.eState.Gameplay, game.GameState);
		Assert.Equal(hunger, game.Player.Hunger.Hunger);

		// Escape while paused resumes rather than pausing again.
		Input.PressKey(KeyCode.Escape);
		PlayScene.Play(0.5f);
		Assert.False(PlayScene.Pause.IsShowing);
		Assert.False(PlayScene.Child(PlayScene.Pause, "Results").gameObject.activeSelf);
		Assert.Equal(1f, OTCore.INSTANCE.Time.TimeScale);
		PlayScene.PlayTo(Game.eState.End, 10);
		// Hunger falls once time runs again.
		Assert.True(game.Player.Hunger.Hunger < hunger);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void BackAndLeavingTheAppPauseOnlyDuringGameplayAndEnd()
	{
		Scene.Reset();
		PlayScene.StartMission(eMission.test);
		PlayScene.PlayTo(Game.eState.Intro, 2);
		// During the Intro, neither Escape nor the app pause shows the pause screen.
		Input.PressKey(KeyCode.Escape);
		PlayScene.Frame();
		UnityHost.Pause(true);
		Assert.False(PlayScene.Pause.IsShowing);

		PlayScene.PlayTo(Game.eState.Gameplay, 4);
		Input.PressKey(KeyCode.Escape);
		PlayScene.Frame();
		Assert.True(PlayScene.Pause.IsShowing);
		Resume();

		PlayScene.PlayTo(Game.eState.End, 10);
		// During End, the app-pause call opens the pause screen.
		UnityHost.Pause(false);
		Assert.True(PlayScene.Pause.IsShowing);
		Resume();

		PlayScene.PlayTo(Game.eState.Results, 4);
		// In Results nothing pauses, and the time scale stays at 1.
		UnityHost.Pause(true);
		Input.PressKey(KeyCode.Escape);
		PlayScene.Frame();
		Assert.False(PlayScene.Pause.IsShowing);
		Assert.Equal(1f, OTCore.INSTANCE.Time.TimeScale);
	}

	[Fact]
	public void HomeEndsTheMissionUnsavedAndShowsTheMissionMenu()
	{
		Scene.Reset();
		Game game = PlayScene.StartMission(eMission.test);
		PlayScene.MouthOpen = true;
		PlayScene.PlayTo(Game.eState.Gameplay, 5);
		Scene.Click(PlayScene.GameGUI.PauseButton);
		Scene.Click(PlayScene.Child(PlayScene.Pause, "Results/home"));
		// Home finishes the mission and stops the player at once.
		Assert.Equal(Game.eState.Finished, game.GameState);
		Assert.False(game.Player.IsPlaying);
		PlayScene.Play(0.5f);
		Assert.False(PlayScene.Pause.IsShowing);
		Assert.Equal(1f, OTCore.INSTANCE.Time.TimeScale);

		Assert.True(PlayScene.PlayUntil(() => PlayScene.Child(PlayScene.ClassicMissions, "Pivot").gameObject.activeSelf, 5));
		Assert.Equal(Game.eState.None, game.GameState);
		Assert.True(game.Player == null);
		// The mouth was open, yet 0 is stored, because home saves no result.
		Assert.Equal(0, new GameData().GetMissionPercent((int)eMission.test));
		Assert.Empty(Debug.Errors);
	}

	private static void Resume()
	{
		Scene.Click(PlayScene.Child(PlayScene.Pause, "Results/back"));
		PlayScene.Play(0.5f);
		Assert.False(PlayScene.Pause.IsShowing);
	}
}
