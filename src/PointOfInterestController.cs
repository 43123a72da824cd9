/*
 * Collects the PointOfInterest components under the object tagged FishLifePOI once in Awake, then
 * answers nearest-area queries against that fixed set.
 */
using UnityEngine;

public class PointOfInterestController : MonoBehaviour {

    private GameObject pointOfInterestContainer;
    private PointOfInterest[] pointOfInterests;

    void Awake()
    {
        pointOfInterestContainer = GameObject.FindGameObjectWithTag("FishLifePOI"); 
        pointOfInterests = new PointOfInterest[pointOfInterestContainer.transform.childCount];

        for (int i = 0; i < pointOfInterests.Length; i++)
        {
            pointOfInterests[i] = pointOfInterestContainer.transform.GetChild(i).GetComponent<PointOfInterest>();
        }
    }

    /// <summary>
    /// Returns the matching POI with the smallest squared distance to its bounds, or null if none
    /// lies within maxDistance; ANY matches every type.
    /// </summary>
    public PointOfInterest GetClosestPOI(Vector2 pos, float maxDistance, PointOfInterest.Type type)
    {
        PointOfInterest poi = null;
        // Squared so it compares directly with squared distances; maxDistance 3 allows up to 9,
        // and the <= test lets a later POI win a tie.
        float minDistance = maxDistance * maxDistance;

        for (int i = 0; i < pointOfInterests.Length; i++)
        {
            if (pointOfInterests[i].poiType == type || type == PointOfInterest.Type.ANY)
            {
                float distance = pointOfInterests[i].GetSqrDistance(pos);
                if (distance <= minDistance)
                {
                    poi = pointOfInterests[i];
                    minDistance = distance;
                }
            }
        }

        return poi;
    }
}
