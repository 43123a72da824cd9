/**
 * @file InSightObjectController.cs
 * @date 17.02.2016
 * @brief Damit die Spiele-Objekte nicht immer auf Kollisionen abgefragt werden.
 */

using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/** @class InSightObjectController
 * @brief Solange Objekte nicht sichtbar sind, brauchen sie auch nicht mit Kollisionen abgefragt werden.
 *
 * Die Klasse regelt die Abfrage auf Kollision, welche nur meist auf sichtbaren Objekte überprüft werden
 * sollen. Es gibt noch weitere Abfragen auf Render/nonRender, jedoch detektieren diese nur nach außen
 * hin, ob irgendeine Art Kollision vorliegt. Unsere Objekte enthalten meist nur einen Kollisionschecker,
 * welcher auf Kollisionen reagieren soll, wenn mehrere Objekte im Spiel sind, brauchen wir diese Klasse,
 * damit wir nicht alle Objekte gleichzeitig parsen müssen: wir erzeugen eine Zone außerhalb des
 * Kamerabereiches, die die Objekte soweit inaktiv hält, bis sie sichtbar werden.
*/
public class InSightObjectController : MonoBehaviour
{

	
    /** Um wie viele Sekunden der erste Check verschoben werden soll. */
    public float firstUpdateDelay;

    /** z.B. die BG-Parallaxe wird andere Kameroids haben aber die gleiche X-Position */
    private ParallaxCamera parallaxCameras;
    /** Sie nicht in Sichtweite sind, dann brauchen sie auch kein Render, Physik und Co. */
    private List<GameObject> objects;

    /// <summary>
    /// Used with an extra margin of 5, e.g. 20 activates children within 25 units of the camera
    /// center.
    /// </summary>
    public float activationDistanceMax = 20;

    void Start()
    {
        parallaxCameras = Camera.main.GetComponent<ParallaxCamera>();

        objects = new List<GameObject>();
        StartCoroutine(UpdateObjects());
    }

    /** Brauchen die Objekte noch Collider o.ä. */
    IEnumerator UpdateObjects()
    {
        yield return new WaitForSeconds(firstUpdateDelay);

        while (true)
        {

        	// Child objects are read fresh on every pass, so children added or removed at runtime
        	// are handled.
        	for (int i = 0; i < transform.childCount; i++) {
        	    var t = transform.GetChild(i);
                Camera pCamera = parallaxCameras.GetCamera(t.gameObject.layer);
                float objectPosX = t.position.x;
                if (pCamera != null)
                {
                    // Objects on parallax layers are shifted by their camera's offset so that they
                    // are measured in main camera space.
                    objectPosX -= (pCamera.transform.position.x - Camera.main.transform.position.x);
                }
                float diffX = Mathf.Abs(objectPosX - ScreenInfo.cameraCenter.x);
                // activeSelf is checked first so SetActive is called only when the state really
                // changes.
                if (diffX <= (activationDistanceMax + 5))
                {
                    if (!t.gameObject.activeSelf)
                    {
                        t.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (t.gameObject.activeSelf)
                    {
                        t.gameObject.SetActive(false);
                    }
                }
            }
            float updateDelay = Random.Range(0.5f, 1f);
            yield return new WaitForSeconds(updateDelay);
        }
    }
}
