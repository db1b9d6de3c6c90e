// Stand-in for the iOS native plugin's Game Center: sign-in succeeds when asked; scores and achievements sent to it are kept.
using System.Collections.Generic;
using UnionAssets.FLE;

public static class GameCenterManager
{
	public const string PLAYER_AUTHENTICATED = "player_authenticated";

	private static readonly EventDispatcherBase m_dispatcher = new EventDispatcherBase();
	private static readonly List<string> m_registeredAchievements = new List<string>();
	private static readonly List<(string LeaderboardId, long Score)> m_reportedScores = new List<(string LeaderboardId, long Score)>();
	private static readonly List<(string AchievementId, float Percent)> m_submittedAchievements = new List<(string AchievementId, float Percent)>();
	private static bool m_isInited;
	private static bool m_isPlayerAuthed;

	public static EventDispatcherBase dispatcher { get { return m_dispatcher; } }

	public static bool IsInited { get { return m_isInited; } }

	public static bool IsPlayerAuthed { get { return m_isPlayerAuthed; } }

	// Every registerAchievement, reportScore and submitAchievement call, in order.
	public static List<string> RegisteredAchievements { get { return m_registeredAchievements; } }
	public static List<(string LeaderboardId, long Score)> ReportedScores { get { return m_reportedScores; } }
	public static List<(string AchievementId, float Percent)> SubmittedAchievements { get { return m_submittedAchievements; } }

	// How many times the native leaderboards and achievements screens were asked for.
	public static int LeaderBoardsShown { get; private set; }
	public static int AchievementsShown { get; private set; }

	public static void registerAchievement(string achievementId)
	{
		m_registeredAchievements.Add(achievementId);
	}

	// Signs the player in and sends PLAYER_AUTHENTICATED at once with a successful ISN_Result.
	public static void init()
	{
		m_isInited = true;
		m_isPlayerAuthed = true;
		m_dispatcher.dispatchEvent(PLAYER_AUTHENTICATED, new ISN_Result(true));
	}

	public static void showLeaderBoards()
	{
		LeaderBoardsShown++;
	}

	public static void showAchievements()
	{
		AchievementsShown++;
	}

	public static void reportScore(long score, string leaderboardId)
	{
		m_reportedScores.Add((leaderboardId, score));
	}

	public static void submitAchievement(float percent, string achievementId)
	{
		m_submittedAchievements.Add((achievementId, percent));
	}
}
