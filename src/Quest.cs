/*
 * Holds the setup and progress of one quest: its type and difficulty, per-difficulty target
 * amounts, fish, weapon and destroyable-object settings, reward, spawn limits and modifiers, plus
 * hidden fields filled in at run time. Awake resets progress, finds the UISprite used as the
 * quest's info icon, builds the localized description from localizationKey and maxAmount, and
 * derives weapon settings from the type. After maxAmount changes, UpdateDescriptionText has to run
 * for desc to show the new number.
 */
using UnityEngine;

public class Quest : MonoBehaviour {
		
	/// <summary>
	/// NONE is -1 so that the real types start at 0.
	/// </summary>
	public enum QuestType{
		NONE = -1,
		COLLECT_AMOUNT,
		DESTROY_OBJECTS,
		KILL_WITH_COMBO,
		KILL_WITH_SPECIAL_WEAPON,
		KILL_WITH_SUPERPOWER,
		KILL_AMOUNT
	} // QuestType
	
	public enum QuestDifficulty{
		NONE,
		NORMAL,
		MEDIUM,
		HARD
	}	

	[System.Serializable]
	public class HudPreviewAttachmentData{
		public Sprite spriteUnity;
		public Vector3 spriteOffset;
		public Vector3 spriteRotation;
		public int spriteDepth;
		public Vector3 scale = Vector3.one;
	}

	[System.Serializable]
	public class QuestFishAttribute{
		
		[Tooltip("Used to load special quest fish.")]
		public string prefabName;
		public FishController.FishID fishId;
	} // QuestFishAttribute

	[Header("Avoid to change the quest prefab name. It will be saved in save game and select a new one if it can not find the saved quest name!")]
	[HideInInspector] public bool questAchieved = false;

	[Tooltip("How much progress is needed to achieve this quest?")]
	public int maxAmountEasy;
	public int maxAmountMedium;
	public int maxAmountHard;
	/// <summary>
	/// The active target count that goes into the description; nothing here copies it from the
	/// per-difficulty fields.
	/// </summary>
	[HideInInspector] public int maxAmount;

	[Tooltip("Time in seconds until quest count will be reset if it's a combo quest")]
	public float killAtOnceResetTime = 0.0f;

	[Header("QUEST INFO")]
	public string localizationKey = "LocalizationKey";
	[HideInInspector] public string desc = "LOCALIZED STRING";

	public DifficultyPathManager.Difficulty difficulty = DifficultyPathManager.Difficulty.NONE;
	public QuestType type = QuestType.NONE;

	[Tooltip("If active then all spawned fishes count as quest fishes")]
	[Header("FISH TYPES")]
	[Space(4)]
	public bool allFishAsQuestFish;

	[Space(28)]
	[Tooltip("If a special ID is needed you can enter that one here")]
	public string questFishId;


	[Space(2)]
	public QuestFishAttribute[] questFishAttributeArray;

	[Tooltip("Which weapon should be used if it's a weapon quest")]
	[Header("WEAPON TYPES")]
	[Space(2)]
	public WeaponID weaponID = WeaponID._NONE;
	/// <summary>
	/// Set in Awake for the special-weapon and superpower types.
	/// </summary>
	[HideInInspector] public bool useSpecificWeapon = false;

	[Space(2)]
	[Header("OBJECT TYPES")]
	[Tooltip("add all destroyable quest objects if it's a destruction quest")]
	public GameObject[] questDestroyableObjects;
	[HideInInspector] public int destroyableIndex = 0;
	
	[Space(2)]
	[Header("REWARD")]
	public GameObject rewardPrefab;
	
	[Tooltip("max spawned in level")]
	[Header("SPAWN INFO")]
	[Space(4)]
	public int maxSpawns;
	public int maxComboSpawns;
	[Tooltip("max active in zone")]
	public int maxActiveAtOnce;

	[Space(2)]
	[Header("SPAWN MODIFICATION")]
	public float questFishHpModEasy = 1.0f;
    public float questFishHpModMedium = 1.0f;
    public float questFishHpModHard = 1.0f;

	[HideInInspector] public float defaultFishHpModifier = 1.0f;
	[HideInInspector] public float defaultFishArmorModifier = 1.0f;
	[HideInInspector] public float defaultFishValueModifier = 1.0f;

	[HideInInspector] public float questFishHPModifier = 1.0f;
	[HideInInspector] public float questFishArmorModifier = 1.0f;
	[HideInInspector] public float questFishValueModifier = 1.0f;

    [HideInInspector] public UISprite questInfoIcon;

    [Space(4)]
	[Header("HUD PREVIEW")]
	public float questInfoIconScale = 0.5f;

    private FishController.FishID fishId;
    [HideInInspector]
    public int currentQuestCount;


	void Awake(){

        currentQuestCount = 0;
	    questAchieved = false;

		if (transform.childCount > 0){
			// is HUD spritePreview and not world prefab
			questInfoIcon = CalriVel.GetChildByName(this.gameObject, "QuestSprite").GetComponent<UISprite>();
		}
		else{
			// Without children, the icon sprite sits on this object itself.
			questInfoIcon = GetComponent<UISprite>();
		}

		// set up localized desc
		desc = string.Format(galrerel.Language.Get(localizationKey), maxAmount);

		// Only the two weapon types change settings: special weapon keeps the Inspector weaponID,
		// while superpower forces _SUPER_POWER.
		switch(type){

			case QuestType.KILL_WITH_SPECIAL_WEAPON: {
                useSpecificWeapon = true;
				break;
			}

			case QuestType.KILL_WITH_SUPERPOWER: {
                useSpecificWeapon = true;
				weaponID = WeaponID._SUPER_POWER;
				break;
			}

		}
	} // Awake

    /// <summary>
    /// Rebuilds desc the same way Awake does, for use after maxAmount changes.
    /// </summary>
    public void UpdateDescriptionText()
    {
        desc = string.Format(galrerel.Language.Get(localizationKey), maxAmount);
    }

    #region EDITOR
    /// <summary>
    /// Fills progress to maxAmount without setting questAchieved.
    /// </summary>
    public void SetQuestToMaxCount(){
        currentQuestCount = maxAmount;
	}

    public void SetQuestInfoEditorOnly()
    {
    }
    #endregion
    
} // Quest
