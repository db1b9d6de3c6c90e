/*
 * Wires Android achievements to the Google Play plugin. Start subscribes to achievement events and
 * OnDestroy removes them, Show locks the GUI for one second before opening the achievements
 * screen, and ReportAchievement unlocks an achievement by name.
 */
using UnityEngine;
using UnionAssets.FLE;

public class OTAndroidAchievement : OTAchievement
{
	private void Start()
	{
		GooglePlayManager.instance.addEventListener(GooglePlayManager.ACHIEVEMENT_UPDATED, OnAchievementUpdated);
		GooglePlayManager.instance.addEventListener(GooglePlayManager.ACHIEVEMENTS_LOADED, OnAchievementsLoaded);  
	}

	private void OnDestroy()
	{
		// Skips removal once the manager is destroyed, so its instance is not touched again.
		if (!GooglePlayManager.IsDestroyed)
		{
			GooglePlayManager.instance.removeEventListener(GooglePlayManager.ACHIEVEMENT_UPDATED, OnAchievementUpdated);
			GooglePlayManager.instance.removeEventListener(GooglePlayManager.ACHIEVEMENTS_LOADED, OnAchievementsLoaded);
		}
	}

	public override void Show()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1.0f);

		GooglePlayManager.instance.ShowAchievementsUI();
	}

	public override void ReportAchievement(string achievementName)
	{
		// Reports made while not connected are dropped, not queued.
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayManager.instance.UnlockAchievement(achievementName);
		}
	}

	private void OnAchievementUpdated(CEvent e)
	{}

	private void OnAchievementsLoaded(CEvent e)
	{}
}
