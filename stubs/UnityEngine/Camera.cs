// Stand-in for the Unity engine (headless): Camera, computed as an orthographic camera at its transform over the 1280 x 720 screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float? fixedAspect;

		public float orthographicSize { get; set; } = 5f;
		public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0.0196078438f);
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		// Width / height of the camera's pixel rectangle unless set.
		public float aspect
		{
			get { Rect p = PixelRect(); return fixedAspect ?? (p.height > 0f ? p.width / p.height : 1f); }
			set => fixedAspect = value;
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				return list.ToArray();
			}
		}

		Rect PixelRect()
		{
			float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
			float x0 = Mathf.Clamp01(rect.xMin), x1 = Mathf.Clamp01(rect.xMax), y0 = Mathf.Clamp01(rect.yMin), y1 = Mathf.Clamp01(rect.yMax);
			return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = orthographicSize, hw = hh * aspect;
			return transform.position + transform.rotation * new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = PixelRect();
			return ViewportToWorldPoint(new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect p = PixelRect();
			float hh = orthographicSize, hw = hh * aspect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(p.x + (local.x / hw + 1f) * 0.5f * p.width, p.y + (local.y / hh + 1f) * 0.5f * p.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position) =>
			new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Vector3.forward);
	}
}
