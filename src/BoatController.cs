/*
 * Drives a player boat through a Rigidbody2D. FixedUpdate reads horizontal input, scales it by
 * collision slowdown and smooths it, then hands it to level-type specific jump and movement
 * routines, while Update runs the timers for invincibility, god mode, speed slowdowns, tint and
 * damage over time. Damage flows from OnCollideWithObstacle through TakeDamage; at zero health
 * Sink flags the boat, StartSinking lowers gravity, and a downward raycast finds "WaterGround",
 * after which a revive popup may lead through StartRevive and per-frame LiftBoat to
 * OnReviveFinished, which restores physics and controls. Trigger enter and exit with
 * "WaterAreaCollider" decide grounding on water-surface levels.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

// This class takes input from PlayerInput and uses it to control the boat.
public class BoatController : MonoBehaviour, IPopupEventListener
{
    /// <summary>
    /// Multiplier on surface movement speed while isEnraged; a maximum speed of 6 becomes 9.
    /// </summary>
    const float SPEED_ENRAGE_SPEED_MOD = 1.5f;
    /// <summary>
    /// Airborne multiplier in MoveXWatersurface, so a maximum speed of 6 becomes 6.6 while not
    /// grounded.
    /// </summary>
    const float JUMP_MOVE_X_FACTOR = 1.1f;
    /// <summary>
    /// Seconds jumpDelayTimer must reach before a surface jump can start; it also bounds the window
    /// in which the jump velocity is applied.
    /// </summary>
    const float JUMP_DELAY_WATERSURFACE = 0.3f;
    /// <summary>
    /// Cooldown between underwater or space jumps, which need no ground contact.
    /// </summary>
    const float JUMP_DELAY_UNDERWATER_AND_SPACE = 0.1f;
    /// <summary>
    /// Seconds of downward airborne motion before LateUpdate fires the falling animation; also the
    /// particle delay when Update starts sinking on contact with the water.
    /// </summary>
    const float FALL_TRIGGER_TIME = 0.5f;
    /// <summary>
    /// Gravity scale used for the whole sinking descent, set in StartSinking, its delayed coroutine
    /// and every Update frame once sinking has started.
    /// </summary>
    const float GRAVITY_SCALE_SINKING = 0.4f;

    // Public variables -------------------------------------
    public bool grounded { get; private set; }
    /// <summary>
    /// Set when the boat leaves the water surface. Update clears it only after the boat has been
    /// grounded again for one second, because groundedDelayTimer advances only while grounded.
    /// </summary>
    public bool groundedDelayRunning { get; private set; }
    /// <summary>
    /// When false, both MoveX methods return at once and leave the horizontal velocity to physics.
    /// </summary>
    public bool handleInputX { get; set; }
    /// <summary>
    /// When true, LateUpdate clamps the x position between the camera edges plus the boat's border
    /// offsets.
    /// </summary>
    public bool handleCameraBorders { get; set; }
    /// <summary>
    /// True from Sink until the raycast finds the water ground; blocks damage, braking and jumps.
    /// </summary>
    public bool isSinking { get; private set; }
    /// <summary>
    /// True from hitting the water ground until OnReviveFinished; movement is zeroed every frame
    /// meanwhile.
    /// </summary>
    public bool isSunken { get; private set; }
    /// <summary>
    /// Guards FreezeBoat against a second freeze until UnfreezeBoat clears it.
    /// </summary>
    public bool isFrozen { get; private set; }
    [SerializeField]
    private bool boatHasAnimator;
    // Private variables -------------------------------------
    public Rigidbody2D myRigidbody2D { get; private set; }
    public Collider2D boatCollider { get; private set; }
    public WaterSplashObject waterSplashObject { get; private set; }
    [RangeAttribute(0f, 1f)]
    [Tooltip("Deceleration: 1 = full stop; 0 = no slowdown")]
    [SerializeField]
    private float collisionSlowdown = 0.8f;
    /// <summary>
    /// Factor on raw input in FixedUpdate. A collision drops it to 1 - collisionSlowdown (0.2 by
    /// default), CollisionBrakeHelper raises it by 0.5 per second back to 1, and sinking, sinking
    /// to the ground or reviving force it to 0.
    /// </summary>
    private float movementSlowdown = 1f;

    // Boat variables
    private CharController charController;
    private Animator anim;
    private BoatConfig boatConfig;
    private WaterFloatingObject waterFloatingObject;
    private FishCollector fishCollector;
    private BoatWaterfallTilting boatTilting;
    private PlayerInputController playerInputController;

    /// <summary>
    /// Drag value restored in FixedUpdate whenever the boat is not steering on the water.
    /// </summary>
    private float defaultRigidbodyDrag;
    /// <summary>
    /// Gravity scale that trigger exit, OnReviveFinished and ModifyGravity scale from.
    /// </summary>
    private float defaultGravityScale;
    /// <summary>
    /// Cached once in Start from the MOVEMENT_SPEED skill and used only by the surface movement
    /// path.
    /// </summary>
    private float maxMovementSpeed;

    /// <summary>
    /// Counts up every Update; reset on landing and when a surface or underwater jump starts.
    /// </summary>
    private float jumpDelayTimer;
    /// <summary>
    /// Marks the short window after a surface jump starts in which the upward velocity is applied
    /// and the exit clamp in OnTriggerExit2D is skipped.
    /// </summary>
    private bool setJumpVelocity;
    private float jumpVelocity;

    /// <summary>
    /// Advances only while grounded; see groundedDelayRunning.
    /// </summary>
    private float groundedDelayTimer;
    /// <summary>
    /// Set by RequestJump and consumed when the jump velocity is applied.
    /// </summary>
    private bool jumpRequested;

    /// <summary>
    /// Seconds of continuous downward airborne motion counted in LateUpdate.
    /// </summary>
    private float fallCounter;
    /// <summary>
    /// isFalling and isJumping make the next landing fire the "drop" animation once.
    /// </summary>
    private bool isFalling;
    private bool isJumping;

    [SerializeField]
    public float health;
    [SerializeField]
    private GameObject attributeDisplayPrefab;
    private GameObject attributeDisplayContainer;
    private HUDBoatAttributeDisplay attributeDisplay;
    /// <summary>
    /// Separates the descent phase begun by StartSinking from the wait after Sink while the boat is
    /// still airborne or moving down on the water.
    /// </summary>
    private bool hasSinkingStarted;
    /// <summary>
    /// Water height captured in StartSinking; LiftBoat raises the boat relative to it.
    /// </summary>
    private float waterSurfaceY;
    /// <summary>
    /// True from StartRevive to OnReviveFinished: movement stays zero, trigger exit leaves gravity
    /// alone and the god mode timer is paused.
    /// </summary>
    private bool revive;
    /// <summary>
    /// When true, Update calls LiftBoat every frame until the boat is back above the water.
    /// </summary>
    private bool liftBoat;
    private CameraScript cameraScript;

    private CameraShake camShake;

    private LevelConfigurations.LevelType currentLevelType;
    private HUDLevelInfoDisplay hudLevelInfo;
    private ProgressBar healthbar;
    private GameObject effectSinking;
    private GameObject effectSunken;
    /// <summary>
    /// Seconds the smoothed input takes to travel one unit toward the raw input after the stick is
    /// released.
    /// </summary>
    private float inertia;
    private float currentInputX;
    /// <summary>
    /// Sign of the last input outside the dead zone; zero only before any such input.
    /// </summary>
    private float lastInputX;

    private Animator attachmentAnimFigurehead;
    private Animator attachmentAnimStarboard;
    private Animator attachmentAnimStern;

    /// <summary>
    /// God mode lasts this long, counted only once revive has ended.
    /// </summary>
    private float godModeDuration = 3f;
    private bool godMode;
    private float godModeTimer;

    /// <summary>
    /// Invincibility follows each hit when the INVINCIBLE_ARMOR skill is available, for
    /// invincibleTime seconds.
    /// </summary>
    private bool isInvincible;
    private float invincibleTime;
    private float invincibleTimer;

    private Vector3 healthbarBaseScale;
    private Color healtbarColor;
    /// <summary>
    /// Seconds between auto repair rolls in SkillAutoRepairTimerCoroutine.
    /// </summary>
    private float autoRepairCheckTime = 8f;
    private float autoRepairCheckTimer;
    private bool isAutoRepairing;
    private float autoRepairTimer;
    /// <summary>
    /// Length of one auto repair phase before the coroutine ends it.
    /// </summary>
    private float autoRepairTime = 5f;

    /// <summary>
    /// Seconds between speed enrage rolls in SkillSpeedEnrageTimerCoroutine.
    /// </summary>
    private float speedEnrageCheckTime = 8f;
    private float speedEnrageCheckTimer;
    private bool isEnraged;
    private float speedEnrageTimer;
    /// <summary>
    /// Base enrage length, extended by the skill value in the coroutine.
    /// </summary>
    private float speedEnrageTime = 15f;

    /// <summary>
    /// Set by DeaccelerateInAir and cleared on landing or revive; makes MoveXWatersurface decay
    /// horizontal speed.
    /// </summary>
    private bool brakeInAir;

    private Transform myTransform;
    private GameObject myGameObject;
    private DarkTonic.MasterAudio.PlaySoundResult reviveSound;
    /// <summary>
    /// Hash of the "drop" trigger, computed once in Awake.
    /// </summary>
    private int dropHashValue;
    /// <summary>
    /// Per-physics-step multiplier applied to newSpeedX while brakeInAir is set.
    /// </summary>
    private float deaccelerationValue = 1f;

    /// <summary>
    /// Probability per roll, read from the skill when tracking starts.
    /// </summary>
    private float speedEnrageChance;
    private float autoRepairChance;

    /// <summary>
    /// Player actions counted toward unfreezing and the total needed, scaled by difficultyValue.
    /// </summary>
    private int unfreezeActionCounter;
    private int unfreezeActionsNeeded;
    /// <summary>
    /// Difficulty from the path manager with a floor of 0.5.
    /// </summary>
    private float difficultyValue;

    /// <summary>
    /// Decaying factor used by the air brake; reset to 1 on landing and revive.
    /// </summary>
    private float newSpeedX = 1f;
    /// <summary>
    /// While true, surface movement zeroes the whole velocity and surface jumps are ignored.
    /// </summary>
    private bool isGrabbed;

    /// <summary>
    /// Multiplier on the final surface x velocity; set by SetBoatSpeedMod.
    /// </summary>
    private float speedModifier = 1f;
    private float slowdownTimer;
    /// <summary>
    /// Remaining tint seconds; at zero, Update resets the character sprites to white every frame.
    /// </summary>
    private float coloredTimer;

    /// <summary>
    /// Set only when SetBoatSpeedMod gets a positive duration; Update then counts slowdownTimer
    /// down and restores speedModifier.
    /// </summary>
    private bool timeBasedSlowdown;
    private bool isDamagedOverTime;
    private float damagedOverTimeTimer;
    /// <summary>
    /// Per-frame damage taken during damage over time, fixed at the frame DamageOverTime was
    /// called.
    /// </summary>
    private float damageOverTimeValue = 1f;

    private PlayerAttachmentPoint playerAttachmentPoint;
    /// <summary>
    /// Cached instance of a looping special effect, reused by CreateSpecialPlayerFX.
    /// </summary>
    private GameObject playerSpecialFXObj;
    private float newVelocityX;
    private Vector3 groundedPosition;
    /// <summary>
    /// Seconds since the lift began; drives the health refill in LiftBoat.
    /// </summary>
    private float healthRefillTimer;

    private PopupRevive popupRevive;

    [Tooltip("If this is set to true, the camera starts moving again at the end of the revive process. If false, the camera will not start moving immediately but will wait until the LevelMode triggers the camera movement.")]
    public bool startCameraMovementAfterRevive = true;

    // Initialize stuff for this class
    void Awake()
    {
        // Caches components and child animators on this object; Start and later calls rely on
        // them.
        myRigidbody2D = GetComponent<Rigidbody2D>();
        myTransform = transform;
        myGameObject = gameObject;
        boatConfig = GetComponent<BoatConfig>();
        waterSplashObject = GetComponent<WaterSplashObject>();

        // The three attachment animators are found by child name, so renaming those children
        // breaks SetAttachmentAnim.
        attachmentAnimFigurehead = CalriVel.GetChildByName(myGameObject, "AttachementFigurehead").GetComponent<Animator>();
        attachmentAnimStarboard = CalriVel.GetChildByName(myGameObject, "AttachementStarboard").GetComponent<Animator>();
        attachmentAnimStern = CalriVel.GetChildByName(myGameObject, "AttachementStern").GetComponent<Animator>();

        boatCollider = GetComponent<Collider2D>();

        // An empty parameter only syncs the animationType integers without firing a trigger; it
        // needs the three animators assigned above.
        SetAttachmentAnim(string.Empty);

        dropHashValue = Animator.StringToHash("drop");
        // Camera script and shake are read from the main camera, which must exist when Awake runs.
        cameraScript = Camera.main.GetComponent<CameraScript>();
        camShake = Camera.main.GetComponent<CameraShake>();

        playerAttachmentPoint = GetComponent<PlayerAttachmentPoint>();
    }

    // Initialize parent dependencies & attributes
    void Start()
    {
        // Looked up in Start rather than Awake so other objects have finished their own Awake.
        playerInputController = FindObjectOfType<PlayerInputController>();
        charController = GetComponentInChildren<CharController>();

        if (boatHasAnimator)
        {
            anim = CalriVel.GetChildByName(myGameObject, "BoatSprites").GetComponent<Animator>();
        }

        // Overwrites any inspector value at every start.
        startCameraMovementAfterRevive = true;
        waterFloatingObject = GetComponent<WaterFloatingObject>();
        fishCollector = GetComponentInChildren<FishCollector>();

        boatTilting = GetComponentInChildren<BoatWaterfallTilting>();

        hudLevelInfo = FindObjectOfType<HUDLevelInfoDisplay>();
        // Jump velocity is fixed here; later changes to boatConfig are not picked up.
        jumpVelocity = boatConfig.jumpVelocity;

        // Hardcoded defaults that later code restores to, not values read from the rigidbody.
        defaultRigidbodyDrag = 1f;
        defaultGravityScale = 3f;

        inertia = boatConfig.GetInertia();

        // Every run begins at full health, which also hides the health bar in UpdateHealthbar.
        health = boatConfig.healthMax;

        grounded = false;
        groundedDelayRunning = false;
        groundedDelayTimer = 0f;
        jumpRequested = false;
        setJumpVelocity = false;

        handleInputX = true;
        handleCameraBorders = true;
        hasSinkingStarted = false;

        maxMovementSpeed = boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.MOVEMENT_SPEED);

        // Must follow the waterFloatingObject and boatTilting lookups above, because underwater
        // and space levels disable them.
        HandleCurrentLevelType();

        healthbar = CalriVel.GetChildByName(myGameObject, "Healthbar").GetComponent<ProgressBar>();
        UpdateHealthbar();

        effectSinking = CalriVel.GetChildByName(myGameObject, "Sinking");
        // Both effect children are optional, so every later use checks for null.
        if (effectSinking != null)
        {
            effectSinking.SetActive(false);
        }

        effectSunken = CalriVel.GetChildByName(myGameObject, "Sunken");
        if (effectSunken != null)
        {
            effectSunken.SetActive(false);
        }

        InitCustomizations();

        // Health bar base scale captured after customizations are applied.
        healthbarBaseScale = healthbar.transform.localScale;

        // The attribute display is instantiated under a child of the health bar; TakeDamage,
        // HandleAutoRepair and the skill coroutines write to it.
        attributeDisplayContainer = CalriVel.GetChildByName(healthbar.gameObject, "BoatAttributeDisplay");
        GameObject attrib = Instantiate(attributeDisplayPrefab);
        attrib.transform.parent = attributeDisplayContainer.transform;
        attrib.transform.localPosition = Vector3.zero;
        attributeDisplay = attrib.GetComponent<HUDBoatAttributeDisplay>();

        invincibleTime = boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.INVINCIBLE_ARMOR);

        // Floors the difficulty at 0.5, so FreezeBoat with 10 actions and a raw difficulty of 0.3
        // still requires 5.
        difficultyValue = Mathf.Max(Singleton<DifficultyPathManager>.SharedInstance().GetDifficultyValue(), 0.5f);
    }

    // Set important values for specific level types
    private void HandleCurrentLevelType()
    {
        // The level type is read once; FixedUpdate, LateUpdate and the trigger handlers branch on
        // it for the rest of the run.
        LevelManager levelManager = Singleton<LevelManager>.SharedInstance();
        currentLevelType = levelManager.GetLevelConfig(levelManager.GetRunningLevel()).levelType;

        switch (currentLevelType)
        {
            // Water-surface levels keep the defaults from Start.
            case LevelConfigurations.LevelType.WATERSURFACE:
                break;
            case LevelConfigurations.LevelType.UNDERWATER:
            // Underwater and space levels enable top and bottom camera borders, turn off floating
            // and tilting, and use gravity 1 in place of the default 3.
            case LevelConfigurations.LevelType.SPACE:
                AddCharacterColliderToBoat();
                cameraScript.handleLevelBordersBottom = true;
                cameraScript.handleLevelBordersTop = true;
                waterFloatingObject.enabled = false;

                if (boatTilting != null)
                {
                    boatTilting.enabled = false;
                }

                myRigidbody2D.gravityScale = 1f;
                break;
        }
    }

    void AddCharacterColliderToBoat()
    {

    }

    // Brake boat and create camera shake after boat has hit an obstacle
    public void OnCollideWithObstacle(float damage, bool useBrake = true, bool useStumbling = true, float collisionStrength = 200f)
    {
        // No damage, braking or stumbling while god mode, sinking or sunken.
        if (godMode || isSinking || isSunken)
        {
            return;
        }

        float damageAfterArmor = damage;
        // Armor removes a percentage first; damage 20 with armor 0.25 becomes 15 before TakeDamage
        // applies its own reduction.
        damageAfterArmor *= 1 - boatConfig.GetCurrentSkillPercentage(BoatSkill.SkillID.ARMOR);
        TakeDamage(damageAfterArmor);

        if (useBrake)
        {
            CollisionBrake(collisionStrength);
        }

        if (useStumbling)
        {
            charController.PlayStumbleAnimation();
        }
    }

    // Boat takes damage when hit by an obstacle or other damaging events
    public void TakeDamage(float damage)
    {
        // Invincibility is checked here, so OnCollideWithObstacle can still brake and stumble a
        // boat that takes no damage.
        if (isInvincible || godMode || isSunken || isSinking)
        {
            return;
        }

        // The BOAT_HEALTH skill value is a fraction removed from the damage; 15 with 0.2 becomes
        // 12.
        damage -= damage * boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.BOAT_HEALTH);

        // Health never goes below zero.
        health = Mathf.Max(health - damage, 0f);

        // Falling below half health shows the death tutorial popup until that hint is finished.
        if (health / boatConfig.healthMax < 0.5f && !TutorialHint.GetIsFinished(TutorialHint.HintID.POPUP_DEATH))
        {
            Singleton<PopupManager>.SharedInstance().FadeInPopup(TutorialPopup.Create(TutorialHint.HintID.POPUP_DEATH));
        }

        Singleton<HapticEffects>.SharedInstance().PlayImpact();

        UpdateHealthbar();

        // Lethal hit: releases a grab and starts the sinking chain.
        if (!isSunken && !isSinking && health <= 0f)
        {
            if (isGrabbed)
            {
                isGrabbed = false;
            }

            // Grounded and moving up means the boat is already in the water, so the descent starts
            // at once with no particle delay; otherwise Update starts it later.
            if (grounded)
            {
                // falling into water, start sinking immediately (apneueffect)
                if (myRigidbody2D.velocity.y > 0f)
                {
                    StartSinking();
                }
            }

            // Sink sets isSinking, so a second lethal call here returns inside Sink.
            Sink();
        }

        // Every hit that got past the early return, including the lethal one, starts invincibility
        // when the skill is available; the attribute display is shown only if the boat survived.
        if (boatConfig.GetIsSkillAvailable(BoatSkill.SkillID.INVINCIBLE_ARMOR))
        {
            isInvincible = true;
            invincibleTimer = invincibleTime;

            if (health > 0f)
            {
                attributeDisplay.boatAttributeIsActive = true;
                attributeDisplay.visualizeTimer = invincibleTimer;
            }

            if (healthbar.enabled)
            {
                healthbar.flashing = true;
            }
        }
    }

    // Update the healthbar above the boat
    public void UpdateHealthbar()
    {
        // Hidden at full health and at zero; otherwise shown at the ratio, so 40 of 100 fills it
        // to 0.4.
        if (health >= boatConfig.healthMax ||
            health <= 0)
        {
            healthbar.HideProgressBar();
        }
        else
        {
            healthbar.ShowProgressBar();
        }

        healthbar.SetProgress(health / boatConfig.healthMax);
    }

    // Boat sinks animation and fade out
    public void Sink()
    {
        // Guards against repeated achievement progress and sounds.
        if (isSinking)
        {
            return;
        }

        Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_APNOE_DIVING, 1);

        // Stops fishing spots, tells the camera, and takes controls away until OnReviveFinished
        // returns them.
        isSinking = true;
        LevelController.instance.handleFishingSpots = false;
        cameraScript.OnBoatSinking();
        playerInputController.handlePlayerControls = false;

        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupIngameSFX", myTransform.position, 1f, 1f, 0.0f, "SFX_Sinking");
    }

    /// <summary>
    /// Acts only once, because it clears isSinking; it stops all motion and calls Grounded, which
    /// schedules the revive popup.
    /// </summary>
    public void OnHitWaterGroundWhileSinking()
    {
        if (isSinking)
        {
            isSinking = false;
            isSunken = true;

            myRigidbody2D.gravityScale = 0f;
            myRigidbody2D.velocity = Vector3.zero;

            StopSinking();
            Grounded();
        }
    }

    // Called every frame
    void Update()
    {
        // Advances every frame, including while sinking or frozen.
        jumpDelayTimer += Time.deltaTime;

        // When invincibility runs out, the flashing stops and the health bar is re-enabled.
        if (isInvincible)
        {
            invincibleTimer -= Time.deltaTime;

            if (invincibleTimer <= 0f)
            {
                isInvincible = false;
                healthbar.flashing = false;
                healthbar.ReEnableHealthBar();
            }
        }

        // Do not allow God mode at the same time as REVIVE
        if (godMode && !revive)
        {
            godModeTimer += Time.deltaTime;

            if (godModeTimer >= godModeDuration)
            {
                godModeTimer = 0f;
                godMode = false;
            }
        }

        // Auto repair runs only after the level start has completed.
        if (LevelController.instance.levelstartDone)
        {
            HandleAutoRepair();
        }

        if (isSinking)
        {
            // During the descent, horizontal speed is forced to zero and a 1-unit ray is cast down
            // from the bottom of the collider every frame.
            if (hasSinkingStarted)
            {
                movementSlowdown = 0f;
                myRigidbody2D.gravityScale = GRAVITY_SCALE_SINKING;

                Vector2 boatVelocity = new Vector2(0, myRigidbody2D.velocity.y);
                myRigidbody2D.velocity = boatVelocity;

                RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(myTransform.position.x, GetComponent<Collider2D>().bounds.center.y - GetComponent<Collider2D>().bounds.size.y * 0.5f), Vector2.up * -1, 1f);
                for (int j = 0; j < hits.Length; j++)
                {
                    // Any hit tagged "WaterGround" ends the descent; later hits in the same loop
                    // do nothing, because the first call clears isSinking.
                    if (hits[j].collider != null && hits[j].collider.CompareTag("WaterGround"))
                    {
                        this.OnHitWaterGroundWhileSinking();
                    }
                }
            }
            else if (grounded)
            {
                if (waterFloatingObject.enabled == false)
                {
                    waterFloatingObject.enabled = true;
                }

                // falling into water, start sinking immediately (apneueffect)
                if (myRigidbody2D.velocity.y > 0f)
                {
                    StartSinking(FALL_TRIGGER_TIME);
                }
            }
        }

        // Runs after the sinking block, so while sinking movementSlowdown only gains one frame of
        // recovery from zero before FixedUpdate reads it.
        CollisionBrakeHelper();

        if (isSunken)
        {
            movementSlowdown = 0f;
        }

        // LiftBoat is driven from Update while liftBoat is true, not from a coroutine.
        if (liftBoat)
        {
            LiftBoat();
        }

        if (grounded)
        {
            groundedDelayTimer += Time.deltaTime;
        }

        if (groundedDelayRunning && groundedDelayTimer >= 1f)
        {
            groundedDelayRunning = false;
        }

        // When the countdown ends, speedModifier goes back to 1 and the flag clears.
        if (timeBasedSlowdown)
        {
            if (slowdownTimer > 0f)
            {
                slowdownTimer -= Time.deltaTime;
            }
            else
            {
                if (speedModifier != 1f)
                {
                    slowdownTimer = 0f;
                    speedModifier = 1f;
                    timeBasedSlowdown = false;
                }
            }
        }

        // RestoreOriginalColors runs every frame while no tint is active, so any other color set
        // on the character sprites is overwritten with white.
        if (coloredTimer > 0f)
        {
            coloredTimer -= Time.deltaTime;
        }
        else
        {
            coloredTimer = 0f;
            RestoreOriginalColors();
        }

        // Each frame of damage over time goes through OnCollideWithObstacle without brake or
        // stumble, so god mode, armor and invincibility all apply; with INVINCIBLE_ARMOR the first
        // tick makes the following ones do nothing until invincibility ends.
        if (isDamagedOverTime)
        {
            if (damagedOverTimeTimer > 0f)
            {
                damagedOverTimeTimer -= Time.deltaTime;
                OnCollideWithObstacle(damageOverTimeValue, false, false, 200);
            }
            else
            {
                damagedOverTimeTimer = 0f;
                isDamagedOverTime = false;
            }
        }
    }

    // Called on every physics step, useful for physic movement
    void FixedUpdate()
    {
        // Get input from the playerInputController
        float inputX = playerInputController.GetInputX();
        // Collision slowdown scales the raw input before anything else uses it.
        inputX *= movementSlowdown;

        // Steering on the water lowers drag as input grows: |input| 0.5 gives 2.25 and 0.95 or
        // more gives 0; otherwise the default drag of 1 applies.
        if (inputX != 0f && grounded)
        {
            myRigidbody2D.drag = Mathf.Max(4.75f - 5f * Mathf.Abs(inputX), 0f);
        }
        else
        {
            myRigidbody2D.drag = defaultRigidbodyDrag;
        }

        // CharSteering/inertia handling
        bool isError = false;
        // isError means the input is outside the ±0.1 dead zone.
        if (inputX > 0.1f || inputX < -0.1f)
        {
            isError = true;
        }

        // Input outside the dead zone is used directly and remembered as the last direction.
        if (isError)
        {
            currentInputX = inputX;
            lastInputX = inputX;
        }
        // if the player boat input decreases due to lag, we don't want to change the direction of the boat but keep it consistent
        else
        {
            // Inside the dead zone the smoothed value drifts toward the raw input at deltaTime /
            // inertia per step. With inertia 0.5 and a 0.02 step it moves 0.04 each step, so it
            // falls from 1 to 0 in 25 steps.
            if (lastInputX > 0f)
            {
                currentInputX = Mathf.MoveTowards(currentInputX, inputX, Time.deltaTime / inertia);
            }
            else if (lastInputX < 0f)
            {
                currentInputX = Mathf.MoveTowards(currentInputX, inputX, Time.deltaTime / inertia);
            }
            else
            {
                // Before any input has left the dead zone, the raw value is used unchanged.
                currentInputX = inputX;
            }
        }

        // Level type dependend behaviour
        switch (currentLevelType)
        {
            // Surface and the other level types differ in jump rules and in which speed modifiers
            // apply.
            case LevelConfigurations.LevelType.WATERSURFACE:
                HandleJumpWatersurface();
                MoveXWatersurface(inputX);
                break;
            case LevelConfigurations.LevelType.UNDERWATER:
                HandleJumpUnderwaterAndSpace();
                MoveXUnderwaterAndSpace(inputX);
                break;
            case LevelConfigurations.LevelType.SPACE:
                HandleJumpUnderwaterAndSpace();
                MoveXUnderwaterAndSpace(inputX);
                break;
        }
    }

    void LateUpdate()
    {
        // falling off a waterfall, start animation
        if (myRigidbody2D.velocity.y < 0f && !grounded && !isFalling && currentLevelType == LevelConfigurations.LevelType.WATERSURFACE)
        {
            fallCounter += Time.deltaTime;

            if (fallCounter > FALL_TRIGGER_TIME)
            {
                isFalling = true;
                if (anim != null)
                {
                    anim.SetTrigger("falling");
                }

                SetAttachmentAnim("falling");
            }
        }
        else
        {
            // Any frame not falling, or already falling, resets the counter, so the downward
            // motion must be continuous.
            fallCounter = 0f;
        }

        // Handle with the camera bounderies, so the player does not fall off the game area
        if (handleCameraBorders)
        {
            // Clamping happens in LateUpdate after physics has moved the boat this frame.
            float minX = ScreenInfo.cameraLeft + boatConfig.camAreaBorderOffsetLeft;
            float maxX = ScreenInfo.cameraRight + boatConfig.camAreaBorderOffsetRight;

            if (myTransform.position.x < minX)
            {
                myTransform.position = new Vector3(minX, myTransform.position.y, myTransform.position.z);
            }
            else if (myTransform.position.x > maxX)
            {
                myTransform.position = new Vector3(maxX, myTransform.position.y, myTransform.position.z);
            }
        }
    }

    // Move the boat on x-axis based on the input value for watersurface level type
    public void MoveXWatersurface(float inputX)
    {
        if (!handleInputX)
        {
            return;
        }

        // Airborne boats move 10% faster than grounded ones.
        float airborneFactor = 1f;
        if (!grounded)
        {
            airborneFactor = JUMP_MOVE_X_FACTOR;
        }

        float movingVelocity = GetMaxMovementSpeed() * airborneFactor;

        // Handle Skill Timer and SpeedEnrage
        if (isEnraged)
        {
            movingVelocity *= SPEED_ENRAGE_SPEED_MOD;
        }

        // Handle Velocity X and Forces
        newVelocityX = currentInputX * movingVelocity;

        // The air brake multiplies newSpeedX by deaccelerationValue every step but keeps at least
        // half the moving speed in the input direction. With 0.9, speed 6.6 and input 1, the steps
        // give 5.94, 4.81, and never less than 3.3.
        if (brakeInAir)
        {
            newSpeedX = newSpeedX * deaccelerationValue;
            if (currentInputX > 0)
            {
                newVelocityX = Mathf.Max(newVelocityX * newSpeedX, movingVelocity * 0.5f * currentInputX);
            }
            else
            {
                newVelocityX = Mathf.Min(newVelocityX * newSpeedX, movingVelocity * 0.5f * currentInputX);
            }
        }

        // speedModifier is applied after the brake, and a grabbed boat has both axes zeroed.
        if (!isGrabbed)
        {
            myRigidbody2D.velocity = new Vector2(newVelocityX * speedModifier, myRigidbody2D.velocity.y);
        }
        else
        {
            myRigidbody2D.velocity = Vector2.zero;
        }

        // Mirror the boat to face the movement direction
        charController.FlipCharacterByMovementX(inputX);
    }

    public float GetMaxMovementSpeed()
    {
        return maxMovementSpeed;
    }

    // Move the boat on x-axis based on the input value for the other level types
    public void MoveXUnderwaterAndSpace(float inputX)
    {
        if (!handleInputX)
        {
            return;
        }

        // Reads the skill value on each call and ignores enrage, the airborne bonus, the air brake
        // and speedModifier.
        float maxMovementSpeed = boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.MOVEMENT_SPEED);
        float newVelocityX = currentInputX * maxMovementSpeed;

        myRigidbody2D.velocity = new Vector2(newVelocityX, myRigidbody2D.velocity.y);
        charController.FlipCharacterByMovementX(inputX);
    }

    // Called when the boat starts touching the water surface
    void OnTriggerEnter2D(Collider2D other)
    {
        // Landing is recognized only on the transition from not grounded.
        if (!grounded)
        {
            if (other.CompareTag("WaterAreaCollider"))
            {
                grounded = true;

                // Handle jump/falling animations
                if (!jumpRequested)
                {
                    charController.FinishJumpAnimation();
                }

                // Restarts the jump cooldown from the landing.
                jumpDelayTimer = 0f;
                // A landing after a jump or a fall fires the drop animation once.
                if (isFalling || isJumping)
                {
                    isFalling = false;
                    isJumping = false;

                    if (anim != null)
                    {
                        anim.SetTrigger(dropHashValue);
                    }

                    SetAttachmentAnim("drop");
                }

                // Landing ends any air brake and restores full horizontal speed.
                if (brakeInAir)
                {
                    brakeInAir = false;
                }

                newSpeedX = 1f;
            }
        }
    }

    // Called when the boat is no longer touching the water surface
    void OnTriggerExit2D(Collider2D other)
    {
        // Only surface levels leave the water this way; other types never set grounded through
        // triggers.
        if (currentLevelType == LevelConfigurations.LevelType.WATERSURFACE)
        {
            if (other.CompareTag("WaterAreaCollider"))
            {
                // While reviving, LiftBoat controls gravity and grounding.
                if (!revive)
                {
                    myRigidbody2D.gravityScale = defaultGravityScale;

                    // A sinking boat keeps its grounded state when it leaves the water trigger.
                    if (!isSinking)
                    {
                        grounded = false;
                        groundedDelayRunning = true;
                        groundedDelayTimer = 0f;

                        // Clamp the yVelocity going up when not grounded
                        if (!grounded && !setJumpVelocity)
                        {
                            if (myRigidbody2D.velocity.y > 2f)
                            {
                                myRigidbody2D.velocity = new Vector2(myRigidbody2D.velocity.x, 2f);
                            }
                        }
                    }
                }
            }
        }
    }

    void HandleJumpWatersurface()
    {
        // No surface jumps while sinking, sunken or grabbed.
        if (isSinking || isSunken || isGrabbed)
        {
            return;
        }

        // Phase two of a surface jump: within the delay window, the first step that still sees the
        // request while grounded applies the upward velocity; once the window passes, floating is
        // turned back on.
        if (setJumpVelocity)
        {
            if (jumpDelayTimer >= JUMP_DELAY_WATERSURFACE)
            {
                setJumpVelocity = false;
                waterFloatingObject.enabled = true;
            }
            else if (jumpRequested && grounded)
            {
                jumpRequested = false;
                fallCounter = 0f;
                grounded = false;

                if (boatHasAnimator && anim != null)
                {
                    // Clears a pending drop trigger so it does not fire during the new jump.
                    anim.ResetTrigger(dropHashValue);
                }

                SetAttachmentAnim("drop");

                myRigidbody2D.velocity = new Vector2(myRigidbody2D.velocity.x, jumpVelocity);
            }
        }

        // Phase one: after the cooldown, a grounded request opens the jump window and turns off
        // floating. The block above has already run this step, so the velocity is applied on a
        // later step.
        if (jumpRequested && grounded && jumpDelayTimer >= JUMP_DELAY_WATERSURFACE)
        {
            jumpDelayTimer = 0f;

            setJumpVelocity = true;
            waterFloatingObject.enabled = false;

            charController.StartJumpAnimation();
            isJumping = true;

            if (anim != null)
            {
                anim.SetTrigger("jumping");
            }

            SetAttachmentAnim("jumping");
        }
    }

    void HandleJumpUnderwaterAndSpace()
    {
        if (isSinking || isSunken)
        {
            return;
        }

        // Underwater and space jumps apply velocity at once with only a 0.1 second cooldown.
        if (jumpRequested && jumpDelayTimer >= JUMP_DELAY_UNDERWATER_AND_SPACE)
        {
            jumpDelayTimer = 0f;
            jumpRequested = false;

            myRigidbody2D.velocity = new Vector2(myRigidbody2D.velocity.x, jumpVelocity);
        }
    }

    // Brake the boat down after a collision, no braking while in the air
    void CollisionBrake(float collisionStrength)
    {
        // A sinking or sunken boat gets no brake, slowdown or shake.
        if ((isSinking || isSunken))
        {
            return;
        }
        // Do not apply brake while in the air
        if (jumpRequested == true || collisionStrength == 0f || grounded == false)
        {

        }
        else
        {
            myRigidbody2D.AddForce(Vector3.up * collisionStrength * collisionSlowdown);
        }

        // The input slowdown applies even without the push; with the default 0.8 it starts at 0.2
        // and recovers in 1.6 seconds.
        movementSlowdown = 1f - collisionSlowdown;

        camShake.ShakeCamera(0.5f, 60f, 0.75f);
    }

    // Handling the movement slowdown after a collision
    void CollisionBrakeHelper()
    {
        // Recovers by 0.5 per second and snaps to exactly 1 once reached.
        if (movementSlowdown < 1f)
        {
            movementSlowdown += Time.deltaTime * 0.5f;
        }
        else
        {
            movementSlowdown = 1f;
        }

        // Reviving overrides recovery and holds movement at zero.
        if (revive)
        {
            movementSlowdown = 0f;
        }
    }

    // Jumping
    public void RequestJump()
    {
        // On water-surface levels a jump can only be requested while grounded; elsewhere it is
        // always accepted.
        if (currentLevelType == LevelConfigurations.LevelType.WATERSURFACE)
        {
            if (grounded)
            {
                jumpRequested = true;
            }
        }
        else
        {
            jumpRequested = true;
        }
    }

    // Start the sinking sequence for the boat
    void StartSinking(float delay = 0f)
    {
        // Switches Update into the descent branch with its raycast.
        hasSinkingStarted = true;

        Singleton<HapticEffects>.SharedInstance().PlayBoatSinking();

        charController.PlaySinkingAnimation();

        // Disable throwing functions
        LevelController.instance.PauseFishingZone();
        // Throwing and fishing stay blocked until OnReviveFinished.
        charController.blockThrow = true;

        // Calculate water Y at the player's x-position
        waterSurfaceY = WaterManager.GetGlobalCurrentWaterY(myTransform.position.x);

        waterFloatingObject.enabled = false;
        // Halves horizontal speed, stops vertical motion and lowers gravity for a slow descent.
        myRigidbody2D.velocity = new Vector2(myRigidbody2D.velocity.x * 0.5f, 0f);
        myRigidbody2D.gravityScale = GRAVITY_SCALE_SINKING;

        // Disable collider
        boatCollider.isTrigger = true;

        // A zero delay shows the sinking effect at once; a positive delay shows it through the
        // coroutine; a negative delay never shows it.
        if (effectSinking != null)
        {
            if (delay == 0f)
            {
                effectSinking.SetActive(true);
            }
            else if (delay > 0f)
            {
                StartCoroutine(ShowSinkingParticleWithDelay(delay));
            }
        }

        charController.UnstickAllFish();
    }

    IEnumerator ShowSinkingParticleWithDelay(float delay)
    {
        // After the wait, the effect is shown only if the boat has not already reached the ground,
        // and the sinking physics are applied again.
        yield return new WaitForSeconds(delay);

        if (!isSunken)
        {
            effectSinking.SetActive(true);
        }

        waterFloatingObject.enabled = false;
        myRigidbody2D.velocity = new Vector2(myRigidbody2D.velocity.x * 0.5f, 0f);
        myRigidbody2D.gravityScale = GRAVITY_SCALE_SINKING;
    }

    // Stop all sinking animation and stuff
    void StopSinking()
    {
        // The sinking effect is optional, like the sunken effect.
        if (effectSinking != null)
        {
            effectSinking.SetActive(false);
        }
    }

    // Call once the boat touches the watersurface ground
    void Grounded()
    {
        // The revive popup appears 1.5 seconds after the boat touches the ground.
        charController.StopSinkingAnimation();
        StartCoroutine(ShowRevivePopup(1.5f));

        if (effectSunken != null)
        {
            effectSunken.SetActive(true);
        }
    }

    // Reviving to a new life
    void StartRevive()
    {
        // revive and godMode together freeze movement and block damage during the whole lift.
        movementSlowdown = 0f;
        revive = true;
        godMode = true;

        // As in Start and Grounded, the sunken effect is optional.
        if (effectSunken != null)
        {
            effectSunken.SetActive(false);
        }

        healthRefillTimer = 0f;
        // The lift starts two seconds later, through LiftBoatWaitForSeconds.
        StartCoroutine(LiftBoatWaitForSeconds(2f));

        groundedPosition = myTransform.position;

        // show life FXRevive
        GameObject effectLifebar = Instantiate(Resources.Load<GameObject>("Prefabs/FX/FX_Player/FX_Revive"));
        if (effectLifebar != null)
        {
            effectLifebar.transform.position = new Vector3(myTransform.position.x, ScreenInfo.cameraTop - effectLifebar.GetComponent<SpriteRenderer>().bounds.size.y / 2, 0f);
            Destroy(effectLifebar, 6f);
        }

        // Heal sound
        reviveSound = DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupIngameSFX", Camera.main.transform.position, 1f, null, 0, "SFX_Revive");

        // Music fades to silence over one second and returns to the saved volume over 0.25 seconds
        // when the revive sound ends.
        MasterAudio.FadeAllPlaylistsToVolume(0, 1f);
        PlayerSaveData psd = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
        if (reviveSound != null)
        {
            reviveSound.ActingVariation.SoundFinished += delegate
            {
                MasterAudio.FadeAllPlaylistsToVolume(psd.musicVolume, 0.25f);
            };
        }

        // Clears grabbing, slowdowns, the air brake and damage over time so the boat starts its
        // new life unaffected.
        isGrabbed = false;
        speedModifier = 1f;

        brakeInAir = false;
        newSpeedX = 1f;

        timeBasedSlowdown = false;
        isDamagedOverTime = false;
        slowdownTimer = 0f;
    }

    IEnumerator LiftBoatWaitForSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // Sets liftBoat, which hands control to LiftBoat through Update.
        charController.PlayStumbleAnimation();
        liftBoat = true;
    }

    void LiftBoat()
    {
        // Health refills linearly over one second, half after 0.5 seconds, and Lerp keeps it at
        // the maximum afterwards.
        healthRefillTimer += Time.deltaTime;
        health = Mathf.Lerp(0, boatConfig.healthMax, healthRefillTimer / 1f);
        UpdateHealthbar();

        // Gravity is zero and grounding is cleared every frame so physics does not fight the
        // scripted rise.
        myRigidbody2D.gravityScale = 0f;
        jumpRequested = false;
        grounded = false;

        // Rises at 2.5 units per second toward 1.9 above the water and finishes once past 1.5
        // above it. From 4 below the surface that is 5.5 units, about 2.2 seconds.
        if (myRigidbody2D.position.y < (waterSurfaceY + 1.5f))
        {
            myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(myRigidbody2D.position.x, waterSurfaceY + 1.9f, myTransform.position.z), Time.deltaTime * 2.5f);
        }
        else
        {
            OnReviveFinished();
        }

        // Cancels the stumble started when the lift began.
        charController.charAnimator.SetBool(Singleton<AnimationHashIDs>.SharedInstance().charStumblingBool, false);
    }

    void OnReviveFinished()
    {
        // Reverses the sinking and revive changes: gravity, a solid collider, floating, movement
        // and throwing.
        myRigidbody2D.gravityScale = defaultGravityScale;
        boatCollider.isTrigger = false;

        liftBoat = false;
        isSinking = false;
        isSunken = false;
        movementSlowdown = 1f;
        charController.blockThrow = false;
        hasSinkingStarted = false;
        waterFloatingObject.enabled = true;
        health = boatConfig.healthMax;

        charController.StartJumpAnimation();
        charController.ShowDynamite();

        // activate fishing again
        LevelController.instance.handleFishingSpots = true;

        // The camera resumes at once only if startCameraMovementAfterRevive is true.
        cameraScript.OnBoatRevived(startCameraMovementAfterRevive);
        playerInputController.handlePlayerControls = true;
        LevelController.instance.ResumeFishingZone();
        // Cleared last; the god mode timer in Update starts counting from here.
        revive = false;
    }

    public void InitCustomizations()
    {
        BoatCustomizationManager bcm = Singleton<BoatCustomizationManager>.SharedInstance();
        BoatSaveData boatSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().boatSaveData;

        // Boat customization
        for (int i = 0; i < 3; i++)
        {
            BoatCustomizationManager.BoatCustomGroupID boatCustomGroupID = (BoatCustomizationManager.BoatCustomGroupID)i;

            ItemConfigurations.BoatCustomization boatCustomization = boatSaveData.GetCustomizationItem(boatConfig.boatID, boatCustomGroupID);
            bcm.SetBoatCustomization(myGameObject, boatCustomGroupID, boatCustomization);
        }
    }

    public void SetRandomCustomizations()
    {
        BoatCustomizationManager bcm = Singleton<BoatCustomizationManager>.SharedInstance();
        BoatSaveData boatSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().boatSaveData;

        // Picks a random item per group, applies it and writes it into the save data.
        for (int i = 0; i < 3; i++)
        {
            BoatCustomizationManager.BoatCustomGroupID boatCustomGroupID = (BoatCustomizationManager.BoatCustomGroupID)i;

            ItemConfigurations.BoatCustomization boatCustomization = bcm.GetRandomGroupItem(boatCustomGroupID);
            bcm.SetBoatCustomization(myGameObject, boatCustomGroupID, boatCustomization);
            boatSaveData.SetCustomizationItem(boatConfig.boatID, boatCustomGroupID, boatCustomization);
        }
    }

    public void RemoveCustomizations(bool updateSaveData)
    {
        BoatCustomizationManager bcm = Singleton<BoatCustomizationManager>.SharedInstance();
        BoatSaveData boatSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().boatSaveData;

        // Applies UNKOWN to every group and writes it to the save data only when updateSaveData is
        // true.
        for (int i = 0; i < 3; i++)
        {
            BoatCustomizationManager.BoatCustomGroupID boatCustomGroupID = (BoatCustomizationManager.BoatCustomGroupID)i;

            bcm.SetBoatCustomization(myGameObject, boatCustomGroupID, ItemConfigurations.BoatCustomization.UNKOWN);

            if (updateSaveData)
            {
                boatSaveData.SetCustomizationItem(boatConfig.boatID, boatCustomGroupID, ItemConfigurations.BoatCustomization.UNKOWN);
            }
        }
    }

    public void SetAttachmentAnim(string animParameter)
    {
        BoatCustomizationManager bcm = Singleton<BoatCustomizationManager>.SharedInstance();

        // The animationType integers are refreshed on every call so the triggers play the
        // animation for the current customization.
        attachmentAnimFigurehead.SetInteger("animationType", bcm.GetCurrentAnimType(BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD));
        attachmentAnimStarboard.SetInteger("animationType", bcm.GetCurrentAnimType(BoatCustomizationManager.BoatCustomGroupID.STARBOARD));
        attachmentAnimStern.SetInteger("animationType", bcm.GetCurrentAnimType(BoatCustomizationManager.BoatCustomGroupID.STERN));

        // An empty parameter only syncs the integers, as Awake uses it.
        if (animParameter != string.Empty)
        {
            attachmentAnimFigurehead.SetTrigger(animParameter);
            attachmentAnimStarboard.SetTrigger(animParameter);
            attachmentAnimStern.SetTrigger(animParameter);
        }
    }

    public BoatConfig.BoatID GetBoatId()
    {
        return boatConfig.boatID;
    }

    void HandleAutoRepair()
    {
        if (isAutoRepairing)
        {
            // Repair adds autoRepairChance * 10 health per second; a chance of 0.3 gives 3 per
            // second, 15 over a 5 second phase.
            if (health > 0f && health < boatConfig.healthMax)
            {
                health += autoRepairChance * 10f * Time.deltaTime;

                if (!revive)
                {
                    attributeDisplay.boatAttributeIsActive = true;
                    // Health bar display is left alone while reviving, since LiftBoat refills
                    // health itself.
                    attributeDisplay.visualizeTimer = -1f;
                }

                UpdateHealthbar();
            }
            else
            {
                // Repair stops early when health is full or zero.
                isAutoRepairing = false;
                attributeDisplay.boatAttributeIsActive = false;
            }
        }
    }

    IEnumerator ShowRevivePopup(float seconds)
    {
        // After the delay the popup is shown with this object as listener, and the level is paused
        // if one is running.
        yield return new WaitForSeconds(seconds);

        popupRevive = PopupRevive.Create();
        popupRevive.SetEventHandler(this);
        Singleton<PopupManager>.SharedInstance().FadeInPopup(popupRevive);

        if (Singleton<LevelManager>.SharedInstance().isInLevel )
        {
            LevelController.instance.SetPause(true);
        }
    }

    void IPopupEventListener.OnPopupEvent(PopupBase popup, PopupEventState eventState)
    {
        // only handle the revive popup events
        if (popup is PopupRevive)
        {
            // Decline loses the level, accept starts the revive; either way the level is unpaused
            // only when no popups remain active.
            switch (eventState)
            {
                case PopupEventState.DECLINE_CLICKED:
                    LevelController.instance.OnLevelLost();

                    if (Singleton<LevelManager>.SharedInstance().isInLevel && Singleton<PopupManager>.SharedInstance().GetPopupsActiveCount() == 0)
                    {
                        LevelController.instance.SetPause(false);
                    }
                    break;

                case PopupEventState.ACCEPT_CLICKED:
                    this.StartRevive();

                    if (Singleton<LevelManager>.SharedInstance().isInLevel && Singleton<PopupManager>.SharedInstance().GetPopupsActiveCount() == 0)
                    {
                        LevelController.instance.SetPause(false);
                    }
                    break;
            }
        }
    }

    public void StartSkillTracking()
    {
        // Only one skill is tracked: speed enrage when available, otherwise auto repair. Each
        // needs a positive chance before its coroutine starts.
        if (boatConfig.GetIsSkillAvailable(BoatSkill.SkillID.SPEED_ENRAGE_CHANCE))
        {
            speedEnrageChance = boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.SPEED_ENRAGE_CHANCE);

            if (speedEnrageChance > 0f)
            {
                StartCoroutine(SkillSpeedEnrageTimerCoroutine());
            }
        }
        else if (boatConfig.GetIsSkillAvailable(BoatSkill.SkillID.AUTO_REPAIR_CHANCE))
        {
            autoRepairChance = boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.AUTO_REPAIR_CHANCE);

            if (autoRepairChance > 0f)
            {
                StartCoroutine(SkillAutoRepairTimerCoroutine());
            }
        }
    }

    IEnumerator SkillSpeedEnrageTimerCoroutine()
    {
        speedEnrageChance = boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.SPEED_ENRAGE_CHANCE);

        // Loops for the object's lifetime. Every 8 seconds it rolls against the chance; an enrage
        // lasts 15 + 15 * value * 2 seconds, so 0.2 gives 21 seconds, with no rolls meanwhile.
        while (true)
        {
            if (isEnraged)
            {
                float skillTime = speedEnrageTime + speedEnrageTime * boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.SPEED_ENRAGE_CHANCE) * 2;
                yield return new WaitForSeconds(skillTime);
                isEnraged = false;
                attributeDisplay.boatAttributeIsActive = false;
            }
            else
            {
                yield return new WaitForSeconds(speedEnrageCheckTime);
                isEnraged = Random.value < speedEnrageChance;

                if (isEnraged)
                {
                    attributeDisplay.boatAttributeIsActive = true;
                }
            }
        }
    }

    IEnumerator SkillAutoRepairTimerCoroutine()
    {
        autoRepairChance = boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.AUTO_REPAIR_CHANCE);

        // Loops for the object's lifetime, rolling every 8 seconds and ending each successful
        // repair phase after 5 seconds.
        while (true)
        {
            if (isAutoRepairing)
            {
                yield return new WaitForSeconds(autoRepairTime);
                isAutoRepairing = false;
                attributeDisplay.boatAttributeIsActive = false;
            }
            else
            {
                yield return new WaitForSeconds(autoRepairCheckTime);
                isAutoRepairing = Random.value < autoRepairChance;

                if (isAutoRepairing)
                {
                    attributeDisplay.boatAttributeIsActive = true;
                }
            }
        }
    }

    /// <summary>
    /// A grab is released by FreeBoat, by a lethal hit or by StartRevive.
    /// </summary>
    public void GrabBoat()
    {
        if (!isGrabbed)
        {
            isGrabbed = true;
        }
    }

    public bool GetIsGrabbed()
    {
        return isGrabbed;
    }

    public void FreeBoat()
    {
        isGrabbed = false;
    }

    public void FreezeBoat(CharBlockedHandler.BlockedType blockType, int actionsToUnfreeze)
    {
        // A second freeze while frozen is ignored; controls and the character animator stay off
        // until UnfreezeBoat.
        if (!isFrozen)
        {
            unfreezeActionCounter = 0;
            playerInputController.handlePlayerControls = false;
            charController.GetBlockedHandler().SetBlockedType(blockType);
            isFrozen = true;
            charController.GetBlockedHandler().StartBlockedFX();
            charController.GetBlockedHandler().SetBlockedSprites(0);
            charController.charAnimator.enabled = false;
            charController.CheckWeaponReset();

            if (!TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_FROZEN_PLAYER))
            {
                TutorialHintArrowCreator tutorialHintArrowCreator = gameObject.AddComponent<TutorialHintArrowCreator>();
                tutorialHintArrowCreator.hintID = TutorialHint.HintID.ARROW_FROZEN_PLAYER;
                tutorialHintArrowCreator.useCustomScale = true;
                tutorialHintArrowCreator.customScale = new Vector3(0.7f, 0.7f, 1f);
                tutorialHintArrowCreator.arrowOffset = new Vector3(0f, 50f, 0f);
            }

            // Truncated after scaling by difficulty, so 10 actions at 1.5 need 15.
            unfreezeActionsNeeded = (int)(actionsToUnfreeze * difficultyValue);
        }
    }

    public void OnPlayerUnfreezeAction()
    {
        // Actions count only while a blocked type is set.
        if (charController.GetBlockedHandler().usedBlockedType == CharBlockedHandler.BlockedType.NONE)
        {
            return;
        }

        unfreezeActionCounter++;

        int blockedSpriteCount = charController.GetBlockedHandler().GetUsedBlockedData().blockedSprites.Length;
        // Maps progress onto the blocked sprites: with 4 sprites and 10 actions needed, action 3
        // shows index 1 and action 10 shows index 4.
        int spriteIndex = (int)(unfreezeActionCounter * (((float)blockedSpriteCount) / ((float)unfreezeActionsNeeded)));
        charController.GetBlockedHandler().SetBlockedSprites(spriteIndex);

        if (unfreezeActionCounter >= unfreezeActionsNeeded)
        {
            UnfreezeBoat();
        }
    }

    public void UnfreezeBoat()
    {
        // Restores controls and the animator and clears the blocked type, which makes further
        // unfreeze actions do nothing.
        isFrozen = false;

        playerInputController.handlePlayerControls = true;
        charController.GetBlockedHandler().StartUnblockFX();
        charController.GetBlockedHandler().SetBlockedType(CharBlockedHandler.BlockedType.NONE);
        charController.charAnimator.enabled = true;
    }

    public void OnRepairKitCollected()
    {
        // A repair kit restores full health; at full health the bar hides.
        health = boatConfig.healthMax;
        UpdateHealthbar();
    }

    public void DeaccelerateInAir(float brakeValue)
    {
        // Works only in the air, and only the first call per flight sets the brake value; landing
        // clears it.
        if (!grounded)
        {
            if (!brakeInAir)
            {
                brakeInAir = true;
                deaccelerationValue = brakeValue;
            }
        }
    }

    public void ModifyGravity(float gravityMod)
    {
        // Relative to the default of 3, so 0.5 gives 1.5; trigger exit and revive reset it to the
        // default.
        myRigidbody2D.gravityScale = defaultGravityScale * gravityMod;
    }

    public void SetBoatSpeedMod(float slowDownMod, float duration = 0f)
    {
        speedModifier = slowDownMod;

        // Without a positive duration, or while god mode is on, no timer starts and the modifier
        // stays until replaced or reset by StartRevive.
        if (duration > 0f && !godMode)
        {
            slowdownTimer = duration;
            timeBasedSlowdown = true;
        }
    }

    public void ChangePlayerColor(Color newColor, float duration)
    {
        // Ignored while a tint is still running; a duration of 0 is cleared by Update on the next
        // frame.
        if (coloredTimer != 0f)
        {
            return;
        }

        SpriteRenderer[] spriteRenderers = charController.GetComponentsInChildren<SpriteRenderer>();
        if (spriteRenderers != null && spriteRenderers.Length > 0)
        {
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].color = newColor;
            }
        }

        coloredTimer = duration;
    }

    void RestoreOriginalColors()
    {
        SpriteRenderer[] spriteRenderers = charController.GetComponentsInChildren<SpriteRenderer>();
        if (spriteRenderers != null && spriteRenderers.Length > 0)
        {
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].color = Color.white;
            }
        }
    }

    public void DamageOverTime(float damageValue, float timeValue)
    {
        // Ignored while already active or in god mode. The per-frame damage uses this frame's
        // delta, so 30 at 0.016 seconds deals 0.48 per frame before armor.
        if (!isDamagedOverTime && !godMode)
        {
            isDamagedOverTime = true;
            damageOverTimeValue = damageValue * Time.deltaTime;
            damagedOverTimeTimer = timeValue;
        }
    }

    public PlayerAttachmentPoint GetPlayerAttachmentPoint()
    {
        return playerAttachmentPoint;
    }

    public void CreateSpecialPlayerFX(GameObject fxObject, float lifeTime = 0f, bool isLoopingFx = true)
    {
        if (fxObject != null)
        {
            // Non-looping effects create a new instance each call, placed one unit above the
            // attachment offset and in front at z -1, destroyed after lifeTime.
            if (!isLoopingFx)
            {
                GameObject specialFX = Instantiate(fxObject);
                specialFX.transform.SetParent(transform);
                specialFX.transform.localPosition = new Vector3(GetPlayerAttachmentPoint().GetOffset().x, GetPlayerAttachmentPoint().GetOffset().y + 1f, -1f);

                Destroy(specialFX, lifeTime);
            }
            else
            {
                // Looping effects reuse one cached instance, reactivated on later calls.
                if (playerSpecialFXObj == null)
                {
                    playerSpecialFXObj = Instantiate(fxObject);
                    playerSpecialFXObj.transform.SetParent(transform);
                    playerSpecialFXObj.transform.localPosition = new Vector3(GetPlayerAttachmentPoint().GetOffset().x, GetPlayerAttachmentPoint().GetOffset().y + 1f, -1f);
                }
                else
                {
                    playerSpecialFXObj.SetActive(true);
                }
            }
        }
    }

    public void RemoveSpecialPlayerFX()
    {
        // Only deactivates the looping effect so CreateSpecialPlayerFX can show it again.
        if (playerSpecialFXObj != null)
        {
            if (playerSpecialFXObj.activeSelf)
            {
                playerSpecialFXObj.SetActive(false);
            }
        }
    }
}
