/*
 * Tilts the boat as it passes an x position taken from objects tagged AreaEnd, and rights it again
 * after it dives into the water beyond. FixedUpdate moves through three stages: approaching,
 * tilting while isTilting is set, and restoring while isRestoreTilting is set. OnBoatDiveIn
 * switches from tilting to restoring. The floating and splash components stay disabled while
 * either flag is set, and FindNextAreaEndPosition picks the next marker at start and after each
 * restore.
 */
using UnityEngine;

public class BoatWaterfallTilting : MonoBehaviour {

	[SerializeField]
	float maxAngle;
	[SerializeField]
	float startDiveInOffset;
	[SerializeField]
	float maxRestoreTiltSpeed = 1.1f;

	[SerializeField]
	float diveInOffset;

	float tiltSpeed;

	float time;
	
	GameObject[] allAreaEndMarker;
	WaterFloatingObject waterFloatingObject;
	WaterSplashObject waterSplashObject;
	BoatController boatController;

	float nextXPos;
	float lastXPos;

	bool canTilt;
	bool isTilting;
	bool isRestoreTilting;

	int tiltcount = 0;

	float waterLinePosWidthAbs;

	Quaternion startRotation;
	Quaternion targetRotation;

	float tiltPercentage;
	float tiltDistance;

	Transform myTransform;
	Rigidbody2D myRigidbody2D;

	void Start () {
		nextXPos = float.MinValue;
		allAreaEndMarker = GameObject.FindGameObjectsWithTag("AreaEnd");
		if(allAreaEndMarker.Length == 0)
		{
			// With no markers the component stops updating, though the rest of Start still runs.
			this.enabled = false;
		}
		waterFloatingObject = GetComponent<WaterFloatingObject> ();
		waterSplashObject = GetComponent<WaterSplashObject> ();

		waterLinePosWidthAbs = Mathf.Abs (waterFloatingObject.waterLinePosX2 - waterFloatingObject.waterLinePosX1);
		boatController = GetComponent<BoatController> ();
		myTransform = transform;
		myRigidbody2D = GetComponent<Rigidbody2D> ();
		FindNextAreaEndPosition ();
	}
	
	public bool IsTilting {
		get { 
			return isTilting;
		}
	}

	public bool IsRestoreTilting {
		get { 
			return isRestoreTilting;
		}
	}

