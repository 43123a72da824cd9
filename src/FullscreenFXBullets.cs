/*
 * Fullscreen bullet-hole effect built on FullscreenFXHandler. Start gives each hole a random
 * offset, rotation and scale, hides it, plays one impact sound and starts a coroutine that reveals
 * the holes one by one. For RIGHT they appear in array order, otherwise in reverse, spread evenly
 * over bulletImpactTime. Update uses the base class's real-time deltaTime and switches every
 * ColorFade to fade out once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class FullscreenFXBullets : FullscreenFXHandler {

	[SerializeField]
	private GameObject[] bulletholes;

	[SerializeField]
	public MGHandler.GunDirection direction;

	private bool startFadeOut = false;
	private ColorFade[] colorFader;
	private bool[] showBullethole;


	[Header("Sounds")]
	[SerializeField]
	private string soundGroup;
	[SerializeField]
	private string soundImpact;


	[SerializeField]
	private float bulletImpactTime = 1f;

	private float timer = 0f;
	private int activeImpacts;


	protected override void Start(){
		base.Start ();

		if (bulletholes != null) {
			showBullethole = new bool[bulletholes.Length];
			colorFader = new ColorFade[bulletholes.Length];
		}
		for (int i = 0; i < showBullethole.Length; i++) {
			showBullethole [i] = false;
			colorFader [i] = bulletholes[i].GetComponent<ColorFade>();

			// Offset ranges are x from -0.7 to 0.7 and y from -2.3 to 1.15.
			bulletholes [i].transform.localPosition += new Vector3 (0.7f * Random.Range (-1f, 1f), 2.3f * Random.Range (-1f, 0.5f), 0);
			bulletholes [i].transform.rotation = Quaternion.Euler (Vector3.back * Random.Range (-90, 90));
			bulletholes [i].transform.localScale = Vector3.one * Random.Range (0.5f, 1.0f);
			bulletholes [i].SetActive (false);
		}

		if (soundGroup != string.Empty && soundImpact != string.Empty) {
			MasterAudio.PlaySound3DAtVector3 (soundGroup, Camera.main.transform.position, 1f, 1f, 0f, soundImpact);
		}
			
		StartCoroutine ("ShowBulletHoles");
	}

	protected override void Update(){

		base.Update ();

		timer += deltaTime;

		// Both sides move: timer grows by deltaTime while the base Update shrinks duration by the
		// same amount. With a starting duration of 4, this fires once about 1.5 seconds have
		// passed.
		if (timer > duration - 1f && !startFadeOut) {
			startFadeOut = true;
			for (int i = 0; i < colorFader.Length; i++) {
				var cf = colorFader [i];
				cf.fadeTime = 1f;
				cf.lerpDirection = -1;
			}
		}
	}

	IEnumerator ShowBulletHoles(){

		if (direction == MGHandler.GunDirection.RIGHT) {

			activeImpacts = 0;

			while (activeImpacts < bulletholes.Length) {
				bulletholes [activeImpacts].SetActive (true);
				showBullethole [activeImpacts] = true;
				activeImpacts++;
				// The wait is bulletImpactTime split evenly, so 1 second over 5 holes gives 0.2
				// seconds between reveals.
				yield return new WaitForSeconds (bulletImpactTime / bulletholes.Length);
			}

		} else {

			activeImpacts = bulletholes.Length - 1;

			while (activeImpacts >= 0) {
				bulletholes [activeImpacts].SetActive (true);
				showBullethole [activeImpacts] = true;
				activeImpacts--;
				yield return new WaitForSeconds (bulletImpactTime / bulletholes.Length);
			}
		}

	}
}
