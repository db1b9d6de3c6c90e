/*
 * Runs the iOS engine on Game Center. Awake caps the frame rate at 60, registers the game's
 * achievement ids, subscribes to authentication, and starts init unless an earlier failed sign-in
 * was stored. OnAuth reports the result through OnPlayerConnect and stores each failure in
 * PlayerPrefs.
 */
using UnityEngine;
using UnionAssets.FLE;

public class OTIOSEngine : OTEngine 
{
	private const string GAMECENTER_CANCEL_PREF = "GameCenterCancel";

	protected override void Awake()
	{
		Application.targetFrameRate = 60;
     
		GameCenterManager.registerAchievement(Constants.AchievementGoldBowl);
		GameCenterManager.registerAchievement(Constants.AchievementGoldCup);
		GameCenterManager.registerAchievement(Constants.AchievementGoldTrophy);
		GameCenterManager.registerAchievement(Constants.AchievementShark);
		GameCenterManager.registerAchievement(Constants.AchievementAllComplete);
		GameCenterManager.registerAchievement(Constants.AchievementAllPerfect);
		GameCenterManager.registerAchievement(Constants.AchievementRainbowCrab);
		
		
		GameCenterManager.dispatcher.addEventListener(GameCenterManager.PLAYER_AUTHENTICATED, OnAuth); 
		
		// Once GAMECENTER_CANCEL_PREF is 1, later launches skip signing in automatically; only an
		// explicit Init call still tries, and nothing here resets the flag.
		if (PlayerPrefs.GetInt(GAMECENTER_CANCEL_PREF, 0) == 0)
		{
			Init();
		}
	}

	public override void Init()
	{
		GameCenterManager.init();  
	}

	public override bool IsPlayerConnected()
	{
		return GameCenterManager.IsPlayerAuthed;
	} 

	private void OnAuth(CEvent evt) 
	{    
		ISN_Result result = evt.data as ISN_Result;
		
		if(result.IsSucceeded) 
		{

			Debug.Log("Player Authed");
			if (OnPlayerConnect != null)
			{
				OnPlayerConnect(true);
			}
		} 
		else 
		{
			PlayerPrefs.SetInt(GAMECENTER_CANCEL_PREF, 1);
			if (OnPlayerConnect != null)
			{
				OnPlayerConnect(false);
			}
		}
	}
}
