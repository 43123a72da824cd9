/*
 * Heavy weapon pickup kept in the inventory. It is collected only if the inventory accepts it, and
 * using it fires its weapon.
 */
using UnityEngine;

public class SpecialWeaponLoot : LootObjectBase 
{
	public WeaponID weaponID;

    protected override void Awake()
    {
        instantUse = false;
        itemID = weaponID;
        base.Awake();
    }

    protected override bool OnCollect()
    {
        return inventorySystem.AddLoot(this, true);
    }
    
    public override void UseLootItem()
    {
        charController.OnUseHeavyWeapon(weaponID);
    }
}
