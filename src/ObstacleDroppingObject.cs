/*
 * Drops an obstacle once the boat enters this trigger: an animation plays, then the child tagged
 * DroppingObstacle is handed to physics, its collider is switched on and the
 * ObstacleSurfaceController explosion countdown starts.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class ObstacleDroppingObject : MonoBehaviour {

	private Rigidbody2D obstacleRigidbody;
	private Animator obstacleAnimator;
	private ObstacleSurfaceController obstacleSurface;
	private Collider2D collisionTrigger;
	private Collider2D obstacleCollider;

	public string warningSound = string.Empty;

	void Awake () {
		obstacleRigidbody = CalriVel.GetChildByTag(gameObject, "DroppingObstacle").GetComponent<Rigidbody2D>();
		collisionTrigger = GetComponent<BoxCollider2D>();
		obstacleCollider = obstacleRigidbody.GetComponent<BoxCollider2D>();
		obstacleSurface = GetComponentInChildren<ObstacleSurfaceController>();
		obstacleAnimator = GetComponentInChildren<Animator>();
		// The animator and the falling object's collider stay off until the boat sets off the
		// drop.
		obstacleAnimator.enabled = false;
		obstacleCollider.enabled = false;
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag("Boat")) {
			StartCoroutine("TriggerObstacle");
			if (warningSound != string.Empty) {
				MasterAudio.PlaySound3DAtVector3("GroupIngameSFX", transform.position, 1f, null, 0f, warningSound);
			}
			// Disabling the trigger makes the drop fire only once.
			collisionTrigger.enabled = false;
		}
	}

	IEnumerator TriggerObstacle () {
		obstacleAnimator.enabled = true;
		yield return new WaitForSeconds(0.1f);
		// The total delay is 0.1 s plus the length of the layer 0 state, read after that first
		// wait.
		yield return new WaitForSeconds(obstacleAnimator.GetCurrentAnimatorStateInfo(0).length);
		obstacleAnimator.enabled = false;
		obstacleRigidbody.isKinematic = false;
		obstacleSurface.TriggerAutoExplosion();
		obstacleCollider.enabled = true;
	}

}
