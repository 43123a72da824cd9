/*
 * Moves the children of worldAnchor along an elliptical arc. When a spot wraps from one end of the
 * arc to the other, the world shown on it is swapped. Awake loads the world prefabs, places each
 * spot and hands it the next world in turn. A coroutine then advances each spot's angle every
 * frame, moves and tilts the spot, and detects the wrap as a large jump in x.
 */
using UnityEngine;
using System.Collections;

public class WorldMovementTest : MonoBehaviour
{
    [SerializeField]
    private Object[] availableWorlds;

    [SerializeField]
    private Transform[] worldSpots;

    [SerializeField]
    public Transform worldAnchor;

    public float radiusX = 0.0f;
    public float radiusY = 0.0f;

    [SerializeField]
    private float rotationSpeed = 0.0f;

    [SerializeField]
    [Header("Enable this only if you want to adjust the variable 'section' in editor mode")]
    private bool updateSection = false;

    private float seperation = 0.0f;
    private float d2r;

    private float globalAngle = 0;

    private int childCount = 0;

    private float[] angles;

    private float[] cX;
    private float[] tX;

    private int lastWorld = 0;

    [SerializeField]
    private int section = 45;

    private MenuWorldSpot[] mwsComponents = null;

    void Awake()
    {
        // Degrees-to-radians factor; the constant 57.29578 below converts back.
        d2r = 0.0174532925f;

        availableWorlds = Resources.LoadAll<GameObject>("Prefabs/Menu/MenuScreens/BG/Worlds/");

        if (worldAnchor == null)
            worldAnchor = transform;

        childCount = worldAnchor.transform.childCount;

        worldSpots = new Transform[childCount];
        mwsComponents = new MenuWorldSpot[childCount];

        angles = new float[childCount];

        cX = new float[childCount];
        tX = new float[childCount];

        lastWorld = 0;

        for (int i = childCount - 1; i >= 0; i--)
        {
            worldSpots[i] = worldAnchor.transform.GetChild(i);
            mwsComponents[i] = worldSpots[i].gameObject.GetComponent<MenuWorldSpot>();

            angles[i] = angles[i] % (180 * d2r);
            Transform child = worldSpots[i];
            // seperation is only set after this loop, so it is still 0 here and every spot starts
            // at the same angle; with section 45, the integer halving gives 22, so that angle is
            // −22° in radians.
            float angl = (angles[i] + (seperation * i)) % (section * d2r) - ((section / 2) * d2r);
            child.position = worldAnchor.transform.position + new Vector3(Mathf.Sin(angl) * radiusX, Mathf.Cos(angl) * radiusY, 0);
            cX[i] = child.position.x;

            mwsComponents[i].SetWorld(availableWorlds[lastWorld]);

            lastWorld++;

            // Worlds are handed out round-robin; lastWorld carries the position in that cycle on
            // into the coroutine.
            if (lastWorld > availableWorlds.Length - 1)
            {
                lastWorld = 0;
            }

            tX[i] = cX[i];
        }

        seperation = (section * d2r) / childCount;
    }

    void Start()
    {
        StartCoroutine(CoroutineUpdateWorld());
    }

    IEnumerator CoroutineUpdateWorld()
    {
        while (true)
        {
            globalAngle += Time.deltaTime * rotationSpeed * d2r;
            globalAngle = globalAngle % (360);

            // Recomputing on every tick lets section be edited live; otherwise the value computed
            // in Awake is kept.
            if (updateSection)
                seperation = (section * d2r) / childCount;

            for (int i = 0; i < childCount; i++)
            {
                bool switchPosition = false;

                angles[i] += Time.deltaTime * rotationSpeed;
                angles[i] = angles[i] % (360);

                // The modulo keeps the angle inside the section, shifted to centre it on angle 0
                // where x is 0: section 45 spans −22° up to 23°, and 3 spots are 15° apart.
                float angle = (angles[i] + (seperation * i)) % (section * d2r) - ((section / 2) * d2r);
                Transform child = worldSpots[i];

                cX[i] = child.position.x;

                child.position = worldAnchor.transform.position + new Vector3(Mathf.Sin(angle) * radiusX, Mathf.Cos(angle) * radiusY, 0);

                // cX holds the position from the previous tick and tX the one before it, so a wrap
                // shows up one tick later as a jump of more than 5 units.
                if (Mathf.Abs(cX[i] - tX[i]) > 5.0f)
                {
                    switchPosition = true;
                }

                // The tilt in degrees follows the angle scaled by radiusY/radiusX: 0.2 rad with
                // equal radii gives about −11.5°.
                float r = -((angle) * (radiusY / radiusX)) * 57.29578f;

                worldSpots[i].rotation = Quaternion.Euler(new Vector3(0, 0, r));


                if (switchPosition)
                {
                    mwsComponents[i].SetWorld(availableWorlds[lastWorld]);

                    lastWorld++;

                    if (lastWorld > availableWorlds.Length - 1)
                    {
                        lastWorld = 0;
                    }

                    switchPosition = false;
                }


                tX[i] = cX[i];
            }

            yield return null;
        }
    }
}
