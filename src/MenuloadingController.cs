/*
 * Runs the loading screen before the menu scene. It scales the background to cover the screen, may
 * show an interstitial ad, then reloads the character and boat collections, clears fish, unloads
 * unused assets and loads the menu scene. OnInterstitialDone is the single entry to loading; a
 * flag makes it run once whether it is called directly or by the ad event.
 */
using System.Collections;
using System.Collections.Generic;
using miberen;
using galrerel;
using UnityEngine;

public class MenuloadingController : MonoBehaviour
{
	private AsyncOperation asyncOperation;

	private bool interstitialDoneHandled;

	private bool interstitialReady;

	private float interstitialTimer;

	private void Awake()
	{
		GameObject childByName = CalriVel.GetChildByName(base.gameObject, "LoadingGFX");
		GameObject childByName2 = CalriVel.GetChildByName(base.gameObject, "BG");
		// The larger of the two ratios is taken, so the background covers both screen dimensions
		// and may crop one of them.
		float num = Mathf.Max(ScreenInfo.screenWidth / childByName2.GetComponent<SpriteRenderer>().bounds.size.x, ScreenInfo.screenHeight / childByName2.GetComponent<SpriteRenderer>().bounds.size.y);
		num /= Camera.main.orthographicSize;
		childByName2.transform.localScale = Vector3.one * num;
	}

	private void Start()
	{
		interstitialReady = AbstractManager<InterstitialManager, InterstitialConnector, InterstitialManager.Delegate>.Instance.IsInterstitialReady("mnIntersitialMeta0");
		interstitialDoneHandled = false;
		interstitialTimer = 0f;
		if (Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData.adsEnabled && interstitialReady && Singleton<GlobalInterstitialManager>.SharedInstance().CheckInterstitialTimer())
		{
			Singleton<GlobalInterstitialManager>.SharedInstance().ResetInterstitialTimer();
			// The handler is subscribed before the ad is shown, so its done event cannot be
			// missed.
			GlobalInterstitialManager.OnInterstitialDone += OnInterstitialDone;
			AbstractManager<InterstitialManager, InterstitialConnector, InterstitialManager.Delegate>.Instance.ShowInterstitial("mnIntersitialMeta0");
		}
		else
		{
			OnInterstitialDone();
		}
	}

	private void OnInterstitialDone()
	{
		// This guard stops a second call, direct or from the event, from starting a second load.
		if (!interstitialDoneHandled)
		{
			interstitialDoneHandled = true;
			GlobalInterstitialManager.OnInterstitialDone -= OnInterstitialDone;
			StartLoading();
		}
	}

	private void StartLoading()
	{
		StartCoroutine(Load());
	}

	private IEnumerator Load()
	{
		yield return new WaitForSeconds(0.1f);
		CharacterCollection.LoadAll();
		BoatCollection.LoadAll();
		FishCollection.Clear();
		yield return new WaitForSeconds(0.1f);
		asyncOperation = Resources.UnloadUnusedAssets();
		// Waiting for the unload to finish keeps it from overlapping the scene change.
		yield return asyncOperation;
		yield return new WaitForSeconds(0.1f);
		AppInitialization.OnSceneChange();
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel(UserProfile.GetMenuSceneName());
	}

	private void OnDestroy()
	{
		// The handler is unsubscribed here too in case the object is destroyed before the ad
		// finishes.
		GlobalInterstitialManager.OnInterstitialDone -= OnInterstitialDone;
	}
}
