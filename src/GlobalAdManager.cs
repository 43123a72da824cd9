/*
 * Keeps the banner ad and the game's cameras in step. Showing or hiding tells the ad manager under
 * "mnBannerAds0" and then resizes every camera's viewport so the scene does not draw under the
 * banner. Both paths end in ChangeCameraViewPort, either at once or split across a frame by a
 * coroutine. That method only touches cameras and raises OnBannerChanged when the height differs
 * from the last one applied. isActive is the shared state that CalculateViewPort reads, so it must
 * be set before either path runs.
 */
using UnityEngine;
using System.Collections;
using galrerel;
using miberen;

public class GlobalAdManager : Singleton<GlobalAdManager>, AdManager.Delegate
{
    public delegate void OnBannerVisibilityChanged();
    /// <summary>
    /// Raised by ChangeCameraViewPort after the cameras' rect has actually changed.
    /// </summary>
    public event OnBannerVisibilityChanged OnBannerChanged;
    private bool isActive;
    private bool isRequest;
    private bool spinnerActive;
    private bool delegateAdded;

    private MonetarizationSaveData monetarization;
    /// <summary>
    /// Only height ever changes; x, y and width stay 0, 0 and 1, so with Unity's bottom-left
    /// viewport origin the cameras keep the lower part of the screen and leave a strip at the top.
    /// </summary>
    private Rect viewPortSize = new Rect(0, 0, 1, 1);
    /// <summary>
    /// Height last pushed to the cameras; starting at 1 matches the full-screen rect, so nothing is
    /// touched until the banner needs room.
    /// </summary>
    private float viewPortLastHeight = 1;

    private int cullingMaskLiveTile;


    public Rect GetViePortSize()
    {
        return viewPortSize;
    }

    void Awake ()
    {
        // Loaded first because the request, show, hide and viewport paths all read
        // monetarization.adsEnabled.
        monetarization = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
        // Registration precedes Init and sets delegateAdded so RemoveDelegate unregisters at most
        // once.
        AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.AddDelegate(this, "mnBannerAds0");
        delegateAdded = true;
        AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.Init();
        // Mask with only the named layer's bit; only cameras whose culling mask equals it exactly
        // are left out of viewport changes.
        cullingMaskLiveTile = 1 << LayerMask.NameToLayer("WSALiveTile");
    }

    // ATTENTION: calling this code in a coroutine! The banner visible state needs to be set at the end of frame!
    private void CalculateViewPort()
    {

        float w = 1, h = 1; 
        // With ads disabled or the banner inactive, h stays 1, meaning full-screen cameras.
        if (monetarization.adsEnabled && isActive)
        {

            if(Application.isEditor)
            {
                h = 0.85f * AppInitialization.resolutionScale;
            }
            else
            {
                // Fraction of screen height left after the scaled banner; e.g. a 100 px banner,
                // scale 1, on a 1920 px screen gives 1 - 100/1920 ≈ 0.9479, which the next line
                // rounds up to 0.95.
                h = (float)(1 - AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.GetAdDimension(null).y * AppInitialization.resolutionScale / Screen.height);
                h = Mathf.Ceil(h * 100) / 100; // we need to round up
            }
         
            // A banner as tall as the screen or taller would give zero or negative height, so full
            // screen is used instead.
            if(h <= 0)
            {
                h = 1;
            }
        }

        viewPortSize.height = h;
    }

    public void RequestAdBanner()
    {
        if(monetarization != null && monetarization.adsEnabled)
        {
            AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.RequestAd("mnBannerAds0");
        }
    }

    public void ShowBanner(bool withDelay)
    {
        if (monetarization != null && monetarization.adsEnabled)
        {
            // Set first because CalculateViewPort reads it when either branch reaches
            // ChangeCameraViewPort.
            isActive = true;

            if (withDelay)
            {
                StartCoroutine(ShowBannerCoroutine());
            }
            else
            {
                AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.SetAdVisibility(isActive, "mnBannerAds0");
                ChangeCameraViewPort();
            }
        }
    }


