/*
 * Caches character prefabs in a static list and builds game or menu instances from them. A lookup
 * searches the cache by CharacterConfig ID. Otherwise it loads a prefab by a fixed name from the
 * character folder and caches it when found. Menu copies have their controllers disabled,
 * SuperPower removed, and layers and sorting moved for UI display.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterCollection : MonoBehaviour
{
	private CharacterCollection(){}
	private static string BASE_PATH = "Prefabs/Player/Characters";
	/// <summary>
	/// Shared by all callers: LoadAll refills it, Clear empties it, and GetCharacterObject appends
	/// prefabs loaded on demand.
	/// </summary>
	private static List<GameObject> characters = new List<GameObject>();

	public static void LoadAll ()
	{	
		GameObject[] gObjects = Resources.LoadAll<GameObject>(BASE_PATH);
		// Clearing before adding keeps prefabs already loaded on demand from appearing twice.
		Clear();
		characters.AddRange(gObjects);
	}

	public static GameObject GetCharacterObject (CharacterConfig.CharacterID charID)
	{
		CharacterConfig cc;

		// This is a linear search, so the first prefab with a matching ID wins.
		for(int i = 0; i<characters.Count; i++)
		{
			GameObject gameObject = characters[i];
			cc = gameObject.GetComponent<CharacterConfig>();

			if(cc.characterID == charID)
			{
				return gameObject;
			}
		}
		// Not contained in collection. Load on the fly.
		string path = BASE_PATH + "/";
		switch(charID)
		{
		case CharacterConfig.CharacterID.HIPHOPPER:
			path += "CHAR_HipHopper";
			break;
		case CharacterConfig.CharacterID.METALER:
			path += "CHAR_Metaler";
			break;
		case CharacterConfig.CharacterID.REAPER:
			path += "CHAR_Reaper";
			break;
		case CharacterConfig.CharacterID.REDNECK:
			path += "CHAR_Redneck";
			break;
		case CharacterConfig.CharacterID.SCHOOLGIRL:
			path += "CHAR_Schoolgirl";
			break;

		default:
			// An unknown ID leaves the folder path as it is. The load still runs, but a null
			// result is not added to the cache.
			Debug.LogError("CharacterCollection::GetCharacterObject() : Missing " + charID);
			break;
		}
		
		GameObject gObj = Resources.Load<GameObject>(path);
		if(gObj != null) characters.Add(gObj);
		
		return gObj;
	}

	public static void Clear ()
	{
		characters.Clear();
	}

	// Instantiates an instance of a character.
	public static GameObject CreateCharacter (CharacterConfig.CharacterID charID)
	{
		GameObject clone = (GameObject) Instantiate(GetCharacterObject(charID));
		// The clone is placed at the world origin.
		clone.transform.position = Vector3.zero;
		return clone;
	}

	public static GameObject CreateMenuCharacter(CharacterConfig.CharacterID charID)
	{
		GameObject clone = CreateCharacter(charID);

		// deactivate controller scripts for menu display character
		clone.GetComponent<WeaponController>().enabled = false;
		// These are disabled right after instantiation, so their Start and Update methods do not
		// run on the menu copy.
		clone.GetComponent<CharController>().enabled = false;
		SuperPower superPower = clone.GetComponent<SuperPower>();
		if(superPower != null) Destroy(superPower);

		CalriVel.SetLayerRecursively(clone, "UI");
		CalriVel.SetSortingLayerNameRecursively(clone, "Default");
		CalriVel.SetSortingOrderRecursively(clone, 0);
		// Asks Unity to release assets that nothing references any more.
		Resources.UnloadUnusedAssets();
		return clone;
	}

	public static List<GameObject> CreateMenuCharacters ()
	{
		List<GameObject> chars = new List<GameObject>();
		// Only prefabs already in the cache get menu copies, one per entry, in cache order.
		foreach(GameObject c in characters)
		{
			GameObject clone = CreateMenuCharacter(c.GetComponent<CharacterConfig>().characterID);
			chars.Add(clone);
		}

		return chars;
	}
	
	public static CharacterConfig GetCharacterConfig (CharacterConfig.CharacterID charID)
	{
		GameObject character = GetCharacterObject(charID); 
		CharacterConfig config = character.GetComponent<CharacterConfig>();
		return config;
	}
}
