/*
 * Owns the game's achievement objects and connects them with the social gaming service for
 * achievements and leaderboards. Awake registers with the service manager, triggers creation of 36
 * achievement types, then syncs saved progress. Each type is kept in a dictionary for lookup and
 * in a list that fixes the order for pushing, info output and the first-login resend. The lookup
 * wrappers forward progress calls to the matching achievement and only log an error for unknown
 * types. Leaderboard and achievement screens open only with an active player; otherwise a login is
 * started, and OnLogin resends achieved entries on the first social login.
 */
using UnityEngine;
using System.Collections.Generic;
using galrerel;
using miberen;

public class GlobalSocialGamingManager : Singleton<GlobalSocialGamingManager>, SocialGamingManager.Delegate
{
    /// <summary>
    /// Selects one of two leaderboards; PushLeaderboardScore and ShowOnlineLeaderboard map each
    /// value to a fixed identifier string and a score source.
    /// </summary>
    public enum LeaderboadId
    {
        FISH_WEIGHT,
        GOLD_TROPHY
    };

    /// <summary>
    /// Cached in Awake and read by PushLeaderboardScore and OnLogin; only OnLogin checks it for
    /// null.
    /// </summary>
    private PlayerSaveData playerSaveData;

    /// <summary>
    /// Holds the same types as sortedAchievementTypeList, because AddAchievementToDict is the only
    /// place either collection is filled.
    /// </summary>
    private Dictionary<Achievement.AchievementType, Achievement> achievementDict = new Dictionary<Achievement.AchievementType, Achievement>();

    private bool firstLogin = true;

    /// <summary>
    /// Loops walk this list rather than the dictionary, so iteration follows registration order;
    /// the initial capacity matches the 36 achievements created in Awake.
    /// </summary>
    private List<Achievement.AchievementType> sortedAchievementTypeList = new List<Achievement.AchievementType>(36);

