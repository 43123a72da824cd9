/*
 * Puts cosmetic item sprites onto a boat's attachment points and maps item IDs to attachment
 * groups. SetBoatCustomization finds the child point for a group through GetCustomizationPoint and
 * makes sure the point has a cleared SpriteRenderer. It then shows the item's icon and stores an
 * animation type read from the sprite name in a per-group array, which GetCurrentAnimType returns.
 * CreateItemListByGroup scans the item ID range through GetGroupID, and GetRandomGroupItem draws
 * one item from that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using galrerel;

public class BoatCustomizationManager : Singleton<BoatCustomizationManager>
{
	/// <summary>
	/// The values are used as indexes into currentAnimType, so FIGUREHEAD to STERN must stay 0 to
	/// 2, matching the array length of 3.
	/// </summary>
	public enum BoatCustomGroupID
	{
		// Don't switch the order of the values
		_UNKOWN = -1,
		
		FIGUREHEAD = 0,
		STARBOARD,
		STERN,
		
		_MAX
	}
	
	/// <summary>
	/// Holds one slot per group. A slot keeps its last value when a new sprite name carries no
	/// animtype tag.
	/// </summary>
	int[] currentAnimType;
	Dictionary< GameObject, Sprite > customBuffer;
	
	void Awake()
	{
		customBuffer = new Dictionary<GameObject, Sprite>();
		currentAnimType = new int[(3)];
	}
	
	public void SetBoatCustomization(GameObject boatObject, BoatCustomGroupID groupID, ItemConfigurations.BoatCustomization itemID)
	{
			BoatCustomizationPoint customPoint = GetCustomizationPoint(boatObject, groupID);
			SpriteRenderer spriteRenderer = customPoint.spriteRenderer;
 
			if (spriteRenderer == null)
			{
				spriteRenderer = customPoint.GetComponent<SpriteRenderer>(); 
			
				if (spriteRenderer != null)
				{
				// The sprite is cleared before the new item is applied, so an UNKOWN item leaves
				// the point empty.
				spriteRenderer.sprite = null;
				customPoint.spriteRenderer = spriteRenderer;
				} 
				else
				{
					// The point had no renderer at all, so one is added and cached on the point
					// for later calls.
					spriteRenderer = customPoint.gameObject.AddComponent<SpriteRenderer>();
					customPoint.spriteRenderer = spriteRenderer;
				}
			}
			else
			{
				spriteRenderer.sprite = null;
			}
		
		string spriteName = string.Empty;
		// An UNKOWN item stops here: the sprite stays cleared and the group's anim type is left as
		// it was.
		if (itemID != ItemConfigurations.BoatCustomization.UNKOWN)
		{
			ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(itemID);
			
			spriteName = itemConfig.iconSpriteName;
		
			if (spriteRenderer != null)
			{
				spriteRenderer.sortingLayerName = "Character";
				spriteRenderer.sortingOrder = 50;
				spriteRenderer.sprite = itemConfig.iconSprite;
			}
			
			// Tags are tested in the order 0, 1, 2. For example, a name containing animtype2
			// stores 2.
			if (spriteName.Contains("animtype0"))
			{
				currentAnimType[(int)groupID] = 0;
			}
			else if (spriteName.Contains("animtype1"))
			{
				currentAnimType[(int)groupID] = 1;
			}
			else if (spriteName.Contains("animtype2"))
			{
				currentAnimType[(int)groupID] = 2;
			}
		}
	}
	
	public BoatCustomizationPoint GetCustomizationPoint(GameObject boatObject, BoatCustomGroupID groupID)
	{
		// Searches the whole child hierarchy and returns the first point whose group matches. If
		// nothing matches, it logs the boat ID and returns null.
		BoatCustomizationPoint[] customPoints = boatObject.GetComponentsInChildren<BoatCustomizationPoint>();
		foreach(var customPoint in customPoints)
		{
			if (customPoint.groupID == groupID)
			{
				return customPoint;
			}
		}
		BoatConfig.BoatID id = boatObject.GetComponent<BoatConfig>().boatID;
		Debug.LogError("BoatCustomizationManager::GetCustomizationPoint() : Couldnt Find " + groupID  + " in " + id );
		return null;
	}
	
	public BoatCustomGroupID GetGroupID(ItemConfigurations.BoatCustomization boatCustomID)
	{
		int id = (int)boatCustomID;
		
		// Each group owns one block of IDs: 0–17 are figureheads, 1000–1015 are starboard and
		// 2000–2011 are stern. For example, 1005 maps to STARBOARD and 500 maps to _UNKOWN.
		if (id >= 0 && id < 18)
		{
			return (BoatCustomGroupID.FIGUREHEAD);
		}
		else if (id >= 1000 && id < 1016)
		{
			return (BoatCustomGroupID.STARBOARD);
		}
		else if (id >= 2000 && id < 2012)
		{
			return (BoatCustomGroupID.STERN);
		}
		
		return (BoatCustomGroupID._UNKOWN);
	}
	
	public List<ItemConfig> CreateItemListByGroup(BoatCustomGroupID groupID)
	{
		List<ItemConfig> itemList = new List<ItemConfig>();
		
		// The bound 2013 reaches past the last stern ID 2011, so every block is visited. IDs in
		// the gaps map to _UNKOWN and are skipped.
		for (int i = 0; i < 2013; ++i)
		{
			ItemConfigurations.BoatCustomization boatCustomID = (ItemConfigurations.BoatCustomization)i;
			if (GetGroupID(boatCustomID) == groupID)
			{
				ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(boatCustomID);
				itemList.Add(itemConfig);
			}
		}
		
		return (itemList);
	}
	
	public ItemConfigurations.BoatCustomization GetRandomGroupItem(BoatCustomGroupID groupID)
	{
		List<ItemConfig> itemList = CreateItemListByGroup(groupID);
		
		// The int overload of Random.Range excludes its upper bound, so any list index can be
		// drawn. The group must have at least one item.
		return ((ItemConfigurations.BoatCustomization)((int)(itemList[UnityEngine.Random.Range(0, itemList.Count)].itemID)));
	}
	
	public int GetCurrentAnimType(BoatCustomGroupID groupID)
	{
		// Returns 0 for a group that was never set, since a new int array starts zeroed.
		return (currentAnimType[(int)(groupID)]);
	}
}
