/*
 * Plays a shop item's configured sounds through MasterAudio in a loop timed to the item's
 * animation. PlayItemSounds starts the PlaySounds coroutine. That coroutine starts or stops each
 * entry's sound, waits one animation length, stops the entries marked waitForAnimation, and then
 * starts itself again. StopItemSounds ends that loop and stops every active sound. An entry
 * flagged stopAllOtherSounds launches StopOtherSounds, which silences every other active entry
 * after that entry's delay. Each entry's activeSound holds its running result and is set to null
 * once stopped.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;

public class ShopItemSoundHandler : MonoBehaviour {

	[System.Serializable]
	public class ShopItemSoundData {
		public float soundPlayDelay = 0.0f;
		public string soundToPlay = string.Empty;
		public bool useLoop = false;
		public bool waitForAnimation = true;
		public bool stopAllOtherSounds = false;
		[HideInInspector]
		public PlaySoundResult activeSound = null;
	}
	
	public string soundGroup = "GroupWeaponSFX";

	private bool stopNow = false;
	private bool otherSoundsStopInitialized = false;
	[SerializeField]
	private ShopItemSoundData[] itemSounds;
	private Animator itemAnimator = null;
	
	private void Start() { itemAnimator = GetComponent<Animator>(); }
	
	public void PlayItemSounds() {

		StartCoroutine("PlaySounds");
		otherSoundsStopInitialized = false;
	}
	
	public void StopItemSounds() {

		StopCoroutine("PlaySounds");
		StopSounds(true);

		if (otherSoundsStopInitialized == true) {

			StopCoroutine("StopOtherSounds");
			otherSoundsStopInitialized = false;
		}
	}
	
	/// <summary>
	/// When stopSounds is true, every active entry is stopped; when it is false, only entries
	/// marked waitForAnimation are stopped, so the others keep playing past the end of the cycle.
	/// </summary>
	private void StopSounds(bool stopSounds) {

		for (int i = 0; i < itemSounds.Length; i++) {

			if (itemSounds[i].activeSound != null) {

				if (stopSounds == true || itemSounds[i].waitForAnimation == true) {

					itemSounds[i].activeSound.ActingVariation.GetComponent<AudioSource>().loop = false;
					itemSounds[i].activeSound.ActingVariation.Stop();
					itemSounds[i].activeSound = null;
				}
			}
		}
	}
	
	private IEnumerator PlaySounds() {

        yield return new WaitForSeconds(0.01f);

		// The cycle lasts 3 seconds by default, or the length of the current layer-0 state when an
		// Animator exists; that length is read only after the short wait above.
		float waitingTime = 3.0f;
		if (itemAnimator) { waitingTime = itemAnimator.GetCurrentAnimatorStateInfo(0).length; }

		for (int i = 0; i < itemSounds.Length; i++) {

			// An entry still holding a sound from the previous cycle is stopped instead of
			// replayed, so a sound that StopSounds(false) left running plays only on alternate
			// cycles. An empty soundGroup or soundToPlay also lands in the stop branch.
			if (itemSounds[i].activeSound == null && soundGroup != string.Empty && itemSounds[i].soundToPlay != string.Empty) {

				itemSounds[i].activeSound = MasterAudio.PlaySound3DAtVector3(soundGroup, Camera.main.transform.position, 0.5f, null, itemSounds[i].soundPlayDelay, itemSounds[i].soundToPlay);
			}
			else {

				if (itemSounds[i].activeSound != null) { itemSounds[i].activeSound.ActingVariation.Stop(); }
				itemSounds[i].activeSound = null;
			}

			if (itemSounds[i].useLoop == true) {

				if (itemSounds[i].activeSound != null) {
					itemSounds[i].activeSound.ActingVariation.GetComponent<AudioSource>().loop = true;
				}
			}
			else {

				if (itemSounds[i].activeSound != null) {
					itemSounds[i].activeSound.ActingVariation.GetComponent<AudioSource>().loop = false;
				}
			}

			if (itemSounds[i].stopAllOtherSounds == true) {

				StartCoroutine("StopOtherSounds", itemSounds[i]);
			}
		}

        yield return new WaitForSeconds(waitingTime);
		StopSounds(false);

        // Each cycle restarts the coroutine by name, so StopCoroutine("PlaySounds") in
        // StopItemSounds is what ends the loop.
        StartCoroutine("PlaySounds");
    }

	private IEnumerator StopOtherSounds(ShopItemSoundData  soundObj) {

		// This flag tells StopItemSounds that a pending StopOtherSounds must be cancelled.
		otherSoundsStopInitialized = true;
		if (soundObj == null) { yield return null; }

		yield return new WaitForSeconds(soundObj.soundPlayDelay);

		for (int i = 0; i < itemSounds.Length; i++) {

			if (itemSounds[i].activeSound != null && itemSounds[i] != soundObj) {

				itemSounds[i].activeSound.ActingVariation.GetComponent<AudioSource>().loop = false;
				itemSounds[i].activeSound.ActingVariation.Stop();
				itemSounds[i].activeSound = null;
			}
		}
		
		otherSoundsStopInitialized = false;
	}

}