	void Awake ()
    {
        // The send and show calls below repeat this identifier as a literal, while Login and
        // GetActivePlayer pass null instead.
        string id = "mnSocialGaming0";
        // The delegate is registered before Init is called, in the same order GlobalAdManager
        // uses.
        AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.AddDelegate(this, id);
        AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.Init();

        // Thirty-six achievements are created in groups of 12, 3 and 21; when each creation
        // registers through AddAchievementToDict, this sequence becomes the list order used
        // everywhere else.
        Achievement.CreateAchievement<AchievementGreatPower>(Achievement.AchievementType.ACHIEVEMENT_GREAT_POWER);
        Achievement.CreateAchievement<AchievementOneHitWonder>(Achievement.AchievementType.ACHIEVEMENT_ONE_HIT_WONDER);
        Achievement.CreateAchievement<AchievementApnoeDiving>(Achievement.AchievementType.ACHIEVEMENT_APNOE_DIVING);
        Achievement.CreateAchievement<AchievementFishAndLoathing>(Achievement.AchievementType.ACHIEVEMENT_FISH_N_LOATHING_LAS_VEGAS);
        Achievement.CreateAchievement<AchievementRumble>(Achievement.AchievementType.ACHIEVEMENT_RUMBLE_IN_THE_JUNGLE);
        Achievement.CreateAchievement<AchievementPastaCarnage>(Achievement.AchievementType.ACHIEVEMENT_PASTA_CARNAGE);
        Achievement.CreateAchievement<AchievementArcticCup>(Achievement.AchievementType.ACHIEVEMENT_ARTIC_CUP);
        Achievement.CreateAchievement<AchievementJapanCup>(Achievement.AchievementType.ACHIEVEMENT_JAPAN_CUP);
        Achievement.CreateAchievement<AchievementFromHell>(Achievement.AchievementType.ACHIEVEMENT_FROM_HELL);
        Achievement.CreateAchievement<AchievementGlowfish>(Achievement.AchievementType.ACHIEVEMENT_GLOWFISH);
        Achievement.CreateAchievement<AchievementSuperFishBros>(Achievement.AchievementType.ACHIEVEMENT_SUPER_FISH_BROS);
        Achievement.CreateAchievement<AchievementMillionaire>(Achievement.AchievementType.ACHIEVEMENT_MILLIONAIRE);

        Achievement.CreateAchievement<AchievementTacticalAssassin>(Achievement.AchievementType.ACHIEVEMENT_TACTICAL_ASSASSIN);
        Achievement.CreateAchievement<AchievementWorkaholic>(Achievement.AchievementType.ACHIEVEMENT_WORKAHOLIC);
        Achievement.CreateAchievement<AchievementShoppingQueen>(Achievement.AchievementType.ACHIEVEMENT_SHOPPING_QUEEN);

        Achievement.CreateAchievement<AchievementBathDucks>(Achievement.AchievementType.ACHIEVEMENT_BATH_DUCKS);
        Achievement.CreateAchievement<AchievementGloriousGuns>(Achievement.AchievementType.ACHIEVEMENT_GLORIOUS_GUN);
        Achievement.CreateAchievement<AchievementSleepyCrabs>(Achievement.AchievementType.ACHIEVEMENT_SLEEPY_CRABS);
        Achievement.CreateAchievement<AchievementDeadSouls>(Achievement.AchievementType.ACHIEVEMENT_DEAD_SOULS);
        Achievement.CreateAchievement<AchievementPinkLime>(Achievement.AchievementType.ACHIEVEMENT_PINK_LIME);
        Achievement.CreateAchievement<AchievementSweetHomes>(Achievement.AchievementType.ACHIEVEMENT_SWEET_HOMES);
        Achievement.CreateAchievement<AchievementScaryGills>(Achievement.AchievementType.ACHIEVEMENT_SCARY_GILLS);
        Achievement.CreateAchievement<AchievementSmokingEngines>(Achievement.AchievementType.ACHIEVEMENT_SMOKING_ENGINES);
        Achievement.CreateAchievement<AchievementDriveBy>(Achievement.AchievementType.ACHIEVEMENT_DRIVE_BY);
        Achievement.CreateAchievement<AchievementBrutal>(Achievement.AchievementType.ACHIEVEMENT_BRUTAL);
        Achievement.CreateAchievement<AchievementNoStress>(Achievement.AchievementType.ACHIEVEMENT_NO_STRESS);
        Achievement.CreateAchievement<AchievementLoveInTheAir>(Achievement.AchievementType.ACHIEVEMENT_LOVE_IN_THE_AIR);
        Achievement.CreateAchievement<AchievementCrushedIce>(Achievement.AchievementType.ACHIEVEMENT_CRUSHED_ICE);
        Achievement.CreateAchievement<AchievementSharkageddon>(Achievement.AchievementType.ACHIEVEMENT_SHARKAGEDDON);
        Achievement.CreateAchievement<AchievementRomeoJuliet>(Achievement.AchievementType.ACHIEVEMENT_ROMEO_JULIET);
        Achievement.CreateAchievement<AchievementBatteryCharge>(Achievement.AchievementType.ACHIEVEMENT_BATTERY_CHARGE);
        Achievement.CreateAchievement<AchievementBulletRain>(Achievement.AchievementType.ACHIEVEMENT_BULLET_RAIN);
        Achievement.CreateAchievement<AchievementMoltenCheese>(Achievement.AchievementType.ACHIEVEMENT_MOLTEN_CHEESE);
        Achievement.CreateAchievement<AchievementDiggingOutTheNut>(Achievement.AchievementType.ACHIEVEMENT_DIGGING);
        Achievement.CreateAchievement<AchievementDoItYourself>(Achievement.AchievementType.ACHIEVEMENT_DO_IT_YOURSELF);
        Achievement.CreateAchievement<AchievementKillTheBoss>(Achievement.AchievementType.ACHIEVEMENT_KILL_THE_BOSS);

        // The list only grows in AddAchievementToDict, so fewer than 36 entries means some
        // creation above did not register; the error is logged and startup continues.
        if (this.sortedAchievementTypeList.Count < 36)
        {
            Debug.LogError("Not all achievements added!");
        }

        // Progress sync starts only after all creation calls above, so lookups made during it can
        // find registered achievements.
        this.playerSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
        Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.SyncAchievementProgress();
    }

    public void AddAchievementToDict(Achievement.AchievementType type, Achievement a)
    {
        // Dictionary.Add throws on a duplicate type before the list is touched, so a type cannot
        // appear twice in either collection.
        this.achievementDict.Add(type, a);
        this.sortedAchievementTypeList.Add(type);
    }

    public Achievement GetAchievement(Achievement.AchievementType type)
    {
        // An unregistered type is logged and yields null, so callers must handle a null result.
        Achievement achievement = null;

        if (achievementDict.TryGetValue(type, out achievement))
        {
            return achievement;
        }
        else
        {
            this.ErrorMessageAchievementNotFound(type);

            return null;
        }
    }

    /// <summary>
    /// Init, Set and AddAchievementProgress share one pattern: forward the value to the
    /// achievement, or only log when the type is unknown; nothing is created on demand.
    /// </summary>
    public void InitAchievementProgress(Achievement.AchievementType type, int value)
    {
        Achievement achievement = null;

        if (achievementDict.TryGetValue(type, out achievement))
        {
            achievement.InitAchievementProgress(value);
        }
        else
        {
            this.ErrorMessageAchievementNotFound(type);
        }
    }

