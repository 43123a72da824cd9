// Stand-in for the NGUI plug-in (headless): the localization tables and the chosen language are kept as set; until set,
// the table is read from Resources/Localization.txt (comma-separated, one line a key), as NGUI reads its table. The chosen
// language is kept in PlayerPrefs, as NGUI keeps it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary;

	public static string language
	{
		get { return PlayerPrefs.GetString("Language", "English"); }
		set { PlayerPrefs.SetString("Language", value); }
	}

	// Key -> text per language; the "KEY" row names the languages, as NGUI's tables do.
	public static Dictionary<string, string[]> dictionary
	{
		get
		{
			if (mDictionary == null)
			{
				mDictionary = new Dictionary<string, string[]>();
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
				foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
				{
					string[] columns = line.Split(',');
					if (columns.Length > 1)
						mDictionary[columns[0]] = columns[1..];
				}
			}
			return mDictionary;
		}
		set { mDictionary = value ?? new Dictionary<string, string[]>(); }
	}

	public static string[] knownLanguages
	{
		get { string[] langs; return dictionary.TryGetValue("KEY", out langs) ? langs : null; }
	}
}

public class UILocalize : MonoBehaviour { }
