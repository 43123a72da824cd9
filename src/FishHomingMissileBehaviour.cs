/*
 * Sends a fish straight at the boat when the boat is close, not frozen and not sinking. On
 * touching the boat, the fish can freeze it with freezeHardness and then finishes. It also
 * finishes when the boat sinks or freezes, or when it hits a Waterfall-tagged collider.
 */
using System.Collections;
using UnityEngine;

public class FishHomingMissileBehaviour : FishAttackBoatBehaviour
{
	private bool behaviourHasBeenCancelled;
	public bool freezePlayer = true;
	public int freezeHardness = 10;

	public override bool StartBehaviour()
	{
		// Start behaviour only if boat is in range and this behaviour is not currently active
		if(!behaviourHasBeenCancelled && !isBehaviourActive && CalriVel.Get2DDistanceSqr(boatTransform.position,myTranform.position) < (behaviourStartRadius*behaviourStartRadius) && !boatController.isFrozen && !boatController.isSinking && !boatController.isSunken )
		{
			base.StartBehaviour();
			StartAttack();
			return true;
		}
		else
		{
			// Any refusal clears the cancel flag, not only one caused by a cancel.
			behaviourHasBeenCancelled=false;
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

		fishMovement.SetMaxSpeed(behaviourMaxSpeed);
		fishMovement.isDestinationReachable=false;
		fishMovement.SetNewDestinationPositionAndFollow(boatTransform,0);

		StartCoroutine(CheckBehaviour());
    }

	private IEnumerator CheckBehaviour()
	{
		while(isBehaviourActive && !behaviourHasBeenCancelled)
		{
			yield return null;
			// A boat that is already frozen stops the chase, so the fish does not try to freeze it
			// twice.
			if(boatController.isSinking || boatController.isSunken || boatController.isFrozen)
			{
				FinishBehaviour();
            }
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(isBehaviourActive && !behaviourHasBeenCancelled)
		{
			if(!boatController.isSinking && !boatController.isSunken && fishState != FishController.State.FROZEN)
			{
				if(other.CompareTag("Boat"))
				{
                    if (freezePlayer)
                    {
                        // freezeHardness is passed on to FreezeBoat together with the FROZEN block
                        // type.
                        boatController.FreezeBoat(CharBlockedHandler.BlockedType.FROZEN, freezeHardness);
					}
					// Finish behaviour
					FinishBehaviour();
                }
			}
			else
			{
				FinishBehaviour();
			}

			// finish behaviour, fish just crashes into the waterfall
			if (isBehaviourActive && other.CompareTag("Waterfall"))
			{
				FinishBehaviour();
			}	
		}
	}

	public override void CancelBehaviour()
	{
		base.CancelBehaviour();
		fishMovement.CanDelecerate=true;
		// Set after the base cancel; it blocks the running coroutine and trigger handling, and
		// makes the next start attempt fail.
		behaviourHasBeenCancelled=true;
	}

	protected override void FinishBehaviour()
	{
		base.FinishBehaviour();
		fishMovement.CanDelecerate=true;
	}
}
