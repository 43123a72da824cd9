using galrerel;

/// <summary>
/// Sets up the rate-me dialog with the timeouts of the online settings.
/// </summary>
public static class GlobalDialogManager
{
    public static void Init()
    {
        string backendSettingsRatemeModuleName = "mnDialogRateMe0";
        MonetarizationSaveData monetarizationSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;

        DialogManager.Instance.SetBackendData( backendSettingsRatemeModuleName, "rateme.timeout.0", monetarizationSaveData.ratemeTimeout0.ToString() );
        DialogManager.Instance.SetBackendData( backendSettingsRatemeModuleName, "rateme.timeout.1", monetarizationSaveData.ratemeTimeout1.ToString() );
        DialogManager.Instance.SetBackendData( backendSettingsRatemeModuleName, "rateme.timeout.2", monetarizationSaveData.ratemeTimeout2.ToString() );

        string ratemeDebugLogsString = "false";
        // (none of the additional debug-logs for modules)
        DialogManager.Instance.SetBackendData( backendSettingsRatemeModuleName, "rateme.debug.logs", ratemeDebugLogsString );
    }
}
