/**
 * @file InSightParticleController.cs
 * @date 17.02.2016
 * @brief Die aktiven Partikelsystems werden nur sichtbar gehalten, solange sie in den Kamerabereich passen.
 */

using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/** @class InSightParticleController
 * @brief Partikelszenen aktivieren, bzw. inaktivieren je nach Sichtbarkeit.
 *
 * Einiges spielt sich sowieso nicht in der eigentlichen Szene ab, außerdem in Unity3D spielen verschiedene
 * Tiefe eine erhebliche Rolle bezüglich der Sichtbarkeit: Solange die Partikelsysteme nicht im Kamerabereich
 * fallen, läuft die Animation zwar im Hintergrund weiter, ist jedoch nicht zu sehen. Damit man GPU-Ressourcen
 * spart, werden die Partikelsysteme bis auf weiteres inaktiv gehalten.
*/
public class InSightParticleController : MonoBehaviour
{

    /** Um wie viele Sekunden der erste Systemcheck verschoben werden soll. */
    public float firstUpdateDelay;

    /** z.B. der Nebel in den Wolken ist weiter hinten in der Kamerapyramide und muss immer mitparsed werden */
    private ParallaxCamera parallaxCameras;

    /** Alle Partikelsysteme des Spieles in einer Zeiger-Liste. */
    private List<ParticleSystem> particleSystemList;

    /** Innerhalb dieser Distanz (rechts/links) zur Kamera wird das PS aktiv geschaltet. */
    public float activationDistanceMax = 20;

    void Start()
    {
        parallaxCameras = Camera.main.GetComponent<ParallaxCamera>();

        // Only systems found at Start are handled; systems created later are never switched.
        ParticleSystem[] systems = GameObject.FindObjectsOfType<ParticleSystem>();

        particleSystemList = new List<ParticleSystem>();
        for (int i = 0; i < systems.Length; i++)
        {
            // Only looping systems outside the UI layer are handled. A system without a Renderer
            // throws here.
            if (systems[i].loop && systems[i].GetComponent<Renderer>().sortingLayerName != "UI")
            {
                particleSystemList.Add(systems[i]);
            }
        }

        StartCoroutine(UpdateParticleSystems());
    }

    /** Prüft, ob die Systeme innerhalb <activationDistanceMax> zur Kamera ist, und schaltet die Systeme an
     * oder aus.
      */
    IEnumerator UpdateParticleSystems()
    {
        yield return new WaitForSeconds(firstUpdateDelay);

        while (true)
        {
            for (int i = 0; i < particleSystemList.Count; i++)
            {
                ParticleSystem ps = particleSystemList[i];
                if (ps == null)
                {
                    continue;
                }
                Camera pCamera = parallaxCameras.GetCamera(ps.gameObject.layer);
                float objectPosX = ps.transform.position.x;
                if (pCamera != null)
                {
                    objectPosX -= (pCamera.transform.position.x - Camera.main.transform.position.x);
                }
                float diffX = Mathf.Abs(objectPosX - ScreenInfo.cameraCenter.x);
                // There is no margin here, unlike in InSightObjectController; 20 means within 20
                // units of the camera center.
                if (diffX <= activationDistanceMax)
                {
                    ps.gameObject.SetActive(true);
                }
                else
                {
                    ps.gameObject.SetActive(false);
                }
            }
            float updateDelay = Random.Range(0.5f, 1f);
            yield return new WaitForSeconds(updateDelay);
        }
    }
}
