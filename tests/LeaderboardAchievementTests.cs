using UnityEngine;
using Xunit;

// Leaderboards and achievements: shown, and sent to Google Play only while the player is signed in.
public class LeaderboardAchievementTests
{
	// The survival finish screen sends the best and the trophy achievements while signed in, and shows the board.
	[Fact]
	public void FinishScreenSendsTheBestAndTrophiesOnlyWhileSignedIn()
	{
		Scene.Reset();
		Game game = SurvivalScene.Build();
		GooglePlayManager play = GooglePlayManager.instance;
		game.OnSurvivalStart(eSurvival.classic, 0);
		SurvivalScene.FinishWith(Constants.GoldBowlPts);
		Assert.Equal((Constants.LeaderboardSurvival, Constants.GoldBowlPts), Assert.Single(play.SubmittedScores));
		Assert.Equal(Constants.AchievementGoldBowl, Assert.Single(play.UnlockedAchievements));
		Scene.Click(PlayScene.Child(SurvivalScene.Finish, "Results/leaderboards"));
		Assert.Equal(1, play.LeaderBoardsUIShown);

		// Signed out, the next run's best is kept on the phone only.
		PlayScene.Play(1.1f);
		Input.ClickMouse(Vector3.zero);
		PlayScene.PlayTo(Game.eState.Start, 3);
		OTCore.INSTANCE.Engine.Disconnect();
		SurvivalScene.FinishWith(Constants.GoldCupPts);
		Assert.Equal(Constants.GoldCupPts, game.GameData.HighSurvivalScore.Value);
		Assert.Single(play.SubmittedScores);
		Assert.Single(play.UnlockedAchievements);
		Assert.Empty(Debug.Errors);
	}

	// Signed out, a send is dropped (not queued) and leaves the GUI free; signed in again, the next send goes through.
	[Fact]
	public void SigningInAgainSendsWhatComesNext()
	{
		Scene.Reset();
		Scene.Game();
		Scene.Frames(1);
		OTCore core = OTCore.INSTANCE;
		GooglePlayManager play = GooglePlayManager.instance;
		core.Engine.Disconnect();
		core.Leaderboard.SubmitScore(Constants.LeaderboardExtremeSurvival, 7);
		core.Achievement.ReportAchievement(Constants.AchievementShark);
		Assert.False(core.GUI.IsGUILocked);

		core.Engine.Init();
		Assert.True(core.Engine.IsPlayerConnected());
		core.Leaderboard.SubmitScore(Constants.LeaderboardLightningSurvival, 9);
		core.Achievement.ReportAchievement(Constants.AchievementGoldCup);
		Assert.True(core.GUI.IsGUILocked);
		Assert.Equal((Constants.LeaderboardLightningSurvival, 9), Assert.Single(play.SubmittedScores));
		Assert.Equal(Constants.AchievementGoldCup, Assert.Single(play.UnlockedAchievements));
		Assert.Empty(Debug.Errors);
	}

	// The mission-mode score achievements: once missions 0..9 all have progress / are perfect.
	[Fact]
	public void PlayerScoreReportsTheAchievementsItsModeEarns()
	{
		Scene.Reset();
		Game game = Scene.Game();
		PlayerScore score = Scene.Make("Player", null, typeof(PlayerScore)).GetComponent<PlayerScore>();
		var unlocked = GooglePlayManager.instance.UnlockedAchievements;

		for (int i = 0; i < 9; i++)
			game.GameData.SetMissionPercent(i, 100);
		game.GameData.SetMissionPercent(19, 100);
		score.CheckAchievements();
		Assert.Empty(unlocked);
		game.GameData.SetMissionPercent(9, 1);
		score.CheckAchievements();
		Assert.Equal(new[] { Constants.AchievementAllComplete }, unlocked);
		game.GameData.SetMissionPercent(9, 100);
		unlocked.Clear();
		score.CheckAchievements();
		Assert.Equal(new[] { Constants.AchievementAllComplete, Constants.AchievementAllPerfect }, unlocked);
	}
}
