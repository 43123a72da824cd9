/*
 * Keeps the save state of a fishing box: the box ID, a dynamite count, and a list that pairs slot
 * indexes with boxed item IDs. SetSlotData writes the list and GetSlotData reads it back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class FishingBoxSaveData 
{
	public FishingBoxManager.FishingBoxID currentBoxID;
	
	public int currentDynamite = 150;
	
	public List<SlotData> slotDataList;
	
	[System.Serializable]
	[ XmlInclude(typeof (WeaponID))]
	public class SlotData
	{
		public int slotIndex;
		public object itemID;
	}
	
	public FishingBoxSaveData()
	{
		slotDataList = new List<SlotData>();
	}
	
	/// <summary>
	/// Overwrites the item of an existing entry with the same index, or else appends a new one, so
	/// each index has at most one entry.
	/// </summary>
	public void SetSlotData<T>(int slotIndex, T itemID)
	{
		foreach (SlotData slotData in slotDataList)
		{
			if (slotData.slotIndex == slotIndex)
			{
				slotData.itemID = itemID;
				return;
			}
		}
		SlotData data = new SlotData();
		data.slotIndex = slotIndex;
		data.itemID = itemID;
		slotDataList.Add(data);
	}
	
	public object GetSlotData(int slotIndex)
	{
		foreach (SlotData slotData in slotDataList)
		{
			if (slotData.slotIndex == slotIndex)
			{
				WeaponID weaponID = (WeaponID)((int)slotData.itemID);
				PowerupID powerupID = (PowerupID)((int)slotData.itemID);
				
				// An entry holding _NONE, or an item that is neither a WeaponID nor a PowerupID,
				// reads as an empty slot and gives null.
				if ((slotData.itemID is WeaponID && weaponID != WeaponID._NONE) || 
				    (slotData.itemID is PowerupID && powerupID != PowerupID._NONE))
				{
					return slotData.itemID;	
				}
			}
		}
		
		return null;
	}
}
