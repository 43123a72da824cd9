/*
 * Runs a two-phase charge at the boat as a small state machine (NONE, PREPARE, ATTACK, FINISHED)
 * that ReachedDestinationPosition moves forward. StartBehaviour calls CheckAvengeState, which,
 * when the boat is within the start radius, runs PrepareAvenge to swim to a launch point beside
 * and below the boat. Reaching that point calls CheckAvengeState again, which runs StartAvenge to
 * dash at the boat's predicted position. Touching the boat in OnTriggerEnter2D deals collision
 * damage, and either that hit or reaching the dash target runs FinishAvenge, which sets an exit
 * point 5 units ahead. Reaching that exit point ends the behaviour, and speeds in both phases come
 * from distance and avengeTimeInSeconds split by avengePrepareRatio.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class FishAvengerBehaviour : FishAttackBoatBehaviour
{
    /// <summary>
    /// PREPARE is the swim to the launch point, ATTACK the dash at the boat, FINISHED the swim out
    /// after the dash.
    /// </summary>
    public enum AvengeState
    {
        NONE,
        PREPARE,
        ATTACK,
        FINISHED
    }

    [SerializeField]
    private bool debugAvengeTime = false;
    private bool isPreparing = false;

    /// <summary>
    /// Guards FinishAvenge so the trigger hit and the reached-destination path cannot both run it
    /// for one dash.
    /// </summary>
    private bool isAvengeFinished = false;
    /// <summary>
    /// Timing fields, used only when debugAvengeTime is on.
    /// </summary>
    private float elapstTime;
    private float totalTime;

    private AvengeState avengeState = AvengeState.NONE;
    private float startMaxSpeed = 0.0f;

    [SerializeField]
    private float damageValue = 1;
    [SerializeField]
    private float avengeTimeInSeconds = 1.5f;
    /// <summary>
    /// Share of avengeTimeInSeconds given to the prepare swim, with the dash getting the rest. With
    /// 1.5 and 0.5, each phase targets 0.75 seconds before the speed clamps.
    /// </summary>
    [SerializeField]
    private float avengePrepareRatio = 0.5f;

    public bool useChargePrepareAnimation = false;
    public bool useChargeSpecialAnimation = false;

    //SOUND------------------------
    [SerializeField]
    private string soundGroup = "GroupIngameSFX";
    [SerializeField]
    private string prepareSound = string.Empty;
    /// <summary>
    /// Not serialized, so only SetAvengerValues changes it from 1.
    /// </summary>
    private float prepareSoundPitch = 1.0f;
    [SerializeField]
    private string attackSound = "SFX_Shark_Attacks";
    [SerializeField]
    private string attackImpactSound = "SFX_Shark_Attack_Impact";

    /// <summary>
    /// Bounds for the push force sent to the boat, which is computed as 100 times the fish's speed.
    /// </summary>
    [SerializeField]
    private float minCollisionForce = 600;
    [SerializeField]
    private float maxCollisionForce = 1300;
    /// <summary>
    /// Base for both speed clamps. The prepare swim runs between this and this*(2+speedModifier),
    /// the dash between twice this and the same upper bound.
    /// </summary>
    [SerializeField]
    private float maxAvenageSpeed = 10.0f;


    /// <summary>
    /// Shortens the dash time when above 1 and widens the upper speed bound of both phases.
    /// </summary>
    private float speedModifier = 1.0f;

    private bool behaviourHasBeenCancelled = false;

    public void SetAvengerValues(float damage, float attackTime, float radius, float speedMod, string soundGroupName, string prepareSoundName, float prepareSoundPitchValue, string[] attackSoundNames, string[] impactSoundNames)
    {
        // The radius argument replaces this value two lines later. Only the first name of each
        // sound array is used, and null or empty arrays keep the current names.
        behaviourStartRadius = 10;
        damageValue = damage;
        avengeTimeInSeconds = attackTime;
        behaviourStartRadius = radius;
        speedModifier = speedMod;

        soundGroup = soundGroupName;
        prepareSound = prepareSoundName;
        prepareSoundPitch = prepareSoundPitchValue;

        if (attackSoundNames != null)
        {
            if(attackSoundNames.Length > 0)
            {
                attackSound = attackSoundNames[0];
            }
        }

        if (impactSoundNames != null)
        {
            if (impactSoundNames.Length > 0)
            {
                attackImpactSound = impactSoundNames[0];
            }
        }
    }

    public bool GetIsAttacking()
    {
        // True only during the dash phase of an active behaviour.
        return isBehaviourActive && avengeState == AvengeState.ATTACK;
    }

    // Use this for initialization
    void Start()
    {
        fishState = FishController.State.AVENGER;  
        isPreparing = false;
        isAvengeFinished = false;
        totalTime = 0;

        // Falls back to the level's boat controller when none is assigned.
        if (boatController == null)
        {
            boatController = LevelController.instance.boatController;
        }
    }

    private void OnEnable()
    {
        behaviourHasBeenCancelled = false;
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        // A hit only counts during the dash, with the boat afloat and the fish neither frozen nor
        // dead.
        if (!behaviourHasBeenCancelled && isBehaviourActive && avengeState == AvengeState.ATTACK &&  
            !boatController.isSinking && !boatController.isSunken && fishState != FishController.State.FROZEN && fishState != FishController.State.DEAD)
        {
            if (other.CompareTag("Boat"))
            {
                // Example: speed 8 gives 800, speed 3 gives 300 raised to 600, speed 20 gives 2000
                // capped at 1300.
                float collisionForce = Mathf.Clamp(100 * fishMovement.GetSpeed(), minCollisionForce, maxCollisionForce);

                if (useChargeSpecialAnimation)
                {
                    anim.SetBool(animHash.fishStateChargeSpecial, false);
                }
                anim.SetTrigger(animHash.fishPushTrigger);

                // Boss fish scale damage by bossDamageMod, other fish by difficultyValue.
                if (fishController.GetIsBossFish())
                {
                    boatController.OnCollideWithObstacle(damageValue * bossDamageMod, true, true, collisionForce);
                }
                else
                {
                    boatController.OnCollideWithObstacle(damageValue * difficultyValue, true, true, collisionForce);
                }
                
                // FinishAvenge runs before the impact sound, which plays at the main camera
                // position rather than at the fish.
                FinishAvenge();

                if (soundGroup != string.Empty && attackImpactSound != string.Empty)
                {
                    MasterAudio.PlaySound3DAtVector3(soundGroup, Camera.main.transform.position, 1.0f, null, 0, attackImpactSound);
                }
            }
        }
    }

    public override bool StartBehaviour()
    {
        // A start while cancelled or while the boat sinks is refused and clears the cancel flag,
        // so a cancelled fish refuses one start.
        if (behaviourHasBeenCancelled || boatController.isSinking || boatController.isSunken)
        {
            behaviourHasBeenCancelled = false;
            return false;
        }

        if (!isBehaviourActive)
        {
            base.StartBehaviour();
            // With avengeState at NONE this only succeeds when the boat is within the start
            // radius. On failure all phase state is reset so the next attempt starts fresh.
            bool checkAvengeState = CheckAvengeState();

            if (checkAvengeState)
            {
                fishMovement.CanDelecerate = false;
                startMaxSpeed = fishMovement.GetMaxSpeed();
            }
            else
            {
                ResetValues();
                avengeState = AvengeState.NONE;
                isPreparing = false;
            }
            return checkAvengeState;
        }
        else
        {
            return false;
        }
    }
    public override void ReachedDestinationPosition()
    {
        // Moves the phase on each time it runs: PREPARE goes to ATTACK through CheckAvengeState,
        // ATTACK to FINISHED through FinishAvenge, and FINISHED ends the behaviour. NONE does
        // nothing, and an inactive behaviour is cancelled.
        if (behaviourHasBeenCancelled)
        {
            return;
        }
        if (isBehaviourActive)
        {
            switch (avengeState)
            {
                case AvengeState.PREPARE:
                    bool checkAvengeState = CheckAvengeState();
                    if (!checkAvengeState)
                    {
                        CancelBehaviour();
                        return;
                    }
                    break;
                case AvengeState.ATTACK:
                    if (useChargeSpecialAnimation)
                    {
                        anim.SetBool(animHash.fishStateChargeSpecial, false);
                    }
                    FinishAvenge();
                    break;
                case AvengeState.FINISHED:
                    FinishBehaviour();
                    break;
            }
        }
        else
        {
            CancelBehaviour();
            return;
        }
    }

    protected override void FinishBehaviour()
    {
        // Turns deceleration and angle resetting back on after the charge and returns the state to
        // NONE before the base class runs.
        fishMovement.CanDelecerate = true;
        fishMovement.ResetUpdateAngle = true;
        isAvengeFinished = false;
        isPreparing = false;
        avengeState = AvengeState.NONE;
        base.FinishBehaviour();
    }

    public override void CancelBehaviour()
    {
        // Same reset as FinishBehaviour. It then sets the flag that makes the start, check,
        // prepare, dash and finish steps return early, and clears the charge animation.
        fishMovement.CanDelecerate = true;
        fishMovement.ResetUpdateAngle = true;
        isAvengeFinished = false;
        isPreparing = false;
        avengeState = AvengeState.NONE;
        base.CancelBehaviour();
        behaviourHasBeenCancelled = true;
        if (useChargeSpecialAnimation)
        {
            anim.SetBool(animHash.fishStateChargeSpecial, false);
        }
    }

    //StartAvenge
    bool CheckAvengeState()
    {
        // From PREPARE it always launches the dash. From any other state it only prepares when the
        // boat is within the start radius (squared: radius 10 means a squared distance of at most
        // 100). It returns true when a phase began.
        if (behaviourHasBeenCancelled)
        {
            return false;
        }

        bool checkAvengeState = false;
        if (!boatController.isSinking && !boatController.isSunken && isBehaviourActive)
        {
            switch (avengeState)
            {
                
                case AvengeState.PREPARE:
                    StartAvenge();
                    checkAvengeState = true;
                    break;
                
                default:

                    if (CalriVel.Get2DDistanceSqr(myTranform.position, boatTransform.position) <= behaviourStartRadius * behaviourStartRadius)
                    {
                        // Angle updates are forced on for the whole charge; FinishBehaviour and
                        // CancelBehaviour set ResetUpdateAngle back.
                        fishMovement.ResetUpdateAngle = false;
                        fishMovement.UpdateAngle = true;
                        PrepareAvenge();
                        checkAvengeState = true;
                    }
                    break;
            }
        }

        return checkAvengeState;
    }

    void StartAvenge()
    {
        if (behaviourHasBeenCancelled)
        {
            return;
        }

        // Aims one second ahead along the boat's horizontal velocity, so a boat at x 10 moving 4
        // per second gives x 14.
        Vector3 destination = boatTransform.position + Vector3.right * boatRigidbody2D.velocity.x;

        isPreparing = false;
        avengeState = AvengeState.ATTACK;

        float distance = CalriVel.Get2DDistance(myTranform.position, destination);
        // The dash is dropped, ending the behaviour, if the predicted point is more than 1.5 times
        // the start radius away.
        if (distance <= behaviourStartRadius * 1.5f)
        {
            destination.y = fishMovement.GetWaterSurface();

            // Example: distance 12, avengeTime 1.5, speedModifier 1, ratio 0.5 gives 12/(1.5*0.5)
            // = 16. With maxAvenageSpeed 10 that is raised to the lower bound 20, and the upper
            // bound would be 10*(2+1) = 30.
            behaviourMaxSpeed = distance / ((avengeTimeInSeconds / speedModifier) * (1 - avengePrepareRatio));
            if (behaviourMaxSpeed > maxAvenageSpeed * (2 + speedModifier))
            {
                behaviourMaxSpeed = maxAvenageSpeed * (2 + speedModifier);
            }
            if (behaviourMaxSpeed < maxAvenageSpeed * 2)
            {
                behaviourMaxSpeed = maxAvenageSpeed * 2;
            }
            // If the boat moves right faster than the dash, the target shifts further right by the
            // difference. For example, boat 25 and fish 20 add 5.
            float relativeVelocity = boatRigidbody2D.velocity.x - behaviourMaxSpeed;
            if (relativeVelocity > 0)
            {
                destination.x += relativeVelocity;
            }

            fishMovement.SetMaxSpeed(behaviourMaxSpeed);
            fishMovement.SetNewDestinationPosition(destination);
            fishMovement.CheckSwimAngle();

            if (debugAvengeTime)
            {
                // Adds the prepare phase's duration to the debug total.
                totalTime += Time.timeSinceLevelLoad - elapstTime;
                elapstTime = Time.timeSinceLevelLoad;
                Debug.Log("StartAvenge " + totalTime);
            }

            if (soundGroup != string.Empty && attackSound != string.Empty)
            {
                MasterAudio.PlaySound3DAtVector3(soundGroup, Camera.main.transform.position, 1.0f, null, 0, attackSound);
            }
            if (useChargeSpecialAnimation)
            {
                anim.SetBool(animHash.fishStateChargeSpecial, true);
            }
        }
        else
        {
            FinishBehaviour();
        }
    }

    void FinishAvenge()
    {
        // Runs once per dash thanks to isAvengeFinished.
        if (behaviourHasBeenCancelled || isAvengeFinished)
        {
            return;
        }

        if (debugAvengeTime)
        {
            totalTime += Time.timeSinceLevelLoad - elapstTime;
            Debug.Log("FinishAvenge since preparation " + (Time.timeSinceLevelLoad - elapstTime));
            Debug.Log("FinishAvenge totalTime " + totalTime);
            Debug.Log("------------------------------------------------------------------------");
        }

        // The exit point is 5 units ahead in the fish's swim direction, at the offset water
        // surface minus 5 plus the fish's x scale.
        Vector3 destination = myTranform.position;
        if (fishMovement.FishMoveDirection == FishMovement.FishDirection.RIGHT)
        {
            destination.x += 5;
        }
        else
        {
            destination.x -= 5;
        }
        destination.y = fishMovement.GetWaterSurfaceWithOffsetY() - 5 + transform.localScale.x;

        // The fish state returns to NORMAL and deceleration is re-enabled for the swim out.
        fishController.SetFishState(FishController.State.NORMAL, true);
        fishMovement.CanDelecerate = true;

        fishMovement.SkipCurrentDestinationPosition(destination);
        isAvengeFinished = true;
        avengeState = AvengeState.FINISHED;
        isPreparing = false;

        //Reset fish layer
        gameObject.layer = defaultLayer;
    }

    void PrepareAvenge()
    {
        if (behaviourHasBeenCancelled)
        {
            return;
        }
        if (!isBehaviourActive)
        {
            return;
        }

        // The launch point is built from the boat's position.
        Vector3 boatPosition = boatController.transform.position;

        isPreparing = true;
        avengeState = AvengeState.PREPARE;

        // The height is the lower of 4 below the water surface and 1 below the fish, so the fish
        // only dives. With the surface at 0, a fish at -2 gets -4 and a fish at -6 gets -7.
        float maxHeight = fishMovement.GetWaterSurface() - 4;
        float myHeight = myTranform.position.y - 1;
        boatPosition.y = Mathf.Min(maxHeight, myHeight);

        // The target sits 30 to 60 percent of the start radius from the boat on the fish's side,
        // so radius 10 gives 3 to 6 units.
        if (boatPosition.x < myTranform.position.x)
        {
            boatPosition.x += UnityEngine.Random.Range(behaviourStartRadius * 0.3f, behaviourStartRadius * 0.6f);
        }
        else
        {
            boatPosition.x += UnityEngine.Random.Range(-behaviourStartRadius * 0.6f, -behaviourStartRadius * 0.3f);
        }

        float distance = CalriVel.Get2DDistance(myTranform.position, boatPosition);
        // Example: distance 6, time 1.5, ratio 0.5 gives 6/0.75 = 8, raised to maxAvenageSpeed 10.
        // Here speedModifier only affects the upper bound.
        behaviourMaxSpeed = distance / (avengeTimeInSeconds * avengePrepareRatio);
        if (behaviourMaxSpeed > maxAvenageSpeed * (2 + speedModifier))
        {
            behaviourMaxSpeed = maxAvenageSpeed * (2 + speedModifier);
        }
        if (behaviourMaxSpeed < maxAvenageSpeed)
        {
            behaviourMaxSpeed = maxAvenageSpeed;
        }

        fishMovement.SetMaxSpeed(behaviourMaxSpeed);
        fishMovement.SetNewDestinationPosition(boatPosition);
        fishMovement.CheckSwimAngle();

        if (debugAvengeTime)
        {
            totalTime = 0;
            elapstTime = Time.timeSinceLevelLoad;
        }

        // The prepare sound plays only together with the prepare animation.
        if (useChargePrepareAnimation)
        {
            anim.SetTrigger(animHash.fishStateChargePrepare);
            if (soundGroup != string.Empty && prepareSound != string.Empty)
            {
                MasterAudio.PlaySound3DAtVector3(soundGroup, Camera.main.transform.position, 1.0f, prepareSoundPitch, 0, prepareSound);
            }
        }
    }

    //Debug!
    private void OnDrawGizmosSelected()
    {
        // Shows the start radius in the editor when the fish is selected.
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, behaviourStartRadius);
    }
}
