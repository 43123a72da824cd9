/*
 * Shows a new-item marker on a menu button when an item in its pool is still flagged new in the
 * item save data. Awake finds the marker sprites, runs a first check and subscribes to
 * item-unlocked and new-flag-disabled events. Both events go through one handler, which ignores
 * items from other pools. A check scans fixed ID ranges, stops at the first new item and leaves
 * the result in foundNewItem. CheckLocalizationVisibility then shows the touch or the controller
 * marker. With hasSpecialType set, a button watches a single customisation range instead of the
 * whole pool.
 */
using UnityEngine;

public class NewHandlingOnButtons : MonoBehaviour
{
	private SpriteLocalizationScript newMarkerTouchSpriteLocal;

	private SpriteLocalizationScript newMarkerControllerSpriteLocal;

	private ItemSaveData itemSaveData;

	[SerializeField]
	private ItemConfigurations.ItemPoolID itemPoolID;

	[SerializeField]
	private bool hasControllerSprite = true;

	[SpaceAttribute(5f)]
	[HeaderAttribute("SPECIAL CONFIGURATIONs")]
	[SerializeField]
	private bool hasSpecialType;

	[SerializeField]
	private ItemConfigurations.BoatCustomizationType specialBoatCustomType = ItemConfigurations.BoatCustomizationType.NONE;

	[SerializeField]
	private ItemConfigurations.CharacterCustomizationType specialCharCustomType = ItemConfigurations.CharacterCustomizationType.NONE;

	/// <summary>
	/// This is the result shared between the methods: FindNewItem writes it and
	/// CheckLocalizationVisibility reads it.
	/// </summary>
	private bool foundNewItem;

	private bool initialized;

	private SpriteLocalizationScript[] spriteLocalizationScripts;

	/// <summary>
	/// This is non-null only while the special-type branch of the unlock handler runs.
	/// </summary>
	private ItemConfig currentCheckItem;

	private void Awake()
	{
		newMarkerTouchSpriteLocal = CalriVel.GetChildByNameRecursively<SpriteLocalizationScript>(base.transform, "NewMarker");
		if (hasControllerSprite)
		{
			newMarkerControllerSpriteLocal = CalriVel.GetChildByNameRecursively<SpriteLocalizationScript>(base.transform, "NewMarkerController");
		}
		itemSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().itemSaveData;
		initialized = true;
		CheckNewItem();
		ItemManager.EventOnItemUnlocked += HandleEventOnItemUnlocked;
		ItemManager.EventOnNewItemDisabled += HandleEventOnNewItemDisabled;
	}

	private void HandleEventOnNewItemDisabled(ItemConfig itemConfig)
	{
		// Clearing a new flag runs the same check as an unlock, so the marker can switch off.
		HandleEventOnItemUnlocked(itemConfig);
	}

	private void OnDestroy()
	{
		ItemManager.EventOnItemUnlocked -= HandleEventOnItemUnlocked;
		ItemManager.EventOnNewItemDisabled -= HandleEventOnNewItemDisabled;
	}

	private void HandleEventOnItemUnlocked(ItemConfig itemConfig)
	{
		if (itemConfig.pool != itemPoolID)
		{
			return;
		}
		if (!hasSpecialType)
		{
			CheckNewItem();
			return;
		}
		currentCheckItem = itemConfig;
		int itemId = (int)currentCheckItem.itemID;
		if (specialBoatCustomType != ItemConfigurations.BoatCustomizationType.NONE)
		{
			HandleSpecialBoatCustomType(itemId);
		}
		if (specialCharCustomType != ItemConfigurations.CharacterCustomizationType.NONE)
		{
			HandleSpecialCharCustomType(itemId);
		}
		// If the event's item lies outside the watched range, no rescan runs and the previous
		// foundNewItem is applied again. For example, a starboard button receiving item 500 keeps
		// its marker state.
		CheckLocalizationVisibility();
		currentCheckItem = null;
	}

	private void HandleSpecialBoatCustomType(int itemId, bool forceCheck = false)
	{
		switch (specialBoatCustomType)
		{
		case ItemConfigurations.BoatCustomizationType.BOAT_CUSTOM_FIGUREHEAD:
			// IDs below 1000 belong to this slot. The starboard test of 1000 or more also matches
			// IDs from 2000, so item 2005 rescans the starboard range as well.
			if (forceCheck || itemId < 1000)
			{
				// The upper bound is exclusive, so IDs 0 to 17 are checked.
				FindNewItem<ItemConfigurations.BoatCustomization>(0, 18);
			}
			break;
		case ItemConfigurations.BoatCustomizationType.BOAT_CUSTOM_STARBOARD:
			if (forceCheck || itemId >= 1000)
			{
				FindNewItem<ItemConfigurations.BoatCustomization>(1000, 1016);
			}
			break;
		case ItemConfigurations.BoatCustomizationType.BOAT_CUSTOM_STERN:
			if (forceCheck || itemId >= 2000)
			{
				FindNewItem<ItemConfigurations.BoatCustomization>(2000, 2012);
			}
			break;
		}
	}

