// Stand-in for the NGUI plug-in (headless): the localization tables and the chosen language are kept as set.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();

	public static string language = "English";

	// Key -> text per language; the "KEY" row names the languages, as NGUI's tables do.
	public static Dictionary<string, string[]> dictionary
	{
		get { return mDictionary; }
		set { mDictionary = value ?? new Dictionary<string, string[]>(); }
	}

	public static string[] knownLanguages
	{
		get { string[] langs; return mDictionary.TryGetValue("KEY", out langs) ? langs : null; }
	}
}

public class UILocalize : MonoBehaviour { }
