using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartReachesTheMenuSceneWithEveryManager() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.True(AppInitialization.GetIsInitialized());
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error") || l.StartsWith("Exception"));

        Type[] managers = { typeof(UserProfile), typeof(LevelManager), typeof(LeagueManager), typeof(DFLControllerManager), typeof(ItemManager),
            typeof(LocalizeationStorage), typeof(NGUILocalization), typeof(DifficultyPathManager), typeof(LevelPoolManager), typeof(GlobalBillingManager),
            typeof(GlobalAdManager), typeof(AnimationHashIDs), typeof(QuestSystem), typeof(HapticEffects),
            typeof(GlobalSocialGamingManager), typeof(GlobalInterstitialManager), typeof(GlobalVirtualCurrencyManager) };
        Assert.All(managers, t => Assert.NotNull(UnityEngine.Object.FindObjectOfType(t)));
        Assert.Equal(36, UnityEngine.Object.FindObjectOfType<GlobalSocialGamingManager>().GetComponents<Achievement>().Length);

        // the first start's league roster is on disk; offline, the stored online settings stay
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "dfl_savedata.bin")));
        MonetarizationSaveData stored = new MonetarizationSaveData();
        MonetarizationSaveData msd = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
        Assert.Equal((stored.ratemeTimeout0, stored.interstitialDelay, stored.offerwallWeightSponsorpay), (msd.ratemeTimeout0, msd.interstitialDelay, msd.offerwallWeightSponsorpay));
    });

    [Fact]
    public void TheSecondStartFindsTheFirstStartsSaveData()
    {
        string folder = GameWorld.NewSaveFolder();
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            Assert.NotEmpty(CupRoster());
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "first-roster.txt"), CupRoster());
        }, folder);
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            Assert.Equal("MenuScene", Application.loadedLevelName);
            Assert.Equal(File.ReadAllText(Path.Combine(Application.persistentDataPath, "first-roster.txt")), CupRoster());
        }, folder);
    }

    [Fact]
    public void TheOnlineSettingsLandInTheSaveData()
    {
        using (new GameWorld.Server("play.gamestudio.example", Settings))
            GameWorld.Run(() =>
            {
                GameWorld.Boot();
                MonetarizationSaveData msd = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
                // the download runs on a real socket: give it real time to land
                for (Stopwatch clock = Stopwatch.StartNew(); msd.ratemeTimeout0 != 600 && clock.ElapsedMilliseconds < 5000; Thread.Sleep(10))
                    Engine.Frame();
                Assert.Equal(new[] { 600, 7200, 90000, 120, 3, 5, 6, 7, 8, 9 }, new[] { msd.ratemeTimeout0, msd.ratemeTimeout1, msd.ratemeTimeout2,
                    msd.interstitialDelay, msd.interstitialWeightChartboost, msd.interstitialWeightAdmob, msd.interstitialWeightAdColony,
                    msd.rewardedInterstitialWeightAdColony, msd.offerwallWeightSupersonic, msd.offerwallWeightSponsorpay });
                Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error") || l.StartsWith("Exception"));
            });
    }

    /// <summary>An online settings file, in the form OnlineAppSettingsParser reads (test data).</summary>
    const string Settings = @"<?xml version=""1.0"" encoding=""utf-8""?>
<OnlineAppSettings>
  <ratemeTimeout0>600</ratemeTimeout0>
  <ratemeTimeout1>7200</ratemeTimeout1>
  <ratemeTimeout2>90000</ratemeTimeout2>
  <interstitialDelay>120</interstitialDelay>
  <interstitialWeightChartboost>3</interstitialWeightChartboost>
  <interstitialWeightAdmob>5</interstitialWeightAdmob>
  <interstitialWeightAdColony>6</interstitialWeightAdColony>
  <rewardedInterstitialWeightAdColony>7</rewardedInterstitialWeightAdColony>
  <offerwallWeightSupersonic>8</offerwallWeightSupersonic>
  <offerwallWeightSponsorpay>9</offerwallWeightSponsorpay>
</OnlineAppSettings>";

    /// <summary>The league roster drawn at the first start: each cup player's id.</summary>
    static string CupRoster() => string.Concat(Singleton<UserProfile>.SharedInstance().GetSaveData().leagueSaveData.playerList
        .Select(p => p.cupID + ":" + p.playerID.GetString() + ";"));
}
