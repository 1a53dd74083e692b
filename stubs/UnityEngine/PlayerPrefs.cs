// Stand-in for UnityEngine.PlayerPrefs: the preferences live in a JSON file that the host names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		class Store {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static string file;
		static Store store = new Store();

		/// <summary>Reads the preferences from the file, or starts empty when there is none; Save writes them back.</summary>
		public static void UseFile(string path) {
			file = path;
			store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
		}

		public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => store.ints[key] = value;
		public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetString(string key, string value) => store.strings[key] = value;

		public static void Save() {
			if (file != null) {
				File.WriteAllText(file, JsonSerializer.Serialize(store));
			}
		}
	}
}