	void FixedUpdate () {


		if (!isTilting && !isRestoreTilting) {

			// The front end of the waterline (x plus waterLinePosX2) reaches the marker first,
			// which switches off rocking before the tilt itself starts.
			if (myTransform.position.x +  waterFloatingObject.waterLinePosX2 > nextXPos)
			{

				waterFloatingObject.rockingEnabled = false;
			}

		}
			


		if (!isTilting && !isRestoreTilting) {
			if(myTransform.position.x > nextXPos){
				isTilting = true;
				waterFloatingObject.enabled = false;
				waterSplashObject.enabled = false;
				startRotation = Quaternion.identity;

			}
		}
		

		if (isTilting) {

			Vector3 rotationAngles = myTransform.rotation.eulerAngles;

 	
				float xPos = myTransform.position.x - nextXPos;
				float angle = 0;
				// The angle grows over the first half of the waterline width, holds at maxAngle up
				// to the full width, and is 0 beyond it. For example, with width 4 and the boat 1
				// unit past the marker, the fraction is 0.5 and the angle is half of maxAngle.
				if (xPos > 0 && xPos <=  waterLinePosWidthAbs ) {
					tiltPercentage = xPos / (waterLinePosWidthAbs  * 0.5f);
					tiltPercentage = Mathf.Clamp01 (tiltPercentage);
					angle = maxAngle * (tiltPercentage); 
				}

			// Moving back behind the marker cancels the tilt, but only once the boat is exactly
			// level.
			if (myTransform.position.x  < nextXPos ) {
				if (rotationAngles.z == 0) {
					isTilting = false;
					waterFloatingObject.rockingEnabled = true;
				waterFloatingObject.UpdateWaterManager ();
					waterFloatingObject.enabled = true;
					waterSplashObject.enabled = true;
			}
}

			
			if(boatController.grounded){
				rotationAngles.z = -angle;
			// On the ground the boat turns at most one degree per step toward the nose-down angle.
			// In the air while rising, it eases 10% per step back to level.
			myTransform.rotation = Quaternion.RotateTowards (myTransform.rotation, Quaternion.Euler (rotationAngles), 1);
			}
				else if (myRigidbody2D.velocity.y > 0) {
				targetRotation = Quaternion.identity;
				myTransform.rotation = Quaternion.Lerp (myTransform.rotation, targetRotation, 0.1f);
			}

			


				float topWater = WaterManager.GetGlobalCurrentWaterY (myTransform.position.x + waterFloatingObject.waterLinePosX2) + waterFloatingObject.offsetY;
				// This is the height of the rotated front waterline point: sine of the z angle
				// times its x offset, plus y and offsetY. A z of, say, 340 degrees gives a
				// negative sine, which lowers the point.
				float rightWaterlinePos = (Mathf.Sin (myTransform.rotation.eulerAngles.z * Mathf.Deg2Rad) * waterFloatingObject.waterLinePosX2) + transform.position.y + waterFloatingObject.offsetY;

				if (topWater > rightWaterlinePos + startDiveInOffset) {
				OnBoatDiveIn (); 

				// Records how far the boat's centre sits above its front waterline at dive-in. The
				// restore stage measures its progress against this distance.
				tiltDistance = myTransform.position.y - rightWaterlinePos;
				}
				

			}
		


		

		if (isRestoreTilting && !isTilting) {

			float topWater = WaterManager.GetGlobalCurrentWaterY (myTransform.position.x + waterFloatingObject.waterLinePosX2);
			float rightWaterlinePos = (Mathf.Sin (myTransform.rotation.eulerAngles.z * Mathf.Deg2Rad) * waterFloatingObject.waterLinePosX2) + transform.position.y;

			if (topWater > rightWaterlinePos + diveInOffset) {
				time += Time.deltaTime;  


				float offset = (topWater - rightWaterlinePos) * 0.5f;

				// Deeper submersion adds more speed each step, and Lerp clamps time × tiltSpeed at
				// 1, so the rotation reaches level.
				tiltSpeed += offset;
				
				float offsetTilt = tiltDistance - (myTransform.position.y - rightWaterlinePos);
				tiltPercentage = offsetTilt / tiltDistance;
				myTransform.rotation = Quaternion.Lerp (startRotation, Quaternion.identity, time * tiltSpeed);
			

		}

			// Once more than 70% of the stored distance has been closed, floating resumes and the
			// next marker is sought.
			if (tiltPercentage > 0.7f) {
				isRestoreTilting = false;
				waterFloatingObject.rockingEnabled = true;
				waterFloatingObject.enabled = true;
				waterFloatingObject.UpdateWaterManager ();
				waterSplashObject.enabled = true;
				FindNextAreaEndPosition ();
			}

		}
	}

	void OnBoatDiveIn(){
		isRestoreTilting = true;
		isTilting = false;
	startRotation = myTransform.rotation;
		// The restore speed scales with how far the tilt had got. For example, 1.1 at 0.5 gives
		// 0.55.
		tiltSpeed = maxRestoreTiltSpeed * tiltPercentage;
		tiltPercentage = 0;
		time = 0;
	}

	
	public void FindNextAreaEndPosition() {


		lastXPos = nextXPos;
		float minDistance = float.MaxValue;
		for (int i = 0; i < allAreaEndMarker.Length; i++) {
			float xPos = allAreaEndMarker[i].transform.position.x - myTransform.position.x;
			// Only markers strictly ahead count. If none is ahead, nextXPos keeps its previous
			// value.
			if( xPos > 0 && minDistance > xPos){
				minDistance = xPos;
				nextXPos = allAreaEndMarker[i].transform.position.x;
			}
		}


	}


}
