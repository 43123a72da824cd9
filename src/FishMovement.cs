/*
 * Drives one fish's swimming on a Rigidbody2D. In FixedUpdate it either accelerates toward
 * destinationPosition (MoveToDestination) or coasts to rest along its facing (MoveOn). On arrival
 * it starts a randomized wait coroutine that picks a new random point inside a rectangular living
 * area kept below the water surface. Facing is changed by easing the body child's x scale toward
 * plus or minus defaultScale, and tilt eases toward an angle derived from the vector to the
 * destination. The flags reachedDestination, pauseMovementCycle, stopMovement and
 * movementCycleRunning, set by the public flee, follow, attraction, scenario, surfacing, revive
 * and spawn entry points, decide whether that wait-pick-swim cycle continues.
 */
using UnityEngine;
using System.Collections;

public class FishMovement : MonoBehaviour {
	
	public enum FishDirection {RIGHT, LEFT};
	/// <summary>
	/// Logical facing, set to RIGHT in Awake and flipped by ToggleDirection; the visible body scale
	/// catches up over later frames in MoveInDirection.
	/// </summary>
	private FishDirection direction;
	
	#region Getter Setter
	/// <summary>
	/// When true, FixedUpdate runs neither MoveToDestination nor MoveOn; it is set on arrival while
	/// collected and cleared by SkipCurrentDestinationPosition, OnSpawn and, unless dead,
	/// OnSituationFinished.
	/// </summary>
	public bool stopMovement
	{
		get; set;
	}
	public WaterFloatingObject waterFloatingObject
	{
		get; private set;
	}
	public float DefaultScale{
		get{return defaultScale;}
	}
	public bool ReachedDestination{
		get{ return reachedDestination;}
	}
	public FishDirection FishMoveDirection{
		get{ return direction;}
	}
	public bool UpdateAngle{
		set{updateAngle = value;}
	}
	/// <summary>
	/// Setting true aims the tilt back at 0 degrees and enables rotation updates; UpdateRotation
	/// clears updateAngle and this flag once z reaches exactly 0. When both target and current
	/// angle are already 0, only the flag is stored.
	/// </summary>
	public bool ResetUpdateAngle{
		set{
			if(value == true)
			{
				if(targetAngle != 0 || transformBody.localEulerAngles.z != 0) {
					targetAngle = 0;
					updateAngle = true;
					UpdateDeltaAngle(); }
			}
			resetUpdateAngle = value;}
	}

	public bool UnderWaterCheckActive{
		set{underWaterCheckActive = value;}
	}
	public bool AllowMovementAboveWater{
		set{allowMovementAboveWater = value;}
	}
	public bool CanDelecerate{
		set{canDelecerate = value;}
	}
	public bool InScenario{
		get{return inScenario;}
	}
	public bool AlwaysUpdateAngle{
		set{alwaysUpdateAngle = value;}
	}
	public bool IsUnderWater{
		get{return isUnderWater;}
	}
	public bool CanJump{
		set{canJump = value;}
	}
	#endregion
	
	private FishController fishController;
	
	/// <summary>
	/// Awake overwrites this with the body's initial local x scale, and that sign is used for
	/// facing right; facing left uses its negation.
	/// </summary>
	[SerializeField] private float defaultScale = 1;
	
	private float decelerateDist;
	/// <summary>
	/// Target local scale of the body; Update calls MoveInDirection only while the real scale
	/// differs from it.
	/// </summary>
	private Vector3 destinationDirection;
	
	private bool canDelecerate = true;
	
	[SerializeField] private bool inGameMovement = true;
	
	/// <summary>
	/// Start multiplies this and maxSpeed by a random factor between 0.8 and 1.2, so fish of one
	/// prefab swim at slightly different speeds.
	/// </summary>
	[SerializeField] private float maxSpeedFear = 8;
	[SerializeField] private float maxSpeed = 1;
	[SerializeField] private float maxSpeedRiseUp = 1;
	private float minSpeed = 0.5f;

	/// <summary>
	/// Multiplies the random pause in WaitForNextDestination, so 2 doubles every pause.
	/// </summary>
	[SerializeField] private float movementDelay = 1;
	
	/// <summary>
	/// Speed units gained (or, for deceleration, lost) per second in MoveToDestination; SetNewSpeed
	/// scales both.
	/// </summary>
	[SerializeField] private float acceleration = 5;
	[SerializeField] private float deceleration = 3;
	
	/// <summary>
	/// World-space target of MoveToDestination, written by the random picker and by every scripted
	/// move.
	/// </summary>
	private Vector2 destinationPosition = Vector3.zero;
	private Vector2 nextPosition = Vector3.zero;
	
	private Animator anim;
	private AnimationHashIDs animHash;
	
	//living area
	public float livingAreaWidth = 10;
	private float livingAreaHeight = 1;
	/// <summary>
	/// World rectangle that random destinations are drawn from; its center comes from
	/// UpdateLivingArea or UpdateLivingAreaOnCurrentPosition and its size is applied in Start.
	/// </summary>
	private Rect livingArea = new Rect();
	/// <summary>
	/// Smallest horizontal hop wanted for a new random destination; CheckMinMovementX caps it at a
	/// quarter of the width, so width 4 caps it at 1.
	/// </summary>
	private float minMovementX = 2;
	
	//water
	private float waterSurfacePosY;
	/// <summary>
	/// Added to the surface height to get the highest y a destination may use; with surface 0 and
	/// offset -1, targets stay at or below -1.
	/// </summary>
	[SerializeField] private float waterSurfaceOffsetY = -1f;
	
	//particle
	private GroupParticleController finParticleController;
	public ParticleSystem talkBubbles;
	private float talkBubbleDefaultSpeed;
	
	private float maxBubbleEmissionRate = 10.0f;
	/// <summary>
	/// Last percentage sent to the fin particle controller, compared each step so the controller is
	/// only called when the value changes.
	/// </summary>
	private float lastEmissionRate;
	
	private bool updateAngle;
	[SerializeField] private bool alwaysUpdateAngle;
	private bool resetUpdateAngle;
	
	//follow transform
	private bool isFollowTransform;
	private Transform followTransform;
	
	[Range(0.001f, 10f)]
	[SerializeField] private float rotationTimeInSeconds = 0.1f;
	private float targetAngle;
	/// <summary>
	/// Absolute angle left to turn, stored when the target is set; UpdateRotation turns at
	/// deltaAngle / rotationTimeInSeconds degrees per second, so any turn lasts about
	/// rotationTimeInSeconds.
	/// </summary>
	private float deltaAngle;

	private bool underWaterCheckActive;
	private bool allowMovementAboveWater;
	
	/// <summary>
	/// False only while airborne after a jump; it gates swimming, fin particles and which threshold
	/// CheckUnderWater uses.
	/// </summary>
	private bool isUnderWater = true;
	
	//scenario
	private bool inScenario;
	
	//idle
	private float idleY = 1;
	private float idleSin;
	private bool idleReset;
	/// <summary>
	/// Grows or shrinks by deltaTime times idleY while idling; 0 means a new bob direction is
	/// chosen.
	/// </summary>
	private float idleTimer;
	private bool canIdle = true;
	private float defaultLinearDrag;
	/// <summary>
	/// Rest local position of the body; idle bobbing offsets its y and MoveInDirection mirrors its
	/// x.
	/// </summary>
	private Vector3 bodyCenterPosition = Vector3.zero;
			
	/// <summary>
	/// Initial body local x; when nonzero, each turn moves the body to plus or minus this value so
	/// an off-center body mirrors around the root.
	/// </summary>
	private float asymmetricDirectionOffset;
	
	private bool directionChanged;
	private bool canChangeDirection = true;

	[SerializeField] private bool useDefaultJumpAngle = true;
	[Range(0.001f, 89f)][SerializeField] private float jumpAngle = 45.0f;	
	private bool canJump;
	private float defaultRad;
	/// <summary>
	/// Launch angle in radians and its tangent, computed once in Start only when jumping is enabled
	/// there, and read by BallisticVelocity in the default-angle branch.
	/// </summary>
	private float defaultTan;

