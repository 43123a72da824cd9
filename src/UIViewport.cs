/*
 * Fits this camera's viewport to the screen area between two world-space markers, as seen by the
 * source camera. It also sets the orthographic size to fullSize times that area's height fraction,
 * recomputing both every LateUpdate.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	private Camera mCam;

	private void Start()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	private void LateUpdate()
	{
		if (!(topLeft != null) || !(bottomRight != null))
		{
			return;
		}
		Vector3 vector = sourceCamera.WorldToScreenPoint(topLeft.position);
		Vector3 vector2 = sourceCamera.WorldToScreenPoint(bottomRight.position);
		// Screen y grows upward, so the rect starts at the bottom-right marker's y. On a 1000x800
		// screen, markers at (100,600) and (500,200) give (0.1, 0.25, 0.4, 0.5).
		Rect rect = new Rect(vector.x / (float)Screen.width, vector2.y / (float)Screen.height, (vector2.x - vector.x) / (float)Screen.width, (vector.y - vector2.y) / (float)Screen.height);
		float num = fullSize * rect.height;
		if (rect != mCam.rect)
		{
			mCam.rect = rect;
		}
		if (mCam.orthographicSize != num)
		{
			mCam.orthographicSize = num;
		}
	}
}
