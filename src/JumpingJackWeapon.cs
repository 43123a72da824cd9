/*
 * Jack-in-the-box variant of the dynamite weapon whose real explosion waits behind an animation.
 * Awake gathers the child sprite renderers and finds the box lid. It also finds a star particle
 * object and hides it. StartWeapon moves the sprites to the Water layer and plays a start sound.
 * Explode only triggers the jump-out animation, frees and scares fish, and starts
 * WaitForExplosion. Four seconds later that coroutine runs the base explosion, swaps the lid
 * sprite and hides the stars.
 */
using UnityEngine;
using System.Collections;

public class JumpingJackWeapon : DynamiteWeapon {

	[SerializeField]
	private Animator anim;

	[SerializeField]
	private FishAttractor fishAttractor;
	[SerializeField]
	private string soundGroup;
	[SerializeField]
	private string soundStart;

	[SerializeField]
	private Sprite
		boxTopSprite;

	private bool explode;

	private SpriteRenderer[] srs;
	SpriteRenderer boxTop;
	private ParticleSystem starParticleSystem;

	protected override void Awake() {
		canChangeLayer = false;
		// Must be filled before UpdateSortingOrder below, which walks this array.
		srs = GetComponentsInChildren<SpriteRenderer>();
		base.Awake();

		UpdateSortingOrder("Character", 3);
		for (int i = 0; i < srs.Length; i++) {
			if (srs[i].name.Equals("top")) {
				boxTop = srs[i];
				break;
			}
		}



		// Looks for the star object by name first, then falls back to its full path under the
		// animation hierarchy.
		GameObject pObj = CalriVel.GetChildByName(gameObject, "Particle stars");
		if (pObj == null) {
			Transform temp = myTransform.Find("JumpingJackAnimation/Box/Particle stars");
			if (temp != null) {
				pObj = temp.gameObject;
			}
			if (pObj == null) {
				Debug.LogError("'JumpingJackAnimation/Box/Particle stars' not found");
			} else {
				pObj = temp.gameObject;

			}
		}

		if (pObj != null) {
			// Kept inactive; with playOnAwake set, the system starts playing whenever the object
			// is activated.
			pObj.SetActive(false);
			starParticleSystem = pObj.GetComponent<ParticleSystem>();
			starParticleSystem.playOnAwake = true;
		}
	}

	//START WEAPON
	public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown) {
		// The throw type passed in is ignored; this weapon is always thrown heavy.
		base.StartWeapon(PlayerInputController.ThrowType.HEAVY, startCountDown);

		UpdateSortingOrder("Water", 17);
		PlaySound(soundGroup, myTransform.position, 1f, 1f, 0f, soundStart);
	}

	//////////////////////////////////////////////////////////// 
	// EXPLOSION
	public override void Explode() {
		if (starParticleSystem != null) {
			starParticleSystem.playOnAwake = true;
		}

		anim.SetTrigger("trigger_jack");
		fishAttractor.ReleaseFishes();
		ScareFish();
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupWeaponSFX", myTransform.position, 1, null, 0, "sfx_special_weapon_jackinthebox_jumps_out");

		StartCoroutine(WaitForExplosion());
	}

	private void UpdateSortingOrder(string layerName, int indexInLayer) {
		for (int i = 0; i < srs.Length; i++) {
			srs[i].sortingLayerName = layerName;
			// Offsets add up across calls: +3 in Awake, +17 at start and -20 after the explosion,
			// so one full cycle leaves each order where it began.
			srs[i].sortingOrder = srs[i].sortingOrder + indexInLayer;
		}
	}

	private IEnumerator WaitForExplosion() {
		yield return new WaitForSeconds(4f);
		base.Explode();
		if (boxTopSprite != null) {
			boxTop.sprite = boxTopSprite;
		}

		if (starParticleSystem != null) {
			starParticleSystem.gameObject.SetActive(false);
			starParticleSystem.playOnAwake = false;
		}

		UpdateSortingOrder("Character", -20);
	}
}