	private Rigidbody2D myRigidBody2D;
	private Transform myTransform;
	/// <summary>
	/// Set by EndCurrentDestinationMovement and never cleared in this class; it blocks
	/// SkipCurrentDestinationPosition and OnFinishFishBehaviour from setting new destinations.
	/// </summary>
	private bool neverSetNewDestination;

	public bool updateFlippedPosition;

	private Transform healthBarTransform;

	public float flippedOffsetX;
	
	private Collider2D bodyCollider;
	
	private Transform iceBlockTransform;
	
	/// <summary>
	/// Local positions and collider offset cached in Awake for facing right; the flipped set is
	/// applied by ToggleDirection when facing left.
	/// </summary>
	private Vector3 healthBarInitialPosition = Vector3.zero;
	private Vector2 colliderInitialOffset = Vector2.zero;
	private Vector3 iceBlockInitialPosition = Vector3.zero;
	
	private Vector3 healthBarFlippedPosition = Vector3.zero;
	private Vector2 colliderFlippedPosition = Vector3.zero;
	private Vector3 iceblockFlippedPosition = Vector3.zero;

	/// <summary>
	/// Speed value eased toward the real speed before it is written to the animator, so animation
	/// speed changes smoothly.
	/// </summary>
	private float animSpeed;
	
	private float animSpeedChangeMultiplier = 4;

	/// <summary>
	/// Gets the speed.
	/// </summary>
	/// <returns>The speed.</returns>
	public float GetSpeed()
	{
		return speed;
	}
	
	//used to detect if fish have been stuck
	private bool hasRecentlyCollided;
	private bool speedChangeTooFast;
	private float lastSpeedValue;
	private float speedAnimValue;
	private float speedDifference;

	/// <summary>
	/// Caches components and the body child, and records the body's initial scale and position as
	/// the right-facing reference; Start relies on all of these being set.
	/// </summary>
	private void Awake()
	{
		fishController = GetComponent<FishController>();
		
		direction = FishDirection.RIGHT;
		
		anim = GetComponentInChildren<Animator>();
		animHash = FindObjectOfType<AnimationHashIDs>();
		
		waterFloatingObject = GetComponent<WaterFloatingObject>();

		// The root is moved by the rigidbody while this child is what gets scaled, tilted and
		// bobbed.
		transformBody = CalriVel.GetChildByName(gameObject, "BodyGO").transform;
		
		finParticleController = GetComponentInChildren<GroupParticleController>();
		
		// While this component is disabled, FixedUpdate runs the in-water movement branch.
		waterFloatingObject.enabled = false;
		
		isDestinationReachable = true;
		
		// Uses the serialized living area width here; UpdateLivingAreaWidth repeats the check when
		// the width changes.
		CheckMinMovementX();

		myRigidBody2D = GetComponent<Rigidbody2D>();
		myTransform = transform;
		
		//get the center position of the body
		bodyCenterPosition = transformBody.localPosition;
		asymmetricDirectionOffset = transformBody.localPosition.x;
		
		destinationDirection = transformBody.localScale;
		defaultScale = destinationDirection.x;
		
		isUnderWater = true;
		
		isAccelerating = true;
		// Starting as arrived lets the first FindNextDestinationPosition pass its
		// reachedDestination check.
		reachedDestination = true;
		
		pauseMovementCycle = false;

		InitTalkingParticleEmission();

		if(updateFlippedPosition) {

			healthBarTransform = fishController.GetHealthBar().transform;
			if(healthBarTransform != null) {
				healthBarInitialPosition = healthBarTransform.localPosition; }

			bodyCollider = fishController.BodyCollider;
			if(bodyCollider != null) {
				colliderInitialOffset = bodyCollider.offset; }

			iceBlockTransform = fishController.GetIceBlockContainer();
			if(iceBlockTransform != null) {
				iceBlockInitialPosition = iceBlockTransform.localPosition; }

			// Facing left places the health bar and ice block at x = flippedOffsetX and shifts the
			// collider by -flippedOffsetX; a collider offset of (0.5, 0) with offset 0.3 becomes
			// (0.2, 0).
			healthBarFlippedPosition = new Vector3(flippedOffsetX, healthBarInitialPosition.y, healthBarInitialPosition.z);
			colliderFlippedPosition = new Vector2(colliderInitialOffset.x - flippedOffsetX, colliderInitialOffset.y);
			iceblockFlippedPosition = new Vector3(flippedOffsetX, 0, 0);
		}
	}
	
	private void Start()
	{
		maxSpeed = Random.Range(0.8f,1.2f) * maxSpeed;
		maxSpeedFear = Random.Range(0.8f, 1.2f) * maxSpeedFear;	
		// tempMaxSpeed is the coasting deceleration in MoveOn and the fast-speed divisor for the
		// animator, so it starts at the randomized cap.
		tempMaxSpeed = maxSpeed;
		
		waterFloatingObject.enabled = false;
		
		currentMaxSpeed = maxSpeed;
		
		// Stored so OnEnterWater and OnStartMoveToSurface can restore drag after a jump sets it to
		// 0.
		defaultLinearDrag = myRigidBody2D.drag;
		
		if(inGameMovement){
			UpdateWaterSurface();
		}

		// When the area was changed before Start, its current center is kept and only the size is
		// applied; setting x and y from the center before the width and height keeps that center,
		// so center (5, -3) with width 10 gives x from 0 to 10.
		if(isLivingAreaUpdated == true)
		{
			livingArea.x = livingArea.center.x - livingAreaWidth / 2;
			livingArea.y = livingArea.center.y - livingAreaHeight / 2;
			
			livingArea.width = livingAreaWidth;
			livingArea.height = livingAreaHeight;

			isLivingAreaUpdated = false;
		}
		else //default behavior: center living area around initial position
		{
			// Without an earlier update, the area is centered on the spawn x and placed a random
			// depth below the surface.
			UpdateLivingAreaOnCurrentPosition();
			livingArea.x = livingArea.center.x - livingAreaWidth / 2;
			livingArea.y = livingArea.center.y - livingAreaHeight / 2;
			
			livingArea.width = livingAreaWidth;
			livingArea.height = livingAreaHeight;
		}

		//finParticles
		if(finParticleController != null)
		{
			//start the fin particles (since emission rate is handled using the controller)
			finParticleController.Play();

			//grab bubbles and fish-dependant max particles value
			Transform bubbleEmitterTransform = finParticleController.transform.Find("SwimBubbles");
			if(bubbleEmitterTransform != null)
			{
				ParticleSystem bubbleEmitter = bubbleEmitterTransform.GetComponent<ParticleSystem>();
				if(bubbleEmitter != null)
				{
					// The fish controller supplies the per-fish particle cap for the swim bubbles.
					bubbleEmitter.maxParticles = fishController.MaxBubbleEmissionRate;
				}
			}
		}
	
		if(useDefaultJumpAngle && canJump)
		{
			defaultRad = jumpAngle * Mathf.Deg2Rad;
			defaultTan = Mathf.Tan(defaultRad);
		}

		if(!InScenario) {
			// The first wait uses the shorter 0 to 1.5 second range so fish spawned together do
			// not all start moving at once.
			StartWaitForNextDestination(true);
		}
	}
	
	private void Update()
	{
		// Turning animates over several frames; canChangeDirection freezes the scale during
		// scenarios.
		if(canChangeDirection && transformBody.localScale != destinationDirection)
		{
			MoveInDirection();
		}
		
		if(updateAngle || alwaysUpdateAngle)
		{
			UpdateRotation();
		}
	}
	
