/*
 * Holds the weapon the character is about to throw and launches it. CreateNewWeapon takes a weapon
 * from the level pool and parents it to one of two attachment points; for a HEAVY throw the held
 * weapon is hidden and parked until ResetWeapon brings it back. ReleaseWeapon applies skill
 * modifiers, unparents and starts the weapon, and pushes it by throw type on top of the boat's
 * speed. It then forgets the weapon.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    /// <summary>
    /// Counts down by frame time in Update while above zero, so it can end slightly below zero;
    /// ResetShootCooldown sets it to 0.
    /// </summary>
    public float shootCooldown { get; private set; }

    private GameObject currentWeaponObject;
    /// <summary>
    /// The default weapon parked while a HEAVY weapon is held; null otherwise.
    /// </summary>
    private GameObject tempWeaponObject;

    private Weapon currentWeapon;

    private CharController charController;
    private BoatController boatController;

    private Transform attachmentPointDefault;
    private Transform attachmentPointHeavy;
    private Transform currentAttachmentPoint;
    private Transform myTransform;
    private Rigidbody2D boatRigidbody2D;

    private CharacterConfig charConfig;

    //sounds
    private string[] throwSounds;
    private string soundGroupName;

	// Use this for initialization
	void Awake ()
    {
        myTransform = transform;

        charController = GetComponent<CharController>();
		charConfig = GetComponent<CharacterConfig>();

        // Both points are child objects found by name, so the character must contain Dynamite and
        // SpecialWeapon children.
        attachmentPointDefault = CalriVel.GetChildByName(charController.gameObject, "Dynamite").transform;
        attachmentPointHeavy = CalriVel.GetChildByName(charController.gameObject, "SpecialWeapon").transform;
	}
	
	// Use this for initialization
	void Start ()
    {
        shootCooldown = 0;

        boatController = LevelController.instance.boatController;
        boatRigidbody2D = boatController.GetComponent<Rigidbody2D>();

        //sounds
        throwSounds = new string[3];
        // Builds SFX_Weapon_Throw_1 to SFX_Weapon_Throw_3; ReleaseWeapon picks one of them at
        // random.
        for( int i=0; i<throwSounds.Length; i++ )
            throwSounds[i] = string.Concat( "SFX_Weapon_Throw_", (i+1) );

        soundGroupName = "GroupWeaponSFX";
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(shootCooldown > 0.0f)
        {
            shootCooldown -= Time.deltaTime;
        }
	}


    public void SetWeaponVisible(bool v)
    {
        if (currentWeaponObject)
        {
            currentWeaponObject.SetActive(v);
        }
    }

    //surge
    //Interface superspecial ---> normal dynamite
    public bool ResetWeapon()
    {
        // Acts only after a HEAVY weapon replaced the default: the held weapon is finished and
        // sent back, and the parked one becomes current again. Returns false when nothing is
        // parked.
        if (tempWeaponObject != null)
        {
            if (currentWeapon != null)
            {
                currentWeapon.WeaponFinished();
            }
            
            currentWeaponObject = tempWeaponObject;
            currentWeaponObject.SetActive(true);
            currentWeapon = currentWeaponObject.GetComponent<Weapon>();
            currentAttachmentPoint = attachmentPointDefault;
            tempWeaponObject = null;
            return true;
        }

        return false;
    }

    public void CreateNewDefaultWeapon()
    {
        CreateNewWeapon(charConfig.defaultWeapon);
    }

    public void CreateNewWeapon(WeaponID weaponID)
    {
        bool created = false;

        if(currentWeaponObject == null)
        {
            currentWeaponObject = CreateWeapon(weaponID);
            created = true;
        }
        else
        {
            // With a weapon already held, a new one is fetched only for HEAVY throws; for other
            // throw types the held weapon stays and nothing is reparented.
            if(charController.CurrentThrowType == PlayerInputController.ThrowType.HEAVY)
            {
                //save ref of default weapon
                tempWeaponObject = currentWeaponObject;
                tempWeaponObject.SetActive(false);

                currentWeaponObject = CreateWeapon(weaponID);
                created = true;
            }
        }
        if (currentWeapon == null || created)
        {
            currentWeapon = currentWeaponObject.GetComponent<Weapon>();
        }

        if(created)
        {
            if (charController.CurrentThrowType != PlayerInputController.ThrowType.HEAVY)
            {
                currentAttachmentPoint = attachmentPointDefault;
            }
            else
            {
                currentAttachmentPoint = attachmentPointHeavy;
            }

            // Parent first, because OnCreateWeapon sets the local position to
            // attachmentPointOffset relative to this point.
            currentWeapon.GetMyTransform().parent = currentAttachmentPoint;
            currentWeapon.OnCreateWeapon();
        }
    }

    //creates a weapon of the specific type at start
    private GameObject CreateWeapon(WeaponID weaponID)
    {
        GameObject weapon = Singleton<LevelPoolManager>.SharedInstance().GetWeaponFromPool(weaponID);

        return weapon;
    }

    //before throw, the weapon has to follow the charcontroller
    //after release, the weapon needs its own update() to calc the trajectory
    //attachmentPointOffset at this moment has to use to set the right local pos under the transform of charcontroller
    public void ReleaseWeapon(CharController.LookDirection lookDirection, PlayerInputController.ThrowType throwType)
    {
        // Returns only when both references are null; a release clears both, so a second call
        // without CreateNewWeapon does nothing.
        if(currentWeaponObject == null && currentWeapon == null)
        {
            return;
        }

        // For default dynamite the skill values act as probabilities: a CRITICAL_DAMAGE value of
        // 0.1 gives a 10% chance of damageModifier 2, and DYNAMITE_BINGO likewise doubles
        // radiusModifier.
        if(currentWeapon.GetWeaponID() == WeaponID.DEFAULT_DYNAMITE)
        {
            //critical
            if(Random.value < charConfig.GetCurrentSkillValue(CharSkill.SkillID.CRITICAL_DAMAGE, false))
            {
                currentWeapon.damageModifier = 2.0f;
            }
            else
            {
                currentWeapon.damageModifier = 1.0f;
            }

            //explode
            if(Random.value < charConfig.GetCurrentSkillValue(CharSkill.SkillID.DYNAMITE_BINGO, false))
            {
                currentWeapon.radiusModifier = 2.0f;
            }
            else
            {
                currentWeapon.radiusModifier = 1.0f;
            }
        }
        else
        {
            // Other weapons take the SUPER_SPECIALS skill value directly as the damage multiplier.
            currentWeapon.damageModifier = charConfig.GetCurrentSkillValue(CharSkill.SkillID.SUPER_SPECIALS, false);
        }

        currentWeapon.GetMyTransform().parent = null;
        // StartWeapon turns on physics and colliders, so the weapon flies on its own once
        // detached.
        currentWeapon.StartWeapon(throwType);

        Vector3 defaultLocalScale = currentWeapon.GetDefaultLocalScale();

        //sprite flip if handedness left
        if(lookDirection == CharController.LookDirection.LEFT)
        {
            // The x scale is multiplied by the integer value of lookDirection, the same factor
            // that later multiplies velocityX, and the rotation is inverted.
            currentWeapon.GetMyTransform().localScale = new Vector3(defaultLocalScale.x * (int)lookDirection, defaultLocalScale.y, 1);
            currentWeapon.GetMyTransform().rotation = Quaternion.Inverse(currentWeapon.GetMyTransform().rotation);
        }
        else
        {
            currentWeapon.GetMyTransform().localScale = defaultLocalScale;
        }

        if(!currentWeaponObject.activeSelf)
        {
            currentWeaponObject.SetActive(true); 
        }
   
        //deploy
        float velocityX = 0.0f;
        float velocityY = 0.0f;

        // Forces per throw type: SHORT pushes downward, FAR gives the largest push and HEAVY the
        // smallest; FAR adds (200, 220) before the direction factor.
        switch (throwType)
        {
            case PlayerInputController.ThrowType.SHORT:
                velocityX = 50.0f;
                velocityY = -130.0f;
                break;
            case PlayerInputController.ThrowType.NORMAL:
                velocityX = 100.0f;
                velocityY = 150.0f;
                break;
            case PlayerInputController.ThrowType.FAR:
                velocityX = 200.0f;
                velocityY = 220.0f;
                break;
            case PlayerInputController.ThrowType.HEAVY:
                velocityX = 40.0f;
                velocityY = 40.0f;
                break;
        }

        velocityX *= (int)lookDirection;

        // Velocity is replaced by the boat's horizontal speed, so earlier motion is discarded and
        // the throw starts relative to the moving boat.
        currentWeapon.GetMyRigidbody2D().velocity = new Vector2(boatRigidbody2D.velocity.x * 1.0f, 0.0f);
        currentWeapon.GetMyRigidbody2D().AddForce(new Vector2(velocityX, velocityY));

        if( throwType != PlayerInputController.ThrowType.HEAVY )
        {
            // Spin follows direction and strength: NORMAL gives 10 times the direction factor, and
            // HEAVY weapons do not spin.
            currentWeapon.GetMyRigidbody2D().AddTorque(velocityX * 0.1f);
        }

		//sound
		if( soundGroupName != string.Empty )
		{
			DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(soundGroupName, myTransform.position, 1f, null, 0f, throwSounds[Random.Range(0, 3)]);
		}

		// With both references dropped, the next CreateNewWeapon call fetches a new weapon from
		// the pool.
		currentWeaponObject = null;
        currentWeapon = null;
    }

    public void ResetShootCooldown()
    {
        shootCooldown = 0.0f;
    }
}
