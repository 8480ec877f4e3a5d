// Stands in for Unity's PlayerPrefs: kept in memory, loaded lazily from Engine.PlayerPrefsPath, written there by Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_prefs;

		internal static void Forget() { s_prefs = null; }

		internal static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_prefs == null)
				{
					s_prefs = new Dictionary<string, object>();
					string path = Engine.PlayerPrefsPath;
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							string[] p = line.Split('\t');
							if (p.Length != 3)
								continue;
							string key = Uri.UnescapeDataString(p[1]), val = Uri.UnescapeDataString(p[2]);
							if (p[0] == "i")
								s_prefs[key] = int.Parse(val, CultureInfo.InvariantCulture);
							else
								s_prefs[key] = val;
						}
				}
				return s_prefs;
			}
		}

		static T Get<T>(string key, T def) { return Prefs.TryGetValue(key, out object v) && v is T t ? t : def; }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Prefs)
			{
				string type = kv.Value is int ? "i" : "s";
				string val = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(val)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(Engine.PlayerPrefsPath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Engine.PlayerPrefsPath, sb.ToString());
		}
	}
}
