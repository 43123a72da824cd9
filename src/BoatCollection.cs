/*
 * Keeps a static cache of boat prefabs and builds scene instances from it. LoadAll fills the cache
 * from one resources folder. GetBoatObject searches the cache by the BoatConfig ID on each prefab;
 * on a miss it loads that single prefab by a fixed name and appends it. CreateBoat and
 * CreateMenuBoat instantiate from the looked-up prefab, and the menu variant strips physics,
 * colliders and behaviour so the boat is only shown. CreateMenuBoats walks whatever the cache
 * holds when it is called, so its result depends on LoadAll or earlier lookups.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoatCollection : MonoBehaviour
{
    private static string BASE_PATH = "Prefabs/Player/Boats";
    /// <summary>
    /// Shared by every caller because it is static, so Clear or LoadAll empties it for all of them.
    /// </summary>
    private static List<GameObject> boats = new List<GameObject>();

    private BoatCollection()
    {
    }

    public static void LoadAll()
    {
        GameObject[] boatObjects = Resources.LoadAll<GameObject>(BASE_PATH);
        // Clearing after the load replaces the cache instead of appending to it, so a second
        // LoadAll leaves no duplicate prefabs.
        Clear();
        boats.AddRange(boatObjects);
    }

    public static GameObject GetBoatObject(BoatConfig.BoatID boatID)
    {
        // Linear scan; if two cached prefabs carry the same ID, the one added first wins.
        for (int i = 0; i < boats.Count; i++)
        {
            GameObject boatGO = boats[i];

            if (boatGO.GetComponent<BoatConfig>().boatID == boatID)
            {
                return boatGO;
            }
        }


        string boatFullName = BASE_PATH + "/";

        switch (boatID)
        {
	    case BoatConfig.BoatID.BATHTUB: boatFullName += "BOAT_Bathtub"; break;
            case BoatConfig.BoatID.BATTLESHIP: boatFullName += "BOAT_Battleship"; break;
            case BoatConfig.BoatID.BED: boatFullName += "BOAT_Bed"; break;
            case BoatConfig.BoatID.BIKEBOAT: boatFullName += "BOAT_Bikeboat"; break;
            case BoatConfig.BoatID.GHOSTSHIP: boatFullName += "BOAT_Ghostship"; break;
            case BoatConfig.BoatID.HOUSEBOAT: boatFullName += "BOAT_Houseboat"; break;
            case BoatConfig.BoatID.REAPERSHIP: boatFullName += "BOAT_Reaper"; break;
            case BoatConfig.BoatID.SEASHELLBOAT: boatFullName += "BOAT_Seashellboat"; break;
            case BoatConfig.BoatID.VIKINGSHIP: boatFullName += "BOAT_Vikingship"; break;
            case BoatConfig.BoatID.YACHT: boatFullName += "BOAT_Yacht"; break;
            case BoatConfig.BoatID.ICEBREAKER: boatFullName += "BOAT_Icebreaker"; break;
            case BoatConfig.BoatID.ANGELBOAT: boatFullName += "BOAT_Angelboat"; break;
            case BoatConfig.BoatID.ZEPPELIN_STEAMPUNK: boatFullName += "BOAT_Steampunk"; break;
            case BoatConfig.BoatID.UDSSR_SUBMARINE: boatFullName += "BOAT_Submarine"; break;
            case BoatConfig.BoatID.JUNKSHIP: boatFullName += "BOAT_Junk"; break;
            // An unknown ID loads the folder path itself, so the result is null, which is not
            // added to the cache.
            default: Debug.LogError("BoatCollection::GetBoatObject() : Missing " + boatID); break;
        }

        GameObject boatObject = Resources.Load<GameObject>(boatFullName);


        if (boatObject != null)
            boats.Add(boatObject);

        return boatObject;
    }

    public static void Clear()
    {
        boats.Clear();
    }

    public static GameObject CreateBoat(BoatConfig.BoatID boatID)
    {
        // The instance is placed at the world origin, whatever position the prefab has.
        GameObject boatGO = (GameObject)Instantiate(GetBoatObject(boatID));
        boatGO.transform.position = Vector3.zero;
        return boatGO;
    }

    public static GameObject CreateMenuBoat(BoatConfig.BoatID boatID)
    {
        GameObject boatGO = CreateBoat(boatID);
        // With the body kinematic and not simulated, the display boat is unaffected by gravity and
        // collisions.
        boatGO.GetComponent<Rigidbody2D>().isKinematic = true;
        boatGO.GetComponent<Rigidbody2D>().simulated = false;

        BoatController bc = boatGO.GetComponent<BoatController>();

        // The colliders are destroyed, not disabled, so re-enabling the disabled components below
        // would not bring them back.
        Collider2D[] colliders = bc.GetComponentsInChildren<Collider2D>();
        for (int j = 0; j < colliders.Length; j++)
        {
            Destroy(colliders[j]);
        }

        ProgressBar pb = boatGO.GetComponentInChildren<ProgressBar>();
        if (pb != null)
        {
            pb.gameObject.SetActive(false);
        }

        bc.enabled = false;
        boatGO.GetComponent<WaterSplashObject>().enabled = false;
        boatGO.GetComponent<WaterFloatingObject>().enabled = false;
        return boatGO;
    }

    public static List<GameObject> CreateMenuBoats()
    {
        List<GameObject> menuBoats = new List<GameObject>();
        GameObject template = null;

        // One menu boat per cached prefab, in cache order; an empty cache gives an empty list.
        for (int i = 0; i < boats.Count; i++)
        {
            template = boats[i];
            GameObject boat = CreateMenuBoat(template.GetComponent<BoatConfig>().boatID);
            menuBoats.Add(boat);
        }

        return menuBoats;

    }

    public static BoatConfig GetBoatConfig(BoatConfig.BoatID boatID)
    {
        GameObject boatGO = GetBoatObject(boatID);
        // Reads the component on the cached prefab itself; no instance is created.
        BoatConfig boatConfig = boatGO.GetComponent<BoatConfig>();
        return boatConfig;
    }
}
