/*
 * Poison cloud built on DotWeapon. Starting it keeps the object from being destroyed at the
 * explosion, sets its weapon ID, starts the damage over time and plays every listed particle
 * system. Explode runs the base explosion, then StartFadeOutParticles stops emission, waits one
 * particle lifetime and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class ReaperPoisonCloud : DotWeapon {

	[SerializeField]
	private ParticleSystem[] activeParticalSystems;
	[SerializeField]
	private float particleFadeOutTime = 1f;

	protected override void Awake() {
		base.Awake();
	}

	//START WEAPON
	public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown) {
		destroySelfAtExplosion = false;
		weaponID = WeaponID._SUPER_POWER_DARK_RAIN;
		base.StartWeapon(PlayerInputController.ThrowType.HEAVY, startCountDown);
		StartDot();
	}

	public override void StartDot() {
		base.StartDot();
		for (int i = 0; i < activeParticalSystems.Length; i++) {
			activeParticalSystems[i].Play();
		}
	}

	public override void Explode() {

		base.Explode();
		StartCoroutine(StartFadeOutParticles());
	}
	private IEnumerator StartFadeOutParticles() {
		bool fadeOutDone = false;
		// The wait uses the first system's start lifetime for all of them, so the array needs at
		// least one entry.
		float fadeOutDuration = activeParticalSystems[0].startLifetime;

		for (int i = 0; i < activeParticalSystems.Length; i++) {
			// Zero emission stops new particles while existing ones live out their lifetime.
			activeParticalSystems[i].emissionRate = 0f;
		}

		yield return new WaitForSeconds(fadeOutDuration);

		Destroy(gameObject);
	}
}
