/*
 * Component that holds a serialized reference to a loot bubble pop effect prefab.
 */
using UnityEngine;

public class LootBubblePop : MonoBehaviour {
    [SerializeField]
    private GameObject fxLootBubblePopPrefab;

    void OnDestroy()
    {
    }

}
