using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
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
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Thread server = new Thread(() => Serve(listener, Encoding.UTF8.GetBytes(Settings))) { IsBackground = true };
        server.Start();
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST_MAP", "play.gamestudio.example=http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        try
        {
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
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST_MAP", null);
            listener.Stop();
        }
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

    /// <summary>Answers every request on the listener with the file, as a plain HTTP server.</summary>
    static void Serve(TcpListener listener, byte[] body)
    {
        try
        {
            while (true)
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    byte[] buffer = new byte[8192];
                    string request = "";
                    while (!request.Contains("\r\n\r\n"))
                        request += Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }
}
