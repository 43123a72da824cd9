/*
 * Describes one upgradable character skill and provides static helpers for the upgrade screen: a
 * price per level, a name and description, and a formatted value text read from the character's
 * config. Some skills get localized text through Language.Get and others fixed placeholder text.
 * An unknown ID logs an error and yields an empty string.
 */
using UnityEngine;
using galrerel;

[System.Serializable]
public class CharSkill
{
	public enum SkillID
	{
		UNKOWN = -1,
		WEAPON_THROW_SPEED,
		DAMAGE_MOD,
		DAMAGE_RADIUS_MOD,
		COMBO_CARNAGE,
		EPIC_POWERS,
		CRITICAL_DAMAGE,
		DYNAMITE_BINGO,
		SUPER_SPECIALS,
		MAX
	};
	
	public const int LEVELS_MAX = 10;
	
	/// <summary>
	/// Defaults to UNKOWN (-1), while the real IDs count from 0 up to MAX.
	/// </summary>
	public CharSkill.SkillID skillID = CharSkill.SkillID.UNKOWN;
	public float maxValue = 0;

	public static int GetPriceInCents (int skillLevel)
	{
		// Uses integer math: level 1 costs 500, level 2 costs 500 + 1×1000 = 1500, level 3 costs
		// 500 + 2×(1000 + 250) = 3000, and level 4 costs 500 + 3×(1000 + 500) = 5000.
		return 500 + (skillLevel-1)*(1000 + Mathf.Max(0, (skillLevel-2)*500/2));
	}

	public static string GetName (CharSkill.SkillID skillID)
	{
		switch(skillID)
		{
		// Three skills return fixed placeholder text, and the others look their text up through
		// Language.Get.
		case CharSkill.SkillID.DAMAGE_MOD: 			return "Damage Dummy";
		case CharSkill.SkillID.DAMAGE_RADIUS_MOD: 	return "Damage Radius Dummy";
		case CharSkill.SkillID.WEAPON_THROW_SPEED: 	return Language.Get("T_UPGRADE_CHAR_THROWSPEED_TITLE");
		case CharSkill.SkillID.COMBO_CARNAGE: 		return Language.Get("T_UPGRADE_CHAR_COMBO_TITLE");
		case CharSkill.SkillID.EPIC_POWERS: 		return Language.Get("T_UPGRADE_CHAR_POWER_TITLE");
		case CharSkill.SkillID.CRITICAL_DAMAGE: 	return Language.Get("T_UPGRADE_CHAR_CRITICAL_TITLE");
		case CharSkill.SkillID.DYNAMITE_BINGO: 		return "Dynamite Bingo Dummy";
		case CharSkill.SkillID.SUPER_SPECIALS: 		return Language.Get("T_UPGRADE_CHAR_WEAPON_TITLE");
		default: Debug.LogError("CharSkill::GetName() : skillID \"" + skillID + "\" not found."); return string.Empty;
		}
	}
	
	public static string GetDescription (CharSkill.SkillID skillID)
	{
		switch(skillID)
		{
		case CharSkill.SkillID.DAMAGE_MOD: 			return "Damage Description blablabla";
		case CharSkill.SkillID.DAMAGE_RADIUS_MOD: 	return "Damage Radius Description blablabla";
		case CharSkill.SkillID.WEAPON_THROW_SPEED: 	return Language.Get("T_UPGRADE_CHAR_THROWSPEED_TEXT");
		case CharSkill.SkillID.COMBO_CARNAGE: 		return Language.Get("T_UPGRADE_CHAR_COMBO_TEXT");
		case CharSkill.SkillID.EPIC_POWERS: 		return Language.Get("T_UPGRADE_CHAR_POWER_TEXT");
		case CharSkill.SkillID.CRITICAL_DAMAGE: 	return Language.Get("T_UPGRADE_CHAR_CRITICAL_TEXT");
		case CharSkill.SkillID.DYNAMITE_BINGO: 		return "Dynamite Bingo Description blablabla";
		case CharSkill.SkillID.SUPER_SPECIALS: 		return Language.Get("T_UPGRADE_CHAR_WEAPON_TEXT");
		default: Debug.LogError("CharSkill::GetDescription() : skillID \"" + skillID + "\" not found."); return string.Empty;
		}
	}
	
	public static string GetValue (CharSkill.SkillID skillID, CharacterConfig.CharacterID characterID, bool nextLevel = false)
	{
		// For a next-level query whose skill value is 0, the literal text "null" is returned
		// instead of a number.
		if(nextLevel && CharacterCollection.GetCharacterConfig(characterID).GetCurrentSkillValue(skillID, nextLevel) == 0) return "null";

		switch(skillID)
		{
		case CharSkill.SkillID.DAMAGE_MOD: 			return string.Empty;
		case CharSkill.SkillID.DAMAGE_RADIUS_MOD: 	return string.Empty;
		// Fractions become rounded percentages; for example, 0.15 becomes "+ 15 %".
		case CharSkill.SkillID.WEAPON_THROW_SPEED: 	return "+ " + Mathf.Round(CharacterCollection.GetCharacterConfig(characterID).GetCurrentSkillValue(skillID, nextLevel)*100f).ToString() + " %";
		case CharSkill.SkillID.COMBO_CARNAGE:		return Mathf.Round(CharacterCollection.GetCharacterConfig(characterID).GetCurrentSkillValue(skillID, nextLevel)*100f).ToString() + " %";
		// A value of 1.2 gives 1.2×5−5 = 1, shown as "+ 1 s".
		case CharSkill.SkillID.EPIC_POWERS:  		return "+ " + Mathf.Round(CharacterCollection.GetCharacterConfig(characterID).GetCurrentSkillValue(skillID, nextLevel)*5f-5f).ToString() + " s";
		case CharSkill.SkillID.CRITICAL_DAMAGE:  	return Mathf.Round(CharacterCollection.GetCharacterConfig(characterID).GetCurrentSkillValue(skillID, nextLevel)*100f).ToString() + " %";
		case CharSkill.SkillID.DYNAMITE_BINGO: 		return string.Empty;
		// Shows the gain over the base value; for example, 1.3 current and 1.0 base gives "+ 30
		// %".
		case CharSkill.SkillID.SUPER_SPECIALS: 		return "+ " + Mathf.Round((CharacterCollection.GetCharacterConfig(characterID).GetCurrentSkillValue(skillID, nextLevel) - CharacterCollection.GetCharacterConfig(characterID).GetBaseSkillValue(skillID))*100f).ToString() + " %";
		default: Debug.LogError("CharSkill::GetValue() : skillID \"" + skillID + "\" not found."); return string.Empty;
		}
	}
}
