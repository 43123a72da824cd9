/*
 * Makes a surface obstacle that hurts the boat on contact, can be broken by weapons, can explode
 * after a countdown with damage falling off over distance, and can patrol left and right under
 * physics force. Every route, whether boat contact, weapon hit, explosion or ReceiveFullDamage,
 * ends in BrakeTogether, which sets isBroken once, spawns the effect and destroys the object. Each
 * boat damage call is followed by it and guarded by isBroken, so the boat takes damage from one
 * obstacle at most once. Contact and weapon hits only count after Update latches canDealDamage.
 */
using UnityEngine;
using System.Collections;

public class ObstacleSurfaceController : ObstacleControllerBase {

	[SerializeField]
	private bool autoExplosion;
	[SerializeField]
	private float explosionCountdown;
	[SerializeField]
	private float damageRadius;

	public bool isDestroyableByWeapon;

	public bool canDamageFromBeginning;
	public bool alwaysDealsDamage;

	public float obstacleDamage = 1f;

	public GameObject collisionFX;

	private bool isBroken;
	private bool canDealDamage;
	private BoatController boatController;
	private CharController charController;

	public bool isMovingObject;
	public float movingSpeed = 3f;
	[Range(0f, 50f)]
	public float movingAreaWidth = 5f;
	public bool isMovingToLeftOnly;

	private WaterFloatingObject wfo;

	private Vector3 movingAreaCenter = Vector3.zero;
	/// <summary>
	/// Starts at -1, so a moving obstacle first heads left.
	/// </summary>
	private int currentMovingDirection = -1;

	private ObstacleWeapon obstacleWeapon;

	public string explosionSoundGroup = "GroupExplosionSFX";
	public string explosionSound = "SFX_Explosion_above_1";

	private bool startedToMove;
	private bool isHitByWeapon;

	public bool GetIsHitByWeapon {
		get {
			return isHitByWeapon;
		}
	}

	/// <summary>
	/// A second way to start motion besides the camera check in FixedUpdate; OnBecameVisible fires
	/// for any camera, the editor scene view included.
	/// </summary>
	void OnBecameVisible () {
		if (isMovingObject) {
			if (!startedToMove) {
				startedToMove = true;
			}
		}
	}

	void Awake () {
		isBroken = false;
		canDealDamage = false;
		boatController = LevelController.instance.boatController;
		charController = LevelController.instance.charController;
		if (autoExplosion) {
			StartCoroutine(ExplosionTrigger());
		}

		wfo = GetComponent<WaterFloatingObject>();
		// The patrol area is centred on the position held at Awake.
		movingAreaCenter = transform.position;

		obstacleWeapon = GetComponentInChildren<ObstacleWeapon>();
	}

	void Update () {
		// This only latches: canDealDamage is never set back to false. wfo must exist because its
		// enabled flag is read every frame.
		if (wfo.enabled || canDamageFromBeginning) {
			canDealDamage = true;
		}
	}

