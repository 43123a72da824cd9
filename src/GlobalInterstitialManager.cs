/*
 * Configures the interstitial ad modules, keeps a cooldown between interstitials, and turns ad
 * callbacks into save-data rewards and one done event. Init writes each module's debug-log flag,
 * passes the weights from the save data to the meta module as "<module>.weight" keys, and
 * registers this singleton for the meta and rewarded modules before initialising the manager.
 * Callers check CheckInterstitialTimer before showing an ad and call ResetInterstitialTimer
 * afterwards. The timestamp is kept only in memory, so it is -1 again on every launch.
 */
using System;
using galrerel;
using miberen;
using UnityEngine;

public class GlobalInterstitialManager : Singleton<GlobalInterstitialManager>, InterstitialManager.Delegate
{
    public const float WAIT_FOR_INTERSTITIAL_TIME_MAX = 5.0f;
    /// <summary>
    /// -1 means no interstitial yet this session; otherwise it holds a DateTime.ToBinary value.
    /// </summary>
    private long lastInterstitialTime = -1; 

    /// <summary>
    /// Raised when a rewarded ad finishes, an ad fails to load or an ad is dismissed, so a waiting
    /// screen can move on in each case.
    /// </summary>
    public delegate void DelegateInsterstitialDone();
    public static event DelegateInsterstitialDone OnInterstitialDone;

    public void Init()
    {
        string adcolonyDebugLogsString = "false";
        // Optional Backendsettings-Data:
        string backendSettingsRewardAdColonyTime = "mnRewardedInterstitialAdColonyTime0";
        // (none of the additional debug-logs for modules)
        InterstitialManager.Instance.SetBackendData( backendSettingsRewardAdColonyTime, "adcolony.debug.logs", adcolonyDebugLogsString );

        // This module's weight is set below from interstitialWeightAdColony, under this variable's
        // value.
        string backendSettingsAdmobModuleName = "mnIntersitialAdColony0";
        // (none of the additional debug-logs for modules)
        InterstitialManager.Instance.SetBackendData( backendSettingsAdmobModuleName, "adcolony.debug.logs", adcolonyDebugLogsString );
        
        string chartboostDebugLogsString = "false";
        // Optional Backendsettings-Data:
        string backendSettingsChartboostModuleName = "mnIntersitialChartboost0";
        // (none of the additional debug-logs for modules)
        InterstitialManager.Instance.SetBackendData( backendSettingsChartboostModuleName, "chartboost.debug.logs", chartboostDebugLogsString );
        
        string admobDebugLogsString = "false";
        // Optional Backendsettings-Data:
        string backendSettingsAdmobName = "mnIntersitialAdmob0";
        // (none of the additional debug-logs for modules)
        InterstitialManager.Instance.SetBackendData( backendSettingsAdmobName, "admob.debug.logs", admobDebugLogsString );
    

        string backendSettingsMetaModuleName = "mnIntersitialMeta0";
        MonetarizationSaveData monetarizationSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
        
        // Each weight goes to the meta module under the target module's name plus ".weight", as
        // text taken from the save data.
        InterstitialManager.Instance.SetBackendData( backendSettingsMetaModuleName, backendSettingsAdmobName + ".weight", monetarizationSaveData.interstitialWeightAdmob.ToString() );
        InterstitialManager.Instance.SetBackendData( backendSettingsMetaModuleName, backendSettingsChartboostModuleName + ".weight", monetarizationSaveData.interstitialWeightChartboost.ToString() );
        InterstitialManager.Instance.SetBackendData( backendSettingsMetaModuleName, backendSettingsAdmobModuleName + ".weight", monetarizationSaveData.interstitialWeightAdColony.ToString() );
        
        // interstitial-id:
        InterstitialManager.Instance.AddDelegate( Singleton<GlobalInterstitialManager>.SharedInstance(), backendSettingsMetaModuleName );
        // rewarded-interstitial-id:
        InterstitialManager.Instance.AddDelegate( Singleton<GlobalInterstitialManager>.SharedInstance(), backendSettingsRewardAdColonyTime );
        
        // Called last, after all backend data and delegates are in place.
        InterstitialManager.Instance.Init();
    }

    /// <summary>
    /// Example: with interstitialDelay 60 and the last ad 45 seconds ago this returns false; from
    /// 60 seconds on it returns true.
    /// </summary>
    public bool CheckInterstitialTimer()
    {
        if(lastInterstitialTime == -1)
        {
            return true;
        }

        MonetarizationSaveData saveData = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
        return (DateTime.Now - DateTime.FromBinary(lastInterstitialTime)).TotalSeconds >= saveData.interstitialDelay;
    }

    public void ResetInterstitialTimer()
    {
        lastInterstitialTime = DateTime.Now.ToBinary();
    }

    #region Interface: InterstitialManager.Delegate implementation

    public void OnInterstitialReceived( string moduleIdentifier )
    {
    }

    /// <summary>
    /// Stores the offered reward only for the rewarded module and only for values from 1 to 99; it
    /// is not marked available until the ad finishes.
    /// </summary>
    public void OnRewardedInterstitialReceived( string moduleIdentifier, int reward )
    {
        if ( moduleIdentifier == "mnRewardedInterstitialAdColonyTime0" )
        {
            if(reward > 0 && reward < 100)
            {
                UserProfile profile = Singleton<UserProfile>.SharedInstance();
                profile.GetSaveData().monetarizationSaveData.interstitialTimeRewardValue = reward;
            }
        }
    }

    /// <summary>
    /// A finish from any module with a reward from 1 to 99 marks the reward available; the done
    /// event fires whatever the reward.
    /// </summary>
    public void OnRewardedInterstitialFinished( string moduleIdentifier, int reward )
    {
        if(reward > 0 && reward < 100)
        {
            UserProfile profile = Singleton<UserProfile>.SharedInstance();
            MonetarizationSaveData saveData = profile.GetSaveData().monetarizationSaveData;
            saveData.interstitialTimeRewardAvailable = true;
            saveData.interstitialTimeRewardValue = reward;
        }

        if(OnInterstitialDone != null)
        {
            OnInterstitialDone();
        }
    }

    public void OnFailedToReceiveInterstitial( string moduleIdentifier, InterstitialManager.Error errorCode )
    {
        if(OnInterstitialDone != null)
        {
            OnInterstitialDone();
        }
    }

    public void OnPresentInterstitial( string moduleIdentifier )
    {
    }
    
    public void OnInterstitialDismissed( string moduleIdentifier )
    {
        if(OnInterstitialDone != null)
        {
            OnInterstitialDone();
        }
    }

    public void OnLeaveApplication( string moduleIdentifier )
    {
    }

    #endregion
}
