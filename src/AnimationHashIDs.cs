/*
 * Computes once, when an instance is made, the int ids that Animator.StringToHash gives for the
 * animator names used by the character, captain, fish, move-on arrow and obstacle controllers, and
 * keeps them as fields of the Singleton instance. Callers pass these ids to the Animator instead
 * of strings, or compare them with a state info hash. Every field except charIdleState hashes a
 * parameter name; charIdleState hashes a state path.
 */
using UnityEngine;

/// <summary>
/// Hashes of the Animator parameters and states, computed once so the controllers do not hash
/// strings every frame.
/// </summary>
public class AnimationHashIDs : Singleton<AnimationHashIDs>
{
	// Character
	// nameHash of AnimatorStateInfo is the hash of the full path, layer name included.
	public int charIdleState				= Animator.StringToHash("Base Layer.Idle");
	/// <summary>
	/// Parameter hashes use the bare parameter name with no layer prefix, since Animator parameters
	/// belong to the whole controller rather than to one layer.
	/// </summary>
	public int charInPainBool				= Animator.StringToHash("InPain");
	public int charJumpingBool				= Animator.StringToHash("Jumping");
	/// <summary>
	/// The string hashed here is Lose, whatever the field is called.
	/// </summary>
	public int charLooseTrigger				= Animator.StringToHash("Lose");
	public int charSelectMeTrigger			= Animator.StringToHash("SelectMe");
	public int charSinkingBool				= Animator.StringToHash("Sinking");
	public int charSpecialIdleInt			= Animator.StringToHash("SpecialIdle");
	public int charStartSinkingTrigger		= Animator.StringToHash("StartSinking");
	/// <summary>
	/// Stumbling and Stumble are two separate parameters, a bool and a trigger; Shooting and Shoot,
	/// and Brawling and Brawl, pair up the same way.
	/// </summary>
	public int charStumblingBool			= Animator.StringToHash("Stumbling");
	public int charStumblingTrigger			= Animator.StringToHash("Stumble");
	public int charSuperPowerBool			= Animator.StringToHash("SuperPower");
	public int charThrowHeavyTrigger		= Animator.StringToHash("ThrowHeavy");
	public int charThrowShortTrigger		= Animator.StringToHash("ThrowShort");
	public int charThrowSpeedFloat			= Animator.StringToHash("ThrowSpeed");
	public int charThrowTrigger				= Animator.StringToHash("Throw");
	public int charVictoryTrigger			= Animator.StringToHash("Victory");

	// Captain
	public int captainEnterTrigger			= Animator.StringToHash("Enter");
	/// <summary>
	/// An id depends only on its string, so the groups only sort the fields; the same name in two
	/// groups would give the same id.
	/// </summary>
	public int captainLeaveTrigger			= Animator.StringToHash("Leave");

	// Fish
	public int fishBiteTrigger				= Animator.StringToHash("Bite");
	public int fishChewingBool				= Animator.StringToHash("Chewing");
	public int fishEatingFishTrigger		= Animator.StringToHash("EatingFish");
	public int fishHitTrigger				= Animator.StringToHash("Hit");
	public int fishIsDeadBool				= Animator.StringToHash("IsDead");
	public int fishIsFrozenBool				= Animator.StringToHash("IsFrozen");
	public int fishJumpFishBool				= Animator.StringToHash("JumpFish");
	public int fishLoveTrigger				= Animator.StringToHash("Love");
	public int fishPushTrigger				= Animator.StringToHash("Push");
	public int fishReviveTrigger			= Animator.StringToHash("Revive");
	public int fishShootBool				= Animator.StringToHash("Shooting");
	public int fishShootTrigger				= Animator.StringToHash("Shoot");
	public int fishSleepingTrigger			= Animator.StringToHash("Sleeping");
	public int fishSpeedFloat				= Animator.StringToHash("Speed");
	public int fishStateBlownUpTrigger		= Animator.StringToHash("BlownUp");
	public int fishStateBrawlBool			= Animator.StringToHash("Brawling");
	public int fishStateBrawlTrigger		= Animator.StringToHash("Brawl");
	public int fishStateChargePrepare		= Animator.StringToHash("ChargePrepare");
	public int fishStateChargeSpecial		= Animator.StringToHash("ChargeSpecial");
	public int fishTalkingTrigger			= Animator.StringToHash("Talking");

	// Move-on arrow
	public int moveOnArrowInTrigger			= Animator.StringToHash("ArrowIn");
	public int moveOnArrowOutTrigger		= Animator.StringToHash("ArrowOut");

	// Obstacles
	public int obstacleAction				= Animator.StringToHash("Action");
	public int obstacleAppearing			= Animator.StringToHash("Appearing");
	public int obstacleAttackTrigger		= Animator.StringToHash("Attack");
	public int obstacleDying				= Animator.StringToHash("Dying");
	public int obstaclePeekTrigger			= Animator.StringToHash("Peek");
}
