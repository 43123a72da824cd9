/*
 * Runs one fish's life in a Unity scene: health, armor, damage over time, fear, freezing,
 * confusion, death, collection and reuse from a pool. Awake caches components and quest flags,
 * Start rolls health and fearfulness and starts the behaviour coroutine, and Update decays fear,
 * applies pending damage over time to armor first and then to health, and runs the confusion and
 * instant-kill timers. Damage arrives through ReceiveDamage or InstantKill and ends in OnDying,
 * which counts achievements, combo and quests and tells the spawner. CollectFish fades the fish
 * out, OnRemoveFish parks it in the level pool or destroys it, and OnSpawn resets it for reuse.
 * All of these share currentFishState, and most entry points do nothing once it is DEAD.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using System.Collections.Generic;
/// <summary>
/// Awake calls fishMovement.GetMaxSpeed straight away, so the required FishMovement must be on the
/// same object.
/// </summary>
[RequireComponent (typeof(FishMovement))]
public class FishController : MonoBehaviour
{

    /// <summary>
    /// Awake matches a fish's id against the quest fish attributes, and OnDying checks PIRANHA and
    /// SHARK for achievements; _UNKOWN is the default of fishID.
    /// </summary>
    public enum FishID
    {
        _UNKOWN = -1,
        BASS,
        RAINBOWFISH,
        SHARK,
        BIG_BAD,
        SALMON,
        PIRANHA,
        NICE_GUY,
        ORANGE,
        CATFISH,
        LITTLE,
        SWORD,
        SCULPINS,
        JELLYFISH,
        BOSSFISH,
        BOSS_HATCHLING,
        KOI,
        BLOWFISH,
        SQUID,
        _MAX
    }

    /// <summary>
    /// Left at _UNKOWN, the fish matches no quest attribute entry whose id is set to a real
    /// species.
    /// </summary>
    public FishID fishID = FishID._UNKOWN;
    public string fishIconName;
    /// <summary>
    /// Awake compares this with the selected quest's questFishId; a quest with an empty questFishId
    /// accepts any fish whose fishID matches an attribute entry.
    /// </summary>
    public string questID = string.Empty;
    /// <summary>
    /// Current hit points. Damage and healing clamp it to 0..maxHealth, and it is refilled to
    /// maxHealth in Awake, Start, OnSpawn and OnBossSpawn.
    /// </summary>
    private float health;
    /// <summary>
    /// When false, ReceiveDamage, AddFear, InstantFear, Freeze and InstantKill return early, and
    /// Update skips damage over time unless armorDeactivated is set.
    /// </summary>
    private bool isMortal = true;
    /// <summary>
    /// Set in Awake and passed as the last argument of the MasterAudio call in CollectFish.
    /// </summary>
    private string collectSoundName;

    /// <summary>
    /// Inspector value that seeds the real maximum: Start rerolls it by ±10% and multiplies it by
    /// healthModifier, so 5 with a roll of 1.1 and a modifier of 2 becomes 11.
    /// </summary>
    [Range(1f, 250f)]
    public float maxHealth = 5f;

    // ARMOR
    [Range(0f, 99f)]
    public float armor;
    /// <summary>
    /// Handed to the combo on death; ordinary fish are capped at 2 there, and bosses pass the full
    /// value.
    /// </summary>
    public int scoreValue = 1;
    /// <summary>
    /// Multiplies baseMaxHealth in Start and again in OnSpawn, so a change takes effect at the next
    /// spawn and does not compound.
    /// </summary>
    [HideInInspector]
    public float healthModifier = 1f;
    /// <summary>
    /// Scales the flat armor that ReceiveDamage subtracts from instant hits.
    /// </summary>
    [HideInInspector]
    public float armorModifier = 1f;

    // --------------------
    // Behaviour
    // --------------------
    public float behaviourDelay = 5f;
    /// <summary>
    /// Starts with the FishBehaviourNormal components found in Awake and grows through
    /// OnAbilitySet. Behaviours found in Awake get no weight entry, so the two lists line up by
    /// index only when every behaviour came through OnAbilitySet.
    /// </summary>
    private List<FishBehaviourNormal> fishBehaviourArray;
    /// <summary>
    /// One weight per behaviour added by OnAbilitySet, summed into totalBehaviourChance for the
    /// weighted pick in StartFishBehaviour.
    /// </summary>
    private List<float> fishBehaviourWeights;
    /// <summary>
    /// The behaviour now running, or null when none is running. Most state changes cancel it before
    /// they switch state.
    /// </summary>
    private FishBehaviourNormal currentFishBehaviour;
    /// <summary>
    /// Read only to set canHide in Awake.
    /// </summary>
    private FishHideBehaviour hideBehaviour;
    /// <summary>
    /// Added once to the next wait in UpdateFishBehaviour and then cleared, so it delays one pick
    /// only.
    /// </summary>
    private float behaviourExtraTimeDelay;
    // --------------------
    // Fear
    [SerializeField]
    private float fearCooldownModifier = 0.1f;
    /// <summary>
    /// Start scales this by a random 0.25..1.25 and caps it at 1. It is both the fear added per
    /// scare and the margin of the flee threshold 1 - fearfulness. A fish at 0 ignores fear and
    /// instant kills.
    /// </summary>
    [Range(0f, 1f)]
    [SerializeField]
    private float fearfulness = 0.1f;
    /// <summary>
    /// Grows in AddFear and InstantFear and falls in Update by fearCooldownModifier per second;
    /// reset to 0 on spawn.
    /// </summary>
    private float fear;
    /// <summary>
    /// Extra factor on the fear added per scare, applied together with the weapon's own multiplier.
    /// </summary>
    public float fearMultipier = 1f;
    /// <summary>
    /// Minimum real-time gap in seconds between two flee starts, checked in StartFlee.
    /// </summary>
    private float fearFleeDelay = 0.4f;
    /// <summary>
    /// Realtime-since-startup stamp of the last flee, compared against fearFleeDelay.
    /// </summary>
    private float lastFearedTime;
    /// <summary>
    /// Set when the fish is collected and cleared by OnSpawn.
    /// </summary>
    [HideInInspector]
    public bool isCollected;

    /// <summary>
    /// Instantiated once in Awake as a child of the fish, then kept stopped until collection.
    /// </summary>
    [SerializeField]
    private GameObject fxCollect;
    /// <summary>
    /// Duration plus start lifetime gives the time the last particle needs to finish, so
    /// StartCollectFx stops and clears only after it has played out.
    /// </summary>
    private ParticleSystem fxCollectSystem;
    private float collectFxTime;
    /// <summary>
    /// When set, FadeOut shows bonusContainer and grows it as the fish shrinks. OnSpawn clears it
    /// and hides the container.
    /// </summary>
    private bool bonusWeightBool;
    private GameObject bonusContainer;

    /// <summary>
    /// Both clip values are recomputed from the main camera in Awake. OnSpawn uses them to keep the
    /// fish's depth inside the visible range.
    /// </summary>
    private float camFarClipPlane = 89.9f;
    private float camNearClipPlane = 0.3f;

    /// <summary>
    /// Required component that receives every movement request: flee, surface, situation, confusion
    /// stop and spawn.
    /// </summary>
    private FishMovement fishMovement;
    private DamageParticleManager dmgParticleManager;
    [HideInInspector]
    public WeaponID currentDamagedWeaponID;
    /// <summary>
    /// Shared state that gates nearly every public method. DEAD stays until OnSpawn assigns NORMAL
    /// directly.
    /// </summary>
    private FishController.State currentFishState;

    /// <summary>
    /// When true, OnRemoveFish parks the fish in the level pool instead of destroying it.
    /// </summary>
    private bool isHandledInPool;
    /// <summary>
    /// Marks a fish already parked in the pool, so a second OnRemoveFish returns at once. OnSpawn
    /// clears it.
    /// </summary>
    private bool isInFishPool;

    /// <summary>
    /// Every MonoBehaviour on the fish and its children at Awake, this controller included.
    /// SetActiveComponents(false) therefore also stops this Update.
    /// </summary>
    private List<MonoBehaviour> allComponents;
    private bool isActiveComponents;

    private Transform myTransform;
    private FishCustomization fishCustomization;

    private CheckFishHealth checkFishHealth;
    public Animator anim;
    private AnimationHashIDs animHash;
    private SpriteRenderer[] spriteRenderers;

    /// <summary>
    /// Current sprite alpha. FadeOut drives it to 0, and OnSpawn restores 1, or ghostAlpha for
    /// ghost fish.
    /// </summary>
    private float alpha;
    private float ghostAlpha;

    /// <summary>
    /// defaultScale is the size at Awake, or the boss size after OnBossSpawn. scale is the working
    /// value that FadeOut shrinks.
    /// </summary>
    private Vector3 defaultScale;
    private Vector3 scale;
    /// <summary>
    /// At 2.5 times the scale, FadeOut drops alpha by 2.5 per second, so a normal fish fades in 0.4
    /// s; a boss's speed equals its scale, so it fades in 1 s.
    /// </summary>
    private Vector3 scaleFadeOutSpeed;

    /// <summary>
    /// Level-time stamp of the last hit animation. With hitDelay, the hit trigger fires at most
    /// once every 0.4 s.
    /// </summary>
    private float lastHitTime;
    private float hitDelay = 0.4f;

    [SerializeField]
    private bool isUseableForSituation;
    [SerializeField]
    private bool isHuntable = true;

    /// <summary>
    /// Exposed only through MaxBubbleEmissionRate.
    /// </summary>
    [SerializeField]
    private int maxBubbleEmissionRate = 10;
    /// <summary>
    /// The first in-order pick uses index 0 without advancing the order index.
    /// </summary>
    private bool isFirstBehaviourUse = true;

    private int bubblesInUse;
    /// <summary>
    /// True when a FishHideBehaviour was found in Awake.
    /// </summary>
    private bool canHide;
    private bool isPrey;
    private bool inSituation;
    /// <summary>
    /// Spawner to notify on death and on removal; set by OnSpawn.
    /// </summary>
    private FishSpawnerBase fishSpawner;

    private Rigidbody2D myRigidbody2D;
    private BoxCollider2D bodyCollider;
    /// <summary>
    /// Pending damage over time. The armored path in Update spreads it over the remaining
    /// dotEffectTime, while the unarmored path treats it as damage per second.
    /// </summary>
    private float dotDamage;
    /// <summary>
    /// Seconds of damage over time left. Update counts it down and ends the effect at 0.
    /// </summary>
    private float dotEffectTime;
    private DamageType damageType;
    /// <summary>
    /// The type in force before the latest change. OnDying reads it for the electroshock and stun
    /// achievements.
    /// </summary>
    private DamageType lastDamageType;
    /// <summary>
    /// Default and poisoned health-bar colors. UpdateDamageType switches to the poisoned one, and
    /// the end of an unarmored effect switches back.
    /// </summary>
    private Color healthbarColorDefault = new Color(0.89f, 0f, 0f);
    private Color healthbarColorPoisoned = new Color(0.76f, 0.85f, 0f);

    /// <summary>
    /// Found by child name in Awake. Start uses it without a null check, so the child must exist.
    /// </summary>
    private ProgressBar healthbar;
    /// <summary>
    /// Full armor value; TriggerArmor replaces it, and the bar shows current divided by this.
    /// </summary>
    public float armorMaxValue = 10f;
    private float armorCurrentValue = 10f;
    /// <summary>
    /// A clone of the health bar made by InitializeArmor when usesArmor is set, otherwise null.
    /// Several methods check for null before touching armor.
    /// </summary>
    private ProgressBar armorBar;
    public Sprite armorIconSprite;
    /// <summary>
    /// Icon children created hidden and shown only by TriggerArmor and TriggerImmuneIcon.
    /// </summary>
    private GameObject armorIconReference;
    private GameObject immuneIconReference;
    /// <summary>
    /// Added to the bar width to place the armor icon to the right of the armor bar.
    /// </summary>
    public float armorIconOffsetX;

    /// <summary>
    /// True while ShowImmuneIcon runs, so a second trigger cannot start an overlapping one.
    /// </summary>
    private bool immuneIconVisible;

    private GroupParticleController fishExtraParticleController;
    /// <summary>
    /// True while an UpdateFishBehaviour loop is alive. Start, RestartBehaviour and OnSpawn check
    /// it so only one loop runs at a time.
    /// </summary>
    private bool isUpdatingBehaviour;

    private bool behaviourAllowed = true;
    /// <summary>
    /// useBehavioursInOrder replaces the weighted pick with a cycle through the behaviours;
    /// behavioursInOrderIndex holds the position in that cycle.
    /// </summary>
    private bool useBehavioursInOrder;
    private int behavioursInOrderIndex;
    /// <summary>
    /// Quest manager of the running level, fetched in Awake and read again in OnDying and
    /// CollectFish.
    /// </summary>
    private QuestManager questManager;

    /// <summary>
    /// Set at the end of Start. Before that, ReceiveDamage, Freeze and OnStartConfuced ignore
    /// calls, and OnSpawn skips its reset block.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// Length of the first wait when delayFirstBehaviour is set; OnBossSpawn sets both.
    /// </summary>
    private float delayFirstBehaviourValue = 6f;
    /// <summary>
    /// Set by StopBehaviours to block every later behaviour start until OnSpawn clears it.
    /// </summary>
    private bool neverUpdateBehavioursAgain;

    /// <summary>
    /// 1 while frozen and read by IsForzen. Unfreeze clears it only when a behaviour was running,
    /// and OnSpawn clears it always.
    /// </summary>
    [Range(0f, 1f)]
    [SerializeField]
    private float freezeValue;
    /// <summary>
    /// Instantiated once on the first freeze, then reused through the iceblock reference.
    /// </summary>
    [SerializeField]
    private GameObject iceBlockPrefab;
    private GameObject iceblock;
    /// <summary>
    /// IceblockBehaviour on the ice block, given this fish as myFish and started again on each
    /// freeze.
    /// </summary>
    public IceblockBehaviour ibb;
    public GameObject iceBreakFX;
    /// <summary>
    /// Margins in world units added to the collider size before the ice block is scaled to fit.
    /// </summary>
    [SerializeField]
    private float iceScaleAddX = 0.6f;
    [SerializeField]
    private float iceScaleAddY = 1f;
    /// <summary>
    /// Found by path in Awake and may be null; the ice block then hangs from the fish root instead.
    /// </summary>
    private Transform iceBlockContainer;
    private float baseSpeed;

    public bool debugThisFishMarker = false;
    public bool usesArmor;
    /// <summary>
    /// armorActive means full armor absorbing hits. armorInitialized means the bar is still filling
    /// after TriggerArmor, and hits are ignored meanwhile. armorIsSet marks that InitializeArmor
    /// has run. armorDeactivated is set by DestroyArmor.
    /// </summary>
    private bool armorActive;
    private bool armorInitialized;
    private bool armorIsDestroyed;
    private bool armorIsSet;
    private bool armorDeactivated;

    private bool isGhostFish;
    private bool fishHasDot;
    /// <summary>
    /// While true, fear and confusion are refused.
    /// </summary>
    private bool isEscaping;
    private BossZone bossZone;
    private bool isBossFish;

    /// <summary>
    /// Makes the first wait of the behaviour loop use delayFirstBehaviourValue instead of a random
    /// delay.
    /// </summary>
    private bool delayFirstBehaviour;
    /// <summary>
    /// Sum of fishBehaviourWeights, rebuilt on every OnAbilitySet; it scales the random draw in
    /// StartFishBehaviour.
    /// </summary>
    private float totalBehaviourChance;

    /// <summary>
    /// Seconds of confusion left. OnDying also reads it to check whether the fish died while
    /// confused.
    /// </summary>
    private float confusionTimer;

    /// <summary>
    /// Armed by InvokeInstantKill; instantKillTimer then counts down in Update to the kill.
    /// </summary>
    private bool invokeInstantKill;
    private float instantKillTimer;
    /// <summary>
    /// Max health before healthModifier, kept so each respawn can recompute maxHealth from it.
    /// </summary>
    private float baseMaxHealth;

    /// <summary>
    /// Set in Awake from the selected quest. Only quest fish count progress in OnDying and
    /// CollectFish.
    /// </summary>
    public bool isQuestFish
    {
        get;
        set;
    }

    /// <summary>
    /// Reset to false in Awake and OnSpawn.
    /// </summary>
    public bool isOutOfFishingZone
    {
        get;
        set;
    }

    //initialize
    void Awake()
    {
        // Steps run in order: fishMovement must be cached before its speed is read, and the quest
        // manager before the quest checks at the end. The early return when quests are off leaves
        // isQuestFish false.
        myTransform = transform;

        fishBehaviourArray = new List<FishBehaviourNormal>();
        fishBehaviourArray.AddRange(GetComponents<FishBehaviourNormal>());
        fishBehaviourWeights = new List<float>();
        hideBehaviour = GetComponent<FishHideBehaviour>();

        fishMovement = GetComponent<FishMovement>();

        baseSpeed = fishMovement.GetMaxSpeed();

        currentFishState = FishController.State.NORMAL;

        // Only the first Animator among the children is used for every state flag and trigger.
        anim = GetComponentInChildren<Animator>();
        animHash = AnimationHashIDs.SharedInstance();

        bodyCollider = GetComponentInChildren<BoxCollider2D>();
        dmgParticleManager = GetComponent<DamageParticleManager>();

        fishCustomization = GetComponent<FishCustomization>();

        // Seeded here so the value is set before Start, which rerolls it with jitter.
        baseMaxHealth = maxHealth;
        health = maxHealth;
        lastHitTime = 0.0f;

        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        ghostAlpha = 0.5f;
        alpha = 1f;

        defaultScale = myTransform.localScale;
        scale = defaultScale;
        // Fade speed tied to scale, so FadeOut takes 0.4 s whatever the fish's size.
        scaleFadeOutSpeed = scale * 2.5f;
        collectSoundName = "SFX_Collect_Fish";

        // May come back null; CreateIceBlock then falls back to the fish transform.
        iceBlockContainer = myTransform.Find("BodyGO/IceBlockContainer");

        isOutOfFishingZone = false;
        canHide = hideBehaviour != null;

        allComponents = new List<MonoBehaviour>();
        // Includes this controller and every behaviour, which SetActiveComponents and OnBossSpawn
        // rely on.
        allComponents.AddRange(GetComponentsInChildren<MonoBehaviour>());

        // Resolved once here; the quest checks below and in OnDying use it without a null check.
        questManager = QuestSystem.SharedInstance().GetQuestManger(LevelManager.SharedInstance().GetRunningLevel());

        healthbar = CalriVel.GetChildByName(this.gameObject, "Healthbar").GetComponent<ProgressBar>();
        checkFishHealth = GetComponentInChildren<CheckFishHealth>();

        // The far limit is shifted by the camera's z so that OnSpawn's wrapped depth stays in
        // view. For example, a far plane of 100 and a camera at z -10 give 89.99, and a near plane
        // of 0.3 gives 0.31.
        camFarClipPlane = Camera.main.farClipPlane + Camera.main.transform.position.z - 0.01f;
        camNearClipPlane = Camera.main.nearClipPlane + 0.01f;

        // The collect effect is created once, then stopped and cleared so it plays only on
        // collection. The first SpriteRenderer inside it becomes bonusContainer, hidden until
        // FadeOut shows it.
        if (fxCollect)
        {
            GameObject fx = Instantiate(fxCollect, myTransform.position, Quaternion.identity) as GameObject;
            fx.transform.parent = this.gameObject.transform;
            fx.transform.localPosition = Vector3.zero;
            fxCollectSystem = fx.GetComponentInChildren<ParticleSystem>();
            collectFxTime = fxCollectSystem.duration + fxCollectSystem.startLifetime;
            fxCollectSystem.Stop();
            fxCollectSystem.Clear();
            bonusContainer = fx.GetComponentInChildren<SpriteRenderer>().gameObject;
            bonusContainer.SetActive(false);
        }

        myRigidbody2D = GetComponent<Rigidbody2D>();
        if (!questManager.useQuests)
            return;

        Quest quest = questManager.selectedQuest;
        // With allFishAsQuestFish, every fish in the level is a quest fish whatever its id.
        if (questManager.selectedQuest.allFishAsQuestFish)
        {
            isQuestFish = true;
        }
        else
        {
            // A fish qualifies when an entry has its fishID and the quest either names no
            // questFishId or names this fish's questID. Null entries are skipped, and a second
            // match only sets the flag again.
            for (int i = 0; i < questManager.selectedQuest.questFishAttributeArray.Length; i++)
            {
                Quest.QuestFishAttribute fishAttributes = questManager.selectedQuest.questFishAttributeArray[i];
                if (fishAttributes == null || fishAttributes.fishId != fishID)
                    continue;

                if (questManager.selectedQuest.questFishId.Equals(string.Empty) || questID.Equals(questManager.selectedQuest.questFishId))
                    isQuestFish = true;
            }
        }
    }

    void Start ()
    {
        // Only non-boss fish with behaviours found in Awake start the loop here. Bosses start it
        // through StartBossBehaviours, and later spawns through OnSpawn.
        if (fishBehaviourArray != null && fishBehaviourArray.Count > 0 && !isBossFish)
        {
            totalBehaviourChance = 0f;
            if (!isUpdatingBehaviour && !isBossFish)
                StartCoroutine(UpdateFishBehaviour());
        }

        healthbar.SetBarColor(healthbarColorDefault);

        // Armored fish get their armor bar cloned from the health bar before the bars are first
        // drawn.
        if (usesArmor)
        {
            InitializeArmor();
        }

        // Jitter of ±10%: a base of 5 becomes 4.5 to 5.5 before healthModifier is applied.
        baseMaxHealth = maxHealth * Random.Range(0.9f, 1.1f);
        maxHealth = baseMaxHealth * healthModifier;
        health = maxHealth;

        // Run at full health, this hides the bar for an unarmored ordinary fish.
        UpdateHealthbar(false);
        // A base of 0.1 becomes 0.025 to 0.125. A base of 0.9 can reach 1.125, which is capped at
        // 1; the flee threshold is then 0, and the very first AddFear makes the fish flee.
        fearfulness = Mathf.Min(1f, fearfulness * Random.Range(0.25f, 1.25f));
        isInitialized = true;

        if (isBossFish && bossZone != null)
            healthbar.CreateBossBar(bossZone.bossBarSprite, bossZone.bossBarIcon);

        // InitializeArmorIcon needs the ArmorBar child, so it does nothing unless InitializeArmor
        // created one.
        if (armorIconSprite != null && !isBossFish)
            InitializeArmorIcon(armorIconSprite);
    }

    public void SetScoreValue(int score)
    {
        scoreValue = score;
    }

    public void SetFishState(FishController.State value, bool isNormalBehaviour)
    {
        // DEAD is never left here; only OnSpawn can revive the fish.
        if (currentFishState == State.DEAD)
        {
            return;
        }

        // A change made from outside cancels the running behaviour. Passing true lets a behaviour
        // set its own state without cancelling itself.
        if (!isNormalBehaviour && currentFishBehaviour)
        {
            currentFishBehaviour.CancelBehaviour();
        }
        currentFishState = value;
    }

    public FishController.State GetFishState()
    {
        return currentFishState;
    }

    /// <summary>
    /// Setting true also marks the fish as parked, so OnRemoveFish ignores it until OnSpawn clears
    /// isInFishPool.
    /// </summary>
    public void SetIsHandledInPool(bool value)
    {
        if (value)
            isInFishPool = true;

        isHandledInPool = value;
    }

    public bool IsUseableForSituation
    {
        get
        {
            return isUseableForSituation;
        }
    }

    public bool IsHuntable
    {
        get
        {
            return isHuntable;
        }
    }

    public bool IsPrey
    {
        get
        {
            return isPrey;
        }
        set
        {
            isPrey = value;
        }
    }

    public int MaxBubbleEmissionRate
    {
        get
        {
            return maxBubbleEmissionRate;
        }
    }

    public DamageType DamageType
    {
        get
        {
            return damageType;
        }
    }

    public FishBehaviour CurrentFishBehaviour
    {
        get
        {
            return currentFishBehaviour;
        }
    }

    public bool IsMortal
    {
        set
        {
            isMortal = value;
        }
    }

    public float Alpha
    {
        get
        {
            return alpha;
        }
    }

    public BoxCollider2D BodyCollider
    {
        get
        {
            return bodyCollider;
        }
    }

    public DamageParticleManager GetDamageParticleManager ()
    {
        return dmgParticleManager;
    }

    /// <summary>
    /// Reads freezeValue rather than the state, so it stays true after OnDying removes the ice.
    /// </summary>
    public bool IsForzen ()
    {
        return freezeValue > 0f;
    }

    /// <summary>
    /// Toggles every cached MonoBehaviour except the floating component, velocity is zeroed on
    /// disable, the collider follows only when enableCollider is set, and the animator always
    /// follows.
    /// </summary>
    public void SetActiveComponents(bool value, bool enableCollider = true)
    {
        isActiveComponents = value;

        for (int i = 0; i < allComponents.Count; i++)
        {
            if (allComponents[i] != fishMovement.waterFloatingObject)
                allComponents[i].enabled = isActiveComponents;
        }

        if (!value)
            myRigidbody2D.velocity = Vector2.zero;

        if (enableCollider)
            bodyCollider.enabled = value;

        anim.enabled = value;
    }

    public bool GetIsActiveComponents ()
    {
        return isActiveComponents;
    }

    public Transform GetMyTransform ()
    {
        return myTransform;
    }

    public bool CheckBossFish ()
    {
        return isBossFish;
    }

    // -------------------------

    //update fish
    void Update()
    {
        // Fear decays only for a living fish. At the default of 0.1 per second, a fear of 1 takes
        // 10 s to reach 0.
        if (currentFishState != State.DEAD)
        {
            if (fear > 0f)
            {
                fear -= Time.deltaTime * fearCooldownModifier;

                // When fear runs out, a hiding behaviour is cancelled and a fearful fish goes back
                // to NORMAL at normal speed.
                if (fear <= 0f)
                {
                    if (currentFishBehaviour && currentFishBehaviour.FishState == State.HIDE)
                    {
                        currentFishBehaviour.CancelBehaviour();
                    }

                    if (currentFishState == State.FEAR)
                    {
                        currentFishState = FishController.State.NORMAL;
                        fishMovement.ChangeMaxSpeed();
                    }
                }
            }

            // Catches a FEAR state entered while fear was already at or below zero, which the
            // decay block above skips.
            if (fear <= 0f && currentFishState == State.FEAR)
            {
                currentFishState = FishController.State.NORMAL;
                fishMovement.ChangeMaxSpeed();
            }
        }

        // && binds tighter than ||, so this runs for a living mortal fish, or whenever
        // armorDeactivated is set.
        if (currentFishState != State.DEAD && isMortal || armorDeactivated)
        {
            if (armorActive)
            {
                // Runs only while the armor still holds value and has finished filling.
                if (dotEffectTime > 0f && health > 0f && armorCurrentValue > 0f && !armorInitialized)
                {
                    // With armor active the remaining dotDamage is spread over the remaining
                    // dotEffectTime, e.g. 10 damage over 2 s at 0.02 s per frame takes 0.1 per
                    // frame.
                    float tickDamage = (Time.deltaTime / dotEffectTime) * dotDamage;
                    float damageAfterArmor = 0f;
                    // Clamped so the last frame cannot take more than is left: with 0.01 s
                    // remaining and a 0.02 s frame the factor is 2, and the tick is cut to
                    // dotDamage.
                    tickDamage = Mathf.Clamp(tickDamage, 0f, dotDamage);
                    dotDamage -= tickDamage;
                    // Overflow is measured against the armor before this tick; a tick of 3 against
                    // armor 1 passes 2 to health if the armor breaks.
                    damageAfterArmor = tickDamage - armorCurrentValue;

                    armorCurrentValue = armorCurrentValue - tickDamage;

                    // When the armor breaks, the whole effect ends and any undealt dotDamage is
                    // dropped.
                    if (armorCurrentValue > 0f)
                    { 
                        dotEffectTime -= Time.deltaTime;
                    }
                    else
                    {
                        dotEffectTime = 0f;
                        dotDamage = 0f;
                        armorCurrentValue = 0f;
                        OnArmorDestroyed();

                        if (damageAfterArmor > 0f)
                        {
                            health = health - damageAfterArmor;

                            if (health <= 0f)
                            {
                                health = 0f;
                                OnDying();
                            }
                            UpdateHealthbar(false);
                        }
                    }

                    // While fishHasDot is true, ReceiveDamage does not replace the running effect.
                    if (damageType != DamageType.NORMAL && dotEffectTime > 0f)
                    {
                        fishHasDot = true;
                    }

                    if (damageType != DamageType.NORMAL && dotEffectTime <= 0f)
                    {
                        damageType = DamageType.NORMAL;
                        lastDamageType = DamageType.NORMAL;
                        fishHasDot = false;
                    }

                    UpdateArmorbar(false);
                }
            }
            else
            {
                // Without armor, dotDamage is applied per second: 4 over an effect time of 3 s
                // deals about 12 in total.
                if (dotEffectTime > 0f && health > 0f)
                {
                    float tickDamage = Time.deltaTime * dotDamage;

                    // Keeps a negative dotDamage from healing the fish.
                    tickDamage = Mathf.Max(0f, tickDamage);
                    health = health - tickDamage;

                    if (health > 0f)
                    {
                        dotEffectTime -= Time.deltaTime;
                    }
                    else
                    {
                        dotEffectTime = 0f;
                        dotDamage = 0f;
                        health = 0f;
                        OnDying();
                    }
                    if (damageType != DamageType.NORMAL && dotEffectTime > 0f)
                    {
                        fishHasDot = true;
                    }

                    if (damageType != DamageType.NORMAL && dotEffectTime <= 0f)
                    {
                        damageType = DamageType.NORMAL;
                        lastDamageType = DamageType.NORMAL;
                        // The bar returns to the default color only in this unarmored path.
                        healthbar.SetBarColor(healthbarColorDefault);
                        fishHasDot = false;
                    }
                    UpdateHealthbar(false);
                }
            }
        }

        // Confusion counts down only while the state is CONFUSED.
        if (currentFishState == FishController.State.CONFUSED && currentFishState != State.DEAD)
        {
            HandleConfucion();
        }
        // Runs every frame in any state; the kill itself checks for death.
        HandleInstantKill();
    }

    void OnEnable()
    {
        // Animator flags are applied again when the object is enabled, so a dead or frozen fish
        // shows that pose. A dead fish that is coming out of the pool is left alone.
        switch (currentFishState)
        {
            case State.DEAD:
                if (!isInFishPool)
                    anim.SetBool(animHash.fishIsDeadBool, true);
                break;
            case State.FROZEN:
                anim.SetBool(animHash.fishIsFrozenBool, true);
                break;
        }
    }

    private IEnumerator UpdateFishBehaviour ()
    {
        // The delay is rolled once per loop run, for example 5..7.5 s for a behaviourDelay of 5,
        // and reused on every retry after a failed start.
        isUpdatingBehaviour = true;
        float behaviousRandomDelay = Random.Range(behaviourDelay, behaviourDelay * 1.5f);
        if (delayFirstBehaviour)
            behaviousRandomDelay = delayFirstBehaviourValue;

        while (isUpdatingBehaviour)
        {
            yield return new WaitForSeconds(behaviousRandomDelay + behaviourExtraTimeDelay);
            behaviourExtraTimeDelay = 0f;

            // Waits in 0.25 s steps until the fish is NORMAL or DEAD, so no behaviour starts
            // during fear, freezing, a situation and similar states.
            while (currentFishState != FishController.State.NORMAL && currentFishState != FishController.State.DEAD)
            {
                yield return new WaitForSeconds(0.25f);
            }

            // Cleared before the attempt; it becomes true again only if StartFishBehaviour fails.
            // After a successful start this loop ends and RestartBehaviour must start the next
            // one.
            isUpdatingBehaviour = false;

            if (delayFirstBehaviour)
                delayFirstBehaviour = false;

            // A dead or stopped fish leaves the flag false, which ends the loop.
            if (currentFishState != FishController.State.DEAD && !neverUpdateBehavioursAgain)
            {
                isUpdatingBehaviour = !StartFishBehaviour();
            }
        }
    }

    /// <summary>
    /// StopBehaviours passes 100 here to hold off any pending pick.
    /// </summary>
    public void SetExtraDelayTime (float extraTime)
    {
        behaviourExtraTimeDelay = extraTime;
    }

    public float GetExtraDelayTime ()
    {
        return behaviourExtraTimeDelay;
    }

    /// <summary>
    /// Particle sizes shrink to a tenth only when asked; the collect effect keeps its size.
    /// </summary>
    private IEnumerator FadeOut(bool scaleParticleSystems = false)
    {
        ParticleSystem[] ps = null;
        if (scaleParticleSystems)
        {
            ps = GetComponentsInChildren<ParticleSystem>();
            if (ps != null)
            {
                for (int j = 0; j < ps.Length; j++)
                {
                    if (ps[j] != fxCollectSystem) // don't scale the start size of the collect fx system
                    {
                        ps[j].startSize = ps[j].startSize * 0.1f;
                    }
                }
            }
        }

        while (alpha > 0)
        {
            // Alpha falls by scaleFadeOutSpeed.x / defaultScale.x per second, that is 2.5 for an
            // ordinary fish, so a ghost starting at 0.5 fades in 0.2 s.
            alpha -= Time.deltaTime * scaleFadeOutSpeed.x * 1f / defaultScale.x;
            scale -= Time.deltaTime * scaleFadeOutSpeed;
            // The floor of 0.001 stops the scale from reaching zero or going negative.
            scale = Vector3.Max(scale, Vector3.one * 0.001f);        
            if (alpha < 0)
            {
                alpha = 0f;
            }

            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                Color c = spriteRenderers[i].color;
                c.a = alpha;
                spriteRenderers[i].color = c;
            }

            myTransform.localScale = scale;

            // With default scale 1, the bonus grows to about 10 as the fish shrinks toward the
            // floor.
            if (bonusWeightBool)
            {
                bonusContainer.SetActive(true);
                bonusContainer.transform.localScale = (1f - scale.x) * 10f * Vector3.one;
            }
            yield return null;
        }

        // One extra frame after the fade, then the fish is removed and the spawner is told.
        yield return null;
        OnRemoveFish(true);
    }

    /// <summary>
    /// Returns whether the chosen behaviour started; UpdateFishBehaviour retries while this returns
    /// false.
    /// </summary>
    private bool StartFishBehaviour()
    {
        // Weighted pick: a draw in 0..total is compared with running sums. Weights 1 and 3 give a
        // total of 4, and a draw of 2.5 passes the first sum of 1 and stops at 4, choosing index
        // 1. With no weights the loop is skipped and index 0 is used.
        float c = Random.value * totalBehaviourChance;
        float d = 0f;
        int index = 0;

        // In order, three behaviours run 0, 1, 2, 0, …: the first call takes 0 without advancing,
        // and later calls advance and wrap.
        if (useBehavioursInOrder)
        {
            if (isFirstBehaviourUse)
            {
                isFirstBehaviourUse = false;
                index = 0;
            }
            else
            {
                behavioursInOrderIndex++;
                if (behavioursInOrderIndex > fishBehaviourArray.Count - 1)
                    behavioursInOrderIndex = 0;
                index = behavioursInOrderIndex;
            }
        }
        else
        {
            for (int i = 0; i < fishBehaviourWeights.Count; i++)
            {
                d += fishBehaviourWeights[i];
                if (c <= d)
                {
                    index = i;
                    break;
                }
            }
        }

        currentFishBehaviour = fishBehaviourArray[index];
        // Kept so the warning can name the behaviour if StartBehaviour destroyed it, since Unity's
        // == null is true for a destroyed component.
        FishBehaviourNormal prevBehaviour = currentFishBehaviour;
        bool result = currentFishBehaviour.StartBehaviour();

        if (currentFishBehaviour == null)
        {
            Debug.LogWarning("StartFishBehaviour FishBehaviourNormal == null: " + prevBehaviour.name, prevBehaviour.gameObject);
        }
        
        // On success the fish takes the behaviour's own state. On failure the reference is dropped
        // so nothing is left to cancel.
        if (result && currentFishBehaviour)
        {
            currentFishState = currentFishBehaviour.FishState;
        }
        else
        {
            currentFishBehaviour = null;
        }

        return result;
    }

    /// <summary>
    /// Acts only on a living fish and a real change of type, saving the old type for OnDying. Only
    /// POISON recolors the bar here.
    /// </summary>
    public void UpdateDamageType(DamageType dmgType)
    {
        if (currentFishState != State.DEAD && damageType != dmgType)
        {
            lastDamageType = damageType;
            damageType = dmgType;

            switch (dmgType)
            {
                case DamageType.POISON:
                    if (healthbar)
                        healthbar.SetBarColor(healthbarColorPoisoned);
                    UpdateHealthbar(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Puts a living fish back to NORMAL and lets movement finish; the next behaviour waits for
    /// RestartBehaviour.
    /// </summary>
    public void OnFinishFishBehaviour()
    {
        if (currentFishState != State.DEAD)
        {
            currentFishState = FishController.State.NORMAL;
            fishMovement.OnFinishFishBehaviour();
            currentFishBehaviour = null;
        }
    }

    /// <summary>
    /// Starts a new loop only if none is running, the fish is alive, StopBehaviours has not blocked
    /// it, and there is at least one behaviour.
    /// </summary>
    public void RestartBehaviour()
    {
        if (currentFishState != State.DEAD && !neverUpdateBehavioursAgain)
        {
            if (!isUpdatingBehaviour && fishBehaviourArray != null && fishBehaviourArray.Count > 0)
                StartCoroutine(UpdateFishBehaviour());
        }
    }

    /// <summary>
    /// Hits before Start are dropped.
    /// </summary>
    public void ReceiveDamage(float dmg, float effectTime, WeaponID weaponID)
    {
        if (!isInitialized)
            return;

        // Flat armor counts only against instant hits: armor 2 with modifier 0.5 turns a hit of 3
        // into 2. A result of zero or less is ignored.
        if (effectTime == 0f)
        {
            dmg -= armor * armorModifier;
        }

        if (dmg <= 0f || currentFishState == State.DEAD || !isMortal)
            return;

        // A HIDDEN fish takes no damage at all.
        if (currentFishState != State.HIDDEN)
        {
            // The hit animation is throttled to one per hitDelay and skipped while frozen and for
            // bosses.
            if (currentFishState != FishController.State.FROZEN && hitDelay < Time.timeSinceLevelLoad - lastHitTime)
            {
                lastHitTime = Time.timeSinceLevelLoad;
                if (!isBossFish)
                    anim.SetTrigger(animHash.fishHitTrigger);
            }

            // The weapon is recorded even when filling armor then blocks the hit, and OnDying
            // credits the last weapon recorded.
            currentDamagedWeaponID = weaponID;
            if (armorActive)
            {
                // While the armor bar is still filling, every hit is ignored.
                if (!armorInitialized)
                {
                    // Overflow is measured before the armor drops: armor 5 and a hit of 8 leave
                    // armor 0 and take 3 from health. Damage over time never lowers the armor
                    // here.
                    float damageAfterArmor = dmg - armorCurrentValue;

                    if (effectTime == 0f)
                    {
                        armorCurrentValue -= dmg;
                        armorCurrentValue = Mathf.Max(0f, armorCurrentValue);
                    }
                    else
                    {
                        // A new effect starts only if none is running. It keeps the longer
                        // duration, for example 5 s over 2 s left, and takes the new damage.
                        if (!fishHasDot)
                        {
                            dotEffectTime = Mathf.Max(effectTime, dotEffectTime);
                            dotDamage = dmg;
                        }
                    }

                    UpdateArmorbar(false);

                    if (armorCurrentValue <= 0f)
                    {
                        OnArmorDestroyed();

                        if (damageAfterArmor > 0f)
                        {
                            health = health - (damageAfterArmor);
                            health = Mathf.Max(0f, health);
                            UpdateHealthbar(false);
                            if (health <= 0f)
                            {
                                OnDying();
                            }
                        }
                    }
                }
            }
            else
            {
                // Unarmored fish likewise ignore hits while armorInitialized is set.
                if (!armorInitialized)
                {
                    if (effectTime == 0f)
                    {
                        health = health - dmg;
                        health = Mathf.Max(0f, health);
                    }
                    else
                    {
                        if (!fishHasDot)
                        {
                            dotEffectTime = Mathf.Max(effectTime, dotEffectTime);
                            dotDamage = dmg;
                        }
                    }

                    UpdateHealthbar(false);

                    if (health <= 0f)
                    {
                        OnDying();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The unarmored case hides the bar at full health, at zero health or on request, and otherwise
    /// shows the fraction, for example 3/5 as 0.6.
    /// </summary>
    public void UpdateHealthbar(bool forceDeactivate = false)
    {
        if (healthbar.gameObject != null)
        {
            if (!isBossFish)
            {
                if (!usesArmor)
                {
                    if ((health >= maxHealth && !isBossFish) || health <= 0f || forceDeactivate)
                    {
                        healthbar.gameObject.SetActive(false);
                    }
                    else
                    {
                        healthbar.gameObject.SetActive(true);
                        healthbar.SetProgress(health / maxHealth);
                    }
                }
                else
                {
                    // An armored fish with health left keeps the bar visible while its armor fills
                    // or is active. forceDeactivate is not read here.
                    if (health > 0f)
                    {
                        if (armorInitialized || armorActive)
                        {
                            healthbar.gameObject.SetActive(true);
                            healthbar.SetProgress(health / maxHealth);
                            return;
                        }
                    }

                    if ((health >= maxHealth && !armorInitialized && !armorActive) || health <= 0f)
                    {
                        healthbar.gameObject.SetActive(false);
                        return;
                    }
                    else
                    {
                        healthbar.gameObject.SetActive(true);
                        healthbar.SetProgress(health / maxHealth);
                    }
                }
            }
            else
            {
                // Bosses show the bar whenever they are alive, even at full health.
                if (health > 0f)
                {
                    healthbar.gameObject.SetActive(true);
                    healthbar.SetProgress(health / maxHealth);
                }
                else
                {
                    healthbar.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// armorBar must already exist; the check here is on its GameObject. The bar hides when the
    /// armor is empty and not filling, on request, or after DestroyArmor, and otherwise shows a
    /// fraction such as 12.5/25 as 0.5.
    /// </summary>
    public void UpdateArmorbar(bool forceDeactivate = false)
    {
        if (armorBar.gameObject != null)
        {
            if ((armorCurrentValue <= 0f && !armorInitialized) || forceDeactivate || armorDeactivated)
            {
                armorBar.gameObject.SetActive(false);
            }
            else
            {
                armorBar.gameObject.SetActive(true);
                armorBar.SetProgress(armorCurrentValue / armorMaxValue);
            }
        }
    }

    /// <summary>
    /// Ignored while dead, frozen, confused, in love, immortal, fearless or escaping.
    /// </summary>
    public void AddFear (float posX, float weaponFearMultiplier)
    {
        if (currentFishState == State.DEAD || currentFishState == State.FROZEN || currentFishState == State.CONFUSED || currentFishState == State.INLOVE ||
            !isMortal || fearfulness <= 0f || isEscaping)
        {
            return;
        }

        // Below the threshold each scare adds fearfulness × fearMultipier × the weapon multiplier.
        // At 0.2 with both multipliers at 1, the fourth scare reaches 0.8 and triggers the flee.
        if (fear < 1f - fearfulness)
        {
            
            fear += (fearfulness * fearMultipier * weaponFearMultiplier);
            // Once the threshold is crossed, fear is pinned to 1 even for a hiding fish, so at the
            // default cooldown it lasts 10 s.
            if (fear >= (1f - fearfulness) && health > 0f)
            {
                if (currentFishState != State.HIDE && currentFishState != State.HIDDEN)
                {
                    if (currentFishBehaviour)
                    {
                        currentFishBehaviour.CancelBehaviour();
                    }

                    currentFishState = State.FEAR;
                    StartFlee(posX);
                }
                fear = 1f;
            }
        }
        else
        {
            // At or above the threshold, fear is not raised; each scare only re-enters FEAR and
            // flees again, and StartFlee throttles how often.
            if (health > 0f)
            {
                if (currentFishState != State.HIDE && currentFishState != State.HIDDEN)
                {
                    SetFishState(FishController.State.FEAR, false);
                    StartFlee(posX);
                }
            }
        }
    }

    /// <summary>
    /// Jumps straight past the threshold; fearfulness 0.5 gives fear 1.5, which lasts 15 s at 0.1
    /// per second.
    /// </summary>
    public void InstantFear (float posX)
    {
        if (currentFishState == State.DEAD || currentFishState == State.FROZEN || currentFishState == State.CONFUSED || currentFishState == State.INLOVE ||
            !isMortal || isEscaping || fearfulness <= 0f)
        {
            return;
        }

        fear = 1f + (fearfulness * fearMultipier);

        if (health > 0f)
        {
            SetFishState(FishController.State.FEAR, false);
            StartFlee(posX);
        }
    }

    /// <summary>
    /// Uses real time, so the 0.4 s throttle also holds when the time scale changes.
    /// </summary>
    private void StartFlee (float posX)
    {
        if (fearFleeDelay < Time.realtimeSinceStartup - lastFearedTime)
        {
            lastFearedTime = Time.realtimeSinceStartup;

            fishMovement.StartFlee(posX);
        }
    }

    void OnDying()
    {
        if (debugThisFishMarker)
        {
            Debug.Log("Debug this fish, OnDying ");
        }
        // Death runs once; later calls stop here.
        if (currentFishState == State.DEAD)
            return;

        // Ice is broken with its effect, but freezeValue stays set, so the FRIDGE quest check
        // below still sees the fish as frozen.
        if (currentFishState == FishController.State.FROZEN)
        {
            anim.SetBool(animHash.fishIsFrozenBool, false);
            DeactivateIceBlock(true);
        }

        // Counts a super-power kill of a piranha clinging above water, but only while the
        // achievement is not yet done.
        if (!fishMovement.IsUnderWater
            && currentFishState == FishController.State.STICK_ATTACK
            && fishID == FishController.FishID.PIRANHA
            && currentDamagedWeaponID == WeaponID._SUPER_POWER
            && !GlobalSocialGamingManager.SharedInstance().GetIsAchievementDone(Achievement.AchievementType.ACHIEVEMENT_LOVE_IN_THE_AIR)
            && currentFishBehaviour)
        {
            FishStickyBehaviour fsb = currentFishBehaviour as FishStickyBehaviour;
            if (fsb && fsb.IsAttackingAboveWater())
                GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_LOVE_IN_THE_AIR, 1);
        }

        if (fishID == FishController.FishID.SHARK
            && currentDamagedWeaponID == WeaponID._SUPER_POWER_UNICORN
            && !GlobalSocialGamingManager.SharedInstance().GetIsAchievementDone(Achievement.AchievementType.ACHIEVEMENT_SHARKAGEDDON))
        {
            GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_SHARKAGEDDON, 1);
        }

        // Electroshock and stun achievements require the fish to still be confused, since
        // confusionTimer is above zero.
        if (currentDamagedWeaponID == WeaponID._SUPER_POWER_LIGHTNING
            && lastDamageType == DamageType.ELECTROSHOCK && confusionTimer > 0f)
        {
            GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_BATTERY_CHARGE, 1);
        }

        if (currentDamagedWeaponID == WeaponID._SUPER_POWER_AIR_STRIKE
            && lastDamageType == DamageType.STUNNED && confusionTimer > 0f)
        {
            GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_MOLTEN_CHEESE, 1);
        }

        // Per-weapon achievement progress; each super power also adds to the shared one.
        switch (currentDamagedWeaponID)
        {
            case WeaponID._SUPER_POWER_DARK_RAIN:
                GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_GREAT_POWER, 1);
                if (currentFishState == FishController.State.INLOVE)
                    GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_ROMEO_JULIET, 1);
                break;
            case WeaponID._SUPER_POWER_HIP_HOP_BEAT:
                GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_GREAT_POWER, 1);
                GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_BULLET_RAIN, 1);
                break;
            case WeaponID._SUPER_POWER:
            case WeaponID._SUPER_POWER_LIGHTNING:
            case WeaponID._SUPER_POWER_UNICORN:
            case WeaponID._SUPER_POWER_AIR_STRIKE:
                GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_GREAT_POWER, 1);
                break;
            case WeaponID.NUKE:
                GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_GLOWFISH, 1);
                break;
            case WeaponID._CRUSHED_ICE:
                GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_CRUSHED_ICE, 1);
                break;
        }

        // DEAD is set only after the INLOVE check above, which reads the state from before death.
        currentFishState = State.DEAD;
        anim.SetBool(animHash.fishIsDeadBool, true);
        fishMovement.OnStartMoveToSurface();

        // Ordinary fish add at most 2 to the combo: a scoreValue of 5 adds 2, and a boss adds its
        // full value.
        float fishValue;
        if (isBossFish)
        {
            fishValue = (float)scoreValue;
        }
        else
        {
            fishValue = Mathf.Min((float)scoreValue, 2f);
        }

        LevelController.instance.comboManager.IncreaseCombo(fishValue);

        if (currentFishBehaviour)
        {
            currentFishBehaviour.CancelBehaviour();
        }

        if (fishSpawner)
        {
            fishSpawner.OnFishDying(this);
        }

        fishCustomization.ClearCustomization(FishCustomization.AttachmentType.HAND);

        // With a specific weapon, a super-power quest accepts any of the six super-power weapons,
        // other quests need an exact match, and a FRIDGE quest also accepts a fish that died
        // frozen. Without one, every type but COLLECT_AMOUNT counts here; collection counts in
        // CollectFish.
        if (isQuestFish)
        {
            if (questManager.selectedQuest.useSpecificWeapon)
            {
                bool hasSuperSpecific = false;

                if (questManager.selectedQuest.weaponID == WeaponID._SUPER_POWER)
                {
                    switch (currentDamagedWeaponID)
                    {
                        case WeaponID._SUPER_POWER:
                        case WeaponID._SUPER_POWER_LIGHTNING:
                        case WeaponID._SUPER_POWER_UNICORN:
                        case WeaponID._SUPER_POWER_DARK_RAIN:
                        case WeaponID._SUPER_POWER_AIR_STRIKE:
                        case WeaponID._SUPER_POWER_HIP_HOP_BEAT:
                            questManager.CountQuest();
                            hasSuperSpecific = true;
                            break;
                    }
                }
                else if (questManager.selectedQuest.weaponID == currentDamagedWeaponID)
                {
                    questManager.CountQuest();
                    hasSuperSpecific = true;
                }

                if (!hasSuperSpecific)
                {
                    if (questManager.selectedQuest.weaponID == WeaponID.FRIDGE && IsForzen())
                    {
                        questManager.CountQuest();
                    }
                }
            }
            else
            {
                if (questManager.selectedQuest.type != Quest.QuestType.COLLECT_AMOUNT)
                {
                    questManager.CountQuest();
                }
            }

            if (questManager.selectedQuest.type == Quest.QuestType.KILL_WITH_COMBO)
            {
                questManager.StartKillAtOnceTimer();
            }
        }

        if (checkFishHealth != null)
            checkFishHealth.OnDying();

        if (isBossFish && bossZone != null)
        {
            bossZone.OnBossKilled();
        }

        // Armor flags are cleared so the health bar refresh below treats the fish as unarmored.
        if (armorBar != null)
        {
            armorActive = false;
            armorInitialized = false;
        }

        if (healthbar != null)
        { 
            UpdateHealthbar(false);
        }

        fishHasDot = false;
    }


    /// <summary>
    /// Also called before Start on a fresh fish; the reset block then waits for isInitialized.
    /// </summary>
    public void OnSpawn(FishSpawnerBase fsb)
    {
        if (!isBossFish)
        {
            SetActiveComponents(true, true);
            Vector3 myPosition = myTransform.position;
            float rndPos = Random.Range(-1f, 1f);
            // Depth wraps |x| + |y| + jitter within the far limit, with a floor of near + 2. For
            // example, x 3, y -4 and jitter 0.5 give z 7.5, and anything below about 2.31 is
            // raised to it.
            myPosition.z = (Mathf.Abs(myPosition.y) + Mathf.Abs(myPosition.x) + rndPos) % camFarClipPlane;
            if (myPosition.z < camNearClipPlane + 2f)
            {
                myPosition.z = (camNearClipPlane + 2f);
            }
            myTransform.position = myPosition;
            // The size varies inversely with the same jitter, by ±10%: a jitter of 0.5 gives 0.95
            // of the default scale.
            Vector3 sizeOfFish = defaultScale * (1f - rndPos / 10f);
            myTransform.localScale = sizeOfFish;
        }

        fishSpawner = fsb;

        if (checkFishHealth != null)
            checkFishHealth.OnSpawn();

        // Full reset of health, timers, damage type, armor, colors, scale, ice and animator for a
        // reused fish.
        if (isInitialized)
        {
            if (!isGhostFish)
            {
                alpha = 1f;
            }
            else
            {
                alpha = ghostAlpha;
            }
            scale = defaultScale;
            scaleFadeOutSpeed = scale * 2.5f;

            health = maxHealth;
            lastHitTime = 0f;

            fear = 0f;
            dotDamage = 0f;
            dotEffectTime = 0f;
            isOutOfFishingZone = false;

            freezeValue = 0f;
            confusionTimer = 0f;
            invokeInstantKill = false;

            damageType = DamageType.NORMAL;
            lastDamageType = DamageType.NORMAL;

            if (healthbar)
            {
                healthbar.SetBarColor(healthbarColorDefault);
                UpdateHealthbar(false);
            }

            if (armorBar != null)
            {
                armorCurrentValue = armorMaxValue;
                UpdateArmorbar(false);
                armorActive = false;
                armorInitialized = false;
            }

            // The modifier is applied to the unmodified max health on each respawn, so it does
            // not compound with reuse from the pool.
            maxHealth = baseMaxHealth * healthModifier;
            health = maxHealth;

            if (spriteRenderers != null)
            {
                for (int i = 0; i < spriteRenderers.Length; i++)
                {
                    Color tmp = spriteRenderers[i].color;
                    tmp.a = alpha;
                    spriteRenderers[i].color = tmp;

                    myTransform.localScale = scale;
                }
            }

            // The bonus display is hidden so a reused fish does not show it.
            if (bonusWeightBool)
            {
                bonusContainer.transform.localScale = Vector3.zero;
                HasBonusWeight(false);
                bonusContainer.SetActive(false);
            }

            // Dead and frozen flags are cleared before the revive trigger, and the ice is hidden
            // without its break effect.
            anim.SetBool(animHash.fishIsDeadBool, false);
            anim.SetBool(animHash.fishIsFrozenBool, false);
            DeactivateIceBlock(false);
            anim.SetTrigger(animHash.fishReviveTrigger);

            isCollected = false;
            currentFishState = FishController.State.NORMAL;
            neverUpdateBehavioursAgain = false;

            fishMovement.OnSpawn();
            dmgParticleManager.DeactivateDamageParticles();
            fishHasDot = false;
        }

        // The behaviour loop resumes for a non-boss fish with behaviours if none is running.
        if (!isUpdatingBehaviour && !isBossFish && fishBehaviourArray.Count > 0)
        {
            StartCoroutine(UpdateFishBehaviour());
        }

        // Cleared so the next OnRemoveFish can park the fish again.
        isInFishPool = false;
    }

    /// <summary>
    /// The parameter is the collector; it hides the component's own transform here, and the sound
    /// plays at the collector's position.
    /// </summary>
    public void CollectFish (Transform transform)
    {
        isCollected = true;
        // Bosses also shrink their particles. The fade ends by removing the fish through
        // OnRemoveFish(true).
        StartCoroutine(FadeOut(isBossFish));
        StartCoroutine(StartCollectFx());
        MasterAudio.PlaySound3DAtVector3("GroupCollectItemsSFX", transform.position, 1f, null, 0f, collectSoundName);
        // The collider is turned off so the fading fish can take no further hits.
        bodyCollider.enabled = false;
        fishMovement.OnCollect(transform);

        if (isQuestFish && questManager.selectedQuest.type == Quest.QuestType.COLLECT_AMOUNT)
        {
            questManager.CountQuest();
        }
    }

    private IEnumerator StartCollectFx()
    {
        if (fxCollectSystem)
        {
            fxCollectSystem.Play();
            yield return new WaitForSeconds(collectFxTime);
            fxCollectSystem.Stop();
            fxCollectSystem.Clear();
        }
    }

    public void HasBonusWeight (bool extraWeight)
    {
        bonusWeightBool = extraWeight;
    }

    /// <summary>
    /// The spawner is notified only when removeFromSpawner is true.
    /// </summary>
    public void OnRemoveFish(bool removeFromSpawner = false)
    {
        if (fishSpawner && removeFromSpawner)
        {
            fishSpawner.OnRemove(this);
        }

        if (isHandledInPool)
        {
            // Already parked: a repeated removal does nothing.
            if (isInFishPool)
                return;

            if (currentFishState == FishController.State.FROZEN || IsForzen())
            {
                anim.SetBool(animHash.fishIsFrozenBool, false);
                DeactivateIceBlock(false);
            }
            SetActiveComponents(false);
            fishMovement.waterFloatingObject.enabled = false;
            myRigidbody2D.isKinematic = true;
            anim.SetBool(animHash.fishIsDeadBool, false);
            anim.SetTrigger(animHash.fishReviveTrigger);
            LevelPoolManager.SharedInstance().ReleaseUsedFishPoolObject(this.gameObject);
            isInFishPool = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Cancels the current behaviour and hands movement to the situation; a dead fish is left
    /// alone.
    /// </summary>
    public void OnSituationStarted (Transform tf, bool canMove = true, bool canChangeDirection = true)
    {
        if (currentFishState == State.DEAD)
        {
            return;
        }

        if (currentFishBehaviour)
        {
            currentFishBehaviour.CancelBehaviour();
        }

        currentFishState = State.SITUATION;
        fishMovement.OnSituationStarted(tf, canMove, canChangeDirection);
    }

    public void OnSituationFinished ()
    {
        fishMovement.OnSituationFinished();

        // Dies now if health reached zero during the situation without the fish being marked dead.
        if (health <= 0f && currentFishState != State.DEAD)
        {
            OnDying();
        }
    }

    public float GetCurrentHealth()
    {
        return health;
    }

    public float GetMaxHealth()
    {
        return maxHealth;
    }

    // STATE CHANGING STUFF

    public void Freeze ()
    {
        // Applies once to a living, mortal, initialized fish. Ordinary fish float up as a physics
        // body, and bosses are held in place.
        if (currentFishState != State.FROZEN && currentFishState != State.DEAD && isMortal && isInitialized)
        {
            SetFishState(FishController.State.FROZEN, false);
            if (!isBossFish)
            {
                fishMovement.waterFloatingObject.enabled = true;
                fishMovement.OnStartMoveToSurface();
                myRigidbody2D.isKinematic = false;
            }
            else
            {
                fishMovement.FreezeInPlace();
            }
            freezeValue = 1f;
            anim.SetBool(animHash.fishIsFrozenBool, true);
            CreateIceBlock();

            // Until the hint is finished, each freeze adds another hint component to the fish.
            if (!TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_FROZEN_FISH))
            {
                TutorialHintArrowCreator tutorialFXFrozenFish = gameObject.AddComponent<TutorialHintArrowCreator>();
                tutorialFXFrozenFish.hintID = TutorialHint.HintID.ARROW_FROZEN_FISH;
                tutorialFXFrozenFish.useCustomScale = true;
                tutorialFXFrozenFish.customScale = new Vector3(0.7f, 0.7f, 1f);
                tutorialFXFrozenFish.arrowOffset = new Vector3(0f, 50f, 0f);
                tutorialFXFrozenFish.labelOffset = new Vector3(0f, 20f, 0f);
            }
        }
    }

    public void Unfreeze ()
    {
        if (debugThisFishMarker)
        {
            Debug.Log("Debug this fish, Unfreeze");
        }
        if (currentFishState == State.DEAD)
            return;

        if (currentFishBehaviour)
        {
            freezeValue = 0f;
            currentFishBehaviour.CancelBehaviour();
            SetFishState(FishController.State.NORMAL, false);
        }

        // The collider becomes a trigger and the body kinematic again, then the ice is hidden
        // without its effect and movement is revived.
        bodyCollider.isTrigger = true;
        currentFishState = FishController.State.NORMAL;
        myRigidbody2D.isKinematic = true;
        DeactivateIceBlock();
        fishMovement.OnRevive();
        anim.SetBool(animHash.fishIsFrozenBool, false);
    }

    /// <summary>
    /// Creates the ice block for the frozen fish.
    /// </summary>
    private void CreateIceBlock ()
    {
        // The ice is created and sized only on the first freeze, then reactivated on later
        // freezes; a boss's block gets melt speed 0.25, and the block is started again with 3.0 on
        // each freeze.
        Transform parentBlock;
        if (iceBlockContainer)
        {
            parentBlock = iceBlockContainer;
        }
        else
        {
            parentBlock = this.myTransform;
        }

        if (iceblock == null)
        {
            iceblock = Instantiate(iceBlockPrefab, parentBlock.position, Quaternion.identity) as GameObject;
            ibb = iceblock.GetComponent<IceblockBehaviour>();
            ibb.myFish = this;
            if (isBossFish)
                ibb.SetMeltSpeed(0.25f);
            iceblock.transform.parent = parentBlock;

            FirstFreezeFish();
        }
        else
        {
            iceblock.SetActive(true);
        }

        if (ibb != null)
        { 
            ibb.InitIceBehaviour(3.0f);
        }
        
    }

    private void FirstFreezeFish()
    {
        if (iceBlockContainer && iceblock)
        {
            //Size of iceblock 
            Transform iceblockTransform = iceblock.transform;
            // Scales are reset to one before the block is sized so the formula below starts from a
            // known base.
            iceblockTransform.localScale = Vector3.one;
            iceblockTransform.localPosition = new Vector3(0f, 0f, -0.1f);
            iceBlockContainer.localScale = Vector3.one;

            //Scale it to fit exactly around the fish
            SpriteRenderer iceSR = iceblock.GetComponent<SpriteRenderer>();

                // The block is the collider size plus a margin, divided by the default scale
                // because it is parented inside the scaled body: a default scale of 2 halves it.
                Vector3 iceblockScale = new Vector3((Mathf.Abs(bodyCollider.bounds.size.x) + iceScaleAddX) / defaultScale.x,
                    (Mathf.Abs(bodyCollider.bounds.size.y) + iceScaleAddY) / defaultScale.y,
                    1f);

                iceblockTransform.localScale = iceblockScale;

            // Rotation is reset so the block lines up with the body.
            iceblockTransform.localRotation = Quaternion.identity;
        }

    }

    /// <summary>
    /// Hides only an active block and keeps it for the next freeze; the break effect plays only on
    /// request.
    /// </summary>
    public void DeactivateIceBlock (bool showFX = false)
    {
        if (iceblock && iceblock.activeSelf)
        {
            if (showFX && ibb != null)
                ibb.Break();
            iceblock.SetActive(false);
        }
    }

    /// <summary>
    /// The running behaviour is cancelled even when confusion is then refused for a dead, frozen or
    /// surfaced fish.
    /// </summary>
    public void OnStartConfuced (float timeOfConfusion)
    {
        if (!isInitialized || isEscaping)
            return;

        if (currentFishBehaviour)
        {
            currentFishBehaviour.CancelBehaviour();
        }

        // Confusion needs the fish under water and neither dead nor frozen.
        if (currentFishState == State.DEAD || currentFishState == State.FROZEN || !fishMovement.IsUnderWater)
            return;

        confusionTimer = timeOfConfusion;

        currentFishState = State.CONFUSED;
        fishMovement.stopMovement = true;

        myRigidbody2D.velocity = Vector2.zero;
    }

    /// <summary>
    /// Health decides the end state: a fish with health left returns to NORMAL, and one without is
    /// set to DEAD directly.
    /// </summary>
    private void OnStopConfucion()
    {
        if (currentFishBehaviour)
        {
            currentFishBehaviour.CancelBehaviour();
        }

        if (currentFishState == State.DEAD || currentFishState == State.FROZEN)
            return;

        if (health > 0f)
        {
            currentFishState = State.NORMAL;
        }
        else
        {
            currentFishState = State.DEAD;
        }

        fishMovement.stopMovement = false;
    }

    /// <summary>
    /// Counts down by frame time; 2 s at 60 frames per second lasts about 120 frames.
    /// </summary>
    private void HandleConfucion()
    {
        confusionTimer -= Time.deltaTime;

        if (confusionTimer <= 0f)
        {
            OnStopConfucion();
        }
    }

    /// <summary>
    /// The timer is armed only for fish with fearfulness above zero, but the weapon is recorded
    /// either way.
    /// </summary>
    public void InvokeInstantKill (float _instantKillTimer, WeaponID weaponID)
    {
        if (fearfulness > 0f)
        {
            invokeInstantKill = true;
            instantKillTimer = _instantKillTimer;
        }
        currentDamagedWeaponID = weaponID;
    }

    private void HandleInstantKill ()
    {
        // The armed delay counts down in Update, and the kill fires on the first frame after it
        // reaches zero.
        if (invokeInstantKill)
        {
            instantKillTimer -= Time.deltaTime;

            if (instantKillTimer <= 0f)
            {
                // invokeInstantKill is reset only by OnSpawn, so once the timer expires InstantKill
                // runs on every later frame; its DEAD check keeps OnDying from repeating.
                InstantKill();
            }
        }
    }

    private void InstantKill ()
    {
        // Fearless fish are immune, and the behaviour is cancelled even if the fish turns out
        // immortal.
        if (fearfulness <= 0f)
            return;

        if (currentFishBehaviour)
        {
            currentFishBehaviour.CancelBehaviour();
        }

        if (currentFishState == State.DEAD || !isMortal)
            return;

        // Hidden fish and fish already at zero health are not killed here.
        if (currentFishState != State.HIDDEN && health > 0f)
        {
            if (currentFishState != FishController.State.FROZEN && hitDelay < Time.timeSinceLevelLoad - lastHitTime)
            {
                lastHitTime = Time.timeSinceLevelLoad;
                anim.SetTrigger(animHash.fishHitTrigger);
            }

            health = 0f;
            OnDying();
        }

        UpdateHealthbar(false);

        // Armor is emptied only if an armor bar exists.
        if (armorBar != null)
        {
            armorCurrentValue = 0f;
            OnArmorDestroyed();
        }
    }

    /// <summary>
    /// Only drops the prefab reference.
    /// </summary>
    void OnDestroy()
    {
        iceBlockPrefab = null;
    }

    /// <summary>
    /// Turns the fish into a boss: health is taken as given, the normal behaviours are removed,
    /// armor is set up, and size and effects are scaled.
    /// </summary>
    public void OnBossSpawn (BossZone bz, float healthValue, float attackRatio, float bossSize, bool useArmor, float firstDelay, bool delayBehaviourOne = true)
    {
        bossZone = bz;
        isBossFish = true;
        usesArmor = useArmor;
        maxHealth = healthValue;
        baseMaxHealth = healthValue;
        health = maxHealth;

        // Above a size modifier of 2 the health bar shrinks by 0.4 per unit, to no less than 0.4:
        // 2.5 gives 0.8 and 3.5 gives 0.4.
        if (bz.bossSizeMod > 2f)
            healthbar.transform.localScale = new Vector3(Mathf.Max(0.4f, 1f - ((bz.bossSizeMod - 2f) * 0.4f)), Mathf.Max(0.4f, 1f - ((bz.bossSizeMod - 2f) * 0.4f)), 1f);

        delayFirstBehaviour = delayBehaviourOne;
        delayFirstBehaviourValue = firstDelay;
        behaviourDelay = attackRatio;

        // Behaviours are disabled, taken out of allComponents so SetActiveComponents no longer
        // touches them, destroyed, and then the list is emptied.
        if (fishBehaviourArray.Count > 0)
        {
            for (int i = 0; i < fishBehaviourArray.Count; i++)
            {
                fishBehaviourArray[i].enabled = false;
                for (int k = 0; k < allComponents.Count; k++)
                {
                    if (allComponents[k] == fishBehaviourArray[i])
                        allComponents.Remove(fishBehaviourArray[i]);
                }
                Destroy(fishBehaviourArray[i]);
            }

            fishBehaviourArray.Clear();
        }

        if (fishBehaviourWeights.Count > 0)
        {
            fishBehaviourWeights.Clear();
        }

        InitializeArmor();

        if (dmgParticleManager != null)
            dmgParticleManager.UpdateParticleSizes(bz.bossSizeMod);
    
        // Scale comes from the current transform times bossSize, and a fade speed equal to the
        // scale makes the fade take 1 s.
        defaultScale = transform.localScale * bossSize;
        scale = defaultScale;
        scaleFadeOutSpeed = scale;

        if (fxCollectSystem != null)
        {
            fxCollectSystem.startSize = fxCollectSystem.startSize * bossSize * 2f;
        }
    }

    /// <summary>
    /// Runs once. The armor bar is a clone of the health bar, placed 0.1 in front at the same scale
    /// and named ArmorBar for InitializeArmorIcon to find.
    /// </summary>
    private void InitializeArmor ()
    {
        if (armorIsSet)
            return;

        if (usesArmor && healthbar != null)
        {
            GameObject armorbarObject = Instantiate(healthbar.gameObject);
            armorbarObject.transform.parent = healthbar.transform.parent;
            armorbarObject.transform.localPosition = new Vector3(healthbar.transform.localPosition.x, healthbar.transform.localPosition.y, healthbar.transform.localPosition.z - 0.1f);
            armorbarObject.transform.localScale = healthbar.transform.localScale;
            armorbarObject.name = "ArmorBar";

            armorBar = armorbarObject.GetComponent<ProgressBar>();

            // removes background sprite
            armorBar.RemoveBackground();
        }

        // The bar starts full but hidden until TriggerArmor shows it.
        if (armorBar != null)
        {
            armorBar.SetBarColor(new Color(0f, 0.7058824f, 1f, 1f));
            armorCurrentValue = armorMaxValue;

            armorBar.SetProgress(1f);
            armorBar.HideProgressBar();
        }

        armorIsSet = true;
    }

    //ArmorIcon
    public void InitializeArmorIcon (Sprite armorSprite)
    {
        // Needs the ArmorBar child, the sprite and the health bar; otherwise no icon is made.
        GameObject armorbar = CalriVel.GetChildByName(this.gameObject, "ArmorBar");
        if (armorbar != null
            && armorSprite != null
            && healthbar != null)
        {
            GameObject armorIconGO = new GameObject();

            armorIconGO.transform.parent = armorbar.transform;
            // Placed past the right end of the bar by armorIconOffsetX, and slightly in front of
            // it.
            armorIconGO.transform.localPosition = new Vector3(healthbar.GetBarWidth() + armorIconOffsetX, 0f, -0.2f);
            armorIconGO.transform.localScale = new Vector3(1f, 1f, 1f);
            armorIconGO.name = "ArmorIcon";

            SpriteRenderer armorIcon = (SpriteRenderer)armorIconGO.AddComponent<SpriteRenderer>();
            armorIcon.sprite = armorSprite;
            armorIcon.sortingLayerName = "Fish";

            armorIconReference = armorIconGO;

            armorIconReference.SetActive(false);
        }
    }
    public void InitializeImmuneIcon (Sprite immuneSprite)
    {
        if (immuneSprite != null && healthbar != null)
        {
            GameObject immuneIconGO = new GameObject();

            immuneIconGO.transform.parent = healthbar.transform;
            // Centered on the health bar at three quarters size, in front of it, and hidden until
            // triggered.
            immuneIconGO.transform.localPosition = new Vector3(healthbar.GetBarWidth() / 2f, 0f, -0.3f);
            immuneIconGO.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            immuneIconGO.name = "ImmuneIcon";

            SpriteRenderer immuneIcon = (SpriteRenderer)immuneIconGO.AddComponent<SpriteRenderer>();
            immuneIcon.sprite = immuneSprite;
            immuneIcon.sortingLayerName = "Fish";

            immuneIconReference = immuneIconGO;

            immuneIconReference.SetActive(false);
        }
    }

    //SETTER
    public void OnAbilitySet (FishBehaviourNormal behaviour, float weight, bool useOrder)
    {
        // Adds the behaviour with its weight, re-enables every cached component, collider and
        // animator included, and rebuilds the total. Weights 2 and 1 make the first one twice as
        // likely. The order flag applies to the whole list.
        fishBehaviourArray.Add(behaviour);
        allComponents.Add(behaviour);
        SetActiveComponents(true, true);
        fishBehaviourWeights.Add(weight);
        behaviourAllowed = true;
        totalBehaviourChance = 0;
        for (int i = 0; i < fishBehaviourWeights.Count; i++)
        {
            totalBehaviourChance += fishBehaviourWeights[i];
        }
        useBehavioursInOrder = useOrder;
    }

    public FishBehaviourNormal GetCurrentFishBehaviour()
    {
        return currentFishBehaviour;
    }

    /// <summary>
    /// Stops behaviours for good until OnSpawn clears neverUpdateBehavioursAgain; the 100 s delays
    /// hold off any pick still pending.
    /// </summary>
    public void StopBehaviours ()
    {
        fishMovement.EndCurrentDestinationMovement();
        SetExtraDelayTime(100f);
        if (currentFishBehaviour)
        {
            currentFishBehaviour.CancelBehaviour();
        }

        if (currentFishState == State.DEAD)
            return;

        if (health > 0f)
        {
            currentFishState = State.NORMAL;
        }
        else
        {
            currentFishState = State.DEAD;
        }

        behaviourDelay = 100f;
        behaviourAllowed = false;
        fishMovement.PauseMovementCycle();
        StopCoroutine("UpdateFishBehaviour");
        currentFishBehaviour = null;
        isUpdatingBehaviour = false;
        neverUpdateBehavioursAgain = true;
    }

    /// <summary>
    /// Heals a quarter of max health, capped at the maximum: with max 10, health 9 goes to 10.
    /// </summary>
    public void HealFish ()
    {
        if (currentFishState != State.DEAD)
        {
            float healAmount = maxHealth * 0.25f;
            health = Mathf.Min(maxHealth, health + healAmount);
            UpdateHealthbar(false);
        }
    }

    /// <summary>
    /// Assumes the armor bar exists; it hides the bar and icon and refreshes the health bar.
    /// </summary>
    private void OnArmorDestroyed()
    {
        armorBar.HideProgressBar();
        armorActive = false;
        armorInitialized = false;
        armorIsDestroyed = true;

        if (armorIconReference != null)
            armorIconReference.SetActive(false);

        UpdateHealthbar(false);
    }
    /// <summary>
    /// armorInitialized starts the filling phase, in which hits are ignored and both bars stay
    /// visible; armorValue becomes the new maximum.
    /// </summary>
    public void TriggerArmor(float armorValue = 25f)
    {
        armorDeactivated = false;
        armorInitialized = true;
        armorMaxValue = armorValue;

        StartCoroutine(
            FillArmorBar()
        );

        armorIsDestroyed = false;

        if (armorIconReference != null)
            armorIconReference.SetActive(true);

        UpdateHealthbar(false);
        UpdateArmorbar(false);
    }
    /// <summary>
    /// Acts only if armor remains. It also drops any pending damage over time, and armorDeactivated
    /// then keeps the armor bar hidden.
    /// </summary>
    public void DestroyArmor()
    {
        if (armorCurrentValue > 0f)
        {
            armorInitialized = false;
            armorDeactivated = true;
            armorActive = false;
            dotEffectTime = 0f;
            dotDamage = 0f;
            armorCurrentValue = 0f;
            OnArmorDestroyed();
            UpdateArmorbar(false);
            UpdateHealthbar(false);
        }
    }

    /// <summary>
    /// Starts empty and fills over one second; 25 at 0.02 s per frame adds 0.5 per frame for 50
    /// frames.
    /// </summary>
    private IEnumerator FillArmorBar ()
    {
        armorCurrentValue = 0f;
        UpdateArmorbar(false);

        armorBar.ShowProgressBar();

        while (armorInitialized && armorCurrentValue < armorMaxValue)
        {
            // Fills the bar in one second whatever armorMaxValue is; the loop ends early if the
            // armor is destroyed meanwhile, and then the armor is left as it is.
            armorCurrentValue += Time.deltaTime * armorMaxValue;
            yield return null;
            UpdateArmorbar(false);
        }
        // If the armor was destroyed while filling, it stays destroyed; otherwise it becomes full
        // and active.
        if (!armorInitialized)
            yield break;
        armorCurrentValue = armorMaxValue;
        armorActive = true;
        armorInitialized = false;
    }

    public bool GetArmorHasBeenDestroyed()
    {
        return armorIsDestroyed;
    }

    public bool GetArmorIsActive()
    {
        if (armorActive || armorInitialized)
            return true;
        return false;
    }
    /// <summary>
    /// Shows the immune icon only if the health bar is visible, the icon exists and it is not
    /// already showing.
    /// </summary>
    public void TriggerImmuneIcon()
    {
        if (healthbar != null && healthbar.gameObject.activeSelf && immuneIconReference != null && !immuneIconVisible)
        {
            immuneIconVisible = true;
            StartCoroutine(ShowImmuneIcon());
        }
    }

    /// <summary>
    /// The loop runs once: the icon is shown for one second, and each step acts only while the
    /// health bar is visible.
    /// </summary>
    private IEnumerator ShowImmuneIcon()
    {
        bool showIcon = true;

        while (showIcon)
        {
            if (healthbar.gameObject.activeSelf)
            {
                immuneIconReference.SetActive(true);
            }
            yield return new WaitForSeconds(1f);
            if (healthbar.gameObject.activeSelf)
            {
                immuneIconReference.SetActive(false);
            }
            showIcon = false;
        }

        immuneIconVisible = false;
    }

    // GHOST FISH
    public bool GetIsGhostFish()
    {
        return isGhostFish;
    }
    /// <summary>
    /// Turning ghost adds an optional aura child named FX_GhostAura and tints every sprite except
    /// the Bar and Back objects. Turning back resets them to white only when that aura is found.
    /// ghostAlpha is applied at the next OnSpawn.
    /// </summary>
    public void SetIsGhostFish(bool isGhost, Color ghostColor, GameObject ghostFxObject = null)
    {
        if (!isGhostFish && isGhost)
        {
            if (ghostFxObject != null)
            {
                GameObject ghostAura = Instantiate(ghostFxObject);
                ghostAura.transform.parent = this.transform;
                ghostAura.transform.localPosition = Vector3.zero;
                ghostAura.name = "FX_GhostAura";
            }
                      
            if (spriteRenderers != null && spriteRenderers.Length > 0)
            {
                for (int i = 0; i < spriteRenderers.Length; i++)
                {
                    if (spriteRenderers[i].gameObject.name != "Bar" && spriteRenderers[i].gameObject.name != "Back")
                        spriteRenderers[i].color = ghostColor;
                }
            }        
        }
        else if (isGhostFish && !isGhost)
        {
            GameObject auraObject = CalriVel.GetChildByName(this.gameObject, "FX_GhostAura");
            if (auraObject != null)
            {
                if (spriteRenderers != null && spriteRenderers.Length > 0)
                {
                    for (int i = 0; i < spriteRenderers.Length; i++)
                    {
                        if (spriteRenderers[i].gameObject.name != "Bar" && spriteRenderers[i].gameObject.name != "Back")
                            spriteRenderers[i].color = Color.white;
                    }
                }
                Destroy(auraObject);
            }
        }
        isGhostFish = isGhost;
    }

    public bool GetIsBossFish()
    {
        return isBossFish;
    }

    public ProgressBar GetHealthBar ()
    {
        return healthbar;
    }

    public Transform GetIceBlockContainer ()
    {
        return iceBlockContainer;
    }

    /// <summary>
    /// Starts the loop with no isUpdatingBehaviour check; bosses do not start it in Start or
    /// OnSpawn.
    /// </summary>
    public void StartBossBehaviours ()
    {
        StartCoroutine(UpdateFishBehaviour());
    }

    public void SetIsEscaping (bool escapeNow)
    {
        isEscaping = escapeNow;
    }

    public bool GetIsEscaping ()
    {
        return isEscaping;
    }

    /// <summary>
    /// DEAD lasts until OnSpawn assigns NORMAL. NORMAL is the only state in which the behaviour
    /// loop starts a new behaviour; the loop waits out the others.
    /// </summary>
    public enum State
    {
        UNKNOWN = -1,
        NORMAL,
        DEAD,
        FEAR,
        HUNTING,
        AVENGER,
        STICK_ATTACK,
        HIDE,
        HIDDEN,
        SITUATION,
        FROZEN,
        CONFUSED,
        INLOVE,
        SPECIALBEHAVIOUR,
        MAX
    }
}
