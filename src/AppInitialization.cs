/*
 * Runs the game's one-time startup. Init is guarded by a static flag, so the Awake of any instance
 * and direct static calls share a single run. It caps the screen height, sets the frame rate,
 * loads language data and seeds Unity's random generator. It then obtains shared singletons in a
 * fixed order so later ones can use what earlier ones loaded, and stamps a first-run time into
 * player save data. InitOnlineAppSettingsDependentStuff is a separate entry point that Init does
 * not call.
 */
using UnityEngine;
using System;

public class AppInitialization : MonoBehaviour
{
    /// <summary>
    /// Set only as the last step of Init, so if any step throws, the flag stays false and the next
    /// call reruns the whole sequence from the top.
    /// </summary>
    private static bool isInitialized = false;
    /// <summary>
    /// Stays 1 unless SetResolutionMax downscales; then it holds maxHeight divided by the screen
    /// height.
    /// </summary>
    public static float resolutionScale = 1.0f;

	void Awake()
	{
		Init();	
	}

	public static bool GetIsInitialized()
	{
		return isInitialized;
	}
	
	public static void Init()
	{
		if ( isInitialized )
			return;

        // set up hg framework
        galrerel.PluginRegistry.Startup();

        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        SetResolutionMax( 720 );

        // set max fps
        if ( Application.platform == RuntimePlatform.IPhonePlayer )
            Application.targetFrameRate = 60;
        else
            Application.targetFrameRate = -1; // unlimited fps instead of default 30 fps

        // set language, must before loading item from LocalTableManager
        galrerel.Language.Load( "Texts/Localize", null );
		
        // init random number generator
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;

		// The user profile is obtained before the analytics check and the lunch-box code below
		// read its save data.
		Singleton< UserProfile >.SharedInstance();
		CharacterCollection.LoadAll();
		BoatCollection.LoadAll();
		
		Singleton< LevelManager >.SharedInstance();
        Singleton< LevelManager >.SharedInstance().SetRandomPresetsForAllLevels();
        Singleton< LeagueManager >.SharedInstance();

        Singleton< DFLControllerManager >.SharedInstance();

		Singleton< ItemManager >.SharedInstance();
		
        Singleton< LocalizeationStorage >.SharedInstance();
        Singleton< NGUILocalization >.SharedInstance();
        Singleton< NGUILocalization >.SharedInstance().UpdateCurrentFontData();

        Singleton< DifficultyPathManager >.SharedInstance();
        Singleton< LevelPoolManager >.SharedInstance();


        Singleton< GlobalBillingManager >.SharedInstance();
		
        Singleton< GlobalAdManager >.SharedInstance();

        // init analytics
        if (Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.analyticsEnabledByUser)
            GlobalAnalyticsManager.Init();


        // Request Push Notification Permission (iOS)
        galrerel.Framework.RequestNotificationPermission();
		
		// DYNAMITE TRUCK
		PlayerSaveData psDATA = Singleton< UserProfile >.SharedInstance().GetSaveData().playerSaveData;
		
		// A value of -1 marks a missing stamp. In that case the current local time is stored
		// through DateTime.ToBinary, and a notification is scheduled only when more than zero
		// seconds remain, truncated to whole seconds, e.g. 90.7 becomes 90.
		if (psDATA.lunchBoxTime == -1)
		{
			psDATA.lunchBoxTime = System.DateTime.Now.ToBinary();			
			double timeRemains = MenuRefillDynamiteDisplay.GetSecondsRemaining();
            if (timeRemains > 0)
                MenuRefillDynamiteDisplay.SetSystemNotification( (int)timeRemains );
		}

        // to make sure, dont repeat for every level!
        Screen.sleepTimeout = SleepTimeout.NeverSleep;



        Singleton< AnimationHashIDs >.SharedInstance();

        // init quest system last, to ensure the other managers are read
        Singleton<QuestSystem>.SharedInstance();

        Singleton<HapticEffects>.SharedInstance();

        isInitialized = true;
    }

    public static void InitOnlineAppSettingsDependentStuff()
    {
        GlobalSocialGamingManager sgm = Singleton<GlobalSocialGamingManager>.SharedInstance();
        Singleton<GlobalInterstitialManager>.SharedInstance().Init();
        Singleton<GlobalVirtualCurrencyManager>.SharedInstance().Init();

        GlobalDialogManager.Init();
    }

    /// <summary>
    /// Downscales only when the screen is taller than maxHeight, keeping the aspect ratio up to
    /// integer truncation. For example, a 2560x1440 screen with maxHeight 720 gives factor 0.5, a
    /// 1280x720 fullscreen resolution and resolutionScale 0.5. With maxHeight 0, the current size
    /// is reapplied in fullscreen.
    /// </summary>
    private static void SetResolutionMax( int maxHeight )
    {
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;

        if ( screenHeight <= maxHeight )
            return;

        if ( maxHeight == 0 )
        {
            Screen.SetResolution( screenWidth, screenHeight, true );
        }
        else
        {
            float factor = ( float )maxHeight / ( float )screenHeight;
            int newWidth = ( int )( screenWidth * factor );
            int newHeight = ( int )( screenHeight * factor );

            resolutionScale = factor;

            Screen.SetResolution( newWidth, newHeight, true );
        }
    }

    public static void OnSceneChange()
    {
        GC.Collect();
    }
}
