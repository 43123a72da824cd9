/*
 * Shows a "blocked" state on a character: damage sprites, particle effects and sounds for each
 * configured BlockedType variant. Awake caches the SpriteRenderer, finds the FX_Blocked and
 * FX_Unblocked child anchors, and instantiates each variant's effect prefabs under them inactive,
 * storing their ParticleSystems on the variant. SetBlockedType selects the active type and its
 * variant data. SetBlockedSprites, StartBlockedFX and StartUnblockFX read that selection, so
 * SetBlockedType must run first, and they do nothing while the type is NONE.
 */
using UnityEngine;

public class CharBlockedHandler : MonoBehaviour
{
    /// <summary>
    /// NONE is explicitly 0, so FROZEN, WEBBED and GRABBED take 1, 2 and 3.
    /// </summary>
    public enum BlockedType
    {
        NONE = 0,
        FROZEN,
        WEBBED,
        GRABBED,

    };

    [System.Serializable]
    public class BlockedData
    {
        // blocking behavior (ice|web)
        public BlockedType blockedType;

        // different damage sprites for player character
        public Sprite[] blockedSprites;
        // effect for blocking player character
        public GameObject blockedFX;
        // effect for unblocking player character
        public GameObject unblockFX;

        /// <summary>
        /// Filled by Awake with the instantiated blockedFX and unblockFX, so they are hidden from
        /// the inspector.
        /// </summary>
        [HideInInspector]
        public ParticleSystem usedBlockedFX;
        [HideInInspector]
        public ParticleSystem usedUnblockFX;
        // dynamic (ice|web) sounds
        public string soundGroupStart = "GroupIngameSFX";
        public string soundGroupHit = "GroupIngameSFX";
        public string soundGroupEnd = "GroupWeaponSFX";

        public string soundBlockedStart = "SFX_Player_Freeze";
        public string soundBlockedHit = "SFX_Icemountain_Hit";
        public string soundBlockedEnd = "SFX_Special_IcePop";
    }

    /// <summary>
    /// One entry per blocking behaviour. SetBlockedType looks an entry up by its blockedType field.
    /// </summary>
    public BlockedData[] blockedVariants;

    [HideInInspector]
    public BlockedType usedBlockedType = BlockedType.NONE;
    /// <summary>
    /// The variant chosen by SetBlockedType. All the sprite, effect and sound calls below read from
    /// it.
    /// </summary>
    BlockedData usedBlockedData;

    SpriteRenderer blockedSprite;

    // effect anchors
    GameObject fxBlockedAnchor;
    GameObject fxUnblockedAnchor;

    /// <summary>
    /// GRABBED is treated like any unlisted value: it becomes NONE and clears the sprite, so it has
    /// no visuals of its own.
    /// </summary>
    public void SetBlockedType(BlockedType blockType)
    {
        switch(blockType)
        {
            case BlockedType.FROZEN:
                {
                    this.usedBlockedType = BlockedType.FROZEN;
                    break;
                }
            case BlockedType.WEBBED:
                {
                    this.usedBlockedType = BlockedType.WEBBED;
                    break;
                }
            case BlockedType.GRABBED:
                {
                    this.usedBlockedType = BlockedType.NONE;
                    blockedSprite.sprite = null;
                    break;
                }
            default:
                {
                    this.usedBlockedType = BlockedType.NONE;
                    blockedSprite.sprite = null;
                    break;
                }
        }

        // The scan does not stop at the first match, so the last variant with a matching type
        // wins. If none matches, usedBlockedData keeps whatever it held before.
        for(int v = 0; v < this.blockedVariants.Length; v++)
        {
            if(this.blockedVariants[v].blockedType == this.usedBlockedType)
                this.usedBlockedData = this.blockedVariants[v];
        }
    }

    /// <summary>
    /// Returns the current selection, which is null until SetBlockedType has found a match.
    /// </summary>
    public BlockedData GetUsedBlockedData()
    {
        return this.usedBlockedData;
    }

