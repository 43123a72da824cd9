/*
 * Loops a transform through up to four tweens, each turned on by a positive time: vertical and
 * horizontal back-and-forth movement, continuous spin, and back-and-forth scaling. Start records
 * the endpoints. LateUpdate advances each timer and lerps the value, and when a leg reaches t ≥ 1
 * the matching Start* helper reverses direction, restarts from the current value and carries any
 * overshoot. A coroutine started in OnEnable checks roughly every 0.5–1 s whether the object lies
 * within the camera's horizontal span, and animation pauses while it does not.
 */
using System;
using System.Collections;
using UnityEngine;

public class AnimateTransform : MonoBehaviour
{
	public enum RotationDirection
	{
		LEFT,
		RIGHT
	}

	public bool useVisiblityCheck = true;

	public bool useOwnDeltaTime;

	public bool rotateOnlyChild;

	/// <summary>
	/// Seconds per full 360° turn; 0 turns rotation off.
	/// </summary>
	public float rotationTime;

	[SerializeField]
	private RotationDirection rotationDirection;

	/// <summary>
	/// Offset added to the starting local position; the matching time is the duration of one leg,
	/// and 0 turns that axis off.
	/// </summary>
	public float upAndDownMovementDistance;

	public float upAndDownMovementTime;

	public float leftAndRightMovementDistance;

	public float leftAndRightMovementTime;

	/// <summary>
	/// Scale reached at the far end of each scaling cycle, starting from the scale captured in
	/// Start; scaleTime is the duration of one leg.
	/// </summary>
	public Vector3 newScale = Vector3.one;

	public float scaleTime;

	public bool scaleOnlyChild;

	private Transform childObject;

	private Vector3 rotationVector;

	private bool moveUp = true;

	private Vector3 startMovementY;

	private Vector3 initialMovementY;

	private float moveTimerY;

	private Vector3 endMovementY;

	private Vector3 targetMovementY;

	private bool moveLeft = true;

	private Vector3 startMovementX;

	private Vector3 initialMovementX;

	private float moveTimerX;

	private Vector3 endMovementX;

	private Vector3 targetMovementX;

	private bool scaleUp = true;

	private float scaleTimer;

	private Vector3 initialScale;

	private Vector3 startScale;

	private Vector3 endScale;

	private Rect camRect;

	private Rect objectRect;

	private Vector3 objectPos;

	private bool isVisible;

	private float visibilityTimer;

	private float lastTime;

