/*
 * Mini submarine on the dynamite weapon that patrols a band below the water surface and fires
 * pooled torpedoes until its countdown ends. StartWeapon records the heading and starts
 * HandleAttackCoroutine. That coroutine waits for the throw to settle, starts the countdown,
 * turning and firing, then moves the body up and down with eased speed. The turn and fire
 * coroutines share isTurning and rightDirection, and all three loop while detonationCountDown is
 * positive. Torpedoes report hits through OnTorpedoExplosion.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using System;

using DarkTonic.MasterAudio;

public class SubmarineWeapon : DynamiteWeapon {

	[SerializeField]
	private float torpedoDamage = 5f;
	[SerializeField]
	private float torpedoAreaRadius = 1.5f;
	[SerializeField]
	[Range(0.01f, 10f)]
	private float fireRate = 0.5f;

	[SerializeField]
	private float diveY = 3.5f;
	[SerializeField]
	private float maxDiveSpeed = 2f;
	[SerializeField]
	private float diveSpeedAcceleration = 2f;
	[SerializeField]
	private float diveSpeedDeceleration = 1.25f;
	[SerializeField]
	private float turnDelay = 2f;
	[SerializeField]
	private float turnTime = 0.1f;

	[SerializeField]
	private float topOffsetY;

    [Header("Sounds")]
    [SerializeField]
    private string soundGroup;
	[SerializeField]
	private string soundEngine;
    private PlaySoundResult soundEngineSoundResult;

	private float bottomPosY;
	private float topPosY;
	private float diveSpeed;

	//torpedoe
	[SerializeField]
	private GameObject torpedoPrefab;
	private List<TorpedoSubWeapon> torpedoList;
	private Transform torpedoTubeAnchor;
	private Transform submarineTransform;
	private Transform gfxTransform;

	private bool moveDown;
	private bool isTurning;
	private bool rightDirection;
	private Quaternion rightTurn;
	private Quaternion leftTurn;

	private Animator anim;
	private int spawnTorpedoTrigger;

	private Collider2D myCollider;

	private float initialAreaRadius;
	private float initialAreaMinDmg;
	private float submarineExplosionDamage;

	protected override void Awake() {
		base.Awake();
		rightTurn = Quaternion.identity;
		leftTurn = Quaternion.Euler(new Vector3(0, 180f, 0));
		torpedoList = new List<TorpedoSubWeapon>();
		rightDirection = true;

		torpedoTubeAnchor = myTransform.Find("TorpedoTubeAnchor");
		gfxTransform = myTransform.Find("Minisub_Parent");

		// Pre-builds enough torpedoes for about two seconds of fire: a fireRate of 0.5 gives 4,
		// and 0.3 gives ceil(6.67) = 7. More are added on demand.
		for (int i = 0, n = Mathf.CeilToInt(2f / fireRate); i < n; i++) {
			AddTorpedoToList(false);
		}

		spawnTorpedoTrigger = Animator.StringToHash("spawnTorpedoTrigger");

		Transform tr = myTransform.Find("Minisub_Parent/Minisub");
		if (tr != null) {
			anim = tr.GetComponent<Animator>();
		}

		myCollider = GetComponent<Collider2D>();

		// Saved so OnTorpedoExplosion can restore the submarine's own values after swapping in
		// torpedo values.
		initialAreaRadius = areaDamageRadius;
		submarineExplosionDamage = damageValue;
		initialAreaMinDmg = areaDamageMin;
	}

	void AddTorpedoToList(bool enable) {

		GameObject go = Instantiate(torpedoPrefab, torpedoTubeAnchor.position, torpedoTubeAnchor.rotation) as GameObject;
		TorpedoSubWeapon torpedo = go.GetComponent<TorpedoSubWeapon>();
		torpedo.Init(torpedoTubeAnchor);
		torpedoList.Add(torpedo);

		// Enabled only when created during firing, so the new torpedo launches right away.
		if (enable) {
			torpedo.StartTorpedo(rightDirection);
		}
	}

	//START WEAPON
	public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown) {
		base.StartWeapon(PlayerInputController.ThrowType.HEAVY, false);
		float yRot = myTransform.rotation.eulerAngles.y;
		// The heading comes from the sign of the horizontal scale at throw time.
		if (myTransform.localScale.x > 0)
			rightDirection = true;
		else
			rightDirection = false;

		
		StartCoroutine(HandleAttackCoroutine());
		soundEngineSoundResult = MasterAudio.PlaySound3DAtVector3(soundGroup, myTransform.position, 1f, 1f, 0f, soundEngine);
		// Solid until its first collision; OnCollisionEnter2D then turns it back into a trigger.
		myCollider.isTrigger = false;
	}

	IEnumerator HandleAttackCoroutine() {
		yield return null;

		// A left-facing sub swaps its mirrored scale for a 180 degree Y rotation of the graphics,
		// which matches leftTurn used when turning.
		if (!rightDirection) {
			Vector3 angle = gfxTransform.rotation.eulerAngles;
			gfxTransform.rotation = Quaternion.Euler(angle.x, 180f, -angle.z);
			myTransform.localScale = new Vector3(1, 1, 1);
		}

		// Patrol band: the top sits topOffsetY below the water surface at this x, and the bottom
		// sits diveY below that.
		topPosY = WaterManager.GetGlobalCurrentWaterY(myTransform.position.x) - topOffsetY;
		bottomPosY = topPosY - diveY;

		// Lets physics carry the throw until it stops rising and is no longer above the top of the
		// band.
		while (myRigidbody.velocity.y > 0 || topPosY < myTransform.position.y) {
			yield return null;
		}

		// Heads for the farther end first. With top 0 and diveY 3.5 the centre is -1.75, so a sub
		// at -1 dives and one at -2.5 rises.
		float centerPosY = (topPosY + bottomPosY) * 0.5f;

		if (myTransform.position.y < centerPosY) {
			moveDown = false;
		}
		else {
			moveDown = true;
		}

		StartCountTimer(true);
		StartCoroutine(TurnSubmarineCoroutine());
		StartCoroutine(FireTorpedoCoroutine());

		// Kinematic from here on, so MovePosition alone drives the vertical motion.
		myRigidbody.isKinematic = true;

		float destinationDist = 0;

		diveSpeed = maxDiveSpeed * 0.25f;

		while (detonationCountDown > 0) {
			yield return new WaitForFixedUpdate();
			if (moveDown) {
				destinationDist = myRigidbody.position.y - bottomPosY;
				// Within 0.05 units of the bottom, the direction flips for the next step.
				if (destinationDist < 0.05f) {
					moveDown = false;
				}
				else {
					// Accelerates while more than 30% of diveY away (1.05 for a diveY of 3.5),
					// then brakes. The clamp keeps speed between 0.05 and maxDiveSpeed, and
					// MoveTowards never passes the target.
					if (destinationDist > diveY * 0.3f) {
						diveSpeed += Time.fixedDeltaTime * diveSpeedAcceleration;
					}
					else {
						diveSpeed -= Time.fixedDeltaTime * diveSpeedDeceleration;
					}
					diveSpeed = Mathf.Clamp(diveSpeed, 0.05f, maxDiveSpeed);
				}
				myRigidbody.MovePosition(Vector2.MoveTowards(myRigidbody.position, new Vector2(myRigidbody.position.x, bottomPosY), diveSpeed * Time.fixedDeltaTime));
			}
			else {
				destinationDist = topPosY - myRigidbody.position.y;
				if (destinationDist < 0.05f) {
					moveDown = true;
				}
				else {
					// Same easing as the dive, mirrored for the climb.
					if (destinationDist > diveY * 0.3f) {
						diveSpeed += Time.fixedDeltaTime * diveSpeedAcceleration;
					}
					else {
						diveSpeed -= Time.fixedDeltaTime * diveSpeedDeceleration;
					}
					diveSpeed = Mathf.Clamp(diveSpeed, 0.05f, maxDiveSpeed);
				}
				myRigidbody.MovePosition(Vector2.MoveTowards(myRigidbody.position, new Vector2(myRigidbody.position.x, topPosY), diveSpeed * Time.fixedDeltaTime));
			}
		}
	}

	IEnumerator TurnSubmarineCoroutine() {

		while (detonationCountDown > 0) {
			yield return new WaitForSeconds(turnDelay);
			isTurning = true;
			while (isTurning) {
				if (rightDirection) {
					yield return null;
					// Turns at 180 / turnTime degrees per second, so a turnTime of 0.1 completes
					// the half turn in 0.1 seconds. rightDirection flips only once the target
					// rotation is reached.
					gfxTransform.rotation = Quaternion.RotateTowards(gfxTransform.rotation, leftTurn, Time.deltaTime * (1f / turnTime) * 180);
					if (gfxTransform.rotation == leftTurn) {
						isTurning = false;
						rightDirection = false;
					}

				}
				else {
					yield return null;
					gfxTransform.rotation = Quaternion.RotateTowards(gfxTransform.rotation, rightTurn, Time.deltaTime * (1f / turnTime) * 180);
					if (gfxTransform.rotation == rightTurn) {
						isTurning = false;
						rightDirection = true;
					}
				}
			}
		}
	}

	IEnumerator FireTorpedoCoroutine() {
		while (detonationCountDown > 0) {
			yield return new WaitForSeconds(fireRate);

			// Holds fire during a turn so each torpedo leaves with the settled heading.
			while (isTurning) {
				yield return null;
			}

			bool found = false;

			// Reuses the first idle torpedo; the list grows only when all of them are in flight.
			for (int i = 0; i < torpedoList.Count; i++) {
				if (!torpedoList[i].isTorpedoActive) {
					torpedoList[i].StartTorpedo(rightDirection);
					found = true;
					break;
				}
			}

			if (!found) {
				AddTorpedoToList(true);
			}

			if (anim != null) {
				anim.SetTrigger(spawnTorpedoTrigger);
			}
		}
	}

	//WEAPON FINISHED
	public override void WeaponFinished() {
		base.WeaponFinished();
		gfxTransform.rotation = rightTurn;

        if (soundEngineSoundResult != null) {
            soundEngineSoundResult.ActingVariation.Stop(false);
        }
    }

	public void OnTorpedoExplosion(Vector3? pos) {
		// Temporarily swaps in torpedo values for DealDamage, with minimum area damage set to half
		// the torpedo damage (5 gives 2.5). The submarine's own explosion values are restored
		// afterwards.
		areaDamageRadius = torpedoAreaRadius;
		damageValue = torpedoDamage;
		areaDamageMin = torpedoDamage * 0.5f;

		DealDamage(pos);

		areaDamageRadius = initialAreaRadius;
		damageValue = submarineExplosionDamage;
		areaDamageMin = initialAreaMinDmg;
	}

	private void OnCollisionEnter2D(Collision2D collision) {
		myCollider.isTrigger = true;
	}
}
