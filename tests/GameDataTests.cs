/*
 * Checks that a fresh GameData has its defaults: music, sound, recording and first run on; no-ads,
 * tutorial and mission video off; scores and mission percents at 0. It then changes scores, skin,
 * flags, every mission percent and one video flag, starts the program again and reads them all
 * back. Values it never set, such as the extreme survival score, the sound flag and the other
 * mission videos, must still hold their defaults.
 */
using UnityEngine;
using Xunit;

// Saved progress (GameData, made by the Game object) and the unlock rules that rest on it.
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
		// Missions 0 to 25 get 1 to 26, so every stored percent differs and a swapped index would
		// show.
		for (int i = 0; i < 26; i++)
			data.SetMissionPercent(i, i + 1);
		data.SetMissionVideoSeen(12, true);

		// A reset followed by Scene.Game is a new start, so the values read below come from what
		// was saved and not from the earlier object.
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

}
