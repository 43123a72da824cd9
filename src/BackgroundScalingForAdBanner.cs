/*
 * Scales this object so its child sprite covers the screen. The scale is recomputed on Start and
 * whenever the global ad manager reports a banner change. OnEnable adds HandleOnBannerChanged to
 * that event and OnDisable removes the same handler, and the handler also checks enabled before
 * rescaling.
 */
using UnityEngine;

public class BackgroundScalingForAdBanner : MonoBehaviour
{
	[SerializeField]
	private bool adjustPosition;

	private Vector3 defaultScale;

	private Vector3 defaultPos;

	private Vector3 initialScale;

	private float defaultRatio;

	private float screenRatio;

	private SpriteRenderer sr;

	private void Awake()
	{
		this.defaultScale = base.transform.localScale;
		this.initialScale = base.transform.localScale;
		this.defaultScale = new Vector3(1440f, 800f, 0f);
		this.defaultPos = base.transform.localPosition;
		this.defaultRatio = this.defaultScale.x / this.defaultScale.y;
		this.screenRatio = (float)Screen.width / (float)Screen.height;
	}

	private void Start()
	{
		this.UpdateBackgroundScaling();
	}

	private void OnEnable()
	{
		GlobalAdManager globalAdManager = Singleton<GlobalAdManager>.SharedInstance();
		if (globalAdManager)
		{
			Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged += new GlobalAdManager.OnBannerVisibilityChanged(this.HandleOnBannerChanged);
		}
	}

	private void OnDisable()
	{
		GlobalAdManager globalAdManager = Singleton<GlobalAdManager>.SharedInstance();
		if (globalAdManager)
		{
			Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged -= new GlobalAdManager.OnBannerVisibilityChanged(this.HandleOnBannerChanged);
		}
	}

	private void HandleOnBannerChanged()
	{
		if (base.enabled)
		{
			this.UpdateBackgroundScaling();
		}
	}

	private void UpdateBackgroundScaling()
	{
		this.sr = base.GetComponentInChildren<SpriteRenderer>();
		base.transform.localScale = this.initialScale;
		// Takes the larger of the two axis ratios so both axes are covered. For a screen of 20 by
		// 12 and sprite bounds of 10 by 8, the ratios are 2 and 1.5, and 2 is used, so the height
		// overflows rather than leaving a gap.
		float scale = Mathf.Max(ScreenInfo.screenWidth / this.sr.bounds.size.x, ScreenInfo.screenHeight / this.sr.bounds.size.y);
		scale /= Camera.main.orthographicSize;
		// The sprite bounds include the current scale, so the scale is reset to its initial value
		// before measuring.
		base.transform.localScale = Vector3.one * scale * 101f;
	}
}
