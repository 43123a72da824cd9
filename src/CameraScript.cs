/*
 * Moves the camera every LateUpdate so it follows the boat. X is eased toward the boat with
 * SmoothDamp, then clamped to the camera's start X and, inside a fishing zone, to the zone's right
 * camera limit. Y chases the boat at a fixed offset only after drifting past a tolerance, and can
 * be held inside level borders found by raycasts. Start takes the boat from
 * LevelController.instance and places it at the camera's X and a height of 8. OnBoatSinking,
 * OnBoatRevived and FreezeCam toggle per-axis freezing, and UpdateFishingZone reads the fishing
 * limits from the current fishing zone manager.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

	public bool handleLevelBordersTop = false;
	public bool handleLevelBordersBottom = false;
	public float camLevelBorderOffsetTop = 1.5f;
	public float camLevelBorderOffsetBottom = -2.5f;
	public float camTolleranceY = 0.2f;

	/// <summary>
	/// These borders start far outside the level, so until a raycast updates them the clamps
	/// practically never engage. A bottom hit on a negatively rotated object also resets the bottom
	/// border to -1000.
	/// </summary>
	private float currentLevelBorderTop = 1000;
	private float currentLevelBorderBottom = -1000;

	public bool freezeCamPosX = false;
	public bool freezeCamPosY = false;

	private BoatController boatController;

	public float movementSlowdown = 1f;

	// Fishing Spot
	public float endFishingZoneLeft { get; private set; }
	public float endFishingZoneRight { get; private set; }
	private LevelConfigurations.LevelType currentLevelType;

	// Math
	public float velocity = 0.0f;

	// Boat check

	private bool isFishingSpotTooSmall;

	// Level Scroll Params
	private bool allowCameraFollow = true;
	public float cameraStartY = 7.5f;

	private float fishingSpotIntroPosX = 0;

	private float fishingSpotCenter = 0;
	private Vector3 currentCamPos;
	private Vector3 currentBoatPos;
	private Vector3 camStartPosition;
	//smoothing value
	private const float CAM_SMOOTH_X = 0.3f;
	private const float CAM_SMOOTH_Y = 0.3f;

	private bool isSinking = false;


	private Transform myTransform;

	
	void Awake()
	{
		myTransform = this.transform;
	}

	// Use this for initialization
	void Start () 
	{
		LevelManager levelManager = Singleton<LevelManager>.SharedInstance ();
		currentLevelType = levelManager.GetLevelConfig (levelManager.GetRunningLevel ()).levelType;

		boatController = LevelController.instance.boatController;
		// The height 8 is the same constant used in LateUpdate's vertical offset. If the camera
		// stands at cameraStartY, the Y axis therefore starts at rest.
		boatController.transform.position = new Vector3 (myTransform.position.x, 8, boatController.transform.position.z);

		camStartPosition = this.transform.position;

	}

	void LateUpdate()
	{
		currentCamPos = myTransform.position;
		currentBoatPos = boatController.transform.position;
		//TEST X-VALUE

		float xPos = currentCamPos.x;			
		if (!freezeCamPosX)
		{
			//When boat is sinking, catch up more quickly than while sailing normal
			if (boatController.isSunken || boatController.isSinking)
			{
				// While the boat is sinking or sunk, easing is capped at 4 units per second, and
				// neither the start clamp nor the fishing clamp applies.
				xPos = Mathf.SmoothDamp ( currentCamPos.x, currentBoatPos.x, ref velocity, CAM_SMOOTH_X, 4f );
			}
			else 
			{
				xPos = Mathf.SmoothDamp ( currentCamPos.x, currentBoatPos.x, ref velocity,
					CAM_SMOOTH_X, boatController.GetMaxMovementSpeed() * 3);

				//Start of scrollable area is acutally the (camera) start position of the gameobject in the editor
				if (xPos < camStartPosition.x)
				{
					xPos = camStartPosition.x;
				}

				if (LevelController.instance.GetIsInFishingZone() && xPos > endFishingZoneRight)
				{
					xPos = endFishingZoneRight;
				}
			}

		}

		//TEST Y-VALUE
		float yPos = currentCamPos.y;

		// Example with cameraStartY 7.5: the camera should sit 0.5 below the boat. With the boat
		// at 8 and the camera at 7, the check gives |7 - 8 + 0.5| = 0.5 > 0.2, so the target
		// becomes 7.5. Inside the tolerance, Y is left unchanged.
		if (!freezeCamPosY)
		{

			//If the camera, with the threshhold, goes outside the boat, start chasing it within the accuracy
			if (Mathf.Abs(currentCamPos.y - currentBoatPos.y + (8-cameraStartY)) > camTolleranceY)
			{

				//////////
				//Aim for the boat but always keep the 1.5 height offset for the camera position because this is the center point on the screen
				yPos = currentBoatPos.y - (8-cameraStartY);



				float camScreenHeight = ScreenInfo.cameraTop - ScreenInfo.cameraBottom;
				float camTopBounds = currentCamPos.y + camScreenHeight / 2;
				float camBottomBounds = currentCamPos.y - camScreenHeight / 2;

				bool blockTopBorder = false;

				//handle bottom border

				if(handleLevelBordersBottom)
				{
					UpdateLevelBorderBottom();
					float levelBorderBottom = currentLevelBorderBottom + camLevelBorderOffsetBottom;

					//Level Bottom border
					if (currentBoatPos.y < currentCamPos.y && camBottomBounds < levelBorderBottom)
					{
						// This runs only when the boat is below the camera and the view's lower
						// edge is already under the border. The target puts the lower edge exactly
						// on the border, and the top check is skipped so both clamps never apply
						// in one frame.
						yPos = levelBorderBottom + camScreenHeight / 2;
						blockTopBorder = true;
					}
				}

				if(handleLevelBordersTop && !blockTopBorder)
				{

					UpdateLevelBorderTop();
					float levelBorderTop = currentLevelBorderTop + camLevelBorderOffsetTop;	
					if(currentBoatPos.y > currentCamPos.y && camTopBounds > levelBorderTop)
					{
						yPos = levelBorderTop - camScreenHeight / 2;
					}
				}

				// Each frame moves a fraction deltaTime/0.3 of the gap, about 5.6 percent at 60
				// fps. Lerp clamps the fraction to 1, so frames of 0.3 seconds or longer snap
				// straight to the target.
				yPos = Mathf.Lerp(currentCamPos.y, yPos, Time.deltaTime / CAM_SMOOTH_Y);
			}
		}

		myTransform.position = new Vector3 (xPos, yPos, myTransform.position.z);
	}

	void UpdateLevelBorderTop()
	{
		// The ray starts 500 below the camera and runs 1000 up, scanning 500 either side. The
		// first hit in the returned array on UpperCollision sets the border; with no such hit, the
		// previous value stays.
		Vector2 upperRaytracingPoint = new Vector2 (myTransform.position.x, myTransform.position.y - 500);
		int upperLayer = LayerMask.NameToLayer("UpperCollision");
		
		RaycastHit2D[] upperHit;
		upperHit = Physics2D.RaycastAll (upperRaytracingPoint, Vector2.up, 1000);
		
		if (upperHit != null)
		{
			foreach (RaycastHit2D hit in upperHit)
			{
				GameObject hitObject = hit.collider.gameObject;
				
				if(hitObject.layer == upperLayer)
				{
					currentLevelBorderTop = hit.point.y;
					break;
				}
			}
		}
	}

	void UpdateLevelBorderBottom()
	{
		Vector2 lowerRaytracingPoint = new Vector2 (myTransform.position.x, myTransform.position.y + 500);
		int lowerLayer = LayerMask.NameToLayer("WaterGround");
		
		RaycastHit2D[] lowerHit;
		lowerHit = Physics2D.RaycastAll (lowerRaytracingPoint, -Vector2.up, 1000);
		
		if(lowerHit != null)
		{
			foreach (RaycastHit2D hit in lowerHit)
			{
				GameObject hitObject = hit.collider.gameObject;
				
				if (hitObject.layer == lowerLayer)
				{
					// A hit object whose rotation's z component is negative resets the border to
					// -1000, which turns the bottom clamp off.
					if (hitObject.transform.rotation.z >= 0)
					{
						currentLevelBorderBottom = hit.point.y;
					}

					else
					{
						currentLevelBorderBottom = -1000;
					}
					break;
				}
			}
		}
	}

	//Sets the fishing zone positions for the camera
	public void OnStartZone()
	{
		UpdateFishingZone ();
	}

	public void UpdateFishingZone()
	{

		if (LevelController.instance.currentFishingZoneManager != null)
		{
			endFishingZoneLeft = LevelController.instance.currentFishingZoneManager.fishingZonePosCamStart;
			endFishingZoneRight = LevelController.instance.currentFishingZoneManager.fishingZonePosCamEnd;

			//WE NEED THIS STUFF FOR THE CASE WHEN THE SPOT IS TOO SMALL -> CENTER THE CAM SO THERE IS NO EMPTY SPACE AT THE SIDE
			float zoneWidth = LevelController.instance.currentFishingZoneManager.GetFishingWidth();

			isFishingSpotTooSmall = zoneWidth < ScreenInfo.screenWidth;

			if (isFishingSpotTooSmall)
			{
				// Midpoint of the zone; for example, left 10 and right 30 give 20.
				fishingSpotCenter = ((endFishingZoneRight - endFishingZoneLeft) / 2) + endFishingZoneLeft;
			}
		}

	}

	public void OnBoatSinking()
	{
		// Freezes Y and blocks FreezeCam until OnBoatRevived, while X keeps following with the
		// faster sinking easing.
		freezeCamPosY = true;
		allowCameraFollow = false;
		isSinking = true;
	}

	public void OnBoatRevived(bool setMovementX)
	{

		// Both axes stay frozen on revival while a boss zone is active.
		if (!LevelController.instance.GetBossZoneActive())
		{
			freezeCamPosY = false;
			freezeCamPosX = false;
		}

		allowCameraFollow = true;
		isSinking = false;
	}

	// Debug Marking
	void OnDrawGizmo()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine (this.transform.position, this.transform.position+Vector3.up*3);

		Gizmos.color = Color.green;
		Vector3 zonePos = this.transform.position;
		zonePos.x = endFishingZoneLeft;
		Gizmos.DrawLine(zonePos, zonePos + Vector3.up * 3);
	}

	public void FreezeCam(bool freezeX, bool freezeY)
	{
		// Ignored while sinking, so a trigger cannot unfreeze Y mid-sink.
		if (allowCameraFollow && !isSinking) 
		{
			freezeCamPosX = freezeX;
			freezeCamPosY = freezeY;
		}
	}


}
