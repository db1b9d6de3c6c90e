// Stand-in for the Unity engine: the application; OpenURL, LoadLevel and Quit are recorded and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Application
	{
		public static List<string> OpenedURLs { get; } = new List<string>();
		public static List<string> LoadedLevels { get; } = new List<string>();
		public static bool IsQuitRequested { get; private set; }

		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Console.Out.WriteLine("Application.OpenURL: " + url);
		}

		// There are no scenes: the level's name is only recorded.
		public static void LoadLevel(string name)
		{
			LoadedLevels.Add(name);
			Console.Out.WriteLine("Application.LoadLevel: " + name);
		}

		// Sends OnApplicationQuit to the scripts; UnityHost.Run stops.
		public static void Quit()
		{
			if (IsQuitRequested)
				return;
			IsQuitRequested = true;
			Console.Out.WriteLine("Application.Quit");
			UnityHost.SendToAll("OnApplicationQuit");
		}

		internal static void Reset()
		{
			OpenedURLs.Clear();
			LoadedLevels.Clear();
			IsQuitRequested = false;
			targetFrameRate = -1;
		}
	}
}