	//called at fixed time intervals regardless of framerate
	private void FixedUpdate()
	{
		if(anim != null)
		{
			// animSpeed may change by the larger of the cap and speed times 4 per second; with a
			// cap of 2 it moves up to 8 units per second.
			float animChangeSpeed = Mathf.Max(currentMaxSpeed, speed) * animSpeedChangeMultiplier;
			
			animSpeed = Mathf.MoveTowards(animSpeed, speed, Time.deltaTime * animChangeSpeed);
			
			// The animator value is speed over maxSpeedFear, so speed 4 with maxSpeedFear 8 gives
			// 0.5; only when both the temporary cap and speed exceed fear speed does the divisor
			// become tempMaxSpeed.
			if(tempMaxSpeed > maxSpeedFear && speed > maxSpeedFear)
			{
				anim.SetFloat(animHash.fishSpeedFloat, animSpeed/tempMaxSpeed);
			}
			else
			{
				anim.SetFloat(animHash.fishSpeedFloat, animSpeed/maxSpeedFear);
			}
		}
		
		// An enabled floating object means the fish is bobbing at the surface, so swimming and
		// water checks are skipped.
		if(!waterFloatingObject.enabled) /* in water */
		{
			if(!stopMovement && isUnderWater)
			{
				if(!reachedDestination) {
					MoveToDestination(); }
				else {
					MoveOn(); }
			}
			// Detects crossing the water line in both directions while the check is active and the
			// fish is alive.
			if(underWaterCheckActive && fishController.GetFishState() != FishController.State.DEAD)
			{
				if(isUnderWater)
				{
					if(!CheckUnderWater())
					{
						OnExitWater();
					}
				}
				else
				{
					if(CheckUnderWater())
					{
						// Re-entry also needs a downward velocity below -0.1, so a fish still
						// rising past the threshold is not pulled back in.
						if(myRigidBody2D.velocity.y < -0.1f)
						{
							OnEnterWater();
						}
					}
				}
			}
		}
		else /* out of water */
		{
			// A collected fish keeps chasing its follow target even while floating.
			if(fishController.isCollected)
			{
				MoveToDestination();
			}
		}
		
		CheckSwimAngle();
		
		//handle idle animation
		if(canIdle){
			// Idling is suppressed in love or dead states and the bob eases back out instead.
			if(fishController.GetFishState() != FishController.State.INLOVE && 
			   fishController.GetFishState() != FishController.State.DEAD) {
				UpdateIdle(); }
			else {
				ResetIdle(false); }
		}
		
		//handle FinParticles (since the controller has been set to Play())
		if(finParticleController != null && fishController.GetFishState() != FishController.State.DEAD && fishController.GetFishState() != FishController.State.FROZEN && isUnderWater)
		{
			float desiredEmissionRate = 0.0f;
			if(myTransform.position.y < waterSurfacePosY && isUnderWater)
			{
				// Emission follows speed as a fraction of the cap; speed 1 at cap 2 gives 0.5.
				desiredEmissionRate = speed/currentMaxSpeed;
				if(lastEmissionRate != desiredEmissionRate)
				{
					lastEmissionRate = desiredEmissionRate;
					finParticleController.SetParticleOutPutPercentage(desiredEmissionRate);
				}
			}
			else
			{
				if(lastEmissionRate != desiredEmissionRate)
				{
					lastEmissionRate = desiredEmissionRate;
					finParticleController.SetParticleOutPutPercentage(desiredEmissionRate);
				}
			}
		}
		else if(lastEmissionRate != 0.0f)
		{
			lastEmissionRate = 0.0f;
			finParticleController.SetParticleOutPutPercentage(lastEmissionRate);	
		}
	}

	/// <summary>
	/// Coroutines stop when the object is deactivated, so a wait in progress would never clear
	/// movementCycleRunning; clearing it and picking a destination here restarts the cycle.
	/// </summary>
	private void OnEnable()
	{
		if(movementCycleRunning)
		{
			movementCycleRunning = false;
			FindNextDestinationPosition();	
		}
		
		//resume the particles that emit using an updater
		if(finParticleController != null)
		{
			finParticleController.Play();
			finParticleController.SetParticleOutPutPercentage(lastEmissionRate);
		}
	}
	
	private void OnDisable()
	{
		//stop the fin particles to allow pause of emission based on outputpercentage
		if(finParticleController != null)
		{
			finParticleController.Stop();
			finParticleController.SetParticleOutPutPercentage(0);
		}
	}
	
	/// <summary>
	/// When nearly stopped (speed at most 0.1) the body bobs as 0.1 times the sine of idleTimer;
	/// any faster speed eases the bob out through ResetIdle.
	/// </summary>
	private void UpdateIdle()
	{
		if(speed <= 0.1f)
		{
			if(idleTimer == 0) {
				// Mathf.Sign maps the random value to +1 or -1 (0 gives +1), so the timer runs
				// forward or backward and the bob starts up or down.
				idleY = Random.Range(-1f, 1f);
				idleY = Mathf.Sign(idleY); }
		
			idleTimer += Time.deltaTime * idleY;
			
			idleSin = Mathf.Sin(idleTimer) * 0.1f;
			transformBody.localPosition = new Vector3(transformBody.localPosition.x, bodyCenterPosition.y + idleSin, transformBody.localPosition.z);
		}
		else
		{
			ResetIdle(false);
		}
	}
	
	/// <summary>
	/// Eases the bob offset toward 0 by 0.1 per second, clamping so it never overshoots; instant
	/// snaps the body to center, leaves idleSin at 0 and so skips the timer reset.
	/// </summary>
	public void ResetIdle(bool instant = false){
		if(instant){
			idleSin = 0;
			transformBody.localPosition = new Vector3(transformBody.localPosition.x, bodyCenterPosition.y, transformBody.localPosition.z);
		}
		
		if(idleSin != 0) {
			// Clearing the timer makes the next idle pick a new bob direction.
			idleTimer = 0; //reset timer
			
			if(idleSin > 0){
			idleSin -= Time.deltaTime * 0.1f;
			if(idleSin < 0) {
					idleSin = 0;
					}
			}
			else {
			idleSin += Time.deltaTime * 0.1f;
			if(idleSin > 0) {
				idleSin = 0;
				}
			}
			
			transformBody.localPosition = new Vector3(transformBody.localPosition.x, bodyCenterPosition.y + idleSin, transformBody.localPosition.z);
		}
	}

	/// <summary>
	/// Replaces only the destination x, pushing toward the side of the living area center: 4 then 2
	/// units in fear, 2 then 1 otherwise, alternating on consecutive hits. A fearful fish at x 3
	/// left of center 5 targets 7 on the first hit.
	/// </summary>
	public void OnEnter2DCollision(Collider2D other)
	{
		if(myTransform.position.x < livingArea.center.x)
		{
			if(fishController.GetFishState() == FishController.State.FEAR)
			{
				if(hasRecentlyCollided == false) {
					destinationPosition.x = myTransform.position.x + 4;
					hasRecentlyCollided = true;
				}
				else {
					destinationPosition.x = myTransform.position.x + 2;
					hasRecentlyCollided = false;
				}
			}
			else
			{
				if(hasRecentlyCollided == false) {
					destinationPosition.x = myTransform.position.x + 2;
					hasRecentlyCollided = true;
				}
				else {
					destinationPosition.x = myTransform.position.x + 1;
					hasRecentlyCollided = false;
				}
			}
		}
		else
		{
			if(fishController.GetFishState() == FishController.State.FEAR)
			{
				if(hasRecentlyCollided == false) {
					destinationPosition.x = myTransform.position.x - 4;
					hasRecentlyCollided = true;
				}
				else {
					destinationPosition.x = myTransform.position.x - 2;
					hasRecentlyCollided = false;
				}
			}
			else
			{
				if(hasRecentlyCollided == false) {
					destinationPosition.x = myTransform.position.x - 2;
					hasRecentlyCollided = true;
				}
				else {
					destinationPosition.x = myTransform.position.x - 1;
					hasRecentlyCollided = false;
				}
			}
		}

		CheckSwimDirection();
	}
	
