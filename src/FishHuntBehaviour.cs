using UnityEngine;

/// <summary>
/// Finds an unclaimed normal huntable fish in range, sneaks to a point beside it, then lunges and
/// eats it on a short raycast hit from the jaw.
/// </summary>
public class FishHuntBehaviour : FishBehaviourNormal
{
	private FishController prey;
	private int layerMaskFish;

	[SerializeField]
	private Vector2 jawOffset=Vector2.zero;

	[SerializeField]
	private float attackRange=3;
	[SerializeField]
	private float hitRange=0.2f;
	private Vector3 hitPos=Vector3.zero;

	private bool isSneaking;

	void Start()
	{
		// Store layer mask
		layerMaskFish=1<<LayerMask.NameToLayer("Fish");

		// Set fish state
		fishState=FishController.State.HUNTING;
	}

	void FixedUpdate()
	{
		// Check if fish should attack prey instead of moving in the air
		if(isBehaviourActive && prey!=null)
		{

			Vector2 rayOrigin=transform.position;
			// The ray direction points from the fish to the prey and keeps that direction after
			// the jaw offset moves the origin.
			Vector2 rayDirection=rayOrigin;
			rayDirection.x=prey.transform.position.x-rayOrigin.x;
			rayDirection.y=prey.transform.position.y-rayOrigin.y;

			// Take jaw offset into account
			if(fishMovement.FishMoveDirection == FishMovement.FishDirection.LEFT)
			{
				// The jaw offset is mirrored for a fish facing left.
				rayOrigin-=jawOffset;
			}
			else
			{
				rayOrigin+=jawOffset;
			}

			RaycastHit2D[] hits=Physics2D.RaycastAll(rayOrigin,rayDirection,hitRange,layerMaskFish);

			// Check whether the prey was hit
			for (int i=0;i<hits.Length;i++)
			{
				if(hits[i].collider==prey.BodyCollider)
				{
					// Animate eating the other fish
					anim.SetTrigger(animHash.fishEatingFishTrigger);

					// Remove the other fish
					prey.OnRemoveFish(true);

					// Finish this behaviour
					FinishBehaviour();

					break;
				}
			}
		}
	}

	public override bool StartBehaviour()
	{
		// Call parent function
		base.StartBehaviour();

		FindPrey();
		if(prey)
		{
			fishMovement.CanDelecerate=false;
			SneakToPrey();
			return true;
		}
		else
		{
			ResetValues();
			return false;
		}
	}

	public override void ReachedDestinationPosition()
	{
		if(isBehaviourActive)
		{
			if(isSneaking && prey)
			{
				float yDist=Mathf.Abs(prey.transform.position.y-transform.position.y);
				float xDist=Mathf.Abs(prey.transform.position.x-transform.position.x);

				// With attackRange 3 and jaw x of 0.5, closeEnough is 2, so the lunge starts from
				// 2 to 3 units away horizontally and within 1 vertically.
				float closeEnough=attackRange*0.5f+jawOffset.x;
				if(closeEnough>attackRange)
				{
					closeEnough=attackRange;
				}

				// Try to attack if close enough to prey
				if(yDist<=1 && xDist<=attackRange && xDist>closeEnough)
				{
					fishMovement.SetMaxSpeed(behaviourMaxSpeed);
					fishMovement.SetNewDestinationPositionAndFollow(prey.transform,0.75f);
					isSneaking=false;
				}
				else
				{
					SneakToPrey();
				}
			}
			else
			{
				CancelBehaviour();
			}
		}
		else
		{
			CancelBehaviour();
		}
	}

	private void FindPrey()
	{
		prey=null;

		Collider2D[] colliders=Physics2D.OverlapCircleAll(transform.position,behaviourStartRadius,layerMaskFish);
		for (int i=0;i<colliders.Length;i++)
		{
			// Make sure it isn't ourself or a fear circle
			if(colliders[i].gameObject==gameObject || colliders[i].CompareTag("FishFearCircle"))
			{
				continue;
			}

			// Find fish controller and check for availability
			prey=colliders[i].GetComponentInParent<FishController>();
			if(prey && !prey.IsPrey && prey.IsHuntable && prey.GetFishState() == FishController.State.NORMAL)
			{
				// Claims the prey so no other hunter picks the same fish.
				prey.IsPrey=true;
				break;
			}
			else
			{
				prey=null;
			}
		}
	}

	private void SneakToPrey()
	{
		Vector3 sneakPosition=prey.transform.position;
		// Stops 0.75 of attackRange plus jaw x before the prey, capped at attackRange: range 3 and
		// jaw 0.5 give 2.75.
		float closeEnough=attackRange*0.75f+jawOffset.x;
		if(closeEnough>attackRange)
		{
			closeEnough=attackRange;
		}

		// Take jaw offset into account
		if(sneakPosition.x > transform.position.x)
		{
			sneakPosition.x-=closeEnough;
		}
		else if(sneakPosition.x <= transform.position.x)
		{
			sneakPosition.x+=closeEnough;
		}

		fishMovement.SetNewDestinationPosition(sneakPosition,0);
		isSneaking=true;
	}

	// Display gizmo spheres for start behaviour radius
	void OnDrawGizmosSelected()
	{
		Gizmos.color=Color.red;
		Gizmos.DrawWireSphere(transform.position,behaviourStartRadius);

		// Display jaw position
		Gizmos.color=Color.green;
		Vector3 jawPos;
		if(fishMovement && fishMovement.FishMoveDirection == FishMovement.FishDirection.LEFT)
		{
			jawPos=transform.position;
			jawPos.x-=jawOffset.x;
			jawPos.y-=jawOffset.y;
			Gizmos.DrawSphere(jawPos,0.1f);
		}
		else
		{
			jawPos=transform.position;
			jawPos.x+=jawOffset.x;
			jawPos.y+=jawOffset.y;
			Gizmos.DrawSphere(jawPos,0.1f);
		}

		// Display attack range
		Gizmos.color=Color.red;
		if(prey)
		{
			Vector2 rayOrigin=transform.position;
			if(fishMovement.FishMoveDirection == FishMovement.FishDirection.LEFT)
			{
				rayOrigin-=jawOffset;
			}
			else
			{
				rayOrigin+=jawOffset;
			}
			Gizmos.DrawLine(rayOrigin,prey.transform.position);
		}
	}
}
