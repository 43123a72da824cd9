/*
 * Spawns a fullscreen effect once after a delay and plays a burst of impact sounds. Update adds
 * scaled frame time and instantiates fullscreenFX a single time when fullscreenDelay is reached.
 * Start launches a coroutine that plays the same MasterAudio sound four times, 0.25 seconds apart,
 * at the main camera with randomised volume and pitch.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class FullscreenExplosion : MonoBehaviour {

	private float timer = 0f;

	[SerializeField]
	private float fullscreenDelay = 1.0f;

	[SerializeField]
	private GameObject fullscreenFX;
	private bool explode = false;

	[Header("Sounds")]
	[SerializeField]
	private string soundGroup;
	[SerializeField]
	private string soundImpact;
	PlaySoundResult sfx;

	void Start(){
		StartCoroutine ("PlaySounds");
	}

	void Update(){
		timer += Time.deltaTime;
		// explode latches after the first pass, so nothing is spawned later even when fullscreenFX
		// is null.
		if (timer >= fullscreenDelay && !explode) {
			if (fullscreenFX != null) {
				Instantiate (fullscreenFX);
			}
			explode = true;
		}
	}


	//Trigger FX sounds on a seperate Coroutine, not to disturb main rocket sequence
	IEnumerator PlaySounds(){

		// No sound plays when either name is the empty string.
		if (soundGroup != string.Empty && soundImpact != string.Empty) {
			
			MasterAudio.PlaySound3DAtVector3 (soundGroup, Camera.main.transform.position, Random.Range (0.75f, 1f), Random.Range (0.9f, 1.1f), 0f, soundImpact);
			yield return new WaitForSeconds (0.25f);
			MasterAudio.PlaySound3DAtVector3 (soundGroup, Camera.main.transform.position, Random.Range (0.75f, 1f), Random.Range (0.9f, 1.1f), 0f, soundImpact);
			yield return new WaitForSeconds (0.25f);
			MasterAudio.PlaySound3DAtVector3 (soundGroup, Camera.main.transform.position, Random.Range (0.75f, 1f), Random.Range (0.9f, 1.1f), 0f, soundImpact);
			yield return new WaitForSeconds (0.25f);
			MasterAudio.PlaySound3DAtVector3 (soundGroup, Camera.main.transform.position, Random.Range (0.75f, 1f), Random.Range (0.9f, 1.1f), 0f, soundImpact);
		
		}
	}
}
