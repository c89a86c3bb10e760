// Stand-in for UnityEngine.PlayerPrefs: a typed key/value store kept in one JSON file (env PLAYERPREFS_FILE,
// default playerprefs.json), read on first use, written on Save() and DeleteAll().
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}
		static Store s;
		static readonly JsonSerializerOptions opt = new JsonSerializerOptions { IncludeFields = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }
		static Store S { get { return s ??= File.Exists(Path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(Path), opt) : new Store(); } }

		public static int GetInt(string key, int defaultValue) { return S.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return S.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue) { return S.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { DeleteKey(key); S.ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); S.floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); S.strings[key] = value; }
		public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
		public static void DeleteAll() { s = new Store(); Save(); }
		/// <summary>
		/// Unity also writes the preferences to disk when the application quits; this stub writes
		/// the file only here and in DeleteAll, so values set without a Save are lost when the
		/// process ends.
		/// </summary>
		public static void Save() { File.WriteAllText(Path, JsonSerializer.Serialize(S, opt)); }
	}
}
