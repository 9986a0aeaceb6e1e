// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a file in the persistent data folder
// (written on every change, so values outlive a restart).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// key -> [type ("i" or "s"), value]
		static Dictionary<string, string[]> prefs;
		static string loadedFrom;

		static PlayerPrefs() { EngineHost.OnReset += () => prefs = null; }

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		// Read anew after a reset or when the data folder changed.
		static Dictionary<string, string[]> Prefs
		{
			get
			{
				string f = FilePath;
				if (prefs == null || f != loadedFrom)
				{
					prefs = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(f)) : new Dictionary<string, string[]>();
					loadedFrom = f;
				}
				return prefs;
			}
		}

		static string Get(string key, string type) => Prefs.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;

		static void Set(string key, string type, string value)
		{
			Prefs[key] = new[] { type, value };
			Write();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, "i");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "") => Get(key, "s") ?? defaultValue;

		public static void SetInt(string key, int value) => Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s", value);

		public static void DeleteAll()
		{
			Prefs.Clear();
			Write();
		}

		static void Write()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}
}
