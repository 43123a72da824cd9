/*
 * Keeps static caches of fish prefabs loaded from Resources and hands them out by fish ID or by
 * prefab name. LoadAll fills the default cache from the whole default-fish folder. GetFishObject
 * first scans that cache for a prefab whose FishController carries the requested ID; otherwise it
 * builds a path from the ID, loads the prefab and caches it. GetSpecialFishObject does the same by
 * name for the quest-fish folder in a separate cache. GetFishController wraps GetFishObject and
 * takes the boss zone's controller for boss fish, and Clear empties both caches.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishCollection : MonoBehaviour
{
    private FishCollection() { }

    /// <summary>
    /// Both folders are relative to a Resources folder, as Resources.Load and Resources.LoadAll
    /// expect.
    /// </summary>
    private static string BASE_PATH = "Prefabs/Fish/DefaultFish";
    private static string BASE_QUEST_PATH = "Prefabs/Fish/QuestFish";

    //Load fish
    static List<GameObject> fishes = new List<GameObject>();
    static List<GameObject> specialFishes = new List<GameObject>();

    public static void LoadAll()
    {
        GameObject[] newFishes;
        // Loads every GameObject in the default folder. Clear runs after the load and also empties
        // the quest cache, so only the freshly loaded defaults remain cached.
        newFishes = Resources.LoadAll<GameObject>(BASE_PATH);

        Clear();
        fishes.AddRange(newFishes);
    }

    public static GameObject GetFishObject(FishController.FishID fishID)
    {
        //check if we recently loaded the fish
        for (int i = 0; i < fishes.Count; ++i)
        {
            GameObject go = fishes[i];

            // Every cached entry must carry a FishController; failed loads are never cached.
            if (go.GetComponent<FishController>().fishID == fishID)
            {
                return go;
            }
        }

        // The prefab file name is appended after the slash; for example, SALMON gives
        // "Prefabs/Fish/DefaultFish/FISH_SalmonFish".
        string path = BASE_PATH + "/";

        switch (fishID)
        {
            case FishController.FishID.BASS:
                path += "FISH_BassFish";
                break;
            case FishController.FishID.BIG_BAD:
                path += "FISH_BigBadFish"; ;
                break;
            case FishController.FishID.CATFISH:
                path += "FISH_Catfish";
                break;
            case FishController.FishID.LITTLE:
                path += "FISH_LittleFish";
                break;
            case FishController.FishID.NICE_GUY:
                path += "FISH_NiceGuyFish";
                break;
            case FishController.FishID.ORANGE:
                path += "FISH_OrangeFish";
                break;
            case FishController.FishID.PIRANHA:
                path += "FISH_Piranha";
                break;
            case FishController.FishID.RAINBOWFISH:
                path += "FISH_RainbowFish";
                break;
            case FishController.FishID.SALMON:
                path += "FISH_SalmonFish";
                break;
            case FishController.FishID.SHARK:
                path += "FISH_SharkFish";
                break;
            case FishController.FishID.JELLYFISH:
                path += "FISH_Jellyfish";
                break;
            case FishController.FishID.SWORD:
                path += "FISH_SwordFish";
                break;
			case FishController.FishID.SCULPINS:
                path += "FISH_SculpinsFish";
                break;
            case FishController.FishID.BOSSFISH:
                // The boss prefab name comes from the current boss zone but is still loaded from
                // the default folder. Outside a boss zone the bass prefab is used and an error is
                // logged.
                BossZone bossZone = LevelController.instance.GetBossZone();
				if(bossZone != null)
                {
                    path += bossZone.bossFish.name;
                }

				else
                {
                    path += "FISH_BassFish";
                    Debug.LogError("FishCollection::GetFishObject() : Missing " + fishID);
                }
                break;

            case FishController.FishID.BOSS_HATCHLING:
                // Hatchlings reuse the bass prefab.
                path += "FISH_BassFish";
                break;
            case FishController.FishID.KOI:
                path += "FISH_Koifish";
                break;

            case FishController.FishID.BLOWFISH:
                path += "FISH_Blowfish";
                break;

            case FishController.FishID.SQUID:
                path += "FISH_Squid";
                break;

            default:
                // An unmapped ID leaves only the folder path with its trailing slash.
                Debug.LogError("FishCollection::GetFishObject() : Missing " + fishID);
                break;
        }

        GameObject fish = null;

        if (path != string.Empty)
        {
            fish = Resources.Load<GameObject>(path);
            // The result is cached only when Resources.Load returns a prefab.
            if (fish != null)
                fishes.Add(fish);
        }

        return fish;
    }

    public static GameObject GetSpecialFishObject(string prefabName)
    {
        // An empty name is rejected before any cache lookup or load.
        if (prefabName.Equals(string.Empty))
        {
            Debug.LogError("Prefab name is empty! " + prefabName);
            return null;
        }

        //check if we recently loaded the fish
        for (int i = 0; i < specialFishes.Count; ++i)
        {
            GameObject go = specialFishes[i];

            // Entries are matched on the loaded asset's name, which for a prefab loaded from
            // Resources is its file name, so a later call with the same prefabName hits the cache.
            if (go.name.Equals(prefabName))
            {
                return go;
            }
        }

        GameObject fish = Resources.Load<GameObject>(BASE_QUEST_PATH + "/" + prefabName);
        if (fish != null)
            specialFishes.Add(fish);

        return fish;
    }

    public static void Clear()
    {
        fishes.Clear();
        specialFishes.Clear();
    }

    public static FishController GetFishController(FishController.FishID fishID)
    {
        // The prefab is looked up first for every ID, so it is loaded and cached even when the
        // boss zone supplies the controller.
        GameObject fish = GetFishObject(fishID);
        FishController fishController = null;

        //boss is special case
        //because for each boss a new boss fish needs to be loaded
        if (fishID == FishController.FishID.BOSSFISH)
        {
            //check whether we're currently in a boss zone
            if (LevelController.instance.GetBossZone() != null)
            {
                //get from boss zone object
                BossZone bossZone = LevelController.instance.GetBossZone();
                // Inside a boss zone the controller comes from the zone itself rather than from
                // the loaded prefab.
                fishController = bossZone.GetFishController();
            }
            else
            {
                fishController = fish.GetComponent<FishController>();
            }
        }
        else
        {
            //retrieve from cache
            fishController = fish.GetComponent<FishController>();
        }

        // In the non-boss case the controller belongs to a prefab asset returned by
        // Resources.Load, not to a spawned instance.
        return fishController;
    }
}
