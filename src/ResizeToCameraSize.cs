/*
 * Sizes an NGUI sprite to cover the screen with a 10% margin, and resizes it whenever
 * GlobalAdManager raises OnBannerChanged, unsubscribing in OnDestroy.
 */
using UnityEngine;

public class ResizeToCameraSize : MonoBehaviour {

	private UISprite sprite;

	float multiPlayer = 1.1f;

	/// <summary>
	/// Overwritten from Screen in Awake before any use.
	/// </summary>
	float width = 1280.0f; // your "source" image width
	float height = 720.0f;// your "source" image height

	[SerializeField]	private bool isNgui = true;


	void Awake(){

		if(isNgui){
			sprite = GetComponent<UISprite>();
			sprite.type = UIBasicSprite.Type.Sliced;
			sprite.MarkAsChanged();
		}

		UIRoot uiRoot = gameObject.GetComponentInParent<UIRoot>();
		
		height = Screen.height;
		width =  Screen.width;
		
		// A screen shorter than the UIRoot manualHeight is scaled up to it at the same aspect;
		// e.g. 960x540 with manualHeight 720 becomes 1280x720.
		if(Screen.height < uiRoot.manualHeight)
		{
			float finalRatio = width / height;
			height = uiRoot.manualHeight;
			width = height * finalRatio;
		}

		UpdateSize();

		GlobalAdManager ads = Singleton<GlobalAdManager>.SharedInstance();
		if (ads)
		{
			ads.OnBannerChanged += HandleOnBannerChanged;
		}
	}

	void OnDestroy()
	{
		GlobalAdManager ads = Singleton<GlobalAdManager>.SharedInstance();
		if (ads)
		{
			ads.OnBannerChanged -= HandleOnBannerChanged;
		}
	}

	void HandleOnBannerChanged ()
	{
		UpdateSize();
	}

	void UpdateSize()
	{
		float visibleBannerHeightFraction = Singleton<GlobalAdManager>.SharedInstance().GetViePortSize().height;
		if(isNgui){
			// E.g. width 1280 with a GetViePortSize height of 0.9 gives ceil(1564.4) = 1565, while
			// height 720 gives 792.
			sprite.width = Mathf.CeilToInt(width * 	multiPlayer	/ visibleBannerHeightFraction); // NGUI sprite width and height are in local units, so we set them according to the image ratio
			sprite.height =  Mathf.CeilToInt(height * 	multiPlayer	);
		}
	}
}
