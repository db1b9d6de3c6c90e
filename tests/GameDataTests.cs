using UnityEngine;
using Xunit;

// Job 3: saved progress (GameData, made by the Game object) and the unlock rules that rest on it.
public class GameDataTests
{
	[Fact]
	public void SavedProgressIsReadBackAfterARestart()
	{
		Scene.Reset();
		Scene.Game();
		GameData data = Game.INSTANCE.GameData;
		Assert.True(data.FirstRun.Value && data.HasMusic.Value && data.HasSFX.Value && data.HasRecording.Value);
		Assert.False(data.HasNoAds.Value || data.SawTutorial.Value || data.IsMissionVideoSeen(12));
		Assert.Equal(0, data.HighSurvivalScore.Value + data.GetMissionPercent(0) + data.GetMissionPercent(25));

		data.HighSurvivalScore.Value = 420;
		data.HighLightningSurvivalScore.Value = 77;
		data.PlayerSkin.Value = (int)Player.eSkin.retro;
		data.HasMusic.Value = false;
		data.SawTutorial.Value = true;
		for (int i = 0; i < 26; i++)
			data.SetMissionPercent(i, i + 1);
		data.SetMissionVideoSeen(12, true);

		UnityHost.Reset();
		Scene.Game();
		data = Game.INSTANCE.GameData;
		Assert.Equal(420, data.HighSurvivalScore.Value);
		Assert.Equal(0, data.HighExtremeSurvivalScore.Value);
		Assert.Equal(77, data.HighLightningSurvivalScore.Value);
		Assert.Equal((int)Player.eSkin.retro, data.PlayerSkin.Value);
		Assert.False(data.HasMusic.Value);
		Assert.True(data.HasSFX.Value && data.SawTutorial.Value && data.IsMissionVideoSeen(12));
		Assert.False(data.IsMissionVideoSeen(1) || data.IsMissionVideoSeen(2));
		for (int i = 0; i < 26; i++)
			Assert.Equal(i + 1, data.GetMissionPercent(i));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void SkinsUnlockByMissionProgress()
	{
		Scene.Reset();
		Scene.Game();
		GameData data = Game.INSTANCE.GameData;

		// Top hat: every classic mission (0-9) at 100 %.
		for (int i = 0; i < 9; i++)
			data.SetMissionPercent(i, 100);
		data.SetMissionPercent(9, 99);
		data.SetMissionPercent(10, 100);
		Assert.False(Player.IsSkinUnlocked(Player.eSkin.tophat) || GamePrizes.IsPrizeUnlocked(ePrize.tophat));
		data.SetMissionPercent(9, 100);
		Assert.True(Player.IsSkinUnlocked(Player.eSkin.tophat) && GamePrizes.IsPrizeUnlocked(ePrize.tophat));

		// Retro: every premium mission (10-19) played, whatever its percent.
		for (int i = 11; i < 19; i++)
			data.SetMissionPercent(i, 1);
		Assert.False(Player.IsSkinUnlocked(Player.eSkin.retro) || GamePrizes.IsPrizeUnlocked(ePrize.retro));
		data.SetMissionPercent(19, 1);
		Assert.True(Player.IsSkinUnlocked(Player.eSkin.retro) && GamePrizes.IsPrizeUnlocked(ePrize.retro));

		// Cthulhu: bought, or everything free.
		Assert.False(Player.IsSkinUnlocked(Player.eSkin.cthulhu));
		data.EverythingFree.Value = true;
		Assert.True(Player.IsSkinUnlocked(Player.eSkin.cthulhu));
	}
}