	/// <summary>
	/// Pulls the destination x to 2 units inside the nearer camera edge, keeping y, and turns
	/// toward it.
	/// </summary>
	public void OnOutOfScreen()
	{
		if(myTransform.position.x < ScreenInfo.cameraCenter.x) {
			destinationPosition.x = ScreenInfo.cameraLeft + 2f; }
		else {
			destinationPosition.x = ScreenInfo.cameraRight - 2f; }
		
		CheckSwimDirection();
	}
	
	/// <summary>
	/// Marks the fish airborne, hands colliders back from the floating object, tells the behaviour,
	/// then makes the rigidbody dynamic with gravity and no drag before the impulse, so the jump is
	/// a plain ballistic arc.
	/// </summary>
	public void TriggerJumpOutOfWater()
	{

		//enter air
		isUnderWater = false;
		
		//prepare for air
		waterFloatingObject.colliderHandlingEnabled = false;
		
		fishController.CurrentFishBehaviour.OnExitWater();
		
		//maintain default velocity for air
		myRigidBody2D.gravityScale = 1;
		myRigidBody2D.isKinematic = false;
		myRigidBody2D.drag = 0;
		
		//set particles off in prep for air rotation "flip"
		if(finParticleController)
		{
			//prevent emission
			finParticleController.SetParticleOutPutPercentage(0);
		}

		//fixed force (overrides existing velocity)
		JumpOutOfWater();
	}

	private void OnExitWater()
	{
		// Without canJump nothing changes, and FixedUpdate repeats this check every step while the
		// fish stays above the line.
		if(isUnderWater && canJump)
		{
			TriggerJumpOutOfWater();
		}
	}
	private void JumpOutOfWater()
	{
		//our velocity at the time of exiting the water
		Vector2 jumpForce = Vector2.zero;
		
		BallisticVelocity(destinationPosition, myRigidBody2D.rotation, out jumpForce);
		
		jumpForce.y = Mathf.Abs(jumpForce.y); //is negative by default, so toggle positive to go up
		
		//apply an upwards impulse force
		myRigidBody2D.AddForce(jumpForce, ForceMode2D.Impulse);
	}
	/// <summary>
	/// Chooses launch angle θ (the default angle mirrored by target side, or the given rotation in
	/// degrees) and returns the velocity whose projectile range v0² sin 2θ / g equals the
	/// horizontal distance plus dy / tan θ. For a level target 4 units right at 45 degrees and
	/// gravity -9.81, v0 is about 6.26, giving roughly (4.43, 4.43).
	/// </summary>
	private void BallisticVelocity(Vector2 target, float angle, out Vector2 force)
	{
		Vector2 dir = target - myRigidBody2D.position;
		float rad = 0.0f;
		float tan = 0.0f;
		if(useDefaultJumpAngle) //default
		{
			if(destinationPosition.x > myRigidBody2D.position.x)
			{
				rad = defaultRad;
				tan = defaultTan;
			}
			else
			{
				rad = defaultRad;
				tan = -defaultTan;
			}
		}
		else //usercontrolled
		{
			rad = angle * Mathf.Deg2Rad;
			tan = Mathf.Tan(rad);
		}
		
		float planarTarget = dir.x;
		planarTarget += dir.y/tan;
		
		// Rebuilds the direction along the launch line; with dx = 0 it becomes zero, and so does
		// the force.
		dir.y = dir.x * tan;
		
		float v0 = Mathf.Sqrt(Mathf.Abs(planarTarget * Physics.gravity.y) / 
		                      Mathf.Abs(Mathf.Sin(2 * rad)));
		// As an impulse this is a velocity change only for a body of unit mass.
		force = v0 * dir.normalized;
	}
	
	/// <summary>
	/// Returns to water physics: gravity and velocity zeroed, kinematic unless dead, drag restored
	/// and collider handling back on the floating object.
	/// </summary>
	private void OnEnterWater()
	{
		//on enter water
		if(fishController.CurrentFishBehaviour)
		{
			fishController.CurrentFishBehaviour.OnEnterWater();
		}
		
		isUnderWater = true;

		//default to using water movement
		myRigidBody2D.gravityScale = 0;
		myRigidBody2D.velocity = Vector2.zero;
		
		if(fishController.GetFishState() != FishController.State.DEAD)
		{	//dead fish handle "isKinematic" elsewhere
			myRigidBody2D.isKinematic = true;
		}
		myRigidBody2D.drag = defaultLinearDrag;
		
		waterFloatingObject.colliderHandlingEnabled = true;
	}
	
	/// <summary>
	/// Cancels any pending wait, clears pause and stop, restarts the behaviour, then targets
	/// newDestination and turns and tilts toward it; after the two resets only
	/// neverSetNewDestination can block that.
	/// </summary>
	public void SkipCurrentDestinationPosition(Vector2 newDestination)
	{
		if (movementCycleRunning)
		{
			// The wait was started with an IEnumerator, so it is stopped by its handle.
			StopCoroutine (waitForNextDestinationRoutine);
			movementCycleRunning = false;
		}
		
		reachedDestination = false;
		stopMovement = false;
		pauseMovementCycle = false;
		
		fishController.RestartBehaviour();
		
		if (!pauseMovementCycle && !stopMovement && !neverSetNewDestination)
		{
			if(Mathf.Abs(myRigidBody2D.position.x - newDestination.x) < minMovementX)
			{
				bool checkRight = (Random.Range(0, 2) == 0); //check both sides randomly
				bool rightChecked = false;
				bool leftChecked = false; 
				
				float newRightPos = myRigidBody2D.position.x + minMovementX;
				float newLeftPos = myRigidBody2D.position.x - minMovementX;
				if(newRightPos <= livingArea.xMax)
				{
					rightChecked = true;
				}
				if(newLeftPos >= livingArea.xMin)
				{
					leftChecked = true;
				}
				
				if(checkRight)
				{
					if(rightChecked == false){
						checkRight = false;
					}
				}
				else
				{
					if(leftChecked == false){
						checkRight = true;
					}
				}
			}
			
			//set new destination position
			destinationPosition = newDestination;
			
			CheckSwimDirection();
			CheckSwimAngle();
		}
	}
	
	/// <summary>
	/// Acts only after an arrival and clears that flag first, so a second call before the next
	/// arrival does nothing. Normal fish get a random area point, paused dead or frozen non-boss
	/// fish rise straight up, and other paused fish just face the current target.
	/// </summary>
	private void FindNextDestinationPosition() {
		if (reachedDestination)
		{
			reachedDestination = false;
			
			fishController.RestartBehaviour();

			if(hasRecentlyCollided)
			{
				hasRecentlyCollided = false;
			}
			
			if (!pauseMovementCycle && !stopMovement)
			{
				if (fishController.GetFishState() == FishController.State.FEAR)
				{
					// Fleeing fish restart at 40 percent of the cap, others from a near
					// standstill.
					speed = currentMaxSpeed * 0.4f;
					canDelecerate = true;
				}
				else
				{
					speed = 0.05f;
				}
				
				GenerateLivingAreaPosition();
				
				CheckSwimDirection();
				CheckSwimAngle();

			} else if(fishController.GetFishState() == FishController.State.DEAD || 
			          fishController.GetFishState() == FishController.State.FROZEN && 
			          fishController.GetIsBossFish() == false)
			{
				// Targets the surface directly above at the rise-up cap; MoveToDestination enables
				// floating once this y is reached.
				destinationPosition.y = waterSurfacePosY;
				destinationPosition.x = myRigidBody2D.position.x;
				ChangeMaxSpeed();
				
				speed =  0f;
			}
			else
			{
				CheckSwimDirection();
			}
		}
	}

