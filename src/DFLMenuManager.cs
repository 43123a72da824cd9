/*
 * Runs the menu scene. Awake resets popups, shows the disclaimer, sends ad and currency requests
 * and, after gameplay, shows a paused transition overlay. Start gathers every MenuScreenBase in
 * the scene, deactivates them all and enters the first screen for the current mode.
 * EnterMenuScreen swaps screens, saves the profile and fades a background darkening layer, and
 * Update turns a back press into a menu back broadcast when no popup is open.
 */
using UnityEngine;
using System.Collections;
using System;

public class DFLMenuManager : MonoBehaviour
{
    /// <summary>
    /// Screens are found by their menuScreenID. _UNKOWN marks that there is no previous screen, and
    /// _MAX is one past the last valid ID.
    /// </summary>
    public enum MenuScreenID
    {
        _UNKOWN = -1,
        START = 0, // start screen contains Login too
        SELECT_SCENARIO = 1,
        SELECT_CHARACTER = 2,
        SELECT_BOAT = 3,
        EQUIP_WEAPONS = 4,
        HOME = 5,
        SELECT_MULTIPLAYER_LEVEL = 6,
        SELECT_MULTIPLAYER_PLAYER = 7,
        
        _MAX = 8
    }

    private const float BG_DARKENINGLAYER_ALPHA = 0.5f;
    private const float BG_DARKENINGLAYER_FADE_DURATION = 0.5f;

    public GameObject disclaimer;

    public GameObject bgDarkeningLayer;
    private UISprite bgDarkeningLayerSprite;

    private MenuScreenBase[] menuScreens;
    public MenuScreenID oldMenuScreenID { get; private set; }
    public MenuScreenBase currentMenuScreen { get; private set; }
    /// <summary>
    /// Lets the transition coroutine started in Awake wait until Start has entered the first
    /// screen.
    /// </summary>
    private bool startDone = false;

    /// <summary>
    /// Static so ShowCachedSpecialOfferPopup works without an instance; OnDestroy destroys its
    /// object along with the scene.
    /// </summary>
    private static SpecialOfferPopup specialOfferPopup;

    // -------------------------------------------
    // 	LOAD / Initialize
    // -------------------------------------------
    void Awake()
    {
        startDone = false;
        Singleton<PopupManager>.SharedInstance().Reset();
        oldMenuScreenID = MenuScreenID._UNKOWN;
        if (!Singleton<UserProfile>.SharedInstance().disclaimerShown) {
            disclaimer.SetActive(true);
        }

        MonetarizationSaveData monetarizationSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
        // The interstitial time reward is reset on every menu load, before a new interstitial is
        // requested.
        monetarizationSaveData.interstitialTimeRewardAvailable = false;
        monetarizationSaveData.interstitialTimeRewardValue = 0;
        miberen.AbstractManager<galrerel.InterstitialManager, miberen.InterstitialConnector, galrerel.InterstitialManager.Delegate>.Instance.RequestInterstitial("mnRewardedInterstitialAdColonyTime0");
        miberen.AbstractManager<galrerel.VirtualCurrencyManager, miberen.VirtualCurrencyConnector, galrerel.VirtualCurrencyManager.Delegate>.Instance.RequestCurrencyUpdate("mnOfferwallMeta0");


        GlobalAnalyticsManager.CheckPlayTimeCategories();

        // The overlay is shown only when at least one level has been started this session.
        if (Singleton<LevelManager>.SharedInstance().levelsStartedThisSession != 0) {
            Singleton<PopupManager>.SharedInstance().ShowSceneTransitionOverlay();
            StartCoroutine(CoroutineHandleTransitionOverlay());
        } 

        specialOfferPopup = SpecialOfferPopup.Create();
        specialOfferPopup.gameObject.SetActive(false);
    }

    public static void ShowCachedSpecialOfferPopup() {
        // The popup is recreated when it is missing or destroyed, since Unity's null check treats
        // a destroyed object as null. It is also recreated when its cached offer availability no
        // longer matches the billing manager's.
        if (specialOfferPopup == null || (specialOfferPopup != null && specialOfferPopup.isSpecialOfferAvailable != Singleton<GlobalBillingManager>.SharedInstance().IsSpecialOfferAvailable())) {
            specialOfferPopup = SpecialOfferPopup.Create();
        }
        specialOfferPopup.gameObject.SetActive(true);
        specialOfferPopup.Init();
        Singleton<PopupManager>.SharedInstance().FadeInPopup(specialOfferPopup, false);
    }

    private IEnumerator CoroutineHandleTransitionOverlay(){
        Time.timeScale = 0; // Pretend the game is paused while transtioning in scene

        while(!startDone){
            yield return null;
        }

        // Time.timeScale is 0 here, so WaitForSeconds would never finish; the 2 s hold counts real
        // time instead.
        float delayTime = Time.realtimeSinceStartup + 2;
        while(Time.realtimeSinceStartup < delayTime){ 
            yield return null;
        }

        Time.timeScale = 1; // Restore pause state

        Singleton<PopupManager>.SharedInstance().RemoveSceneTransitionOverlayIcon();
        // The overlay icon is removed first, then the overlay itself fades out over 0.5 s.
        Singleton<PopupManager>.SharedInstance().RemoveSceneTransitionOverlay(BG_DARKENINGLAYER_FADE_DURATION);

        Singleton<GlobalAdManager>.SharedInstance().ShowBanner(false);
    }

