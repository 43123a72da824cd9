/*
 * Checks the app start. A boot must reach the menu scene with its managers in place and a save
 * file written, and a second start over the same folder must find the first start's league roster.
 * One test replaces the online settings download with a local server. It then follows the settings
 * from the save data into the backend data of the SDK's dialog, interstitial and offer wall
 * modules.
 */
using System;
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
        // No faults may have been recorded since the start of the run.
        GameWorld.AssertNoFaultsSince(0);

        Type[] managers = { typeof(UserProfile), typeof(LevelManager), typeof(LeagueManager), typeof(DFLControllerManager), typeof(ItemManager),
            typeof(LocalizeationStorage), typeof(NGUILocalization), typeof(DifficultyPathManager), typeof(LevelPoolManager), typeof(GlobalBillingManager),
            typeof(GlobalAdManager), typeof(AnimationHashIDs), typeof(QuestSystem), typeof(HapticEffects),
            typeof(GlobalSocialGamingManager), typeof(GlobalInterstitialManager), typeof(GlobalVirtualCurrencyManager) };
        // Each listed manager type must have an instance in the loaded scene.
        Assert.All(managers, t => Assert.NotNull(UnityEngine.Object.FindObjectOfType(t)));
        // The social gaming manager's object carries 36 achievement components.
        Assert.Equal(36, UnityEngine.Object.FindObjectOfType<GlobalSocialGamingManager>().GetComponents<Achievement>().Length);

        // the first start's league roster is on disk; offline, the stored online settings stay
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "dfl_savedata.bin")));
        MonetarizationSaveData stored = new MonetarizationSaveData();
        MonetarizationSaveData msd = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
        // A new MonetarizationSaveData holds the defaults; without a download, the loaded values
        // equal them.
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
            // The roster is written into the run's save folder, which the second run shares, so it
            // can be compared there.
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
    public void TheOnlineSettingsLandInTheSaveDataAndSetTheRateMeTimeoutsAndTheAdWeights() => GameWorld.Run(() =>
    {
        // A local server answers for the settings host with the Settings text below.
        using (GameWorld.Server server = new GameWorld.Server("play.gamestudio.example", Settings))
        {
            // The download starts with the first scene and has the splash's time to finish (a real socket: real time).
            Program.LoadFirstScene();
            // Allows up to 5 seconds of real time for the server to answer, then 100 ms for the
            // response to be taken in before frames run.
            Assert.True(server.Answered.Wait(5000));
            Thread.Sleep(100);
            // Runs up to 1800 frames, 30 times 60, until the menu scene is loaded; the server is
            // disposed when the using block ends.
            for (int frame = 0; frame < 30 * 60 && Application.loadedLevelName != UserProfile.GetMenuSceneName(); frame++)
                Engine.Frame();
        }

        MonetarizationSaveData msd = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
        // Each save data field holds the number from the settings file, including the rewarded
        // AdColony weight of 7, which none of the module checks below look at.
        Assert.Equal(new[] { 600, 7200, 90000, 120, 3, 5, 6, 7, 8, 9 }, new[] { msd.ratemeTimeout0, msd.ratemeTimeout1, msd.ratemeTimeout2,
            msd.interstitialDelay, msd.interstitialWeightChartboost, msd.interstitialWeightAdmob, msd.interstitialWeightAdColony,
            msd.rewardedInterstitialWeightAdColony, msd.offerwallWeightSupersonic, msd.offerwallWeightSponsorpay });
        // the managers set up after the download hand the values on to the SDK's dialog, interstitial and offer wall modules
        var rateMe = galrerel.DialogManager.Instance.Modules["mnDialogRateMe0"].BackendData;
        // The SDK modules receive the values as strings, keyed by their own names.
        Assert.Equal(new[] { "600", "7200", "90000" }, new[] { rateMe["rateme.timeout.0"], rateMe["rateme.timeout.1"], rateMe["rateme.timeout.2"] });
        var interstitials = galrerel.InterstitialManager.Instance.Modules["mnIntersitialMeta0"].BackendData;
        // The interstitial weights are mapped per network: Admob 5, Chartboost 3, AdColony 6.
        Assert.Equal(new[] { "5", "3", "6" }, new[] { interstitials["mnIntersitialAdmob0.weight"], interstitials["mnIntersitialChartboost0.weight"], interstitials["mnIntersitialAdColony0.weight"] });
        var offerwalls = galrerel.VirtualCurrencyManager.Instance.Modules["mnOfferwallMeta0"].BackendData;
        // Sponsorpay takes 9 and Supersonic 8, the reverse of the order of the save data fields.
        Assert.Equal(new[] { "9", "8" }, new[] { offerwalls["mnOfferwallSponsorpay0.weight"], offerwalls["mnOfferwallSupersonicMoney0.weight"] });
        // The whole run, download included, records no faults.
        GameWorld.AssertNoFaultsSince(0);
    });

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
