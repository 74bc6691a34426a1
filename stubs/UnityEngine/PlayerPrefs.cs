// Stand-in for the engine's player preferences: strings kept in a JSON file, read on first use and written by Save.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		static string filePath = "PlayerPrefs.json";
		static Dictionary<string, string> values;

		static PlayerPrefs() {
			Engine.Resetting += () => values = null;
		}

		// Host side: where the preferences are kept; setting it drops what is in memory.
		public static string FilePath {
			get { return filePath; }
			set {
				filePath = value;
				values = null;
			}
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null)
					values = File.Exists(filePath)
						? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath))
						: new Dictionary<string, string>();
				return values;
			}
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static string GetString(string key) {
			string value;
			return Values.TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value) {
			Values[key] = value;
		}

		public static void DeleteAll() {
			Values.Clear();
		}

		public static void Save() {
			File.WriteAllText(filePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
		}
	}
}