    // -------------------------------------------
    // 	Start
    // -------------------------------------------
    void Start()
    {
        DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip("MenuPlaylistControllerMusic", "DFL_menu_theme_final");

        // Screens are collected only here, so GetMenuScreen can find only screens that exist in
        // the scene by Start.
        menuScreens = FindObjectsOfType<MenuScreenBase>();
        bgDarkeningLayerSprite = bgDarkeningLayer.GetComponent<UISprite>();

        foreach (MenuScreenBase menuScreen in menuScreens)
        {
            menuScreen.SetObjectsParentActive(false);
        }

        // Multiplayer
        if(Singleton<UserProfile>.SharedInstance().currentGameMode == UserProfile.GameMode.MULTIPLAYER){
            // The alpha is set directly rather than tweened, so the first screen appears at its
            // final darkness: 0 on the start screen and 0.5 everywhere else.
            bgDarkeningLayerSprite.alpha = BG_DARKENINGLAYER_ALPHA;
            EnterMenuScreen(MenuScreenID.SELECT_MULTIPLAYER_PLAYER);
        }else if(Singleton<LevelManager>.SharedInstance().levelsStartedThisSession == 0){
            bgDarkeningLayerSprite.alpha = 0f;
            EnterMenuScreen(MenuScreenID.START);
        }else{
            bgDarkeningLayerSprite.alpha = BG_DARKENINGLAYER_ALPHA;
            EnterMenuScreen(MenuScreenID.SELECT_SCENARIO);
        }

        startDone = true;
    }

    void FadeInBgDarkeningLayer()
    {
        // Tweens only when the layer is not already at the target, so moving between two darkened
        // screens does not restart the fade.
        if (bgDarkeningLayerSprite.alpha != BG_DARKENINGLAYER_ALPHA)
        {
            TweenAlpha.Begin(bgDarkeningLayer, BG_DARKENINGLAYER_FADE_DURATION, BG_DARKENINGLAYER_ALPHA);
        }
    }

    void FadeOutBgDarkeningLayer()
    {
        if (bgDarkeningLayerSprite.alpha != 0)
        {
            TweenAlpha.Begin(bgDarkeningLayer, BG_DARKENINGLAYER_FADE_DURATION, 0);
        }
    }

    // -------------------------------------------
    // 	New Screens
    // -------------------------------------------
    public void EnterMenuScreen(MenuScreenID menuScreenID)
    {
        MenuScreenBase menuScreen = GetMenuScreen(menuScreenID);

        // On the first call there is no current screen, so nothing is exited, saved or faded.
        if (currentMenuScreen != null)
        {
            // The old ID is recorded first; the old screen then exits and the profile is saved
            // before the new screen enters.
            oldMenuScreenID = currentMenuScreen.menuScreenID;
            SetActiveWithDelay(currentMenuScreen, false, 0);
            Singleton<UserProfile>.SharedInstance().GetSaveData().Save();

            // Only the START screen is shown without the darkening layer.
            if (menuScreen.menuScreenID == MenuScreenID.START)
            {
                FadeOutBgDarkeningLayer();
            }
            else
            {
                FadeInBgDarkeningLayer();
            }
        }

        SetActiveWithDelay(menuScreen, true, 0);
        currentMenuScreen = menuScreen;
    }

    private void SetActiveWithDelay(MenuScreenBase menuScreen, bool active, float delay) 
    {
        if (delay > 0)
        {
            StartCoroutine(SetActiveWithDelayCoroutine(menuScreen, active, delay));
        } 
        else 
        {
            SetActiveMenu(menuScreen, active);
        }
    }

    private void SetActiveMenu(MenuScreenBase menuScreen, bool active)
    {
        // On entry the objects are activated before OnEnterMenuScreen runs. On exit
        // OnExitMenuScreen runs while the objects are still active, and only then are they
        // deactivated.
        if (active)
        {
            menuScreen.SetObjectsParentActive(active);
            menuScreen.OnEnterMenuScreen();
        }
        else
        {
            menuScreen.OnExitMenuScreen();
            menuScreen.SetObjectsParentActive(active);
        }
    }

    private IEnumerator SetActiveWithDelayCoroutine(MenuScreenBase menuScreen, bool active, float delay)
    {
        yield return new WaitForSeconds(delay);
        SetActiveMenu(menuScreen, active);
    }

    /// <summary>
    /// Returns the first screen with a matching ID, or logs an error and returns null.
    /// </summary>
    public MenuScreenBase GetMenuScreen(MenuScreenID menuScreenID)
    {
        foreach (MenuScreenBase menuScreen in menuScreens)
        {
            if (menuScreen.menuScreenID == menuScreenID)
            {
                return menuScreen;
            }
        }

        Debug.LogError("DFLMenuManager::GetMenuScreen() : Couldnt Find " + menuScreenID);
        return null;
    }

    public void BlockCarouselInputWithDelay(CarouselController carouselController, float delay)
    {
        StartCoroutine(CoroutineBlockCarouselInputWithDelay(carouselController, delay));
    }

    private IEnumerator CoroutineBlockCarouselInputWithDelay(CarouselController carouselController, float delay)
    {
        // Input is switched off at once and back on after delay seconds of scaled time.
        carouselController.handleInput = false;
        yield return new WaitForSeconds(delay);
        carouselController.handleInput = true;
    }

    // -------------------------------------------
    // 	Input management
    // -------------------------------------------
    void Update()
    {
        // Back is ignored while any popup is open or a popup transition runs, so it only moves
        // between menu screens.
        if (CalriVel.BackWasPressed() 
            && Singleton<PopupManager>.SharedInstance().GetPopupsActiveCount() == 0
            && !Singleton<PopupManager>.SharedInstance().isInPopupTransition)
        {			
            MenuBackButton.SendBroadcastMenuBackClicked();
        }
    }

    private void OnDestroy() {
        if (specialOfferPopup != null) {
            Destroy(specialOfferPopup.gameObject);
        }
    }
}
