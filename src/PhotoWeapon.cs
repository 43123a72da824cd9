/*
 * Photo-flash grenade on the dynamite weapon. StartWeapon throws heavy without starting the
 * countdown. WaitForPhotoFlash waits flashTimer seconds, spawns the flash effect for 1.3 seconds
 * and confuses nearby fish. Only then does it start the countdown, so the regular explosion
 * follows the flash. Explode returns the sprites to the Character layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhotoWeapon : DynamiteWeapon {
	[SerializeField]
	private GameObject flashExplosion;

	[Header("Sounds")]
	[SerializeField]
	private string soundGroup;
	[SerializeField]
	private string soundCamera;

	Renderer[] srs;

	private bool foundSubject;

	[Header("Photo Flash Granade Values")]
	[SerializeField]
	private bool confuceFish = true;

	[SerializeField]
	private float confuceTime = 10f; //Stun fish for x seconds
	[SerializeField]
	private float flashTimer = 6f; //when will the photoflash explode

	protected override void Start() {
		base.Start();
		srs = GetComponentsInChildren<SpriteRenderer>();
	}

	//START WEAPON
	public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown) {
		base.StartWeapon(PlayerInputController.ThrowType.HEAVY, false);

		StartCoroutine(WaitForPhotoFlash());
		UpdateSortingOrder("Fish", 20);
	}

	private IEnumerator WaitForPhotoFlash() {
		yield return new WaitForSeconds(flashTimer);

		GameObject fe = Instantiate(flashExplosion);
		fe.transform.position = myTransform.position;
		Destroy(fe, 1.3f);

		StunnFish();

		StartCountTimer(true);
	}

	public override void Explode() {
		base.Explode();
		UpdateSortingOrder("Character", -20);
	}

	public void StunnFish() {
		int num = 0;
		// Searches twice the damage radius, so an areaDamageRadius of 1.5 gives a 3-unit circle.
		// Hits go into the shared targetCollider buffer, and num never exceeds its length.
		num = Physics2D.OverlapCircleNonAlloc(myTransform.position, (areaDamageRadius * 2f), targetCollider, layerMaskFish);
		for (int i = 0; i < num; i++) {
			if (targetCollider[i].CompareTag("Fish")) {
				float distance = CalriVel.Get2DDistance(myTransform.position, targetCollider[i].transform.position);
				FishController fc = targetCollider[i].GetComponentInParent<FishController>();
				// With confuceFish off no fish are affected, though the search still runs.
				if (fc != null && confuceFish) {
					fc.UpdateDamageType(damageType);
					fc.OnStartConfuced(confuceTime);
					ActivateDamageParticles(fc, confuceTime);
				}
			}
		}
	}

	private void UpdateSortingOrder(string layerName, int indexInLayer) {
		for (int i = 0; i < srs.Length; i++) {
			srs[i].sortingLayerName = layerName;
			// Offsets accumulate: +20 at start, then -20 on explode.
			srs[i].sortingOrder += indexInLayer;
		}
	}
}
