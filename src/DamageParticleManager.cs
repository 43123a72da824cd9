/*
 * Spawns a particle prefab under the fish, collects its DamageParticleSystem children and hides
 * them. A later hit plays the first one whose damageType matches. Hits are ignored while the
 * FishController on the same object reports DEAD or FROZEN.
 */
using UnityEngine;

public class DamageParticleManager : MonoBehaviour
{
    [SerializeField]
    public DamageType damageType;
    [SerializeField]
    DamageParticleSystem[] damageParticleSystems;
    [SerializeField]
    GameObject particleObject;
    [SerializeField]
    float particleScale = 1f;

    FishController fc;

    //--
    //-- Instantiate DamageParticleSystems, and set default values
    //--
	void Awake () 
    {
        // Only x takes particleScale; y and z stay 1, so just the width is scaled.
        GameObject tempPart = Instantiate(particleObject);
        tempPart.transform.parent = gameObject.transform;
        tempPart.transform.localPosition = Vector3.zero;
        tempPart.transform.localScale = new Vector3(particleScale, 1f, 1f);
        
        // Replaces the serialized array with the spawned copy's children. Only children active at
        // spawn are found; all of them are then hidden below.
        damageParticleSystems = tempPart.GetComponentsInChildren<DamageParticleSystem>();

        // ActivateDamageParticles dereferences fc, so this object needs a FishController.
        fc = GetComponent<FishController>();

        for (int i = 0; i < damageParticleSystems.Length; i++ )
        {
            damageParticleSystems[i].gameObject.SetActive(false);
        }
	}

    //--
    //-- Activate the DamageParticles that matches the sent DamageType
    //--
    public void ActivateDamageParticles(DamageType dmgType, float playTime)
    {
        if (fc.GetFishState() == FishController.State.DEAD || fc.GetFishState() == FishController.State.FROZEN)
            return;
        // damageType is reset to NORMAL only when a match plays; with no match it keeps dmgType.
        damageType = dmgType;
        for (int i = 0; i < damageParticleSystems.Length; i++)
        {
            DamageParticleSystem dmgPS = damageParticleSystems[i];

            if(dmgPS.damageType == damageType)
            {
                dmgPS.gameObject.SetActive(true);
                dmgPS.PlayParticles(playTime);
                damageType = DamageType.NORMAL;
                break;
            }
        }
    }

    //--
    //-- Deactivate the first active DamageParticles
    //--
    public void DeactivateDamageParticles()
    {
        // Stops and hides only the first active system in array order.
        for (int i = 0; i < damageParticleSystems.Length; i++)
        {
            DamageParticleSystem dmgPS = damageParticleSystems[i];

            if (dmgPS.gameObject.activeSelf)
            {
                dmgPS.StopParticles();
                dmgPS.gameObject.SetActive(false);
                break;
            }
        }
    }

    public void UpdateParticleSizes(float newSize)
    {
        for (int i = 0; i < damageParticleSystems.Length; i++)
        {
            // Multiplies each current start size, so the effect compounds: two calls with 2 make
            // sizes four times larger.
            damageParticleSystems[i].GetParticleSystem().startSize *= newSize;
        }
    }
}
