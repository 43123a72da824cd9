using galrerel;
using miberen;

/// <summary>
/// Sets up the analytics module once the player allowed analytics, and reports each play time
/// category the player reaches.
/// </summary>
public static class GlobalAnalyticsManager
{
    private const string ANALYTICS_MODULE_NAME = "mnAnalytics0";

    public static void Init()
    {
        string googleDebugLogsString = "false";
        // (none of the additional debug-logs for modules)
        AbstractManager<AnalyticsManager, AnalyticsConnector, object>.Instance.SetBackendData( ANALYTICS_MODULE_NAME, "google.debug.logs", googleDebugLogsString );
    }

    /// <summary>
    /// Adds the play time since the last check, then logs every category whose threshold is reached
    /// and marks it handled, so each is reported once. Without the player's consent nothing is logged.
    /// </summary>
    public static void CheckPlayTimeCategories()
    {
        UserProfile userProfile = Singleton<UserProfile>.SharedInstance();
        userProfile.UpdatePlayTime();

        if ( !userProfile.GetSaveData().playerSaveData.analyticsEnabledByUser )
            return;

        MonetarizationSaveData monetarizationSaveData = userProfile.GetSaveData().monetarizationSaveData;
        for ( int i = 0; i < MonetarizationSaveData.TIME_CATEGORIES_MAX; i++ )
        {
            if ( monetarizationSaveData.GetAnalyticsPlayTimeCategoryHandled( i ) )
                continue;

            long categorySeconds = monetarizationSaveData.GetAnalyticsPlayTimeCategoryValue( i );
            if ( monetarizationSaveData.playTimeInSeconds >= categorySeconds )
            {
                AbstractManager<AnalyticsManager, AnalyticsConnector, object>.Instance.LogEventWithParameters( "PLAY TIME", "Play Time Reached", ( categorySeconds / 60 ) + " min", ANALYTICS_MODULE_NAME );
                monetarizationSaveData.SetAnalyticsPlayTimeCategory( i, MonetarizationSaveData.TIME_CATEGORY_HANDLED );
            }
        }
    }
}
