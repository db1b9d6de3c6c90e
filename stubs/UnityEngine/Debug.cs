// Stand-in for the Unity engine: the log, written to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Debug
	{
		// Stand-in only: the errors logged (a script's exceptions among them) since the last UnityHost.Reset.
		public static List<string> Errors { get; } = new List<string>();

		public static void Log(object message) { Console.Out.WriteLine(message); }

		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }

		public static void LogError(object message)
		{
			Errors.Add(message.ToString());
			Console.Out.WriteLine("Error: " + message);
		}
	}
}
