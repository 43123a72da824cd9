/*
 * Drives a fish that raises armor, chases the boat and, once it touches the boat, grabs it and
 * drains its health. The grab ends when the armor breaks, the boat sinks or freezes, or the
 * behaviour is cancelled. StartBehaviour checks distance and boat state, then StartAttack speeds
 * the fish toward the boat, raises armor, and starts the swim-sound loop and the CheckBehaviour
 * watchdog. OnTriggerEnter2D pins fish and boat together once and swaps the swim-sound loop for
 * the damage-sound loop, while OnTriggerStay2D deals damage on every physics tick of contact.
 * FinishBehaviour undoes the movement, boat, animation and sound changes, and CancelBehaviour
 * reaches it after setting the cancel flag that the other steps check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

/// <summary>
/// 
/// Fish armor and grab behaviour. Extends the FishAttackBoatBehaviour
/// 
/// </summary>
public class FishArmorAndGrabBehaviour : FishAttackBoatBehaviour
{
    //General

    //Some usefull variables
    private bool grabActive = false;
    /// <summary>
    /// Loop flag for PlayMovementSounds: the coroutine only exits when this turns false, so it is
    /// cleared wherever that coroutine is stopped or replaced.
    /// </summary>
    private bool playingAttackSounds = false;
    /// <summary>
    /// Same role for PlayDamageSounds, which starts when the boat is grabbed.
    /// </summary>
    private bool playingDamageSounds = false;

    //Damage
    [SerializeField]
    private float damagePerSecond = 2;

    //Time values
    [SerializeField]
    private float searchTargetTime = 6;

    [SerializeField]
    private float attackTime = 3;


    //Sound

    [SerializeField]
    private string soundGroup = "GroupIngameSFX";
    /// <summary>
    /// Only the first entry of the attack-sound array passed to SetGrabValues lands here, and
    /// PlayMovementSounds repeats it with a random pitch between 0.8 and 1.2.
    /// </summary>
    [SerializeField]
    private string attackSound;
    /// <summary>
    /// One entry is picked at random on every damage-sound cycle.
    /// </summary>
    [SerializeField] 
    private string[] damageSounds;


    /// <summary>
    /// When set, it is attached to the boat on grab and removed again in FinishBehaviour.
    /// </summary>
    [SerializeField]
    private GameObject grabbedFXObj = null;
    [SerializeField]
    private Color grabbedPlayerColor;

    /// <summary>
    /// The prepare sound plays once in StartAttack, and only when both this group and the sound
    /// name are non-empty.
    /// </summary>
    [SerializeField]
    private string prepareSoundGrp = "GroupIngameSFX";
    [SerializeField]
    private string prepareSound = string.Empty;
    [SerializeField]
    private float prepareSoundPitch = 1.0f;

    /// <summary>
    /// Fixed gap between swim sounds, used only when animBasedSoundDelay is false; damageSoundDelay
    /// does the same for damage sounds.
    /// </summary>
    [SerializeField]
    private float attackSoundDelay = 1; //Amount of seconds
    [SerializeField]
    private float damageSoundDelay = 1; //Amount of seconds

    /// <summary>
    /// When true, both sound loops time their gaps from the current animator clip instead of the
    /// fixed delays.
    /// </summary>
    [SerializeField]
    private bool animBasedSoundDelay = false;

    /// <summary>
    /// Armor amount passed to TriggerArmor when the attack starts and the fish has no active armor.
    /// </summary>
    private float armorMaxValue = 25;
    /// <summary>
    /// Read from the movement component in StartAttack; the grab multiplies it by 100 and
    /// FinishBehaviour writes this value back.
    /// </summary>
    private float defaultDeaccelerationValue = 0;

    /// <summary>
    /// Set by CancelBehaviour. It blocks starting, grabbing and damage, and is cleared by OnEnable
    /// or by the next refused StartBehaviour call.
    /// </summary>
    private bool behaviourHasBeenCancelled = false;
    /// <summary>
    /// When false, touching the boat ends the behaviour instead of grabbing it.
    /// </summary>
    public bool freezePlayer = true;
    private bool searchTarget = true;


    //Set the values needed.
    public void SetGrabValues(
        float damage, 
        float armor, 
        GameObject grabbedFx, 
        Color playerColor, 
        string soundGrp, 
        string prepareSoundGrpString,
        string prepareSnd,
        float prepareSoundPitchVal,
        string[] attackingSounds, 
        string[] impactSounds, 
        float attackDelay, 
        float impactDelay, 
        bool animBased)
    {
        // The damage is stored per second and scaled by the physics step on every trigger-stay
        // tick. Example: damage 2 at a 0.02s step deals 0.04 per tick.
        damagePerSecond = damage;
        armorMaxValue = armor;
        soundGroup = soundGrp;

        // Null or empty arrays leave the sound names already stored in place.
        if (attackingSounds != null)
        {
            if (attackingSounds.Length > 0)
            {
                attackSound = attackingSounds[0];
            }
        }

        if (impactSounds != null)
        {
            if (impactSounds.Length > 0)
            {
                damageSounds = new string[impactSounds.Length];
                damageSounds = impactSounds;
            }
        }

        // The start radius is fixed at 20 whatever the arguments, so StartBehaviour needs the boat
        // within 20 units (compared squared, against 400).
        behaviourStartRadius = 20;
        grabbedFXObj = grabbedFx;
        grabbedPlayerColor = playerColor;

        prepareSoundGrp = prepareSoundGrpString;
        prepareSound = prepareSnd;
        prepareSoundPitch = prepareSoundPitchVal;

        attackSoundDelay = attackDelay;
        damageSoundDelay = impactDelay;
        animBasedSoundDelay = animBased;
    }

    //Start the behaviour!
    public override bool StartBehaviour()
    {
        //If the player is close by
        if (!behaviourHasBeenCancelled && !isBehaviourActive && CalriVel.Get2DDistanceSqr(boatTransform.position, myTranform.position) < behaviourStartRadius * behaviourStartRadius && !boatController.isSinking && !boatController.isSunken)
        {
            //Start Behaviour
            base.StartBehaviour();       

            //start attack
            StartAttack();
            
            return true;
        }
        else
        {
            // A refused start after a cancellation clears the flag, so a cancelled fish turns down
            // exactly one start request and can attack again on the next one.
            if (behaviourHasBeenCancelled)
            {
                behaviourHasBeenCancelled = false;
            }
            return false;
        }
    }

    private void OnEnable()
    {
        // Re-enabling the object clears any leftover cancellation so a reused fish can start
        // again.
        behaviourHasBeenCancelled = false;
    }

    //Start the "attack"
    void StartAttack()
    {
        // If a cancel arrives before this point, movement, armor and sounds are left untouched.
        if (behaviourHasBeenCancelled)
        {
            return;
        }

        //Move towards.
        fishMovement.SetMaxSpeed(behaviourMaxSpeed);

        // Deceleration is switched off so the fish keeps full speed while following the boat;
        // CancelBehaviour and FinishBehaviour turn it back on.
        fishMovement.CanDelecerate = false;
        fishMovement.isDestinationReachable = false;

        //Set a new destination position the boat to ensure we are targeting it.
        fishMovement.SetNewDestinationPositionAndFollow(boatTransform, 0);

        //Turn on Fish Armor
        if (!fishController.GetArmorIsActive())
        {
            // Armor is only raised when none is active, so an existing armor keeps its current
            // value.
            fishController.TriggerArmor(armorMaxValue);
            MasterAudio.PlaySound3DAtVector3("GroupBossSFX", transform.position, 1f, null, 0f, "sfx_boss_shield_active");
        }
        
        //Play the "prepare" sound.
        if (prepareSoundGrp != string.Empty && prepareSound != string.Empty)
        {
            MasterAudio.PlaySound3DAtVector3(prepareSoundGrp, transform.position, 1.0f, prepareSoundPitch, 0, prepareSound);
        }
        //Play the attack sounds
        if (attackSound != string.Empty)
        {     
            if (!playingAttackSounds)
            {
                playingAttackSounds = true;
                // Started by name because StopCoroutine with a string only stops coroutines
                // started with a string, and the grab and FinishBehaviour stop it that way.
                StartCoroutine("PlayMovementSounds");
            }
        }
        //Check behaviour...
        StartCoroutine(CheckBehaviour());
        // Captured before the grab multiplies it by 100, so FinishBehaviour has the normal value
        // to restore.
        defaultDeaccelerationValue = fishMovement.GetDeaccelerationValue();

        // The brawl animation stays on until FinishBehaviour clears the same bool.
        anim.SetBool(animHash.fishStateBrawlBool, true);
    }

    //Check the behaviour to ensure we keep the FishArmor active
    IEnumerator CheckBehaviour()
    {
        // Polls once per frame, with the first check one frame after the start, and finishes the
        // behaviour when the boat sinks, is sunken or frozen, or the armor is destroyed. The loop
        // ends once the behaviour is inactive or cancelled.
        while (isBehaviourActive && !behaviourHasBeenCancelled)
        {
            yield return null;

            //If the boat is sinking or frozen or the player has destroyed out Armor!...
            if (boatController.isSinking || boatController.isSunken || boatController.isFrozen || fishController.GetArmorHasBeenDestroyed())
            {
                FinishBehaviour();
            }
        }
    }

    //Grab Boat
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only contact during an active, uncancelled behaviour counts, and contact with a sinking
        // or sunken boat ends the behaviour instead.
        if (isBehaviourActive && !behaviourHasBeenCancelled)
        {
            if (!boatController.isSinking && !boatController.isSunken)
            {
                //If we are near the boat...
                if (other.CompareTag("Boat"))
                {
                    //Freeze player
                    if (freezePlayer)
                    {
                        //Grab Boat!
                        if (!grabActive)
                        {
                            // grabActive makes the grab setup run once, so later contacts are
                            // ignored until FinishBehaviour resets it.
                            grabActive = true;
                            if (searchTarget)
                            {
                                searchTarget = false;
                            }

                            // Deceleration at 100 times the default, zero max speed and
                            // stopMovement together hold the fish in place at the boat.
                            fishMovement.SetDeaccelerationValue(defaultDeaccelerationValue * 100);                      
                            fishMovement.SetMaxSpeed(0f);
                            fishMovement.stopMovement = true;

                            fishMovement.isDestinationReachable = true;
                            // Swim sounds stop before damage sounds start, so only one sound loop
                            // runs during the grab.
                            playingAttackSounds = false;
                            StopCoroutine("PlayMovementSounds");

                            playingDamageSounds = true;
                            StartCoroutine("PlayDamageSounds");

                            boatController.GrabBoat();

                            if (grabbedFXObj != null)
                            {
                                boatController.CreateSpecialPlayerFX(grabbedFXObj);
                            }
                        }
                    }
                    else
                    {
                        //else just deatroy it
                        FinishBehaviour();
                    }
                }
            }
            else
            {
                FinishBehaviour();
            }
        }
    }

    //Deal damage as the boat was grabbed and is still grabbed
    private void OnTriggerStay2D(Collider2D other)
    {
        // Runs on every stay tick while touching the boat and does not check grabActive. With the
        // modifier, 2 per second at a 0.02s step and bossDamageMod 1.5 gives 0.06 per tick.
        if (isBehaviourActive && !behaviourHasBeenCancelled)
        {
            if (!boatController.isSinking && !boatController.isSunken)
            {
                //If we are near the boat...
                if (other.CompareTag("Boat"))
                {
                    //Boat takes damage.  
                    boatController.TakeDamage(damagePerSecond * Time.fixedDeltaTime * bossDamageMod);
                }
            }
            else
            {
                FinishBehaviour();
            }
        }
    }

    //Play movement sounds (Swim sounds)
    IEnumerator PlayMovementSounds()
    {
        // The state hash is captured once. In anim-based mode each cycle first waits while the
        // animator is still in that state, adding up the waited time in extraTime.
        int firstAnimHash = anim.GetCurrentAnimatorStateInfo(0).shortNameHash;
        float waitingTime = 0;
        float extraTime = 0;
        bool delayReductionStarted = true;

        float soundDelay = 0;

        while (playingAttackSounds)
        {
            if (attackSound != string.Empty)
            {
                float randomPitch = UnityEngine.Random.Range(0.8f, 1.2f);

                if (soundGroup != string.Empty)
                {
                    //PlaySound3DAtVector3
                    MasterAudio.PlaySound3DAtVector3(soundGroup, transform.position, 1.0f, randomPitch, 0, attackSound);
                }
               
                // Fixed mode waits attackSoundDelay seconds between sounds.
                if (!animBasedSoundDelay)
                {
                    soundDelay = attackSoundDelay;
                    yield return new WaitForSeconds(soundDelay);
                    delayReductionStarted = false;
                }
                else
                {
                    while (firstAnimHash == anim.GetCurrentAnimatorStateInfo(0).shortNameHash)
                    {
                        extraTime += Time.deltaTime;
                        yield return null;
                    }
                    // The remaining wait is the clip length scaled by frameRate/60 and divided by
                    // animator speed, minus the time already spent waiting. Example: length 2,
                    // frameRate 30, speed 1 and extraTime 0.5 give 2*30/60/1-0.5 = 0.5 seconds;
                    // negative results are clamped to 0.
                    waitingTime = anim.GetCurrentAnimatorStateInfo(0).length * anim.GetCurrentAnimatorClipInfo(0)[0].clip.frameRate / 60 / anim.speed - extraTime;
                    if (waitingTime < 0)
                    {
                        waitingTime = 0;
                    }
                    extraTime = 0;
                    yield return new WaitForSeconds(waitingTime);
                }
            }
            else
            {
                // Yielding a frame keeps the loop from running forever inside one frame when there
                // is nothing to play.
                yield return null;
            }
        }
    }

    //Play damage sounds
    IEnumerator PlayDamageSounds()
    {
        float waitingTime = 0;

        //if the array has been setup
        while (playingDamageSounds)
        {
            // An empty name picked from the array skips the sound but still waits the delay.
            if (damageSounds.Length > 0)
            {
                string randomSound = damageSounds[UnityEngine.Random.Range(0, damageSounds.Length)];

                if (soundGroup != string.Empty && randomSound != string.Empty)
                {
                    //PlaySound3DAtVector3
                    MasterAudio.PlaySound3DAtVector3(soundGroup, transform.position, 1.0f, null, 0, randomSound);
                }

                if (!animBasedSoundDelay)
                {
                    yield return new WaitForSeconds(damageSoundDelay);
                }
                else
                {
                    // Same clip-based formula as the swim loop without the state-change wait. For
                    // example, length 1, frameRate 60 and speed 2 give 0.5 seconds.
                    waitingTime = anim.GetCurrentAnimatorStateInfo(0).length * anim.GetCurrentAnimatorClipInfo(0)[0].clip.frameRate / 60 / anim.speed;
                    yield return new WaitForSeconds(waitingTime);
                }
            }
            else
            {
                yield return null;
            }
        }
    }

    //cancel the behaviour and destroy
    public override void CancelBehaviour()
    {
        base.CancelBehaviour();
        fishMovement.CanDelecerate = true;
        // The flag is set before FinishBehaviour so the CheckBehaviour loop and the trigger
        // callbacks stop acting, and the next StartBehaviour call is refused once.
        behaviourHasBeenCancelled = true;

        FinishBehaviour();
    }

    protected override void FinishBehaviour()
    {
        base.FinishBehaviour();

        fishMovement.CanDelecerate = true;
        fishMovement.stopMovement = false;
        // The boat is freed whether or not a grab happened.
        boatController.FreeBoat();
        grabActive = false;

        if (grabbedFXObj != null)
        {
            boatController.RemoveSpecialPlayerFX();
        }

        searchTarget = false;
        // Restores the deceleration captured in StartAttack, undoing the x100 grab value.
        fishMovement.SetDeaccelerationValue(defaultDeaccelerationValue);

        anim.SetBool(animHash.fishStateBrawlBool, false);

        // Each sound loop is stopped only if its flag is set, and the flag is cleared so the loop
        // can be started again later.
        if (playingAttackSounds)
        {
            StopCoroutine("PlayMovementSounds");
            playingAttackSounds = false;
        }
        if (playingDamageSounds)
        {
            StopCoroutine("PlayDamageSounds");
            playingDamageSounds = false;
        }
    }
}
