// Stand-in for UnityEngine.PlayerPrefs (Unity engine): keyed ints and strings kept in a JSON file in the
// persistent folder, written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, Save is internal, there is no GetFloat, SetFloat or DeleteKey, and GetInt and
	/// GetString take no default argument.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FILE_NAME = "PlayerPrefs.json";
		private static Dictionary<string, JsonElement> s_dict = new Dictionary<string, JsonElement>();

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

		internal static void Load()
		{
			s_dict = new Dictionary<string, JsonElement>();
			if (File.Exists(FilePath))
				s_dict = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? s_dict;
		}

		internal static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(s_dict));
		}

		public static bool HasKey(string key)
		{
			return s_dict.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			JsonElement e;
			int n;
			if (s_dict.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out n))
				return n;
			return 0;
		}

		public static string GetString(string key)
		{
			JsonElement e;
			if (s_dict.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String)
				return e.GetString();
			return string.Empty;
		}

		public static void SetInt(string key, int value)
		{
			s_dict[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		public static void SetString(string key, string value)
		{
			s_dict[key] = JsonSerializer.SerializeToElement(value ?? string.Empty);
			Save();
		}
	}
}
