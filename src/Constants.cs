using UnityEngine;
using System;

public class Constants
	{
		public const int MaxScreenWidth		= 256;
		public const int MaxScreenHeight	= 256;
	
		public static float PixelsPerUnit = 100.0f;
		
		public static string Version                     = "2.3.0";
		public static eMission ForcedMission             = eMission.none;
		public static string ForcedMissionTitle          = "testing";
		public static string ForcedMissionEnd            = "yay";
		public static string settingsURLFormat           = "http://www.gamestudio.example/games/saladshark/settings{0}.xml";
		public static string settingsPathFormat          = "XML/settings{0}";
		
		public static string platformExtension           = "_android";
		
		public static int rateRunCount                   = 5;
		public static string rateTitle                   = "Rate the shark!";
		public static string rateMessage                 = "Let us know what you think of Salad Shark!";
		public static string rateUrl			         = "market://details?id=com.gamestudio.veggieshark"; 
		
		public static string IAP_noads                   = "veggieshark_noads";
		public static string IAP_skincthulhu			 = "skincthulhu";
		
		public static DateTime PromoStartTime = new DateTime(2014, 10, 30, 10, 0, 0);
		public static DateTime PromoEndTime   = new DateTime(2014, 11, 1, 18, 0, 0);
		
		public static string PromoTitle = "PROMOTION";
		public static string PromoMessage = "\n\n\nYou have now all\nPaid-Features,\nthanks to\nApp of the Day";
		

		
		public static string LeaderboardSurvival         = "leaderboard_highscore";
		public static string LeaderboardExtremeSurvival         = "leaderboard_highscoreextreme";
		public static string LeaderboardLightningSurvival         = "leaderboard_highscorelightning";
		
		public static int SilverBowlPts		             = 35;
		public static int GoldBowlPts					 = 70;
		public static int BronzeCupPts					 = 105;
		public static int SilverCupPts					 = 140;
		public static int GoldCupPts					 = 175;
		public static int BronzeTrophyPts				 = 210;
		public static int SilverTrophyPts				 = 245;
		public static int GoldTrophyPts					 = 280;
		public static int SharkTrophyPts			     = 350;
		public static int ThreeStarsNb					 = 10;
		public static int MissionMaxPct					 = 100;
		public static string AchievementGoldBowl         = "achievement_goldbowl";	
		public static string AchievementGoldCup          = "achievement_goldcup";	
		public static string AchievementGoldTrophy       = "achievement_goldtrophy";	
		public static string AchievementShark	  	     = "achievement_shark";
		public static string AchievementAllComplete            = "achievement_complete";
		public static string AchievementAllPerfect       = "achievement_perfect";
		public static string AchievementRainbowCrab		 = "rainbow_crab";
		
		
		public static string AdMobBannerAdUnitId	     = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
		public static string iAdBannerID				 = "YOUR_IAD_BANNER_ID";
		
		public static string UnityAdsGameIdAndroid		 = "YOUR_UNITY_ADS_GAME_ID_ANDROID";
		public static string UnityAdsGameIdIOS			 = "YOUR_UNITY_ADS_GAME_ID_IOS";
		public static string UnityAdsID				     = "defaultVideoAndPictureZone";
		public static bool HasDefaultRecording()
		{
			#if UNITY_EDITOR
			return false;
			#elif (UNITY_IOS || UNITY_ANDROID)
			return true;
			#else
			return false;
			#endif
		}
}
