/*
 * Registers backend modules with a group of singleton managers and fills each one with string
 * key/value settings. Each read...Configuration method works on one manager through its Instance
 * property. It first calls CreateModule with a module id, a backend type string and Platform.ALL,
 * then passes that same id to SetBackendData for each setting. Every value is passed as a string,
 * including flags such as "false" and numbers such as "1800". The class holds no fields, so the
 * methods share no state of their own and touch only the managers' Instance objects.
 */
namespace miberen
{
    using galrerel;
	
	/// <summary>
	/// Generated plugin configurations.
	/// </summary>
    public class GeneratedPluginConfigurations
    {
        public static void readAdManagerConfiguration()
        {
        }

        /// <summary>
        /// Creates one analytics module and gives it two settings. The setting keys begin with the
        /// module's backend type string followed by a dot, a pattern the other methods follow as
        /// well.
        /// </summary>
        public static void readAnalyticsManagerConfiguration()
        {
            AnalyticsManager.Instance.CreateModule("mnAnalytics0", "google", Platform.ALL);
            AnalyticsManager.Instance.SetBackendData("mnAnalytics0", "google.application.identifier", "YOUR_GOOGLE_ANALYTICS_TRACKING_ID");
            // The debug flag is the text "false", not a bool, because SetBackendData takes string
            // values everywhere in this class.
            AnalyticsManager.Instance.SetBackendData("mnAnalytics0", "google.debug.logs", "false");
        }

        /// <summary>
        /// Sets up one billing module that carries both the backend-prefixed keys and product lists
        /// under the "billingmanager." prefix.
        /// </summary>
        public static void readBillingManagerConfiguration()
        {
            BillingManager.Instance.CreateModule("mnBilling0", "googleplay", Platform.ALL);
            // Backend-specific keys reuse the backend type string given to CreateModule as their
            // prefix, so "googleplay" on the line above matches "googleplay." here.
            BillingManager.Instance.SetBackendData("mnBilling0", "googleplay.developer.key", "YOUR_GOOGLE_PLAY_LICENSE_KEY");
            // Consumable products are listed under indexed keys .0 through .4, giving five
            // entries. New items would continue the sequence at .5, and the indexes here have no
            // gaps.
            BillingManager.Instance.SetBackendData("mnBilling0", "billingmanager.consumable.item.0", "com.hg.dfwg.dollar_pack_1");
            BillingManager.Instance.SetBackendData("mnBilling0", "billingmanager.consumable.item.1", "com.hg.dfwg.dollar_pack_2");
            BillingManager.Instance.SetBackendData("mnBilling0", "billingmanager.consumable.item.2", "com.hg.dfwg.dollar_pack_3");
            BillingManager.Instance.SetBackendData("mnBilling0", "billingmanager.consumable.item.3", "com.hg.dfwg.dollar_pack_4");
            BillingManager.Instance.SetBackendData("mnBilling0", "billingmanager.consumable.item.4", "com.hg.dfwg.dollar_pack_5");
            // Managed products use their own index sequence that restarts at .0, giving three
            // entries .0 through .2, apart from the consumable sequence above.
            BillingManager.Instance.SetBackendData("mnBilling0", "billingmanager.managed.item.0", "com.hg.dfwg.boat_01");
            BillingManager.Instance.SetBackendData("mnBilling0", "billingmanager.managed.item.1", "com.hg.dfwg.boat_02");
            BillingManager.Instance.SetBackendData("mnBilling0", "billingmanager.managed.item.2", "com.hg.dfwg.boat_03");
            // The debug key sits with the other backend-prefixed keys, even though it is set after
            // the product lists.
            BillingManager.Instance.SetBackendData("mnBilling0", "googleplay.debug.logs", "false");
        }

        public static void readCoreFrameworkConfiguration()
        {
        }

        /// <summary>
        /// Creates two dialog modules in one manager under distinct ids. The first module gets no
        /// backend data at all, and the second gets the indexed timeout list.
        /// </summary>
        public static void readDialogManagerConfiguration()
        {
            DialogManager.Instance.CreateModule("mnDialogInfo0", "info", Platform.ALL);
            DialogManager.Instance.CreateModule("mnDialogRateMe0", "rateme", Platform.ALL);
            // The three timeouts use indexes 0, 1 and 2 and rise in value: 1800, then 86400, then
            // 259200. Each is passed as a decimal string.
            DialogManager.Instance.SetBackendData("mnDialogRateMe0", "rateme.timeout.0", "1800");
            DialogManager.Instance.SetBackendData("mnDialogRateMe0", "rateme.timeout.1", "86400");
            DialogManager.Instance.SetBackendData("mnDialogRateMe0", "rateme.timeout.2", "259200");
            DialogManager.Instance.SetBackendData("mnDialogRateMe0", "rateme.debug.logs", "false");
        }

