/*
 * Runs a trap that drops from 5 units above its resting local position, touches bottom, then rises
 * again, repeating while it lies within the camera's horizontal span. CoroutineCheckVisibility
 * updates isVisible once a second. Update only advances the timer and moves the trap while
 * isVisible holds, switches phase by position, and turns the damage collider on only near the
 * bottom. With simulates3D set, the trap's sprites are sorted behind or in front of the boat
 * depending on which side of the trap it is.
 */
using UnityEngine;
using System.Collections;

public class ObstacleTrapController : MonoBehaviour {

	private Rect camRect;
	private Rect objectRect;

	private GameObject visualTrapObject;
	private GameObject trapCollider;
	private bool isVisible;

	private Vector3 trapObjectStartPos;
	private Vector3 trapObjectTargetPos;
	private Vector3 trapObjectCurrentPos;

	public float trapDamage = 1f;
	public float trapTime = 1f;
	/// <summary>
	/// Phase length: trapTime for the drop and twice that for the rise, so 1 s down and 2 s up with
	/// the default.
	/// </summary>
	private float currentTrapTime = 1f;
	private bool trapMoveDown;
	private bool trapStarted;
	private float trapTimer;

	public GameObject endPositionFXObject;
	public GameObject damageFXObject;
	public float fxOffsetY = -2f;

	public bool simulates3D;
	public float simulationOffsetX;
	private bool playerIsRightOf;
	private bool playerIsLeftOf;

	private BoatController boatController;

	private SpriteRenderer[] trapSprites;

	[HideInInspector]
	public bool hasCollided;

	public string trapMoveDownSound = string.Empty;
	public string trapMoveUpSound = string.Empty;
	public string trapSplashSound = string.Empty;

	void Awake () {
		// Children named Trap_FromTop and Trap_Collider must exist. Their current local position
		// becomes the bottom target, and the start point is 5 units higher with z 0.
		visualTrapObject = CalriVel.GetChildByName(gameObject, "Trap_FromTop");
		trapCollider = CalriVel.GetChildByName(gameObject, "Trap_Collider");
		StartCoroutine("CoroutineCheckVisibility");
		trapObjectStartPos = new Vector3(visualTrapObject.transform.localPosition.x, visualTrapObject.transform.localPosition.y + 5f, 0f);
		trapObjectTargetPos = visualTrapObject.transform.localPosition;

		visualTrapObject.transform.localPosition = trapObjectStartPos;

		trapObjectCurrentPos = trapObjectStartPos;

		boatController = GameObject.FindGameObjectWithTag("Boat").GetComponent<BoatController>();

		trapSprites = visualTrapObject.GetComponentsInChildren<SpriteRenderer>();

		currentTrapTime = trapTime;

	}

	void OnEnable () {
		// Coroutines stop when the object is disabled, so this restarts the visibility check after
		// reactivation.
		StartCoroutine("CoroutineCheckVisibility");
	}

	void Update () {
		// enable/disable collider and trap game objects
		if (!isVisible && trapCollider.gameObject.activeSelf) {
			visualTrapObject.SetActive(false);
			trapCollider.gameObject.SetActive(false);
		}

		if (isVisible) {
			// again enable trap game objects
			if (!visualTrapObject.activeSelf) {
				visualTrapObject.SetActive(true);
			}

			// increment time
			if (trapTimer < currentTrapTime) {
				// trapTimer can overshoot by one frame; Mathf.Lerp clamps the fraction to 1.
				trapTimer += Time.deltaTime;
			}

			// move down phase
			if (trapMoveDown) {
				if (visualTrapObject.transform.localPosition.y > trapObjectTargetPos.y) {
					trapObjectCurrentPos.y = Mathf.Lerp(trapObjectStartPos.y, trapObjectTargetPos.y, trapTimer / currentTrapTime);
				} else {
					if (endPositionFXObject != null) {
						GameObject tempFX = Instantiate(endPositionFXObject, new Vector3(transform.position.x, transform.position.y + fxOffsetY, 0f), Quaternion.identity) as GameObject;
						Destroy(tempFX, 2f);
						// The splash sound only plays when an end position effect is set.
						if (trapSplashSound != string.Empty) {
							DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupIngameSFX", transform.position, 1f, null, 0f, trapSplashSound);
						}
					}
					trapTimer = 0f;
					// Because trapMoveDown is cleared here, the rise block runs in this same frame
					// with timer 0 and holds the trap at the bottom.
					currentTrapTime = trapTime * 2f;
					trapMoveDown = false;

					if (trapMoveUpSound != string.Empty) {
						DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupIngameSFX", transform.position, 1f, null, 0f, trapMoveUpSound);
					}
				}
			}
			// move up phase
			if (!trapMoveDown) {
				if (visualTrapObject.transform.localPosition.y < trapObjectStartPos.y) {
					trapObjectCurrentPos.y = Mathf.Lerp(trapObjectTargetPos.y, trapObjectStartPos.y, trapTimer / currentTrapTime);
				} else {
					// Reaching the top clears hasCollided for the next drop. On the first frame
					// the trap already sits at the start height, so the cycle begins here with a
					// drop.
					hasCollided = false;
					trapTimer = 0f;
					currentTrapTime = trapTime;
					trapMoveDown = true;
					if (trapMoveDownSound != string.Empty) {
						DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupIngameSFX", transform.position, 1f, null, 0f, trapMoveDownSound);
					}
				}
			}

			visualTrapObject.transform.localPosition = trapObjectCurrentPos;

			// enable and disable collider
			if (visualTrapObject.transform.localPosition.y <= trapObjectTargetPos.y + 2f) {
				trapCollider.SetActive(true);
			} else {
				trapCollider.SetActive(false);
			}

			// simulate 3D
			if (simulates3D) {
				// The two flags make the sorting loop run only when the boat changes side; both
				// start false, so the first visible frame sets the order.
				if (boatController.transform.position.x > transform.position.x + simulationOffsetX) {
					if (!playerIsRightOf) {
						playerIsLeftOf = false;
						playerIsRightOf = true;
						for (int i = 0; i < trapSprites.Length; i++) {
							// Order -10 while the boat is right of x plus simulationOffsetX, 10
							// otherwise.
							trapSprites[i].sortingOrder = -10;
						}
					}
				} else {
					if (!playerIsLeftOf) {
						playerIsLeftOf = true;
						playerIsRightOf = false;
						for (int i = 0; i < trapSprites.Length; i++) {
							trapSprites[i].sortingOrder = 10;
						}
					}
				}
			}
		}
	}

	IEnumerator CoroutineCheckVisibility () {
		while (true) {
			// In practice only the horizontal span counts, since the camera rectangle reaches 1000
			// above and below zero. Example: cameraLeft 0 and screenWidth 20 make the trap visible
			// while its x is strictly between -5 and 25.
			camRect.Set(ScreenInfo.cameraLeft, 
			            -1000f, 
			            ScreenInfo.screenWidth, 
			            2000f);
			objectRect.Set(transform.position.x - 5f, transform.position.y + 5f, 10f, 10f);
			if (camRect.Overlaps(objectRect)) {
				isVisible = true;
			} else {
				isVisible = false;
				trapStarted = false;
			}
			// Visibility is rechecked once a second, so changes can take up to 1 s to show.
			yield return new WaitForSeconds(1f);
		}
	}

}
