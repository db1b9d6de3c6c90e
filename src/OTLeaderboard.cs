using UnityEngine;

/*
 * OTLeaderboard
 *
 * Presents the Applications Leaderboard UI.  There must be a Leaderboard database set up in your application.
 *
 * Also allows you to submit scores.
 *
 */
public class OTLeaderboard : MonoBehaviour 
{
	//-----------------------------------------------------------------------------------------------
	public virtual void Show()
    {
        // The base only posts a debug message. Platform subclasses override Show and SubmitScore.
        OTDebugMessage.ShowMessage("showLeaderBoardsUI", Mathf.Infinity);
	}

	//-----------------------------------------------------------------------------------------------
	public virtual void SubmitScore(string leaderboardName, int score)
	{
        // For example, "SubmitScore:best-100".
        OTDebugMessage.ShowMessage("SubmitScore:" + leaderboardName + "-" + score, Mathf.Infinity);
	}
}
