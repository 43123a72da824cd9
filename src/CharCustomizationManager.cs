/*
 * Keeps a configuration for each hat, glasses and beard group and swaps the sprite shown at a
 * character's matching CharCustomizationPoint. SetCharacterCustomization destroys the point's
 * SpriteRenderer and queues the new sprite in customBuffer. LateUpdate then adds a fresh
 * SpriteRenderer for each queued point and empties the queue. GetGroupID maps item IDs to groups
 * by numeric range, and CreateItemListByGroup and GetRandomGroupItem use that mapping together
 * with ItemManager to list items or pick one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharCustomizationManager : Singleton<CharCustomizationManager>
{
	public enum CharCustomGroupID
	{
		_UNKOWN = -1,

		HAT = 0,
		GLASSES,
		BEARD,

		_MAX
	}

	public class CharCustomGroupConfig
	{
		public CharCustomGroupID groupID;
		public List<CharacterConfig.CharacterID> exclusionList = new List<CharacterConfig.CharacterID>();
	}

	private List<CharCustomGroupConfig> groupConfigs;

	/// <summary>
	/// Points waiting for a new SpriteRenderer, keyed by the point's GameObject.
	/// SetCharacterCustomization fills it and LateUpdate drains it, so a point can take one item
	/// between LateUpdate passes; a second Add with the same key throws ArgumentException.
	/// </summary>
	private Dictionary<GameObject, Sprite> customBuffer;

	// Unity Methods

	private void Awake()
	{
		CreateGroupConfigs();

		customBuffer = new Dictionary<GameObject, Sprite>();
	}


	// Create Configuration

	private void CreateGroupConfigs()
	{
		// Lookup goes by groupID, so the order of the list does not matter. Every exclusion list
		// starts empty.
		groupConfigs = new List<CharCustomGroupConfig> ();

		CharCustomGroupConfig conf;
		//GLASSES
		conf = new CharCustomGroupConfig ();
		conf.groupID = CharCustomGroupID.GLASSES;
		groupConfigs.Add( conf );

		//HAT
		conf = new CharCustomGroupConfig ();
		conf.groupID = CharCustomGroupID.HAT;
		groupConfigs.Add( conf );

		//BEARD
		conf = new CharCustomGroupConfig ();
		conf.groupID = CharCustomGroupID.BEARD;
		groupConfigs.Add( conf );
	}

	/// <summary>
	/// Linear search. An ID with no entry, such as _UNKOWN or _MAX, logs an error and returns null.
	/// </summary>
	public CharCustomGroupConfig GetGroupConfig( CharCustomGroupID groupID )
	{
		foreach ( CharCustomGroupConfig conf in groupConfigs ) {
			if ( conf.groupID == groupID ) {
				return conf;
			}
		}
		Debug.LogError( "CharCustomizationManager::GetGroupConfig() : Couldnt Find Group " + groupID );
		return null;
	}


	// Public Class Methods

	public bool GetCharacterExcluded( CharacterConfig.CharacterID charID, CharCustomGroupID groupID )
	{
		// A group with no configuration counts as not excluded.
		CharCustomGroupConfig groupConf = GetGroupConfig ( groupID );
		if ( groupConf == null ) {
			return false;
		}
		List<CharacterConfig.CharacterID> exclusionList = GetGroupConfig( groupID ).exclusionList;
		foreach ( CharacterConfig.CharacterID cID in exclusionList ) {
			if ( cID == charID ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The character must have a point for groupID. Passing UNKOWN clears the slot: the renderer is
	/// destroyed and nothing is queued, so the point stays blank. Any other item has its icon
	/// sprite queued, and LateUpdate adds the replacement renderer.
	/// </summary>
	public void SetCharacterCustomization( GameObject characterObject, CharCustomGroupID groupID, ItemConfigurations.CharacterCustomization itemID )
	{
		CharCustomizationPoint c_SchleppPoint = GetCustomizationPoint( characterObject, groupID );

		Object.Destroy( c_SchleppPoint.GetComponent<SpriteRenderer>() );
		string itemName = string.Empty;
		if ( itemID != ItemConfigurations.CharacterCustomization.UNKOWN ) {
			ItemConfig iconConf = Singleton<ItemManager>.SharedInstance().GetItemConfig ( itemID );
			itemName = iconConf.iconSpriteName;
			customBuffer.Add( c_SchleppPoint.gameObject, iconConf.iconSprite );
		}

		//HACK Nasenkasten bei Bart ausblenden
		if ( groupID == CharCustomGroupID.BEARD ) {
			// The nose object, found by tag, is hidden only when the chosen beard's sprite name
			// contains "nonose". It is shown again for any other beard and when the beard is
			// cleared with UNKOWN.
			GameObject c_SchleppHackPoint = CalriVel.GetChildByTag( characterObject, "CharacterNose", false );
			if ( c_SchleppHackPoint != null ) {
				if( itemName.Contains( "nonose" ) && itemID != ItemConfigurations.CharacterCustomization.UNKOWN ) {
					c_SchleppHackPoint.GetComponent<SpriteRenderer>().enabled = false;
				} else {
					c_SchleppHackPoint.GetComponent<SpriteRenderer>().enabled = true;
				}
			}
		}
	}

	private void LateUpdate()
	{
		// Each queued point gets a new SpriteRenderer on the "Character" sorting layer showing the
		// queued sprite. A null result from AddComponent is skipped. Clearing afterwards means
		// each entry is applied once.
		if ( customBuffer.Count > 0 ) {
			//create a sprite renderers component, destroying one in (de)activates event
			foreach ( var c_SchleppPair in customBuffer ) {
				SpriteRenderer sr = c_SchleppPair.Key.AddComponent<SpriteRenderer>();
				if ( sr != null ) {
					sr.sortingLayerName = "Character";
					sr.sprite = c_SchleppPair.Value;
				}
			}
			customBuffer.Clear();
		}
	}

	/// <summary>
	/// Returns the first point, on the character or its children, whose groupID matches. On a miss
	/// it logs the character's ID from its CharacterConfig and returns null.
	/// </summary>
	public CharCustomizationPoint GetCustomizationPoint( GameObject characterObject, CharCustomGroupID groupID )
	{
		CharCustomizationPoint[] points = characterObject.GetComponentsInChildren<CharCustomizationPoint>();
		foreach ( CharCustomizationPoint point in points ) {
			if ( point.groupID == groupID ) {
				return point;
			}
		}
		CharacterConfig.CharacterID charID = characterObject.GetComponent<CharacterConfig>().characterID;
		Debug.LogError( "CharacterCustomizationManager::GetCustomizationPoint() : Couldnt Find " + groupID + " in " + charID );
		return null;
	}

	/// <summary>
	/// Ranges are 0–18 for glasses, 1000–1021 for hats and 2000–2015 for beards. For example, 1005
	/// gives HAT, and 19 or 1500 gives _UNKOWN.
	/// </summary>
	public CharCustomGroupID GetGroupID( ItemConfigurations.CharacterCustomization charCustomID )
	{
		int indexValue = (int)charCustomID;

		if ( indexValue >= 0 && indexValue < 19 ) {
			return CharCustomGroupID.GLASSES;
		} else if ( indexValue >= 1000 && indexValue < 1022 ) {
			return CharCustomGroupID.HAT;
		} else if ( indexValue >= 2000 && indexValue < 2016 ) {
			return CharCustomGroupID.BEARD;
		}
		return CharCustomGroupID._UNKOWN;
	}

	public List<ItemConfig> CreateItemListByGroup( CharCustomGroupID groupID )
	{
		List<ItemConfig> itemConfigList = new List<ItemConfig>();
		// Tries every integer from 0 to 2016 and keeps those that GetGroupID maps to groupID, so
		// the list is in ascending ID order. HAT, for example, yields the configs for 1000 through
		// 1021.
		for( int i = 0; i < 2017; i++ ) {
			ItemConfigurations.CharacterCustomization p = (ItemConfigurations.CharacterCustomization)i;
			if ( GetGroupID( p ) == groupID ) {
				ItemConfig conf = Singleton<ItemManager>.SharedInstance().GetItemConfig( p );
				itemConfigList.Add( conf );
			}
		}
		return itemConfigList;
	}

	public ItemConfigurations.CharacterCustomization GetRandomGroupItem( CharCustomGroupID groupID )
	{
		List<ItemConfig> itemList = CreateItemListByGroup( groupID );
		// The integer overload of Random.Range excludes the upper bound, so every index in the
		// list can be picked. An empty list leaves index 0 out of range.
		int randomIndex = Random.Range (0, itemList.Count);
		return (ItemConfigurations.CharacterCustomization)( (int)itemList [randomIndex].itemID );
	}
}
