/*
 * Cheating unlocks every prize; otherwise the top hat needs missions 0 to 9 at 100 percent, retro
 * needs missions 10 to 19 each with a nonzero percent, and any other prize stays locked.
 */
using UnityEngine;

public class GamePrizes
{
	public static bool IsPrizeUnlocked(ePrize prize)
	{
		if(OTCore.IsCheating)
		{
			return true;
		}

		switch(prize)
		{
		case ePrize.tophat:
			return IsTopHatUnlocked();
		case ePrize.retro:
			return IsRetroUnlocked();
		}

		return false;
	}


	// Prizes

	public static bool IsTopHatUnlocked()
	{
		return Game.INSTANCE.GameData.AreMissionsPerfect(0, 9);
	}

	public static bool IsRetroUnlocked()
	{
		return Game.INSTANCE.GameData.AreMissionsComplete(10, 19);
	}
}
