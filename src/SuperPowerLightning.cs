/*
 * Strikes lightning at random points while the power runs. Each strike spawns a randomly scaled,
 * slightly tilted bolt standing on the water and a thunder cloud above it. When the bolt reaches
 * deep enough, it also spawns an explosion under the water. StartLightning works through
 * impactCounter strikes with random delays, cycling through the bolt sounds. It then plays the
 * thunder sound and refills the count while the power stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class SuperPowerLightning : SuperPower 
{
	[SerializeField] public GameObject thunderCloudObject;
    [SerializeField] private float lightningShowTime = 0.25f;
    private Vector3 startScale;
    private Vector3 endScale;
    
	[SerializeField] private float minScale = 1.0f;
	[SerializeField] private float maxScale = 2.0f;
	[SerializeField] private float bgScale = 1.5f;
    public string powerStartSound;
    public string[] boltSounds;
    public string thunderSound;
    public float waterSurface;
    private int soundCounter;

    protected override void Awake()
    {
        weaponID = WeaponID._SUPER_POWER_LIGHTNING;
        
        base.Awake();
    }

    public override void OnSuperPowerStarted()
    {
        impactCounter += (impacts);
        // Reset on each start so the bolt sound cycle restarts.
        soundCounter = 1;

        if (!isActive && impactCounter > 0)
        {
            isActive = true;
            StartCoroutine(StartLightning());
            base.OnSuperPowerStarted();
        }

        if(powerStartSound != null && powerStartSound != string.Empty)
        {
            MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", Camera.main.transform.position, 1f, null, 0f, powerStartSound);
        }
    }

    IEnumerator StartLightning()
    {
        while (impactCounter > 0)
        {
            Vector3 pos = Vector3.zero;
            pos.x = CalculateTargetPoint(true);
            pos.y = 2;

            CreateLightning(pos.x);
            DealDamage(pos);

            impactCounter--;

            if (boltSounds != null && boltSounds.Length > 0)
            {
                if (boltSounds.Length > 0)
                {
                    soundCounter++;
                }
                // The counter cycles through 1 to Length before each sound plays. With 3 sounds it
                // plays indexes 1, 2, 0, 1 and so on; with one sound it always plays index 0.
                if (soundCounter > boltSounds.Length)
                {
                    soundCounter = 1;
                }

                MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", transform.position, 1f, null, 0f, boltSounds[soundCounter-1]);
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(superPowerDelayMin, superPowerDelayMax));
        }

        MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", transform.position, 1f, null, 0f, thunderSound);

        yield return new WaitForSeconds(lightningShowTime * 0.7f);

        // The refill check comes after a pause of 70% of lightningShowTime.
        if (GetSuperPowerIsActive)
        {
            impactCounter += impacts;
            StartCoroutine(StartLightning());
        }
    }

    void  CreateLightning(float posX)
    {
        Vector3 pos = Vector3.zero;
        pos.x = posX;
        // This is the int overload of Random.Range, so the tilt is a whole number of degrees from
        // -15 to 14.
        GameObject lightningGo = Instantiate(fxSuperPowerObject, pos, Quaternion.Euler(new Vector3(0,0,UnityEngine.Random.Range(-15,15)))) as GameObject;

		SpriteRenderer lightningSprite = lightningGo.GetComponent<SpriteRenderer>();
		
		Vector3 scale = lightningSprite.transform.localScale;
		float randomScale = UnityEngine.Random.Range(minScale, maxScale);
		scale.x = scale.y = randomScale;
		
		lightningSprite.transform.localScale = scale;

        waterSurface = WaterManager.GetGlobalCurrentWaterY(posX);

        // Raises the bolt by half its rendered height above the water line at its X.
        pos.y = waterSurface + lightningSprite.bounds.size.y * 0.5f;

        lightningGo.transform.position = pos; 

        // The cloud sits 15% of the bolt's rendered height above the bolt's position.
        GameObject thunderGo = Instantiate(thunderCloudObject, new Vector3(posX, lightningGo.transform.position.y + lightningSprite.bounds.size.y * 0.15f, 0), Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
        
		// Bolts at or below bgScale move to the Background layer, with the cloud drawn one order
		// above the bolt.
		if(randomScale <= bgScale)
		{
			lightningSprite.sortingLayerName = "Background";
			lightningSprite.sortingOrder = 20;
			
			thunderGo.GetComponent<Renderer>().sortingLayerName = "Background";
			thunderGo.GetComponent<Renderer>().sortingOrder = 21;
		}
		
		ParticleSystem thunderPS = thunderGo.GetComponentInChildren<ParticleSystem>();
		
        Destroy(lightningGo, lightningShowTime);
		Destroy(thunderGo, thunderPS.duration);

		// Example: a rendered height of 4 and a scale of 1.5 give 4 * 1.5 * 0.75 = 4.5 below a
		// bolt placed 2 above the water. That point is 2.5 under the surface, so an explosion
		// spawns.
		float lightningExplosionY = lightningGo.transform.position.y - lightningSprite.bounds.size.y * randomScale * 0.75f;

		if(lightningExplosionY < WaterManager.GetGlobalCurrentWaterY(lightningGo.transform.position.x))
		{
			CreateThunderExplosion(lightningGo.transform.position.x, lightningExplosionY);
		}
    }

    /// <summary>
    /// Spawns the explosion only when a prefab is set, and destroys it after its particle duration.
    /// </summary>
    protected void CreateThunderExplosion(float posX, float posY)
    {
        if (explosionObject)
        {
            GameObject explosionGo = Instantiate(explosionObject, new Vector3(posX, posY, 0), Quaternion.identity) as GameObject;

            ParticleSystem ps = explosionGo.GetComponent<ParticleSystem>();
            float tLifetime = ps.duration;

            Destroy(explosionGo, tLifetime);
        }

    }
}
