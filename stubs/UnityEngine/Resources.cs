// Stand-in for the Unity engine: loads the XML files of <AppContext.BaseDirectory>/Resources as TextAssets;
// anything else (prefabs, audio, materials, art: engine assets) is not there and gives null, unless a test
// hands in a prefab it built (AddPrefab, stand-in only).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		private static readonly string[] m_textExtensions = { ".xml" };

		private static readonly Dictionary<string, GameObject> m_prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

		// Stand-in only: a test's prefab, built inactive so that it stays out of the scene; Instantiate makes active copies.
		public static void AddPrefab(string path, GameObject prefab)
		{
			prefab.SetActive(false);
			m_prefabs[path] = prefab;
		}

		internal static bool IsPrefab(GameObject go) { return m_prefabs.ContainsValue(go); }

		internal static void Reset() { m_prefabs.Clear(); }

		public static Object Load(string path)
		{
			GameObject prefab;
			return m_prefabs.TryGetValue(path, out prefab) ? prefab : LoadText(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			return typeof(T).IsAssignableFrom(typeof(TextAsset)) ? (T)(Object)LoadText(path) : null;
		}

		// The path has no extension and ignores case, as in Unity.
		private static TextAsset LoadText(string path)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root))
				return null;
			foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
			{
				string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
				string extension = Path.GetExtension(relative);
				if (Array.IndexOf(m_textExtensions, extension.ToLowerInvariant()) >= 0
					&& string.Equals(relative.Substring(0, relative.Length - extension.Length), path, StringComparison.OrdinalIgnoreCase))
					return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
			}
			return null;
		}
	}
}
