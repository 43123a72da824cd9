/*
 * Copies every key of Localization.dictionary into the localizationKeys array on Awake, one slot
 * per key in enumeration order, sized to the dictionary's count.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizeationStorage : Singleton<LocalizeationStorage>
{
	private string[] localizationKeys ;
	
	private Dictionary<string, string[]> languageDict;
	
	private Dictionary<string, string[]>.KeyCollection keys;
	
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		localizationKeys = new string[Localization.dictionary.Count];
		int i = 0 ;
		foreach (string key in Localization.dictionary.Keys)
		{
			localizationKeys[i] = key;
			i++;
		}
			
	}

}
