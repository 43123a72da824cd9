/*
 * Describes one upgradable boat skill and offers static helpers for its upgrade price, title,
 * description and displayed value. Titles and texts come from Language keys, with fixed
 * placeholder strings for ARMOR, MOVEMENT_SPEED and BOAT_HEALTH. GetValue reads the current or
 * next-level value from the boat's config in BoatCollection and formats it by skill type.
 */
using UnityEngine;
using galrerel;

[System.Serializable]
public class BoatSkill
{
    public enum SkillID
    {
        UNKOWN = -1,

        ARMOR = 0,
        MOVEMENT_SPEED,
        LUCKY_LOOT_CHANCE,
        AUTO_REPAIR_CHANCE,
        INVINCIBLE_ARMOR,
        SPEED_ENRAGE_CHANCE,
        CASH_COLLECTOR_CHANCE,
        BOAT_HEALTH,
        LEGENDARY_LUCK,

		MAX
    }

    public SkillID skillID;
    public float maxValue = 50.0f;

	public const int LEVELS_MAX = 10;

	public static int GetPriceInCents(int skillLevel)
	{
		// The price grows by 1000 cents per level, plus an extra term from level 3 on, using
		// integer math. Level 1 gives 500 and level 2 gives 1500. Level 3 gives 500 + 2 × (1000 +
		// 250) = 3000, and level 4 gives 500 + 3 × 1500 = 5000.
		return (500 + (skillLevel - 1) * (1000 + Mathf.Max(0, (skillLevel - 2) * 500 / 2)));
	}

	public static string GetName(SkillID skillID)
	{
		switch (skillID)
        {
			case SkillID.ARMOR:
				// Dummy
				return("Armor Dummy");
			case SkillID.MOVEMENT_SPEED:
				// Dummy
				return("Speed Dummy");
			
			case SkillID.LUCKY_LOOT_CHANCE:
				return (Language.Get("T_UPGRADE_BOAT_LUCKYLOOT_TITLE"));

			case SkillID.AUTO_REPAIR_CHANCE:
				return (Language.Get("T_UPGRADE_BOAT_AUTOREPAIR_TITLE"));

			case SkillID.INVINCIBLE_ARMOR:
				return (Language.Get("T_UPGRADE_BOAT_ARMOR_TITLE"));

			case SkillID.SPEED_ENRAGE_CHANCE:
				return (Language.Get("T_UPGRADE_BOAT_SPEEDBONUS_TITLE"));

			case SkillID.CASH_COLLECTOR_CHANCE:
				return (Language.Get("T_UPGRADE_BOAT_DOUBLECOIN_TITLE"));
			
			case SkillID.BOAT_HEALTH:
				// Dummy
				return ("Boat Health Dummy");
			
			case SkillID.LEGENDARY_LUCK:
				return (Language.Get("T_UPGRADE_BOAT_LEGENDARY_TITLE"));

			// Reached for UNKOWN, MAX or any other value; it logs an error and returns an empty
			// string.
			default:
				Debug.LogError("BoatSkill::GetName() : skillID \"" + skillID + "\" not found.");
				return (string.Empty);
        }
	}

	public static string GetDescription(SkillID skillID)
	{
		switch (skillID)
        {
			case SkillID.ARMOR:
				// Dummy
				return("Armor Description blablabla");
			case SkillID.MOVEMENT_SPEED:
				// Dummy
				return("Movement Speed Description blablabla");
			case SkillID.LUCKY_LOOT_CHANCE:
				return (Language.Get("T_UPGRADE_BOAT_LUCKYLOOT_TEXT"));

			case SkillID.AUTO_REPAIR_CHANCE:
				return (Language.Get("T_UPGRADE_BOAT_AUTOREPAIR_TEXT"));

			case SkillID.INVINCIBLE_ARMOR:
				return (Language.Get("T_UPGRADE_BOAT_ARMOR_TEXT"));

			case SkillID.SPEED_ENRAGE_CHANCE:
				return (Language.Get("T_UPGRADE_BOAT_SPEEDBONUS_TEXT"));

			case SkillID.CASH_COLLECTOR_CHANCE:
				return (Language.Get("T_UPGRADE_BOAT_DOUBLECOIN_TEXT"));

			case SkillID.BOAT_HEALTH:
				// Dummy
				return ("Boat Health Description blablabla");

			case SkillID.LEGENDARY_LUCK:
				return (Language.Get("T_UPGRADE_BOAT_LEGENDARY_TEXT"));

			default:
				Debug.LogError("BoatSkill::GetDescription() : skillID \"" + skillID + "\" not found.");
				return (string.Empty);
        }
	}

	public static string GetValue(SkillID skillID, BoatConfig.BoatID boatID, bool nextLevel = false)
	{
		// A next-level value of exactly 0 yields the literal text "null" instead of a formatted
		// number.
		if (nextLevel && BoatCollection.GetBoatConfig (boatID).GetCurrentSkillValue (skillID, nextLevel) == 0.0f)
			return "null";


		switch (skillID)
		{
			// These skills have no shown value and return an empty string.
			case SkillID.ARMOR:
			case SkillID.MOVEMENT_SPEED:
			case SkillID.BOAT_HEALTH:
			// Dummy
				return (string.Empty);

			case SkillID.LUCKY_LOOT_CHANCE:
			case SkillID.AUTO_REPAIR_CHANCE:
			case SkillID.SPEED_ENRAGE_CHANCE:
			case SkillID.CASH_COLLECTOR_CHANCE:
			case SkillID.LEGENDARY_LUCK:
				// Return the value in percents
				return (Mathf.Round (BoatCollection.GetBoatConfig (boatID).GetCurrentSkillValue (skillID, nextLevel) * 100).ToString () + " %");

			case SkillID.INVINCIBLE_ARMOR:
				// Shows only the gain over the boat's base value, rounded to whole seconds. For
				// example, current 8.4 and base 5 give "3 s".
				return (Mathf.Round (BoatCollection.GetBoatConfig (boatID).GetCurrentSkillValue (skillID, nextLevel) - BoatCollection.GetBoatConfig (boatID).GetBaseSkillValue (skillID)).ToString () + " s");

		default:
			Debug.LogError("BoatSkill::GetDescription() : skillID \"" + skillID + "\" not found.");
				return (string.Empty);
		}
	}
}
