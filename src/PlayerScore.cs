/*
 * Counts one point per eaten projectile and reports achievements from that count or from saved
 * mission progress. The GUI score text shows the point count in survival and the number of active
 * projectiles in other modes, and is blanked at wave end.
 */
using UnityEngine;

public class PlayerScore : MonoBehaviour
{
	int m_score;
	/// <summary>
	/// The int count is widened to long on read.
	/// </summary>
	public long Score 
	{
		get { return m_score; }
	}

	public void OnPoint()
	{
		m_score += 1;

		UpdateText();
	}

	public void OnMiss()
	{
	}

	public void OnWaveEnd()
	{
		GameGUIManager.INSTANCE.ScoreText.Text = string.Empty;
	}

	public void OnWaveStart()
	{
	}

	public void CheckAchievements()
	{
		// Survival thresholds are tested independently, so one high score can report several
		// achievements in a single call.
		if (Game.INSTANCE.Mode == Game.eMode.survival)
		{
			if (m_score >= Constants.GoldBowlPts)
			{
				OTCore.INSTANCE.Achievement.ReportAchievement(Constants.AchievementGoldBowl);
			}

			if (m_score >= Constants.GoldCupPts)
			{
				OTCore.INSTANCE.Achievement.ReportAchievement(Constants.AchievementGoldCup);
			}

			if (m_score >= Constants.GoldTrophyPts)
			{
				OTCore.INSTANCE.Achievement.ReportAchievement(Constants.AchievementGoldTrophy);
			}

			if (m_score >= Constants.SharkTrophyPts)
			{
				OTCore.INSTANCE.Achievement.ReportAchievement(Constants.AchievementShark);
			}
		}
		else if (Game.INSTANCE.Mode == Game.eMode.mission)
		{
			bool bAreAllMissionsComplete = true;
			bool bAreAllMissionsPerfect = true;

			for (int iMissionId = 0; iMissionId < Constants.ThreeStarsNb; ++iMissionId)
			{
				// A mission at 0 percent fails both achievements and ends the scan; one below
				// MissionMaxPct fails only the perfect one.
				if (Game.INSTANCE.GameData.GetMissionPercent(iMissionId) == 0)
				{
					bAreAllMissionsComplete = false;
					bAreAllMissionsPerfect = false;
					break;
				}
				else
				if (Game.INSTANCE.GameData.GetMissionPercent(iMissionId) != Constants.MissionMaxPct
					 && bAreAllMissionsPerfect == true)
				{
					bAreAllMissionsPerfect = false;
				}
			}

			if (bAreAllMissionsComplete)
			{
				OTCore.INSTANCE.Achievement.ReportAchievement(Constants.AchievementAllComplete);
			}

			if (bAreAllMissionsPerfect)
			{
				OTCore.INSTANCE.Achievement.ReportAchievement(Constants.AchievementAllPerfect);
			}
		}
	}

	public void UpdateText()
	{  
		if (Game.INSTANCE.Mode == Game.eMode.survival)
		{
			GameGUIManager.INSTANCE.ScoreText.Text = m_score.ToString();
		}
		else
		{
			// Outside survival the display counts active projectiles instead of points.
			GameGUIManager.INSTANCE.ScoreText.Text = Game.INSTANCE.EnemyManager.NbActiveProjectiles + "";
		}
	}
}
