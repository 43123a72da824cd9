/*
 * Holds one character's tuning values and turns the player's saved skill levels into effective
 * values. Each skill in charSkills scales linearly over ten levels, from the base value that
 * GetBaseSkillValue picks toward the skill's maxValue. The level is read from UserProfile save
 * data using the skill's index in charSkills. The throw speed and combo reduction getters apply
 * those skill values to their own base fields.
 */
using UnityEngine;

public class CharacterConfig : MonoBehaviour 
{
	/// <summary>
	/// Awake logs an error when charSkills does not hold exactly this many entries.
	/// </summary>
	public const int SKILLS_MAX = 1;

	public enum CharacterID
	{
		_UNKOWN = -1,
		
		REDNECK = 0,
		METALER = 1,
		SCHOOLGIRL = 2,
		REAPER = 3,
		HIPHOPPER = 4,
		
		_MAX
	}
	
	public CharacterID characterID = CharacterID._UNKOWN;
	public string characterIcon = string.Empty;
	public bool isFemale;
	public float jumpVelocity = 350f;

	public WeaponID defaultWeapon;

	[SerializeField] 
	public float baseWeaponThrowDelay = 0.5f;
	[Range(0,1)][SerializeField] 
	private float baseWeaponThrowSpeed;

	[SerializeField][Tooltip("EpicPowers. 1 = normal duration, 2 = doubled")] 
	private float baseSuperPowerDurationModifier = 1f;
	[SerializeField][Header("Ability Values")][Tooltip("ComboCarnage. 0 = normal combo reduction, 1 = no reduction")] 
	private float baseComboCarnageValue;
	[Tooltip("SuperSpecials. 1 = normal damage, 2 = double damage")]
	[SerializeField]
	private float baseSpecialWeaponDamageModifier = 1f;
	[SerializeField][Tooltip("CriticalDamage. 0 = never, 1 = always")] 
	private float baseCriticalDamageChance;
	[SerializeField][Tooltip("DynamiteBingo. 0 = never, 1 = always")] 
	private float baseDynamiteBingoRadiusChance;

	[SerializeField] 
	private float damageModifier = 1f;
	[SerializeField] 
	private float damageRadiusModifier = 1f;
	[SerializeField]
	private float comboPoints = 30f;
	[SerializeField] 
	private float comboDelayValue = 1f;
	[SerializeField] 
	private float comboReductionValue = 5f;

	public CharSkill[] charSkills;
	public string superPowerButtonStr;

	// Unity Methods

	public void Awake() 
	{
		// This only logs; the component keeps running with a null or wrongly sized array.
		if ( charSkills == null || charSkills.Length != SKILLS_MAX ) {
			Debug.LogError( characterID + " : charSkills.Length != SKILLS_MAX" );
		}
	}

	// Public Methods

	public float GetCurrentSkillValue( CharSkill.SkillID skillID, bool nextLevel = false )
	{
		// Each level adds a tenth of the gap between the base value and maxValue. For example,
		// base 1, maxValue 2 and saved level 3 give 1 + 3 × 0.1 = 1.3, and level 10 reaches 2. A
		// skill the character lacks returns its base value unchanged.
		for (int i = 0; i < charSkills.Length; i++ ) {
			CharSkill charSkill = charSkills [i];
			if ( charSkill.skillID == skillID ) {
				float partValue = ( charSkill.maxValue - GetBaseSkillValue( skillID ) ) / 10f;
				int currentLevel = Singleton<UserProfile>.SharedInstance().GetSaveData().characterSaveData.GetSkillLevel( characterID, i );
				// With nextLevel set, the value one level ahead is computed, for example for a
				// preview.
				if ( nextLevel ) {
					currentLevel = currentLevel + 1;
				}
				float outputValue = GetBaseSkillValue( skillID ) + currentLevel * partValue;
				// A level above 10, which nextLevel can produce from level 10, returns 0 rather
				// than maxValue.
				if ( currentLevel <= 10 ) {
					return outputValue;
				}
				return 0f;
			}
		}
		return GetBaseSkillValue( skillID );
	}

