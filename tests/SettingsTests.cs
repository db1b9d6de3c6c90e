using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using UnityEngine;
using Xunit;

// The settings document (OTOnlineXML): the bundled copy, the online copy downloaded, kept for the next start.
public class SettingsTests
{
	// A settings document as the server would hold it.
	internal static string Document(int gamesForAd, string probability, int adblockYear, string banners = "true")
	{
		return "<settings><videoad nbsurvivalforad=\"" + gamesForAd + "\" /><unityad probability=\"" + probability + "\" />"
			+ "<bannerads active=\"" + banners + "\" /><adblock day=\"1\" month=\"1\" year=\"" + adblockYear + "\" /><messages /></settings>";
	}

	internal static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	// Points the settings download at this machine's port (before OTCore is made).
	internal static void PointAt(int port)
	{
		Constants.settingsURLFormat = "http://127.0.0.1:" + port + "/settings{0}.xml";
	}

	// Serves the document on the port (a free one when 0) and points the settings download at it.
	internal static HttpListener Serve(string document, int port = 0)
	{
		port = port == 0 ? FreePort() : port;
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		PointAt(port);
		Task.Run(() =>
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = listener.GetContext();
					byte[] body = Encoding.UTF8.GetBytes(document);
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
			}
			catch (Exception)
			{
			}
		});
		return listener;
	}

	[Fact]
	public void OnlineSettingsReplaceTheBundledOnesAndAreKeptForTheNextStart()
	{
		Scene.Reset();
		using HttpListener server = Serve(Document(5, "0.25", 2014));
		Scene.Game();
		OTOnlineXML xml = OTCore.INSTANCE.XML;
		Assert.Equal(3f, xml.GetInt("videoad", "nbsurvivalforad"));
		Assert.Equal(1f, xml.GetFloat("unityad", "probability"));
		List<string> heard = new List<string>();
		xml.RegisterXMLDownloadedDelegate(doc => heard.Add(((XmlElement)doc.FirstChild["videoad"]).GetAttribute("nbsurvivalforad")));

		Scene.Frames(5);
		Assert.Equal(5f, xml.GetInt("videoad", "nbsurvivalforad"));
		Assert.Equal(0.25f, xml.GetFloat("unityad", "probability"));
		// The same on a device whose locale writes decimals with a comma.
		CultureInfo device = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Assert.Equal(0.25f, xml.GetFloat("unityad", "probability"));
		}
		finally
		{
			CultureInfo.CurrentCulture = device;
		}
		Assert.Equal("3", heard[0]);
		Assert.Equal("5", heard[heard.Count - 1]);

		// The next start (the server is gone) reads the stored copy.
		server.Stop();
		UnityHost.Reset();
		Scene.Game();
		Assert.Equal(5f, OTCore.INSTANCE.XML.GetInt("videoad", "nbsurvivalforad"));
		Scene.Frames(5);
		Assert.Equal(5f, OTCore.INSTANCE.XML.GetInt("videoad", "nbsurvivalforad"));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void ABrokenDownloadKeepsTheSettingsInUseAndIsRetriedAfterTheErrorWait()
	{
		Scene.Reset();
		int port = FreePort();
		HttpListener portal = Serve("<html><body>Sign in to the network", port);
		Scene.Game();
		Scene.Frames(5);
		Assert.Equal(3f, OTCore.INSTANCE.XML.GetInt("videoad", "nbsurvivalforad"));

		// The next start reads the copy in use and brings every service up.
		UnityHost.Reset();
		Scene.Game();
		Scene.Frames(5);
		Assert.NotNull(OTCore.INSTANCE.VideoAds);
		Assert.Equal(3f, OTCore.INSTANCE.XML.GetInt("videoad", "nbsurvivalforad"));

		portal.Stop();
		using HttpListener server = Serve(Document(7, "1.0", 2014), port);
		UnityHost.Run(25f);
		Assert.Equal(3f, OTCore.INSTANCE.XML.GetInt("videoad", "nbsurvivalforad"));
		UnityHost.Run(6f);
		Assert.Equal(7f, OTCore.INSTANCE.XML.GetInt("videoad", "nbsurvivalforad"));
		Assert.Empty(Debug.Errors);
	}
}
