/*
 * Boots the game world inside GameWorld.Run for each xUnit fact and drives the achievement manager
 * as play would. It then checks three places where progress can live: the manager's own count, the
 * player's save data, and the social service's progress, score and unlock tables. Every fact calls
 * GameWorld.Boot first, then reads state only through the Manager, Service and Save shortcuts. The
 * facts cover registration of every type, capped and rising-only progress, and when a change is
 * reported at once or waits for PushAllChangedAchievements. They also cover achievements that only
 * count within one level, and leaderboard scores before and after sign-in. The last fact runs the
 * world twice over one save folder to see what a restart keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using AType = Achievement.AchievementType;

public class AchievementTests
{
    /// <summary>
    /// Each shortcut looks its object up again on every access instead of holding it, so no fact
    /// keeps an object from a world an earlier fact ran.
    /// </summary>
    static GlobalSocialGamingManager Manager => Singleton<GlobalSocialGamingManager>.SharedInstance();
    static galrerel.SocialGamingManager Service => galrerel.SocialGamingManager.Instance;
    static PlayerSaveData Save => Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;

    /// <summary>
    /// Gives the progress of the first save entry for the type, or -1 when the save has no entry.
    /// So -1 means never written rather than zero; an unfinished one-level achievement with
    /// progress 4 still reads -1.
    /// </summary>
    static int Saved(AType type) => Save.achievementDataList.Where(a => a.type == type).Select(a => a.progress).DefaultIfEmpty(-1).First();

    static int Reported(AType type)
    {
        int progress;
        // Looks up the service's progress by the achievement's socialId and gives the same -1 when
        // nothing was reported, so an unsent step can be told apart from a sent zero.
        return Service.AchievementProgress.TryGetValue(Manager.GetAchievement(type).socialId, out progress) ? progress : -1;
    }

    /// <summary>A caught fish as the level hands it to the profile (an inactive fish: no Awake).</summary>
    static void CatchFish(int amount)
    {
        GameObject fish = new GameObject("Fish");
        // Deactivated before AddComponent so that the controller's Awake never runs.
        fish.SetActive(false);
        Singleton<UserProfile>.SharedInstance().AddCollectedFish(fish.AddComponent<FishController>(), FishController.FishID.BASS, amount);
    }

    [Fact]
    public void CaughtFishCompleteAnAchievementThatIsSavedAndReportedAndScoresReachTheLeaderboards() => GameWorld.Run(() =>
    {
        GameWorld.Boot();

        // all 36 register, each with its own class, id, texts and sprite
        List<Achievement> all = Manager.GetSortedAchievementTypeList().Select(t => Manager.GetAchievement(t)).ToList();
        // MAX's value must equal the registered count; the next check proves the listed types are
        // exactly the enum's members other than MAX.
        Assert.Equal((int)AType.MAX, all.Count);
        Assert.Equal(Enum.GetValues(typeof(AType)).Cast<AType>().Where(t => t != AType.MAX).OrderBy(t => t), Manager.GetSortedAchievementTypeList().OrderBy(t => t));
        Assert.Equal(all.Count, all.Select(a => a.GetType()).Distinct().Count());
        // Counting the distinct ids that pass the length check matches the total only if every id
        // is unique and carries more than the shared prefix, so a duplicate or a bare prefix
        // fails.
        Assert.Equal(all.Count, all.Select(a => a.socialId).Distinct().Count(id => id.Length > "grp.com.hg.dfwg.achievement.".Length));
        Assert.Equal(all.Count, all.Select(a => a.GetHeaderline()).Distinct().Count());
        // Same pattern: each sprite name is unique and starts with the icon prefix.
        Assert.Equal(all.Count, all.Select(a => a.GetSpriteNameNgui()).Distinct().Count(s => s.StartsWith("icon_achievement_")));
        Assert.DoesNotContain(Engine.Log, l => l.Contains("Not all achievements added") || l.StartsWith("Exception") && l.Contains("GlobalSocialGamingManager"));

        // progress waits for the level end's push, completion reports at once
        CatchFish(10);
        Assert.Equal(10, Manager.GetCurrentProgress(AType.ACHIEVEMENT_FROM_HELL));
        Assert.Equal(10, Saved(AType.ACHIEVEMENT_FROM_HELL));
        // Fish progress is already in the save, but the service sees nothing until the push.
        Assert.Equal(-1, Reported(AType.ACHIEVEMENT_FROM_HELL));
        Manager.PushAllChangedAchievements();
        Assert.Equal(10, Reported(AType.ACHIEVEMENT_FROM_HELL));
        // 10 + 700 = 710 is capped at the maximum of 666, and completion is saved, reported and
        // unlocked without waiting for a push.
        CatchFish(700);
        Assert.True(Manager.GetIsAchievementDone(AType.ACHIEVEMENT_FROM_HELL));
        Assert.Equal(666, Saved(AType.ACHIEVEMENT_FROM_HELL));
        Assert.Equal(666, Reported(AType.ACHIEVEMENT_FROM_HELL));
        Assert.Contains(Manager.GetAchievement(AType.ACHIEVEMENT_FROM_HELL).socialId, Service.UnlockedAchievements);

        // no player yet: no score is sent; the achievements button signs one in, then the boards get the scores
        Save.AddTotalScore(1234);
        // No player is signed in yet, so this push leaves the score table empty.
        Manager.PushLeaderboardScore(GlobalSocialGamingManager.LeaderboadId.FISH_WEIGHT);
        Assert.Empty(Service.Scores);
        // Clearing reported progress lets the assertion after sign-in prove that the sign-in
        // itself resends the 666.
        Service.AchievementProgress.Clear();
        Manager.ShowOnlineAchievements();
        Assert.NotNull(Service.GetActivePlayer(null));
        Assert.Equal(666, Reported(AType.ACHIEVEMENT_FROM_HELL)); // the first login sends what was achieved
        Manager.ShowOnlineLeaderboard(GlobalSocialGamingManager.LeaderboadId.FISH_WEIGHT);
        Manager.PushLeaderboardScore(GlobalSocialGamingManager.LeaderboadId.GOLD_TROPHY);
        // The fish score was never pushed after sign-in, so its 1234 reaches the service through
        // the sign-in or the shown board.
        Assert.Equal(1234, Service.Scores["grp.com.hg.dfwg.leaderboard.fish"]);
        Assert.Equal(0, Service.Scores["grp.com.hg.dfwg.leaderboard.gold.trophy.count"]);
    });

    [Fact]
    public void ProgressIsCappedAtItsMaximumASetValueOnlyRisesAndAMenuAchievementReportsAtOnce() => GameWorld.Run(() =>
    {
        GameWorld.Boot();

        // added steps are capped at the maximum and stop once done
        Manager.AddAchievementProgress(AType.ACHIEVEMENT_DIGGING, 2);
        // 2 + 5 = 7 is capped at the maximum of 3.
        Manager.AddAchievementProgress(AType.ACHIEVEMENT_DIGGING, 5);
        Assert.Equal(3, Manager.GetCurrentProgress(AType.ACHIEVEMENT_DIGGING));
        Assert.True(Manager.GetIsAchievementDone(AType.ACHIEVEMENT_DIGGING));

        // a cup's target is its level count; a set value only rises
        Assert.Equal(5, Manager.GetAchievement(AType.ACHIEVEMENT_FISH_N_LOATHING_LAS_VEGAS).GetMaxProgress());
        Manager.SetAchievementProgress(AType.ACHIEVEMENT_FISH_N_LOATHING_LAS_VEGAS, 3);
        // Setting 3 and then 2 leaves 3; setting 5 afterwards reaches the cup's level count and
        // completes the achievement.
        Manager.SetAchievementProgress(AType.ACHIEVEMENT_FISH_N_LOATHING_LAS_VEGAS, 2);
        Assert.Equal(3, Manager.GetCurrentProgress(AType.ACHIEVEMENT_FISH_N_LOATHING_LAS_VEGAS));
        Manager.SetAchievementProgress(AType.ACHIEVEMENT_FISH_N_LOATHING_LAS_VEGAS, 5);
        Assert.True(Manager.GetIsAchievementDone(AType.ACHIEVEMENT_FISH_N_LOATHING_LAS_VEGAS));

        // a menu achievement reports each step at once (a level one waits for the level end's push)
        Manager.AddAchievementProgress(AType.ACHIEVEMENT_SHOPPING_QUEEN, 1);
        // No push is made here, so the reported 1 shows the step was sent on the spot.
        Assert.Equal(1, Reported(AType.ACHIEVEMENT_SHOPPING_QUEEN));
    });

    [Fact]
    public void MillionaireCountsWholeDollarsAndBulletRainOnlyWhileTheMinigunFires() => GameWorld.Run(() =>
    {
        GameWorld.Boot();

        Manager.AddAchievementProgress(AType.ACHIEVEMENT_MILLIONAIRE, 250);
        Manager.AddAchievementProgress(AType.ACHIEVEMENT_MILLIONAIRE, 180);
        // 250 + 180 = 430 coins are kept in the save and only whole hundreds count: 430 gives 4,
        // and the remaining 30 wait.
        Assert.Equal(4, Manager.GetCurrentProgress(AType.ACHIEVEMENT_MILLIONAIRE));
        Assert.Equal(430, Save.GetAchievementMillionaireCoinCount());
        Manager.AddAchievementProgress(AType.ACHIEVEMENT_MILLIONAIRE, 60);
        // Adding 60 makes 490, which is still 4, since the 90 left over is below a hundred.
        Assert.Equal(4, Manager.GetCurrentProgress(AType.ACHIEVEMENT_MILLIONAIRE));

        AchievementBulletRain bulletRain = (AchievementBulletRain)Manager.GetAchievement(AType.ACHIEVEMENT_BULLET_RAIN);
        Manager.AddAchievementProgress(AType.ACHIEVEMENT_BULLET_RAIN, 1);
        // A step made while the minigun is off counts for nothing.
        Assert.Equal(0, bulletRain.GetCurrentProgress());
        bulletRain.SetMiniGunActive(true);
        for (int i = 0; i < 5; i++)
            Manager.AddAchievementProgress(AType.ACHIEVEMENT_BULLET_RAIN, 1);
        bulletRain.SetMiniGunActive(false);
        Manager.AddAchievementProgress(AType.ACHIEVEMENT_BULLET_RAIN, 1);
        // The step after the minigun stops adds nothing. The five steps made while it fired
        // complete the achievement and report 5 with no push.
        Assert.True(bulletRain.GetIsAchieved());
        Assert.Equal(5, Reported(AType.ACHIEVEMENT_BULLET_RAIN));
    });

    [Fact]
    public void OneLevelAchievementsAreSavedOnlyWhenDoneAndOtherwiseStartOver() => GameWorld.Run(() =>
    {
        GameWorld.Boot();

        // Tactical Assassin: five different weapons lost in one level; a level end without them starts over
        foreach (WeaponID weapon in new[] { WeaponID.DEFAULT_DYNAMITE, WeaponID.FRIDGE, WeaponID.FRIDGE, WeaponID.NUKE, WeaponID.CAT })
            Manager.AddAchievementProgress(AType.ACHIEVEMENT_TACTICAL_ASSASSIN, (int)weapon);
        // The second fridge repeats a weapon, so five steps give four different weapons.
        Assert.Equal(4, Manager.GetCurrentProgress(AType.ACHIEVEMENT_TACTICAL_ASSASSIN));
        Assert.Equal(-1, Saved(AType.ACHIEVEMENT_TACTICAL_ASSASSIN));
        Manager.PushAllChangedAchievements();
        // The level end's push drops the unfinished count to zero and sends nothing.
        Assert.Equal(0, Manager.GetCurrentProgress(AType.ACHIEVEMENT_TACTICAL_ASSASSIN));
        Assert.Equal(-1, Reported(AType.ACHIEVEMENT_TACTICAL_ASSASSIN));
        foreach (WeaponID weapon in new[] { WeaponID.FRIDGE, WeaponID.NUKE, WeaponID.CAT, WeaponID.MINIGUN, WeaponID.DEFAULT_DYNAMITE })
            Manager.AddAchievementProgress(AType.ACHIEVEMENT_TACTICAL_ASSASSIN, (int)weapon);
        Assert.True(Manager.GetIsAchievementDone(AType.ACHIEVEMENT_TACTICAL_ASSASSIN));
        Assert.Equal(5, Saved(AType.ACHIEVEMENT_TACTICAL_ASSASSIN));
        // Completion saves the step count of 5, while the service gets 1.
        Assert.Equal(1, Reported(AType.ACHIEVEMENT_TACTICAL_ASSASSIN));

        // Crushed Ice: each step within 10 s of the one before, else the count drops back to zero
        Manager.AddAchievementProgress(AType.ACHIEVEMENT_CRUSHED_ICE, 1);
        Engine.Run(5f);
        Manager.AddAchievementProgress(AType.ACHIEVEMENT_CRUSHED_ICE, 1);
        Engine.Run(9f);
        // The last step was 9 s ago, within the 10 s window, so both steps stand.
        Assert.Equal(2, Manager.GetCurrentProgress(AType.ACHIEVEMENT_CRUSHED_ICE));
        Engine.Run(1.5f);
        // 1.5 s more makes 10.5 s since the last step, past the window, so the count drops to 0.
        Assert.Equal(0, Manager.GetCurrentProgress(AType.ACHIEVEMENT_CRUSHED_ICE));
        Manager.PushAllChangedAchievements();
        Assert.Equal(-1, Reported(AType.ACHIEVEMENT_CRUSHED_ICE));
        for (int i = 0; i < 5; i++)
        {
            Manager.AddAchievementProgress(AType.ACHIEVEMENT_CRUSHED_ICE, 1);
            // Gaps of 8 s stay inside the window, so the five steps complete the achievement.
            Engine.Run(8f);
        }
        Assert.True(Manager.GetIsAchievementDone(AType.ACHIEVEMENT_CRUSHED_ICE));
        Engine.Run(12f);
        // Once done, the count no longer drops: 12 s without a step leaves it at 5.
        Assert.Equal(5, Manager.GetCurrentProgress(AType.ACHIEVEMENT_CRUSHED_ICE));
        Assert.Equal(5, Saved(AType.ACHIEVEMENT_CRUSHED_ICE));
        Assert.Equal(1, Reported(AType.ACHIEVEMENT_CRUSHED_ICE));
    });

    [Fact]
    public void ProgressSurvivesASaveAndANewStart()
    {
        string folder = GameWorld.NewSaveFolder();
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            CatchFish(10);
            // 250 coins give 2 whole hundreds with 50 left over; the second run checks that both
            // survive the save.
            Manager.AddAchievementProgress(AType.ACHIEVEMENT_MILLIONAIRE, 250);
            Manager.AddAchievementProgress(AType.ACHIEVEMENT_ONE_HIT_WONDER, 1);
            // An unfinished one-level step, which the second run expects to be gone.
            Manager.AddAchievementProgress(AType.ACHIEVEMENT_CRUSHED_ICE, 1);
            // Written to the shared folder so that the second GameWorld.Run reads it back.
            Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
        }, folder);
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            Assert.Equal(10, Manager.GetCurrentProgress(AType.ACHIEVEMENT_FROM_HELL));
            Assert.True(Manager.GetIsAchievementDone(AType.ACHIEVEMENT_ONE_HIT_WONDER));
            Assert.Equal(0, Manager.GetCurrentProgress(AType.ACHIEVEMENT_CRUSHED_ICE));
            Assert.Equal(2, Manager.GetCurrentProgress(AType.ACHIEVEMENT_MILLIONAIRE));
            Manager.AddAchievementProgress(AType.ACHIEVEMENT_MILLIONAIRE, 50); // the saved 50 cents count on
            // The 50 left over plus this 50 make 300 in all, which completes the third hundred.
            Assert.Equal(3, Manager.GetCurrentProgress(AType.ACHIEVEMENT_MILLIONAIRE));
            Assert.Empty(Service.AchievementProgress); // a start reports nothing by itself
            // With true, the push also sends progress loaded from the save that did not change in
            // this run, as the reported 10 for the fish achievement shows.
            Manager.PushAllChangedAchievements(true);
            Assert.Equal(10, Reported(AType.ACHIEVEMENT_FROM_HELL));
        }, folder);
    }
}
