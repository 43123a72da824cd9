/*
 * Trigger on a trap that damages the boat once and detonates weapons. Enter and stay run the same
 * damage check, so a boat skipped on entry can still be hit while it stays inside.
 * trapController.hasCollided then blocks further hits from both handlers.
 */
using UnityEngine;

public class TrapCollisionHandler : MonoBehaviour {

	private BoatController boatController;

	private ObstacleTrapController trapController;

	void Awake(){
		trapController = GetComponentInParent<ObstacleTrapController>();
		// Expects an object tagged Boat with a BoatController to exist when this wakes.
		boatController = GameObject.FindGameObjectWithTag("Boat").GetComponent<BoatController>();
	}

	void OnTriggerEnter2D(Collider2D other){

		// Weapons explode on contact whether or not the trap has already hit the boat.
		if(other.CompareTag("Weapon")){
			Weapon enemyWeapon = other.GetComponent<Weapon>();
			if(enemyWeapon != null){
				enemyWeapon.Explode();
			}
		}

		//trapController.hasCollided makes sure, boat is only damaged once (particle trigger then will ignore
		if (!trapController.hasCollided) { 
		
			if (other.transform.CompareTag("Boat") || other.transform.CompareTag("Character")) {
				//if boat is not sinking
				if (!boatController.isSinking && !boatController.isSunken) {
					boatController.OnCollideWithObstacle (trapController.trapDamage, true, true, 200f);
					trapController.hasCollided = true;
					if(trapController.damageFXObject != null){
						GameObject damageFX = Instantiate(trapController.damageFXObject, boatController.transform.position, Quaternion.identity) as GameObject;
						Destroy(damageFX, 2.0f);
					}
				}
			}
		}
	}

	void OnTriggerStay2D(Collider2D other){

		//trapController.hasCollided makes sure, boat is only damaged once (particle trigger then will ignore
		if (!trapController.hasCollided) { 
			
			if (other.transform.CompareTag("Boat") || other.transform.CompareTag("Character")) {
				//if boat is not sinking
				if (!boatController.isSinking && !boatController.isSunken) {
					boatController.OnCollideWithObstacle (trapController.trapDamage, true, true, 200f);
					trapController.hasCollided = true;
					if(trapController.damageFXObject != null){
						// Unlike the enter path, the effect spawns at the trap, raised by
						// fxOffsetY, rather than at the boat.
						GameObject damageFX = Instantiate(trapController.damageFXObject, new Vector3(transform.position.x, transform.position.y + trapController.fxOffsetY, 0), Quaternion.identity) as GameObject;
						Destroy(damageFX, 2.0f);
					}
				}
			}
		}
	}
}