	public float GetCurrentSkillPercentage( CharSkill.SkillID skillID )
	{
		float value = GetCurrentSkillValue( skillID );
		float baseValue = GetBaseSkillValue( skillID );
		// A zero base, as for WEAPON_THROW_SPEED, returns 1 instead of dividing. Otherwise the
		// result is a ratio: current 1.3 over base 1 gives 1.3.
		if ( baseValue == 0f ) {
			return 1f;
		}
		return value / baseValue;
	}

	/// <summary>
	/// The index must lie within charSkills.
	/// </summary>
	public CharSkill GetCharSkill( int index )
	{
		return charSkills[index];
	}

	public float GetBaseSkillValue( CharSkill.SkillID skillID )
	{
		// WEAPON_THROW_SPEED always has base 0, and its effect is computed in
		// GetThrowAnimationSpeed instead. An ID not listed here logs an error and returns 0.
		switch ( skillID )
		{
		case CharSkill.SkillID.DAMAGE_MOD: return damageModifier;
		case CharSkill.SkillID.DAMAGE_RADIUS_MOD: return damageRadiusModifier;
		case CharSkill.SkillID.WEAPON_THROW_SPEED: return 0;
		case CharSkill.SkillID.COMBO_CARNAGE: return baseComboCarnageValue;
		case CharSkill.SkillID.EPIC_POWERS: return baseSuperPowerDurationModifier;
		case CharSkill.SkillID.CRITICAL_DAMAGE: return baseCriticalDamageChance;
		case CharSkill.SkillID.DYNAMITE_BINGO: return baseDynamiteBingoRadiusChance;
		case CharSkill.SkillID.SUPER_SPECIALS: return baseSpecialWeaponDamageModifier;
		}
		Debug.LogError( "CharacterConfig::GetBaseSkillValue() : skillID \"" + skillID + "\" not found." );
		return 0f;
	}

	/// <summary>
	/// Saved level divided by 10, so level 5 gives 0.5. A skill the character lacks gives 0.
	/// </summary>
	public float GetCurrentSkillLevelPercentag( CharSkill.SkillID skillID )
	{
		for (int i = 0; i < charSkills.Length; i++ ) {
			CharSkill charSkill = charSkills [i];
			if ( charSkill.skillID == skillID ) {
				return Singleton<UserProfile>.SharedInstance().GetSaveData().characterSaveData.GetSkillLevel( characterID, i ) / 10f;
			}
		}
		return 0f;
	}

	public bool GetIsSkillAvailable( CharSkill.SkillID skillID )
	{
		for (int i = 0; i < charSkills.Length; i++ ) {
			CharSkill charSkill = charSkills [i];
			if ( charSkill.skillID == skillID ) {
				return true;
			}
		}
		return false;
	}

	public float GetThrowAnimationSpeed()
	{
		if ( GetIsSkillAvailable( CharSkill.SkillID.WEAPON_THROW_SPEED ) ) {
			// Interpolates from baseWeaponThrowSpeed toward 1 by the level fraction. For example,
			// base 0.4 at level 5 gives 0.5 × 0.6 + 0.4 = 0.7.
			float throwSpeedValue = GetCurrentSkillLevelPercentag( CharSkill.SkillID.WEAPON_THROW_SPEED ) * (1f - baseWeaponThrowSpeed) + baseWeaponThrowSpeed;
			return throwSpeedValue;
		} else {
			return baseWeaponThrowSpeed;
		}
	}

	public float GetComboPoints()
	{
		return comboPoints;
	}

	public float GetComboDelay()
	{
		return comboDelayValue;
	}

	public float GetComboReduction()
	{
		// The COMBO_CARNAGE value is the fraction of the reduction that is removed. For example,
		// value 0.25 with comboReductionValue 5 gives 5 − 1.25 = 3.75. A value of 0 or less keeps
		// the full reduction.
		if ( GetCurrentSkillValue( CharSkill.SkillID.COMBO_CARNAGE ) > 0f ) {
			if ( GetCurrentSkillValue( CharSkill.SkillID.COMBO_CARNAGE ) > 0f ) {
				float skillValue = comboReductionValue - comboReductionValue * GetCurrentSkillValue( CharSkill.SkillID.COMBO_CARNAGE );
				return skillValue;
			}
		}
		return comboReductionValue;
	}
}
