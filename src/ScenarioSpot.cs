/*
 * Describes a spot in a fish scenario: the direction a fish should face, the animations to play,
 * attachments to add, and flags that control whether the fish is rotated, scaled, held at the
 * spot's z, allowed to move or allowed to flip while it uses the spot. Other code reads these
 * through the getters, and the rotation and scaling flags can also be switched at run time.
 * MatchAnimations turns an availableAnimations value into an animator trigger hash from the
 * AnimationHashIDs singleton that Start fetches.
 */
using System;
using UnityEngine;

public class ScenarioSpot : MonoBehaviour
{
	public enum availableAnimations
	{
		NORMAL,
		TALKING,
		HIT,
		LOVE,
		BITE,
		SLEEP
	}

	[Serializable]
	public struct Attachment
	{
		public FishCustomization.AttachmentType type;

		public Sprite sprite;

		public GameObject obj;

		public bool keepAttachment;
	}

	public FishMovement.FishDirection lookDirection;

	public ScenarioSpot.availableAnimations[] animations;

	public bool keepAttachments;

	public ScenarioSpot.Attachment[] attachments;

	/// <summary>
	/// Cached AnimationHashIDs singleton that MatchAnimations reads trigger hashes from.
	/// </summary>
	private AnimationHashIDs hashIDs;

	[Tooltip("if true, any item added will follow the fish's movements")]
	public bool itemFollowsFish;

	[SerializeField]
	[Header("Manipulate Fish")]
	[Tooltip("Set the rotation to the spot's rotation in update")]
	private bool forceRotation;

	[SerializeField]
	[Tooltip("Copy spot's scale factors for fish in update")]
	private bool forceScaling;

	[SerializeField]
	[Tooltip("Set the z-position to the spot's z-position at start")]
	private bool forcePositionZ = true;

	[SerializeField]
	[Tooltip("fish can change position x/y in update")]
	private bool canMove = true;

	[SerializeField]
	[Tooltip("fish can change direction(flip fish allowed)")]
	private bool canChangeDirection = true;

	private void Start()
	{
		this.hashIDs = Singleton<AnimationHashIDs>.SharedInstance();
	}

	/// <summary>
	/// NORMAL, and any value outside the enum, returns 0 instead of a trigger hash. The other cases
	/// read hashIDs, which is assigned in Start, so this method depends on Start having run.
	/// </summary>
	public int MatchAnimations(ScenarioSpot.availableAnimations anim)
	{
		int result = 0;
		switch (anim)
		{
		case ScenarioSpot.availableAnimations.NORMAL:
			result = 0;
			break;
		case ScenarioSpot.availableAnimations.TALKING:
			result = this.hashIDs.fishTalkingTrigger;
			break;
		case ScenarioSpot.availableAnimations.HIT:
			result = this.hashIDs.fishHitTrigger;
			break;
		case ScenarioSpot.availableAnimations.LOVE:
			result = this.hashIDs.fishLoveTrigger;
			break;
		case ScenarioSpot.availableAnimations.BITE:
			result = this.hashIDs.fishBiteTrigger;
			break;
		case ScenarioSpot.availableAnimations.SLEEP:
			result = this.hashIDs.fishSleepingTrigger;
			break;
		default:
			result = 0;
			break;
		}
		return result;
	}

	/// <summary>
	/// Together with SetFishScaling, this is the only way to change a manipulation flag from
	/// outside. The z-position, move and direction flags can only be read.
	/// </summary>
	public void SetFishRotation(bool on)
	{
		this.forceRotation = on;
	}

	public bool GetFishRotation()
	{
		return this.forceRotation;
	}

	public bool GetFishZPosition()
	{
		return this.forcePositionZ;
	}

	public FishMovement.FishDirection GetLookDirection()
	{
		return this.lookDirection;
	}

	public bool GetFishScaling()
	{
		return this.forceScaling;
	}

	public void SetFishScaling(bool on)
	{
		this.forceScaling = on;
	}

	public bool GetCanMove()
	{
		return this.canMove;
	}

	public bool GetCanChangeDireciton()
	{
		return this.canChangeDirection;
	}
}
