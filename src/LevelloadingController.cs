/*
 * Runs the loading screen for the level that LevelManager.levelToLoad names. Awake scales the
 * background to cover the screen and fills in the preview picture and level name from that level's
 * config. Start either loads at once or, when the extra-time offer conditions hold, shows an offer
 * popup after half a second. Loading then waits for the popup's decline or for the
 * interstitial-done event. Every path goes through LoadLevel, whose loadStarted guard lets Load
 * run at most once. Load hides the banner, notifies LevelManager, unloads unused assets and calls
 * OnSceneChange before loading the scene by file name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelloadingController : MonoBehaviour, IPopupEventListener {

	private AsyncOperation asyncOperation;
	private LevelConfig levelConfig;
	/// <summary>
	/// Set as Load's first step; StartCoroutine runs a coroutine to its first yield at once, so a
	/// second LoadLevel call already sees true.
	/// </summary>
	private bool loadStarted = false;

    private bool hideBanner = true;

    #region IPopupEventListener implementation

    void IPopupEventListener.OnPopupEvent(PopupBase popup, PopupEventState state)
	{
		// Other popup states are ignored here; loading then depends on HandleOnInterstitialDone,
		// which the offer check subscribed.
		if (state == PopupEventState.DECLINE_CLICKED)
		{
			LoadLevel();
		}
	}

	#endregion

	public void Awake() {
        Singleton<PopupManager>.SharedInstance().Reset();

		GameObject loadingGfxGo = CalriVel.GetChildByName(gameObject, "LoadingGFX");
		GameObject bgGo = CalriVel.GetChildByName(gameObject, "BG");

		// Resetting the scale first means the bounds read next are the sprite's unscaled size.
		bgGo.transform.localScale = Vector3.one;
		Vector3 defaultBGSize = bgGo.GetComponent<SpriteRenderer>().bounds.size;

		// Max picks the larger ratio so the background covers both axes and crops the other, e.g.
		// a 1920x1080 screen and a 16x12 sprite give max(120, 90) = 120, then divided by an
		// orthographic size of 5 gives 24.
		float scale = Mathf.Max(ScreenInfo.screenWidth/defaultBGSize.x, ScreenInfo.screenHeight/defaultBGSize.y);
		scale /= Camera.main.orthographicSize;
		
		bgGo.transform.localScale = Vector3.one*scale;	

		LevelManager levelManager = Singleton<LevelManager>.SharedInstance();
		this.levelConfig = levelManager.GetLevelConfig(levelManager.levelToLoad);

		UISprite picture = CalriVel.GetChildByName(loadingGfxGo, "Picture").GetComponent<UISprite>();
		picture.spriteName = this.levelConfig.levelPreviewGFX;

		GameObject levelname = CalriVel.GetChildByName(loadingGfxGo, "LabelLevelname");
		levelname.GetComponent<UILabel>().text = this.levelConfig.levelName;
	}

	public void Start() 
	{
        if (CheckExtraTimeOfferPopup())
        {
            StartCoroutine(ShowExtraTimeOfferPopupWithDelay(0.5F));
        }
        else
        {
            LoadLevel();
        }
    }

    private IEnumerator ShowExtraTimeOfferPopupWithDelay(float delay)
    {
        // The banner is hidden before the popup appears; the hideBanner flag keeps Load's later
        // call from hiding it twice.
        HideBanner();
        yield return new WaitForSeconds(delay);
        Singleton<PopupManager>.SharedInstance().FadeInPopup(ExtraFishingTimeOfferPopup.Create(this), false);
    }

	private IEnumerator Load() {
		loadStarted = true;
		
		yield return new WaitForSeconds(0.1f);

        HideBanner();

		yield return new WaitForSeconds(0.1f);

		Singleton<LevelManager>.SharedInstance().OnLevelLoading();
		yield return new WaitForSeconds(0.1f);
		
		this.asyncOperation = Resources.UnloadUnusedAssets();
		// Yielding the AsyncOperation waits until the asset unload has completed before the scene
		// change proceeds.
		yield return this.asyncOperation;

		AppInitialization.OnSceneChange();
		yield return new WaitForSeconds(0.1f);

		Application.LoadLevel(this.levelConfig.levelFilename);
	}

    private bool CheckExtraTimeOfferPopup()
    {
        if (!Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel())
        {
            MonetarizationSaveData monetarizationData = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;

            // All five must hold: the weight is exactly 1, no time reward is currently available,
            // the reward value is strictly between 0 and 100, and the named interstitial is ready.
            if (monetarizationData.rewardedInterstitialWeightAdColony == 1 &&
                !monetarizationData.interstitialTimeRewardAvailable &&
                monetarizationData.interstitialTimeRewardValue > 0 &&
                monetarizationData.interstitialTimeRewardValue < 100 &&
                galrerel.InterstitialManager.Instance.IsInterstitialReady("mnRewardedInterstitialAdColonyTime0"))
            {
                // Subscribes to the static event before returning true; the handler removes itself
                // once it runs outside the editor.
                GlobalInterstitialManager.OnInterstitialDone += HandleOnInterstitialDone;
                return true;
            }
        }

        return false;
    }

    private void HandleOnInterstitialDone()
    {
        // In the editor this handler does nothing and stays subscribed, so there loading waits for
        // the popup's decline event.
        if (!Application.isEditor)
        {
            GlobalInterstitialManager.OnInterstitialDone -= HandleOnInterstitialDone;
            LoadLevel();
        }
    }

    private void LoadLevel()
    {
        if (!loadStarted)
        {
            StartCoroutine(Load());
        }
    }

    private void HideBanner()
    {
        // Flips the flag before hiding, so the banner is hidden at most once per loading screen.
        if (hideBanner)
        {
            hideBanner = false;
            Singleton<GlobalAdManager>.SharedInstance().HideBanner(true);
        }
    }
}
