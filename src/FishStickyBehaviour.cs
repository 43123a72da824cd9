/*
 * Drives a fish attack in which it swims beside the boat, jumps at the character's collider and,
 * on contact, clings until shaken loose. StartBehaviour calls CheckAttackState, which in range
 * calls PrepareAttack (PREPARE). Each arrival reported to ReachedDestinationPosition advances the
 * state: PREPARE runs CheckAttackState again, which calls StartAttack (START_ATTACK), and
 * START_ATTACK jumps through OnExitWater (ATTACK_ABOVE_WATER). A Character trigger forwarded by
 * FishBodyCollisionCheck then calls OnStickToCharacter (STICKING); otherwise OnEnterWater sets
 * ATTACK_FINISHED and the next arrival finishes. TryToUnstickFish wears down stickiness until
 * FinishSticking releases the fish, and failures go through CancelBehaviour.
 */
using UnityEngine;
using System.Collections;
using System;

public class FishStickyBehaviour : FishAttackBoatBehaviour {

    public enum StickyState {
        NONE,
        PREPARE,
        START_ATTACK,
        ATTACK_ABOVE_WATER,
        ATTACK_FINISHED,
        STICKING
    }
    private CharController charController;
    private BoxCollider2D charCollider;

    private Transform bodyGo;

    [SerializeField]
    private float attackTimeInSeconds = 1.5f;

    /// <summary>
    /// Share of attackTimeInSeconds given to the prepare leg; the attack leg gets the remainder, so
    /// 0.5 splits 1.5 seconds into 0.75 and 0.75.
    /// </summary>
    [SerializeField]
    private float attackPrepareRatio = 0.5f;

    [SerializeField]
    private bool useBoatSlowdown = false;
    public bool GetUseBoatSlowdown() { return useBoatSlowdown; }

    /// <summary>
    /// Starting value of currentStickiness, which TryToUnstickFish forces must bring to zero or
    /// below.
    /// </summary>
    [SerializeField]
    private float stickiness = 3.0f;
    private float currentStickiness;

    [SerializeField]
    private float prepareOffsetX = 10.0f;

    [SerializeField]
    private float attackOffsetX = 8.0f;

    [SerializeField]
    private float minAttackOffsetX = 4.0f;

    [SerializeField]
    protected Vector2 stickOffset = Vector2.zero;

    /// <summary>
    /// Share of the remaining x gap used as the attack offset when the fish is already closer than
    /// attackOffsetX.
    /// </summary>
    [SerializeField, Range(0.5f, 0.99f)]
    private float minAttackOffsetXPercentage = 0.75f;
    private StickyState stickyState;
    private bool attackFromRight = false;

    [SerializeField]
    private float damagePerSecond = 0.0f;
    private Transform defaultParent;


    private bool allowRotationUpdate = false;

    private float elapstTime;
    private float totalTime;

    [SerializeField]
    private bool debugStickBehaviour = false;

    public override void Awake() {
        base.Awake();
        fishMovement.CanJump = true;
    }

    // Use this for initialization
    void Start () {
        charController = boatController.GetComponentInChildren<CharController>();
        charCollider = charController.GetComponent<BoxCollider2D>();

        // UpdateOutOfWater reads the rotation of this child while the fish is in the air.
        bodyGo = myTranform.Find("BodyGO");

        defaultLayer = this.gameObject.layer;

        fishState = FishController.State.STICK_ATTACK;
        totalTime = 0.0f;
        stickyState = StickyState.NONE;
        defaultParent = myTranform.parent;
    }

