/*
 * Repair kit pickup that is used on contact. Collecting it always succeeds and calls the boat's
 * repair handler.
 */
using UnityEngine;

public class RepairKitLoot : LootObjectBase
{

    [SerializeField]
    private SpecialLootType specialLootType;
    private BoatController boatController;

    protected override void Awake()
    {
        instantUse = true;
        // The special loot type doubles as the item ID for the config lookup in base.Start.
        itemID = specialLootType;
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        // Depends on base.Start having set charController, which it only does inside a level.
        boatController = charController.GetComponentInParent<BoatController>();
    }

    protected override bool OnCollect()
    {
        boatController.OnRepairKitCollected();
        return true;
    }
}
