/*
 * Base for throwable weapons that sit on a character, are thrown, count down and then damage fish
 * and destructible objects within a radius. OnCreateWeapon places a weapon while it is kinematic.
 * StartWeapon turns on colliders and physics and starts a coroutine that waits until countTimer is
 * set and then calls Explode unless it already ran. DealDamage and ScareFish share one collider
 * buffer that is cleared after each use. WeaponFinished restores the physics values captured in
 * Awake and returns the object to the pool or to its parent weapon.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public abstract class Weapon : BaseWeapon
{
    /// <summary>
    /// Fraction of the countdown used for SHORT throws: 3 s becomes 2.25 s.
    /// </summary>
    private const float DETONATION_MODIFIER = 0.75f;

    [SerializeField]
    protected WeaponID weaponID;
    [SerializeField]
    protected WeaponType weaponType;
    [SerializeField]
    protected bool damageIgnoreDistance;
    [SerializeField]
    protected bool canCauseHeartAttack;
    [SerializeField]
    protected float heartAttackChance = 0.5f;
    /// <summary>
    /// When set, Start puts the object on the Weapons layer, and touching a live fish while armed
    /// explodes it.
    /// </summary>
    [SerializeField]
    private bool detonateOnContact;

    /// <summary>
    /// Zero or less skips the wait, so the weapon explodes as soon as its timer is armed.
    /// </summary>
    [SerializeField]
    protected float detonationCountDown = 3.0f;

  

    //child
    [Tooltip("Is child of another weapon (see also WEAPON_Toaster (prefab))")]
    [SerializeField]
    protected bool isChildWeapon;
    public Vector3 attachmentPointOffset = Vector3.zero;

    //states
    protected bool explosionTriggered;

    //sound
    public string explosionSoundGroup = "GroupExplosionSFX";
    public string[] explosionSoundsBelowWater;
    public string explosionSoundAboveWater;
    

    //states
    private bool countTimer; //if true, then count down from detonationCountDown
    private bool canCollide;

    //var
    protected WaterSplashObject waterSplashObject; //has splash object (liquid game object)
    protected bool instantFear;

    //colliders
    private Collider2D[] colliders;

    //weapon sizes
    private Rect weaponVisibleSize;

    //internal components
    protected Transform myTransform;

    /// <summary>
    /// Physics and transform values captured in Awake; Reset and OnCreateWeapon restore them when a
    /// pooled weapon is reused.
    /// </summary>
    private float defaultGravityScale;
    private float defaultDrag;
    private float defaultMass;
    private float defaultAngularDrag;
    private bool defaultIsKinematic;
    private bool defaultFixedAngle;
    private Vector3 defaultLocalScale;
    private Quaternion defaultLocalRotation;

    private PlayerInputController.ThrowType currentWeaponThrowtype;
    protected Rigidbody2D myRigidbody;
    /// <summary>
    /// Only consulted when detonateOnContact is off; false keeps the prefab's layer.
    /// </summary>
    protected bool canChangeLayer = true;

    //damage
    protected Collider2D[] targetCollider;

    //parent
    private Weapon parentWeapon;

    protected Weapon()
    {

    }

    public Vector3 GetDefaultLocalScale()
    {
        return this.defaultLocalScale;
    }

    //INTERFACE
    public float GetDetonationCountDown()
    {
        return detonationCountDown;
    }
    public Rigidbody2D GetMyRigidbody2D()
    {
        return myRigidbody;
    }

    public Transform GetMyTransform()
    {
        return myTransform;
    }

    protected override void Awake()
    {
        myRigidbody = GetComponent<Rigidbody2D>();
        myTransform = transform;
        waterSplashObject    = GetComponent<WaterSplashObject>();

        //colliders
        colliders = GetComponentsInChildren<Collider2D>();
        // Colliders stay off while the weapon is held; StartWeapon turns them on and
        // WeaponFinished turns them off again.
        for(int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }

        base.Awake();

        

        // Read after base.Awake, so these are the rigidbody values as they stand then, and they
        // become the reset targets.
        defaultGravityScale = myRigidbody.gravityScale;
        defaultDrag         = myRigidbody.drag;
        defaultMass         = myRigidbody.mass;
        defaultAngularDrag  = myRigidbody.angularDrag;
        defaultIsKinematic  = myRigidbody.isKinematic;
        defaultFixedAngle  = myRigidbody.fixedAngle;

            
        defaultLocalScale = myTransform.localScale;
        defaultLocalRotation = myTransform.localRotation;

      

        if(isChildWeapon)
        {
            //save the parent gameobject's weapon script, to see if the parent gameobject has called the Reset() function. This is necessary to send a command back to parent gameobject to reset.
            if(myTransform.parent != null)
            {
                // Searches the parent and its ancestors; WeaponFinished hands this child back to
                // the weapon found here instead of to the pool.
                parentWeapon = myTransform.parent.GetComponentInParent<Weapon>();
            }
            else
            {
                Debug.LogError("no parent attached", gameObject);
            }
            
            if(parentWeapon == this)
            {
                Debug.LogError("Parent weapon == this weapon "+name);
            }
        }

        // Fixed hit buffer: an overlap query fills at most 50 colliders and drops any beyond that.
        targetCollider = new Collider2D[50];
    }

    protected virtual void Start()
    {
        //splash stuff
        if( waterSplashObject != null )
        {
            waterSplashObject.enabled = false;
        }

        // No interpolation while carried; StartWeapon switches it on for the flight.
        myRigidbody.interpolation = RigidbodyInterpolation2D.None;

        if(detonateOnContact)
        {
            gameObject.layer = LayerMask.NameToLayer("Weapons");
        }
        else
        {
            if (canChangeLayer)
            {
                gameObject.layer = LayerMask.NameToLayer("SpecialWeapons");
            }
        }
    }

    //INTERFACES
    public virtual void Explode()
    {
        // Set first so the countdown coroutine skips its own call to Explode.
        explosionTriggered = true;

        //SOUND
        string vari = string.Empty;
        // Without below-water sounds nothing is played, even if an above-water sound is set.
        if( explosionSoundsBelowWater != null && explosionSoundsBelowWater.Length > 0 )
        {
            if( explosionSoundsBelowWater.Length > 1 )
            {
                // Integer Random.Range excludes the upper bound, so any index from 0 to Length-1
                // can be picked.
                vari = explosionSoundsBelowWater[Random.Range( 0, explosionSoundsBelowWater.Length )];
            }
            else
            {
                vari = explosionSoundsBelowWater[0];
            }
            if( explosionSoundAboveWater != null )
            {
                // The weapon counts as above water when the surface height at its x is lower than
                // its y; the above-water sound then replaces the variant.
                if(WaterManager.GetGlobalCurrentWaterY(myTransform.position.x) < myTransform.position.y)
                {
                    vari = explosionSoundAboveWater;
                }
            }

            //play sound only if config != default config
            if(explosionSoundGroup != string.Empty && vari != string.Empty)
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(explosionSoundGroup, myTransform.position, 1f, null, 0f, vari);
            }
        }
    }

    /// <summary>
    /// Polls once per frame, so a weapon started with startCountDown false waits until
    /// StartCountTimer(true) is called; after the wait it explodes unless Explode already ran.
    /// </summary>
    private IEnumerator StartDetonationCountDown()
    {   
        //wait for countTimer == true
        while (countTimer == false)
        {
            yield return null;
        }

        // An inactive object or a countdown of zero or less skips the wait and explodes straight
        // away.
        if(gameObject.activeSelf && detonationCountDown > 0.0f)
        {
            float time = detonationCountDown;
            if(currentWeaponThrowtype == PlayerInputController.ThrowType.SHORT)
            {
                time *= DETONATION_MODIFIER;
            }
            yield return new WaitForSeconds(time);
        }

        // Contact may already have exploded it.
        if(!explosionTriggered)
        {
            Explode();
        }

        yield break;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only armed weapons react, so contact while the weapon is held or before its timer starts
        // does nothing; dead fish are ignored.
        if(detonateOnContact && countTimer)
        {
			if (other.gameObject.CompareTag("Fish"))
			{
				FishController fish = other.gameObject.GetComponentInParent<FishController>();
				if (fish != null && fish.GetFishState() != FishController.State.DEAD)
				{
					Explode();
				}
			}
        }
    }

    //resets the weapon to default position&torque. Gets called on spawn.
    public void OnCreateWeapon()
    {
        // Places the weapon at attachmentPointOffset in the space of its new parent, which
        // CreateNewWeapon sets just before this call.
        myTransform.localPosition = attachmentPointOffset;
        myTransform.localRotation = Quaternion.identity;
        myTransform.localScale = defaultLocalScale;

        Renderer rend = GetComponent<Renderer>();



        // Kinematic with fixed angle so it follows the attachment point instead of falling.
        myRigidbody.isKinematic = true;
        myRigidbody.fixedAngle = true;
        if (rend != null)
        {
            rend.sortingLayerName = "Character";
            rend.sortingOrder = 0;
        }
        
    }

    //calls the heavy / super special throw
    public virtual void StartWeapon(PlayerInputController.ThrowType throwType = PlayerInputController.ThrowType.HEAVY, bool startCountDown = true)
    {
        if( waterSplashObject == null )
        {
            waterSplashObject = GetComponent<WaterSplashObject>();
        }

        if( waterSplashObject != null )
        {
            waterSplashObject.enabled = true;
        }

        //colliders
        colliders = GetComponentsInChildren<Collider2D>();
        // Colliders are looked up again, so children added since Awake are included.
        for(int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }

        //reset everything
        Reset();

        //activate 
        myRigidbody.isKinematic = false;
        // This follows Reset, which restores isKinematic and interpolation to the captured
        // defaults and clears countTimer, so turning on physics and arming the timer must come
        // after it.
        myRigidbody.interpolation = RigidbodyInterpolation2D.Interpolate;

        Renderer rend = GetComponent<Renderer>();

        if(rend != null)
        {
            rend.sortingLayerName = "Water";
            // Drawn on the Water layer in flight; OnCreateWeapon moves it back to Character at
            // order 0.
            rend.sortingOrder = 125;
        }

        currentWeaponThrowtype = throwType;

        // The countdown coroutine only starts on an active object; an inactive one gets no
        // automatic explosion from this call.
        if(gameObject.activeSelf)
        {
            StartCountTimer(startCountDown);
            StartCoroutine(StartDetonationCountDown());
        }
    }
    //INTERNAL
    protected virtual void DealDamage(Vector3? pos = null)
    {
        bool canStun = true;
        int cols = 0;

        // Defaults to the weapon's own position; callers can pass another centre.
        if(pos == null)
        {
            pos = myTransform.position;
        }

        //IMPORTANT: set correct layers!

        if ( canDamageFish )
        {
            float damageCheckRadius = 0.0f;
			if (damageEffectTime == 0.0f)
			{
				// With no lasting effect the search reaches twice the damage radius, so fish in
				// the outer ring get fear but no damage: radius 2 searches to 4.
				damageCheckRadius = CurrentAreaDamageRadius * 2.0f;     //larger area to calculate RIGHT fear
			}
			else
			{
				damageCheckRadius = CurrentAreaDamageRadius;
            }

			cols = Physics2D.OverlapCircleNonAlloc(pos.Value, damageCheckRadius, targetCollider, layerMaskFish);

            for (int i = 0; i < cols; ++i)
            {
                if (targetCollider[i].CompareTag("Fish"))
                {
                    Vector3 closestPointInCollider = targetCollider[i].bounds.ClosestPoint(pos.Value);
                    float distPointToCollider = CalriVel.Get2DDistance(pos.Value, closestPointInCollider);

                    FishController fish = targetCollider[i].GetComponentInParent<FishController>();

                    // Distance is measured to the nearest point of the collider's bounds: radius 2
                    // and distance 0.5 give weight 0.75, and a distance of 2 or more gives no
                    // damage.
                    float distWeight = 1.0f - (distPointToCollider / CurrentAreaDamageRadius);

                    if (distWeight > 0.0f)
                    {
                        float dmgValue;
                        if (damageIgnoreDistance)
                        {
                            dmgValue = CurrentDamageValue;
                        }
                        else
                        {
                            // Linear falloff from the full value down to areaDamageMin at the
                            // edge: weight 0.75, damage 100 and minimum 20 give 0.75 × 80 + 20 =
                            // 80.
                            dmgValue = (distWeight * (CurrentDamageValue - areaDamageMin)) + areaDamageMin;
                        }

                        fish.ReceiveDamage(dmgValue, damageEffectTime, weaponID);
                    


                        // NORMAL and HEARTATTACK change nothing further. ELECTROSHOCK and all
                        // other types set the fish's damage type and play particles when a play
                        // time is set, and ELECTROSHOCK also confuses the fish.
                        switch (damageType)
                        {
                            case DamageType.NORMAL:
                                break;
                            case DamageType.HEARTATTACK:
                                break;
                            case DamageType.ELECTROSHOCK:
                                fish.UpdateDamageType(damageType);
                                fish.OnStartConfuced(this.damageParticlePlayTime);

                                if (damageParticlePlayTime > 0.0f)
                                {
                                    ActivateDamageParticles(fish, damageParticlePlayTime);
                                }
                                
                                break;
                            default:
                                fish.UpdateDamageType(damageType);

                                if (damageParticlePlayTime > 0.0f)
                                {
                                    ActivateDamageParticles(fish, damageParticlePlayTime);
                                }

                                break;
                        }

                        // Once any fish dies in this call, destroyed objects no longer count
                        // toward the squirrel achievement.
                        if(fish.GetFishState() == FishController.State.DEAD)
                        {
                            //no stun, if a fish gets killed
                            canStun = false;
                        }

                        if (damageEffectTime == 0.0f && fish.GetFishState() != FishController.State.DEAD)
						{
							if (instantFear == true)
							{
								fish.InstantFear(pos.Value.x);
							}
							else
							{
								// Fear scales with the dealt damage as a share of the base
								// damageValue.
								fish.AddFear(pos.Value.x, (dmgValue / damageValue));
							}
                        }
                    }
                    else
                    {
                        //no damage, but fear!
                        if (damageEffectTime == 0.0f)
                        {
							if (instantFear == true)
							{
								fish.InstantFear(pos.Value.x);
							}
							else
							{
								// Fear fades across the outer ring: radius 2, search 4 and
								// distance 3 give 1 - 1/2 = 0.5, and the value reaches 0 at the
								// search edge.
								float fearWeight = 1.0f - ((distPointToCollider - CurrentAreaDamageRadius) / (damageCheckRadius - CurrentAreaDamageRadius));

								if (fearWeight > 0.0f)
								{
									fish.AddFear(pos.Value.x, fearWeight);
								}
							}
                        }
                    }
                }
            }
        }

        //damage destroyable
        if ( canDamageObjects )
        {
            // Objects are searched only within the damage radius and always use distance falloff,
            // whatever damageIgnoreDistance says.
            cols = Physics2D.OverlapCircleNonAlloc(pos.Value, CurrentAreaDamageRadius, targetCollider, layerMaskDamage);

            for (int i = 0; i < cols; ++i)
            {             
                Vector3 closestPointInCollider = targetCollider[i].bounds.ClosestPoint(pos.Value);
                float distPointToCollider = CalriVel.Get2DDistance(pos.Value, closestPointInCollider);

                float distWeight = 1.0f - (distPointToCollider / CurrentAreaDamageRadius);
                if (distWeight > 0.0f)
                {
                    float dmgValue = (distWeight * (CurrentDamageValue - areaDamageMin)) + areaDamageMin;
                    // Each hit on layerMaskDamage must carry DestroyableByPlayer, since the result
                    // is used without a null check.
                    DestroyableByPlayer dest = targetCollider[i].GetComponent<DestroyableByPlayer>();

                    dest.ReceiveDamage(dmgValue);

                    if (canStun && weaponID == WeaponID.SQUIRREL)
                    {
                        if (!dest.IsAlive())
                        {
                            Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_DIGGING, 1);
                        }
                    }
                }
                
            }
        }

        // One clean after both queries suffices because each query fills the buffer from index 0
        // without gaps.
        CleanTargetCollider();
    }

    protected void ScareFish()
    {
        // Searches twice the damage radius, the same reach as the fear ring in DealDamage.
        int cols = Physics2D.OverlapCircleNonAlloc(myTransform.position, CurrentAreaDamageRadius * 2.0f, targetCollider, layerMaskFish);

        for (int i = 0; i < cols; ++i)
        {
            if (targetCollider[i].CompareTag("Fish"))
            {
                //NEW KILL SYSTEM
                FishController fish = targetCollider[i].GetComponentInParent<FishController>();

                // Dead and frozen fish are skipped; boss fish only show the immune icon.
                if(fish != null && fish.GetFishState() != FishController.State.DEAD && fish.GetFishState() != FishController.State.FROZEN)
                {
                    if(!fish.GetIsBossFish())
                    {
                        if (canCauseHeartAttack)
                        {
                            float rand = Random.value;
                            // Random.value lies in 0..1, so a chance of 0.5 kills about half the
                            // fish after a random 0.25 to 0.5 s delay, and the rest flee. Without
                            // canCauseHeartAttack, normal fish are left alone.
                            if (rand <= heartAttackChance)
                            {
                                fish.InvokeInstantKill(Random.Range(0.25f, 0.5f), weaponID);
                                ActivateDamageParticles(fish, damageParticlePlayTime);
                            }
                            else
                            {
                                fish.InstantFear(myTransform.position.x);
                            }
                        }
                    }
                    else
                    {
                        fish.TriggerImmuneIcon();
                    }
                }
            }
        }

        CleanTargetCollider();
    }

    /// <summary>
    /// Nulls entries from the start and stops at the first empty slot, which relies on hits staying
    /// packed at the front of the buffer.
    /// </summary>
    private void CleanTargetCollider()
    {
        //clean GC
        for (int i = 0; i < targetCollider.Length; i++)
        {
            if (targetCollider[i] != null)
            {
                targetCollider[i] = null;
            }
            else
            {
                break;
            }
        }
    }


    /// <summary>
    /// Works on the collider list from the last StartWeapon call, or from Awake if the weapon was
    /// never started.
    /// </summary>
    public virtual void WeaponFinished()
    {
        //colliders
        for(int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }

        if(waterSplashObject != null)
        {
            waterSplashObject.enabled = false;
        }
        Reset();

        // Velocity is cleared after Reset so a reused weapon starts at rest.
        myRigidbody.velocity = Vector2.zero;

        if( waterSplashObject )
        {
            waterSplashObject.enabled = false;
        }

        // Pooled weapons go back to LevelPoolManager; child weapons instead ask the parent found
        // in Awake to reset them, so that parent must be set.
        if(!isChildWeapon)
        {
            Singleton<LevelPoolManager>.SharedInstance().ReleaseUsedWeaponPoolObject(gameObject);
        }
        else
        {
            parentWeapon.ResetChildWeapon(myTransform);
        }
    }

    public void ActivateDamageParticles(FishController fishController, float playTime)
    {
        // Does nothing when the fish has no particle manager.
        DamageParticleManager damageParticleManager = fishController.GetDamageParticleManager();
        if(damageParticleManager != null)
        {
            damageParticleManager.ActivateDamageParticles(damageType, playTime);
        }
    }

    public void PlaySound( string group, Vector3 at, float vol, float pitch, float delay, string sound )
    {
        // An empty group or sound name means nothing is played.
        if( group != string.Empty && sound != string.Empty )
        {
            MasterAudio.PlaySound3DAtVector3( group, at, vol, pitch, delay, sound );
        }
    }

    /// <summary>
    /// Empty here; subclasses that own child weapons restore them, as ToasterWeapon does with its
    /// toast.
    /// </summary>
    public virtual void ResetChildWeapon(Transform child)
    {
    }

    //Helpers
    public WeaponID GetWeaponID()
    {
        return weaponID;
    }

    public WeaponType GetWeaponType()
    {
        return weaponType;
    }


    public bool GetCountTimer()
    {
        return countTimer;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(weaponVisibleSize.center, weaponVisibleSize.size);
    }

    protected void StartCountTimer(bool t)
    {
        countTimer = t;
    }

    /// <summary>
    /// Clears countTimer and explosionTriggered so a reused weapon can count down and explode
    /// again.
    /// </summary>
    public void Reset()
    {
        myRigidbody.drag            = defaultDrag;
        myRigidbody.angularDrag     = defaultAngularDrag;
        myRigidbody.gravityScale    = defaultGravityScale;
        myRigidbody.mass            = defaultMass;
        myRigidbody.fixedAngle      = defaultFixedAngle;
        myRigidbody.isKinematic     = defaultIsKinematic;
        myRigidbody.interpolation   = RigidbodyInterpolation2D.None;

        countTimer = false;
        explosionTriggered = false;

        if( waterSplashObject == null)
        {
            waterSplashObject = GetComponent<WaterSplashObject>();
        }

        if( waterSplashObject )
        {
            waterSplashObject.Reset();
        }
    }

    /// <summary>
    /// Clears and drops the shared hit buffer when the object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        CleanTargetCollider();
        targetCollider = null;
    }


}
