/*
 * Makes the power rain poison. On start it places a rain particle effect under every current rain
 * anchor and plays an optional start sound. StartPoisonClouds then spawns poison clouds below the
 * water at random points, on a random interval. While the power stays active, the cloud coroutine
 * tops up its count from the time left. Once the power ends, CheckRainDuration stops the rain
 * emitters and EndPowerSound fades out the start sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class SuperPowerDarkRain : SuperPower 
{
	public GameObject rainObject;
	public float cloudLifeTime = 5f;
    public string powerStartSound;
    public string bubbleSound;
    public float waterSurface;
    private List<GameObject> darkRainObjects;
    private float passedTime = 0;
    private PlaySoundResult reaperPowerSound;

    protected override void Awake()
    {
        weaponID = WeaponID._SUPER_POWER_DARK_RAIN;

        base.Awake();
    }

    public override void OnSuperPowerStarted()
    {
        // Adds to any clouds still pending; the cloud coroutine starts only when the power is not
        // already active.
        impactCounter += (impacts);

        if (!isActive && impactCounter > 0)
        {
            isActive = true;
            StartCoroutine(StartPoisonClouds());
            base.OnSuperPowerStarted();
        }

        if(powerStartSound != null && powerStartSound != string.Empty)
        {
            reaperPowerSound = MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", Camera.main.transform.position, 1f, null, 0f, powerStartSound);
        }

        List<GameObject> rainAnchor = LevelController.instance.GetAnchorController().GetCurrentRainAnchors();

        // Replaced on every start; each CheckRainDuration run keeps the list it was started with.
        darkRainObjects = new List<GameObject>();
        for (int i = 0; i < rainAnchor.Count; i++)
        {
            GameObject go = Instantiate(rainObject, rainAnchor[i].transform.position, rainObject.transform.localRotation) as GameObject;
            go.transform.parent = rainAnchor[i].transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            darkRainObjects.Add(go);
        }
        StartCoroutine(CheckRainDuration());
    }

    IEnumerator StartPoisonClouds()
    {
        while (impactCounter > 0)
        {
            float delay = Random.Range(superPowerDelayMin, superPowerDelayMax);
            yield return new WaitForSeconds(delay);

            passedTime += delay;

            Vector3 pos = Vector3.zero;
            pos.x = CalculateTargetPoint(true);
            pos.y = 2;

            CreateCloud(pos.x);

            impactCounter--;

            if (bubbleSound != null && bubbleSound != string.Empty)
            {
                MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", transform.position, 1f, null, 0f, bubbleSound);
            }
        }
        yield return new WaitForSeconds(1);

        if (GetSuperPowerIsActive)
        {
            // The top-up comes from the time left: superPowerTime 10, passedTime 6 and a delay
            // maximum of 1.5 give (10 - 6 - 1) / 1.5 = 2 more clouds. The cast truncates, and the
            // result never goes below 0.
            int newImpacts = (int)Mathf.Max(0f, (superPowerTime - passedTime - 1f)/superPowerDelayMax);
            impactCounter += newImpacts;
            StartCoroutine(StartPoisonClouds());
        }
        else
        {
            // passedTime carries across top-ups and resets only when the power ends.
            passedTime = 0;
            StartCoroutine("EndPowerSound");
        }
    }

    void  CreateCloud(float posX)
    {
        waterSurface = WaterManager.GetGlobalCurrentWaterY(posX);

        // Clouds spawn between 1 and 5 units below the water surface at their X.
        float posY = waterSurface - Random.Range(1f, 5f);

        if (explosionObject)
        {
            GameObject explosionGo = Instantiate(explosionObject, new Vector3(posX, posY, 0), Quaternion.identity) as GameObject;
            ReaperPoisonCloud cloudController = explosionGo.GetComponent<ReaperPoisonCloud>();

            cloudController.StartWeapon(PlayerInputController.ThrowType.HEAVY, true);
        }
    }

    IEnumerator CheckRainDuration()
    {
        List<GameObject> rainObjects = darkRainObjects;
        // Polls once a second until the power ends.
        while (superPowerIsActive)
        {
            yield return new WaitForSeconds(1f);
        }

        for (int i = 0; i < rainObjects.Count; i++)
        {
            ParticleSystem darkRainPs = rainObjects[i].GetComponent<ParticleSystem>();
            // Stopping emission and destroying each object one second after the particle lifetime
            // lets drops already in the air finish falling.
            darkRainPs.emissionRate = 0;

            Destroy(rainObjects[i], darkRainPs.startLifetime + 1);
        }
    }

    /// <summary>
    /// Fades the start sound over one second, then stops it and clears the handle so a later run of
    /// this coroutine skips both steps.
    /// </summary>
    IEnumerator EndPowerSound()
    {
        if (reaperPowerSound != null)
        {
            reaperPowerSound.ActingVariation.FadeOutNow(1f);
        }
        yield return new WaitForSeconds(1f);

        if (reaperPowerSound != null)
        {
            reaperPowerSound.ActingVariation.Stop(false);
            reaperPowerSound = null;
        }
    }
}
