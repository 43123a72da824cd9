/*
 * Loads the box configurations from a Resources prefab and answers questions about the player's
 * current box stored in UserProfile save data. Tiers run from LEVEL_1 to LEVEL_7. The current
 * tier's config sets slotsMax, which bounds the slot search, and new items go into the first empty
 * slot. The class also builds loot objects for weapon slot items and picks random special weapons.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishingBoxManager : Singleton<FishingBoxManager>
{
	public enum FishingBoxID
	{
		LEVEL_1,
		LEVEL_2,
		LEVEL_3,
		LEVEL_4,
		LEVEL_5,
		LEVEL_6,
		LEVEL_7,
		_MAX,
		_UNKOWN
	}

	private FishingBoxConfig[] boxConfigs;

	private List<FishingBoxSaveData.SlotData> levelstartSlotData;

	// Unity Methods

	private void Awake()
	{
		levelstartSlotData = new List<FishingBoxSaveData.SlotData>();

		LoadBoxConfigs();
	}

	private void LoadBoxConfigs()
	{
		GameObject c_SchleppConfigBox = Resources.Load( "Prefabs/Player/FISHINGBOX_Configurations" ) as GameObject;
		// Instantiating the prefab runs its Awake, so the carousel prefab fallbacks are applied to
		// the array read next.
		c_SchleppConfigBox = Instantiate( c_SchleppConfigBox ) as GameObject;
		c_SchleppConfigBox.transform.parent = transform;
		boxConfigs = c_SchleppConfigBox.GetComponent<FishingBoxConfigurations>().boxConfigs;
	}

	public FishingBoxConfig GetBoxConfig( FishingBoxID boxID )
	{
		// An ID with no config, such as _MAX or _UNKOWN, logs an error and returns null.
		foreach ( FishingBoxConfig conf in boxConfigs ) {
			if ( conf.boxID == boxID ) {
				return conf;
			}
		}
		Debug.LogError( "FishingBoxManager::GetBoxConfig() : Couldnt Find Box " + boxID );
		return null;
	}

	public static bool GetIsSlotItem( object itemID )
	{
		// The boxed value's runtime type decides; only WeaponID and PowerupID count as slot items.
		if ( itemID is WeaponID || itemID is PowerupID ) {
			return true;
		}
		return false;
	}

	public int GetNextFreeSlotIndex()
	{
		FishingBoxSaveData currentFishinBoxData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox;
		FishingBoxConfig fishinBoxConfig = GetBoxConfig( currentFishinBoxData.currentBoxID );
		
		// Returns the first empty index below the current box's slotsMax, or -1 when every slot is
		// taken.
		for ( int i = 0; i < fishinBoxConfig.slotsMax; i++ ) {
			object slotItemData = currentFishinBoxData.GetSlotData( i );
			if ( slotItemData == null ) {
				return i;
			}
		}

		return -1;
	}

	public bool GetNextBoxConfig( out FishingBoxConfig boxConfig )
	{
		FishingBoxSaveData currentFishringBoxData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox;
		// At LEVEL_7 the method returns the current config and false. Otherwise it returns the
		// next tier and true: LEVEL_3, for example, gives LEVEL_4.
		if ( currentFishringBoxData.currentBoxID == FishingBoxID.LEVEL_7 ) {
			boxConfig = GetBoxConfig( currentFishringBoxData.currentBoxID );
			return false;
		}
		boxConfig = GetBoxConfig( currentFishringBoxData.currentBoxID + 1 );
		return true;
	}

	public bool GetIsLastFishingBox()
	{
		FishingBoxSaveData currentFishringBoxData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox;
		return currentFishringBoxData.currentBoxID == FishingBoxID.LEVEL_7;
	}
	
	public void IncrementCurrentBoxID()
	{
		FishingBoxSaveData currentFishringBoxData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox;
		// Capped at LEVEL_7, so the ID never reaches _MAX.
		if ( currentFishringBoxData.currentBoxID < FishingBoxID.LEVEL_7 ) {
			currentFishringBoxData.currentBoxID++;
		}
	}

	public bool SetNextFreeSlot( object itemID )
	{
		FishingBoxSaveData currentFishringBoxData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox;
		// When every slot is taken, nothing is written and false is returned.
		int freeIndex = GetNextFreeSlotIndex();
		if ( freeIndex == -1 ) {
			return false;
		}
		currentFishringBoxData.SetSlotData<object>( freeIndex, itemID );
		return true;
	}

	public void ShowDebugLog()
	{
	}

	public GameObject CreateSlotItem( object itemID )
	{
		//create new slot GO
		GameObject c_SchleppLootGO = new GameObject();
		c_SchleppLootGO.name = "LootObject";

		// Only WeaponID items produce a loot object. The boxed enum is unboxed through int before
		// the weapon ID is assigned.
		if ( itemID is WeaponID ) {
			SpecialWeaponLoot swLoot = c_SchleppLootGO.AddComponent<SpecialWeaponLoot>();
			swLoot.weaponID = (WeaponID)(int)itemID;
			swLoot.Init( itemID );

			return c_SchleppLootGO;
		}
		Debug.LogError( "FishingBoxManager::CreateSlotItem() : Couldnt Find Slotitem " + itemID );
		return null;
	}

	public WeaponID GetRandomSpecialWeapon()
	{
		// The integer overload of Random.Range excludes 13, so the result is a weapon ID from 1 to
		// 12.
		return (WeaponID)Random.Range( 1, 13 );
	}
}