	/// <summary>
	/// Generates the living area position.
	/// </summary>
	private void GenerateLivingAreaPosition()
	{
		//set new destination position
		float xPos = Random.Range(livingArea.xMin, livingArea.xMax);
		float yPos = Random.Range(livingArea.yMin, livingArea.yMax);
		
		if(Mathf.Abs(myRigidBody2D.position.x - xPos) < minMovementX)
		{
			bool checkRight = (Random.Range(0, 2) == 0); //check both sides randomly
			bool rightChecked = false;
			bool leftChecked = false; 
			
			float newRightPos = myRigidBody2D.position.x + minMovementX;
			float newLeftPos = myRigidBody2D.position.x - minMovementX;
			if(newRightPos <= livingArea.xMax)
			{
				rightChecked = true;
			}
			if(newLeftPos >= livingArea.xMin)
			{
				leftChecked = true;
			}
			
			// A coin picks the side, switched when that side lacks room; with the area from 0 to
			// 10, the fish at 9 and minimum 2, right fails, so x comes from 0 to 7.
			if(checkRight)
			{
				if(rightChecked == false){
					checkRight = false;
				}
			}
			else
			{
				if(leftChecked == false){
					checkRight = true;
				}
			}
			
			
			if(checkRight)
			{
				xPos = Random.Range(newRightPos, livingArea.xMax);
			}
			else
			{
				xPos = Random.Range(livingArea.xMin, newLeftPos);
			}
		}
		
		//clamp yPos to stay within water (+offset) at all times
		if(yPos > GetWaterSurfaceWithOffsetY(true))
		{
			yPos = waterSurfacePosY + waterSurfaceOffsetY;
		} 
		
		//clamp total depth
		if(yPos < livingArea.center.y - 2)
		{
			yPos = livingArea.center.y - 2;
		}
		
		destinationPosition = new Vector2(xPos, yPos);
	}
	
	/// <summary>
	/// Flips only when the destination is on the other side of the facing; equal x or a locked
	/// direction leaves the facing alone.
	/// </summary>
	private void CheckSwimDirection()
	{
		if(myTransform.position.x != destinationPosition.x && canChangeDirection)
		{
			//check direction and flip if needed
			if(myTransform.position.x > destinationPosition.x)
			{
				if(direction == FishDirection.RIGHT) {
					ToggleDirection(); }
			}
			else //to right
			{
				if(direction == FishDirection.LEFT) {
					ToggleDirection(); }
			}
		}
	}
	
	/// <summary>
	/// Guards against overlapping waits, pauses a random time, then picks the next destination.
	/// Later waits last 0.75 to 1.25 seconds times movementDelay, halved in fear, so movementDelay
	/// 2 in fear gives 0.75 to 1.25.
	/// </summary>
	private IEnumerator WaitForNextDestination(bool isFirst = false)
	{
		//avoid recursive cycle
		if (movementCycleRunning) {
			yield break;}
		
		isAccelerating = true;
		// The code before the first yield runs inside StartCoroutine, so this flag is set before
		// StartWaitForNextDestination returns.
		movementCycleRunning = true;
		
		float randomDelay;
		if (isFirst) {
			randomDelay = Random.Range(0f, 1.5f);}
		else {
			randomDelay = Random.Range(0.75f, 1.25f); }
		
		//modify individual delay via public var movementDelay
		randomDelay *= movementDelay;
		
		//modify individual movement delay when fleeing via movementDelay * 0.5
		if (fishController.GetFishState() == FishController.State.FEAR)
		{
			randomDelay *= 0.5f;
		}
		
		// A zero delay skips the yield and picks the destination within the same call.
		if(randomDelay > 0){
			yield return new WaitForSeconds(randomDelay); }
		
		movementCycleRunning = false;
		
		FindNextDestinationPosition();
	}
	
	/// <summary>
	/// Moves to destination.
	/// Handle acceleration / deceleration
	/// </summary>
	private void MoveToDestination()
	{
		// Stopping distance v² / (2a); speed 3 with deceleration 3 needs 1.5 units, and both sides
		// are compared squared to avoid a square root.
		decelerateDist = speed * speed / (2 * deceleration);
		if(decelerateDist * decelerateDist >= (myRigidBody2D.position - destinationPosition).sqrMagnitude)
		{
			isAccelerating = false;
		}
		else
		{
			isAccelerating = true;
		}
		
		if (isAccelerating)
		{
			if (speed < currentMaxSpeed)
			{
				speed += Time.deltaTime * acceleration;
				speed = Mathf.Min(currentMaxSpeed, speed);
			}
			
		} else {
			
			if(canDelecerate){
			speed -= Time.deltaTime * deceleration;
			// Braking stops at 0.05 so the fish always creeps into the target instead of stalling
			// short of it.
			speed = Mathf.Max(speed, 0.05f);
			}
		}
		
		//if following, always update the destination pos
		if(isFollowTransform == true)
		{
			if(followTransform != null)
			{
				destinationPosition = followTransform.position;
				if(destinationPosition.y > GetWaterSurfaceWithOffsetY(false))
				{
					// Follow targets are kept under the offset surface using the cached surface
					// height.
					destinationPosition.y = GetWaterSurfaceWithOffsetY(false);
				}
			}
			else
			{
				SetStopFollowing();
			}
			
			//avoid the "slide" effect when colliding while changing direction
			if(!fishController.isCollected)
			{
				CheckSwimDirection();
			}
		}
		
		//allow scripted movement irrespective of the speed value
		if(!inScenario)
		{
			// Scenario moves snap to the target in one step; otherwise the step is speed times
			// deltaTime.
			nextPosition = Vector2.MoveTowards(myRigidBody2D.position, destinationPosition, speed * Time.deltaTime);
		}
		else
		{
			nextPosition = destinationPosition;
		}	
		
		// With isDestinationReachable false the fish keeps pressing onto the target without ever
		// counting as arrived.
		if(nextPosition == destinationPosition && isDestinationReachable)
		{
			reachedDestination = true;
			isFollowTransform = false;

			if(fishController.GetFishState() == FishController.State.DEAD || 
			   fishController.GetFishState() == FishController.State.FROZEN)
			{
				if(destinationPosition.y == waterSurfacePosY)
				{
					pauseMovementCycle = true;
					waterFloatingObject.enabled = true;
				}
			} else if(fishController.CurrentFishBehaviour != null) {
				fishController.CurrentFishBehaviour.ReachedDestinationPosition();
			}
			
			if(fishController.isCollected)
			{
				stopMovement = true;
			}
			
			//resume fish behaviour
			if (!pauseMovementCycle && !stopMovement && !movementCycleRunning)
			{
				StartWaitForNextDestination();
			}
		}
		else
		{
			myRigidBody2D.MovePosition(nextPosition);
		}
	}

	/// <summary>
	/// Moves on.
	/// </summary>
	private void MoveOn()
	{
		if(speed > 0)
		{
			speed -= tempMaxSpeed * Time.deltaTime;
			speed = Mathf.Max(speed, 0);
			
			if(direction == FishDirection.RIGHT)
			{
				nextPosition = myRigidBody2D.position + new Vector2(speed * Time.deltaTime, 0);
			}
			else
			{
				nextPosition = myRigidBody2D.position - new Vector2(speed * Time.deltaTime, 0);
			}

			myRigidBody2D.MovePosition(nextPosition);
		}
		else
		{
			tempMaxSpeed = maxSpeed;
		}
	}

	/// <summary>
	/// Moves the fish in direction.
	/// </summary>
	private void MoveInDirection()
	{
		//fish turn around smoothly
		transformBody.localScale = Vector3.MoveTowards(transformBody.localScale, destinationDirection, 15f*Time.deltaTime);

		//flip body dependant on if there is an asymmetric axis
		if(directionChanged && asymmetricDirectionOffset != 0)
		{
			//to right
			if(direction == FishDirection.RIGHT)
			{
				//check direction is flipped
				if(transformBody.localScale.x < 0)
				{
					directionChanged = false;
					
					//flip center of body relative to asymmetric axis
					bodyCenterPosition.x = asymmetricDirectionOffset;
					
					transformBody.localPosition = bodyCenterPosition;
				}
			}
			else //to left
			{
				if(transformBody.localScale.x > 0)
				{
					directionChanged = false;
					
					//flip center of body relative to asymmetric axis
					bodyCenterPosition.x = -asymmetricDirectionOffset;
					
					transformBody.localPosition = bodyCenterPosition;
				}
			}
		}
	}

