using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The shop (no-ads and Cthulhu bought from the store, restore at start, thank-you popups, promotion window).
public class ShopTests
{
	private static Transform s_popup;

	// Cameras, the Game, the main menu, the message popup and the shop; a settings document saved by an earlier run, if given.
	private static ShopGUIManager Screens(string savedSettings = null)
	{
		Scene.Reset();
		Start(savedSettings);
		return ShopGUIManager.INSTANCE;
	}

	// The app started again: a fresh scene that keeps the saved data.
	private static void Start(string savedSettings = null)
	{
		// OTIAP keeps its registrations in a static list that UnityHost.Reset leaves; a new run of the app starts without them.
		Scene.Get<List<IAPConfig>>(typeof(OTIAP), "m_arIAPConfigs").Clear();
		if (savedSettings != null)
			PlayerPrefs.SetString("SETTINGSXML", savedSettings);
		Scene.Cameras();
		Scene.Game();
		Scene.Menu();
		s_popup = Scene.Messages().transform.FindChild("Pivot");
		Scene.Shop();
		Scene.Frames(1);
	}

	private static AndroidInAppPurchaseManager Store
	{
		get { return AndroidInAppPurchaseManager.instance; }
	}

	// The popup on screen now (title and body), or null.
	private static string Popup()
	{
		return s_popup.gameObject.activeSelf ? s_popup.FindChild("Title").GetComponent<OTText>().Text + ": " + s_popup.FindChild("Body").GetComponent<OTText>().Text : null;
	}

	private static void ClosePopup()
	{
		UnityHost.Run(0.5f);
		Scene.Click(s_popup.FindChild("BackButton"));
		UnityHost.Run(1f);
	}

	private static string Settings(System.DateTime start, System.DateTime end)
	{
		return "<settings><unityad probability=\"1.0\" /><bannerads active=\"true\" /><everythingfree daystart=\"" + start.Day + "\" monthstart=\"" + start.Month
			+ "\" yearstart=\"" + start.Year + "\" hourstart=\"" + start.Hour + "\" dayend=\"" + end.Day + "\" monthend=\"" + end.Month + "\" yearend=\"" + end.Year
			+ "\" hourend=\"" + end.Hour + "\" message=\"FREE TODAY\" /><messages /></settings>";
	}

