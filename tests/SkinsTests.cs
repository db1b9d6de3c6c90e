/*
 * Builds a skins scene by hand and drives it through the Scene helpers: cameras, the Game, the
 * main menu, the message popup, an unlock popup, a skins screen with one tile per skin, and the
 * shop. Screens must run first in each test, since it resets the scene, stores s_popup, and
 * creates the SkinsGUIManager that Tile and Unlocked reach through its INSTANCE. The tests set
 * mission progress in GameData, ask the screen to refresh, and read each tile's state through
 * Unlocked, which also asserts that the tile's parts agree. Purchases go through
 * AndroidInAppPurchaseManager, which refuses a product until the test marks it paid.
 */
using System;
using UnityEngine;
using Xunit;

// The skins screen (unlock rules, the choice saved for the next game); Cthulhu bought from its tile.
public class SkinsTests
{
	/// <summary>
	/// The message popup's Pivot, set again by each Screens call; the purchase test reads the
	/// thank-you text from it.
	/// </summary>
	private static Transform s_popup;

	// Cameras, the Game, the main menu, the message popup, the shop (it registers the store products),
	// mission select and the skins screen with a tile per skin; Cthulhu's tile opens the unlock popup.
	private static MissionSelectGUIManager Screens()
	{
		Scene.Reset();
		// Stored after the reset and before the Game is made, so the saved data the Game starts
		// from already holds it.
		PlayerPrefs.SetInt("FirstRun", 0);
		Scene.Cameras();
		Scene.Game();
		Scene.Menu();
		s_popup = Scene.Messages().transform.FindChild("Pivot");
		// Built before the tiles because Cthulhu's tile keeps a reference to it; Pivot returns the
		// Pivot, so the IAPMessageGUIManager sits on its parent.
		Transform unlock = Pivot("Unlock", typeof(IAPMessageGUIManager), "BackButton", "BuyButton");
		Transform skins = Pivot("Skins", typeof(SkinsGUIManager), "BackButton");
		// One tile per skin, from normal up to but not including qty; each tile is named by its
		// enum name, which is the name Tile looks up.
		for (Player.eSkin skin = Player.eSkin.normal; skin < Player.eSkin.qty; skin++)
		{
			Transform tile = Scene.Make(skin.ToString(), skins).transform;
			Scene.Text("Name", tile);
			Scene.Text("UnlockText", tile);
			Scene.Button("Background", tile);
			// The checkbox gets its "idle" and "active" children before OTSpriteCheckbox is added.
			Transform check = Scene.Make("Check", tile).transform;
			Scene.Make("idle", check);
			Scene.Make("active", check);
			check.gameObject.AddComponent<OTSpriteCheckbox>();
			SkinIcon icon = tile.gameObject.AddComponent<SkinIcon>();
			icon.m_skinId = skin;
			if (skin == Player.eSkin.cthulhu)
				icon.m_unlockMessage = unlock.parent.GetComponent<IAPMessageGUIManager>();
		}
		// The shop is made last and registers the store products the Buy button asks for.
		Scene.Shop();
		return PlayScene.MissionSelectScreen();
	}

	// A screen: its manager on a root, and a "Pivot" with the named buttons.
	private static Transform Pivot(string name, Type manager, params string[] buttons)
	{
		// The root carries the manager, and its "Pivot" child carries the screen alignment.
		Transform pivot = Scene.Make("Pivot", Scene.Make(name, null, manager).transform, typeof(OTGUIScreenAlign)).transform;
		foreach (string button in buttons)
			Scene.Button(button, pivot);
		return pivot;
	}

	private static Transform Tile(Player.eSkin skin)
	{
		// "Pivot/" followed by the enum name, for example "Pivot/tophat", matches the tile names
		// given in Screens.
		return SkinsGUIManager.INSTANCE.transform.FindChild("Pivot/" + skin);
	}

	private static bool Unlocked(Player.eSkin skin)
	{
		Transform tile = Tile(skin);
		// A tile counts as unlocked only when its Check and Name are both active. Each call also
		// asserts that UnlockText and the Background collider are on exactly when the tile is
		// locked.
		bool unlocked = tile.FindChild("Check").gameObject.activeSelf && tile.FindChild("Name").gameObject.activeSelf;
		Assert.Equal(!unlocked, tile.FindChild("UnlockText").gameObject.activeSelf);
		Assert.Equal(!unlocked, tile.FindChild("Background").collider.enabled);
		return unlocked;
	}

	private static OTSpriteCheckbox.eState Check(Player.eSkin skin)
	{
		return Tile(skin).FindChild("Check").GetComponent<OTSpriteCheckbox>().State;
	}