	/// <summary>
	/// Updates the rotation.
	/// </summary>
	private void UpdateRotation()
	{
		Vector3 bodyRotation = transformBody.localEulerAngles;
		if(bodyRotation.z != targetAngle)
			{
				bodyRotation.z = Mathf.MoveTowardsAngle(transformBody.localEulerAngles.z, targetAngle, 
				                                        Time.deltaTime * (deltaAngle / rotationTimeInSeconds));
				
				transformBody.localEulerAngles = bodyRotation;
				
				if(resetUpdateAngle && bodyRotation.z == 0)
				{
					updateAngle = false;
					resetUpdateAngle = false;
				}
			}
	}

	/// <summary>
	/// Toggles the direction.
	/// </summary>
	private void ToggleDirection()
	{
		//update current scale
		destinationDirection = transformBody.localScale;
		
		//set origin body scale
		directionChanged = true;
		
		if(direction == FishDirection.LEFT)
		{
			direction = FishDirection.RIGHT;
			destinationDirection.x = defaultScale;
			
			if(isFollowTransform)
			{
				speed *= 0.05f;
			}

			if(updateFlippedPosition) {

				if(healthBarTransform != null) {
					healthBarTransform.localPosition = healthBarInitialPosition; }

				if(bodyCollider != null) {
					bodyCollider.offset = colliderInitialOffset; }

				if(iceBlockTransform != null) {
					iceBlockTransform.localPosition = iceBlockInitialPosition; }
			}
		}
		else
		{
			direction = FishDirection.LEFT;
			destinationDirection.x = -defaultScale;
			
			if(isFollowTransform)
			{
				speed *= 0.05f;
			}

			if(updateFlippedPosition) {

				if(healthBarTransform != null) {
					healthBarTransform.localPosition = healthBarFlippedPosition; }

				if(bodyCollider != null) {
					bodyCollider.offset = colliderFlippedPosition; }

				if(iceBlockTransform != null) {
					iceBlockTransform.localPosition = iceblockFlippedPosition; }
			}
		}
	}
	
	/// <summary>
	/// Checks the minimum movement x.
	/// </summary>
	private void CheckMinMovementX()
	{
		if(minMovementX > livingAreaWidth * 0.25f)
		{
			minMovementX = livingAreaWidth * 0.25f;
		}
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawWireCube(livingArea.center, (Vector3)livingArea.size);
		Gizmos.DrawSphere(destinationPosition, 0.1f);
		
		Gizmos.color = Color.red;
		Vector3 startingPosition = transform.position;
		// The red marker sits at the fish x with y equal to its height above the offset surface,
		// using the cached surface height.
		startingPosition.y = transform.position.y - GetWaterSurfaceWithOffsetY(false);
		Gizmos.DrawSphere(startingPosition, 0.1f);
	}
	
	//used when talking
	private void InitTalkingParticleEmission()
	{
		if(talkBubbles != null)
		{
			talkBubbles.emissionRate = 0;
			
			//stop particles
			talkBubbles.Stop();
			
			talkBubbleDefaultSpeed = talkBubbles.startSpeed;
		}
	}

	/// <summary>
	/// Each call restarts emission at 30 and marks the next coroutine frame to set bubble
	/// direction; only one decay coroutine runs at a time.
	/// </summary>
	public void EmitTalkingBubbles()
	{
		if(talkBubbles.isStopped)
		{
			talkBubbles.Play();
		}

		talkBubbles.emissionRate = 30;
		fristTalkingUpdate = true;
		
		//handle remaining emission decay / stop once complete
		if(!talkingActive)
		{
			talkingActive = true;
			StartCoroutine(HandleTalkingEmission());
		}
	}

	private Transform transformBody;
	private bool isAccelerating;
	/// <summary>
	/// Current speed in units per second, the value every movement step and the animator use.
	/// </summary>
	private float speed;
	private float tempMaxSpeed;
	private float currentMaxSpeed;
		
	/// <summary>
	/// Blocks new random destinations after arrival; scripted moves set it so the fish stays where
	/// it was sent.
	/// </summary>
	private bool pauseMovementCycle;
	/// <summary>
	/// True while a wait coroutine is pending; every start path checks it to avoid overlapping
	/// waits.
	/// </summary>
	private bool movementCycleRunning;
	private Coroutine waitForNextDestinationRoutine;
	private bool reachedDestination;
	public bool isDestinationReachable;
	private float speedDistanceReduction;

	
	/// <summary>
	/// Set by the living area update methods so Start keeps that center instead of recentering on
	/// the spawn position.
	/// </summary>
	private bool isLivingAreaUpdated;
	
	private bool talkingActive;
	private bool fristTalkingUpdate;
	

	private int waitForNextDestinationCounter;

