/*
 * Runs one boss encounter from inspector data. Awake rolls whether the zone survives; if it does,
 * the zone registers with LevelController and builds the boss fish hidden under spawnContainer,
 * with its tint, its particle detail, its health scaled by difficulty and one behaviour component
 * per configured skill. BossZoneSpot later calls SpawnBossFish, which shows the fish and starts
 * ShowBossName; that intro in turn starts BossTimer (only when hasTimer) and CheckFishOnScreen.
 * The fight ends through OnBossKilled (loot, then either fast-forwarding the timer or restoring
 * level movement) or through EndBossZone (the fish escapes left and CheckFishPosition removes it).
 * The shared bossZoneOver flag stops the screen check and stops EndBossZone from running its
 * escape twice.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class BossZone : MonoBehaviour 
{
	/// <summary>
	/// Awake writes one of these two values into bossScore, replacing its field default of 10,
	/// before passing it to the fish controller.
	/// </summary>
	const int BOSS_SCORE_DEFAULT = 50;
	const int BOSS_SCORE_ENDBOSS = 100;

    [HideInInspector]
	public int bossScore = 10;

    //Boss attributes

    [HeaderAttribute("BOSS ATRIBUTES-------------------------------------------------------------------------------------")]
    public string bossName = "BOSS NAME";
	/// <summary>
	/// An additional boss skips the spawnChance roll in Awake and is always kept.
	/// </summary>
	public bool isAdditionalBoss = false;
	/// <summary>
	/// Compared against a random value in [0, 1]: 1 always keeps the zone, 0.25 keeps it about one
	/// time in four.
	/// </summary>
	public float spawnChance = 1f;
	private Color color = new Color(0.7529412f, 0.05882353f, 1f, 0.5f);
    private Vector3 size = new Vector3(1f, 5f, 0f);
    /// <summary>
    /// Enables BossTimer after the name intro and changes how OnBossKilled and EndBossZone finish
    /// the zone.
    /// </summary>
    public bool hasTimer = false;
    public bool isCupEndboss = false;
	/// <summary>
	/// Seconds handed to the zone time controller when BossTimer starts the boss clock.
	/// </summary>
	public float maxTime = 30f;
    public GameObject bossFish;
    public GameObject bossFishDetail;
    private Vector3 gizmoPos = Vector3.zero;
    private Vector3 gizmoStart = Vector3.zero;
    private Vector3 gizmoEnd = Vector3.zero;
    public float width = 1f;
	/// <summary>
	/// When true the boss appears exactly at the spawn container; otherwise SpawnBossFish pushes it
	/// at least one scaled fish width past the right camera edge.
	/// </summary>
	public bool useSpawnpointPositionX = false;
    public Vector3 bossFishDetailPos = Vector3.zero;
    /// <summary>
    /// Name of a child of the boss fish to parent the detail object under; if it is empty or not
    /// found, the "BodyGO" child is used.
    /// </summary>
    public string bossFishDetailSpecialParentName = string.Empty;
    public Vector3 bossFishDetailPreviewPos = Vector3.zero;
    public Vector3 bossFishDetailPreviewScale = Vector3.one;
    public Color bossFishColor = Color.white;
    public Sprite bossBarSprite;
    public Sprite bossBarIcon;
    /// <summary>
    /// Base value only; Awake scales it by the difficulty value before passing it to OnBossSpawn.
    /// </summary>
    public float bossHealth = 100f;
    public float bossSpeedMod = 1f;
    /// <summary>
    /// Used in three places: the fish's transform scale, the particle detail's start size, and the
    /// width, height and position math in SpawnBossFish.
    /// </summary>
    public float bossSizeMod = 1f;
    public float bossAttackRatio = 5f;
	public float firstAttackDelay = 6f;
	public bool bossChargesUpArmor = false;
	public float armorMaximum = 60f;
	public Sprite armorIcon;
	public Sprite crossedOutSprite;

    [SpaceAttribute(2)]
    [HeaderAttribute("TACTICS--------------------------------------------------------------------------------------------")]
    public bool useBehaviourOrder = false;
    /// <summary>
    /// Each entry adds one behaviour component to the boss in SetAbility, in array order; listing
    /// the same ability twice adds two components.
    /// </summary>
    public BossAbilityData[] bossSkills;

    [SpaceAttribute(2)]
    [HeaderAttribute("CHARGE ATTRIBUTES-----------------------------------------------------------------------------------")]
    public float chargeSpeedMod = 1f;

    [SpaceAttribute(2)]
    [HeaderAttribute("BRAWL ATTRIBUTES-----------------------------------------------------------------------------------")]
    public float brawlSearchTime = 4f;
    public float brawlAttackTime = 1f;
    public float brawlSpeed = 4f;
    public bool brawlStumbling = true;
    public bool useBrawlDamageOverTime = true;
	public GameObject brawlDamageFX = null;
    public Color colorizePlayerColor = Color.white;

    [SpaceAttribute(2)]
    [HeaderAttribute("SHOOTING SKILL ATTRIBUTES--------------------------------------------------------------------------")]
    public GameObject bossShotPrefab;
    public float shootingSpeed = 1f;
    public float shootingAmount = 5f;
    public float shootingAngle = 30f;
    public float shootingDelay = 2f;
    public float shootingLifetime = -1f;
    public Vector3 shootingOffset = Vector3.zero;
    public float shotAnimDelay = 1f;
    public bool permanentShot = false;

    [SpaceAttribute(2)]
    [HeaderAttribute("SPAWN SKILL ATRIBUTES------------------------------------------------------------------------------")]
    public GameObject spawnItemObject;
    public int spawnItemAmount = 3;
    public float spawnItemHealth = 10f;
    public float spawnItemLifetime = 5f;
    public bool spawnerDroppedByFish = false;
    public bool spawnerUsedForHeal = false;
	public bool spawnerEarthquake = false;
	public GameObject healFXObj;
    public float spawnItemOffsetY = 0f;

    [SpaceAttribute(2)]
    [HeaderAttribute("BLOWUP AND HIT SKILL ATTRIBUTES---------------------------------------------------------------------")]
    public Sprite blowUpSprite;
    public string blowUpParent = string.Empty;
    public Vector3 blowUpOffset = Vector3.zero;
    public Vector3 blowUpScale = Vector3.one;

    [SpaceAttribute(2)]
    [HeaderAttribute("GRAB ATTRIBUTES-------------------------------------------------------------------------------------")]
	public GameObject grabFx;
    public Color grabColor = Color.white;

    [SpaceAttribute(2)]
    [HeaderAttribute("LOOT OBJECTS---------------------------------------------------------------------------------------")]
    public BossLootPool[] lootPool;

    /// <summary>
    /// NONE adds no component in SetAbility.
    /// </summary>
    public enum BossAbility { NONE, CHARGER, SPECIALCHARGE, BRAWL, SHOOT, SPAWNER, GRAB, BLOWUPANDHIT }
	[HideInInspector]
	public Transform zoneStart;
	[HideInInspector]
    public Transform zoneEnd;
	[HideInInspector]
    public Transform spawnContainer;
	private ZoneTimeController ztc;

	/// <summary>
	/// Loop flag for CheckFishPosition; OnBossKilled clears it so the escape polling stops once the
	/// boss is dead.
	/// </summary>
	private bool despawnTimeBased = false;
    private GameObject bossNameObject;
	private GameObject bossNameLabelObject;
    private UILabel bossNameLabel;
	private GameObject bossNameBox;
    private float fishWidth = 0f;
    private float fishHeight = 0f;
    /// <summary>
    /// The instantiated boss fish; it exists only when bossFish was assigned, and SpawnBossFish,
    /// OnBossKilled and CheckFishPosition all rely on it.
    /// </summary>
    private GameObject spawnObject;
    private FishController fsc;
    private FishMovement fm;

    private Transform tempParent;
    private bool bossIsGone = false;
    /// <summary>
    /// Set by EndBossZone on timed zones; afterwards OnBossKilled restores level movement instead
    /// of fast-forwarding the clock.
    /// </summary>
    private bool bossTimeIsUp = false;
    /// <summary>
    /// Set once the zone ends by kill or by EndBossZone; it ends the CheckFishOnScreen loop and
    /// blocks a second escape in EndBossZone.
    /// </summary>
    private bool bossZoneOver = false;

    [System.Serializable]
    public class BossAbilityData
    {
        public BossAbility bossAbility;
        public float abilityWeight = 1f;
        public float abilityDamage = 10f;
        public string soundGroup = "GroupBossSFX";
        public string soundGroupPrepare = "GroupBossSFX";
        public string soundGroupDamage = "GroupBossSFX";
        public string prepareSound = string.Empty;
        public float prepareSoundPitch = 1f;
        public string[] attackSounds;
        public string[] damageSounds;
        public float attackSoundDelay = 0.2f;
        public float damageSoundDelay = 0.1f;
        public bool attackSoundBasedOnAnim;
        public bool randomDelay;
        public bool delayReductionOverTime;
        public float soundStartDelay;
    }

    [System.Serializable]
    public class BossLootPool
    {
        public BossLootData[] bossLoot;
    }

    [System.Serializable]
    public class BossLootData
    {
        public GameObject bossLootObject;
        public int lootObjectAmount = 1;
    }

    public FishController GetFishController()
    {
        return fsc;
    }
		
	private void Awake ()
    {
        //clear unused sprite renderer
        UnityEngine.Object.Destroy(spawnContainer.GetComponent<SpriteRenderer>());

        //decide whether this zone is spawned or not
        float num = Mathf.Min(1f, UnityEngine.Random.value);
		// A zone that loses the roll removes its container, both markers and this component, and
		// returns before any boss is built.
		if (num <= spawnChance || isAdditionalBoss)
		{
			// A kept zone discards its "AlternativeFish" child.
			GameObject alternativeFish = CalriVel.GetChildByName(this.gameObject, "AlternativeFish");
			LevelController.instance.SetBossZone(this);
			UnityEngine.Object.Destroy(alternativeFish);
		}
		else
		{
			UnityEngine.Object.Destroy(spawnContainer.gameObject);
			UnityEngine.Object.Destroy(zoneStart.gameObject);
			UnityEngine.Object.Destroy(zoneEnd.gameObject);
			// Clears the level's boss reference, unless another zone holds it, so no other code
			// treats this zone as the active boss.
			if (LevelController.instance.GetBossZone() == null)
				LevelController.instance.SetBossZone(null);
			UnityEngine.Object.Destroy(this);
			return;
		}

		//define the score value (default 50)
		bossScore = isCupEndboss ? BOSS_SCORE_ENDBOSS : BOSS_SCORE_DEFAULT;

        //spawn and prepare the boss fish
        if (bossFish != null)
        {
            // The boss is built fully in Awake and kept inactive until SpawnBossFish, so the
            // trigger only has to switch it on.
            this.spawnObject = Instantiate(bossFish);
            this.spawnObject.transform.parent = spawnContainer;
            // Sets the boss's depth from the main camera, relative to the container: with the
            // camera at z -10 and a near plane of 0.3, z becomes -7.7.
            this.spawnObject.transform.localPosition = new Vector3(0f, 0f, Camera.main.nearClipPlane + 2f + Camera.main.transform.position.z);

            //fish colour
            if (bossFishColor != Color.white)
            {
                SpriteRenderer[] childs = CalriVel.GetChildByName(this.spawnObject, "BodyGO").GetComponentsInChildren<SpriteRenderer>();
                for (int i = 0; i < childs.Length; i++)
                {
                    childs[i].color = bossFishColor;
                }
            }

            //create a particle fx
            if (bossFishDetail != null)
            {
                GameObject detail = Instantiate(bossFishDetail) as GameObject;
                if (bossFishDetailSpecialParentName != string.Empty)
                {
                    GameObject bfd = CalriVel.GetChildByName(this.spawnObject, bossFishDetailSpecialParentName);
                    if (bfd != null)
                    {
                        detail.transform.parent = bfd.transform;
                    }
                    else
                    {
                        detail.transform.parent = CalriVel.GetChildByName(this.spawnObject, "BodyGO").transform;
                    }
                }
                else
                {
                    detail.transform.parent = CalriVel.GetChildByName(this.spawnObject, "BodyGO").transform;
                }

                detail.transform.localPosition = bossFishDetailPos;
                detail.transform.localScale = Vector3.one;
                ParticleSystem privPart = detail.GetComponent<ParticleSystem>();
                if (privPart == null)
                {
                    privPart = detail.GetComponentInChildren<ParticleSystem>();
                }
                // Scales the particle start size with the boss, for example 0.5 × bossSizeMod 2 =
                // 1; a detail without any particle system is only positioned.
                if (privPart != null)
                {
                    privPart.startSize *= bossSizeMod;
                }
            }

            //get some attributes and call OnBossSpawn()
            this.fsc = spawnObject.GetComponent<FishController>();
            this.fm = spawnObject.GetComponent<FishMovement>();
            // The collider bounds are read before the transform scale below is applied, which is
            // why SpawnBossFish multiplies fishWidth by bossSizeMod.
            this.fishWidth = spawnObject.GetComponentInChildren<BoxCollider2D>().bounds.size.x;
            this.fishHeight = spawnObject.GetComponentInChildren<BoxCollider2D>().bounds.size.y;
            // Health is max(60% of bossHealth, bossHealth × difficulty × 1.2). With bossHealth 100
            // and difficulty 0.4 that gives max(60, 48) = 60; with difficulty 1 it gives 120.
            this.fsc.OnBossSpawn(this, Mathf.Max(bossHealth * 0.6f, (bossHealth * Singleton<DifficultyPathManager>.SharedInstance().GetDifficultyValue(false)) * 1.2f), this.bossAttackRatio, this.bossSizeMod, this.bossChargesUpArmor, firstAttackDelay, true);

			//additional attributes on boss spawn
			if(bossChargesUpArmor && armorIcon != null)
				fsc.InitializeArmorIcon(armorIcon);

			fsc.InitializeImmuneIcon(crossedOutSprite);
			
			//setting score value
			fsc.SetScoreValue(bossScore);
			
			//fish movement speed
            this.fm.SetNewSpeed(this.bossSpeedMod);

            //Sets up the boss abilities from inspector input
            SetAbility();

            //set final boss by his transform scale
            this.spawnObject.transform.localScale = new Vector3(this.spawnObject.transform.localScale.x * bossSizeMod, this.spawnObject.transform.localScale.y * bossSizeMod, 1f);

			//hides the boss initially
            this.spawnObject.SetActive(false);
        }

        //get ReferenceTransforms
		tempParent = LevelController.instance.tempObjectsContainer;
		ztc = LevelController.instance.GetZoneTimeController();
        bossNameObject = LevelController.instance.GetBossNameObject();
		bossNameLabelObject = LevelController.instance.GetBossNameLabelObject();
        bossNameLabel = LevelController.instance.GetBossNameLabel();

		// Hides the shared boss-name banner until ShowBossName turns it on.
		if(bossNameObject.activeSelf)
			bossNameObject.SetActive(false);
	}

    // this function is called by BossZoneSpot.cs
    public void SpawnBossFish()
    {
        // Registers this zone again, since the roll in Awake may have run before other zones
        // registered.
        LevelController.instance.SetBossZone(this);
        spawnObject.SetActive(true);

        Vector3 pos;
        if (useSpawnpointPositionX)
        {
            pos = new Vector3(this.spawnContainer.position.x, this.spawnContainer.position.y, 0f);
        }
        else
        {
            // Example: container x 10, cameraRight 8, fishWidth 2, bossSizeMod 1.5 gives max(10, 8
            // + 3) = 11, so the boss starts fully off screen.
            pos = new Vector3(Mathf.Max(this.spawnContainer.position.x, ScreenInfo.cameraRight + this.fishWidth * this.bossSizeMod), this.spawnContainer.position.y, 0f);
        }
        this.spawnContainer.position = pos;
        this.fsc.OnSpawn(null);
        this.fsc.fishID = FishController.FishID.BOSSFISH;
        this.fsc.fearMultipier = 0f;
        this.fsc.StartBossBehaviours();

        // Restricts the boss's living area: the width is the screen minus 2 × bossSizeMod, so an
        // 18-unit screen with a 1.5 modifier leaves 15 units.
        fm.UpdateLivingHeight(2f, -bossSizeMod * 0.25f);
        fm.UpdateLivingAreaWidth(ScreenInfo.screenWidth - (2f * bossSizeMod));
        fm.UpdateLivingArea(new Vector3(base.transform.position.x, base.transform.position.y, 0f));
        // The first destination lies one scaled fish width inside the right camera edge, so the
        // boss swims into full view before its behaviours take over.
        fm.SkipCurrentDestinationPosition(new Vector2(ScreenInfo.cameraRight - this.fishWidth * this.bossSizeMod, this.spawnContainer.position.y));
        StartCoroutine("ShowBossName");
        // Stops the level from moving on during the fight; SetLevelSpeed allows it again.
        LevelController.instance.GetMoveOnController().AllowMoveOn(false, 0.5f);
    }

	IEnumerator BossTimer()
	{
		// Starts the boss clock, starts its countdown one second later, and checks the zone state
		// one second after that.
		ztc.isBossClockClone = true;
		ztc.StartZone(maxTime);
		yield return new WaitForSeconds(1f);
		ztc.StartTimer();

		yield return new WaitForSeconds(1f);
		// If the zone already ended in these first two seconds, the fast-forward is issued again
		// now that the timer has started.
		if(bossZoneOver && !ztc.timeOver)
		{
			ztc.StartFastForwardTime();
		}
	}

	public void OnBossKilled()
	{
		if (this.lootPool != null && this.lootPool.Length > 0)
		{
			// Chooses one loot table uniformly; every entry in it then spawns lootObjectAmount
			// copies.
			int lootTableRand = UnityEngine.Random.Range(0, this.lootPool.Length);
			for (int i = 0; i < this.lootPool[lootTableRand].bossLoot.Length; i++)
			{
				for (int j = 0; j < this.lootPool[lootTableRand].bossLoot[i].lootObjectAmount; j++)
				{
					// Loot appears 1.5 units above the boss and is parented to the level's
					// temporary object container.
					GameObject lootObj = UnityEngine.Object.Instantiate<GameObject>(this.lootPool[lootTableRand].bossLoot[i].bossLootObject, this.spawnObject.transform.position + UnityEngine.Vector3.up * 1.5f, base.transform.rotation) as GameObject;
					lootObj.transform.parent = this.tempParent;
					// The impulse scales with mass: with mass 1 the sideways push is between -200
					// and 200 and the upward push is 600.
					lootObj.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-2f, 2f) * lootObj.GetComponent<Rigidbody2D>().mass * 100f, lootObj.GetComponent<Rigidbody2D>().mass * 600f));
					LootObjectBase loot = lootObj.GetComponentInChildren<LootObjectBase>();
					if (loot != null)
						loot.InitCollectCheck();
				}
			}
		}

		// On a timed zone whose time has not yet run out, the clock is fast-forwarded instead of
		// restoring level movement here.
		if (hasTimer && !bossTimeIsUp)
		{
			if(!ztc.timeOver)
			{
				ztc.StartFastForwardTime();
			}
		}
		else
		{
			StartCoroutine("SetLevelSpeed");
		}

		Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_KILL_THE_BOSS, 1);
		despawnTimeBased = false;
		bossZoneOver = true;
		this.fsc.StopBehaviours();
		// Stopping by name works because CheckFishOnScreen was started with a string name.
		StopCoroutine("CheckFishOnScreen");
	}

    IEnumerator SetLevelSpeed()
    {
        yield return new WaitForSeconds(1f);
        // Called one second after the zone ends; it releases the fixed camera and lets the level
        // move on again.
        LevelController.instance.SetFixedCam(false, false, false);
        LevelController.instance.GetMoveOnController().AllowMoveOn(true, 0.5f);
    }

    //Sets up the boss abilities from inspector input
    private void SetAbility()
    {
        // Parallel to bossSkills, so index i links each skill entry to the behaviour created for
        // it.
        FishBehaviourNormal[] abilityObj = new FishBehaviourNormal[bossSkills.Length];

        for (int i = 0; i < bossSkills.Length; i++)
        {
            switch (bossSkills[i].bossAbility)
            {
                case BossAbility.CHARGER:
                    // Charger and special charge share one component type and the same fixed
                    // values 1 and 20; the special version also turns on both charge animations.
                    FishAvengerBehaviour fab = this.spawnObject.AddComponent<FishAvengerBehaviour>();
                    fab.SetAvengerValues(bossSkills[i].abilityDamage, 1f, 20f, this.chargeSpeedMod, bossSkills[i].soundGroup, bossSkills[i].prepareSound, bossSkills[i].prepareSoundPitch, bossSkills[i].attackSounds, bossSkills[i].damageSounds);
                    abilityObj[i] = fab;
                    break;
                case BossAbility.SPECIALCHARGE:
                    FishAvengerBehaviour fab2 = this.spawnObject.AddComponent<FishAvengerBehaviour>();
                    fab2.SetAvengerValues(bossSkills[i].abilityDamage, 1f, 20f, this.chargeSpeedMod, bossSkills[i].soundGroup, bossSkills[i].prepareSound, bossSkills[i].prepareSoundPitch, bossSkills[i].attackSounds, bossSkills[i].damageSounds);
                    fab2.useChargePrepareAnimation = true;
                    fab2.useChargeSpecialAnimation = true;
                    abilityObj[i] = fab2;
                    break;
                case BossAbility.BRAWL:
                    FishBrawlBehaviour fbb = this.spawnObject.AddComponent<FishBrawlBehaviour>();
					fbb.SetBrawlValues(bossSkills[i].abilityDamage, this.useBrawlDamageOverTime, this.brawlDamageFX, this.colorizePlayerColor, 20f, this.brawlSearchTime, this.brawlAttackTime, this.brawlSpeed, this.brawlStumbling, bossSkills[i].soundGroup, bossSkills[i].soundGroupPrepare, bossSkills[i].soundGroupDamage, 
						bossSkills[i].prepareSound, bossSkills[i].attackSounds, bossSkills[i].damageSounds, bossSkills[i].prepareSoundPitch, bossSkills[i].attackSoundDelay, bossSkills[i].damageSoundDelay, bossSkills[i].attackSoundBasedOnAnim, bossSkills[i].randomDelay, bossSkills[i].delayReductionOverTime);
                    abilityObj[i] = fbb;
                    break;
                case BossAbility.SHOOT:
                    FishShootBehaviour fsb = this.spawnObject.AddComponent<FishShootBehaviour>();
                    fsb.SetShootingValues(bossSkills[i].abilityDamage, 20f, this.bossShotPrefab, this.shootingAmount, this.shootingAngle, this.shootingDelay, this.shootingLifetime, this.shootingSpeed, this.permanentShot, this.shootingOffset, this.shotAnimDelay, bossSkills[i].soundGroup, bossSkills[i].prepareSound, bossSkills[i].prepareSoundPitch, bossSkills[i].attackSounds, bossSkills[i].damageSounds);
                    abilityObj[i] = fsb;
                    break;
                case BossAbility.SPAWNER:
                    FishSpawnObjectsBehaviour fsob = this.spawnObject.AddComponent<FishSpawnObjectsBehaviour>();
                    fsob.SetSpawnValues(this.spawnItemObject, this.spawnItemAmount, this.spawnItemHealth, this.spawnItemLifetime, this.spawnerDroppedByFish, this.spawnerUsedForHeal, this.spawnerEarthquake, this.spawnItemOffsetY, this.healFXObj, bossSkills[i].soundGroup,
						bossSkills[i].prepareSound, bossSkills[i].attackSounds, bossSkills[i].damageSounds, bossSkills[i].prepareSoundPitch, bossSkills[i].attackSoundDelay, bossSkills[i].attackSoundBasedOnAnim, bossSkills[i].soundStartDelay);
                    abilityObj[i] = fsob;
                    break;
                case BossAbility.GRAB:
                    FishArmorAndGrabBehaviour fagb = this.spawnObject.AddComponent<FishArmorAndGrabBehaviour>();
					fagb.SetGrabValues(bossSkills[i].abilityDamage, this.armorMaximum, this.grabFx, this.grabColor, bossSkills[i].soundGroup, bossSkills[i].soundGroupPrepare, bossSkills[i].prepareSound, bossSkills[i].prepareSoundPitch, bossSkills[i].attackSounds, bossSkills[i].damageSounds, bossSkills[i].attackSoundDelay, bossSkills[i].damageSoundDelay, bossSkills[i].attackSoundBasedOnAnim);
                    abilityObj[i] = fagb;
                    break;
                case BossAbility.BLOWUPANDHIT:
                    FishBlowupAndHitBehaviour fbhb = this.spawnObject.AddComponent<FishBlowupAndHitBehaviour>();
                    fbhb.SetBlowupAndHitValues(bossSkills[i].abilityDamage, this.armorMaximum, this.blowUpSprite, this.blowUpParent, this.blowUpOffset, this.blowUpScale, bossSkills[i].soundGroup, bossSkills[i].attackSounds, bossSkills[i].damageSounds);
                    abilityObj[i] = fbhb;
                    break;
            }

            // Registered with its weight whether or not a component was created; for NONE the
            // entry passed is null.
            fsc.OnAbilitySet(abilityObj[i], bossSkills[i].abilityWeight, useBehaviourOrder);
        }
    }

    //draw a zone in the scene view
    private void OnDrawGizmos()
    {
		// Runs in the scene view; it also moves the marker transforms, not only draws.
		if (this.zoneStart == null || this.zoneEnd == null)
		{
			return;
		}
		Gizmos.color = color;
		// zoneStart is pinned to local height 1.5, and both markers are kept at z 0.
		this.zoneStart.localPosition = new Vector3(this.zoneStart.localPosition.x, 1.5f, 0f);
		this.zoneEnd.localPosition = new Vector3(this.zoneEnd.localPosition.x, this.zoneEnd.localPosition.y, 0f);
        gizmoStart.x = this.zoneStart.position.x;
		gizmoEnd.y = this.zoneStart.position.y;
		// zoneEnd is placed half a width right of zoneStart. With width 4 and zoneStart at x 10,
		// zoneEnd sits at 12, the right edge of a cube spanning 8 to 12.
		gizmoEnd.x = gizmoStart.x + this.width / 2f;
		this.zoneEnd.position = gizmoEnd;
        size.x = width;
        gizmoPos.y = base.transform.position.y;
        gizmoPos.x = this.zoneStart.position.x;
        size.y = 5f;  
        Gizmos.DrawCube(gizmoPos, size);
    }
 
    // called by LevelController.cs - Sends boss away
    public void EndBossZone()
    {
        // The escape runs only while the boss is alive and the zone has not already ended;
        // otherwise the zone is closed and level movement restored.
        if (this.fsc != null && this.fsc.GetFishState() != FishController.State.DEAD && !bossZoneOver)
        {
			this.bossZoneOver = true;
            this.fsc.StopBehaviours();
            this.fsc.SetIsEscaping(true);
            // Sends the boss to 5 units left of the camera; CheckFishPosition removes it once it
            // is more than 2 units past the edge.
            fm.SetNewDestinationPosition(new Vector2(ScreenInfo.cameraLeft - 5f, base.transform.position.y), 1f);
            this.despawnTimeBased = true;
            StartCoroutine("CheckFishPosition");
        }
        else
        {
			this.bossZoneOver = true;

			StartCoroutine("SetLevelSpeed");
        }
		// Marks timed zones as timed out, so a later OnBossKilled skips fast-forwarding the clock.
		if (hasTimer)
			this.bossTimeIsUp = true;
    }

    IEnumerator CheckFishPosition()
    {
        // Polls once per second until the boss has left or OnBossKilled clears the flag.
        while (this.despawnTimeBased)
        {
			yield return new WaitForSeconds(1f);
			if (this.spawnObject.transform.position.x < ScreenInfo.cameraLeft - 2f)
			{
				this.despawnTimeBased = false;
                // For spawner bosses, releases the fish attached to the character and removes
                // every live non-boss fish controller under this zone, which clears up spawned
                // helpers.
                if (this.spawnItemObject != null)
                {
                    FishController[] fishControllers = base.GetComponentsInChildren<FishController>();
                    if (LevelController.instance.charController != null)
                    {
                        LevelController.instance.charController.UnstickAllFish();
                    }
                    for (int i = 0; i < fishControllers.Length; i++)
                    {
                        if (fishControllers[i].GetFishState() != FishController.State.DEAD && !fishControllers[i].CheckBossFish())
                        {
                            fishControllers[i].StopBehaviours();
                            fishControllers[i].OnRemoveFish(false);
                        }
                    }
                }

                // The boss itself is removed only if it is still alive.
                if (this.fsc.GetFishState() != FishController.State.DEAD)
				{
					this.fsc.OnRemoveFish(false);
				}
				StartCoroutine("SetLevelSpeed");
            }
		}
	}

    IEnumerator CheckFishOnScreen()
    {
        // Checks every 0.1 seconds until the zone ends or OnBossKilled stops this coroutine.
        while (!bossZoneOver)
        {
            yield return new WaitForSeconds(0.1f);
            if (this.fm != null)
            {
                // A boss that has crossed an edge while still moving outward gets OnOutOfScreen,
                // then a 2-second pause so the same crossing is not handled again on the next
                // check.
                if (this.fm.transform.position.x < ScreenInfo.cameraLeft && this.fm.FishMoveDirection == FishMovement.FishDirection.LEFT)
                {
                    this.fm.OnOutOfScreen();
                    yield return new WaitForSeconds(2f);
                }
            }

            if (this.fm != null)
            {
                if (this.fm.transform.position.x > ScreenInfo.cameraRight && this.fm.FishMoveDirection == FishMovement.FishDirection.RIGHT)
                {
                    this.fm.OnOutOfScreen();
                    yield return new WaitForSeconds(2f);
                }
            }
        }
    }

    private IEnumerator ShowBossName()
    {
		// Music drops to 0.1 volume over 0.5 seconds during the intro and is restored to the
		// player's saved volume at the end.
		MasterAudio.FadeAllPlaylistsToVolume (0.1f, 0.5f);
		MasterAudio.PlaySound3DAtVector3 ("GroupBossSFX", Camera.main.transform.position, 1f, null,0f, "sfx_boss_jingle");
        bossNameObject.SetActive(true);
		bossNameLabel.text = galrerel.Language.Get(this.bossName);
		TweenAlpha.Begin (this.bossNameLabelObject, 0f, 1f);
		// The label starts fully opaque but collapsed to zero width, then widens to full size over
		// 0.25 seconds while the banner fades in.
		TweenScale.Begin (this.bossNameLabelObject, 0f, new Vector3(0f,0f,1f));
		TweenAlpha.Begin(this.bossNameObject, 0f, 0f);
		TweenAlpha.Begin(this.bossNameObject, 0.25f, 1f);
		TweenScale.Begin(this.bossNameLabelObject, 0f, new Vector3(0f,1f,1f));
		TweenScale.Begin (this.bossNameLabelObject, 0.25f, new Vector3(1f,this.bossNameLabelObject.transform.localScale.y,1f));
		yield return new WaitForSeconds(2f);
		// After two seconds the label collapses for 0.1 seconds, switches to the fight-start text
		// and widens again.
		TweenScale.Begin (this.bossNameLabelObject, 0.1f, new Vector3(0f,this.bossNameLabelObject.transform.localScale.y,1f));
		yield return new WaitForSeconds(0.1f);
		bossNameLabel.text = galrerel.Language.Get("T_BOSSFIGHT_START");
		TweenScale.Begin (this.bossNameLabelObject, 0.1f, new Vector3(1f,this.bossNameLabelObject.transform.localScale.y,1f));
		yield return new WaitForSeconds(0.2f);
		// Three blinks of 0.4 seconds each; the timer and the screen check start about 3.5 seconds
		// after the intro begins.
		for(int i = 0; i < 3; i++)
		{
			TweenAlpha.Begin(this.bossNameLabelObject, 0.2f, 0f);
			yield return new WaitForSeconds(0.2f);
			TweenAlpha.Begin(this.bossNameLabelObject, 0.2f, 1f);
			yield return new WaitForSeconds(0.2f);
		}
		TweenAlpha.Begin (this.bossNameLabelObject, 0.5f, 0f);
		TweenAlpha.Begin (this.bossNameObject, 0.5f, 0f);

		// The timer is started only for timed zones that found a zone time controller in Awake.
		if (this.ztc != null && this.hasTimer)
			StartCoroutine ("BossTimer");
		
		StartCoroutine ("CheckFishOnScreen");
		MasterAudio.FadeAllPlaylistsToVolume (Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.musicVolume, 0.5f);
	}

	public bool GetBossZoneOver()
	{
		return bossZoneOver;
	}
}