    /// <summary>
    /// Triggered by the FishBodyCollisionCheck 
    /// </summary>
    /// <param name="other"></param>
    public void TriggerStickyCollisionEnter(Collider2D other) {
        if (isBehaviourActive) {
            if (!boatController.isSinking && !boatController.isSunken) {
                if (stickyState == StickyState.ATTACK_ABOVE_WATER) {
                    if (other.gameObject.CompareTag("Character")) {
                        OnStickToCharacter();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps the jump phase alive while the fish is still rising, or while the body angle has not
    /// yet moved past lastAngle in the direction chosen from the boat's side. It ends once the fish
    /// falls and the angle has passed, or the state changes, and then stops angle updates unless
    /// another path already cleared allowRotationUpdate.
    /// </summary>
    IEnumerator UpdateOutOfWater() {
        bool rotateClockWise = boatTransform.localPosition.x > myTranform.localPosition.x;
        float lastAngle = bodyGo.eulerAngles.z;

        while (stickyState == StickyState.ATTACK_ABOVE_WATER &&
            (myRigidbody2D.velocity.y >= 0 || 
            (rotateClockWise && bodyGo.eulerAngles.z >= lastAngle) || 
            (!rotateClockWise && bodyGo.eulerAngles.z <= lastAngle))) 
        {
            bool recheckRotation = boatTransform.localPosition.x > myTranform.localPosition.x;
            // When the boat crosses to the fish's other side, lastAngle is resampled;
            // rotateClockWise itself keeps its first value.
            if (recheckRotation != rotateClockWise) {
                //Track the angle of the next angle itertion.
                //Needs to be rechecked twice so the lleft to right transition can work.
                lastAngle = bodyGo.eulerAngles.z;
            }
            yield return null;
        }

        if (allowRotationUpdate) {
            allowRotationUpdate = false;
            fishMovement.UpdateAngle = false;
        }

    }

    public override bool StartBehaviour() {
        // The base call runs, but its return value is replaced by CheckAttackState's result.
        bool result = base.StartBehaviour();
        result = CheckAttackState();
            if (!result) {
                //failed to start.
                ResetValues();
                stickyState = StickyState.NONE;
            }
        return result;
    }

    public override void ReachedDestinationPosition() {
        if (isBehaviourActive) {
            // STICKING and ATTACK_ABOVE_WATER have no case, so arrivals in those states do
            // nothing.
            switch (stickyState) {

                case StickyState.NONE:
                FinishBehaviour();
                break;

                case StickyState.PREPARE:
                bool attackStartCheckFine = CheckAttackState();
                if (!attackStartCheckFine) {
                    CancelBehaviour();
                }
                break;

                case StickyState.START_ATTACK:
                OnExitWater();
                fishMovement.TriggerJumpOutOfWater();
                fishMovement.UnderWaterCheckActive = true;
                break;

                case StickyState.ATTACK_FINISHED:
                FinishBehaviour();
                break;
            }
        }
        else {
            FinishBehaviour();
        }
    }

    protected override void FinishBehaviour() {
        fishMovement.ResetUpdateAngle = true;
        allowRotationUpdate = false;
        stickyState = StickyState.NONE;
        base.FinishBehaviour();
    }

    public override void OnExitWater() {
        stickyState = StickyState.ATTACK_ABOVE_WATER;
        fishMovement.ResetUpdateAngle = false;
        anim.SetBool(animHash.fishJumpFishBool, true);
        // The jump aims at the character collider's centre as it is at this moment.
        fishMovement.SetNewDestinationPosition(charCollider.bounds.center, 0.0f);
        allowRotationUpdate = true;

        StartCoroutine(UpdateOutOfWater());
    }

    public override void OnEnterWater() {
        fishMovement.UpdateAngle = false;
        if (stickyState == StickyState.STICKING) {
            myRigidbody2D.simulated = true;
        }else {
            fishMovement.UpdateAngle = true;
            fishMovement.ResetUpdateAngle = true;
            fishMovement.UpdateWaterSurface();
            fishMovement.UpdateLivingAreaOnCurrentPosition();
        }

        anim.SetBool(animHash.fishJumpFishBool, false);
        allowRotationUpdate = false;

        // After any jump, the fish dives to a point 2.5 units below where it re-entered the water.
        Vector3 nextPos = transform.position;
        nextPos.y -= 2.5f;
        fishMovement.SetNewDestinationPosition(nextPos, 0.5f);

        stickyState = StickyState.ATTACK_FINISHED;

        this.gameObject.layer = defaultLayer;
        fishMovement.UnderWaterCheckActive = false;
    }

    private bool IsInRange() {
        // The boat must sit no higher than 1 unit above the water surface, and squared distances
        // are compared: with radius 5, a distance of 4 gives 16 < 25 and counts as in range.
        return boatTransform.position.y <= fishMovement.GetWaterSurface(false) + 1.0f
            && CalriVel.Get2DDistanceSqr(boatTransform.position, myTranform.position) < behaviourStartRadius * behaviourStartRadius;
    }

    private bool CheckAttackState() {
        if (boatController.isSinking || boatController.isSunken || !isBehaviourActive)
            return false;

        if (!charController.GetHasFreeStickSpot())
            return false;

        // Once prepared, the range check is skipped and the attack starts straight from the boat's
        // current position.
        switch (stickyState) {
            case StickyState.PREPARE:
            StartAttack(boatTransform.position);
            return true;
        }

        if (IsInRange()) {

            fishMovement.ResetUpdateAngle = false;
            fishMovement.UpdateAngle = true;
            PrepareAttack();

            return true;
        }

        return false;
    }

    private void StartAttack(Vector3 nextPos) {

        bool attackFailed = false;
        float currOffsetX = attackOffsetX;

        // With attackOffsetX 8, minAttackOffsetX 4 and 0.75, and the boat at x 0: a fish at -10
        // targets -8; a fish at -6 has diff 6, reduced to 4.5, and targets -4.5; a fish at -3 has
        // diff 3 < 4 and the behaviour is cancelled.
        if (myTranform.position.x <= nextPos.x) {
            //attack from left
            if (myTranform.position.x < nextPos.x - currOffsetX) {
                nextPos.x -= currOffsetX;
            }else {
                float diff = nextPos.x - myTranform.position.x;

                if (diff >= minAttackOffsetX) {
                    diff *= minAttackOffsetXPercentage;
                    nextPos.x -= diff;
                }else {
                    attackFailed = true;
                }

            }
        }else {
            //attack from right
            if (myTranform.position.x > nextPos.x + currOffsetX) {
                nextPos.x += currOffsetX;
            } else {
                float diff = myTranform.position.x - nextPos.x;
                if (diff >= minAttackOffsetX) {
                    diff *= minAttackOffsetXPercentage;
                    nextPos.x += diff;
                }
                else {
                    attackFailed = true;
                }
            }
        }

        if (!attackFailed) {
            // The target is lifted to the water surface so that arrival there leads into the jump.
            nextPos.y = fishMovement.GetWaterSurface(false);

            float dist = CalriVel.Get2DDistance(myTranform.position, nextPos);
            // Speed is set to finish the attack leg in its share of the time: a distance of 6 over
            // 1.5 × 0.5 = 0.75 seconds gives 8, and anything above 10 is capped.
            behaviourMaxSpeed = dist / (attackTimeInSeconds * (1 - attackPrepareRatio));
            behaviourMaxSpeed = Mathf.Min(behaviourMaxSpeed, 10.0f);
            fishMovement.SetMaxSpeed(behaviourMaxSpeed);
            fishMovement.SetNewDestinationPosition(nextPos, 1.0f);
            fishMovement.CheckSwimAngle();

            stickyState = StickyState.START_ATTACK;

            if (debugStickBehaviour) {
                float diff = Time.timeSinceLevelLoad - elapstTime;
                totalTime += diff;
                elapstTime = Time.timeSinceLevelLoad;
            }

        }
        else {
            CancelBehaviour();
            return;
        }


    }

    private void OnStickToCharacter() {
        fishMovement.UpdateAngle = false;
        // Sticking needs non-negative health and the character's acceptance; otherwise the fish is
        // released through FinishSticking's non-sticking branch.
        if (fishController.GetCurrentHealth() >= 0.0f &&
            charController.OnFishSticking(this)) {
            stickyState = StickyState.STICKING;
            currentStickiness = stickiness;

            // The fish cannot die while attached.
            fishController.IsMortal = false;

            // Physics is stopped so the fish holds its place on the character.
            myRigidbody2D.velocity = Vector2.zero;
            myRigidbody2D.isKinematic = true;
            myRigidbody2D.simulated = false;

            // The serialized offset is applied in local space, with its x subtracted and its y
            // added.
            Vector3 stickoffset = transform.localPosition;

            stickoffset.x -= stickOffset.x;
			stickoffset.y += stickOffset.y;
            myTranform.localPosition = stickoffset;

            fishMovement.ForceDirection(FishMovement.FishDirection.RIGHT, true);
            fishMovement.AllowMovementAboveWater = true;
            fishMovement.UpdateAngle = false;

            fishController.UpdateHealthbar(true);

            anim.SetBool(animHash.fishJumpFishBool, false);
            anim.SetBool(animHash.fishChewingBool, true);

            fishMovement.UnderWaterCheckActive = false;

            // Damage over time starts only when a positive rate is configured.
            if (damagePerSecond > 0.0f) {
                damagingActive = true;
                StartCoroutine(DealDamageOverTime());
            }
        } else {
            FinishSticking();
        }
        allowRotationUpdate = false;


        gameObject.layer = defaultLayer;
    }

    public void FinishSticking() {
        if (gameObject == null) {
            return;
        }
        gameObject.layer = defaultLayer;
        if (stickyState == StickyState.STICKING) {
            Vector3 tempScale = transform.localScale;
            Quaternion rot = transform.localRotation;

            // Assigning parent keeps the world transform, so the local scale and rotation read
            // earlier are copied back to keep their values under the new parent.
            myTranform.parent = defaultParent;
            myTranform.localScale = tempScale;
            myTranform.localRotation = rot;

            myRigidbody2D.simulated = true;

            fishMovement.UpdateLivingAreaOnCurrentPosition();

            fishMovement.UnderWaterCheckActive = true;

            fishController.UpdateHealthbar(false);
            anim.SetBool(animHash.fishChewingBool, false);

            fishController.IsMortal = true;
        }
        else {
            fishMovement.UpdateWaterSurface();
            fishMovement.UpdateLivingAreaOnCurrentPosition();
        }
        anim.SetBool(animHash.fishJumpFishBool, false);

        fishMovement.UpdateAngle = true;
        fishMovement.ResetUpdateAngle = true;

        //The fish is no longer a child of boat or player character and the kinematic state should be set back to dynamic to allow the fish to swim interact with physics again.
        myRigidbody2D.isKinematic = false;
        // A downward push sends the released fish back toward the water.
        myRigidbody2D.AddForce(Vector2.up * (-10.0f));
        // DealDamageOverTime stops at its next loop check.
        damagingActive = false;
    }

    void PrepareAttack() {
        Vector3 nextPos = boatTransform.position;

        fishController.IsMortal = true;
        stickyState = StickyState.PREPARE;
        // The prepare target lies 2 units below the boat, offset by prepareOffsetX on the fish's
        // side: with the boat at x 0 and the fish at -3, it is -10.
        nextPos.y -= 2.0f;

        float currOffsetX = prepareOffsetX;

        if (myTranform.position.x < nextPos.x) {
            //attack from left
            nextPos.x -= currOffsetX;
        }
        else {
            //attack from right
            nextPos.x += currOffsetX;
        }


        float dist = CalriVel.Get2DDistance(myTranform.position, nextPos);
        // Uses the prepare share of the time: a distance of 6 over 0.75 seconds gives 8, capped at
        // 10.
        behaviourMaxSpeed = dist / (attackTimeInSeconds * attackPrepareRatio);
        behaviourMaxSpeed = Mathf.Min(behaviourMaxSpeed, 10.0f);
        fishMovement.SetMaxSpeed(behaviourMaxSpeed);
        fishMovement.SetNewDestinationPosition(nextPos, 1.0f);
        fishMovement.CheckSwimAngle();

        if (debugStickBehaviour) {
            totalTime = 0.0f;
            elapstTime = Time.timeSinceLevelLoad;
        }
    }

    public bool TryToUnstickFish(float force) {

        // With stickiness 3, three forces of 1 reach 0, release the fish and return true.
        this.currentStickiness -= force;
        if (this.currentStickiness <= 0.0f) {
            FinishSticking();
            return true;
        }
        return false;
    }

	/// <summary>
	/// Shows the start radius and the point given by the stick offset; here both offset parts are
	/// added.
	/// </summary>
	void OnDrawGizmosSelected() {
        // Draw a yellow sphere at the transform's position
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, behaviourStartRadius);
        Gizmos.color = Color.magenta;
        Vector3 gizmoPos = transform.position;
        gizmoPos.x += stickOffset.x;
		gizmoPos.y += stickOffset.y;
        Gizmos.DrawSphere(gizmoPos, 0.025f);
    }

    /// <summary>
    /// Clears animation flags, mortality and state so that a new attack starts from NONE.
    /// </summary>
    public override void CancelBehaviour() {
        anim.SetBool(animHash.fishJumpFishBool, false);
        anim.SetBool(animHash.fishChewingBool, false);
        fishController.IsMortal = true;
        allowRotationUpdate = false;
        stickyState = StickyState.NONE;
        damagingActive = false;

        base.CancelBehaviour();
    }

    public bool IsAttackingAboveWater() {
        return isBehaviourActive && stickyState == StickyState.ATTACK_ABOVE_WATER;
    }

    bool damagingActive = false;
    /// <summary>
    /// Damages the boat once at once and then every second until damagingActive is cleared, so one
    /// more hit can land up to a second after it is cleared.
    /// </summary>
    IEnumerator DealDamageOverTime() {
        while (damagingActive) {
            boatController.TakeDamage(damagePerSecond);
            yield return new WaitForSeconds(1.0f);
        }
        yield return null;
    }
}