	// Use this for initialization
	void Awake () 
    {
        blockedSprite = GetComponent<SpriteRenderer>();
        blockedSprite.sprite = null;

        this.fxBlockedAnchor = CalriVel.GetChildByName(this.gameObject, "FX_Blocked");
        this.fxUnblockedAnchor = CalriVel.GetChildByName(this.gameObject, "FX_Unblocked");

        // Both anchors must exist. If either is missing, no prefabs are instantiated and the
        // cached ParticleSystem references stay unset.
        if(fxBlockedAnchor != null && fxUnblockedAnchor != null)
        {
            // instantiate prefab of blocked behaviors
            for(int v = 0; v < this.blockedVariants.Length; v++)
            {
                if(this.blockedVariants[v].blockedFX != null)
                {
                    GameObject usedBlockFX = (GameObject)Instantiate(this.blockedVariants[v].blockedFX);
                    // The instance is parented first and then zeroed locally, so it sits exactly
                    // on the anchor.
                    usedBlockFX.transform.parent = this.fxBlockedAnchor.transform;
                    usedBlockFX.transform.localPosition = Vector3.zero;
                    // set caching references
                    this.blockedVariants[v].usedBlockedFX = usedBlockFX.GetComponent<ParticleSystem>();
                    // Kept inactive until StartBlockedFX activates it.
                    usedBlockFX.SetActive(false);
                }

                if(this.blockedVariants[v].unblockFX != null)
                {
                    GameObject usedUnblockFX = (GameObject)Instantiate(this.blockedVariants[v].unblockFX);
                    usedUnblockFX.transform.parent = this.fxUnblockedAnchor.transform;
                    usedUnblockFX.transform.localPosition = Vector3.zero;

                    // set caching references
                    this.blockedVariants[v].usedUnblockFX = usedUnblockFX.GetComponent<ParticleSystem>();
                    usedUnblockFX.SetActive(false);
                }
            }
        }

        return;
	}

    //////////////////////////////////////////////////////////////////////
    // BLOCKED BEHAVIOR
    //////////////////////////////////////////////////////////////////////
    public void SetBlockedSprites(int id)
    {
        // Indices before id are set to null until the match, where the sprite is set and the loop
        // breaks. For example, id 2 with four sprites shows sprite 2 and plays the hit sound. With
        // id 5 and four sprites, every pass nulls the sprite and no sound plays. With an empty
        // array, nothing changes.
        if(this.usedBlockedType != BlockedType.NONE)
        {
            for(int varSpr = 0; varSpr < usedBlockedData.blockedSprites.Length; varSpr++)
            {
                if(varSpr == id)
                {
                    blockedSprite.sprite = usedBlockedData.blockedSprites[varSpr];

                    //play sound
                    if(usedBlockedData.soundGroupHit != System.String.Empty && usedBlockedData.soundBlockedHit != System.String.Empty)
                    {
                        // Played at the main camera's position with a random pitch between 0.95
                        // and 1.05, so repeated hits sound slightly different.
                        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(
                            usedBlockedData.soundGroupHit, 
                            Camera.main.transform.position, 
                            1F, 
                            UnityEngine.Random.Range(0.95F, 1.05F), 
                            0F, 
                            usedBlockedData.soundBlockedHit);
                    }
                    break;
                }
                else
                {
                    blockedSprite.sprite = null;
                }
            }
        }
    }

    public void StartBlockedFX()
    {
        // This checks the prefab field, but it then uses the instance that Awake cached from that
        // prefab.
        if(this.usedBlockedType != BlockedType.NONE && this.usedBlockedData.blockedFX != null)
        {
            usedBlockedData.usedBlockedFX.gameObject.SetActive(true);
            // Clear before Play restarts the effect from empty, even if it was still emitting.
            this.usedBlockedData.usedBlockedFX.Clear();
            this.usedBlockedData.usedBlockedFX.Play();

            //play sound
            if(usedBlockedData.soundGroupStart != System.String.Empty && usedBlockedData.soundBlockedStart != System.String.Empty)
            {
                // The start sound plays only when both the group and the sound name are non-empty.
                DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(
                    usedBlockedData.soundGroupStart, 
                    Camera.main.transform.position, 
                    1F, 
                    null, 
                    0F, 
                    usedBlockedData.soundBlockedStart);
            }
        }
    }

    public void StartUnblockFX()
    {
        if(this.usedBlockedType != BlockedType.NONE && this.usedBlockedData.unblockFX != null)
        {
            // Activates and restarts the unblock instance like StartBlockedFX. The end sound plays
            // without the empty-name check that the other two sounds use.
            usedBlockedData.usedUnblockFX.gameObject.SetActive(true);
            this.usedBlockedData.usedUnblockFX.Clear();
            this.usedBlockedData.usedUnblockFX.Play();

            //play sound
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(
                usedBlockedData.soundGroupEnd, 
                Camera.main.transform.position, 
                1F, 
                null, 
                0F, 
                usedBlockedData.soundBlockedEnd);
        }
    }
}
