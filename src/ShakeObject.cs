/*
 * Shakes an object along the chosen axes with a sine wave. The amplitude drops by dumping each
 * frame until it reaches zero, then the object snaps back to its start position.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour {

	[SerializeField]private float shakeSpeed;
	[SerializeField]private float shakeAmplitude;
	[SerializeField]private float dumping;
	[SerializeField]private bool useDeltaTime;

	[SerializeField]private bool shakeX = false;
	[SerializeField]private bool shakeY = false;
	[SerializeField]private bool shakeZ = false;

	private Vector3 shakeAxis;
	private Vector3 startPos;

	private float t = 0f;

	void Start(){
		int x = shakeX ? 1 : 0;
		int y = shakeY ? 1 : 0;
		int z = shakeZ ? 1 : 0;

		shakeAxis = new Vector3(x, y, z);
		startPos = transform.localPosition;
	}


	void Update(){

		// The phase step and the decay both happen per frame, so shake speed and shake length
		// follow the frame rate.
		t += shakeSpeed;
		t = t % 360;

		transform.localPosition = startPos + shakeAxis * Mathf.Sin(t) * shakeAmplitude;

		if(shakeAmplitude >0){
			shakeAmplitude -= dumping;
		} else {
			shakeAmplitude = 0;
			transform.localPosition = startPos;

		}


	}
}
