/*
 * Splits the screen between the game cameras and an ad camera. Start gathers every camera in the
 * scene, keeping the one named "Ad_Camera" as the ad camera and the rest as game cameras. Update
 * watches showAds and, when it changes since the last frame, shrinks the game viewports or
 * restores them to full screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdHandler : MonoBehaviour {
	[SerializeField] Camera[] cams;
	[SerializeField] Camera adCam;
	[SerializeField] SpriteRenderer ad;
	public bool showAds;

	float spriteHeight;
	float viewportWithAds = 1.0f;
	
	bool previousShowAds; 

	WaterManager waterManager;

	List<Camera> camList;
	Camera[] tempCams;

	void Start(){
		camList = new List<Camera>();
		tempCams = FindObjectsOfType<Camera>();

		for (int i = 0; i < tempCams.Length; i++) {
			if (tempCams[i].name != "Ad_Camera"){	
				
				if (tempCams [i] != null) {
					camList.Add (tempCams [i]);	
				}
			}else{
				adCam = tempCams[i];
			}
		}

		ad = adCam.GetComponentInChildren<SpriteRenderer> ();
		adCam.gameObject.SetActive (false);

		cams = camList.ToArray();
		// Recorded before any activation so that Update sees no change on the first frame and does
		// not repeat the setup.
		previousShowAds = showAds;
		if (showAds) {
			ActivateAds();
		}

		waterManager = FindObjectOfType<WaterManager> ();

	}

	void Update(){
		if (showAds != previousShowAds) {
			if (showAds){
			ActivateAds();
			}else{
			DeactivateAds();
			}
		}

		previousShowAds = showAds;
	}
	
	public void ActivateAds(){
		showAds = true;
		spriteHeight = ad.sprite.bounds.size.y;
		// The viewport height is derived from the sprite height, e.g. 0.5 / 1.153 ≈ 0.434, so the
		// game cameras draw full width from the bottom edge.
		viewportWithAds = 	spriteHeight / 1.153f;
		
		for (int i = 0; i < cams.Length; i++) {
			cams[i].rect = new Rect(0,0,1, viewportWithAds);
		}

		adCam.gameObject.SetActive (true);
	}

	public void DeactivateAds(){
		showAds = false;

		for (int i = 0; i < cams.Length; i++) {
			cams[i].rect = new Rect(0,0,1,1);
		}

		adCam.gameObject.SetActive (false);
	}
	
	
	public void ToggleAds(){
		showAds = !showAds;
	}
}