    public void SetAchievementProgress(Achievement.AchievementType type, int value)
    {
        Achievement achievement = null;

        if (achievementDict.TryGetValue(type, out achievement))
        {
            achievement.SetAchievementProgress(value);
        }
        else
        {
            this.ErrorMessageAchievementNotFound(type);
        }
    }

    public void AddAchievementProgress(Achievement.AchievementType type, int value)
    {
        Achievement achievement = null;

        if (achievementDict.TryGetValue(type, out achievement))
        {
            achievement.AddAchievementProgress(value);
        }
        else
        {
            this.ErrorMessageAchievementNotFound(type);
        }
    }

    public int GetCurrentProgress(Achievement.AchievementType type)
    {
        Achievement achievement = null;

        if (achievementDict.TryGetValue(type, out achievement))
        {
            return achievement.GetCurrentProgress();
        }
        else
        {
            // Unknown types report 0 progress after the error is logged.
            this.ErrorMessageAchievementNotFound(type);

            return 0;
        }
    }

    public bool GetIsAchievementDone(Achievement.AchievementType type)
    {
        Achievement achievement = null;

        if (achievementDict.TryGetValue(type, out achievement))
        {
            return achievement.GetIsAchieved();
        }
        else
        {
            // Unknown types report not achieved after the error is logged.
            this.ErrorMessageAchievementNotFound(type);

            return false;
        }
    }

    private void ErrorMessageAchievementNotFound (Achievement.AchievementType type)
    {
        Debug.LogError("Achievement '" + type.ToString() + "' not found!");
    }

    public void PushAllChangedAchievements(bool force = false)
    {
        // Indexing the dictionary with list entries finds each one because both collections are
        // filled together; force is passed unchanged to every achievement.
        for (int i = 0; i < this.sortedAchievementTypeList.Count; i++)
        {
            this.achievementDict[this.sortedAchievementTypeList[i]].PushAchievement(force);
        }
    }

    public void ShowInfo ()
    {
        // Calls ShowInfo on each achievement in registration order.
        for (int i = 0; i < this.sortedAchievementTypeList.Count; i++)
        {
            this.achievementDict[this.sortedAchievementTypeList[i]].ShowInfo();
        }
    }

    public void PushLeaderboardScore (LeaderboadId id)
    {
        // Without an active player nothing is sent and, unlike the Show methods, no login is
        // started.
        if (AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.GetActivePlayer(null) != null)
        {
            switch (id)
            {
                case LeaderboadId.FISH_WEIGHT:
                    // Fish weight posts the player's total score; gold trophy posts the gold
                    // trophy count from the league manager.
                    int score = this.playerSaveData.GetTotalScore();
                    AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.SendScore("grp.com.hg.dfwg.leaderboard.fish", score, "mnSocialGaming0");
                    break;
                case LeaderboadId.GOLD_TROPHY:
                    int trophyCount = Singleton<LeagueManager>.SharedInstance().GetTrophyCount(LeagueManager.Trophy.GOLD);
                    AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.SendScore("grp.com.hg.dfwg.leaderboard.gold.trophy.count", trophyCount, "mnSocialGaming0");
                    break;
            }
        }
    }

    public void ShowOnlineAchievements ()
    {
        // Changes are pushed unforced before the list opens; with no active player only a login
        // starts and the list stays closed, so the call must be repeated after login.
        if (AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.GetActivePlayer(null) != null)
        {
            this.PushAllChangedAchievements(false);
            AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.ShowAchievements("mnSocialGaming0");
        }
        else
        {
            AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.Login(null);
        }
    }

    public void ShowOnlineLeaderboard(LeaderboadId id)
    {
        if (AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.GetActivePlayer(null) != null)
        {
            // The current score is submitted first, then the friends-scoped, all-time view of the
            // same leaderboard identifier is opened.
            this.PushLeaderboardScore(id);

            switch (id)
            {
                case LeaderboadId.FISH_WEIGHT:
                    AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.ShowLeaderboard("grp.com.hg.dfwg.leaderboard.fish", SocialGamingManager.LeaderboardContext.FRIENDS, SocialGamingManager.LeaderboardTimescope.COMPLETE, "mnSocialGaming0");
                    break;
                case LeaderboadId.GOLD_TROPHY:
                    AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.ShowLeaderboard("grp.com.hg.dfwg.leaderboard.gold.trophy.count", SocialGamingManager.LeaderboardContext.FRIENDS, SocialGamingManager.LeaderboardTimescope.COMPLETE, "mnSocialGaming0");
                    break;
            }
        }
        else
        {
            AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>.Instance.Login(null);
        }
    }