	[Fact]
	public void AnUnlockedSkinChosenOnTheSkinsScreenIsKeptForTheNextGame()
	{
		MissionSelectGUIManager select = Screens();
		// Missions 0-9 at 100 unlock the top hat. Missions 10-19 are left unplayed, so retro stays
		// locked.
		for (int m = 0; m < 10; m++)
			Game.INSTANCE.GameData.SetMissionPercent(m, 100);
		Scene.Frames(1);
		select.Show();
		UnityHost.Run(2f);
		Scene.Click(select.transform.FindChild("Pivot/SkinBtn"));
		UnityHost.Run(2f);
		Assert.True(Tile(Player.eSkin.normal).parent.gameObject.activeSelf);
		Assert.True(Unlocked(Player.eSkin.normal) && Unlocked(Player.eSkin.tophat));
		Assert.False(Unlocked(Player.eSkin.retro) || Unlocked(Player.eSkin.cthulhu));
		Assert.Equal(OTSpriteCheckbox.eState.active, Check(Player.eSkin.normal));
		Assert.Equal(OTSpriteCheckbox.eState.idle, Check(Player.eSkin.tophat));

		// Calls the checkbox's click delegate with true, as a tap would. Choosing the top hat must
		// leave normal idle, so only one skin is active at a time.
		Scene.Get<Delegate>(Tile(Player.eSkin.tophat).FindChild("Check").GetComponent<OTSpriteCheckbox>(), "m_onClick").DynamicInvoke(true);
		Assert.Equal(OTSpriteCheckbox.eState.active, Check(Player.eSkin.tophat));
		Assert.Equal(OTSpriteCheckbox.eState.idle, Check(Player.eSkin.normal));

		// Back returns to mission select, where the screen was opened.
		Scene.Click(SkinsGUIManager.INSTANCE.transform.FindChild("Pivot/BackButton"));
		UnityHost.Run(2f);
		Assert.False(Tile(Player.eSkin.normal).parent.gameObject.activeSelf);
		Assert.True(select.transform.FindChild("Pivot").gameObject.activeSelf);
		Assert.Empty(Debug.Errors);

		// UnityHost.Reset keeps the saved data, so the new Game reads the chosen skin back.
		UnityHost.Reset();
		Scene.Game();
		Assert.Equal((int)Player.eSkin.tophat, Game.INSTANCE.GameData.PlayerSkin.Value);
	}

	[Fact]
	public void SkinsUnlockByProgressOrPurchaseAndCthulhuIsBoughtFromItsTile()
	{
		Screens();
		GameData data = Game.INSTANCE.GameData;
		for (int m = 0; m < 20; m++)
			data.SetMissionPercent(m, m == 9 ? 99 : m == 19 ? 0 : m < 10 ? 100 : 1);
		Scene.Frames(1);
		SkinsGUIManager.INSTANCE.Show(SkinsGUIManager.eProvenance.none);
		Assert.False(Unlocked(Player.eSkin.tophat) || Unlocked(Player.eSkin.retro) || Unlocked(Player.eSkin.cthulhu));
		// The top hat needs missions 0-9 perfect, retro needs missions 10-19 played; everything free opens Cthulhu.
		data.SetMissionPercent(9, 100);
		data.SetMissionPercent(19, 1);
		data.EverythingFree.Value = true;
		SkinsGUIManager.INSTANCE.UpdateSkins();
		Assert.True(Unlocked(Player.eSkin.tophat) && Unlocked(Player.eSkin.retro) && Unlocked(Player.eSkin.cthulhu));
		data.EverythingFree.Value = false;
		SkinsGUIManager.INSTANCE.UpdateSkins();
		Assert.False(Unlocked(Player.eSkin.cthulhu));
		UnityHost.Run(2f);

		// The locked tile opens the unlock popup; Buy asks the store, which refuses until the test marks it paid.
		Transform popup = Tile(Player.eSkin.cthulhu).GetComponent<SkinIcon>().m_unlockMessage.transform.FindChild("Pivot");
		AndroidInAppPurchaseManager store = AndroidInAppPurchaseManager.instance;
		// The first pass is refused and marks the product paid at its end. The second pass is
		// granted, so the request count goes 1, then 2.
		for (int attempt = 0; attempt < 2; attempt++)
		{
			Scene.Click(Tile(Player.eSkin.cthulhu).FindChild("Background"));
			Assert.True(popup.gameObject.activeSelf);
			// Buy is clicked twice, 0.6 s apart, yet the count assertion allows only one store
			// request per pass.
			Scene.Click(popup.FindChild("BuyButton"));
			UnityHost.Run(0.6f);
			Scene.Click(popup.FindChild("BuyButton"));
			UnityHost.Run(1.1f);
			Assert.False(popup.gameObject.activeSelf);
			Assert.Equal(attempt + 1, store.PurchaseRequests.Count);
			Assert.Equal(attempt == 1, data.HasCthulhu.Value);
			Assert.Equal(attempt == 1, Unlocked(Player.eSkin.cthulhu));
			store.MarkPaid(Constants.IAP_skincthulhu);
		}
		Assert.Equal(Constants.IAP_skincthulhu, store.PurchaseRequests[0]);
		// After the grant, the message popup shows the thank-you.
		UnityHost.Run(3f);
		Assert.True(s_popup.gameObject.activeSelf);
		Assert.StartsWith("THANK YOU\n\nYOU CAN NOW PLAY\nAS CTHULHU", s_popup.FindChild("Body").GetComponent<OTText>().Text);
		Assert.Empty(Debug.Errors);
	}
}
