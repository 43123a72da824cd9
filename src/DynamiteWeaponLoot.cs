/*
 * Dynamite pickup that is stored rather than used on contact. Collecting it adds dynamiteAmount to
 * the default weapon unless the inventory reports the weapon at its maximum, and using it fires
 * the heavy weapon.
 */
using UnityEngine;

public class DynamiteWeaponLoot : LootObjectBase
{

    public WeaponID weaponID;
    public int dynamiteAmount = 25;

    protected override void Awake()
    {
        base.Awake();
        instantUse = false;
        // Runs after base.Awake but before Start, where the base class looks up the icon by
        // itemID.
        itemID = weaponID;
    }

    protected override bool OnCollect()
    {
        if (!inventorySystem.GetWeaponReachedMax())
        {
            inventorySystem.AddDefaultWeapon(dynamiteAmount);
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void UseLootItem()
    {
        charController.OnUseHeavyWeapon(weaponID);
    }
}
