/*
 * Lures fish that enter a trigger circle and holds them near the attractor, then lets them go when
 * a countdown ends or ReleaseFishes is called. A fish entering the trigger goes through a random
 * delay before AttractFish sets it to INLOVE, gives it a target x beside the attractor and records
 * it. Each frame, Update replays the chosen animation trigger on held fish and, if updatePositions
 * is set, turns them toward the attractor and sets their targets again. fishList and positionList
 * are parallel lists, so they are always added to, removed from and cleared together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

[RequireComponent(typeof(CircleCollider2D))]
public class FishAttractor : MonoBehaviour {
	/// <summary>
	/// A value of exactly -1 means the attraction never times out; any other value counts down in
	/// Update.
	/// </summary>
	public float attractionTime = -1.0f;
	public float attractionRadius = 5.0f;
	public float minApproachDistance = 1.5f;
	public float maxApproachDistance = 5.0f;
	/// <summary>
	/// Cap on held fish; AttractFish compares it against fishList.Count after pruning null and dead
	/// entries.
	/// </summary>
	public float numberOfMaxAttractedFish = 10;
	public bool updatePositions = false;
	public ScenarioSpot.availableAnimations attractAnimation;
	public GameObject fxObject;
	public float fxDuration = 5.0f;
	int layerMaskFish;

	Collider2D[] cFishes;
	CircleCollider2D cColl;

	List<FishMovement> fishList;
	/// <summary>
	/// Entry i holds the x offset from the attractor chosen for fishList[i]; the x part is what
	/// later position updates use.
	/// </summary>
	List<Vector2> positionList;
	AnimationHashIDs hashIDs;

	// Called by Unity 
	void Start () {
		layerMaskFish = 1 << LayerMask.NameToLayer ("Fish");
		cColl = GetComponent<CircleCollider2D> ();
		cColl.radius = attractionRadius;
		cColl.isTrigger = true;
		fishList = new List<FishMovement> ();
		positionList = new List<Vector2> ();
		hashIDs = Singleton<AnimationHashIDs>.SharedInstance ();
	}
	
	// Called by Unity 
	void Update () {
		UpdateFishPositions ();
		if (attractionTime != -1) {
			attractionTime -= Time.deltaTime;
			if (attractionTime <= 0) {
				ReleaseFishes ();	
			}
		}
	}

	// Called by Unity 
	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag ("Fish")) {
			FishMovement fm = other.GetComponentInParent<FishMovement> ();
			FishController fish = other.GetComponentInParent<FishController>();
			// Fish that are escaping or dead are ignored at entry; AttractFish checks their state
			// again after the delay.
			if (fm != null && fish != null && !fish.GetIsEscaping() && fish.GetFishState() != FishController.State.DEAD) {
				StartCoroutine (StartAttraction (fm));
			}
		}
	}

	// Called by Unity 
	void OnDrawGizmosSelected () {
		if (transform.parent == null) {
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere (transform.position, attractionRadius);
			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere (transform.position, minApproachDistance);
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere (transform.position, maxApproachDistance);
		}
	}

	void UpdateFishPositions () {
		for (int i = 0; i < fishList.Count; i++) {
			FishMovement fish = fishList [i];
			if (fish != null) {
				FishController fishController = fish.gameObject.GetComponent<FishController> ();
				if (fishController != null && fishController.GetFishState () != FishController.State.DEAD && fishController.GetFishState() != FishController.State.FROZEN ) {
					// NORMAL maps to no trigger, so the animation is only set for the other
					// choices, and it is set again every frame.
					if (attractAnimation != ScenarioSpot.availableAnimations.NORMAL) {
						int anim = MatchAnimations (attractAnimation);
						fishController.anim.SetTrigger (anim);
					}
					if (updatePositions) {
						// A fish to the right of the attractor is turned left, and one to the left
						// is turned right, so it faces the attractor.
						if (fish.transform.position.x > transform.position.x) {
							fish.ForceDirection (FishMovement.FishDirection.LEFT, true);
						} 
						else {
							fish.ForceDirection (FishMovement.FishDirection.RIGHT, true);
						}
						// The target keeps the fish's own y and puts x at the attractor's x plus
						// that fish's stored offset.
						fish.OnAttractionStarted (new Vector2 (transform.position.x + positionList [i].x, fish.transform.position.y), 1f);
					}
				}
			}
		}
	}

	IEnumerator StartAttraction (FishMovement fm) {
        // The random 0.5–2 s delay spreads out arrivals; fish already inside minApproachDistance
        // wait a further 1–2 s.
        yield return new WaitForSeconds(Random.Range(0.5f, 2f));
		if (fm != null) {
			if (Mathf.Abs (fm.transform.position.x - transform.position.x) < minApproachDistance) {
                yield return new WaitForSeconds(Random.Range(1f, 2f));
			}
		}
		// The fish may have been destroyed during the wait, so it is checked for null again.
		if (fm != null) {
			AttractFish (fm);
		}
	}

	public void AttractFish (FishMovement fm){
        FishController fish = fm.GetComponent<FishController>();
		if (fish != null && fish.GetIsEscaping ()) {
			return;
		}
		// Iterating backwards lets RemoveAt drop stale entries from both lists without skipping
		// the next index.
		for (int i = fishList.Count - 1; i >= 0; i--) {
			FishController fc = fishList [i] != null ? fishList [i].GetComponent<FishController> () : null;
			if (fishList [i] == null || (fc != null && fc.GetFishState () == FishController.State.DEAD)) {
				fishList.RemoveAt (i);
				positionList.RemoveAt (i);
			}
		}
        if (fishList.Count < numberOfMaxAttractedFish && fish.GetFishState() != FishController.State.DEAD && fish.GetFishState() != FishController.State.FROZEN && fish.CurrentFishBehaviour == null) {
            // The offset lies between minApproachDistance and the smaller of maxApproachDistance
            // and the fish's current horizontal distance; e.g. min 1.5, max 5, distance 3 gives a
            // value in 1.5–3, so the fish is never pulled farther out than it is now.
            float x = Random.Range(minApproachDistance, Mathf.Min(maxApproachDistance, Mathf.Abs(transform.position.x - fm.transform.position.x)));
            float y = transform.position.y + Random.Range(-1.5f, 1.5f);
            if (fm != null && !fm.InScenario) {
                if (fxObject != null)
                {
                    GameObject fxObj = (GameObject)Instantiate(fxObject);
                    fxObj.transform.parent = fm.transform;
                    fxObj.transform.localPosition = Vector3.zero;
                    Destroy(fxObj, fxDuration);
                }
                fish.SetFishState(FishController.State.INLOVE, false);
                float posX;
                // The offset keeps the side the fish is already on: positive when it is to the
                // right, negative when it is to the left.
                if (fm.transform.position.x > transform.position.x)
                {
                    posX = x;
                }
                else
                {
                    posX = -x;
                }
                // Each fish already held shifts the first target by 0.2 units, e.g. the third fish
                // (Count 2) gets +0.4, so fish do not stack on one point.
                fm.OnAttractionStarted(new Vector2(transform.position.x + (posX + 0.2f * fishList.Count), fm.transform.position.y), 0.25f);

                fishList.Add(fm);
                positionList.Add(new Vector2(posX, y));
                if (fish != null && attractAnimation != ScenarioSpot.availableAnimations.NORMAL)
                {
                    int anim = MatchAnimations(attractAnimation);
                    fish.anim.SetTrigger(anim);
                }
            }
		}
	}

	/// <summary>
	/// Each live fish is told to leave before both lists are cleared, so no stale offsets remain.
	/// </summary>
	public void ReleaseFishes () {
		for (int i = 0; i < fishList.Count; i++) {
			if (fishList [i] != null) {
				fishList[i].OnReleaseFish();
			}
		}
		fishList.Clear ();
		positionList.Clear ();
	}

	/// <summary>
	/// Converts the chosen animation to an animator trigger hash from the shared AnimationHashIDs;
	/// NORMAL and unknown values give 0.
	/// </summary>
	public int MatchAnimations (ScenarioSpot.availableAnimations anim) {
		int state = 0;
		switch(anim)
		{
		case ScenarioSpot.availableAnimations.NORMAL:
			state = 0;
			break;
		case ScenarioSpot.availableAnimations.TALKING:
			state = hashIDs.fishTalkingTrigger;
			break;
		case ScenarioSpot.availableAnimations.HIT:
			state = hashIDs.fishHitTrigger;
			break;
		case ScenarioSpot.availableAnimations.LOVE:
			state = hashIDs.fishLoveTrigger;
			break;
		case ScenarioSpot.availableAnimations.BITE:
			state = hashIDs.fishBiteTrigger;
			break;
		case ScenarioSpot.availableAnimations.SLEEP:
			state = hashIDs.fishSleepingTrigger;
			break;
		default:
			state = 0;
			break;
		}
		return state;
	}
}