        /// <summary>
        /// Creates one expansion-file module and sets two key entries on it.
        /// </summary>
        public static void readExpansionFileManagerConfiguration()
        {
            ExpansionFileManager.Instance.CreateModule("mnApkExpansion0", "googleplay", Platform.ALL);
            // The developer key and the public key below are set to the identical value.
            ExpansionFileManager.Instance.SetBackendData("mnApkExpansion0", "googleplay.developer.key", "YOUR_GOOGLE_PLAY_LICENSE_KEY");
            ExpansionFileManager.Instance.SetBackendData("mnApkExpansion0", "googleplay.public.key", "YOUR_GOOGLE_PLAY_LICENSE_KEY");
        }

        /// <summary>
        /// Registers two interstitial modules in the same manager. Each SetBackendData call names
        /// the id of the module it belongs to, so the two groups of settings stay separate.
        /// </summary>
        public static void readInterstitialManagerConfiguration()
        {
            // The first module's settings are all prefixed with its backend type string. Its two
            // dialog flags are "false" and the rewarded-interstitial flag is "true".
            InterstitialManager.Instance.CreateModule("mnRewardedInterstitialAdColonyTime0", "adcolony", Platform.ALL);
            InterstitialManager.Instance.SetBackendData("mnRewardedInterstitialAdColonyTime0", "adcolony.reward.show.results.dialog", "false");
            InterstitialManager.Instance.SetBackendData("mnRewardedInterstitialAdColonyTime0", "adcolony.reward.show.confirm.dialog", "false");
            InterstitialManager.Instance.SetBackendData("mnRewardedInterstitialAdColonyTime0", "adcolony.use.rewarded.interstitial", "true");
            // The client options value packs comma-separated name:value pairs into one string. Its
            // store pair holds the same value as the separate store key on the next line.
            InterstitialManager.Instance.SetBackendData("mnRewardedInterstitialAdColonyTime0", "adcolony.client.options", "version:1.0,store:google");
            InterstitialManager.Instance.SetBackendData("mnRewardedInterstitialAdColonyTime0", "adcolony.store", "google");
            InterstitialManager.Instance.SetBackendData("mnRewardedInterstitialAdColonyTime0", "adcolony.application.identifier", "YOUR_ADCOLONY_APP_ID");
            InterstitialManager.Instance.SetBackendData("mnRewardedInterstitialAdColonyTime0", "adcolony.zone.identifier", "YOUR_ADCOLONY_ZONE_ID");
            InterstitialManager.Instance.SetBackendData("mnRewardedInterstitialAdColonyTime0", "adcolony.debug.logs", "false");
			// The second module is created only after every setting for the first module is in
			// place. Its id is spelled exactly as written here, and any SetBackendData call for it
			// must use that exact spelling.
			InterstitialManager.Instance.CreateModule("mnIntersitialAdmob0", "admob", Platform.ALL);
			InterstitialManager.Instance.SetBackendData("mnIntersitialAdmob0", "admob.use.mediation.adcolony", "false");
			InterstitialManager.Instance.SetBackendData("mnIntersitialAdmob0", "admob.use.dfp", "false");
        }

        public static void readMoreGamesManagerConfiguration()
        {
            MoreGamesManager.Instance.CreateModule("MyMoreGames", "moregames", Platform.ALL);
            MoreGamesManager.Instance.CreateModule("MyMoreGames", string.Empty, Platform.ALL);
        }

