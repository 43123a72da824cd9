/*
 * Makes a fish puff up, chase the boat and ram it once while it is in range. Start builds a hidden
 * mask sprite and loads the collision FX. StartBehaviour checks the range and the boat, then calls
 * StartAttack, which raises armor and starts two watcher coroutines. The attack can end in four
 * ways: one watcher sees the boat sink or the armor break, the other sees the armor expire, the
 * fish touches the boat, or the behaviour is cancelled. Each of these calls FinishBehaviour, which
 * resets movement, armor and the mask. It then hands over to FinishAttack for the retreat, which
 * CancelBehaviour suppresses through finishForever.
 */
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;

public class FishBlowupAndHitBehaviour : FishAttackBoatBehaviour
{
	// Sound variables
	[SerializeField]
	private string attackSound;
	[SerializeField]
	private string damageSound;

	private bool searchTarget=true;
	/// <summary>
	/// Cleared by FinishBehaviour, which ends the CheckArmorActiveTime loop on its next frame even
	/// if armor is still reported active.
	/// </summary>
	private bool blownUp=true;

	[SerializeField]
	private float damage=2;
	[SerializeField]
	private float armorMaxValue=25f;

	[SerializeField]
	private Sprite blowUpSprite;
	[SerializeField]
	private string blowUpSpriteParent=string.Empty;
	[SerializeField]
	private Vector3 blowUpSpriteOffset=Vector3.zero;
	[SerializeField]
	private Vector3 blowUpSpriteScale=Vector3.one;
	/// <summary>
	/// Set by CancelBehaviour; the next StartBehaviour call refuses once and clears it, and
	/// OnEnable clears it as well.
	/// </summary>
	private bool behaviourHasBeenCancelled;

	private GameObject blowUpObjReference;
	private GameObject collisionFXReference;

	[SerializeField]
	private string soundGroup="GroupIngameSFX";

	private bool finishForever;

	void Start()
	{
		// Spawn blow up mask object
		if(blowUpSprite!=null)
		{
			// Create empty gameobject to place the sprite in
			GameObject blowUpObjRef=new GameObject();
			blowUpObjRef.name="BlowUpMaskObj";

			// Place this object under the defined parent if one is set, or else just as a child of the fish
			if(blowUpSpriteParent!=string.Empty)
			{
				// The mask object is parented under the child found by that name on this fish, so
				// the offset and scale below are relative to that child.
				blowUpObjRef.transform.parent=CalriVel.GetChildByName(gameObject,blowUpSpriteParent).transform;
			}
			else
			{
				blowUpObjRef.transform.parent=transform;
			}

			// Set blow up mask object to defined position and scale
			blowUpObjRef.transform.localPosition=blowUpSpriteOffset;
			blowUpObjRef.transform.localScale=blowUpSpriteScale;

			// Set blow up mask sprite
			if(blowUpSprite!=null)
			{
				// Create sprite renderer
				SpriteRenderer spriteRef=blowUpObjRef.AddComponent<SpriteRenderer>();

				spriteRef.sprite=blowUpSprite;
				spriteRef.sortingLayerName="Fish";
				spriteRef.sortingOrder=0;
			}
			blowUpObjReference=blowUpObjRef;
			// Stays hidden until StartAttack shows it; FinishBehaviour hides it again.
			blowUpObjReference.SetActive(false);
		}

		// Store collision FX reference
		collisionFXReference=Resources.Load("Prefabs/FX/FX_Player/FX_BlowfishCollision") as GameObject;
	}

	public override bool StartBehaviour()
	{
		// Start behaviour only if boat is within blow up range and this behaviour is not currently active
		if(!behaviourHasBeenCancelled && !isBehaviourActive && CalriVel.Get2DDistanceSqr(boatTransform.position,myTranform.position) < (behaviourStartRadius*behaviourStartRadius) && !boatController.isSinking && !boatController.isSunken)
		{
			// The squared distance is compared with the squared radius; with the radius of 20 set
			// by SetBlowupAndHitValues, the boat must be under 400 squared units away.
			base.StartBehaviour();
			StartAttack();
			return true;
		}
		else
		{
			if(behaviourHasBeenCancelled)
			{
				// A cancel costs one start attempt: this call fails, and the next one may start
				// again.
				behaviourHasBeenCancelled=false;
			}
			return false;
		}
	}

	private void OnEnable()
	{
		behaviourHasBeenCancelled=false;
	}

	private void StartAttack()
	{
		if(behaviourHasBeenCancelled)
		{
			return;
		}

		// Deceleration stays off until FinishBehaviour restores it, and the destination follows
		// the moving boat transform rather than a fixed point.
		fishMovement.CanDelecerate=false;
		fishMovement.isDestinationReachable=false;
		fishMovement.SetNewDestinationPositionAndFollow(boatTransform,0);

		// An armor that is already active is kept, not replaced.
		if(!fishController.GetArmorIsActive())
		{
			fishController.TriggerArmor(armorMaxValue);
		}

		StartCoroutine(CheckBehaviour());
		// Started by name so OnTriggerEnter2D can stop it with StopCoroutine using the same
		// string.
		StartCoroutine("CheckArmorActiveTime");
		anim.SetTrigger(animHash.fishStateBlownUpTrigger);
		if(blowUpObjReference!=null)
		{
			blowUpObjReference.SetActive(true);
		}

		// Play sound
		if(attackSound!=string.Empty&&soundGroup!=string.Empty)
		{
			MasterAudio.PlaySound3DAtVector3(soundGroup,transform.position,1,null,0,attackSound);
		}
	}

