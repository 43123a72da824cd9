/*
 * Implements a reusable projectile. The shooter activates it and calls ShootBullet, which resets
 * its state, restarts its particles and, for normal shots, pushes it toward the target with a
 * single force. Update counts its lifetime and OnTriggerEnter2D applies damage and a status effect
 * when it touches the boat or a character. Lifetime expiry and one-off hits end in FinishShot,
 * which deactivates the shot or, with softEndDefaultFX, first lets its particles fade. Permanent
 * and RAY shots get no force; they deal damage scaled by Time.deltaTime while in contact and end
 * only when their lifetime runs out. GetShotActive tells the shooter when the shot is done.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Projectile fired by a shooting fish at the boat
/// </summary>

#region Public Class FishShot
public class FishShot : MonoBehaviour
{
    /// <summary>
    /// Selects the extra effect applied on hit. RAY is also handled like a permanent shot: no
    /// force, and damage over contact time.
    /// </summary>
    public enum ShotType
    {
        DEFAULT = 0,
        RAY = 1,
        WEB = 2,
        SNOW = 3,
        INK = 4,
        MEGAINK = 5,
        FIRE = 6
    }

    #region Variables

    private float damageValue = 1f;

    private BoatController boatController;
    private Rigidbody2D myRigidbody;
    private Collider2D myCollider2D;

    /// <summary>
    /// True from ShootBullet until FinishShot; the shooter polls it to pace the volley.
    /// </summary>
    private bool shotActive;
    private float lifeTimer;
    private float lifeTime = 3f;
    private bool permanentShot;

    public bool useDefaultFX;
    
    public bool useEndFX;

    //Fades out the default particles when the lifetime ends before disabling the shot
    public bool softEndDefaultFX;

    //Skips the end effect when the shot finishes
    public bool explodeOnLifetimeEnd;

    private GameObject defaultFX;
    private ParticleSystem shotEndFXps;
    /// <summary>
    /// Captured in Awake: the default particles, their longest start lifetime and their original
    /// emission rates. The rates are restored on each new shot after a fade has zeroed them.
    /// </summary>
    private ParticleSystem[] shotParticleSystems;
    private float[] shotPaticleEmissionRates;
    private SpriteRenderer sr;

    /// <summary>
    /// Child kept inactive as a template; each end effect is an instantiated copy destroyed after
    /// endFxTime.
    /// </summary>
    private GameObject shotEndFX;
    public GameObject specialPlayerFXObject;

    private string shotSound = string.Empty;
    private string shotSoundGroup = "GroupBossSFX";
    /// <summary>
    /// Handle of the contact sound of continuous shots. It keeps the sound from restarting while it
    /// plays and lets FinishShot stop it.
    /// </summary>
    private PlaySoundResult shotSoundPlaying;

    private float fxTimer;
    private bool waitForFxDefault;
    private float defaultFxTime;

    private float endFxTime;

    /// <summary>
    /// Set on the first enter so that enter damage and the status effect apply once per firing;
    /// ShootBullet resets it.
    /// </summary>
    private bool shotHit;

    public ShotType shotType;

    public bool characterStumble = true;

    #endregion

    #region Methods

    public bool GetShotActive()
    {
        return shotActive;
    }

    private void Awake()
    {
        boatController = LevelController.instance.boatController;
        myRigidbody = GetComponent<Rigidbody2D>();
        myCollider2D = GetComponent<Collider2D>();
        
        if(useDefaultFX)
        {
            defaultFX = CalriVel.GetChildByName(gameObject, "DefaultFX");

            if(defaultFX != null)
            {
                shotParticleSystems = defaultFX.GetComponentsInChildren<ParticleSystem>();
                shotPaticleEmissionRates = new float[shotParticleSystems.Length];

                for (int i = 0; i < shotParticleSystems.Length; i++)
                {
                    // defaultFxTime ends up as the largest start lifetime, so a fade waits until
                    // the oldest particles could have died.
                    if(shotParticleSystems[i].startLifetime > defaultFxTime)
                    {
                        defaultFxTime = shotParticleSystems[i].startLifetime;
                    }
                    
                    shotPaticleEmissionRates[i] = shotParticleSystems[i].emissionRate;
                }
            }
        }

        if (useEndFX)
        {
            shotEndFX = CalriVel.GetChildByName(gameObject, "EndFX");

            if (shotEndFX != null)
            {
                shotEndFXps = shotEndFX.GetComponent<ParticleSystem>();

                if (shotEndFXps == null)
                {
                    shotEndFXps = shotEndFX.GetComponentInChildren<ParticleSystem>();
                }

                endFxTime = shotEndFXps.duration;

                shotEndFX.SetActive(false);
            }
        }

        sr = GetComponent<SpriteRenderer>();

        if(sr == null)
        {
            sr = GetComponentInChildren<SpriteRenderer>();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (boatController.isSinking == false && boatController.isSunken == false && shotHit == false)
        {
            if (other.CompareTag("Boat") || other.CompareTag("Character"))
            {
                // Continuous shots scale damage by Time.deltaTime, so damageValue acts as a rate
                // per second: damage 10 over a 0.02 s step gives 0.2. Later contact on the Boat
                // tag is charged by OnTriggerStay2D.
                if(permanentShot == true || shotType == ShotType.RAY)
                {
                    // Restarts the contact sound only if none is playing.
                    if (shotSoundPlaying == null || shotSoundPlaying.ActingVariation.IsPlaying == false)
                    {
                        if (shotSoundGroup != string.Empty && shotSound != string.Empty)
                        {
                            shotSoundPlaying = MasterAudio.PlaySound3DAtVector3(shotSoundGroup, Camera.main.transform.position, 1f, null, 0, shotSound);
                        }
                        else
                        {
                            shotSoundPlaying = null;
                        }
                    }

                    boatController.OnCollideWithObstacle(damageValue * Time.deltaTime, false, false, 200f);
                }
                else
                {
                    // One-off shots apply full damage with stumble, then end. FinishShot may
                    // deactivate the object, but the rest of this method still runs to spawn the
                    // end effect and apply the status effect.
                    boatController.OnCollideWithObstacle(damageValue, characterStumble, characterStumble, 200f);
                    FinishShot();
                }

                if (useEndFX && shotEndFX != null)
                {
                    GameObject shotEndFXInstance = Instantiate(shotEndFX) as GameObject;
                    shotEndFXInstance.transform.position = transform.position;
                    shotEndFXInstance.SetActive(true);

                    ParticleSystem ps = shotEndFXInstance.GetComponent<ParticleSystem>();
                    
                    if(ps == null)
                    {
                        ps = shotEndFXInstance.GetComponentInChildren<ParticleSystem>();
                    }

                    if(ps != null)
                    {
                        ps.Clear();
                        ps.Play();
                    }

                    Destroy(shotEndFXInstance, endFxTime);
                }

                shotHit = true;

                // Damaging effects scale with the shot's damage: damage 8 passes 2 to
                // DamageOverTime for MEGAINK and 0.8 for FIRE.
                if(shotType == ShotType.WEB)
                {
                    boatController.FreezeBoat(CharBlockedHandler.BlockedType.WEBBED, 8);
                }

                if(shotType == ShotType.SNOW)
                {
                    boatController.FreezeBoat(CharBlockedHandler.BlockedType.FROZEN, 8);
                }

                if(shotType == ShotType.INK)
                {
                    boatController.ChangePlayerColor(Color.black, 5f);
                    boatController.SetBoatSpeedMod(0.5f, 5f);
                }

                if(shotType == ShotType.MEGAINK)
                {
                    boatController.ChangePlayerColor(Color.black, 5f);
                    boatController.SetBoatSpeedMod(0.5f, 5f);
                    boatController.DamageOverTime(damageValue * 0.25f, 5f);

                    if(specialPlayerFXObject != null)
                    {
                        boatController.CreateSpecialPlayerFX(specialPlayerFXObject, 5f, false);
                    }
                }

                if(shotType == ShotType.FIRE)
                {
                    boatController.DamageOverTime(damageValue * 0.1f, 4f);

                    if (specialPlayerFXObject != null)
                    {
                        boatController.CreateSpecialPlayerFX(specialPlayerFXObject, 4f, false);
                    }
                }
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Only continuous shots keep dealing damage while in contact, and only to the Boat tag.
        // Unlike OnTriggerEnter2D, this path does not check shotHit or whether the boat is
        // sinking.
        if(permanentShot == true || shotType == ShotType.RAY)
        {
            if(other.transform.CompareTag("Boat"))
            {
                boatController.OnCollideWithObstacle(damageValue * Time.deltaTime, false, false, 200f);
            }
        }
    }

    private void Update()
    {
        if(shotActive == true)
		{
            // Lifetime counts only while active. FinishShot resets the timer, so each firing gets
            // the full lifeTime.
            lifeTimer += Time.deltaTime;

			if(lifeTimer > lifeTime)
			{
                FinishShot(true);
			}
		}

        // Soft fade: the object stays active after FinishShot until the longest particle lifetime
        // has passed, then hides itself.
        if(waitForFxDefault == true && softEndDefaultFX == true)
        {
            if(fxTimer > 0f)
            {
                fxTimer -= Time.deltaTime;
            }
            else
            {
                waitForFxDefault = false;
                
                gameObject.SetActive(false);
            }
        }
    }

    private void FinishShot(bool lifeTimeFinish = false)
    {
        shotActive = false;
        lifeTimer = 0f;
        myRigidbody.velocity = Vector2.zero;

        // The fade applies only on lifetime expiry; a one-off hit calls this without the flag and
        // takes the else path.
        if (softEndDefaultFX == true && useDefaultFX == true && lifeTimeFinish == true && shotParticleSystems != null)
        {
            fxTimer = defaultFxTime;
            waitForFxDefault = true;

            for (int i = 0; i < shotParticleSystems.Length; i++)
            {
                // Zero emission lets existing particles finish while the sprite and collider
                // vanish immediately.
                shotParticleSystems[i].emissionRate = 0f;
            }

            if(sr != null)
            {
                sr.enabled = false;
            }

            myCollider2D.enabled = false;
        }
        else
        {
            // Unless explodeOnLifetimeEnd is set, a copy of the end effect is spawned at the
            // shot's position before the shot is deactivated.
            if (explodeOnLifetimeEnd == false && useEndFX == true)
            {
                GameObject shotEndFXInstance = Instantiate(shotEndFX) as GameObject;
                shotEndFXInstance.transform.position = transform.position;
                shotEndFXInstance.SetActive(true);

                ParticleSystem ps = shotEndFXInstance.GetComponent<ParticleSystem>();

                if (ps == null)
                {
                    ps = shotEndFXInstance.GetComponentInChildren<ParticleSystem>();
                }

                if (ps != null)
                {
                    ps.Clear();
                    ps.Play();
                }

                Destroy(shotEndFXInstance, endFxTime);
            }

            gameObject.SetActive(false);
        }

        // One-off shots play their impact sound whenever they end, including on lifetime expiry;
        // permanent shots stop their contact sound instead.
        if (permanentShot == false)
        {
            if (shotSoundGroup != string.Empty && shotSound != string.Empty)
            {
                MasterAudio.PlaySound3DAtVector3(shotSoundGroup, Camera.main.transform.position, 1f, null, 0, shotSound);
            }
        }
        else
        {
            if(shotSoundPlaying != null && shotSoundPlaying.ActingVariation.IsPlaying)
            {
                shotSoundPlaying.ActingVariation.Stop(false);
                shotSoundPlaying = null;
            }
        }
    }

    public void ShootBullet(float damage, Vector3 targetPos, float shotSpeed, float shotLifetime, bool permanentShot, FishMovement.FishDirection fishDirection, Vector3 shotOffset, string impactSound, string soundGroup)
    {
        damageValue = damage;
        this.permanentShot = permanentShot;

        shotSound = impactSound;
        shotSoundGroup = soundGroup;

        shotHit = false;

        lifeTime = shotLifetime;
        shotActive = true;

        // Local to the parent, which the shooter sets to the fish body before this call.
        gameObject.transform.localPosition = shotOffset;
        // Re-enabled because a soft fade disables it.
        myCollider2D.enabled = true;

        if (useDefaultFX == true && shotParticleSystems != null && shotParticleSystems.Length > 0)
        {
            for (int i = 0; i < shotParticleSystems.Length; i++)
            {
                // Facing left rotates the direct children of DefaultFX by 180 degrees around z.
                // Deeper children and right-facing shots are reset to no rotation.
                if(fishDirection == FishMovement.FishDirection.LEFT && shotParticleSystems[i].transform.parent == defaultFX.transform)
                {
                    shotParticleSystems[i].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                }
                else
                {
                    shotParticleSystems[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
                }

                shotParticleSystems[i].Clear();

                if(softEndDefaultFX == true)
                {
                    shotParticleSystems[i].emissionRate = shotPaticleEmissionRates[i];
                }

                shotParticleSystems[i].Play();
            }
        }

        if(permanentShot == false && shotType != ShotType.RAY)
        {
            // Force grows with distance: speed 1 and a target 4 units away give a force of 1000
            // toward it, and 8 units give 2000. FinishShot zeroed the previous firing's velocity.
            myRigidbody.AddForce((targetPos - transform.position) * shotSpeed * 250f);
        }

        if (sr != null)
        {
            sr.enabled = true;
        }
    }
    #endregion
}
#endregion
