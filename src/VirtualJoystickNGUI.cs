/*
 * Turns a dragged NGUI knob into a normalised stick position. A press records the touch's world
 * point and ID. Drags move the knob to the current point of that touch, clamped to radius, and a
 * release recentres it. Update feeds the horizontal component to the player input controller on
 * touchscreen input, and GetAxisY exposes the vertical component.
 */
using UnityEngine;

public class VirtualJoystickNGUI : MonoBehaviour
{
	public GameObject backgroundSprite;

	private Vector3 position = Vector3.zero;

	/// <summary>
	/// Holds the ID of the touch that last pressed the knob; UpdateTouchMouseInput ignores any
	/// other touch.
	/// </summary>
	private int touchID = -1000;

	private Vector3 userInitTouchPos;

	[SerializeField]
	private Vector3 scale = Vector3.one;

	public float radius = 50f;

	private bool normalize = true;

	[SerializeField]
	private float deadZone;

	[SerializeField]
	private bool canAdjustPosition;

	private PlayerInputController playerInputController;

	private CharController charController;

	private Transform myTransform;

	private void Awake()
	{
		myTransform = base.transform;
		playerInputController = Object.FindObjectOfType<PlayerInputController>();
		charController = LevelController.instance.charController;
	}

	private void OnDrag(Vector2 delta)
	{
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
		UpdateTouchMouseInput();
	}

	private void OnPress(bool pressed)
	{
		if (!pressed)
		{
			// A release recentres the knob and zeroes the output, so horizontal input drops to 0
			// on the next Update.
			myTransform.localPosition = Vector3.zero;
			position = Vector3.zero;
			return;
		}
		Ray ray = UICamera.currentCamera.ScreenPointToRay((Vector3)UICamera.lastTouchPosition);
		float enter = 0f;
		// GetPoint at distance 0 returns the ray origin, which is the touch's world position on
		// the UI camera.
		userInitTouchPos = ray.GetPoint(enter);
		touchID = UICamera.currentTouchID;
		UpdateTouchMouseInput();
	}

	private void Update()
	{
		// Only the horizontal axis drives movement, and only with touch input; values
		// under 0.3 in size count as no input.
		if (Singleton<DFLControllerManager>.SharedInstance().currentInputType == DFLControllerManager.InputType.TOUCHSCREEN)
		{
			float y = position.x;
			if (Mathf.Abs(y) >= 0.3f)
			{
				charController.characterFlipByMouseX = false;
				charController.characterFlipByMovementX = true;
				playerInputController.HandleInputX(y);
			}
			else
			{
				playerInputController.HandleInputX(0f);
			}
		}
	}

	private void UpdateTouchMouseInput()
	{
		if (touchID != UICamera.currentTouchID)
		{
			return;
		}
		Ray ray = UICamera.currentCamera.ScreenPointToRay((Vector3)UICamera.lastTouchPosition);
		float enter = 0f;
		Vector3 point = ray.GetPoint(enter);
		Vector3 vector = point - userInitTouchPos;
		// Adding the offset back to the start point places the knob at the current touch point,
		// and z is then flattened to 0.
		myTransform.position = userInitTouchPos + vector;
		Vector3 position = myTransform.position;
		position.z = 0f;
		myTransform.position = position;
		float sqrMagnitude = myTransform.localPosition.sqrMagnitude;
		if (sqrMagnitude > radius * radius)
		{
			// Keeps the knob within radius of its parent's origin.
			myTransform.localPosition = Vector3.ClampMagnitude(myTransform.localPosition, radius);
		}
		if (canAdjustPosition)
		{
			AdjustPosition();
		}
		this.position = myTransform.localPosition;
		if (normalize)
		{
			// Dividing by radius gives a -1 to 1 range, which is then scaled by
			// Mathf.InverseLerp(radius, deadZone, 1). With radius 50 and deadZone 0 that factor is
			// (1 - 50) / (0 - 50) = 0.98, so a knob at (50, 0) outputs (0.98, 0).
			this.position = this.position / radius * Mathf.InverseLerp(radius, deadZone, 1f);
		}
	}

	private void AdjustPosition()
	{
		Vector3 localPosition = myTransform.localPosition;
		// Rounds the knob to whole local units before the output is read from it.
		localPosition.x = Mathf.Round(localPosition.x);
		localPosition.y = Mathf.Round(localPosition.y);
		myTransform.localPosition = localPosition;
	}

	public float GetAxisY()
	{
		return position.y;
	}
}
