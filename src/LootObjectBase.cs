/*
 * Base for collectible pickups. Awake picks the object to delete (the parent if there is one) and
 * samples the water height at spawn. InitCollectCheck then polls until the item rises above that
 * height or floats, and only then does OnCollectLoot accept it. Collection is decided by each
 * subclass's OnCollect; success plays a sound, spawns a bubble pop effect, destroys the pickup and
 * shows the collected animation, while refusal leaves it in the world for a later try.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public abstract class LootObjectBase : MonoBehaviour
{
    public enum SpecialLootType
    {
        NONE = -1,
        REPAIR_KIT,
        Max
    }


    [SerializeField]
    private GameObject fxLootBubblePopPrefab = null;

    protected CharController charController;
    protected PowerupController powerupController;
    protected HUDInventorySystem inventorySystem;

    /// <summary>
    /// The sprite for the UI Loot Button.
    /// </summary>
    protected SpriteRenderer icon;
    /// <summary>
    /// The whole parent object when one exists, so collecting removes the pickup together with its
    /// container.
    /// </summary>
    protected GameObject deletableParent;

    protected bool isCollectable = false;
    protected bool isCollected = false;

    [HideInInspector]
    public object itemID;

    protected string iconNguiName = null;

    protected bool instantUse = true;

    protected string collectSoundName = "SFX_Collect_PowerUp";

    /// <summary>
    /// Set when a collect attempt is refused while staying in contact and cleared on exit or on
    /// success; nothing else in this class reads it.
    /// </summary>
    private bool checkCollectMarker = false;

    private WaterFloatingObject waterFloatingObj;
    private float waterHeightPos;
    private WaterManager waterManager;
    private int waterMangerIndexPosCenter;
    /// <summary>
    /// How far above the sampled water height the item must rise before it becomes collectable.
    /// </summary>
    public float maxHeightOffsetY = 1.0f;

    protected Transform myTransform;

    public SpriteRenderer Icon
    {
        get
        {
            return this.icon;
        }
    }

    public string IconNguiName
    {
        get
        {
            return this.iconNguiName;
        }
    }

    public bool IsCollectable
    {
        get
        {
            return this.isCollectable;
        }
        set
        {
            this.isCollectable = value;
        }
    }

    public bool IsCollected
    {
        get
        {
            return this.isCollected;
        }
        set
        {
            isCollected = value;
        }
    }

    public bool InstantUse
    {
        get
        {
            return this.instantUse;
        }
    }

    protected virtual void Awake()
    {
        myTransform = transform;
        if (myTransform.parent)
        {
            deletableParent = myTransform.parent.gameObject;
        }
        else
        {
            deletableParent = this.gameObject;
        }
        this.IsCollectable = false;
        // The water height is sampled once, at the spawn x position, and CheckYPosition compares
        // against it from then on.
        waterHeightPos = WaterManager.GetGlobalCurrentWaterY(myTransform.position.x);
    }

    public void InitCollectCheck()
    {
        StartCoroutine(CheckYPosition());
    }

    public void Init(object id)
    {
        this.itemID = id;
        this.iconNguiName = ItemManager.SharedInstance().GetItemConfig(this.itemID).iconSpriteName;
    }

    protected virtual void Start()
    {
        // The character and inventory are fetched only inside a level; outside one, subclasses
        // that use them find them unset.
        if(LevelManager.SharedInstance().isInLevel)
        {
            charController = LevelController.instance.charController;
            inventorySystem = charController.InventorySystem;
        }
        powerupController = FindObjectOfType<PowerupController>();
        icon = this.GetComponent<SpriteRenderer>();
        this.iconNguiName = ItemManager.SharedInstance().GetItemConfig(itemID).iconSpriteName;
        waterFloatingObj = GetComponentInParent<WaterFloatingObject>();
    }

    public virtual void UseLootItem()
    {
    }

    public virtual void DestroyLootObject()
    {
        Destroy(deletableParent);
        Destroy(icon);
    }

    protected abstract bool OnCollect();

    /// <summary>
    /// The exit flag only matters when collection is refused, where it decides whether
    /// checkCollectMarker is set or cleared. The isCollected guard keeps a second overlap in the
    /// same frame from collecting twice.
    /// </summary>
    public void OnCollectLoot(bool exit)
    {
        if (isCollectable && !isCollected)
        {
            // The position is captured before DestroyLootObject so the pop effect spawns where the
            // item was.
            Vector3 tempPos = myTransform.position;
            //Block with no space in inventory
            isCollected = OnCollect();
            if (isCollected)
            {
                checkCollectMarker = false;
                MasterAudio.PlaySound3DAtVector3("GroupCollectItemsSFX", myTransform.position, 1.0f, null, 0, collectSoundName);

                if (fxLootBubblePopPrefab != null)
                {
                    GameObject go = Instantiate(fxLootBubblePopPrefab, tempPos, Quaternion.identity) as GameObject;
                    ParticleSystem lootBubbleFx = go.GetComponent<ParticleSystem>();
                    // The effect lives for its duration plus particle lifetime, so the last
                    // particles can finish before it is destroyed.
                    float duration = lootBubbleFx.duration + lootBubbleFx.startLifetime;
                    Destroy(go, duration);
                }
                DestroyLootObject();
                LootCollectedAnim.Create(itemID).ShowAnimation();
            }
            else
            {
                if (!exit)
                {
                    if (!checkCollectMarker)
                    {
                        checkCollectMarker = true;
                    }
                }
                else
                {
                    checkCollectMarker = false;
                }
            }
        }

    }

    /// <summary>
    /// Checks every 0.25 seconds and stops once the item is collectable. The item qualifies when it
    /// is active and above waterHeightPos + maxHeightOffsetY, or when a WaterFloatingObject in its
    /// parents is enabled.
    /// </summary>
    private IEnumerator CheckYPosition() 
    {
        while (!IsCollectable)
        {
            yield return new WaitForSeconds(0.25f);
            if((this.gameObject.activeSelf && (this.transform.position.y > (waterHeightPos + maxHeightOffsetY))) || (waterFloatingObj != null && waterFloatingObj.enabled))
            {
                IsCollectable = true;
            }
        }
    }
}
