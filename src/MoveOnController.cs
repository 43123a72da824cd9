/*
 * Shows and hides the IngameArrow child depending on whether the main camera has moved right.
 * AllowMoveOn(true) starts a loop that waits the start delay, plays the arrow in for three seconds
 * and out again unless the camera advanced, then waits an interval and compares the camera's x.
 * AllowMoveOn(false) stops the loop and plays the arrow out if it is visible.
 */
using UnityEngine;
using System.Collections;

public class MoveOnController : MonoBehaviour{

	private const float SHOW_TIME = 3.0f;
	private const float INTERVAL_TIME = 10.0f;
	private float startDelayTime = 0.5f;
	private bool moveOnCheckActive = false;
	private GameObject arrowObject;
	private Animator arrowAnimator;

	private Transform camTransform;
	private Vector3 lastPlayerPosition;
	private float currentIntervalTime;

	void Awake () {
		arrowObject = CalriVel.GetChildByName(gameObject, "IngameArrow");
		arrowAnimator = arrowObject.GetComponent<Animator>();
		camTransform = Camera.main.transform;
	}

	void Start () {
		arrowAnimator.enabled = false;
		arrowObject.SetActive(false);
	}

	private IEnumerator CheckMoveOn() {
		bool playerMovedOn = false;
		lastPlayerPosition = camTransform.position;
		currentIntervalTime = INTERVAL_TIME;
		while(moveOnCheckActive) {
			yield return new WaitForSeconds(startDelayTime);
			lastPlayerPosition = camTransform.position;
			// This is always true on the first pass, so the arrow shows after the start delay.
			if (!playerMovedOn) {
				arrowObject.SetActive(true);
				arrowAnimator.enabled = true;
				arrowAnimator.SetTrigger(Singleton<AnimationHashIDs>.SharedInstance().moveOnArrowInTrigger);
				yield return new WaitForSeconds(SHOW_TIME);
				arrowAnimator.SetTrigger(Singleton<AnimationHashIDs>.SharedInstance().moveOnArrowOutTrigger);
				// The short wait lets the animator take the out trigger before the current state's
				// length is read and waited out.
				yield return new WaitForSeconds(0.01f);
				yield return new WaitForSeconds(arrowAnimator.GetCurrentAnimatorStateInfo(0).length);
				arrowAnimator.enabled = false;;
				arrowObject.SetActive(false);
			}
			yield return new WaitForSeconds(currentIntervalTime);

			// Moving right skips the next arrow and restores the 10-second interval. Otherwise the
			// arrow returns, and falling back more than 10 units, say from x 20 to 8, shortens the
			// interval to 5 seconds until the camera advances.
			if (camTransform.position.x > lastPlayerPosition.x) {
				playerMovedOn = true;
				currentIntervalTime = INTERVAL_TIME;
			}
			else {
				playerMovedOn = false;
				if ((lastPlayerPosition.x - camTransform.position.x) > INTERVAL_TIME) {
					currentIntervalTime = 5.0f;
				}
			}
		}
	}

	public void AllowMoveOn(bool isAllowed, float startDelay = 0.5f) {
		if (!moveOnCheckActive && isAllowed) {
			moveOnCheckActive = true;
			startDelayTime = startDelay;
			StartCoroutine("CheckMoveOn");
		}
		if (moveOnCheckActive && !isAllowed) {
			moveOnCheckActive = false;
			StopCoroutine("CheckMoveOn");
			if (arrowObject.activeSelf) {
				StartCoroutine("MoveOutArrowNow");
			}
		}
	}

	private IEnumerator MoveOutArrowNow() {
		arrowAnimator.SetTrigger(Singleton<AnimationHashIDs>.SharedInstance().moveOnArrowOutTrigger);
		yield return new WaitForSeconds(0.01f);
		yield return new WaitForSeconds(arrowAnimator.GetCurrentAnimatorStateInfo(0).length);
		arrowAnimator.enabled = false;
		arrowObject.SetActive(false);
	}
}
