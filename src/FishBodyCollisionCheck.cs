/*
 * Tracks a fish body's passage through trigger zones tagged "FishingSpot" and passes some trigger
 * entries on to movement and sticky-attack components on parent objects. On entry it records which
 * side of the spot the body came from. On exit it compares the body's position with that side and
 * sets the controller's out-of-zone flag if the body left on the far side; entering a spot again
 * clears the flag. Dead fish are ignored on entry.
 */
using UnityEngine;

public class FishBodyCollisionCheck : MonoBehaviour {

    public float enterFishingSpotPosX;
    public enum CollideSide { None, Left, Right }

    public CollideSide enterSide;

    FishMovement fishMovement;
    FishController fishController;
	FishStickyBehaviour sticker;

    Transform myTransform;
    Collider2D myCollider2D;

    /// <summary>
    /// Components are looked up in parents, so this script can sit on a child body collider while
    /// the controller and behaviours live higher up.
    /// </summary>
    void Awake() {
        fishMovement = GetComponentInParent<FishMovement>();
        fishController = GetComponentInParent<FishController>();
		sticker = GetComponentInParent<FishStickyBehaviour>();
        myTransform = transform;
        myCollider2D = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D other) {
        bool isFishingSpot = other.CompareTag("FishingSpot");

        if (fishController != null) {
            //check outOfFishingZone
            if (fishController.GetFishState() != FishController.State.DEAD) {
                if (isFishingSpot) {
                    if (!fishController.isOutOfFishingZone) {
                        // Side comes from the x centres: a body at x 5 entering a spot centred at
                        // x 3 is marked Right.
                        if (myTransform.position.x > other.transform.position.x) {
                            enterSide = CollideSide.Right;
                        }
                        else {
                            enterSide = CollideSide.Left;
                        }
                    }
                    else {
                        fishController.isOutOfFishingZone = false;
                    }
                }
                // Unless escaping, waterfalls always go to movement, while fishing spots go only
                // while the fish is in FEAR.
                if (!fishController.GetIsEscaping()) {
                    if (other.CompareTag("Waterfall")) {
                        if (fishMovement != null) {
                            fishMovement.OnEnter2DCollision(other);
                        }
                    }
                    else {
						if (isFishingSpot &&
							fishController.GetFishState() == FishController.State.FEAR)
						{
							if (fishMovement != null) {
							    fishMovement.OnEnter2DCollision(other);
						    }
						}
					}
                }

                if (sticker != null) {
                    
                    if (fishController.GetFishState() == FishController.State.STICK_ATTACK)
                    {
                        sticker.TriggerStickyCollisionEnter(other);
                    }
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (!fishController.isOutOfFishingZone) {
            bool isFishingSpot = other.CompareTag("FishingSpot");
            if (isFishingSpot) {
                // Leaving on the opposite side from entry means the fish crossed the spot, for
                // example entered Right and exits with x below the spot centre; Left and None both
                // use the else branch.
                if (enterSide == CollideSide.Right) {
                    if (myTransform.position.x < other.transform.position.x) {
                        fishController.isOutOfFishingZone = true;
                    }
                }
                else {
                    if (myTransform.position.x > other.transform.position.x) {
                        fishController.isOutOfFishingZone = true;
                    }
                }
            }
        }
    }
}