	private Transform myTransform;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void Start()
	{
		// Endpoints are measured from the local position at Start, and both force z to 0.
		endMovementY = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y + upAndDownMovementDistance, 0f);
		endMovementX = new Vector3(myTransform.localPosition.x + leftAndRightMovementDistance, myTransform.localPosition.y, 0f);
		startMovementY = myTransform.localPosition;
		initialMovementY = startMovementY;
		startMovementX = myTransform.localPosition;
		initialMovementX = startMovementX;
		targetMovementX = endMovementX;
		targetMovementY = endMovementY;
		// The first child is used when either child option is set. Without children the object
		// falls back to its own transform, so childObject is never null where it is read.
		if (rotateOnlyChild || scaleOnlyChild)
		{
			if (myTransform.childCount > 0)
			{
				childObject = myTransform.GetChild(0);
			}
			else
			{
				childObject = myTransform;
				Debug.Log("NO CHILDREN AVAILABLE!");
			}
		}
		// LEFT spins about +z and RIGHT about -z.
		if (rotationDirection == RotationDirection.LEFT)
		{
			rotationVector = new Vector3(0f, 0f, 1f);
		}
		else
		{
			rotationVector = new Vector3(0f, 0f, -1f);
		}
		initialScale = myTransform.localScale;
		if (scaleOnlyChild)
		{
			initialScale = childObject.localScale;
		}
		startScale = initialScale;
		endScale = newScale;
		// With the check off, animation runs from the first frame; otherwise it waits for the
		// first visibility check to pass.
		if (!useVisiblityCheck)
		{
			isVisible = true;
		}
		lastTime = Time.realtimeSinceStartup;
	}

	private void OnEnable()
	{
		// Started by name so OnDisable can stop it by name; it restarts on every enable.
		StartCoroutine("CoroutineCheckVisibility");
	}

	private void OnDisable()
	{
		StopCoroutine("CoroutineCheckVisibility");
	}

	private void LateUpdate()
	{
		if (isVisible)
		{
			// With useOwnDeltaTime the real-time difference is used, so animation continues when
			// timeScale is 0.
			float num = Time.deltaTime;
			if (useOwnDeltaTime)
			{
				num = Time.realtimeSinceStartup - lastTime;
			}
			if (upAndDownMovementTime > 0f)
			{
				moveTimerY += num;
				float t = moveTimerY / upAndDownMovementTime;
				// Vector3.Lerp clamps t, so the last frame of a leg lands exactly on its endpoint.
				myTransform.localPosition = Vector3.Lerp(startMovementY, endMovementY, t);
				if (t >= 1f)
				{
					StartUpAndDown();
				}
			}
			if (leftAndRightMovementTime > 0f)
			{
				moveTimerX += num;
				float t2 = moveTimerX / leftAndRightMovementTime;
				myTransform.localPosition = Vector3.Lerp(startMovementX, endMovementX, t2);
				if (t2 >= 1f)
				{
					StartLeftAndRight();
				}
			}
			if (rotationTime > 0f)
			{
				if (!rotateOnlyChild)
				{
					// Degrees per frame are the frame time × 360 / rotationTime, so rotationTime 4
					// with a 0.02 s frame turns the object 1.8°.
					myTransform.Rotate(rotationVector * num * 360f / rotationTime);
				}
				else
				{
					childObject.Rotate(rotationVector * num * 360f / rotationTime);
				}
			}
			if (scaleTime > 0f)
			{
				scaleTimer += num;
				float t3 = scaleTimer / scaleTime;
				if (!scaleOnlyChild)
				{
					myTransform.localScale = Vector3.Lerp(startScale, endScale, t3);
				}
				else
				{
					childObject.localScale = Vector3.Lerp(startScale, endScale, t3);
				}
				if (t3 >= 1f)
				{
					StartScaleInAndOut();
				}
			}
			// lastTime is updated only while visible, so the first visible frame after a pause
			// receives the whole hidden interval as its frame time.
			if (useOwnDeltaTime)
			{
				lastTime = Time.realtimeSinceStartup;
			}
		}
		// Always advances on scaled time, so CheckVisibility does real work at most about once per
		// second.
		visibilityTimer += Time.deltaTime;
	}

	private void StartUpAndDown()
	{
		// moveUp starts true, so the first flip heads back toward the initial position.
		moveUp = !moveUp;
		startMovementY = myTransform.localPosition;
		if (moveUp)
		{
			endMovementY = targetMovementY;
		}
		else
		{
			endMovementY = initialMovementY;
		}
		// Subtracting the period keeps the overshoot: a timer of 2.1 s with a 2 s leg leaves 0.1 s
		// for the next leg.
		moveTimerY -= upAndDownMovementTime;
	}

	private void StartLeftAndRight()
	{
		moveLeft = !moveLeft;
		startMovementX = myTransform.localPosition;
		if (moveLeft)
		{
			endMovementX = targetMovementX;
		}
		else
		{
			endMovementX = initialMovementX;
		}
		moveTimerX -= leftAndRightMovementTime;
	}

	private void StartScaleInAndOut()
	{
		scaleUp = !scaleUp;
		if (!scaleOnlyChild)
		{
			startScale = myTransform.localScale;
		}
		else
		{
			startScale = childObject.localScale;
		}
		if (scaleUp)
		{
			endScale = newScale;
		}
		else
		{
			endScale = initialScale;
		}
		scaleTimer -= scaleTime;
	}

	private IEnumerator CoroutineCheckVisibility()
	{
		while (true)
		{
			CheckVisibility();
			// The random delay between 0.5 and 1 s keeps many instances from checking on the same
			// frame.
			float updateDelay = UnityEngine.Random.Range(0.5f, 1f);
			yield return new WaitForSeconds(updateDelay);
		}
	}

	private void CheckVisibility()
	{
		if (visibilityTimer < 1f)
		{
			return;
		}
		visibilityTimer = 0f;
		// The band runs from 10 units left of the view's left edge to its right edge, with a huge
		// vertical extent so that only x matters.
		camRect.Set(Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f)).x - 10f, -1000f, Camera.main.ViewportToWorldPoint(new Vector2(1f, 0f)).x - Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f)).x + 10f, 2000f);
		objectPos = myTransform.position;
		// The object is treated as a 10×10 box centred on its x position.
		objectRect.Set(objectPos.x - 5f, objectPos.y + 5f, 10f, 10f);
		if (camRect.Overlaps(objectRect))
		{
			isVisible = true;
		}
		else
		{
			isVisible = false;
		}
	}
}
