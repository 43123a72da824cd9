/*
 * Turns this trigger area into one that can slow the boat while it is inside, drain its health on
 * each physics step it stays, and optionally cycle on a timer between shown and hidden. The
 * trigger callbacks act on the boat through BoatController, while Update runs the timer and starts
 * the shrink and grow coroutines. boatIsSlowed is shared between the two, so the timed hide can
 * restore a slow that was applied on entry.
 */
using UnityEngine;
using System.Collections;

public class ObstacleBoatAffectionController : MonoBehaviour {

	public bool slowDownPlayer;
	public bool damagePlayer;
	public float damagePerSecond = 0.25f;

	public bool reappearAfterTime;
	public float activeTime;
	public float deactiveTime;
	public float reappearOffsetX;
	private BoatController boatController;
	private bool boatIsSlowed;
	private bool isCurrentlyActive = true;
	/// <summary>
	/// Counts down the current phase, activeTime while shown and deactiveTime while hidden; Awake
	/// seeds it with activeTime.
	/// </summary>
	private float activeTimer;
	private Collider2D myCollider;
	private GameObject obstacleObject;
	private Vector3 initialPosition;
	private Vector3 initialScale;
	private Animator obstacleAnimator;

	void Awake () {
		// LevelController.instance must already be set when this Awake runs.
		boatController = LevelController.instance.boatController;
		activeTimer = activeTime;
		myCollider = transform.GetComponent<Collider2D>();
		obstacleObject = transform.GetChild(0).gameObject;
		initialPosition = transform.position;
		initialScale = transform.localScale;
		obstacleAnimator = obstacleObject.GetComponent<Animator>();
	}

	void OnTriggerEnter2D (Collider2D otherCollider) {
		// slow down player
		if (otherCollider.transform.CompareTag("Boat") && slowDownPlayer && !boatIsSlowed) {
			boatIsSlowed = true;
			boatController.SetBoatSpeedMod (0.5f, 0f);
		}
	}

	void OnTriggerExit2D (Collider2D otherCollider) {
		// reset player speed
		if (otherCollider.transform.CompareTag("Boat") && slowDownPlayer) {
			boatIsSlowed = false;
			boatController.SetBoatSpeedMod (1f, 0f);
		}
	}

	void OnTriggerStay2D (Collider2D otherCollider) {
		if (otherCollider.transform.CompareTag("Boat") && damagePlayer) {
			// Multiplying by deltaTime spreads damagePerSecond over the steps: at a 0.02 s step
			// with the default 0.25, each call deals 0.005.
			boatController.OnCollideWithObstacle(damagePerSecond * Time.deltaTime, false, false, 200f);
		}
	}

	void Update () {
		if (reappearAfterTime) {
			if (activeTimer > 0f) {
				activeTimer -= Time.deltaTime;
			} else {
				if (isCurrentlyActive) {
					// Example with activeTime 3 and deactiveTime 2: shown for 3 s, then hidden for
					// 2 s counted from when shrinking starts, then shown again.
					activeTimer = deactiveTime;
					isCurrentlyActive = false;
					// The collider goes off at once, so the boat is not hit while the obstacle
					// shrinks.
					myCollider.enabled = false;

					// The speed is restored here because the collider is switched off while the
					// boat may still be inside it.
					if (boatIsSlowed) {
						boatIsSlowed = false;
						boatController.SetBoatSpeedMod (1f, 0f);
					}

					StartCoroutine(ScaleOutObject());
				} else {
					activeTimer = activeTime;
					isCurrentlyActive = true;
					if (reappearOffsetX > 0f) {
						// Example: reappearOffsetX 2 and a start x of 10 give a new x anywhere
						// from 8 to 12; y and z return to their start values.
						transform.position = new Vector3(initialPosition.x + Random.Range(-reappearOffsetX, reappearOffsetX), initialPosition.y, initialPosition.z);
					}
					StartCoroutine(ScaleInObject());
				}
			}
		}
	}

	IEnumerator ScaleOutObject () {
		if (obstacleAnimator != null) {
			obstacleAnimator.enabled = false;
		}
		Vector3 tempScale = transform.localScale;
		// Shrinks x and y by 2 units per second, clamped at zero, and leaves z alone; from scale 1
		// this takes 0.5 s.
		while (transform.localScale.x > 0 || transform.localScale.y > 0) {
			tempScale.x -= Time.deltaTime * 2f;
			tempScale.y -= Time.deltaTime * 2f;
			if (tempScale.x < 0) {
				tempScale.x = 0f;
			}
			if (tempScale.y < 0) {
				tempScale.y = 0f;
			}
			transform.localScale = tempScale;
			yield return null;
		}
	}

	IEnumerator ScaleInObject () {
		if (obstacleAnimator != null) {
			obstacleAnimator.enabled = true;
		}
		Vector3 tempScale = Vector3.zero;
		tempScale.z = initialScale.z;
		transform.localScale = tempScale;
		while (transform.localScale.x < initialScale.x || transform.localScale.y < initialScale.y) {
			tempScale.x += Time.deltaTime * 2f;
			tempScale.y += Time.deltaTime * 2f;
			if (tempScale.x > initialScale.x) {
				tempScale.x = initialScale.x;
			}
			if (tempScale.y > initialScale.y) {
				tempScale.y = initialScale.y;
			}
			transform.localScale = tempScale;
			yield return null;
		}
		// The collider only comes back once full size is reached.
		myCollider.enabled = true;
	}
	
}
