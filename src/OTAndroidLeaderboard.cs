/*
 * Runs Android leaderboards on the Google Play plugin. It listens for score-submitted events while
 * alive, locks the GUI for one second before opening the leaderboards screen, and submits scores
 * only while connected.
 */
using UnityEngine;
using UnionAssets.FLE;

public class OTAndroidLeaderboard : OTLeaderboard 
{
	private void Start()
	{
		GooglePlayManager.instance.addEventListener(GooglePlayManager.SCORE_SUBMITTED, OnScoreSubmited);  
	}

	private void OnDestroy()
	{
		if (!GooglePlayManager.IsDestroyed)
		{
			GooglePlayManager.instance.removeEventListener(GooglePlayManager.SCORE_SUBMITTED, OnScoreSubmited);
		}
	}

	public override void Show()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1.0f);

		GooglePlayManager.instance.ShowLeaderBoardsUI();
	}

	public override void SubmitScore(string leaderboardName, int score)
	{
		// Scores offered while disconnected are dropped, and the GUI stays unlocked.
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			OTCore.INSTANCE.GUI.SetGUILocked(true, 1.0f);

			GooglePlayManager.instance.SubmitScore(leaderboardName, score);
		}
	}

	private void OnScoreSubmited(CEvent e)
	{}
}
