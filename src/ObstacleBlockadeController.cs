/*
 * Destructible blockade with its own health, hurt by obstacle-damaging weapons, super power
 * weapons and contact with the boat or character. Contact also damages the boat through
 * boatController. A hit that leaves health above zero plays the collision sound, updates the
 * damage sprite and spawns the damaged effect. A lethal hit goes to BrakeTogether, which sets
 * isBroken, spawns the destruction effect and destroys the object 0.2 seconds later. The isBroken
 * flag keeps any later trigger or damage from acting again.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class ObstacleBlockadeController : ObstacleControllerBase
{
    [SerializeField]
    private Sprite[] damageSprites;

    /// <summary>
    /// With the defaults of 5 health and 2 collision damage, contacts leave 3, then 1, and the
    /// third contact breaks the blockade.
    /// </summary>
    public float obstacleHealth = 5;
    public float dynamiteDamage = 1;
    public float collisionDamage = 2;
    public float superPowerDamage = 3;
    public float obstacleDamage = 1;

    public string blockadeSoundGroup = "GroupExplosionSFX";
    public string collisionSound = "SFX_Explosion_above_1";
    public string destructionSound = "SFX_Explosion_above_1";

    public GameObject collisionFX;
    public GameObject damagedFX;
    public GameObject destructionFX;

    private bool isBroken;

    private BoatController boatController;
    private CharController charController;

    private float currentHealth;

    private int lastSpriteIndex;

    private SpriteRenderer spriteRenderer;

    void Awake()
    {
        isBroken = false;
        boatController = LevelController.instance.boatController;
        charController = LevelController.instance.charController;
        currentHealth = obstacleHealth;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isBroken)
        {
            return;
        }
        if (other.CompareTag("Weapon"))
        {
            Weapon weapon = other.GetComponent<Weapon>();
            if (weapon != null && weapon.GetCanDamageObstacles)
            {
                // The weapon is told to explode before the blockade takes damage, and only weapons
                // whose GetCanDamageObstacles is true count.
                weapon.Explode();
                ReceiveFullDamage(dynamiteDamage);
            }
        }

        if (other.CompareTag("SuperPowerWeapon"))
        {
            ReceiveFullDamage(superPowerDamage);
        }

        if (!isBroken)
        {
            if (other.transform.CompareTag("Boat") || other.transform.CompareTag("Character"))
            {
                // The boat is damaged on every contact, including the one that breaks the
                // blockade.
                boatController.OnCollideWithObstacle(obstacleDamage, true, true, 200f);
                ReceiveFullDamage(collisionDamage);
                if (collisionFX != null)
                {
                    GameObject collisionFx = Instantiate(collisionFX, transform.position, Quaternion.Euler(Vector3.zero)) as GameObject;
                    // Quaternion.Euler(Vector3.zero) is the identity rotation, and the effect is
                    // kept for its particle duration plus lifetime.
                    float duration = collisionFx.GetComponentInChildren<ParticleSystem>().duration + collisionFx.GetComponentInChildren<ParticleSystem>().startLifetime;
                    Destroy(collisionFx, duration);
                }
            }
        }
    }

    public override void ReceiveFullDamage()
    {
        // Dealing exactly the remaining health always drops it to zero, so the blockade breaks.
        ReceiveFullDamage(currentHealth);
    }

    public void ReceiveFullDamage(float damageValue)
    {
        if (isBroken)
        {
            return;
        }

        // A lethal hit returns right after BrakeTogether, so it plays no collision sound and shows
        // no damage sprite or effect.
        currentHealth -= damageValue;
        if (currentHealth <= 0)
        {
            BrakeTogether();
            return;
        }

        if (blockadeSoundGroup != string.Empty && collisionSound != string.Empty)
        {
            MasterAudio.PlaySound3DAtVector3(blockadeSoundGroup, transform.position, 1.0f,
                          null, 0, collisionSound);
        }

        // Now show correct sprite
        if (damageSprites.Length > 0 && currentHealth > 0)
        {
            // Uses the full sprite count and caps the index at the last sprite. With max 5, 3
            // sprites and 3 health left: (1 - 0.6) * 3 = 1.2, which gives index 1. With 1 health
            // left: 0.8 * 3 = 2.4, which gives index 2.
            int i = Mathf.Min(Mathf.RoundToInt((1 - (currentHealth / obstacleHealth)) * damageSprites.Length), damageSprites.Length - 1);
            if (lastSpriteIndex != i)
            {
                lastSpriteIndex = i;
                spriteRenderer.sprite = damageSprites[i];
            }
        }

        //Damage FX
        if (damagedFX != null)
        {
            GameObject damagedFx = Instantiate(damagedFX, transform.position, Quaternion.Euler(Vector3.zero)) as GameObject;
            float duration = damagedFx.GetComponentInChildren<ParticleSystem>().duration + damagedFx.GetComponentInChildren<ParticleSystem>().startLifetime;
            Destroy(damagedFx, duration);
        }
    }

    private void BrakeTogether()
	{
        if (isBroken)
        {
            return;
        }
        isBroken = true;
	
        if (destructionFX != null)
        {
            GameObject destrFx = Instantiate(destructionFX, transform.position, Quaternion.Euler(Vector3.zero)) as GameObject;
            float duration = destrFx.GetComponentInChildren<ParticleSystem>().duration + destrFx.GetComponentInChildren<ParticleSystem>().startLifetime;

            // The destruction sound plays only inside this branch, so it needs destructionFX to be
            // set.
            if (blockadeSoundGroup != string.Empty && destructionSound != string.Empty)
            {
                // Play destroyed sound
                MasterAudio.PlaySound3DAtVector3(blockadeSoundGroup, transform.position, 1.0f,
                             null, 0, destructionSound);
            }
            Destroy(destrFx, duration);
        }
        // The short delay lets the destruction effect and sound start before the blockade
        // disappears.
        Destroy(gameObject, .2f);
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Vector3 left = Vector3.zero;
        Vector3 right = Vector3.zero;

        Gizmos.DrawWireSphere(left, 0.3f);
        Gizmos.DrawWireSphere(right, 0.3f);
    }
}
