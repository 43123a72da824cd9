/*
 * Moves a background layer by a scaled copy of the camera's movement each frame to give a parallax
 * effect. LateUpdate takes the camera's displacement since the last frame, multiplies x by
 * parallaxSpeedMod and y by parallaxYMod, and adds the result to this transform.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ParallaxScrolling : MonoBehaviour {

	public float parallaxSpeedMod = -1.0f;
	private LevelController gameController;

    public float parallaxYMod;

	private List<Transform> backgroundPart;
	private Vector3 camSpeed;
	private Vector3 camTempPos;
	private Vector3 camPosition;

	private Vector3 moveSpeed;

	[SerializeField]private bool hasMaxHeight;
	private Transform firstChild;

	private Transform myTransform;

	void Start () {

		camTempPos = Camera.main.transform.position;

		backgroundPart = new List<Transform>();

		for (int i = 0; i < transform.childCount; i++ ){
			
			Transform currentChild = transform.GetChild(i );
			if (currentChild != null){
				backgroundPart.Add (currentChild);
			}
		}

		// Sorted by x so that firstChild is the leftmost part.
		backgroundPart = backgroundPart.OrderBy (t => t.position.x).ToList ();

		firstChild = backgroundPart.FirstOrDefault ();
	}

	void LateUpdate () {

		camPosition = Camera.main.transform.position;
		camSpeed = camPosition - camTempPos;

		if (firstChild != null){
			// Moves only while the leftmost part is left of camera x plus half of
			// ScreenInfo.screenWidth.
			if (firstChild.transform.position.x < Camera.main.transform.position.x + ScreenInfo.screenWidth / 2){

				moveSpeed.x = camSpeed.x * parallaxSpeedMod;
	            moveSpeed.y = camSpeed.y * parallaxYMod;

	            transform.position += moveSpeed;
			}
		}

		camTempPos = Camera.main.transform.position;
	}
}