	[Fact]
	public void AStorePurchaseIsRefusedUntilPaidThenGrantedWithAThankYou()
	{
		Scene.Reset();
		PlayerPrefs.SetInt("FirstRun", 0);
		Start();
		ShopGUIManager shop = ShopGUIManager.INSTANCE;
		UnityHost.Run(2.5f);
		Scene.Click(GameObject.Find("Menu/Buttons/shop").transform);
		UnityHost.Run(2f);
		Assert.True(shop.transform.FindChild("Pivot").gameObject.activeSelf);
		OTSpriteButton noAds = shop.transform.FindChild("Pivot/NoAdsButton").GetComponent<OTSpriteButton>();
		OTSpriteButton cthulhu = shop.transform.FindChild("Pivot/CthulhuButton").GetComponent<OTSpriteButton>();
		Assert.True(noAds.enabled && cthulhu.enabled);

		Scene.Click(noAds);
		Scene.Click(cthulhu);
		UnityHost.Run(1.5f);
		Assert.Equal(new[] { Constants.IAP_noads, Constants.IAP_skincthulhu }, Store.PurchaseRequests);
		Assert.False(Game.INSTANCE.GameData.HasNoAds.Value || Game.INSTANCE.GameData.HasCthulhu.Value);
		Assert.True(OTCore.INSTANCE.Ads.IsActive && OTCore.INSTANCE.VideoAds.IsActive);
		Assert.Null(Popup());

		Store.MarkPaid(Constants.IAP_noads);
		Store.MarkPaid(Constants.IAP_skincthulhu);
		Scene.Click(noAds);
		Scene.Frames(1);
		Assert.True(new GameData().HasNoAds.Value);
		Assert.False(OTCore.INSTANCE.Ads.IsActive || OTCore.INSTANCE.VideoAds.IsActive);
		Assert.False(noAds.enabled);
		UnityHost.Run(1.5f);
		Assert.Equal("SUCCESS: THANK YOU\n\nADS ARE NOW\nDEACTIVATED", Popup());
		ClosePopup();
		Scene.Click(cthulhu);
		Scene.Frames(1);
		Assert.True(new GameData().HasCthulhu.Value);
		Assert.False(cthulhu.enabled);
		UnityHost.Run(1.5f);
		Assert.StartsWith("SUCCESS: THANK YOU\n\nYOU CAN NOW PLAY\nAS CTHULHU", Popup());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TheStoreAtStartRestoresPaidProductsOnceThankedAndTakesBackRefundedOnes()
	{
		Scene.Reset();
		// Cthulhu was bought, chosen, then refunded; no-ads was paid for on another install.
		PlayerPrefs.SetInt("FirstRun", 0);
		PlayerPrefs.SetInt("HasCthulhu", 1);
		PlayerPrefs.SetInt("PlayerSkin", (int)Player.eSkin.cthulhu);
		Store.MarkPaid(Constants.IAP_noads);
		Start();
		Scene.Frames(2);
		GameData data = Game.INSTANCE.GameData;
		Assert.True(data.HasNoAds.Value);
		Assert.False(data.HasCthulhu.Value);
		Assert.Equal((int)Player.eSkin.normal, data.PlayerSkin.Value);
		Assert.False(OTCore.INSTANCE.Ads.IsActive || OTCore.INSTANCE.VideoAds.IsActive);
		UnityHost.Run(2.5f);
		Assert.Equal("SUCCESS: THANK YOU\n\nADS ARE NOW\nDEACTIVATED", Popup());
		ClosePopup();

		// The next start grants it again without thanking twice; once refunded, banners come back.
		UnityHost.Reset();
		Store.MarkPaid(Constants.IAP_noads);
		Start();
		UnityHost.Run(3f);
		Assert.True(Game.INSTANCE.GameData.HasNoAds.Value);
		Assert.Null(Popup());
		UnityHost.Reset();
		Start();
		Scene.Frames(2);
		Assert.False(Game.INSTANCE.GameData.HasNoAds.Value);
		Assert.True(OTCore.INSTANCE.Ads.IsActive);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void OnlyAFirstRunInsideThePromotionWindowMakesEverythingFree()
	{
		// The bundled settings and Constants.Promo* both hold a window long past.
		Screens();
		Assert.True(Constants.PromoEndTime < System.DateTime.UtcNow);
		UnityHost.Run(3f);
		Assert.False(Game.INSTANCE.GameData.EverythingFree.Value);
		Assert.False(new GameData().FirstRun.Value);
		Assert.True(OTCore.INSTANCE.Ads.IsActive);
		Assert.Null(Popup());

		System.DateTime now = System.DateTime.UtcNow;
		ShopGUIManager shop = Screens(Settings(now.AddDays(-1), now.AddDays(1)));
		Assert.True(new GameData().EverythingFree.Value);
		Assert.False(OTCore.INSTANCE.Ads.IsActive || OTCore.INSTANCE.VideoAds.IsActive);
		UnityHost.Run(2.5f);
		Assert.Equal("PROMOTION: FREE TODAY", Popup());
		ClosePopup();
		shop.Show();
		Assert.False(shop.transform.FindChild("Pivot/NoAdsButton").GetComponent<OTSpriteButton>().enabled);
		Assert.False(shop.transform.FindChild("Pivot/CthulhuButton").GetComponent<OTSpriteButton>().enabled);

		// A later run grants nothing.
		Scene.Reset();
		PlayerPrefs.SetInt("FirstRun", 0);
		Start(Settings(now.AddDays(-1), now.AddDays(1)));
		UnityHost.Run(3f);
		Assert.False(Game.INSTANCE.GameData.EverythingFree.Value);
		Assert.Null(Popup());
		Assert.Empty(Debug.Errors);
	}
}
