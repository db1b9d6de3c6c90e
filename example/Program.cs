// The start: does what Unity does when it opens the game's scene, and no more. It creates the "Game" object
// with the Game component (which brings up OTCore and all its services), runs the frame loop for the given
// number of seconds (default 5), printing the log, and exits.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;

		GameObject game = new GameObject("Game");
		game.AddComponent<Game>();

		Transform core = OTCore.INSTANCE.transform;
		for (int i = 0; i < core.childCount; i++)
			Debug.Log("OTCore service up: " + core.GetChild(i).name);
		Debug.Log("Settings document loaded: videoad nbsurvivalforad = " + OTCore.INSTANCE.XML.GetInt("videoad", "nbsurvivalforad")
			+ ", unityad probability = " + OTCore.INSTANCE.XML.GetFloat("unityad", "probability"));

		UnityHost.Run(seconds);
		return 0;
	}
}