        /// <summary>
        /// Creates one social gaming module and maps in-game ids to backend ids.
        /// </summary>
        public static void readSocialGamingManagerConfiguration()
        {
            SocialGamingManager.Instance.CreateModule("mnSocialGaming0", "googleplay", Platform.ALL);
            // Each achievement key is "googleplay.map.achievement.grp." followed by an in-game
            // achievement id, and the value is the id that key maps to. There are thirty-four such
            // achievement entries in all, counting the one after the leaderboards.
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.greatpower", "YOUR_ACHIEVEMENT_ID_GREATPOWER");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.onehitwonder", "YOUR_ACHIEVEMENT_ID_ONEHITWONDER");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.apnoediving", "YOUR_ACHIEVEMENT_ID_APNOEDIVING");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.rumble", "YOUR_ACHIEVEMENT_ID_RUMBLE");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.pasta", "YOUR_ACHIEVEMENT_ID_PASTA");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.fishandloathing", "YOUR_ACHIEVEMENT_ID_FISHANDLOATHING");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.fromhell", "YOUR_ACHIEVEMENT_ID_FROMHELL");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.glowfish", "YOUR_ACHIEVEMENT_ID_GLOWFISH");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.superfishbros", "YOUR_ACHIEVEMENT_ID_SUPERFISHBROS");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.millionaire", "YOUR_ACHIEVEMENT_ID_MILLIONAIRE");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.tacticalassassin", "YOUR_ACHIEVEMENT_ID_TACTICALASSASSIN");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.workaholic", "YOUR_ACHIEVEMENT_ID_WORKAHOLIC");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.shoppingqueen", "YOUR_ACHIEVEMENT_ID_SHOPPINGQUEEN");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.bathducks", "YOUR_ACHIEVEMENT_ID_BATHDUCKS");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.gloriousguns", "YOUR_ACHIEVEMENT_ID_GLORIOUSGUNS");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.sleepycrabs", "YOUR_ACHIEVEMENT_ID_SLEEPYCRABS");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.deadsouls", "YOUR_ACHIEVEMENT_ID_DEADSOULS");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.pinklime", "YOUR_ACHIEVEMENT_ID_PINKLIME");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.sweethome", "YOUR_ACHIEVEMENT_ID_SWEETHOME");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.scarygills", "YOUR_ACHIEVEMENT_ID_SCARYGILLS");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.smokingengines", "YOUR_ACHIEVEMENT_ID_SMOKINGENGINES");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.driveby", "YOUR_ACHIEVEMENT_ID_DRIVEBY");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.brutal", "YOUR_ACHIEVEMENT_ID_BRUTAL");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.nostress", "YOUR_ACHIEVEMENT_ID_NOSTRESS");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.loveintheair", "YOUR_ACHIEVEMENT_ID_LOVEINTHEAIR");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.crushedice", "YOUR_ACHIEVEMENT_ID_CRUSHEDICE");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.sharkageddon", "YOUR_ACHIEVEMENT_ID_SHARKAGEDDON");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.romeo", "YOUR_ACHIEVEMENT_ID_ROMEO");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.batterycharge", "YOUR_ACHIEVEMENT_ID_BATTERYCHARGE");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.bulletrain", "YOUR_ACHIEVEMENT_ID_BULLETRAIN");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.moltencheese", "YOUR_ACHIEVEMENT_ID_MOLTENCHEESE");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.digging", "YOUR_ACHIEVEMENT_ID_DIGGING");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.doityourself", "YOUR_ACHIEVEMENT_ID_DOITYOURSELF");
            // Leaderboards use the same mapping shape with "leaderboard" in place of
            // "achievement". There are two entries.
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.leaderboard.grp.com.hg.dfwg.leaderboard.fish", "YOUR_LEADERBOARD_ID_FISH");
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.leaderboard.grp.com.hg.dfwg.leaderboard.gold.trophy.count", "YOUR_LEADERBOARD_ID_GOLD_TROPHY_COUNT");
            // This achievement entry comes after the leaderboard lines but uses the achievement
            // key shape, so it belongs with the achievement map.
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.map.achievement.grp.com.hg.dfwg.achievement.arcticcup", "YOUR_ACHIEVEMENT_ID_ARCTICCUP");
            // The debug flag shares the "googleplay." prefix with the mapping keys on the same
            // module.
            SocialGamingManager.Instance.SetBackendData("mnSocialGaming0", "googleplay.debug.logs", "false");
        }

        /// <summary>
        /// Creates two offerwall modules and then a third module that lists them by id. The listing
        /// module must refer to ids spelled exactly as they are created above it.
        /// </summary>
        public static void readVirtualCurrencyManagerConfiguration()
        {
            // This module gets an application id and a security token, each under its
            // backend-prefixed key.
            VirtualCurrencyManager.Instance.CreateModule("mnOfferwallSponsorpay0", "sponsorpay", Platform.ALL);
            VirtualCurrencyManager.Instance.SetBackendData("mnOfferwallSponsorpay0", "sponsorpay.application.identifier", "YOUR_SPONSORPAY_APP_ID");
            VirtualCurrencyManager.Instance.SetBackendData("mnOfferwallSponsorpay0", "sponsorpay.security.token", "YOUR_SPONSORPAY_SECURITY_TOKEN");
            // The second module also carries an application name and two debug flags, all passed
            // as strings.
            VirtualCurrencyManager.Instance.CreateModule("mnOfferwallSupersonicMoney0", "supersonic", Platform.ALL);
            VirtualCurrencyManager.Instance.SetBackendData("mnOfferwallSupersonicMoney0", "supersonic.application.identifier", "YOUR_SUPERSONIC_APP_KEY");
            VirtualCurrencyManager.Instance.SetBackendData("mnOfferwallSupersonicMoney0", "supersonic.application.name", "dynamitefishingwg");
            VirtualCurrencyManager.Instance.SetBackendData("mnOfferwallSupersonicMoney0", "supersonic.debug.logs", "false");
            VirtualCurrencyManager.Instance.SetBackendData("mnOfferwallSupersonicMoney0", "supersonic.debug.testmode", "false");
            // The "metaconfig" module is created last, after both modules whose ids it stores as
            // data.
            VirtualCurrencyManager.Instance.CreateModule("mnOfferwallMeta0", "metaconfig", Platform.ALL);
            // Entries are indexed backend.0 and backend.1. Each value is a module id created
            // earlier in this method, not a backend type string.
            VirtualCurrencyManager.Instance.SetBackendData("mnOfferwallMeta0", "backend.0", "mnOfferwallSponsorpay0");
            // Each listed module gets a "<module id>.weight" key. Both weights are "1", so neither
            // module is given a larger value than the other.
            VirtualCurrencyManager.Instance.SetBackendData("mnOfferwallMeta0", "mnOfferwallSponsorpay0.weight", "1");
            VirtualCurrencyManager.Instance.SetBackendData("mnOfferwallMeta0", "backend.1", "mnOfferwallSupersonicMoney0");
            VirtualCurrencyManager.Instance.SetBackendData("mnOfferwallMeta0", "mnOfferwallSupersonicMoney0.weight", "1");
        }
    }
}
