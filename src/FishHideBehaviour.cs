using UnityEngine;

/// <summary>
/// Sends the fish to the closest hide-out in range, with a hideChance probability, and hides it
/// there.
/// </summary>
public class FishHideBehaviour : FishBehaviour
{
	private PointOfInterestController poiController;
	private PointOfInterest poi;	// Reference to the poi that it is currently moving towards. Can be null if no poi can be found.

	[Range(0,1)]
	[SerializeField]
	private float hideChance;

	void Start()
	{
		// Find the poi controller of the scene
		GameObject poiControllerObject=GameObject.FindGameObjectWithTag("PointOfInterest");
		if(poiControllerObject)
		{
			poiController=poiControllerObject.GetComponent<PointOfInterestController>();
		}

		// Set fish state
		fishState=FishController.State.HIDE;
	}

	public override bool StartBehaviour()
	{
		bool started=base.StartBehaviour();

		// Check whether we were able to find the poi controller in the scene
		if(poiController)
		{
			// Generate random value
			float randomValue=Random.value;

			// Only go hide if our hide-chance is met
			if(randomValue < hideChance)
			{
				// Get the closest hide-out
				poi=poiController.GetClosestPOI(GetComponent<Rigidbody2D>().position,behaviourStartRadius,PointOfInterest.Type.HIDE_OUT);

				// We need to make sure we don't move to a null-object
				if(poi)
				{
					// Calculate new destination position to move to
					Vector3 destinationPosition=poi.GetPositionInPOI();

					// Set the new destination for the fish to move to
					fishMovement.SetNewDestinationPosition(destinationPosition,0);
					started= true;
				}
				else
				{
					started= false;	// No poi is within our range so we can't start this behaviour
				}
			}
			else	//We didn't meet our required chance
			{
				started = false;
			}
		}
		else
		{
			started= false;	// Unable to find poi controller so we can't start this behaviour
		}

		// In case we did not start
		if (!started)
		{
			// Any failed start resets what the base start set up.
			ResetValues();
		}

		return started;
	}

	public override void ReachedDestinationPosition()
	{
		// 1. Set fish state to hiding-out
		// 2. Pause the movement cycle
		if (isBehaviourActive && poi && fishController.GetFishState() == FishController.State.HIDE)
		{
			fishController.SetFishState(FishController.State.HIDDEN,true);
			fishMovement.PauseMovementCycle();
		}
		// End the behaviour
		else
		{
			FinishBehaviour();
		}
	}
}
