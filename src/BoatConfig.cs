/*
 * Holds one boat's tuning values and turns its skill slots into current values based on saved
 * upgrade levels. GetBaseSkillValue picks the field that holds each skill's base value.
 * GetCurrentSkillValue spreads the gap between that base and the skill's maxValue over ten levels,
 * reading the level for each slot from the user profile save data. When a level controller with a
 * chest filler exists, Start passes it the lucky-loot value.
 */
using UnityEngine;

public class BoatConfig : MonoBehaviour
{
    /// <summary>
    /// Awake expects exactly this many entries in boatSkills and logs an error otherwise.
    /// </summary>
    public const int SKILLS_MAX = 1;

    public enum BoatID
    {
        /// <summary>
        /// MPPlayerConfig uses _UNKOWN as its default boat; _MAX is one past the last real ID.
        /// </summary>
        _UNKOWN = -1,
        BATHTUB = 0,
	BATTLESHIP = 1,
        BED = 2,
        GHOSTSHIP  = 3,
	SEASHELLBOAT = 4,
        BIKEBOAT = 5,
        YACHT = 6,
        REAPERSHIP  = 7,
	VIKINGSHIP = 8,
        HOUSEBOAT  = 9,
        ICEBREAKER = 10,
        ANGELBOAT = 11,
        ZEPPELIN_STEAMPUNK = 12,
        UDSSR_SUBMARINE = 13,
        JUNKSHIP = 14,
        _MAX = 15
    }

    public BoatID boatID;

    public float healthMax = 100f;
    /// <summary>
    /// Armor and movement speed are private and can only be read through GetBaseSkillValue.
    /// </summary>
    [SerializeField]
    private float baseArmor = 10f;
    [SerializeField]
    private float baseMovementSpeed = 10f;
    public float jumpVelocity = 2f;

    public float camAreaBorderOffsetLeft = 1.5f;
    public float camAreaBorderOffsetRight = 1.5f;

    [SerializeField]
    [Header("Ability Values")]
    [Tooltip("LuckyLoot. 1 = 100% chance")]
    public float baseLuckyLootChance;

    [Tooltip("AutoRepair. 1 = 100% chance")]
    [SerializeField]
    public float baseAutoRepairValue;

    [SerializeField]
    [Tooltip("InvincibleArmor. Invincible time in seconds")]
    public float baseInvincibleArmorValue;

    [Tooltip("SpeedEnrage. 1 = 100% chance")]
    [SerializeField]
    public float baseSpeedEnrageValue;

    [SerializeField]
    [Tooltip("CashCollect. 1 = 100% chance")]
    public float baseCashCollectChance;

    [Tooltip("BoatHealth. 0 = normal damage, 1 = no damage")]
    [SerializeField]
    public float baseBoatHealthDamageReduction;

    [Tooltip("LegendaryLuckChance. 1 = 100% chance")]
    [SerializeField]
    public float baseLegendaryChance;

    public BoatSkill[] boatSkills;

    [SerializeField]
    private float inertia = 0.5f;

    public float GetInertia()
    {
        return inertia;
    }

    void Awake()
    {
        // A mismatch is only logged; the component goes on with the array as it is.
        if (boatSkills == null || boatSkills.Length != SKILLS_MAX)
        {
            Debug.LogError(boatID + " : boatSkills.Length != SKILLS_MAX");
        }
    }

    void Start()
    {
        if (LevelController.instance != null)
        {
            LevelFillChests lfc = LevelController.instance.GetComponent<LevelFillChests>();

            if (lfc != null)
            {
                float p = GetCurrentSkillValue(BoatSkill.SkillID.LUCKY_LOOT_CHANCE);

                lfc.FillLuckyLoot(p);
            }
        }
    }

    public bool GetIsSkillAvailable(BoatSkill.SkillID skillID)
    {
        // Matches by skill ID only; the position in the array does not matter here.
        for (int i = 0; i < boatSkills.Length; i++)
        {
            BoatSkill bs = boatSkills[i];

            if (bs.skillID == skillID)
            {
                return true;
            }
        }

        return false;
    }

    public float GetCurrentSkillValue(BoatSkill.SkillID skillID, bool nextLevel = false)
    {
        for (int i = 0; i < boatSkills.Length; i++)
        {
            BoatSkill bs = boatSkills[i];

            if (bs.skillID == skillID)
            {
                // Example: base 10 and maxValue 30 give a total of 20 and a step of 2, so saved
                // level 3 yields 10 + 3 × 2 = 16 and level 10 yields 30.
                float valueTotal = bs.maxValue - GetBaseSkillValue(skillID);
                float increaseSteps = valueTotal / 10f;
                // The saved level is keyed by boat ID and by slot index i, so reordering
                // boatSkills changes which saved level a skill reads.
                int skillLevel = Singleton<UserProfile>.SharedInstance().GetSaveData().boatSaveData.GetSkillLevel(boatID, i);
                if (nextLevel == true)
                {
                    skillLevel = skillLevel + 1;
                }


                float finalValue = GetBaseSkillValue(skillID) + (skillLevel * increaseSteps);

                // Levels above 10 give 0, so asking for the next level of a skill already at 10
                // returns 0, not a value past maxValue.
                if (skillLevel <= 10)
                {
                    return finalValue;
                }
                else
                {
                    return 0;
                }
            }
        }

        // A skill this boat does not have falls back to its plain base value.
        return GetBaseSkillValue(skillID);
    }

    public float GetCurrentSkillPercentage(BoatSkill.SkillID skillID)
    {
        float currentValue = GetCurrentSkillValue(skillID);
        float baseValue = GetBaseSkillValue(skillID);

        if (baseValue == 0)
        {
            // A zero base gives 0 even when the current value is above zero.
            return 0f;
        }

        // The result is never above 1: base 10 with current 30 gives 0.4.
        return Mathf.Min(1f, (baseValue + currentValue) / 100f);
    }

    public BoatSkill GetBoatSkill(int index)
    {
        return boatSkills[index];
    }

    public float GetBaseSkillValue(BoatSkill.SkillID skillID)
    {
        switch (skillID)
        {
            case BoatSkill.SkillID.ARMOR: return baseArmor;
            case BoatSkill.SkillID.MOVEMENT_SPEED: return baseMovementSpeed;
            case BoatSkill.SkillID.LUCKY_LOOT_CHANCE: return baseLuckyLootChance;
            case BoatSkill.SkillID.AUTO_REPAIR_CHANCE: return baseAutoRepairValue;
            case BoatSkill.SkillID.INVINCIBLE_ARMOR: return baseInvincibleArmorValue;
            case BoatSkill.SkillID.SPEED_ENRAGE_CHANCE: return baseSpeedEnrageValue;
            case BoatSkill.SkillID.CASH_COLLECTOR_CHANCE: return baseCashCollectChance;
            case BoatSkill.SkillID.BOAT_HEALTH: return baseBoatHealthDamageReduction;
            case BoatSkill.SkillID.LEGENDARY_LUCK: return baseLegendaryChance;

            // An unhandled ID is logged and counts as a base value of 0.
            default: Debug.LogError("BoatConfig::GetBaseSkillValue() : skillID \"" + skillID + "\" not found."); return 0;
        }
    }
}
