// Stand-in for Unity's engine: Debug (the console), PlayerPrefs (a JSON file under persistentDataPath) and Application
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Debug
	{
		static string Str(object m) => m == null ? "Null" : Convert.ToString(m, CultureInfo.InvariantCulture);
		public static void Log(object message) => Console.WriteLine(Str(message));
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + Str(message));
		public static void LogError(object message) => Console.WriteLine("Error: " + Str(message));
		public static void LogException(Exception exception) => Console.WriteLine("Error: " + exception);
		/// <summary>
		/// Draws nothing in this stub, whereas Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0, bool depthTest = true) { }
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(p);
				return p;
			}
		}
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static Store store;
		static string file;

		static Store S { get { if (store == null || Where() != file) Load(); return store; } }
		static string Where() => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		internal static void Load()
		{
			file = Where();
			store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file), options) ?? new Store() : new Store();
		}
		public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(S, options));
		static bool Remove(string key) { var s = S; return s.ints.Remove(key) | s.floats.Remove(key) | s.strings.Remove(key); }

		public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
		/// <summary>
		/// Each setter rewrites the whole file at once, while Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; Save(); }
		public static bool HasKey(string key) => S.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);
		public static void DeleteKey(string key) { if (Remove(key)) Save(); }
		public static void DeleteAll() { S.ints.Clear(); store.floats.Clear(); store.strings.Clear(); Save(); }
	}
}
