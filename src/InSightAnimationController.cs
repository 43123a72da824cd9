/*
 * Switches FrameAnimator children on and off depending on whether they lie near the camera's
 * horizontal span, rechecking every 0.7 to 1 seconds. With no animators found and no list refresh
 * requested, Start disables the component. Each pass compares a camera strip with a thin strip per
 * object, shifted by that object's parallax camera offset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class InSightAnimationController : MonoBehaviour {

	private Rect camRect;
	private ParallaxCamera parallaxCameras;
	private Rect objectRect;
	private const float OBJECT_WIDTH = 20.0f;
	private const float OBJECT_HEIGHT = 1.0f;

	private List <GameObject> animationObjects;

	public bool updateAnimationList;

	void Start () {
		camRect = new Rect();
		objectRect = new Rect();
		parallaxCameras = Camera.main.GetComponent<ParallaxCamera>();

		animationObjects = new List<GameObject>();

		UpdateObjectList();

		if (animationObjects.Count == 0 && !updateAnimationList) {
			this.enabled = false;
			return;		
		}
		StartCoroutine (UpdateObjects());
	}

	void UpdateObjectList() {
		// Objects this controller turned off stay listed; the active ones are found anew.
		animationObjects.RemoveAll(go => go == null || go.activeSelf);
		FrameAnimator[] frameAnimatorObjects = GetComponentsInChildren<FrameAnimator>();
		foreach(FrameAnimator go in frameAnimatorObjects){
			animationObjects.Add(go.gameObject);
		}
	}

	IEnumerator UpdateObjects(){

		while (true) {

			// The strip covers the screen width from the left camera edge and y from -1000 to
			// 1000, so for objects in that height only x decides.
			camRect.Set (	ScreenInfo.cameraLeft,
				-1000,
				ScreenInfo.screenWidth,
				2000);

			if (updateAnimationList) {
				UpdateObjectList();
			}

			for (int i = 0; i < animationObjects.Count; i++) {
				GameObject go = animationObjects[i];
				
				if(go == null) {
					continue;
				}

				Camera pCamera = parallaxCameras.GetCamera(go.layer);
				float parallaxOffsetX = 0f;
				if(pCamera != null) {
					parallaxOffsetX = pCamera.transform.position.x - Camera.main.transform.position.x;
				}

				Vector3 objectPos = go.transform.position;
				// The object strip is 20 wide and centred on its parallax-corrected x; e.g. x 50
				// with offset 0 gives 40 to 60.
				objectRect.Set (objectPos.x-10.0f-parallaxOffsetX, objectPos.y+0.5f, OBJECT_WIDTH, OBJECT_HEIGHT);
				if (camRect.Overlaps (objectRect)) {
					go.SetActive (true);
				} else {
					go.SetActive (false);
				}
            }
			float updateDelay = Random.Range(0.7f, 1f);
			yield return new WaitForSeconds(updateDelay);
		}
	}
}
