/*
 * Holds saved character skill levels and customization choices as flat serializable record lists.
 * Setters look for a record with the same character plus skill index, or the same character plus
 * customization group, update it in place if found and append otherwise. Getters use the same
 * linear scan and fall back to level 0 or UNKOWN, so a character that never had a value stored
 * reads as if it had the default.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterSaveData
{
	// --------------------------------------------------
	// CHARACTER SKILL SAVE DATA
	// --------------------------------------------------
    [Serializable]
    public class CharacterSkillData
    {
        public CharacterConfig.CharacterID characterID;
        public int index;
        public int level;
    }
	/// <summary>
	/// Stays free of duplicate keys as long as entries are only added through SetSkillLevel; with
	/// duplicates, both getter and setter act on the first match in list order.
	/// </summary>
	public List< CharacterSkillData > charSkillList;

    /// <summary>
    /// For example, SetSkillLevel(C, 1, 2) on an empty list appends one record; a later
    /// SetSkillLevel(C, 1, 4) changes that record to 4 instead of adding another.
    /// </summary>
    public void SetSkillLevel( CharacterConfig.CharacterID characterID, int index, int level )
    {
        foreach (CharacterSkillData charSkillCategory in charSkillList)
        {
            if (characterID == charSkillCategory.characterID && index == charSkillCategory.index)
            {
                charSkillCategory.level = level;
                return;
            }
        }

        CharacterSkillData newEntry = new CharacterSkillData();
        newEntry.characterID = characterID;
        newEntry.index = index;
        newEntry.level = level;

        charSkillList.Add(newEntry);
    }

    public int GetSkillLevel( CharacterConfig.CharacterID characterID, int index )
    {
        foreach (CharacterSkillData charSkillCategory in charSkillList)
        {
            if (characterID == charSkillCategory.characterID && index == charSkillCategory.index)
            {
                return charSkillCategory.level;
            }
        }

        return 0;
    }


	// --------------------------------------------------
	// CHARACTER CUSTOMIZATION SAVE DATA
	// --------------------------------------------------
    [Serializable]
    public class CharacterCustomizationData
    {
        public CharacterConfig.CharacterID characterID;
		public CharCustomizationManager.CharCustomGroupID groupID;
        /// <summary>
        /// A record built by the setter always receives the given item, so this default only shows
        /// on records created some other way.
        /// </summary>
        public ItemConfigurations.CharacterCustomization selectedItem = ItemConfigurations.CharacterCustomization.UNKOWN;
    }	
	
    public List< CharacterCustomizationData > charCustomList;

    //-----------------------------
    //-----------------------------    
    public CharacterSaveData()
    {
        // Both lists are created empty here; every method loops over them without checking for
        // null.
        charSkillList = new List< CharacterSkillData >();
        charCustomList = new List< CharacterCustomizationData >();
    }

    public void SetCustomizationItem(CharacterConfig.CharacterID characterID, CharCustomizationManager.CharCustomGroupID groupID, ItemConfigurations.CharacterCustomization selectedItem)
    {
        foreach (CharacterCustomizationData charCustomCategory in charCustomList)
        {
            if (characterID == charCustomCategory.characterID && groupID == charCustomCategory.groupID)
            {
                charCustomCategory.selectedItem = selectedItem;
                return;
            }
        }

        CharacterCustomizationData newEntry = new CharacterCustomizationData();
        newEntry.characterID = characterID;
        newEntry.groupID = groupID;
        newEntry.selectedItem = selectedItem;

        charCustomList.Add(newEntry);
    }

    public ItemConfigurations.CharacterCustomization GetCustomizationItem(CharacterConfig.CharacterID characterID, CharCustomizationManager.CharCustomGroupID groupID)
    {
        foreach (CharacterCustomizationData charCustomCategory in charCustomList)
        {
            if (characterID == charCustomCategory.characterID && groupID == charCustomCategory.groupID)
            {
                return charCustomCategory.selectedItem;
            }
        }

        return ItemConfigurations.CharacterCustomization.UNKOWN;
    }
}
