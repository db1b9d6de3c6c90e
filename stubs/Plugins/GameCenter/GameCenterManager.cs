// Stand-in for the iOS native plugin's Game Center: sign-in succeeds when asked; scores, achievements and its screens go nowhere.
using UnionAssets.FLE;

public static class GameCenterManager
{
	public const string PLAYER_AUTHENTICATED = "player_authenticated";

	private static readonly EventDispatcherBase m_dispatcher = new EventDispatcherBase();
	private static bool m_isInited;
	private static bool m_isPlayerAuthed;

	public static EventDispatcherBase dispatcher { get { return m_dispatcher; } }

	public static bool IsInited { get { return m_isInited; } }

	public static bool IsPlayerAuthed { get { return m_isPlayerAuthed; } }

	public static void registerAchievement(string achievementId)
	{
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
	}

	public static void showAchievements()
	{
	}

	public static void reportScore(long score, string leaderboardId)
	{
	}

	public static void submitAchievement(float percent, string achievementId)
	{
	}
}