	private IEnumerator CheckBehaviour()
	{
		while(isBehaviourActive && !behaviourHasBeenCancelled)
		{
			yield return null;
			// Tested after the yield, so the first check happens one frame after the start.
			if(boatController.isSinking || boatController.isSunken || fishController.GetArmorHasBeenDestroyed())
			{
				FinishBehaviour();
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(isBehaviourActive && !behaviourHasBeenCancelled && !boatController.isSinking && !boatController.isSunken && other.CompareTag("Boat"))
		{
			// Create FX
			if(collisionFXReference!=null)
			{
				GameObject collisionFX=(GameObject)Instantiate(collisionFXReference);
				// boat minus fish, added back to the fish position, places the FX exactly at the
				// boat; e.g. fish (2,0), boat (5,1) gives (5,1).
				Vector3 offsetFX=boatController.transform.position-transform.position;
				collisionFX.transform.position=transform.position + offsetFX;
				Destroy(collisionFX,1.0f);
			}

			// Collide with boat
			boatController.OnCollideWithObstacle(damage*bossDamageMod,true,true,1000f);
			// Stopped before DestroyArmor so the timer cannot see the armor drop and run
			// FinishBehaviour a second time after the one below.
			StopCoroutine("CheckArmorActiveTime");
			fishController.DestroyArmor();

			// Play sound
			if(damageSound!=string.Empty&&soundGroup!=string.Empty)
			{
				MasterAudio.PlaySound3DAtVector3(soundGroup,transform.position,1,null,0,damageSound);
			}
			FinishBehaviour();
		}
	}

	private IEnumerator CheckArmorActiveTime()
	{
		// Check if armor is still active
		blownUp=true;
		yield return null;
		while(blownUp && fishController.GetArmorIsActive())
		{
			yield return null;
		}

		// Finish behaviour
		if(!behaviourHasBeenCancelled)
		{
			FinishBehaviour();
		}
	}

	public override void CancelBehaviour()
	{
		behaviourHasBeenCancelled=true;
		// Set before the base cancel runs FinishBehaviour, to keep FinishAttack from sending the
		// fish to a new position after a cancel; this flag is never reset here.
		finishForever=true;

		base.CancelBehaviour();
		fishMovement.CanDelecerate=true;

		// With finishForever set, this resets movement, armor and mask but skips the retreat move.
		FinishBehaviour();
	}

	protected override void FinishBehaviour()
	{
		base.FinishBehaviour();
		fishMovement.CanDelecerate=true;
		fishMovement.stopMovement=false;
		blownUp=false;

		// Skipped after a boat hit, since DestroyArmor already ran there.
		if(fishController.GetArmorIsActive())
		{
			fishController.DestroyArmor();
		}
		if(blowUpObjReference!=null)
		{
			blowUpObjReference.SetActive(false);
		}

		FinishAttack();
	}

	private void FinishAttack()
	{
		if(!finishForever)
		{
			Vector3 newBehaviourPos;
			newBehaviourPos=myTranform.position;
			// Retreat point: 3 units opposite the move direction, at 1 below the living area's
			// centre; e.g. at x=10 heading LEFT the fish goes to x=13.
			if(fishMovement.FishMoveDirection == FishMovement.FishDirection.LEFT)
			{
				newBehaviourPos.x=myTranform.position.x+3;
			}
			else
			{
				newBehaviourPos.x=myTranform.position.x-3;
			}
			newBehaviourPos.y=fishMovement.GetLivingArea().center.y-1;

			fishController.SetFishState(FishController.State.NORMAL,true);

			fishMovement.CanDelecerate=true;
			fishMovement.SetNewDestinationPosition(newBehaviourPos,0.1f);
		}
	}

	/// <summary>
	/// Only the first entry of each sound array is used; null or empty arrays keep the current
	/// sound. The sprite, parent, offset and scale are read only in Start, so they affect the mask
	/// only if set before Start runs. The start radius is always forced to 20.
	/// </summary>
	public void SetBlowupAndHitValues (float hitDamage, float armor, Sprite blowSprite, string blowParent, Vector3 blowOffset, Vector3 blowScale, string soundGrp, string[] attackingSounds, string[] damagingSounds)
	{
		damage=hitDamage;
		armorMaxValue=armor;
		soundGroup=soundGrp;
		blowUpSprite=blowSprite;
		blowUpSpriteParent=blowParent;
		blowUpSpriteOffset=blowOffset;
		blowUpSpriteScale=blowScale;

		if(attackingSounds!=null && attackingSounds.Length>0)
		{
			attackSound=attackingSounds[0];
		}

		if(damagingSounds!=null && damagingSounds.Length>0)
		{
			damageSound=damagingSounds[0];
		}

		behaviourStartRadius=20;
	}
}
