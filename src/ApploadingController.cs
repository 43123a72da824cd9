/*
 * Runs app startup from the loading scene. Awake hides the logos, scales the background, starts
 * the settings download and asks the expansion-file manager to check for its files. The manager's
 * OnExpansionFileAvailable callback opens the more-games screen, and that screen's
 * OnPlayButtonClicked callback starts the splash sequence. The sequence fades the camera to white,
 * shows each logo in turn, shows the loading graphics and initialises the app. It then hands off
 * to load, which requests a banner, unloads unused assets and switches to the menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class ApploadingController : MonoBehaviour, galrerel.ExpansionFileManager.Delegate, galrerel.MoreGamesManager.Delegate 
{
	AsyncOperation asyncOperation;
	GameObject hgLogo;
    GameObject unityLogo;
	GameObject loadingGFX;
	GameObject bg;
	UILabel labelLoading;
	
	public void Awake() 
	{
        OnlineAppSettingsParser.Instance().TryToDownloadAppSettings();
	    hgLogo = CalriVel.GetChildByName(gameObject, "HGLogo");
	    hgLogo.SetActive(false);
        unityLogo = CalriVel.GetChildByName(gameObject, "UnityLogo");
        unityLogo.SetActive(false);
	    loadingGFX = CalriVel.GetChildByName(gameObject, "LoadingGFX");
	    bg = CalriVel.GetChildByName(gameObject, "BG");
	    labelLoading = CalriVel.GetChildByName(gameObject, "LabelLoading").GetComponent<UILabel>();
	    labelLoading.enabled = false;
		
		// Taking the larger of the two screen-to-sprite ratios makes the background cover the
		// whole screen, cropping along the other axis. For example, ratios of 192 and 216 give
		// 216.
		float uniformScale = Mathf.Max(ScreenInfo.screenWidth / bg.GetComponent<SpriteRenderer>().bounds.size.x, ScreenInfo.screenHeight / bg.GetComponent<SpriteRenderer>().bounds.size.y);
		uniformScale /= Camera.main.orthographicSize; // since the camera is already zoomed in
		bg.transform.localScale = Vector3.one * uniformScale;
		
		loadingGFX.SetActive(false);
	
		// Initialize and download the asset files	
		galrerel.PluginRegistry.Startup();
		
		// The delegate must be registered before Init and CheckForExpansionFiles so that this
		// object receives OnExpansionFileAvailable.
		galrerel.ExpansionFileManager.Instance.AddDelegate(this, null);
		galrerel.ExpansionFileManager.Instance.Init();
		galrerel.ExpansionFileManager.Instance.CheckForExpansionFiles(""+'m'+'n'+'A'+'p'+'k'+'E'+'x'+'p'+'a'+'n'+'s'+'i'+'o'+'n'+'0');
	}

    public void OnExpansionFileAvailable(string moduleIdentifier)
    {
        Debug.Log("ApploadingController: expansion files available");
        ShowMoregames();
    }

    private void ShowMoregames()
    {
        // Registering as delegate is what routes the play button back to OnPlayButtonClicked on
        // this object.
        galrerel.MoreGamesManager.Instance.AddDelegate(this, null);
        galrerel.MoreGamesManager.Instance.Init();
        galrerel.MoreGamesManager.Instance.DisplayMoreGames("MyMoreGames");
    }
	
	public void OnPlayButtonClicked(string moduleIdentifier)
	{
		Debug.Log("ApploadingController: play pressed, splash starts");
		StartCoroutine(CoroutineSplashScreenSequence());
	}
	
	IEnumerator CoroutineSplashScreenSequence()
	{
	    // The sequence starts one frame after the click.
	    yield return null;

	    // fade out color to white
	    Camera mainCam = Camera.main;
	    Color toColor = Color.white;
	    Color startColor = mainCam.backgroundColor;
	    float lerpValue = 0f;
	    
	    while (lerpValue < 1f)
	    {
	        // At a rate of 10 per second the blend reaches 1 in about 0.1 s, roughly 6 frames at
	        // 60 fps. Color.Lerp clamps its factor, so the last step can overshoot 1 without harm.
	        lerpValue += Time.deltaTime * 10f;
	        mainCam.backgroundColor = Color.Lerp(startColor, toColor, lerpValue);
	        yield return null;
	    }

	    // load and animate HG logo
	    Debug.Log("ApploadingController: splash logo 1");
	    hgLogo.SetActive(true);
        SRAnimAlpha alphaAnimation = SRAnimAlpha.StartAnimation(hgLogo, 0.7f, 0f, 1f); // fade in
		// Each logo takes 2.3 s plus 1.2 s of waiting, so 3.5 s per logo and 7 s for both before
		// the loading graphics appear.
		yield return new WaitForSeconds(2.3f);
		alphaAnimation.StartAnimation(0.7f, 1f, 0f); // fade out
		yield return new WaitForSeconds(1.2f);

	    // load and animate Unity logo
        Debug.Log("ApploadingController: splash logo 2");
        unityLogo.SetActive(true);
        alphaAnimation = SRAnimAlpha.StartAnimation(unityLogo, 0.7f, 0f, 1f); // fade in
        yield return new WaitForSeconds(2.3f);
        alphaAnimation.StartAnimation(0.7f, 1f, 0f); // fade out
        yield return new WaitForSeconds(1.2f);

	    // loading GFX show
	    loadingGFX.SetActive(true);
        SRAnimAlpha.StartAnimation(bg, 0.7f, 0f, 1f); // fade in
	    yield return new WaitForSeconds(0.7f);

	    Debug.Log("ApploadingController: AppInitialization.Init");
	    // Init runs before the settings-dependent setup. The settings download began in Awake,
	    // which gives it the whole splash time to proceed.
	    AppInitialization.Init();
        Debug.Log("ApploadingController: social gaming, interstitials, virtual currency and dialogs");
        AppInitialization.InitOnlineAppSettingsDependentStuff();
		// Started by name as a separate coroutine, so this sequence ends here while loading
		// continues.
		StartCoroutine("load");
	}

	
	IEnumerator load()
	{
		// pre-request ad
		GlobalAdManager.SharedInstance().HideBanner(false);
		GlobalAdManager.SharedInstance().RequestAdBanner();
		GlobalAdManager.SharedInstance().HideBanner(false);

        yield return new WaitForSeconds(0.2f); // logical sleep
        yield return new WaitForSeconds(0.2f); // logical sleep
        // Yielding the AsyncOperation waits until unused assets are actually released before the
        // menu scene is loaded.
        asyncOperation = Resources.UnloadUnusedAssets();
        yield return asyncOperation;
        yield return new WaitForSeconds(0.2f); // logical sleep
		
		Debug.Log("ApploadingController: loading the menu scene");
		Application.LoadLevel(UserProfile.GetMenuSceneName());
	}
}