	private void HandleSpecialCharCustomType(int itemId, bool forceCheck = false)
	{
		switch (specialCharCustomType)
		{
		case ItemConfigurations.CharacterCustomizationType.CHAR_CUSTOM_GLASSES:
			if (forceCheck || itemId < 1000)
			{
				FindNewItem<ItemConfigurations.CharacterCustomization>(0, 19);
			}
			break;
		case ItemConfigurations.CharacterCustomizationType.CHAR_CUSTOM_HAT:
			if (forceCheck || itemId >= 1000)
			{
				FindNewItem<ItemConfigurations.CharacterCustomization>(1000, 1022);
			}
			break;
		case ItemConfigurations.CharacterCustomizationType.CHAR_CUSTOM_BEARD:
			if (forceCheck || itemId >= 2000)
			{
				FindNewItem<ItemConfigurations.CharacterCustomization>(2000, 2016);
			}
			break;
		}
	}

	private void FindNewItemInList()
	{
		switch (itemPoolID)
		{
		case ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION:
			if (!hasSpecialType)
			{
				FindNewInBoatCustomization();
			}
			else
			{
				HandleSpecialBoatCustomType(0, true);
			}
			break;
		case ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION:
			if (!hasSpecialType)
			{
				FindNewInCharCustomization();
			}
			else
			{
				HandleSpecialCharCustomType(0, true);
			}
			break;
		case ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION:
			FindNewInWOF();
			break;
		default:
			// Pools without a case only log, and foundNewItem keeps its value.
			Debug.Log("NewHandlingOnButtons::Start() '" + itemPoolID + "' not handled in switch-case!", base.gameObject);
			break;
		}
	}

	private void FindNewInBoatCustomization()
	{
		if (currentCheckItem == null)
		{
			// The ranges are scanned in order, and the scan stops at the first range that holds a
			// new item.
			FindNewItem<ItemConfigurations.BoatCustomization>(0, 18);
			if (!foundNewItem)
			{
				FindNewItem<ItemConfigurations.BoatCustomization>(1000, 1016);
				if (!foundNewItem)
				{
					FindNewItem<ItemConfigurations.BoatCustomization>(2000, 2012);
				}
			}
		}
	}

	private void FindNewInCharCustomization()
	{
		if (currentCheckItem == null)
		{
			FindNewItem<ItemConfigurations.CharacterCustomization>(0, 19);
			if (!foundNewItem)
			{
				FindNewItem<ItemConfigurations.CharacterCustomization>(1000, 1022);
				if (!foundNewItem)
				{
					FindNewItem<ItemConfigurations.CharacterCustomization>(2000, 2016);
				}
			}
		}
	}

	private void FindNewInWOF()
	{
		FindNewItem<ItemConfigurations.WallOfFameCollection>(0, 28);
	}

	private void FindNewItem<T>(int first, int last)
	{
		foundNewItem = false;
		// Boxing the int lets it be cast to the enum type T. Each ID from first up to, but not
		// including, last is tested until one is new.
		for (int i = first; i < last; i++)
		{
			if (itemSaveData.GetIsItemNew((T)(object)i))
			{
				foundNewItem = true;
				break;
			}
		}
	}

	private void CheckNewItem()
	{
		FindNewItemInList();
		CheckLocalizationVisibility();
	}

	private void CheckLocalizationVisibility()
	{
		if (!initialized)
		{
			return;
		}
		if (hasControllerSprite)
		{
			// The marker that matches the active input method is shown with the result, and the
			// other marker is hidden.
			bool flag = Singleton<DFLControllerManager>.SharedInstance().UsingController();
			if (!flag)
			{
				newMarkerTouchSpriteLocal.SetVisibility(foundNewItem);
				newMarkerControllerSpriteLocal.SetVisibility(false);
			}
			else
			{
				newMarkerControllerSpriteLocal.SetVisibility(foundNewItem);
				newMarkerTouchSpriteLocal.SetVisibility(false);
			}
		}
		else
		{
			newMarkerTouchSpriteLocal.SetVisibility(foundNewItem);
		}
	}
}
