/*
 * Models a breakable chest or prop that takes damage, swaps to damage sprites as health drops, and
 * on death spawns effects, loot and an optional lid, then disables itself. ReceiveDamage only
 * lowers currentHealth; Update notices health at or below zero on a later frame and runs
 * OnDestroyObject once, guarded by the destroyed flag. Loot is set from outside through
 * SetLootItem or SetGoldenLootItem before death, and the spawned loot's collect check is started
 * here. InitializeValues restores health, armor, sprite, collider and particle emission so the
 * same object can be reused, which OnEnable does for boss-tactics objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class DestroyableObject : DestroyableByPlayer
{
	[SerializeField]
    private bool isDynamiteChest;
    [SerializeField]
    private bool isGoldenChest;
    [SerializeField]
    private bool isPartOfBossTactics;
    [SerializeField]
    private bool getsRemovedAfterDeath;
    [SerializeField]
    private bool removalWithFadeOut;
    [SerializeField]
    private float health = 1f;
    [SerializeField]
    private float armor = 0f;
    [SerializeField]
    private GameObject healthbar = null;
    [SerializeField]
    private GameObject optionalSpriteGameobject = null;
    [SerializeField]
    private GameObject lootObject = null;
    [SerializeField]
    [Tooltip("Child of this gameObject that has a particleSystem shown while alive")]
    private GameObject fxWhileActiveObj = null;
    [SerializeField]
    private GameObject fxDamage = null;
    [SerializeField]
    private GameObject fxDestroy = null;
    [SerializeField]
    public Sprite spriteAliveName;
    [SerializeField]
    public Sprite spriteDestroyedName;
    [SerializeField]
    private Sprite[] damageSprites;
    [SerializeField]
    private GameObject lid = null;
    /// <summary>
    /// An empty string in either sound name, or in soundGroup, turns that sound off, because
    /// playback is skipped when any of them equals string.Empty.
    /// </summary>
    public string hitSound;
    public string destroyedSound;
    public string soundGroup = "GroupIngameSFX";
    /// <summary>
    /// Armor left to absorb hits. ReceiveDamage can drive it below zero, and after that hits pass
    /// through in full until InitializeValues resets it from armor.
    /// </summary>
    private float currentArmor = 0f;
    /// <summary>
    /// Starts at 0, so damage sprite 0 is not assigned until the index has changed at least once.
    /// </summary>
    private float lastSpriteIndex;
    private bool destroyed;
    private GameObject dynamiteIcon;
    private SpriteRenderer spriteRenderer;
    private ParticleSystem activePSystem;
    private float startEmissionRate;
    private QuestManager questManager;
    private bool isQuestObject;
    private Transform tempParent;
    /// <summary>
    /// ReceiveDamage ignores all hits while this is false. OnBecameVisible sets it, and OnEnable
    /// also sets it for boss-tactics objects.
    /// </summary>
    public bool hasBeenVisible = false;
    private ItemConfigurations.WallOfFameCollection catchID;
    private ItemSaveData itemSaveData;
    private ProgressBar hBar;
    private LifetimeObject lto;
    /// <summary>
    /// Set to 2 seconds on death when getsRemovedAfterDeath is on, then counted down in Update
    /// before the object is hidden or faded.
    /// </summary>
    private float removalTimer;
    private Rigidbody2D myRigidbody2D;
    private Collider2D myCollider2D;
    private Color initialColor;

    public bool GetIsDestroyed()
    {
        return destroyed;
    }

    /// <summary>
    /// Sets both the maximum and the current health, so the damage sprite ratio and the health bar
    /// start full. A value of zero or less only logs an error and keeps the old values.
    /// </summary>
    public void SetHealth(float newHealth)
    {
        if (newHealth > 0)
        {
            health = newHealth;
            currentHealth = newHealth;
        }
        else
        {
            Debug.LogError("NO HEALTH SET FOR DESTROYABLE SPAWNOBJECT!");
        }
    }

    /// <summary>
    /// Marks the object as a quest target, so OnDestroyObject calls CountQuest on this manager.
    /// </summary>
    public void SetQuestManager(QuestManager fzm)
    {
        questManager = fzm;
        isQuestObject = true;
    }

    void Awake()
    {
        if (optionalSpriteGameobject != null)
        {
            spriteRenderer = optionalSpriteGameobject.GetComponent<SpriteRenderer>();
        }
        else
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        if (spriteRenderer != null)
        {
            initialColor = spriteRenderer.color;
        }
        if (fxWhileActiveObj != null)
        {
            activePSystem = fxWhileActiveObj.GetComponent<ParticleSystem>();
            // Kept so InitializeValues can restore the emission that OnDestroyObject sets to zero.
            startEmissionRate = activePSystem.emissionRate;
        }
    }

    void Start()
    {
        if (isDynamiteChest)
        {
            dynamiteIcon = CalriVel.GetChildByName(gameObject, "DynamiteIcon");
        }
        // Spawned effects, loot and lids are parented here rather than to this object, so they
        // outlive its deactivation.
        tempParent = LevelController.instance.tempObjectsContainer;
        if (healthbar != null)
        {
            hBar = healthbar.GetComponent<ProgressBar>();
            UpdateHealthbar();
            hBar.SetBarColor(Color.green);
        }
        Transform parentTransform = transform.parent;
        if(parentTransform != null)
        {
            // A LifetimeObject on the parent is destroyed at once when this object dies.
            lto = parentTransform.GetComponent<LifetimeObject>();
        }
        if (spriteRenderer != null)
        {
            // Whatever sprite the renderer shows at Start replaces the serialized alive sprite,
            // and InitializeValues restores that one.
            spriteAliveName = spriteRenderer.sprite;
        }
        myRigidbody2D = GetComponent<Rigidbody2D>();
        myCollider2D = GetComponent<Collider2D>();
        InitializeValues();
    }

    /// <summary>
    /// Brings the object back to its alive state. Start calls it once, and OnEnable calls it again
    /// for boss-tactics objects so a disabled one can come back. It does not reset lastSpriteIndex
    /// or the renderer's color.
    /// </summary>
    public void InitializeValues()
    {
        currentHealth = health;
        currentArmor = armor;
        if (hBar != null)
        {
            UpdateHealthbar();
            hBar.SetBarColor(Color.green);
        }
        destroyed = false;
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = spriteAliveName;
        }
        if (myCollider2D != null)
        {
            myCollider2D.enabled = true;
        }
        if (activePSystem != null)
        {
            activePSystem.emissionRate = startEmissionRate;
        }
    }

    void OnEnable()
    {
        // Boss-tactics objects count as visible as soon as they are enabled, so they can take
        // damage at once.
        if (isPartOfBossTactics)
        {
            hasBeenVisible = true;
            InitializeValues();
        }
    }

    void Update()
    {
        if (damageSprites.Length > 0 && currentHealth > 0)
        {
            // Maps lost health onto the sprite array. With health 10, currentHealth 4 and 5
            // sprites: (1 - 0.4) * 4 = 2.4, which rounds to index 2. Full health gives index 0 and
            // near-zero health gives the last index.
            int i = Mathf.RoundToInt((1 - (currentHealth / health)) * (damageSprites.Length - 1));
            if (lastSpriteIndex != i && spriteRenderer != null)
            {
                lastSpriteIndex = i;
                spriteRenderer.sprite = damageSprites[i];
            }
        }

        // Death is handled here and not in ReceiveDamage, so it happens on the first Update after
        // health reaches zero or below.
        if (currentHealth <= 0 && !destroyed)
        {
            OnDestroyObject();
        }

        if (getsRemovedAfterDeath)
        {
            // Before death the timer is 0 and destroyed is false, so neither branch acts. After
            // death it counts down from 2 seconds.
            if (removalTimer > 0)
            {
                removalTimer -= Time.deltaTime;
            }
            else if (removalTimer <= 0 && destroyed)
            {
                removalTimer = 0;
                if (removalWithFadeOut)
                {
                    // The timer is pushed out of reach while the fade runs, so this branch starts
                    // only one coroutine before the object deactivates.
                    removalTimer = float.MaxValue;
                    StartCoroutine(FadeOutObject());
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    private IEnumerator FadeOutObject()
    {
        // Alpha drops by 2 per second from the color captured in Awake, so an alpha of 1 fades out
        // in about half a second.
        Color tempColor = initialColor;
        while (gameObject.activeSelf && tempColor.a > 0)
        {
            tempColor.a -= Time.deltaTime * 2;
            spriteRenderer.color = tempColor;
            yield return null;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs once per death. It spawns effects, loot and the lid, then disables collision, notifies
    /// the quest, plays the sound, hides the health bar and switches to the destroyed sprite, and
    /// finally decides whether to hide the object at once or later.
    /// </summary>
    private void OnDestroyObject()
    {
        // Spawn explosion FX
        if (fxDestroy != null)
        {
            GameObject explosionFx = Instantiate(fxDestroy, transform.position, transform.rotation) as GameObject;
            explosionFx.transform.parent = tempParent;
            Destroy(explosionFx, 4f);
        }

        // Spawn loot item
        if (lootObject != null)
        {
            // Loot appears 1.5 units above the object. The loot's LootObjectBase begins polling
            // its height so it becomes collectable only after rising.
            GameObject lootObj = Instantiate(lootObject, transform.position + Vector3.up * 1.5f, transform.rotation) as GameObject;
            lootObj.transform.parent = tempParent;
            Rigidbody2D lootRigidBody2D = lootObj.GetComponent<Rigidbody2D>();
            LootObjectBase lootObjBase = lootObj.GetComponentInChildren<LootObjectBase>();
            if (lootObjBase != null)
            {
                lootObjBase.InitCollectCheck();
            }
            // Loot carrying a LootCollectHelper is pushed up with mass * 300; other loot gets mass
            // * 700. For a mass of 1 that is an upward force of 300 or 700.
            if (lootObj.GetComponent<LootCollectHelper>() != null)
            {
                lootRigidBody2D.AddForce(new Vector2(0, lootRigidBody2D.mass * 300));
            }
            else
            {
                lootRigidBody2D.AddForce(new Vector2(0, lootRigidBody2D.mass * 700));
            }
            if (isGoldenChest)
            {
                // The collection ID was chosen earlier by SetGoldenLootItem and is handed to the
                // catch loot here.
                CatchOfFameLoot catchLoot = lootObj.GetComponentInChildren<CatchOfFameLoot>();
                catchLoot.SetItem(catchID);
            }
        }

        if (lid != null)
        {
            GameObject lidObj = Instantiate(lid, transform.position, transform.rotation) as GameObject;
            Rigidbody2D lidRigidBody2D = lidObj.GetComponent<Rigidbody2D>();

            lidObj.transform.parent = tempParent;
            // Integer Random.Range excludes its upper bound, so the sideways push is -100 to 99
            // and the upward push is 200 to 299. The torque lies between a negative value from -60
            // to -31 and a positive one from 30 to 59.
            lidRigidBody2D.AddForce(new Vector2(Random.Range(-100, 100), Random.Range(200, 300)));
            lidRigidBody2D.AddTorque(Random.Range(Random.Range(-60, -30), Random.Range(30, 60)));
            lidRigidBody2D.AddExplosionForce(200, transform.position - (new Vector3(Random.Range(-1f, 1f), Random.Range(0f, 1.5f), 0f)), 3);
        }

        destroyed = true;
        // Gravity and physics are turned off only when there is a collider, which keeps the
        // destroyed body from falling while its collider is disabled.
        if (myCollider2D != null)
        {
            if (myRigidbody2D != null)
            {
                myRigidbody2D.gravityScale = 0;
                myRigidbody2D.isKinematic = true;
            }
            myCollider2D.enabled = false;
        }
        if (isQuestObject)
        {
            questManager.CountQuest();
        }
        // Play destroyed sound
        if (soundGroup != string.Empty && destroyedSound != string.Empty)
        {
            MasterAudio.PlaySound3DAtVector3(soundGroup, transform.position, 1.0f,
                          null, 0, destroyedSound);
        }

        if (dynamiteIcon != null)
        {
            Destroy(dynamiteIcon);
        }

        if(hBar != null)
        {
            hBar.HideProgressBar();
        }

        if(lto != null)
        {
            lto.InstantDestroy();
        }

        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = spriteDestroyedName;
        }

        // Boss-tactics objects without timed removal are hidden at once and marked unseen again;
        // the rest of this method still runs.
        if (isPartOfBossTactics && !getsRemovedAfterDeath)
        {
            hasBeenVisible = false;
            gameObject.SetActive(false);
        }

        if (getsRemovedAfterDeath)
        {
            // Starts the removal delay that Update counts down.
            removalTimer = 2f;
        }

        if (activePSystem != null)
        {
            activePSystem.emissionRate = 0f;
        }
    }

    void OnBecameVisible()
    {
        hasBeenVisible = true;
    }

    public override void ReceiveDamage(float damage)
    {
        // Negative damage is ignored, as is any damage after death or before the object has been
        // seen.
        if (damage < 0 || destroyed || !hasBeenVisible)
        {
            return;
        }

        // Armor soaks up damage and is worn down by the full hit. With armor 3 and damage 5, 2
        // reaches health and armor becomes -2. With armor 3 and damage 2, damage becomes -1, so
        // health is untouched, and armor becomes 1.
        if (currentArmor > 0)
        {
            float currentDamage = damage;
            damage -= currentArmor;
            currentArmor -= currentDamage;
        }

        if (damage > 0)
        {
            if (fxDamage != null)
            {
                GameObject damageFx = Instantiate(fxDamage, transform.position, transform.rotation) as GameObject;
                damageFx.transform.parent = tempParent;
                Destroy(damageFx, 1f);
            }
            currentHealth -= damage;
            // The upward knockback uses damage clamped to 0 to 10, times mass * 10, and is applied
            // only if the object survives the hit.
            float clampedDamage = Mathf.Clamp(damage, 0f, 10);
            if (currentHealth > 0 && myRigidbody2D != null)
            {
                myRigidbody2D.AddForce(new Vector2(0, clampedDamage * myRigidbody2D.mass * 10));
            }
        }

        // Play hit sound
        if (soundGroup != string.Empty && hitSound != string.Empty)
        {
            // The hit sound and the health bar update run even when armor absorbed the whole hit.
            MasterAudio.PlaySound3DAtVector3(soundGroup, transform.position, 1.0f,
                          null, 0, hitSound);
        }
        UpdateHealthbar();
    }

    public void UpdateHealthbar()
    {
        if (hBar != null)
        {
            // Shows current over maximum health, for example 4 / 10 shows 0.4.
            hBar.SetProgress(currentHealth / health);
        }
    }

    /// <summary>
    /// Only the first loot item is kept unless replace is set (lucky loot replacing a bad item). A
    /// special weapon child reserves one extra slot in the weapon pool.
    /// </summary>
    public void SetLootItem(GameObject item, bool replace = false)
    {
        if (lootObject == null || replace)
        {
            lootObject = item;
            Transform t = lootObject.transform;
            // Only direct children are checked, and the scan stops at the first SpecialWeaponLoot,
            // so at most one pool slot is reserved per call.
            for (int i = 0; i < t.childCount; i++)
            {
                SpecialWeaponLoot specialWeaponLoot = t.GetChild(i).GetComponent<SpecialWeaponLoot>();
                if (specialWeaponLoot)
                {
                    LevelPoolManager.SharedInstance().CheckAndAddWeaponPoolSize(specialWeaponLoot.weaponID, 1);
                    break;
                }
            }
        }
    }

    public void SetGoldenLootItem()
    {
        if (isGoldenChest)
        {
            itemSaveData = UserProfile.SharedInstance().GetSaveData().itemSaveData;
            List<ItemConfigurations.WallOfFameCollection> tempList = new List<ItemConfigurations.WallOfFameCollection>();
            // Gathers collection values 0 through 27 that have no saved catch data yet, then picks
            // one at random.
            for (int i = 0; i < 28; i++)
            {
                ItemSaveData.CatchesOfFameData tempData = itemSaveData.GetCatchesOfFameData((ItemConfigurations.WallOfFameCollection)i);
                if (tempData == null)
                {
                    tempList.Add((ItemConfigurations.WallOfFameCollection)i);
                }
            }
            // When every collection already has saved data, the golden chest destroys itself
            // instead of offering a duplicate.
            if (tempList.Count == 0)
            {
                Destroy(gameObject);

            }
            else
            {
                catchID = tempList[Random.Range(0, tempList.Count)];
            }
        }
    }

    public GameObject GetLootItem()
    {
        return lootObject;
    }
}
