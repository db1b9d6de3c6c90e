// Stand-in for the Unity engine: saved values, kept in a file (FilePath) so they survive a restart; a frame's changes
// are written at its end.
// One value a line: key, type and value separated by tabs; backslash, tab and line breaks escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		private static string m_filePath;
		private static Dictionary<string, object> m_values;
		private static bool m_isChanged;

		// Default: the PLAYERPREFS_PATH environment variable, else PlayerPrefs.txt beside the program.
		// Setting it makes the next read load that file.
		public static string FilePath
		{
			get
			{
				if (m_filePath == null)
				{
					string fromEnvironment = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
					m_filePath = string.IsNullOrEmpty(fromEnvironment) ? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt") : fromEnvironment;
				}
				return m_filePath;
			}
			set
			{
				m_filePath = value;
				m_values = null;
			}
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object value) && value is int number ? number : defaultValue; }

		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object value) && value is string text ? text : defaultValue; }

		public static void DeleteAll()
		{
			Values.Clear();
			m_isChanged = true;
		}

		private static void Set(string key, object value)
		{
			Values[key] = value;
			m_isChanged = true;
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (m_values == null)
				{
					m_values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
								continue;
							string value = Unescape(parts[2]);
							// Only int and string values are stored and read back, whereas Unity's
							// PlayerPrefs also stores floats.
							m_values[Unescape(parts[0])] = parts[1] == "int" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value;
						}
					}
				}
				return m_values;
			}
		}

		/// <summary>
		/// Unity writes saved values to disk only on quit or on PlayerPrefs.Save. This stub is
		/// called at the end of every Step and, when anything changed, rewrites the whole file.
		/// </summary>
		internal static void Write()
		{
			if (!m_isChanged)
				return;
			m_isChanged = false;
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in m_values)
			{
				string value = pair.Value is int number ? number.ToString(CultureInfo.InvariantCulture) : (string)pair.Value;
				text.Append(Escape(pair.Key)).Append('\t').Append(pair.Value is int ? "int" : "string").Append('\t').Append(Escape(value)).Append('\n');
			}
			string directory = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(directory);
			File.WriteAllText(FilePath, text.ToString());
		}

		private static string Escape(string text)
		{
			return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string text)
		{
			StringBuilder result = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' && i + 1 < text.Length)
				{
					c = text[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				result.Append(c);
			}
			return result.ToString();
		}
	}
}
