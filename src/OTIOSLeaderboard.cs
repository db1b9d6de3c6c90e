/*
 * Runs iOS leaderboards on Game Center. Show opens them if the player is authenticated and
 * otherwise re-runs init. SubmitScore locks the GUI and reports only when Game Center is inited
 * and the player authenticated.
 */
using UnityEngine;

public class OTIOSLeaderboard : OTLeaderboard 
{

	public override void Show()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1.0f);

		if (GameCenterManager.IsPlayerAuthed)
		{
			GameCenterManager.showLeaderBoards();
		}
		else
		{
			GameCenterManager.init ();
		}
	}

	public override void SubmitScore(string leaderboardName, int score)
	{
		if (GameCenterManager.IsInited && GameCenterManager.IsPlayerAuthed)
		{
			OTCore.INSTANCE.GUI.SetGUILocked(true, 1.0f);

			GameCenterManager.reportScore(score, leaderboardName);
		}
	}
}
