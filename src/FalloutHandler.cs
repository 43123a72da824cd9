/*
 * Turns on fallout effects around the current camera view and then removes itself. Start asks the
 * level's anchor controller for the current rain and surface anchors and keeps those whose x lies
 * near the screen. On kept rain anchors it activates and plays the particle child named "ashes",
 * and on kept surface anchors the child named "boilingWater". Anchors outside the window, or
 * without such a child, are left as they are, and this GameObject is destroyed 30 seconds later.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class FalloutHandler : MonoBehaviour
{
    [SerializeField]
    private Color falloutSkyColor;
    [SerializeField]
    private GameObject fx_rain;
    [SerializeField]
    private GameObject fx_surface;

    private Camera mainCam;
    private Color skyColor;
    private List<GameObject> rainAnchors;
    private List<GameObject> surfaceAnchors;
    private RainAnchorController rainAnchorController;

    GameObject[] rainObjects;
    GameObject[] surfaceObjects;

    private void OnEnable()
    {
        mainCam = Camera.main;
        if (mainCam != null)
        {

        }
    }

    private void Start()
    {
        rainAnchorController = LevelController.instance.GetAnchorController();

        rainAnchors = rainAnchorController.GetCurrentRainAnchors();
        surfaceAnchors = rainAnchorController.GetCurrentSurfaceAnchors();

        for (int i = 0; i < rainAnchors.Count; i++)
        {
            // The window is asymmetric: with cameraLeft 0, cameraRight 10 and screenWidth 10, only
            // anchors with x strictly between -5 and 20 qualify.
            if (rainAnchors[i].transform.position.x > (ScreenInfo.cameraLeft - ScreenInfo.screenWidth * 0.5F) &&
                rainAnchors[i].transform.position.x < (ScreenInfo.cameraRight + ScreenInfo.screenWidth * 1.0F))
            {
                GameObject ra = rainAnchors[i];
                GameObject ash = null;

                // The search does not stop at a match, so if several children are named "ashes"
                // the last one found is played.
                for (int j = 0; j < ra.transform.childCount; j++)
                {
                    if (ra.transform.GetChild(j).name == "ashes")
                    {
                        ash = ra.transform.GetChild(j).gameObject;
                    }
                }

                if (ash != null)
                {
                    ash.SetActive(true);
                    ash.GetComponent<ParticleSystem>().Play();
                }

            }
        }

        for (int i = 0; i < surfaceAnchors.Count; i++)
        {
            if (surfaceAnchors[i].transform.position.x > (ScreenInfo.cameraLeft - ScreenInfo.screenWidth * 0.5F) &&
                surfaceAnchors[i].transform.position.x < (ScreenInfo.cameraRight + ScreenInfo.screenWidth * 1.0F))
            {
                GameObject sa = surfaceAnchors[i];
                GameObject water = null;

                for (int j = 0; j < sa.transform.childCount; j++)
                {
                    if (sa.transform.GetChild(j).name == "boilingWater")
                    {
                        water = sa.transform.GetChild(j).gameObject;
                        // Stops at the first child named "boilingWater", unlike the ash search
                        // above.
                        break;
                    }
                }

                if (water != null)
                {
                    water.SetActive(true);
                    water.GetComponent<ParticleSystem>().Play();
                }
            }
        }

        Destroy(gameObject, 30);
    }

}
