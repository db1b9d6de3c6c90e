using UnityEngine;
using Xunit;

// Messages (popup queue, news from the settings document shown once, its link).
public class MessageTests
{
	// The title of the message on screen.
	internal static OTText Shown()
	{
		Transform pivot = MessageGUIManager.INSTANCE.transform.FindChild("Pivot");
		Assert.True(pivot.gameObject.activeSelf);
		return pivot.FindChild("Title").GetComponent<OTText>();
	}

	private static void Close()
	{
		Scene.Click(MessageGUIManager.INSTANCE.transform.FindChild("Pivot").FindChild("BackButton"));
		UnityHost.Run(0.8f);
	}

	[Fact]
	public void NewsFromTheSettingsDocumentIsShownOnceWithItsLink()
	{
		Scene.Reset();
		// The settings document as the last download stored it.
		PlayerPrefs.SetString("SETTINGSXML", "<settings><videoad nbsurvivalforad=\"3\" /><messages>"
			+ "<message id=\"n1\" title=\"NEW SHARK\" body=\"GO SEE\" link=\"http://news.example/1\" />"
			+ "<message id=\"n2\" title=\"SECOND\" body=\"MORE\" /></messages></settings>");
		MenuTests.Start();
		MessageGUIManager messages = Scene.Messages();
		Transform pivot = messages.transform.FindChild("Pivot");
		UnityHost.Run(1.9f);
		Assert.False(pivot.gameObject.activeSelf);

		UnityHost.Run(0.2f);
		Assert.Equal("NEW SHARK", Shown().Text);
		Assert.Equal("GO SEE", pivot.FindChild("Body").GetComponent<OTText>().Text);
		UnityHost.Run(0.5f);
		Scene.Click(pivot.FindChild("LinkButton"));
		Assert.Equal(new[] { "http://news.example/1" }, Application.OpenedURLs);
		Assert.Contains(("message", "link_click", "n1"), AndroidGoogleAnalytics.instance.SentEvents);

		// Closed: the next unread one follows, without a link.
		Close();
		Assert.Equal("SECOND", Shown().Text);
		Assert.False(pivot.FindChild("LinkButton").gameObject.activeSelf);
		UnityHost.Run(0.5f);
		Input.PressKey(KeyCode.Escape);
		UnityHost.Run(0.8f);
		Assert.False(pivot.gameObject.activeSelf);

		// Read once: not shown again on the next start.
		MenuTests.Start();
		pivot = Scene.Messages().transform.FindChild("Pivot");
		UnityHost.Run(3f);
		Assert.False(pivot.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("msgread_n2"));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void QueuedPopupsAreShownOneAfterAnotherAndNotKeptAsRead()
	{
		Scene.Reset();
		MenuTests.Start();
		MessageGUIManager messages = Scene.Messages();
		UnityHost.Run(2.5f);
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1f);
		messages.QueuePopMessage(new GUIMessage("VIDEO_FAILED", "ERROR", "no internet"));
		messages.QueuePopMessage(new GUIMessage("cthulhuPurchase", "SUCCESS", "THANK YOU"));
		// Not in the middle of a locked transition.
		UnityHost.Run(0.9f);
		Assert.False(messages.transform.FindChild("Pivot").gameObject.activeSelf);

		UnityHost.Run(0.2f);
		Assert.Equal("ERROR", Shown().Text);
		// The tap that opened it cannot close it in the first 0.5 s.
		Close();
		Assert.Equal("ERROR", Shown().Text);
		Close();
		Assert.Equal("SUCCESS", Shown().Text);
		UnityHost.Run(0.5f);
		Close();
		Assert.False(messages.IsShowing);
		Assert.False(messages.transform.FindChild("Pivot").gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("msgread_VIDEO_FAILED"));
		Assert.Empty(Debug.Errors);
	}
}
