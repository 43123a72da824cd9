using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DarkTonic.MasterAudio;

/*
 * UserProfile is a singleton, evoked through SharedInstance() and can be accessed as follows:
 * 
 * 	UserProfile.SharedInstance()...
 * 
 * Key characteristics:
 * 
 * -	Stores permanent saved data (between scene changes)
 * -	Guarantees singleton beahavior
 * -	Allows you to pass persistent data between scenes
 * */

public class UserProfile : Singleton<UserProfile>
{
    // global setting flags
    public const bool IS_DEMO_VERSION = false;
    public const bool FPS_LOG_ENABLED = false;
    public const bool CHEATING_ENABLED = false;
    public const bool DEBUG_LOG_ENABLED = false;
    public const bool DEBUG_POPUP_ENABLED = false;
    public const bool DEBUG_LOG_ACHIEVEMENTS_ENABLED = false;
    public const bool SHOW_VC_AND_INTERSTITIAL_DEBUG_POPUPS = false;
    public const bool USE_TUTORIAL = true;
    public const bool IS_TEST_LEVEL_VERSION = false;
    public const bool REMOVE_TEMP_BANNER_ACTIVE = false;
	public const int SAVEDATA_VERSION = 2;

	public const bool USE_APK_EXPANSION_FILES = true;
	public const bool SET_RESOLUTION_MAX_720P = true;
	public const bool CALL_GC_ON_SCENE_CHANGE = true;
	public const bool HAPTICS_ENABLED = false;
	public const bool ENABLE_IN_APP_PURCHASE = true;
	public const bool MULTIPLAYER_ENABLED = false;
	public const bool NOTIFICATIONS_AND_LUNCHBOX_ENABLED = true;
    public const bool USE_FULLVERSION_GAMEPLAY = false;

    public enum GameMode
    {
        SINGLEPLAYER,
        MULTIPLAYER
    }
    public GameMode currentGameMode { get; set; }

    public Dictionary<FishController.FishID, int> collectedLevelFish;
    private int collectedLevelFishValue;

    public LanguageSpriteHandler languageSpriteHandler;
    private static SaveDataContainer saveData = null;

    public bool disclaimerShown;

	void Awake()
	{
        currentGameMode = GameMode.SINGLEPLAYER;
        
        // load savegame container from file or create new one
        saveData = SaveDataContainer.Load();
        if (saveData == null)
        {
            saveData = new SaveDataContainer();
        }

        collectedLevelFish = new Dictionary<FishController.FishID, int>();

        // LanguageSpriteHandler
        GameObject go = Resources.Load<GameObject>("Prefabs/Global/LanguageSpriteHandler");
        GameObject instantiatedGo = (GameObject)(Instantiate(go, Vector3.zero, Quaternion.identity));
        instantiatedGo.transform.parent = this.transform;
        languageSpriteHandler = instantiatedGo.GetComponent<LanguageSpriteHandler>();
    }

    public SaveDataContainer GetSaveData()
    {
        return saveData;
    }

    public static void SetSaveData(SaveDataContainer sdc)
    {
        saveData = sdc;
    }
    
    public DialogHandlerPS4 GetDialogHandlerPS4()
    {
        return dialogHandlerPS4;
    }

    // private member variables
    private bool sfxVolumePreviewHandled;
    private int bonusWeightPoints = 0;
    
    public int specialOfferCounter = 0;
    
    private long lastPlayTimeUpdate = DateTime.Now.ToBinary();

    private bool extraTimeRequested = false;

    private DialogHandlerPS4 dialogHandlerPS4;

    public void ResetPersistantLevelData()
    {
        collectedLevelFish.Clear();
        collectedLevelFishValue = 0;
        bonusWeightPoints = 0;        
    }

    public void AddCollectedFish(FishController fc, FishController.FishID fishID, int amount)
    {
        // update stats
        if (collectedLevelFish.ContainsKey(fishID))
        {
            collectedLevelFish[fishID] += amount;
        }
        else
        {
            collectedLevelFish.Add(fishID, amount);
        }

        GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_FROM_HELL, amount);
        
        // fetch fishController only if needed
        if (fc == null)
        {
            fc = FishCollection.GetFishController(fishID);
        }

        if (fishID == FishController.FishID.BOSSFISH)
        {
            BossZone bossZone = LevelController.instance.GetBossZone();
            if (bossZone != null)
            {
                collectedLevelFishValue += bossZone.bossScore * amount;
            }
            else
            {
                collectedLevelFishValue += fc.scoreValue * amount;
            }
        }
        else
        {
            collectedLevelFishValue += fc.scoreValue * amount;
        }
    }
    
    public void AddBonusScore(int scorePoints)
    {
        bonusWeightPoints += scorePoints;
    }

    public int GetBonusScore()
    {
        return bonusWeightPoints;
    }

    public int GetCurrentLevelScore()
    {
        return collectedLevelFishValue + bonusWeightPoints;
    }

    public void SetSFXVolume(float volume, bool playPreviewSFX)
    {
        saveData.playerSaveData.sfxVolume = volume;
        
        MasterAudio.SetBusVolumeByName("SFX", volume * 1.0f);
        MasterAudio.SetBusVolumeByName("Vocals", volume * 1.0f);
        MasterAudio.SetBusVolumeByName("NukeSpace", volume * 1.0f);

        if (playPreviewSFX && !sfxVolumePreviewHandled)
        {
            StartCoroutine(CoroutineHandleSFXVolumePreview());
        }
    }

    public void SetMusicVolume(float volume)
    {
        saveData.playerSaveData.musicVolume = volume;

        MasterAudio.PlaylistMasterVolume = volume;
    }
    
    // Play sound when volume slider is dragged
    IEnumerator CoroutineHandleSFXVolumePreview()
    {
        sfxVolumePreviewHandled = true;
        float delayTime = Time.realtimeSinceStartup + 0.2f;
        while (Time.realtimeSinceStartup < delayTime)
        {
            yield return 0;
        }

        MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position, 1.0f, null, 0, "SFX_Generic_Button");
        sfxVolumePreviewHandled = false;
    }

    // update data depending on focus status: e.g. update passed play time while app was quit by user
    void OnApplicationPause(bool isPaused)
    {
        if (!isPaused)
        {
            lastPlayTimeUpdate = DateTime.Now.ToBinary();
        }
    }
    public void UpdatePlayTime()
    {
        MonetarizationSaveData monetarizationSaveData = UserProfile.SharedInstance().GetSaveData().monetarizationSaveData;

        TimeSpan timeDiff = DateTime.Now - DateTime.FromBinary(lastPlayTimeUpdate);
        monetarizationSaveData.playTimeInSeconds += (long) timeDiff.TotalSeconds;

        lastPlayTimeUpdate = DateTime.Now.ToBinary();
    }

    public bool GetExtraTimeRequested()
    {
        return extraTimeRequested || UserProfile.SharedInstance().GetSaveData().monetarizationSaveData.interstitialTimeRewardAvailable;
    }

    public void SetExtraTimeRequested(bool request)
    {
        extraTimeRequested = request;
    }

	public static string GetMenuSceneName()
	{
#if UNITY_WIIU
        return "MenuScene_NoVideo";
#else
        return "MenuScene";
#endif
    }
}
