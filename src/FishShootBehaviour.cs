/*
 * Drives a fish that attacks the boat by shooting. Once the boat is within behaviourStartRadius,
 * the fish either swims to a firing spot beside the boat (PREPARE) or makes a short sidestep
 * (INSTANTSHOOT). Arriving there makes ReachedDestinationPosition switch it to SHOOT, and the
 * ShootAtTarget coroutine fires the FishShot instances built in Start one at a time, waiting until
 * each is no longer active before re-aiming. FinishShooting returns the fish to normal when the
 * volley ends, while CancelBehaviour and FinishBehaviour abort it and undo movement, weapon and
 * muzzle changes. The behaviourHasBeenCancelled flag is checked throughout so that a cancelled
 * attack does not continue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/// <summary>
/// Fish attack boat behaviour
/// </summary>

#region Public Class FishShootBehaviour
public class FishShootBehaviour : FishAttackBoatBehaviour
{
    /// <summary>
    /// Attack phases: NONE until the boat is in range, PREPARE or INSTANTSHOOT while swimming to
    /// the firing spot, and SHOOT while the volley runs. FinishShooting and the cancel paths set it
    /// back to NONE.
    /// </summary>
    public enum ShooterState
    {
        NONE = 0,
        PREPARE = 1,
        INSTANTSHOOT = 2,
        SHOOT = 3,
        FINISHED = 4
    }

    #region Variables

    [SerializeField]
    private float damageValue = 1f;
    [SerializeField]
    private float shotSpeed = 1f;
    [SerializeField]
    private float shotDelay = 1f;
    [SerializeField]
    private float shotLifeTime = 3f;
    /// <summary>
    /// Number of shots per volley. Start truncates it to an int to size the shot pools, so 2.7
    /// gives two shots.
    /// </summary>
    [SerializeField]
    private float shotAmount = 1f;
    [SerializeField]
    private GameObject shotObject;
    /// <summary>
    /// Spread used when re-aiming between shots: each step shifts the aim by shotAngles / 20 units
    /// on both x and y. Zero or less re-aims every shot at the boat's current position.
    /// </summary>
    [SerializeField]
    private float shotAngles;
    /// <summary>
    /// Permanent shots get no force from FishShot, damage the boat while touching it, and are
    /// driven by a held animation bool instead of one trigger per shot.
    /// </summary>
    [SerializeField]
    private bool shotIsPermanent;
    [SerializeField]
    private float shotAnimationDelay;

    [SerializeField]
    private float avengeTimeInSeconds = 1.5f;
    /// <summary>
    /// Fraction of avengeTimeInSeconds the swim to the firing spot should take; PrepareShooting
    /// divides the distance by their product to get a speed.
    /// </summary>
    [SerializeField]
    private float avengePrepareRatio = 0.5f;

    private bool isPreparing;
    private bool isAvengeFinished;

    private float elapstTime;
    private float totalTime;
    /// <summary>
    /// Max speed captured when the attack starts and restored when it ends, because aiming and
    /// preparing overwrite it.
    /// </summary>
    private float startMaxSpeed;

    private ShooterState shooterState;

    [SerializeField]
    private string soundGroup = "GroupIngameSFX";
    [SerializeField]
    private string prepareSound = string.Empty;
    /// <summary>
    /// Not serialized, so it only changes through SetShootingValues.
    /// </summary>
    private float prepareSoundPitch = 1f;
    [SerializeField]
    private string attackSound = "SFX_Shark_Attacks";
    [SerializeField]
    private string attackImpactSound = string.Empty;

    private Vector3 targetPos = Vector3.zero;
    /// <summary>
    /// Projectile pools built once in Start; index i of this array and of shotControllers refer to
    /// the same shot.
    /// </summary>
    private GameObject[] shotInstances;
    private FishShot[] shotControllers;
    public Vector3 shotOffset = Vector3.zero;

    public bool usePrepare = true;

    public string weaponChildName = string.Empty;

    public GameObject shotMuzzleFX;
    public Vector3 weaponChildNewRotation;

    private Vector3 weaponChildInitialPosition;
    private GameObject weaponChildObj;
    private Vector3 weaponChildInitialRotation;
    private GameObject muzzleFXObj;

    private bool isShooting;
    private Transform fishBody;

    /// <summary>
    /// Set by CancelBehaviour. It is cleared on enable, or by the next StartBehaviour call, which
    /// then refuses to start. The prepare, shoot and coroutine steps all check it.
    /// </summary>
    private bool behaviourHasBeenCancelled;
    #endregion

    #region Methods

    /// <summary>
    /// True only while the volley is running, not during the approach phase.
    /// </summary>
    public bool GetIsAttacking()
    {
        return isBehaviourActive && shooterState == ShooterState.SHOOT;
    }

    private void Start()
    {
        //Behaviour Parameters
        fishState = FishController.State.AVENGER;
        isPreparing = false;

        isAvengeFinished = false;

        totalTime = 0f;

        //Refs
        if(boatController == null)
        {
            boatController = LevelController.instance.boatController;
        }

        // Pools are sized once here. Changing shotAmount later through SetShootingValues does not
        // resize them, which is why ShootAtTarget is bounded by both values.
        shotInstances = new GameObject[(int)shotAmount];
        shotControllers = new FishShot[(int)shotAmount];

        fishBody = CalriVel.GetChildByName(gameObject, "BodyGO").transform;

        if (shotObject != null)
        {
            for(int i = 0; i < shotInstances.Length; i++)
            {
                shotInstances[i] = Instantiate(shotObject, transform.position, Quaternion.identity) as GameObject;
                // Parented to the body so an idle shot moves with the fish until it is detached.
                shotInstances[i].transform.parent = fishBody;
                shotInstances[i].transform.localPosition = new Vector3(0.5f, 0f, 0f);
                shotControllers[i] = shotInstances[i].GetComponent<FishShot>();

                ParticleSystem[] psList = shotInstances[i].GetComponentsInChildren<ParticleSystem>();

                if(psList != null && psList.Length > 0)
                {
                    for(int j = 0; j < psList.Length; j++)
                    {
                        // Particle start sizes grow with the body's x scale above 2. A scale of 3
                        // doubles them, while any scale of 2 or less leaves them unchanged because
                        // of the Max with 1.
                        psList[j].startSize = psList[j].startSize * Mathf.Max(1f, fishBody.lossyScale.x - 1f);
                    }
                }

                shotInstances[i].SetActive(false);
            }
        }

        if(weaponChildName != string.Empty)
        {
            weaponChildObj = CalriVel.GetChildByName(gameObject, weaponChildName);
        }

        if(weaponChildObj != null)
        {
            // Rest pose cached so the raised rotation and the recoil offset can be undone after
            // shooting or on cancel.
            weaponChildInitialRotation = weaponChildObj.transform.localRotation.eulerAngles;

            weaponChildInitialPosition = weaponChildObj.transform.localPosition;
        }

        if(shotMuzzleFX != null)
        {
            muzzleFXObj = Instantiate(shotMuzzleFX) as GameObject;
            muzzleFXObj.transform.parent = fishBody;
            muzzleFXObj.transform.localScale = Vector3.one;
            // Placed at the same body-space offset that ShootBullet gives the shots.
            muzzleFXObj.transform.localPosition = shotOffset;

            muzzleFXObj.SetActive(false);
        }
    }

    private void OnEnable()
    {
        behaviourHasBeenCancelled = false;
    }

    public override bool StartBehaviour()
    {
        // Refusing consumes the cancel flag: the first attempt after a cancel returns false and
        // clears it, so a later call can start normally.
        if (behaviourHasBeenCancelled || boatController.isSinking || boatController.isSunken)
        {
            behaviourHasBeenCancelled = false;

            return false;
        }

        base.StartBehaviour();

        bool doesBehaviourWork = CheckShootState();

        if (doesBehaviourWork == true)
        {
            // Deceleration stays off for the whole attack. The normal max speed is saved because
            // TargetPlayer and PrepareShooting overwrite it.
            fishMovement.CanDelecerate = false;
            startMaxSpeed = fishMovement.GetMaxSpeed();
        }
        else
        {
            // On failure the phase goes back to NONE so the next attempt begins with the range
            // check.
            ResetValues();
            shooterState = ShooterState.NONE;

            isPreparing = false;
        }

        return doesBehaviourWork;
    }

    public override void ReachedDestinationPosition()
    {
        if (behaviourHasBeenCancelled)
        {
            return;
        }

        if (isBehaviourActive)
        {
            // Arriving at the firing spot is what starts the volley; arrivals in other phases are
            // ignored.
            switch (shooterState)
            {
                case ShooterState.PREPARE:
                case ShooterState.INSTANTSHOOT:
                bool doesBehaviourWork = CheckShootState();

                if (doesBehaviourWork == false)
                {
                    CancelBehaviour();
                }

                break;
            }
        }
        else
        {
            CancelBehaviour();
        }
    }

    protected override void FinishBehaviour()
    {
        fishMovement.CanDelecerate = true;
        fishMovement.ResetUpdateAngle = true;

        isAvengeFinished = false;
        shooterState = ShooterState.NONE;

        if (isShooting == true)
        {
            // Stopped by name, which matches the string StartShooting uses to start it.
            StopCoroutine("ShootAtTarget");
            isShooting = false;
        }

        if (shotInstances != null && shotInstances.Length > 0)
        {
            for (int i = 0; i < shotInstances.Length; i++)
            {
                // Detached so shots no longer move with the fish body.
                shotInstances[i].transform.parent = null;
            }
        }

        base.FinishBehaviour();
    }

    public override void CancelBehaviour()
    {
        // Read before the phase is reset, because the cleanup below depends on whether the volley
        // was running.
        bool wasShooting = shooterState == ShooterState.SHOOT;

        base.CancelBehaviour();

        fishMovement.CanDelecerate = true;
        fishMovement.ResetUpdateAngle = true;

        shooterState = ShooterState.NONE;

        FinishBehaviour();

        // Raised after FinishBehaviour so that later steps, such as a pending arrival or a
        // StartBehaviour call, bail out.
        behaviourHasBeenCancelled = true;

        if (wasShooting == true)
        {
            // Only a running volley had its speed forced to zero, so only then is the saved max
            // speed restored.
            fishMovement.SetMaxSpeed(startMaxSpeed);

            if (weaponChildObj != null)
            {
                weaponChildObj.transform.localRotation = Quaternion.Euler(weaponChildInitialRotation);
                weaponChildObj.transform.localPosition = weaponChildInitialPosition;
            }

            if (muzzleFXObj != null)
            {
                muzzleFXObj.SetActive(false);
            }

            if (shotIsPermanent == true)
            {
                anim.SetBool(animHash.fishShootBool, false);
            }
        }

        if (shotInstances != null && shotInstances.Length > 0)
        {
            for (int i = 0; i < shotInstances.Length; i++)
            {
                shotInstances[i].transform.parent = null;
            }
        }

        if (isShooting == true)
        {
            StopCoroutine("ShootAtTarget");
            isShooting = false;
        }
    }

    /// <summary>
    /// Decides on and starts the next phase. Returns false when cancelled, when the boat is sinking
    /// or sunk, when the behaviour is inactive, or when the boat is out of range.
    /// </summary>
    private bool CheckShootState()
    {
        if (behaviourHasBeenCancelled == true)
        {
            return false;
        }

        bool doesBehaviourWork = false;

        if (boatController.isSinking == false && boatController.isSunken == false && isBehaviourActive == true)
        {
            switch (shooterState)
            {
                case ShooterState.PREPARE:
                case ShooterState.INSTANTSHOOT:
                doesBehaviourWork = true;

                // This branch is reached on arrival at the firing spot and starts the volley.
                StartShooting();

                break;

                default:
                // Squared distances avoid a square root: with radius 5 the fish engages when the
                // 2D squared distance is at most 25.
                if (CalriVel.Get2DDistanceSqr(myTranform.position, boatTransform.position) <= behaviourStartRadius * behaviourStartRadius)
                {
                    fishMovement.ResetUpdateAngle = false;
                    fishMovement.UpdateAngle = true;

                    if (usePrepare == true)
                    {
                        PrepareShooting();
                    }
                    else
                    {
                        InstantShooting();
                    }

                    doesBehaviourWork = true;
                }

                break;
            }
        }

        return doesBehaviourWork;
    }

    private void StartShooting()
    {
        if (isBehaviourActive == true && behaviourHasBeenCancelled == false)
        {
            isPreparing = false;
            shooterState = ShooterState.SHOOT;

            TargetPlayer();

            StartCoroutine("ShootAtTarget");

            if (shotIsPermanent == true)
            {
                anim.SetTrigger(animHash.fishShootTrigger);
                anim.SetBool(animHash.fishShootBool, true);
            }

            if(weaponChildObj != null)
            {
                weaponChildObj.transform.localRotation = Quaternion.Euler(weaponChildNewRotation);
            }
        }
    }

    private void TargetPlayer()
    {
        targetPos = boatTransform.position;
        fishMovement.ResetUpdateAngle = false;
        fishMovement.UpdateAngle = true;

        // Pairs a zero max speed with a destination at the boat's current position, re-aiming the
        // fish at it.
        fishMovement.SetMaxSpeed(0f);

        fishMovement.SetNewDestinationPosition(targetPos, 1f);

        fishMovement.CheckSwimAngle();
    }

    private IEnumerator ShootAtTarget()
    {
        isShooting = true;
        int shotAngleShots = 0;
        bool shotIsStillAlive = false;

        // Target of the first shot, and the centre around which the angled shots are spread.
        targetPos = boatTransform.position;
        Vector3 angledShotTargetStart = targetPos;

        yield return new WaitForSeconds(0.25f);

        // Each longer wait is followed by a cancel check, so a cancelled attack fires no further
        // shots.
        if (behaviourHasBeenCancelled == true)
        {
            yield break;
        }

        // Bounded by both the configured amount and the pool size, since shotAmount may change
        // after the pools were built.
        for (int i = 0; i < shotAmount && i < shotInstances.Length; i++)
        {
            if(shotIsPermanent == false)
            {
                anim.SetTrigger(animHash.fishShootTrigger);
            }

            yield return new WaitForSeconds(shotAnimationDelay);

            if (weaponChildObj != null)
            {
                // The weapon kicks back 0.25 units on local x as recoil and is restored 0.25
                // seconds later.
                weaponChildObj.transform.localPosition = new Vector3(weaponChildInitialPosition.x - 0.25f, weaponChildInitialPosition.y, weaponChildInitialPosition.z);
            }

            // Reattached because FinishBehaviour and CancelBehaviour detach shots. ShootBullet
            // then places it at shotOffset in body space.
            shotInstances[i].transform.SetParent(fishBody);

            shotInstances[i].SetActive(true);
            shotControllers[i].ShootBullet(damageValue * bossDamageMod, targetPos, shotSpeed, shotLifeTime, shotIsPermanent, fishMovement.FishMoveDirection, shotOffset, attackImpactSound, soundGroup);

            //Play shot sound
            if (soundGroup != string.Empty && attackSound != string.Empty)
            {
                // Played at the main camera's position rather than at the fish.
                MasterAudio.PlaySound3DAtVector3(soundGroup, Camera.main.transform.position, 1f, null, 0, attackSound);
            }

            if (muzzleFXObj != null)
            {
                muzzleFXObj.SetActive(true);
            }

            //Wpn returns to initial pos
            if (weaponChildObj != null)
            {
                yield return new WaitForSeconds(0.25f);

                weaponChildObj.transform.localPosition = weaponChildInitialPosition;
            }

            yield return new WaitForSeconds(shotDelay);

            if (behaviourHasBeenCancelled == true)
            {
                yield break;
            }

            //Check if shot is still alive
            if (shotControllers[i].GetShotActive() == true)
            {
                shotIsStillAlive = true;
            }

            while (shotIsStillAlive == true)
            {
                yield return new WaitForSeconds(0.1f);

                if(behaviourHasBeenCancelled == true)
                {
                    yield break;
                }

                if(shotControllers[i].GetShotActive() == false)
                {
                    shotIsStillAlive = false;
                }
            }

            //Update targetPosition
            if (shotAngles > 0f)
            {
                // The step cycles 0, -1, 1, 0 after each shot. With shotAngles 10, shots two,
                // three and four are offset by -0.5, +0.5 and 0 on both axes from the first
                // target.
                if(shotAngleShots == 0)
                {
                    shotAngleShots = -1;
                }
                else if(shotAngleShots == -1)
                {
                    shotAngleShots = 1;
                }
                else if(shotAngleShots == 1)
                {
                    shotAngleShots = 0;
                }

                // Z is forced to 0, and the offset moves the aim diagonally along x and y
                // together.
                targetPos = new Vector3(angledShotTargetStart.x + ((shotAngles / 20f) * shotAngleShots), angledShotTargetStart.y + ((shotAngles / 20f) * shotAngleShots), 0f);
                fishMovement.ResetUpdateAngle = false;
                fishMovement.UpdateAngle = true;

                fishMovement.SetMaxSpeed(0f);

                fishMovement.SetNewDestinationPosition(targetPos, 1f);

                fishMovement.CheckSwimAngle();
            }
            else
            {
                // Without spread, each shot re-aims at the boat's current position.
                TargetPlayer();
            }
        }

        yield return null;
        isShooting = false;

        FinishShooting();
    }

    private void FinishShooting()
    {
        if (isBehaviourActive == true)
        {
            // Ends the attack normally: the fish returns to NORMAL and the movement, weapon,
            // muzzle and animation changes are undone.
            fishController.SetFishState(FishController.State.NORMAL, true);
            fishMovement.CanDelecerate = true;
            fishMovement.SetMaxSpeed(startMaxSpeed);
            fishMovement.ResetUpdateAngle = true;

            isAvengeFinished = true;
            shooterState = ShooterState.NONE;

            if(weaponChildObj != null)
            {
                weaponChildObj.transform.localRotation = Quaternion.Euler(weaponChildInitialRotation);

                weaponChildObj.transform.localPosition = weaponChildInitialPosition;
            }

            if(muzzleFXObj != null)
            {
                muzzleFXObj.SetActive(false);
            }

            if (shotIsPermanent == true)
            {
                anim.SetBool(animHash.fishShootBool, false);
            }

            isPreparing = false;

            gameObject.layer = defaultLayer;

            // Calls the base implementation directly, so the shot instances stay parented. The
            // coroutine needs no stopping because it is the caller.
            base.FinishBehaviour();
        }
    }

    private void PrepareShooting()
    {
        if (isBehaviourActive == true && behaviourHasBeenCancelled == false)
        {
            Vector2 targetPosition = new Vector2(boatController.transform.position.x, boatController.transform.position.y);

            isPreparing = true;
            shooterState = ShooterState.PREPARE;

            // Firing-spot depth is at least 4 units below the water surface and 1 below the fish.
            // For example, surface 0 and fish at -2 give min(-4, -3) = -4.
            float maxPos = fishMovement.GetWaterSurface(true) - 4f;
            float curentPos = myTranform.position.y - 1f;
            targetPosition.y = Mathf.Min(maxPos, curentPos);

            // Offsets the spot from the boat toward the fish's side by 20 to 40 percent of the
            // radius, so radius 10 gives 2 to 4 units.
            if (targetPosition.x < myTranform.position.x)
            {
                targetPosition.x += Random.Range(behaviourStartRadius * 0.2f, behaviourStartRadius * 0.4f);
            }
            else
            {
                targetPosition.x += Random.Range(-behaviourStartRadius * 0.4f, -behaviourStartRadius * 0.2f);
            }

            float distanceBetweenPoints = CalriVel.Get2DDistance(myTranform.position, targetPosition);

            // Speed is chosen so the swim lasts avengeTimeInSeconds times avengePrepareRatio, then
            // clamped to 4..8. With the defaults that is 0.75 s, so 3 units gives 4 and 9 units
            // gives 12, clamped to 8.
            behaviourMaxSpeed = distanceBetweenPoints / (avengeTimeInSeconds * avengePrepareRatio);

            if (behaviourMaxSpeed > 8f)
            {
                behaviourMaxSpeed = 8f;
            }

            if (behaviourMaxSpeed < 4f)
            {
                behaviourMaxSpeed = 4f;
            }

            fishMovement.SetMaxSpeed(behaviourMaxSpeed);

            fishMovement.SetNewDestinationPosition(targetPosition, 1f);

            fishMovement.CheckSwimAngle();

            if(soundGroup != string.Empty && prepareSound != string.Empty)
            {
                // Uses the pitch set through SetShootingValues.
                MasterAudio.PlaySound3DAtVector3(soundGroup, Camera.main.transform.position, 1f, prepareSoundPitch, 0, prepareSound);
            }
        }
    }

    private void InstantShooting()
    {
        if (isBehaviourActive == true && behaviourHasBeenCancelled == false)
        {
            // Like PrepareShooting, but a short hop at the fish's current depth, 0.5 to 1.5 units
            // from the boat toward the fish's side, without changing max speed.
            Vector2 targetPosition = new Vector2(boatController.transform.position.x, boatController.transform.position.y);

            shooterState = ShooterState.INSTANTSHOOT;

            float maxPos = fishMovement.GetWaterSurface(true) - 4f;
            float curentPos = myTranform.position.y;         
            targetPosition.y = curentPos;

            if (targetPosition.x < myTranform.position.x)
            {
                targetPosition.x += Random.Range(0.5f, 1.5f);
            }
            else
            {
                targetPosition.x += Random.Range(-1.5f, -0.5f);
            }
            
            fishMovement.SetNewDestinationPosition(targetPosition, 1f);

            fishMovement.CheckSwimAngle();
        }
    }

    /// <summary>
    /// Configures the behaviour at runtime. Only the first name of each sound array is used, and a
    /// null or empty array keeps the current sound. shotObject and shotAmount feed the pools in
    /// Start, so setting them afterwards does not rebuild the pools.
    /// </summary>
    public void SetShootingValues(float damage, float radius, GameObject bossShot, float amount, float angle, float delay, float lifetime, float speed, bool permanent, Vector3 bossShotOffset, float animDelay, string soundGroupName, string prepareSoundName, float prepareSoundPitchValue, string[] attackSoundNames, string[] impactSoundNames)
    {
        damageValue = damage;
        behaviourStartRadius = radius;
        shotObject = bossShot;
        shotAmount = amount;
        shotAngles = angle;
        shotDelay = delay;
        shotLifeTime = lifetime;
        shotIsPermanent = permanent;
        shotSpeed = speed;
        shotOffset = bossShotOffset;
        shotAnimationDelay = animDelay;

        soundGroup = soundGroupName;
        prepareSound = prepareSoundName;
        prepareSoundPitch = prepareSoundPitchValue;

        if(attackSoundNames != null && attackSoundNames.Length > 0)
        {
            attackSound = attackSoundNames[0];
        }

        if(impactSoundNames != null && impactSoundNames.Length > 0)
        {
            attackImpactSound = impactSoundNames[0];
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Shows the engage radius in the editor when the object is selected.
        Gizmos.DrawWireSphere(transform.position, behaviourStartRadius);
    }

    #endregion
}
#endregion
