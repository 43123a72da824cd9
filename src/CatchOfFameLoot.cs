/*
 * Loot that records a Wall of Fame catch in the player's item save data when collected, stamping
 * it with the collection time and flagging it as new. Awake sets a default catch before the base
 * setup, and SetItem may replace the catch and its sprite.
 */
using System;
using UnityEngine;

public class CatchOfFameLoot : LootObjectBase
{
    private ItemSaveData itemSaveData;

    protected override void Awake()
    {
        collectSoundName = "SFX_Collect_CatchOfFame";

        instantUse = false;

        itemSaveData = UserProfile.SharedInstance().GetSaveData().itemSaveData;
        itemID = ItemConfigurations.WallOfFameCollection.ALIEN;
        base.Awake();
    }

    protected override bool OnCollect()
    {
        ItemConfigurations.WallOfFameCollection catchOfFame = (ItemConfigurations.WallOfFameCollection)itemID;
        // DateTime.ToBinary packs the local time and its kind into one long that
        // DateTime.FromBinary can restore.
        itemSaveData.SetCatchesOfFame(catchOfFame, DateTime.Now.ToBinary());

        itemSaveData.SetIsNewItem(catchOfFame, true);

        return true;
    }

    public void SetItem(ItemConfigurations.WallOfFameCollection catchID)
    {
        itemID = catchID;

        var sr = GetComponent<SpriteRenderer>();
        sr.sprite = ItemManager.SharedInstance().GetItemConfig(itemID).iconSprite;
    }
}
