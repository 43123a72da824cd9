/*
 * Cluster bomb on the dynamite weapon. After the base explosion, WaitForClusterExplosion hides the
 * sprites and plays a child particle system. Each particle about to die deals cluster damage at
 * its position, with a random below-water sound and an effect. When no particles remain, the
 * coroutine restores the normal damage values and finishes the weapon. It then resets the particle
 * system and shows the sprites again.
 */
using UnityEngine;
using System.Collections;

public class SushiBombWeapon : DynamiteWeapon {

    [SerializeField]
    [Header("PARTICLE CLUSTER")]
    private float clusterDamage;
    [SerializeField]
    private float clusterRadius;
    [SerializeField]
    private GameObject sushiClusterFx;
    [SerializeField]
    private GameObject explosionClusterPrefab;

    ParticleSystem.Particle[] particleArray;
    SpriteRenderer[] spRendererArray;
    private GameObject explosionGo;
    private ParticleSystem psClusterExplosion;

    protected override void Awake() {
        base.Awake();
        // Created once and parented here. The particle buffer is sized to the system's maximum,
        // and the system is stopped and cleared so it does not play on creation.
        explosionGo = Instantiate(explosionClusterPrefab);
        explosionGo.transform.parent = transform;
        psClusterExplosion = explosionGo.GetComponent<ParticleSystem>();

        if (psClusterExplosion != null) {
            particleArray = new ParticleSystem.Particle[psClusterExplosion.maxParticles];
            psClusterExplosion.Stop();
            psClusterExplosion.Clear();
        }

        // Includes inactive renderers, so the hide and show loops cover them too.
        spRendererArray = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
    }

    //EXPLODE
    public override void Explode() {

        base.Explode();

        //Start Coroutine for Particles
        StartCoroutine(WaitForClusterExplosion());
    }

    private IEnumerator WaitForClusterExplosion() {
        for (int i = 0; i < spRendererArray.Length; i++) {
            spRendererArray[i].enabled = false;
        }

        //Save default values
        float defaultDmg = damageValue;
        float defaultRadius = areaDamageRadius;

        psClusterExplosion.transform.position = myTransform.position;
        psClusterExplosion.Play();



        // No particle is checked before half its start lifetime; a 2 second lifetime gives a 1
        // second wait.
        yield return new WaitForSeconds(psClusterExplosion.startLifetime * 0.5f);
        damageValue = clusterDamage;
        areaDamageRadius = clusterRadius;
        int count = 0;

        do {
            count = psClusterExplosion.GetParticles(particleArray);
            for (int i = 0; i < count; i++) {
                // A particle whose remaining lifetime fits in one frame is in its last frame, so
                // its hit lands where it vanishes. At 60 fps, anything with under about 0.017
                // seconds left qualifies.
                if (particleArray[i].lifetime <= Time.deltaTime) {
                    DealDamage(particleArray[i].position);
					if (explosionSoundsBelowWater.Length > 0) {
						DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(explosionSoundGroup, particleArray[i].position, 0.75f, 1.25f, 0f, explosionSoundsBelowWater[Random.Range(0, explosionSoundsBelowWater.Length)]);			
					}

                    if (sushiClusterFx != null) {
                        GameObject explosionObject = Instantiate(sushiClusterFx, myTransform.position, Quaternion.identity) as GameObject;
                        ParticleSystem explosionObjectSystem = explosionObject.GetComponent<ParticleSystem>();
                        float pTime = 0;
                        if (explosionObjectSystem != null) {
                            pTime = explosionObjectSystem.duration + explosionObjectSystem.startLifetime;
                        }
                        explosionObject.transform.position = particleArray[i].position;
                        // Kept for the effect's duration plus start lifetime; without a particle
                        // system pTime stays 0.
                        Destroy(explosionObject, pTime);
                    }
                }
            }

            yield return null;
        } while (count > 0);

        damageValue = defaultDmg;
        areaDamageRadius = defaultRadius;

        WeaponFinished();
        psClusterExplosion.Stop();
        psClusterExplosion.Clear();

        for (int i = 0; i < spRendererArray.Length; i++) {
            spRendererArray[i].enabled = true;
        }

    }
}