	/// <summary>
	/// Each frame the rate lerps toward 0 by 2 times deltaTime, so at 60 fps 30 becomes about 29,
	/// until below 0.1 it stops. On the first frame after an emit the start speed is mirrored to
	/// the facing.
	/// </summary>
	private IEnumerator HandleTalkingEmission()
	{
		while(talkingActive)
		{
			talkBubbles.emissionRate = Mathf.Lerp(talkBubbles.emissionRate, 0, Time.deltaTime * 2);
			
			if(direction == FishDirection.LEFT)
			{
				if(fristTalkingUpdate)
				{
					talkBubbles.startSpeed = -talkBubbleDefaultSpeed;
				}
			}
			if(direction == FishDirection.RIGHT)
			{
				if(fristTalkingUpdate)
				{
					talkBubbles.startSpeed = talkBubbleDefaultSpeed;
				}
			}
			fristTalkingUpdate = false;
			
			//emission has hit zero, we should only stop now...
			if(talkBubbles.emissionRate < 0.1f)
			{
				talkBubbles.Stop();
				talkingActive = false;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Picks the cap for the current state; the default branch also sets tempMaxSpeed to the
	/// current speed, so a fish at 0.5 then coasts down at 0.5 per second in MoveOn.
	/// </summary>
	public void ChangeMaxSpeed()
	{
		switch(fishController.GetFishState())
		{
		case FishController.State.FEAR:
			SetMaxSpeed(maxSpeedFear);
			break;
		case FishController.State.FROZEN:
		case FishController.State.DEAD:
			SetMaxSpeed(maxSpeedRiseUp);
			break;
		case FishController.State.INLOVE:
			SetMaxSpeed(maxSpeed * 1.5f);
			break;
		default:
			SetMaxSpeed(maxSpeed);
			tempMaxSpeed = speed;
			break;
		}
	}
	/// <summary>
	/// Rescales the current speed by the ratio of new to old cap, so speed 1 at cap 2 becomes 4 at
	/// cap 8. An old cap of 0 gives speed 0, and a new cap of 0 also zeroes the rigidbody velocity.
	/// </summary>
	public void SetMaxSpeed(float speed)
	{
		float maxPercent = 0f;
		if(currentMaxSpeed != 0)
		{
			maxPercent = speed/currentMaxSpeed;
		}
		
		currentMaxSpeed = speed;
		tempMaxSpeed = speed;
		this.speed *= maxPercent;
		
		if(speed == 0)
		{
			myRigidBody2D.velocity = Vector2.zero;
		}
	}
	public void SetTempMaxSpeed(float speed)
	{
		tempMaxSpeed = speed;
	}
	public float GetMaxSpeed()
	{
		return maxSpeed;
	}
	
	/// <summary>
	/// Cancels the current behaviour, switches to the fear cap without braking, and targets a point
	/// on the far side of the threat. The distance is the gap plus 2 to 4, clamped to the area
	/// edges, so a fish at 3 with threat at 1 and offset 3 targets 8.
	/// </summary>
	public void StartFlee(float threatX)
	{
		if(fishController.CurrentFishBehaviour)
		{
			if(fishController.GetFishState() == FishController.State.STICK_ATTACK &&
			   destinationPosition.y > livingArea.y)
			{
				// Rect.y is the bottom edge, so a stick-attack flee never aims above it.
				destinationPosition.y = livingArea.y;
			}
			
			fishController.CurrentFishBehaviour.CancelBehaviour();
		}
		
		isFollowTransform = false;
		
		ChangeMaxSpeed(); //should be fear
		
		pauseMovementCycle = false;
		reachedDestination = false;
		CanDelecerate = false;
		
		speed = Mathf.Max(currentMaxSpeed * 0.4f, speed);
		
		destinationPosition = myTransform.position;
		
		float fleeDirectionX = Mathf.Abs(myTransform.position.x - threatX);
		
		float randomOffset = Random.Range(2f,4f);

		fleeDirectionX += randomOffset;

		if (myTransform.position.x > threatX)
		{
			if(fleeDirectionX > 0){
				destinationPosition.x = myTransform.position.x + fleeDirectionX;}
		}
		else
		{
			if(fleeDirectionX > 0){
				destinationPosition.x = myTransform.position.x - fleeDirectionX;}
		}
		
		if(destinationPosition.x > livingArea.center.x + livingAreaWidth / 2)
		{
			destinationPosition.x = livingArea.center.x + livingAreaWidth / 2 ;
		}
		
		if(destinationPosition.x < livingArea.center.x - livingAreaWidth / 2 )
		{
			destinationPosition.x = livingArea.center.x - livingAreaWidth / 2;
		}
		
		CheckSwimDirection();
	}

	/// <summary>
	/// Restores default flags and speed. A finished behaviour picks a new destination now; a
	/// canceled one waits first from a standstill. A missing extra delay becomes 2 seconds before
	/// the behaviour restarts.
	/// </summary>
	public void OnFinishFishBehaviour()
	{
		isFollowTransform = false;
		followTransform = null;
		
		canDelecerate = true;
		isDestinationReachable = true;
		
		ChangeMaxSpeed();
		
		pauseMovementCycle = false;
		
		if(movementCycleRunning == false && neverSetNewDestination == false && fishController.CurrentFishBehaviour != null)
		{
			if(fishController.CurrentFishBehaviour.IsCanceled == false)
			{
				reachedDestination = true;
				FindNextDestinationPosition();
			}
			else
			{
				StartWaitForNextDestination();
				speed = 0;
			}
		}
		
		if(fishController.GetExtraDelayTime() == 0)
		{
			fishController.SetExtraDelayTime(2f);
		}
		
		fishController.RestartBehaviour();
	}

	public void PauseMovementCycle()
	{
		pauseMovementCycle = true;
	}
	public void ResumeMovementCycle()
	{
		pauseMovementCycle = false;
		
		// Starts the wait only if the fish already arrived; otherwise the next arrival starts it.
		if(reachedDestination && !movementCycleRunning)
		{
			StartWaitForNextDestination();
		}
	}

	public void UpdateLivingArea(Vector3 center)
	{
		isLivingAreaUpdated = true;
		livingArea.center = center;
	}
	
	/// <summary>
	/// Setting Rect.width keeps xMin, so the area grows or shrinks on its right side: 0 to 10 with
	/// width 6 becomes 0 to 6.
	/// </summary>
	public void UpdateLivingAreaWidth(float width)
	{
		isLivingAreaUpdated = true;
		livingAreaWidth = width;
		livingArea.width = livingAreaWidth;
		
		CheckMinMovementX();
	}

	public void UpdateLivingAreaOnCurrentPosition()
	{
		Vector3 livingAreaPos = myTransform.position;
		// Center y sits half a height below the offset surface, minus up to 3 random units;
		// surface 0, offset -1 and height 1 give -1.5 to -4.5.
		livingAreaPos.y = -livingAreaHeight * 0.5f + GetWaterSurfaceWithOffsetY(true) - Random.value * 3;
		livingArea.center = livingAreaPos;
	}

	/// <summary>
	/// Hands the fish to the floating object: the current surface is sampled, tilt is reset, and
	/// only vertical velocity is kept on a dynamic body. Movement is marked arrived and paused, and
	/// fin bubbles stop.
	/// </summary>
	public void OnStartMoveToSurface()
	{
		if(inGameMovement){
			UpdateWaterSurface();
		}
		
		if(updateAngle) {
			ResetUpdateAngle = true; }

		myRigidBody2D.isKinematic = false;
		Vector2 desiredVel = gameObject.GetComponent<Rigidbody2D>().velocity;
		desiredVel.x = 0;
		myRigidBody2D.velocity = desiredVel;
		if(isUnderWater) {
			myRigidBody2D.gravityScale = 0;}
		myRigidBody2D.drag = defaultLinearDrag;
		
		isDestinationReachable = true;
		reachedDestination = true;
		pauseMovementCycle = true;
		
		if(finParticleController)
		{
			finParticleController.SetParticleOutPutPercentage(0);
		}
		lastEmissionRate = 0;
		
		waterFloatingObject.enabled = true;
	}
	/// <summary>
	/// With reachedDestination true FixedUpdate only runs MoveOn, which coasts speed to 0, and the
	/// pause stops a new destination from being picked.
	/// </summary>
	public void FreezeInPlace()
	{
		isDestinationReachable = true;
		reachedDestination = true;
		pauseMovementCycle = true;
		
		if(finParticleController)
		{
			finParticleController.SetParticleOutPutPercentage(0);
		}
		lastEmissionRate = 0;
	}
	
	/// <summary>
	/// Leaves the surface float and, being marked arrived, picks a new destination right away.
	/// </summary>
	public void OnRevive()
	{
		if(waterFloatingObject.enabled){
			waterFloatingObject.enabled = false; }
		
		reachedDestination = true;
		pauseMovementCycle = false;
		
		FindNextDestinationPosition();
	}

	/// <summary>
	/// Chases the given transform at a cap of 25 and leaves the surface float; MoveToDestination
	/// then stops the fish on arrival.
	/// </summary>
	public void OnCollect(Transform transform)
	{
		reachedDestination = false;
		
		isFollowTransform = true;
		followTransform = transform;
		
		currentMaxSpeed = 25f;
		
		if(waterFloatingObject.enabled == true)
		{
			waterFloatingObject.enabled = false;
		}
	}
	/// <summary>
	/// Scripted move: pauses the random cycle so the fish stays at pos, with speed set to a
	/// fraction of the cap, so 0.5 at cap 4 starts at 2.
	/// </summary>
	public void SetNewDestinationPosition(Vector2 pos, float startSpeedInPercent = 0)
	{
		isAccelerating = true;
		
		reachedDestination = false;
		pauseMovementCycle = true;
		
		destinationPosition = pos;
		
		CheckSwimDirection();
		
		speed = currentMaxSpeed * startSpeedInPercent;
	}
	public void SetNewDestinationPositionAndFollow(Transform transform, float startSpeedInPercent = 0)
	{
		isAccelerating = true;
		
		reachedDestination = false;
		
		isFollowTransform = true;
		followTransform = transform;
		
		destinationPosition = transform.position;
		pauseMovementCycle = true;
		
		speed = currentMaxSpeed * startSpeedInPercent;
		
		CheckSwimDirection();
	}
	public void SetStopFollowing()
	{
		isAccelerating = true;
		reachedDestination = true;
		
		isFollowTransform = false;
		
		pauseMovementCycle = false;
		
		if(fishController.CurrentFishBehaviour != null) {
			fishController.CurrentFishBehaviour.ReachedDestinationPosition(); }

		FindNextDestinationPosition();
	}
	
	/// <summary>
	/// Enters the love state and swims toward pos; isDestinationReachable false keeps it from ever
	/// counting as arrived there.
	/// </summary>
	public void OnAttractionStarted(Vector2 pos, float startSpeedInPercent)
	{
		if(fishController.GetFishState() != FishController.State.FROZEN && 
		   fishController.GetFishState() != FishController.State.DEAD)
		{
			fishController.SetFishState(FishController.State.INLOVE, false);
			
			ChangeMaxSpeed();
			
			isAccelerating = true;
			
			reachedDestination = false;
			isDestinationReachable = false;
			pauseMovementCycle = true;
			
			destinationPosition = pos;
			
			speed = currentMaxSpeed * startSpeedInPercent;
			
			CheckSwimDirection();
		}
	}
	
	/// <summary>
	/// Atan2 of the vector from the destination to the body gives 0 for a target straight left;
	/// facing right, 180 is subtracted, so a target up-right gives -135 - 180 = -315, which
	/// UpdateDeltaAngle resolves to the equal 45 degrees.
	/// </summary>
	public void CheckSwimAngle()
	{
		if((updateAngle && !resetUpdateAngle) || alwaysUpdateAngle)
		{
			Vector2 transformBodyLocalPosition = transformBody.position;
			targetAngle = Mathf.Atan2((transformBodyLocalPosition - destinationPosition).y, 
			                          (transformBodyLocalPosition - destinationPosition).x) * Mathf.Rad2Deg;

			if(direction == FishDirection.RIGHT)
			{
				if(targetAngle != 0){
					targetAngle -= 180;
				}
			}
			
			UpdateDeltaAngle();
		}
	}
	
	public void SetTargetAngle(float angle)
	{
		targetAngle = angle;
		UpdateDeltaAngle();
	}

	public float GetWaterSurfaceWithOffsetY(bool updateSurface = true)
	{
		if(updateSurface){
			UpdateWaterSurface();}
		
		return waterSurfacePosY + waterSurfaceOffsetY;
	}
	public float GetWaterSurface(bool updateSurface = true)
	{
		if(updateSurface){
			UpdateWaterSurface();}
		
		return waterSurfacePosY;
	}
	
	/// <summary>
	/// Samples the water height at the fish's current x and caches it for later checks that do not
	/// refresh it.
	/// </summary>
	public void UpdateWaterSurface()
	{
		waterSurfacePosY = WaterManager.GetGlobalCurrentWaterY(myTransform.position.x);
	}
	
	/// <summary>
	/// Locks the fish into a scenario: it may follow tf (snapping each step), idling stops and
	/// arrival is never flagged.
	/// </summary>
	public void OnSituationStarted(Transform tf, bool canMove, bool canChangeDirection)
	{
		if(canMove)
		{
			SetNewDestinationPositionAndFollow(tf);
		}
		
		this.canChangeDirection = canChangeDirection;
		inScenario = true;
		isDestinationReachable = false;
		canIdle = false;
	}
	
	/// <summary>
	/// Uses two thresholds: a swimming fish leaves at the surface, an airborne one re-enters only
	/// below the offset surface. With surface 0 and offset -1 it leaves above 0 and re-enters at
	/// -1.
	/// </summary>
	public bool CheckUnderWater()
	{
		if(isUnderWater)
		{
			return (myTransform.position.y - waterSurfacePosY <= 0);
		}
		else
		{
			return (myTransform.position.y - GetWaterSurfaceWithOffsetY(true) <= 0);
		}
	}
	
	/// <summary>
	/// Undoes the scenario locks and resets tilt; a dead fish stays stopped, and any talk emission
	/// is cut to 0 so its coroutine ends.
	/// </summary>
	public void OnSituationFinished()
	{
		inScenario = false;
		isDestinationReachable = true;
		canIdle = true;
		canChangeDirection = true;
		
		ResetUpdateAngle = true;
		
		if(fishController.GetFishState() != FishController.State.DEAD){
			stopMovement = false;}
		
		if(talkingActive)
		{
			talkBubbles.emissionRate = 0;
		}

		CheckSwimDirection();
	}
	
	public void OnReleaseFish()
	{
		if(!fishController.GetIsEscaping())
		{
			isDestinationReachable = true;
			pauseMovementCycle = false;
			
			CheckSwimDirection();
			
			fishController.SetFishState(FishController.State.NORMAL, false);
		}
	}
	/// <summary>
	/// Presets the opposite facing so ToggleDirection lands on the requested one and also updates
	/// scale target and attachments; instant applies the scale without the animated turn.
	/// </summary>
	public void ForceDirection(FishDirection forceDirection, bool instant = false)
	{
		if(forceDirection == direction){
			return; }
		
		if(forceDirection == FishMovement.FishDirection.LEFT) {
			direction = FishMovement.FishDirection.RIGHT; }
		else {
			direction = FishMovement.FishDirection.LEFT; }
		
		ToggleDirection();
		
		if(instant)
		{
			if(transformBody)
			{
				transformBody.localScale = destinationDirection;
			}
		}
	}
	
	//pop new pos here and reset...
	public void OnSpawn()
	{
		waterFloatingObject.enabled = false;
		
		isUnderWater = true;
		
		isAccelerating = true;
		
		reachedDestination = true;
		pauseMovementCycle = false;
		stopMovement = false;
		
		updateAngle = false;
		resetUpdateAngle = true;
		deltaAngle = 0;
		targetAngle = 0;
		
		myRigidBody2D.isKinematic = true;
		myRigidBody2D.velocity = Vector2.zero;
		
		followTransform = null;
		isFollowTransform = false;
		
		canChangeDirection = true;
		
		UpdateWaterSurface();
		
		ChangeMaxSpeed();
		
		if(!inScenario)
		{
			StartWaitForNextDestination(true);
		}
		
		tempMaxSpeed = maxSpeed;
	}
	
	/// <summary>
	/// Scales the caps and rates multiplicatively, so two calls with 0.5 leave a quarter;
	/// currentMaxSpeed changes only at the next ChangeMaxSpeed.
	/// </summary>
	public void SetNewSpeed(float speedModifier)
	{
		maxSpeed = maxSpeed * speedModifier;
		acceleration = acceleration * speedModifier;
		deceleration = deceleration * speedModifier;
		
		tempMaxSpeed = maxSpeed;
	}
	
	/// <summary>
	/// Rewrites the target as current angle plus the signed shortest difference, so from 350 toward
	/// 10 the target becomes 370 with 20 degrees left.
	/// </summary>
	private void UpdateDeltaAngle()
	{
		deltaAngle = Mathf.DeltaAngle(transformBody.localEulerAngles.z, targetAngle);
		
		//resolve smallest angle
		targetAngle = deltaAngle + transformBody.localEulerAngles.z;
		
		deltaAngle = Mathf.Abs(deltaAngle);
	}

	/// <summary>
	/// The height is used when Start sizes the area and by UpdateLivingAreaOnCurrentPosition; the
	/// offset changes every later surface clamp.
	/// </summary>
	public void UpdateLivingHeight(float newHeight, float waterOffsetY)
	{
		isLivingAreaUpdated = true;
		
		livingAreaHeight = newHeight;
		waterSurfaceOffsetY = waterOffsetY;
	}
	
	public void SetDeaccelerationValue(float newDeacceleration)
	{
		deceleration = newDeacceleration;
	}
	
	public float GetDeaccelerationValue()
	{
		return deceleration;
	}
	
	public Rect GetLivingArea()
	{
		return livingArea;
	}
	
	/// <summary>
	/// Ends the current move as arrived, cancels any pending wait and sets neverSetNewDestination
	/// for good.
	/// </summary>
	public void EndCurrentDestinationMovement()
	{
		reachedDestination = true;
		pauseMovementCycle = false;
		
		StopCoroutine("WaitForNextDestination");
		if(waitForNextDestinationRoutine != null)
		{
			StopCoroutine(waitForNextDestinationRoutine);
			waitForNextDestinationRoutine = null;
		}
		movementCycleRunning = false;
		
		neverSetNewDestination = true;
	}

	/// <summary>
	/// The handle is kept so SkipCurrentDestinationPosition and EndCurrentDestinationMovement can
	/// stop this exact coroutine.
	/// </summary>
	private void StartWaitForNextDestination(bool isFirst = false)
	{
		if(movementCycleRunning) {
			return; }
		waitForNextDestinationRoutine = StartCoroutine(WaitForNextDestination(isFirst));
	}
}
