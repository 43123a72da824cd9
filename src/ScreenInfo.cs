/*
 * Publishes the main camera's visible world edges, center, size and per-frame movement as static
 * fields that other scripts read. It also tracks the visible width and height of an optional
 * perspective camera. Awake caches the cameras and fills the values so readers in Start already
 * see them, and Update refreshes them each frame. Because everything is static, the last instance
 * to write wins.
 */
using UnityEngine;

public class ScreenInfo : MonoBehaviour 
{
	///////////////////////////
	// VARIABLES AREA
	///////////////////////////

	// Screen Size
	[HideInInspector]
	public static float screenWidth;
	[HideInInspector]
	public static float screenHeight;

	[HideInInspector]
	public static float perspectiveScreenWidth;
	[HideInInspector]
	public static float perspectiveScreenHeight;

	[HideInInspector]
	public static float cameraLeft;
	[HideInInspector]
	public static float cameraTop;
	[HideInInspector]
	public static float cameraBottom;
	[HideInInspector]
	public static float cameraRight;
	[HideInInspector]
	public static Vector3 cameraCenter;

	private static Camera mainCam;
	private static Camera perspectiveCam;
	
	//To be set in the Inspector, indicates we need
	//to calculate the amount of the perspective cmaera
	[SerializeField]
	private bool hasPerspectiveCam;

	//Camerafollow Speed
	public static Vector3 cameraSpeed;
	private static Vector3 previousCamPosition;

	[SerializeField]
	private Vector3 camSpeed;


    private Transform myTransform;

	void Awake()
	{

        myTransform = this.transform;
		InitCameras ();
		UpdateScreenInformation ();

		// Seeding the previous position makes the first measured movement zero unless the camera
		// moved after Awake.
		previousCamPosition = myTransform.position;
	}

	void Start()
	{
		UpdateScreenInformation ();
	}

	public static void UpdateScreenInformation()
	{
		if (mainCam != null )
		{
			Vector3 bottomLeftCorner = mainCam.ViewportToWorldPoint(new Vector3(0,0,0));
			Vector3 topRightCorner = mainCam.ViewportToWorldPoint (new Vector3 (1, 1, 0));
			
			cameraBottom = bottomLeftCorner.y;
			cameraTop = topRightCorner.y;
			cameraLeft = bottomLeftCorner.x;
			cameraRight = topRightCorner.x;
			
			cameraCenter = mainCam.ViewportToWorldPoint(new Vector3(0.5f,0.5f,0.5f));
			
			// Example: left -8 and right 8 give a width of 16 world units.
			screenWidth = (cameraRight - cameraLeft);
			screenHeight = (cameraTop - cameraBottom);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (perspectiveCam != null)
		{
			// The viewport depth is minus the camera's z, which reaches the world plane z = 0 when
			// the camera sits at negative z looking along +z. Width is then right minus left at
			// that depth.
			perspectiveScreenWidth = perspectiveCam.ViewportToWorldPoint(new Vector3(1, 0,- perspectiveCam.transform.position.z)).x - perspectiveCam.ViewportToWorldPoint(new Vector3(0, 0,- perspectiveCam.transform.position.z)).x ;
			perspectiveScreenHeight = perspectiveCam.ViewportToWorldPoint (new Vector3(0, 1, -perspectiveCam.transform.position.z)).y - perspectiveCam.ViewportToWorldPoint (new Vector3(0, 0, -perspectiveCam.transform.position.z)).y;
		}

		UpdateScreenInformation ();
		UpdateCameraSpeed ();
	}

	private void InitCameras()
	{
		//Setting the main cam
		mainCam = Camera.main;

		//Find Perspective cam
		if (hasPerspectiveCam) {
			try {
				// If no object named Camera exists, Find returns null and the exception is logged.
				// perspectiveCam then stays null, so Update skips it.
				perspectiveCam = GameObject.Find("Camera").GetComponent<Camera>();

			} catch (System.NullReferenceException e) {
				Debug.Log("Exepction " + e);
			}
		}
	}


	private void UpdateCameraSpeed()
	{
        // This is displacement since the previous Update, so it is in units per frame, not per
        // second. camSpeed mirrors it for the Inspector.
        cameraSpeed = myTransform.position - previousCamPosition;
        previousCamPosition = myTransform.position;

        camSpeed = cameraSpeed;
	}


	public static Camera GetMainCamera()
	{
		return mainCam;
	}

	public static Camera GetPerspectiveCamera()
	{
		return perspectiveCam;
	}

	public static Vector3 GetPerspectiveCameraRelativePosition(float xPosition, float yPosition)
	{
		// Needs a perspective camera; x and y are viewport coordinates from 0 to 1.
		return perspectiveCam.ViewportToWorldPoint(new Vector3(xPosition, yPosition,-perspectiveCam.transform.transform.position.z));
	}
}
