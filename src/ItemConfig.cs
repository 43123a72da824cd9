/*
 * Holds the data for one item: an identifier, a name macro, a price in cents, an icon, a pool, a
 * trophy type and its unlock rules. The static factory and CopyItem both fill a new instance
 * through setValues, so every creation path assigns the same set of fields. setValues never
 * touches iconSprite. Only CopyItem carries the loaded sprite across, by setting it after
 * setValues.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemConfig : object{
	public object 						itemID;
	public string 						itemNameMacro;
	public int	  						priceInCents;
	public string 						iconSpriteName;	//Save this only! 
	public Sprite 						iconSprite;
	
	public bool 						unique;
	public bool 						unlockedByDefault;
	
	public int 							amount;					//Define dependend of value in ItemPoolID
	
	public ItemConfigurations.ItemPoolID 					pool;
	/// <summary>
	/// Defaults to NONE when a config is built with new and setValues is never called.
	/// </summary>
	public LeagueManager.Trophy								trophyTyp				= LeagueManager.Trophy.NONE;
	
	/// <summary>
	/// These three counters are static, so they are shared by every ItemConfig rather than stored
	/// per item.
	/// </summary>
	public static int trophyBronzeAmount					= 1;
	public static int trophySilverAmount					= 1;
	public static int trophyGoldAmount						= 1;
	
	//is only set For Avatar Customizer items
	public object 										specificObject;				
	//shows how many cups are needed to unlock Item [optional]
	public int					unlockTrophyCount;		
	public ItemConfigurations.RewardState				mainUnlockRewardState;				
	
	/// <summary>
	/// The parameter order must match setValues exactly. unlockCupCount ends up in
	/// unlockTrophyCount and iconName in iconSpriteName.
	/// </summary>
	public static ItemConfig CreateItemConfig(object itemID, string itemNameMacro, int priceInCents, int amount, string iconName,
                                                                                   bool unique, bool unlockedByDefault,
                                                                                   ItemConfigurations.ItemPoolID pool, object specificObject,
                                                                                   int unlockCupCount, LeagueManager.Trophy trophyTyp, ItemConfigurations.RewardState mainUnlockRewardState)
	{
		ItemConfig newConfig = new ItemConfig();
		newConfig.setValues(itemID, itemNameMacro, priceInCents, amount, iconName, unique, unlockedByDefault, pool, specificObject, unlockCupCount, trophyTyp, mainUnlockRewardState);
		return newConfig;
	}
	
	/// <summary>
	/// Builds a new instance from this one's current values. Reference fields such as itemID and
	/// specificObject are assigned, not cloned, so the copy points at the same objects.
	/// </summary>
	public ItemConfig CopyItem()
	{
		ItemConfig newConfig = new ItemConfig();
		newConfig.setValues(itemID, itemNameMacro, priceInCents, amount, iconSpriteName, unique, unlockedByDefault, pool, specificObject, unlockTrophyCount, trophyTyp, mainUnlockRewardState);
		// This is needed because setValues stores only the sprite name, so without this line the
		// copy would have a null sprite.
		newConfig.iconSprite = this.iconSprite;
		return newConfig;
	}
	
	/// <summary>
	/// Overwrites every field except iconSprite, isRequested and the static members.
	/// </summary>
	public void setValues(object itemID, string itemNameMacro, int priceInCents, int amount, string iconName, bool unique, bool unlockedByDefault,
                                                               ItemConfigurations.ItemPoolID pool, object specificObject, 
                                                               int unlockCupCount, LeagueManager.Trophy trophyTyp, ItemConfigurations.RewardState mainUnlockRewardState)
	{
		this.itemID         = itemID;
		this.itemNameMacro  = itemNameMacro;
		this.priceInCents   = priceInCents;
		this.amount         = amount;
		
		this.iconSpriteName   	 = iconName;
		this.unique             = unique;
		this.unlockedByDefault  = unlockedByDefault;
		this.pool				= pool;
		this.specificObject		= specificObject;
		this.unlockTrophyCount  = unlockCupCount;
		this.trophyTyp			= trophyTyp;
		this.mainUnlockRewardState = mainUnlockRewardState;
	}
	
	public static int tempIndex = 0;
	public bool isRequested;

}
