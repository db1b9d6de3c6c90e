/*
 * Drives the mission select screen and the mission lists that PlayScene builds, using simulated
 * clicks and timed steps. It then checks which child objects are active, what their text and
 * colors are, and the Game's state and mode. Each test rebuilds the scene through Screens. Lists
 * are attached to the select screen before one frame runs, because the screen's Start reads them
 * on that frame. The video test reads the saved flag back through a new GameData, so a finished
 * video must be stored at once.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Mission select and the mission lists (lock rules, prize, a tap starting the mission);
// and the rewarded video: one unlocks a premium mission, a skipped one does not.
public class MissionSelectTests
{
	// Cameras, the Game, the main menu and the message popup the menus rely on, the tutorial, mission select.
	private static MissionSelectGUIManager Screens()
	{
		// Reset comes first and the rest build on it; the select screen comes last so the caller
		// can attach its two lists before the next frame runs its Start.
		Scene.Reset();
		Scene.Cameras();
		Scene.Game();
		Scene.Menu();
		Scene.Messages();
		PlayScene.TutorialScreen();
		return PlayScene.MissionSelectScreen();
	}

	private static Transform Icon(MissionGUIManager list, eMission mission)
	{
		// MissionMenu names each icon after its mission under Pivot, so a mission outside the
		// list's from..to range yields null here.
		return list.transform.FindChild("Pivot/" + mission);
	}

	private static bool On(Component parent, string child)
	{
		// activeSelf ignores the parents, so a child still reads as on while its list is hidden.
		return parent.transform.FindChild(child).gameObject.activeSelf;
	}

	private static string Text(Component parent, string child)
	{
		return parent.transform.FindChild(child).GetComponent<OTText>().Text;
	}

	[Fact]
	public void TappingAnUnlockedMissionInTheClassicListStartsIt()
	{
		MissionSelectGUIManager select = Screens();
		// The classic list holds missions 0 and 1 and the premium list holds only mission 10,
		// which is enough for one open icon and one locked icon.
		select.m_classicMission = PlayScene.MissionMenu("Classic", ePrize.tophat, 0, 1);
		select.m_premiumMission = PlayScene.MissionMenu("Premium", ePrize.retro, 10, 10);
		// One frame runs every Start; the 2.5 s covers the two seconds after which the main menu
		// shows itself, so its mission button can take the click.
		Scene.Frames(1);
		UnityHost.Run(2.5f);

		Scene.Click(GameObject.Find("Menu/Buttons/mission").transform);
		UnityHost.Run(2f);
		Assert.True(On(select, "Pivot"));
		Scene.Click(select.transform.FindChild("Pivot/ClassicBtn"));
		UnityHost.Run(2f);
		// Choosing Classic hides the select screen's own pivot and makes the classic list the
		// current one.
		Assert.False(On(select, "Pivot"));
		Assert.Same(select.m_classicMission, select.CurrentMissionMenu);
		Transform first = Icon(select.m_classicMission, eMission.fruity_fun);
		Assert.True(On(first, "Unlocked") && On(first, "PlayNow"));
		Assert.Equal("Fruity fun", Text(first, "Name"));
		// No percent is saved for mission 0, so the mission after it stays locked.
		Assert.True(On(Icon(select.m_classicMission, eMission.kiwi_mania), "Locked"));

		Scene.Click(first.FindChild("Icon"));
		// The mission starts between 1.9 s and 2.1 s after the tap; it opens on the tutorial
		// because this test never marks it seen.
		UnityHost.Run(1.9f);
		Assert.Equal(Game.eState.None, Game.INSTANCE.GameState);
		UnityHost.Run(0.2f);
		Assert.False(On(select.m_classicMission, "Pivot"));
		Assert.Equal(Game.eState.Tutorial, Game.INSTANCE.GameState);
		Assert.Equal(Game.eMode.mission, Game.INSTANCE.Mode);
		Assert.Equal(eMission.fruity_fun, Game.INSTANCE.GetCurrentWave().MissionID);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void EachMissionLocksByItsTypeAndUnlocksByProgressPurchaseOrCheat()
	{
		Screens();
		// One list with icons for every mission from 0 to 25, so each lock rule can be checked in
		// a single pass.
		MissionGUIManager list = PlayScene.MissionMenu("All", ePrize.tophat, 0, 25);
		Scene.Frames(1);
		list.Show();
		for (int m = 0; m <= 25; m++)
		{
			eMission mission = (eMission)m;
			Transform icon = Icon(list, mission);
			Assert.Equal(mission, Waves.GetMission(mission).MissionID);
			// The type follows the index: 0–9 normal, 10–19 premium, 20–25 free.
			Assert.Equal(m < 10 ? eMissionType.normal : m < 20 ? eMissionType.premium : eMissionType.free, Waves.GetMission(mission).MissionType);
			// Mission 0 and the free ones are open; a later classic mission waits for the one before it;
			// a premium one offers its video (its button stays live).
			bool open = m == 0 || m >= 20;
			Assert.Equal(open, On(icon, "Unlocked"));
			// Only premium missions show the video offer.
			Assert.Equal(m >= 10 && m < 20, On(icon, "Unlock"));
			// Scene.Get reads the private flag, which is set only for classic missions after the
			// first.
			Assert.Equal(m > 0 && m < 10, Scene.Get<bool>(icon.FindChild("Icon").GetComponent<OTSpriteButton>(), "m_isLocked"));
			if (m > 0 && m < 10)
				Assert.Equal("Locked", Text(icon, "Percent"));
		}

		// The three percents pin the colors: 25 is red, 26 is yellow and 100 is green. With
		// mission 0 at 25, kiwi_mania opens.
		Game.INSTANCE.GameData.SetMissionPercent(0, 25);
		Game.INSTANCE.GameData.SetMissionPercent(1, 100);
		Game.INSTANCE.GameData.SetMissionPercent(2, 26);
		// With no ads bought, premium missions open without a video, which is why shark_bits reads
		// unlocked.
		Game.INSTANCE.GameData.HasNoAds.Value = true;
		list.Show();
		Transform first = Icon(list, eMission.fruity_fun), second = Icon(list, eMission.kiwi_mania), third = Icon(list, eMission.meet_meat);
		Assert.Equal("25%", Text(first, "Percent"));
		Assert.Equal(Color.red, first.FindChild("Percent").renderer.material.color);
		Assert.True(On(second, "Unlocked"));
		Assert.Equal("100%", Text(second, "Percent"));
		Assert.Equal(Color.green, second.FindChild("Percent").renderer.material.color);
		Assert.Equal(Color.yellow, third.FindChild("Percent").renderer.material.color);
		Assert.True(On(Icon(list, eMission.montease), "Unlocked"));
		Assert.False(On(Icon(list, eMission.brocoline), "Unlocked"));
		Assert.True(On(Icon(list, eMission.shark_bits), "Unlocked"));

		OTCore.IsCheating = true;
		// There is no Show call after the cheat flag, yet one frame opens shark_night, so the list
		// reacts to the flag by itself.
		Scene.Frames(1);
		Assert.True(On(Icon(list, eMission.shark_night), "Unlocked"));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void ThePrizeShowsUnlockedOnceItsMissionsAreDone()
	{
		Screens();
		MissionGUIManager classic = PlayScene.MissionMenu("Classic", ePrize.tophat, 0, 0);
		MissionGUIManager premium = PlayScene.MissionMenu("Premium", ePrize.retro, 10, 10);
		Scene.Frames(1);
		GameData data = Game.INSTANCE.GameData;
		for (int m = 0; m < 20; m++)
			data.SetMissionPercent(m, m == 9 ? 99 : m == 19 ? 0 : m < 10 ? 100 : 1);
		classic.Show();
		premium.Show();
		Assert.True(On(classic, "Pivot/LockedPrize") && !On(classic, "Pivot/UnlockedPrize"));
		Assert.True(On(premium, "Pivot/LockedPrize") && !On(premium, "Pivot/UnlockedPrize"));

		// The top hat needs missions 0-9 perfect; retro needs missions 10-19 played at all.
		data.SetMissionPercent(9, 100);
		data.SetMissionPercent(19, 1);
		classic.Show();
		premium.Show();
		Assert.True(On(classic, "Pivot/UnlockedPrize") && !On(classic, "Pivot/LockedPrize"));
		Assert.True(On(premium, "Pivot/UnlockedPrize") && !On(premium, "Pivot/LockedPrize"));
	}

	[Fact]
	public void AFinishedVideoUnlocksAPremiumMissionAndASkippedOneDoesNot()
	{
		MissionSelectGUIManager select = Screens();
		select.m_classicMission = PlayScene.MissionMenu("Classic", ePrize.tophat, 0, 0);
		// Premium missions 10 and 11 (tomeato and shark_bits) give one icon whose video is skipped
		// and one whose video is finished.
		select.m_premiumMission = PlayScene.MissionMenu("Premium", ePrize.retro, 10, 11);
		Scene.Frames(1);
		UnityHost.Run(2.5f);
		Scene.Click(select.transform.FindChild("Pivot/PremiumBtn"));
		UnityHost.Run(2f);
		Transform skipped = Icon(select.m_premiumMission, eMission.tomeato);
		Transform watched = Icon(select.m_premiumMission, eMission.shark_bits);
		// A baseline count, so the asserts count only the videos this test shows.
		int shows = Advertisement.Shows.Count;

		Advertisement.NextResult = ShowResult.Skipped;
		Scene.Click(skipped.FindChild("Icon"));
		// The video is requested within the click, before any time passes.
		Assert.Equal(shows + 1, Advertisement.Shows.Count);
		UnityHost.Run(2.5f);
		// A skipped video saves nothing, keeps the offer showing, starts no mission and shows the
		// failure message.
		Assert.False(Game.INSTANCE.GameData.IsMissionVideoSeen((int)eMission.tomeato));
		Assert.True(On(skipped, "Unlock") && !On(skipped, "Unlocked"));
		Assert.Equal(Game.eState.None, Game.INSTANCE.GameState);
		Assert.Contains("something went wrong", GameObject.Find("Message/Pivot/Body").GetComponent<OTText>().Text);

		Advertisement.NextResult = ShowResult.Finished;
		Scene.Click(watched.FindChild("Icon"));
		Assert.Equal(shows + 2, Advertisement.Shows.Count);
		// A new GameData sees the flag, so the finished video was saved within the click, together
		// with the icon's unlock and particles.
		Assert.True(new GameData().IsMissionVideoSeen((int)eMission.shark_bits));
		Assert.True(On(watched, "Unlocked") && On(watched, "PlayNow") && !On(watched, "Unlock"));
		Assert.True(watched.FindChild("Unlocked/UnlockParticles").GetComponent<ParticleSystem>().isPlaying);
		// Unlocking does not start the mission; the state is still None 2.5 s later.
		UnityHost.Run(2.5f);
		Assert.Equal(Game.eState.None, Game.INSTANCE.GameState);

		// Now unlocked, a tap starts the mission without another video.
		Scene.Click(watched.FindChild("Icon"));
		UnityHost.Run(2.1f);
		// The count is unchanged, so the second tap went straight to the mission start.
		Assert.Equal(shows + 2, Advertisement.Shows.Count);
		Assert.Equal(Game.eState.Tutorial, Game.INSTANCE.GameState);
		Assert.Equal(eMission.shark_bits, Game.INSTANCE.GetCurrentWave().MissionID);
		Assert.Empty(Debug.Errors);
	}
}
