using galrerel;
using miberen;
using System;
using UnityEngine;

public class GlobalVirtualCurrencyManager : Singleton<GlobalVirtualCurrencyManager>, VirtualCurrencyManager.Delegate
{
    public delegate void DelegateReceivedReward( string moduleName, int deltaCoins );
    public static event DelegateReceivedReward OnReceivedReward;
    
    public void Init()
    {
        string sponsorpayDebugLogsString = "false";
        
        string backendSettingsSponsorpayModuleName = "mnOfferwallSponsorpay0";
        // (none of the additional debug-logs for modules)
        InterstitialManager.Instance.SetBackendData( backendSettingsSponsorpayModuleName, "sponsorpay.debug.logs", sponsorpayDebugLogsString );
        
        
        
        string supersonicmoneyDebugLogsString = "false";
        
        string backendSettingsSupersonicmoneyModuleName = "mnOfferwallSupersonicMoney0";
        // (none of the additional debug-logs for modules)
        InterstitialManager.Instance.SetBackendData( backendSettingsSupersonicmoneyModuleName, "supersonic.debug.logs", supersonicmoneyDebugLogsString );
        
        
        
        
        
        string backendSettingsMetaModuleName = "mnOfferwallMeta0";
        MonetarizationSaveData monetarizationSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
        
        VirtualCurrencyManager.Instance.SetBackendData( backendSettingsMetaModuleName, backendSettingsSponsorpayModuleName + ".weight", monetarizationSaveData.offerwallWeightSponsorpay.ToString() );
        VirtualCurrencyManager.Instance.SetBackendData( backendSettingsMetaModuleName, backendSettingsSupersonicmoneyModuleName + ".weight", monetarizationSaveData.offerwallWeightSupersonic.ToString() );
        
        
        VirtualCurrencyManager.Instance.AddDelegate( Singleton<GlobalVirtualCurrencyManager>.SharedInstance(), backendSettingsMetaModuleName );
        
        
        VirtualCurrencyManager.Instance.Init();
    }

    #region Interface: VirtualCurrencyManager.Delegate implementation

    public void OnCurrencyUpdate( string moduleIdentifier, int deltaCoins )
    {
        if ( deltaCoins > 0 )
        {
            var profileSave = Singleton<UserProfile>.SharedInstance().GetSaveData();
            profileSave.playerSaveData.money.AddMoney( deltaCoins );
#if !UNITY_EDITOR
            MenuMoneyDisplay moneyDisplay = FindObjectOfType<MenuMoneyDisplay>();
            if ( moneyDisplay != null && moneyDisplay.gameObject.activeInHierarchy )
            {
                moneyDisplay.StartCountingTo(0.5f, profileSave.playerSaveData.money.GetAllInCents());
            }
#endif
            if ( OnReceivedReward != null )
            {
                OnReceivedReward( moduleIdentifier, deltaCoins );
            }
            Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
        }
    }
    
    public void OnOfferwallClosed( string moduleIdentifier )
    {
    }
    
    #endregion
}
