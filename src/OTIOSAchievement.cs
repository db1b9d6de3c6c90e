/*
 * Runs iOS achievements on Game Center. Show opens the list if the player is authenticated and
 * otherwise re-runs init, and ReportAchievement submits 100.0 only once Game Center is inited and
 * the player authenticated.
 */
using UnityEngine;

public class OTIOSAchievement : OTAchievement
{
	public override void Show()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1.0f);

		if (GameCenterManager.IsPlayerAuthed)
		{
			GameCenterManager.showAchievements();
		}
		else
		{
			GameCenterManager.init ();
		}
	}

	public override void ReportAchievement(string achievementName)
	{
		if (GameCenterManager.IsInited && GameCenterManager.IsPlayerAuthed)
		{
			GameCenterManager.submitAchievement(100.0f, achievementName);
		}
	}
}
