/*
 * Keeps the player's saved settings, scores and progress as named PrefInt and PrefBool fields,
 * plus one percent and one video flag for each of 26 missions. The constructor builds the
 * per-mission entries and then loads everything, so values are ready once the object exists; Save
 * and Reset walk the same set of fields. Mission queries use the id directly as an array index, so
 * it must lie from 0 to 25.
 */
using UnityEngine;

public class GameData
{
	public PrefInt		HighSurvivalScore			= new PrefInt("HighSurvivalScore", 0);
	public PrefInt		HighExtremeSurvivalScore	= new PrefInt("HighExtremeSurvivalScore", 0);
	public PrefInt		HighLightningSurvivalScore	= new PrefInt("HighLightningSurvivalScore", 0);
	public PrefInt		NbAppRun					= new PrefInt("AppRun", 0);
	public PrefInt		NbGamesPlayed				= new PrefInt("GamesPlayed", 0);
	public PrefInt		PlayerSkin					= new PrefInt("PlayerSkin", 0);
	public PrefBool		FirstRun					= new PrefBool("FirstRun", true);
	public PrefBool		SawTutorial					= new PrefBool("SawTutorial", false);
	public PrefBool		SawRate						= new PrefBool("SawRate", false);
	public PrefBool		EverythingFree				= new PrefBool("EverythingFree", false);
	public PrefBool		HasMusic					= new PrefBool("HasMusic", true);
	public PrefBool		HasSFX						= new PrefBool("HasSFX", true);
	public PrefBool		HasRecording				= new PrefBool("HasRecording", Constants.HasDefaultRecording());

	public PrefBool		SawCthulhuPurchasePopup		= new PrefBool("SawCthulhuPurchasePopup", false);
	public PrefBool		SawNoAdsPurchasePopup		= new PrefBool("SawNoAdsPurchasePopup", false);

	public PrefBool		HasNoAds					= new PrefBool("HasNoAds", false);
	public PrefBool		HasCthulhu					= new PrefBool("HasCthulhu", false);

	/// <summary>
	/// Both arrays share the index, one slot per mission id, and their size of 26 must match the
	/// loop bounds in the constructor, Load, Save and Reset.
	/// </summary>
	private PrefInt[]	m_arMissionPercent			= new PrefInt[26];
	private PrefBool[]	m_arMissionVideoSeen		= new PrefBool[26];

	public GameData()
	{
		for(int i = 0; i < 26; i++)
		{
			// Each slot gets a key built from its index, so every mission is stored under its own
			// name.
			m_arMissionPercent[i]	= new PrefInt(i.ToString("mission_{0}_percent"), 0);
			m_arMissionVideoSeen[i]	= new PrefBool(i.ToString("mission_{0}_videoseen"), false);
		}
		
		// Loading must follow the loop above, since Load calls Load on every array entry and an
		// unfilled slot would be null.
		Load();
	}

	/// <summary>
	/// Overwrites the stored percent of missions 0 to 5 with fixed values.
	/// </summary>
	public void PatchSaveForSS()
	{
		m_arMissionPercent[0].Value			= 98;
		m_arMissionPercent[1].Value			= 88;
		m_arMissionPercent[2].Value			= 100;
		m_arMissionPercent[3].Value			= 52;
		m_arMissionPercent[4].Value			= 99;
		m_arMissionPercent[5].Value			= 62;
	}

	public bool AreMissionsPerfect(int min, int max)
	{
		// The range is inclusive on both ends and yields true when empty: with min 3 and max 2 the
		// loop never runs. Any mission below 100 percent fails it.
		for(int i = min; i <= max; i++)
		{
			if(GetMissionPercent(i) != 100)
			{
				return false;
			}
		}

		return true;
	}

	public bool AreMissionsComplete(int min, int max)
	{
		for(int i = min; i <= max; i++)
		{
			// A mission counts as complete once its percent is nonzero, so 1 passes here while
			// AreMissionsPerfect needs exactly 100.
			if(GetMissionPercent(i) == 0)
			{
				return false;
			}
		}
		
		return true;
	}

	public void SetMissionPercent(int missionId, int percent)
	{
		// Neither argument is checked: an id outside 0 to 25 throws IndexOutOfRangeException, and
		// any percent is stored as given.
		m_arMissionPercent[missionId].Value = percent;
	}

	public int GetMissionPercent(int missionId)
	{
		return m_arMissionPercent[missionId].Value;
	}

	public void SetMissionVideoSeen(int missionId, bool isSeen)
	{
		m_arMissionVideoSeen[missionId].Value = isSeen;
	}

	public bool IsMissionVideoSeen(int missionId)
	{
		return m_arMissionVideoSeen[missionId].Value;
	}

	private void Load()
	{
		HighSurvivalScore.Load();
		HighExtremeSurvivalScore.Load();
		HighLightningSurvivalScore.Load();
		NbAppRun.Load();
		NbGamesPlayed.Load();
		PlayerSkin.Load();
		FirstRun.Load();
		SawTutorial.Load();
		SawRate.Load();
		HasNoAds.Load();
		HasCthulhu.Load();
		EverythingFree.Load();
		HasMusic.Load();
		HasSFX.Load();
		HasRecording.Load();
		SawCthulhuPurchasePopup.Load();
		SawNoAdsPurchasePopup.Load();

		for(int i = 0; i < 26; i++)
		{
			m_arMissionPercent[i].Load();
			m_arMissionVideoSeen[i].Load();
		}
	}

	public void Save()
	{
		HighSurvivalScore.Save();
		HighExtremeSurvivalScore.Save();
		HighLightningSurvivalScore.Save();
		NbAppRun.Save();
		NbGamesPlayed.Save();
		PlayerSkin.Save();
		FirstRun.Save();
		SawTutorial.Save();
		SawRate.Save();
		HasNoAds.Save();
		HasCthulhu.Save();
		EverythingFree.Save();
		HasMusic.Save();
		HasSFX.Save();
		HasRecording.Save();
		SawCthulhuPurchasePopup.Save();
		SawNoAdsPurchasePopup.Save();

		for(int i = 0; i < 26; i++)
		{
			m_arMissionPercent[i].Save();
			m_arMissionVideoSeen[i].Save();
		}
	}

	public void Reset()
	{
		HighSurvivalScore.Reset();
		HighExtremeSurvivalScore.Reset();
		HighLightningSurvivalScore.Reset();
		NbAppRun.Reset();
		NbGamesPlayed.Reset();
		PlayerSkin.Reset();
		FirstRun.Reset();
		SawTutorial.Reset();
		SawRate.Reset();
		HasNoAds.Reset();
		HasCthulhu.Reset();
		EverythingFree.Reset();
		HasMusic.Reset();
		HasSFX.Reset();
		HasRecording.Reset();
		SawCthulhuPurchasePopup.Reset();
		SawNoAdsPurchasePopup.Reset();

		for(int i = 0; i < 26; i++)
		{
			m_arMissionPercent[i].Reset();
			m_arMissionVideoSeen[i].Reset();
		}
	}
}
