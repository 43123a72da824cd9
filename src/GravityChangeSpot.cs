/*
 * On entry of a collider tagged Boat, hands newGravity and newSpeed to the level controller, then
 * destroys itself so later entries do nothing.
 */
using UnityEngine;


	public class GravityChangeSpot : MonoBehaviour {

	    public float newGravity = 0.5f;
	    public float newSpeed = 0.5f;
		
		void OnTriggerEnter2D (Collider2D other) {
	        if (other.CompareTag ("Boat")) {
	            LevelController.instance.SetGravityChange(newGravity);
	            LevelController.instance.SetSpeedChange(newSpeed);

	            Destroy (gameObject);
	        }

	    }
	}
