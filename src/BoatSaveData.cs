/*
 * Holds saved boat skill levels and customization choices as flat serializable record lists. Each
 * setter is an upsert: it scans for the record matching a composite key (boat and skill index, or
 * boat and customization group), overwrites it if found and appends a new one otherwise. Getters
 * scan the same way and return a default, level 0 or UNKOWN, when nothing matches, so a missing
 * record reads the same as a default one.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BoatSaveData
{
	// --------------------------------------------------
	// BOAT SKILL SAVE DATA
	// --------------------------------------------------
    [Serializable]
    public class BoatSkillData
    {
        public BoatConfig.BoatID boatID;
        public int index;
        public int level;
    }	
	
	/// <summary>
	/// Holds at most one record per boat and index as long as entries are added only through
	/// SetSkillLevel; if duplicates exist, the first match wins for both get and set.
	/// </summary>
	public List< BoatSkillData > boatSkillList;
	
    /// <summary>
    /// Cost grows linearly with the list; setting (boat A, index 2, level 3) and then (boat A,
    /// index 2, level 5) leaves one record with level 5.
    /// </summary>
    public void SetSkillLevel( BoatConfig.BoatID boatID, int index, int level )
    {
        foreach (BoatSkillData boatSkillCategory in boatSkillList)
        {
            if (boatID == boatSkillCategory.boatID && index == boatSkillCategory.index)
            {
                boatSkillCategory.level = level;
                return;
            }
        }

        BoatSkillData newEntry = new BoatSkillData();
        newEntry.boatID = boatID;
        newEntry.index = index;
        newEntry.level = level;

        boatSkillList.Add(newEntry);
    }

    public int GetSkillLevel( BoatConfig.BoatID boatID, int index )
    {
        foreach (BoatSkillData boatSkillCategory in boatSkillList)
        {
            if (boatID == boatSkillCategory.boatID && index == boatSkillCategory.index)
            {
                return boatSkillCategory.level;
            }
        }

        return 0;
    }

	
	// --------------------------------------------------
	// BOAT CUSTOMIZATION SAVE DATA
	// --------------------------------------------------
    [Serializable]
    public class BoatCustomizationData
    {
        public BoatConfig.BoatID boatID;
		public BoatCustomizationManager.BoatCustomGroupID groupID;
        public ItemConfigurations.BoatCustomization selectedItem = ItemConfigurations.BoatCustomization.UNKOWN;
    }	
	
    public List< BoatCustomizationData > boatCustomList;

    //-----------------------------
    //-----------------------------    
    public BoatSaveData()
    {
        // Both lists must exist before any method runs, since each one iterates its list without a
        // null check.
        boatSkillList = new List< BoatSkillData >();
        boatCustomList = new List< BoatCustomizationData >();
    }

    /// <summary>
    /// Upserts on the pair of boat and group, so each boat keeps one selected item per
    /// customization group.
    /// </summary>
    public void SetCustomizationItem(BoatConfig.BoatID boatID, BoatCustomizationManager.BoatCustomGroupID groupID, ItemConfigurations.BoatCustomization selectedItem)
    {
        foreach (BoatCustomizationData boatCustomCategory in boatCustomList)
        {
            if (boatID == boatCustomCategory.boatID && groupID == boatCustomCategory.groupID)
            {
                boatCustomCategory.selectedItem = selectedItem;
                return;
            }
        }

        BoatCustomizationData newEntry = new BoatCustomizationData();
        newEntry.boatID = boatID;
        newEntry.groupID = groupID;
        newEntry.selectedItem = selectedItem;

        boatCustomList.Add(newEntry);
    }

    public ItemConfigurations.BoatCustomization GetCustomizationItem(BoatConfig.BoatID boatID, BoatCustomizationManager.BoatCustomGroupID groupID)
    {
        foreach (BoatCustomizationData boatCustomCategory in boatCustomList)
        {
            if (boatID == boatCustomCategory.boatID && groupID == boatCustomCategory.groupID)
            {
                return boatCustomCategory.selectedItem;
            }
        }

        return ItemConfigurations.BoatCustomization.UNKOWN;
    }
}
