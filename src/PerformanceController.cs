/*
 * Holds effect switches in a static instance set by the most recent Awake. Start reads only
 * useLevelFX: when it is false, the FX child under LEVEL_Objects/Landscape is destroyed.
 */
using UnityEngine;

public class PerformanceController : MonoBehaviour
{
    public static PerformanceController instance;

    public bool useWaveFX = true;
    public bool useSurfaceFX = true;
    public bool useLevelFX = true;

    public float waveAmountMod = 1.0f;

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start ()
	{
        if (!useLevelFX)
        {
            GameObject objs = GameObject.Find("LEVEL_Objects");
            GameObject landscape = CalriVel.GetChildByName(objs, "Landscape");
            GameObject lvlFX = CalriVel.GetChildByName(landscape, "FX");

            // FX is destroyed only when it has children; an empty FX object is left in place.
            if (lvlFX.transform.childCount > 0)
            {
                Destroy(lvlFX);
            }
        }
	}
}