	void FixedUpdate () {
		if (!isMovingObject) {
			return;
		} else {
			// check if object is started to move/if it should start to move
			if (!startedToMove) {
				// Motion starts once the object is more than 1 unit left of the camera's right
				// edge, for example below x 19 when cameraRight is 20.
				if (transform.position.x + 1f < ScreenInfo.cameraRight) {
					startedToMove = true;
				}
			}
			if (!startedToMove) {
				return;
			}
			if (GetComponent<Rigidbody2D>() != null) {
				// Correct direction
				float leftPos = movingAreaCenter.x - (movingAreaWidth / 2f);
				// Example: centre 10 and width 5 give edges 7.5 and 12.5. The direction turns at
				// each edge, or the object breaks at the left edge when isMovingToLeftOnly is set.
				// Force is added on every physics step, so speed builds according to the body's
				// mass and drag.
				float rightPos = movingAreaCenter.x + (movingAreaWidth / 2f);

				if (transform.position.x <= leftPos) {
					if (isMovingToLeftOnly) {
						BrakeTogether();
					} else {
						currentMovingDirection = 1;
					}
				} else if (transform.position.x >= rightPos) {
					currentMovingDirection = -1;
				}


				// Move it
				GetComponent<Rigidbody2D>().AddForce(new Vector2(currentMovingDirection * movingSpeed, 0f));

				// Flip sprite, direction left is sprite right
				if ((currentMovingDirection == -1 && transform.localScale.x < 0f) || (currentMovingDirection == 1 && transform.localScale.x > 0f)) {
					// A leftward move wants positive x scale and a rightward move negative x
					// scale; the sign is flipped only when they disagree.
					transform.localScale = new Vector3(transform.localScale.x * -1f, transform.localScale.y, transform.localScale.z);
				}
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (isDestroyableByWeapon) {
			// Weapon hits only count after canDealDamage is latched.
			if (canDealDamage) {
				if (other.CompareTag("Weapon")) {
					Weapon weapon = other.GetComponent<Weapon>();
					if (weapon != null) {
						// normal shots of the player (also frog shooting)
						if (weapon.GetCanDamageObstacles) {
							weapon.Explode();
							if (obstacleWeapon != null) {
								// isHitByWeapon is set only when there is an ObstacleWeapon child
								// to explode.
								isHitByWeapon = true;
								obstacleWeapon.Explode();
							}
							BrakeTogether();
						} 
					}
				}
				if (other.CompareTag("SuperPowerWeapon")) {
					// Super Powers (iron wall/atomic bomb/frogs...)
					if (obstacleWeapon != null) {
						isHitByWeapon = true;
						obstacleWeapon.Explode();
					}
					BrakeTogether();
				}
			}
		}
		// If a weapon already broke it above, isBroken skips contact damage in the same call.
		if (!isBroken) {
			if (other.transform.CompareTag("Boat") || other.transform.CompareTag("Character")) {
				if (canDealDamage) {
					// Entry damage needs the floating component on, or alwaysDealsDamage set.
					if (wfo.enabled || alwaysDealsDamage) {
						boatController.OnCollideWithObstacle(obstacleDamage, true, true, 200f);
						BrakeTogether();
					}
				}
			}
		}
	}

	void OnTriggerStay2D (Collider2D other) {
		if (!isBroken) {
			if (other.transform.CompareTag("Boat") || other.transform.CompareTag("Character")) {
				if (canDealDamage) {
					// Stay covers a boat that is already inside when canDealDamage or wfo turns
					// on; unlike entry, it ignores alwaysDealsDamage.
					if (wfo.enabled) {
						boatController.OnCollideWithObstacle(obstacleDamage, true, true, 200f);
						BrakeTogether();
					}
				}
			}
		}
	}

	void BrakeTogether () {
		// The guard makes breaking happen once, however many routes call it.
		if (isBroken) {
			return;
		} else {
			isBroken = true;

			if (collisionFX != null) {
				GameObject tempFX = Instantiate(collisionFX, transform.position, Quaternion.Euler(Vector3.zero)) as GameObject;
				// Destroy explosion object when it should be finished
				float tempTime = tempFX.GetComponentInChildren<ParticleSystem>().duration + tempFX.GetComponentInChildren<ParticleSystem>().startLifetime;
				if (explosionSoundGroup != string.Empty && explosionSound != string.Empty) {
					DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(explosionSoundGroup, transform.position, 1f, null, 0f, explosionSound);
				}
				Destroy(tempFX, tempTime);
			}

			// The object itself is removed 0.2 s later.
			Destroy(gameObject, 0.2f);
		}
	}

	IEnumerator ExplosionTrigger () {
		yield return new WaitForSeconds(explosionCountdown);
		if (!isBroken) {
			// Calculate sqr distance and damage on boat if in range
			float sqrDist = CalriVel.Get2DDistanceSqr(transform.position, boatController.transform.position);
			// Example: damageRadius 4 and a boat 1 unit away give an effect of 1 - 1/4 = 0.75, so
			// obstacleDamage 1 deals 0.75; at exactly the radius it deals 0.
			if (sqrDist <= damageRadius * damageRadius) {
				float dist = Mathf.Sqrt(sqrDist);
				float effect = 1f - dist / damageRadius;
				boatController.OnCollideWithObstacle(obstacleDamage * effect, true, true, 200f);
			}
			// Breaks whether or not the boat was in range.
			BrakeTogether();
		}
	}

	public void TriggerAutoExplosion () {
		// ObstacleDroppingObject calls this after its drop animation; the coroutine is started by
		// name.
		StartCoroutine("ExplosionTrigger");
	}

	void OnDrawGizmos () {
		if (!isMovingObject) {
			return;
		} else {
			Gizmos.color = Color.yellow;
			Vector3 leftPos = Vector3.zero;
			Vector3 rightPos = Vector3.zero;
			// Before Awake, as while editing, the centre is still zero, so the current position is
			// used instead.
			if (movingAreaCenter == Vector3.zero) {
				leftPos = new Vector3(transform.position.x - (movingAreaWidth / 2f), transform.position.y, transform.position.z);
				rightPos = new Vector3(transform.position.x + (movingAreaWidth / 2f), transform.position.y, transform.position.z);
			} else {
				leftPos = new Vector3(movingAreaCenter.x - (movingAreaWidth / 2f), movingAreaCenter.y, movingAreaCenter.z);
				rightPos = new Vector3(movingAreaCenter.x + (movingAreaWidth / 2f), movingAreaCenter.y, movingAreaCenter.z);
			}

			Gizmos.DrawWireSphere(leftPos, 0.3f);
			Gizmos.DrawWireSphere(rightPos, 0.3f);
		}
	}

	public override void ReceiveFullDamage () {
		// Breaks at once with no boat damage, ignoring isDestroyableByWeapon and canDealDamage.
		BrakeTogether();
	}
}