    public void HideBanner(bool handleSizeChange = true)
    {
        if (monetarization != null && monetarization.adsEnabled)
        {
            isActive = false;

            if (handleSizeChange)
            {
                // Reverse of showing: cameras return to full height first, since isActive is
                // already false, and the banner is hidden one frame later.
                StartCoroutine(HideBannerCoroutine());
            }
            else
            {
                // Without the size change the cameras keep their reduced rect and
                // viewPortLastHeight is not updated.
                AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.SetAdVisibility(isActive, "mnBannerAds0");
            }
        }
    }

    IEnumerator HideBannerCoroutine()
    {
        ChangeCameraViewPort();
        yield return null;
        AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.SetAdVisibility(isActive, "mnBannerAds0");
    }

    IEnumerator ShowBannerCoroutine()
    {
        // The banner becomes visible now and the cameras shrink one frame later.
        AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.SetAdVisibility(isActive, "mnBannerAds0");
        yield return null;
        ChangeCameraViewPort();
    }

    IEnumerator ShowTempHiddenBanner()
    {
        yield return new WaitForSeconds(10);
        ShowBanner(false);
    }

    private void ChangeCameraViewPort()
    {
        CalculateViewPort();

        // Repeated calls with an unchanged height, e.g. ShowBanner twice, skip the camera loop and
        // the event.
        if(viewPortLastHeight != viewPortSize.height)
        {
            viewPortLastHeight = viewPortSize.height;
            Camera[] allCams = Camera.allCameras;
            for (int i = 0; i < allCams.Length; ++i)
            {
                // A camera that renders that layer together with others has a different mask and
                // is still resized.
                if (allCams[i].cullingMask != cullingMaskLiveTile)
                {
                    allCams[i].rect = viewPortSize;
                }
            }

            // handle changed port size

            if (OnBannerChanged != null)
            {

                // Screen information is refreshed only when there are listeners, and before they
                // run so they read the new size.
                ScreenInfo.UpdateScreenInformation();
                OnBannerChanged();
            }
        }
    }

    public void StopAdRemoveSpinner()
    {
        // Pairs with OnRemoveAdButtonPressed; a stop without a started animation does nothing.
        if(spinnerActive)
        {
            spinnerActive = false;
            AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.StopRemoveAdButtonAnimation(true, "mnBannerAds0");
        }
    }

    public void RemoveDelegate()
    {
        if(delegateAdded)
        {
            delegateAdded = false;
            AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.RemoveDelegate(this, "mnBannerAds0");

        }
    }

    #region AdManager.Delegate implementation

    public void OnAdReceived(string moduleIdentifier)
    {
    }


    public void OnAdFailed(string moduleIdentifier, AdManager.Error errorCode)
    {
    }


    public void OnPresentAd(string moduleIdentifier)
    {
        // app/game paused
        if (Singleton<LevelManager>.SharedInstance().isInLevel)
        {
            // Both a presented ad and leaving the app pause a running level; outside a level
            // nothing happens.
            LevelController.instance.SetPause(true, true);
        }
    }


    public void OnAdDismissed(string moduleIdentifier)
    {
    }


    public void OnLeaveApplication(string moduleIdentifier)
    {
        if (Singleton<LevelManager>.SharedInstance().isInLevel)
        {
            LevelController.instance.SetPause(true, true);
        }
    }


    public void OnRemoveAdButtonPressed(string moduleIdentifier)
    {
        // While the spinner is active, further presses neither request a second purchase nor
        // restart the animation.
        if(!spinnerActive)
        {
            spinnerActive = true;
            Singleton<GlobalBillingManager>.SharedInstance().RequestPurchase(GlobalBillingManager.PurchaseItemId.REMOVE_ADS);
            AbstractManager<AdManager, AdConnector, AdManager.Delegate>.Instance.StartRemoveAdButtonAnimation("mnBannerAds0");
        }
    }

    // make sure to update the viewport if we have to load the main menu 
    void OnLevelWasLoaded(int level)
    {
        if(level == 2)
        {
            // For this level index the banner is hidden directly, without the camera-resize
            // coroutine.
            HideBanner(false);
        }

        // Reset so the next ChangeCameraViewPort with a reduced height is applied again to the
        // newly loaded scene's cameras.
        viewPortLastHeight = 1;
    }

    #endregion
}
