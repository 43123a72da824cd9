// Stand-in for the Unity engine (headless): PlayerPrefs, the strings that NGUI's stand-in keeps (the chosen
// language), in a file in Application.persistentDataPath (JSON, so any string is kept), written at each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
				return values;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
		}

		internal static void Reset() { values = null; }
	}
}
