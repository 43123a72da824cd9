/*
 * Holds saved item state in three lists: unlock and new flags per item, progress per item pool,
 * and a stored date per wall-of-fame entry. Items are keyed by an object holding one of several
 * enum types. Matching needs both the same runtime type and the same ToString text, so equally
 * named members of different enum types stay separate. Every setter is an upsert that appends when
 * nothing matches. Flag getters return false for unknown items, while the pool and catch getters
 * return the stored record itself or null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ItemSaveData
{
    /// <summary>
    /// Lists the enum types an itemID may hold so XmlSerializer can write and read the object field
    /// together with its concrete type.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ItemConfigurations.WallOfFameCollection))]
    [XmlInclude(typeof(ItemConfigurations.CharacterCustomization))]
    [XmlInclude(typeof(ItemConfigurations.DollarMegaPackage))]
    [XmlInclude(typeof(ItemConfigurations.CoinPackage))]
    [XmlInclude(typeof(CharacterConfig.CharacterID))]
    [XmlInclude(typeof(ItemConfigurations.BoatCustomization))]
    [XmlInclude(typeof(ItemConfigurations.DollarPackage))]
    [XmlInclude(typeof(BoatConfig.BoatID))]
    public class ItemData
    {
        /// <summary>
        /// Holds an enum value boxed as object; comparisons below use its runtime type and name,
        /// not reference identity.
        /// </summary>
        public object itemID;
        public bool unlocked = false;
        public bool isNew = false;
    }

    [Serializable]
    public class ItemPoolData
    {
        public ItemConfigurations.ItemPoolID itemPoolID;
        public int currentItemCountPerLeague = 0;
        public int lastItemWonCount = 0;
        public float currentWinChance = 0f;
    }

    [Serializable]
    public class CatchesOfFameData
    {
        public ItemConfigurations.WallOfFameCollection wallOfFameItemID; 
        public long date = 0;
    }

    public List<ItemData> itemDataList;
    public List<ItemPoolData> itemPoolDataList;
    public List<CatchesOfFameData> catchesOfFameDataList;

    public ItemSaveData()
    {
        itemPoolDataList = new List<ItemPoolData>();
        itemDataList = new List<ItemData>();
        catchesOfFameDataList = new List<CatchesOfFameData>();
    }

    public void SetItemUnlocked( object itemID, bool unlocked )
    {
        foreach ( ItemData data in itemDataList )
        {
            // A null itemID throws a NullReferenceException from GetType. A BoatID and a
            // CharacterID whose members share a name do not match, because their types differ.
            if ( data.itemID.GetType() == itemID.GetType() && data.itemID.ToString() == itemID.ToString() )
            {
                data.unlocked = unlocked;
                return;
            }
        }

        ItemData newData = new ItemData();
        newData.itemID = itemID;
        newData.unlocked = unlocked;
        // Entries created by unlocking start with isNew false; a later SetIsNewItem call updates
        // the same record.
        newData.isNew = false;

        itemDataList.Add( newData );
    }

    public void SetIsNewItem(object itemID, bool isNew)
    {
        foreach (ItemData data in itemDataList)
        {
            if (data.itemID.GetType() == itemID.GetType() && data.itemID.ToString() == itemID.ToString())
            {
                data.isNew = isNew;
                return;
            }
        }

        ItemData newData = new ItemData();
        newData.itemID = itemID;
        // Entries created by marking as new start locked, so flagging an unknown item never
        // unlocks it.
        newData.unlocked = false;
        newData.isNew = isNew;

        itemDataList.Add(newData);
    }

    public bool GetItemUnlocked( object itemID )
    {
        foreach ( ItemData data in itemDataList )
        {
            if ( data.itemID.GetType() == itemID.GetType() && data.itemID.ToString() == itemID.ToString() )
            {
                return data.unlocked;
            }
        }

        // False both for items never stored and for stored items that are still locked.
        return false;
    }

    public bool GetIsItemNew(object itemID)
    {
        foreach (ItemData data in itemDataList)
        {
            if (data.itemID.GetType() == itemID.GetType() && data.itemID.ToString() == itemID.ToString())
            {
                return data.isNew;
            }
        }

        return false;
    }

    /// <summary>
    /// All three pool values are overwritten together, so callers must pass the current values of
    /// any field they do not mean to change.
    /// </summary>
    public void SetItemPoolData( ItemConfigurations.ItemPoolID itemPoolID, int currentItemCountPerLeague, int lastItemWonCount, float currentWinChance )
    {
        foreach ( ItemPoolData data in itemPoolDataList )
        {
            if ( data.itemPoolID == itemPoolID )
            {
                data.currentItemCountPerLeague = currentItemCountPerLeague;
                data.lastItemWonCount = lastItemWonCount;
                data.currentWinChance = currentWinChance;

                return;
            }
        }

        ItemPoolData newData = new ItemPoolData();
        newData.itemPoolID = itemPoolID;
        newData.currentItemCountPerLeague = currentItemCountPerLeague;
        newData.lastItemWonCount = lastItemWonCount;
        newData.currentWinChance = currentWinChance;

        itemPoolDataList.Add( newData );
    }

    /// <summary>
    /// Returns the live record, so a caller's changes to its fields alter the saved data directly;
    /// callers must handle null for pools never stored.
    /// </summary>
    public ItemPoolData GetItemPoolData( ItemConfigurations.ItemPoolID itemPoolID )
    {
        foreach ( ItemPoolData data in itemPoolDataList )
        {
            if ( data.itemPoolID == itemPoolID )
            {
                return data;
            }
        }

        return null;
    }

    /// <summary>
    /// One date per wall-of-fame entry; calling again with the same entry replaces the earlier
    /// date.
    /// </summary>
    public void SetCatchesOfFame( ItemConfigurations.WallOfFameCollection wallOfFameItemID, long date )
    {
        foreach ( CatchesOfFameData data in catchesOfFameDataList )
        {
            if ( data.wallOfFameItemID == wallOfFameItemID )
            {
                data.date = date;
                
                return;
            }
        }
        
        CatchesOfFameData newData = new CatchesOfFameData();
        newData.wallOfFameItemID = wallOfFameItemID;
        newData.date = date;
        
        catchesOfFameDataList.Add( newData );
    }

    public CatchesOfFameData GetCatchesOfFameData( ItemConfigurations.WallOfFameCollection wallOfFameItemID )
    {
        foreach ( CatchesOfFameData data in catchesOfFameDataList )
        {
            if ( data.wallOfFameItemID == wallOfFameItemID )
            {
                return data;
            }
        }

        // Null when the entry was never stored; callers must check before reading date.
        return null;
    }
}
