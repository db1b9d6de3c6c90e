// Stand-in for the Google Play services plugin: leaderboards and achievements, keeping every score and unlock sent to it.
using System.Collections.Generic;

public class GooglePlayManager : PluginSingleton<GooglePlayManager>
{
	public const string SCORE_SUBMITTED = "score_submitted";
	public const string ACHIEVEMENT_UPDATED = "achievement_updated";
	public const string ACHIEVEMENTS_LOADED = "achievements_loaded";

	private readonly List<(string LeaderboardName, int Score)> m_submittedScores = new List<(string LeaderboardName, int Score)>();
	private readonly List<string> m_unlockedAchievements = new List<string>();

	// Every SubmitScore call, in order (kept whether or not the player is signed in: the callers check that).
	public List<(string LeaderboardName, int Score)> SubmittedScores { get { return m_submittedScores; } }

	// Every UnlockAchievement call, in order.
	public List<string> UnlockedAchievements { get { return m_unlockedAchievements; } }

	// How many times the native leaderboards and achievements screens were asked for.
	public int LeaderBoardsUIShown { get; private set; }
	public int AchievementsUIShown { get; private set; }

	public void ShowLeaderBoardsUI()
	{
		LeaderBoardsUIShown++;
	}

	public void ShowAchievementsUI()
	{
		AchievementsUIShown++;
	}

	// Keeps the score and sends SCORE_SUBMITTED (no data) at once.
	public void SubmitScore(string leaderboardName, int score)
	{
		m_submittedScores.Add((leaderboardName, score));
		dispatchEvent(SCORE_SUBMITTED);
	}

	// Keeps the achievement and sends ACHIEVEMENT_UPDATED (no data) at once.
	public void UnlockAchievement(string achievementName)
	{
		m_unlockedAchievements.Add(achievementName);
		dispatchEvent(ACHIEVEMENT_UPDATED);
	}
}