    public List<Achievement.AchievementType> GetSortedAchievementTypeList()
    {
        // Returns the field itself, so changes made through the returned list affect this class's
        // loops.
        return this.sortedAchievementTypeList;
    }


    #region SocialGamingManager.Delegate implementation

    public void OnLogin(string moduleIdentifier, SocialGamingManager.PlayerProfile player)
    {
        // Only when the save data marks a first social login are all achieved entries pushed with
        // force set; the flag is read here but not changed.
        if (this.playerSaveData != null && this.playerSaveData.firstSocialLogin)
        {
            for (int i = 0; i < this.sortedAchievementTypeList.Count; i++)
            {
                Achievement a = this.achievementDict[this.sortedAchievementTypeList[i]];

                // Relies on Achievement converting to bool, so an entry that converts to false is
                // skipped.
                if (a && a.GetIsAchieved())
                {
                    a.PushAchievement(true);
                }
            }
        }
    }


    /// <summary>
    /// This callback and every one below have empty bodies, so login failures, logouts and score,
    /// achievement, quest and request events cause no action here.
    /// </summary>
    public void OnLoginFailed(string moduleIdentifier)
    {
    }


    public void OnLogout(string moduleIdentifier)
    {
    }


    public void OnScoreSubmitted(string moduleIdentifier, string leaderboardIdentifier, long score)
    {
    }


    public void OnFailedToSubmitScore(string moduleIdentifier, string leaderboardIdentifier, long score)
    {
    }


    public void OnScoresReceived(string moduleIdentifier, string leaderboardIdentifier, List<SocialGamingManager.ScoreEntry> scoreList)
    {
    }


    public void OnFailedToReceiveScores(string moduleIdentifier, string leaderboardIdentifier)
    {
    }


    public void OnAchievementsReceived(string moduleIdentifier, List<SocialGamingManager.Achievement> achievementList)
    {
    }


    public void OnFailedToReceiveAchievements(string moduleIdentifier)
    {
    }


    public void OnAchievementUnlocked(string moduleIdentifier, string achievementIdentifier)
    {
    }


    public void OnAchievementSubmitted (string moduleIdentifier, string achievementIdentifier)
    {
    }


    public void OnFailedToSubmitAchievement(string moduleIdentifier, string achievementIdentifier)
    { 
    }


    public void OnQuestsLoaded (string moduleIdentifier, List<SocialGamingManager.Quest> questList)
    {
    }


    public void OnFailedToLoadQuests(string moduleIdentifier)
    {
    }


    public void OnQuestAccepted(string moduleIdentifier, SocialGamingManager.Quest quest)
    {
    }


    public void OnFailedToAcceptQuest(string moduleIdentifier, string questIdentifier)
    {
    }


    public void OnQuestCompleted(string moduleIdentifier, SocialGamingManager.Quest quest)
    {
    }


    public void OnQuestClaimed(string moduleIdentifier, SocialGamingManager.Quest quest)
    { 
    }


    public void OnFailedToClaimQuest (string moduleIdentifier, string questIdentifier)
    {
    }


    public void OnRequestSent(string moduleIdentifier)
    {
    }


    public void OnFailedToSendRequest(string moduleIdentifier, bool userCancelled)
    {
    }


    public void OnRequestAccepted(string moduleIdentifier, SocialGamingManager.Request request)
    {
    }


    public void OnFailedToAcceptRequest(string moduleIdentifier, SocialGamingManager.Request request)
    {
    }


    public void OnRequestDismissed(string moduleIdentifier, SocialGamingManager.Request request)
    {
    }


    public void OnFailedToDismissRequest(string moduleIdentifier, SocialGamingManager.Request request)
    {
    }


    public void OnReceivedRequests(string moduleIdentifier, List<SocialGamingManager.Request> requestList)
    {
    }


    public void OnFailedToReceiveRequests(string moduleIdentifier)
    {
    }


    public void OnRequestReceived(string moduleIdentifier, SocialGamingManager.Request request)
    {
    }


    public void OnRequestRemoved(string moduleIdentifier, SocialGamingManager.Request request)
    {
    }


    public void OnRequestsSelected (string moduleIdentifier, List<SocialGamingManager.Request> requestList)
    {
    }


    public void OnSocialGamingUIClosed(string moduleIdentifier)
    {
    }

    #endregion

}
