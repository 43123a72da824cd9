/*
 * Trigger relay that tries to collect its child loot on every physics step while a Boat- or
 * Character-tagged collider overlaps. It does nothing until the loot has become collectable.
 */
using UnityEngine;

public class LootCollectHelper : MonoBehaviour
{
    private LootObjectBase lootObjectBase;

	void Start () {
        lootObjectBase = GetComponentInChildren<LootObjectBase>();
	}

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Boat") || other.CompareTag("Character"))
        {
            if (lootObjectBase.IsCollectable)
            {
                lootObjectBase.OnCollectLoot(false);
            }

        }
    }
}
