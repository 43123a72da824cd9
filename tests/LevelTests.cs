using System.Linq;
using UnityEngine;
using Xunit;
using static GameWorld;

public class LevelTests
{
    static SaveDataContainer Save => UserProfile.SharedInstance().GetSaveData();

    /// <summary>
    /// Frames with the player's hands until done: the arrow keys steer to the nearest dead fish of the zones floating at the surface,
    /// else, while a zone's clock runs, to a little before its nearest fish, else on to the right; the weapon button is pressed every
    /// half second.
    /// </summary>
    static void Sail(System.Func<bool> done, float maxSeconds)
    {
        for (int frame = 0; frame < maxSeconds * 60 && !done(); frame++)
        {
            Transform boat = LevelController.instance.boatController.transform;
            FishingZoneManager[] zones = Object.FindObjectsOfType<FishingZoneManager>();
            FishController floating = zones.SelectMany(z => z.GetComponentsInChildren<FishController>()).Where(f => f.GetFishState() == FishController.State.DEAD && !f.isCollected)
                .OrderBy(f => Mathf.Abs(f.transform.position.x - boat.position.x)).FirstOrDefault();
            FishController swimming = zones.Where(z => z.isZoneActive).SelectMany(z => z.GetComponentsInChildren<FishController>())
                .Where(f => f.GetFishState() != FishController.State.DEAD).OrderBy(f => Mathf.Abs(f.transform.position.x - boat.position.x)).FirstOrDefault();
            float x = floating != null ? floating.transform.position.x : swimming != null ? swimming.transform.position.x - 2.5f : float.MaxValue;
            Input.SetKey(KeyCode.RightArrow, x > boat.position.x + 0.5f);
            Input.SetKey(KeyCode.LeftArrow, x < boat.position.x - 0.5f);
            GameObject button = GameObject.Find("ButtonWeapon");
            if (button != null && frame % 30 < 2)
                button.SendMessage("OnPress", frame % 30 == 0, SendMessageOptions.RequireReceiver);
            Engine.Frame();
        }
        Input.SetKey(KeyCode.RightArrow, false);
        Input.SetKey(KeyCode.LeftArrow, false);
    }

    [Fact]
    public void ALevelIsPlayedFromTheStartPopupThroughItsZonesToTheGoalAndItsResultsBackToTheMenu() => GameWorld.Run(() =>
    {
        MenuScenes.Register();
        LevelScenes.Register("CANYON_Level_01", 2, () => GameObject.Find("LevelController").GetComponent<LevelController>().levelTimeMinutes = 1f);
        Boot();
        Save.tutorialSaveData.tutorialLevelFinished = true;
        Save.playerSaveData.analyticsQuestionWasShown = true;
        int logStart = Engine.Log.Count;

        // the menu's way to the start popup, whose Start loads the cup's level through LevelloadingScene
        for (int frame = 0; frame < 60 * 30 && GameObject.Find("Disclaimer") != null; frame++)
            Engine.Frame();
        Engine.Run(1f);
        foreach (string button in new[] { "ButtonStart_Touch", "ButtonForward", "ButtonForward", "ButtonForward", "ButtonStartLevel" })
        {
            Click(GameObject.Find(button));
            Engine.Run(1.5f);
            if (Object.FindObjectOfType<TutorialPopup>() is TutorialPopup hint)
            {
                Click(Child(hint, "ButtonClose"));
                Engine.Run(1f);
            }
        }
        Click(Child(Object.FindObjectOfType<PopupStartGame>(), "ButtonStart"));
        Engine.Run(2f);
        Assert.Equal("CANYON_Level_01", Application.loadedLevelName);
        LevelController level = LevelController.instance;
        PlayerID opponent = LeagueManager.SharedInstance().GetCurrentNPCOpponent(CupConfig.CupID.CANYON).playerID;

        // the countdown, then the player fishes the first zone throwing dynamite and waits past it until the opponent (the level's time
        // set to one minute, so that it comes soon) has fished it too: the HUD shows its score; then on through the second zone to the goal
        Sail(() => level.levelstartDone, 20f);
        Assert.True(level.levelstartDone);
        Sail(() => level.boatController.transform.position.x > LevelScenes.FirstZoneX + LevelScenes.ZoneWidth, 60f);
        LevelScenes.Wait(60f, () => GameObject.Find("OpponentScore") != null);
        Assert.True(int.Parse(GameObject.Find("OpponentScore").transform.Find("LabelScore").GetComponent<UILabel>().text) > 0);
        int centsAtGoal = 0; // what the level paid on the way (a quest's reward)
        Sail(() => { if (!level.levelresultsStarted) centsAtGoal = Player.money.GetAllInCents(); return level.levelresultsStarted; }, 60f);
        Assert.True(level.playerReachedGoal);
        int score = UserProfile.SharedInstance().GetCurrentLevelScore(), caught = UserProfile.SharedInstance().collectedLevelFish.Values.Sum();
        Assert.True(score > 0);

        // the results pay the score (stars spin the slot machine), count the catch, record the league match and the level's quest; their button goes back to the menu
        GameObject back = null;
        int paid = -1;
        for (int frame = 0; frame < 60 * 60 && back == null; frame++, Engine.Frame())
        {
            back = GameObject.Find("ButtonBackToMenu");
            if (frame % 60 == 0 && GameObject.Find("ButtonStopSlotmachine") is GameObject stop && stop.GetComponent<BoxCollider>().enabled)
                Click(stop);
            if (frame % 60 == 30 && paid < 0 && Object.FindObjectOfType<PopupSlotmachine>() is PopupSlotmachine prize)
            {
                paid = Player.money.GetAllInCents(); // the score is paid before the slot machine's prize
                Click(prize.transform.Find("PopupBackground/ButtonAccept").gameObject);
            }
        }
        Click(back);
        Engine.Run(3f);
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Equal(centsAtGoal + score, paid);
        Assert.True(Player.money.GetAllInCents() >= paid);
        Assert.Equal(caught, GlobalSocialGamingManager.SharedInstance().GetCurrentProgress(Achievement.AchievementType.ACHIEVEMENT_FROM_HELL));
        LeagueSaveData.LeagueMatchData match = Save.leagueSaveData.matchesList.Single();
        Assert.Equal((CupConfig.CupID.CANYON, score), (match.cupID, match.weightPlayer1));
        Assert.True(match.weightPlayer2 > 0);
        Assert.True(match.player2.IsEqualTo(opponent));
        Assert.Equal(LevelConfigurations.LevelID.CANYON_LEVEL_02, LevelManager.SharedInstance().GetCurrentCupLevel(CupConfig.CupID.CANYON));
        Assert.NotNull(Player.GetQuestData(LevelConfigurations.LevelID.CANYON_LEVEL_01));
        AssertNoFaultsSince(logStart);
    });

    [Fact]
    public void ALevelQuitBeforeTheGoalScoresNothingForItsCatch() => GameWorld.Run(() =>
    {
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        int logStart = Engine.Log.Count;
        Sail(() => UserProfile.SharedInstance().GetCurrentLevelScore() > 0, 30f);
        Assert.True(UserProfile.SharedInstance().GetCurrentLevelScore() > 0);
        int cents = Player.money.GetAllInCents();

        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame();
        Input.SetKey(KeyCode.Escape, false);
        Engine.Run(1f);
        Click(GameObject.Find("ButtonQuit"));
        Engine.Run(1f);
        Assert.True(level.levelresultsStarted);
        Assert.Equal(cents, Player.money.GetAllInCents());
        Assert.Equal((0, 0), (LeagueManager.SharedInstance().currentLevelStars, Save.leagueSaveData.matchesList.Single().weightPlayer1));
        AssertNoFaultsSince(logStart);
    });

    [Fact]
    public void APlayerWhoReachesTheGoalHavingCaughtNothingLosesOnScore() => GameWorld.Run(() =>
    {
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        int logStart = Engine.Log.Count;
        // no dynamite thrown: the opponent's catch drawn at the goal outweighs nothing, and the results show the loss
        LevelScenes.Steer(60f, () => level.levelresultsStarted);
        Assert.True(level.playerReachedGoal);
        Transform ui = GameObject.Find("NGUI_UI_Root").transform;
        UILabel header = Child(ui, "LabelHeader").GetComponent<UILabel>();
        LevelScenes.Wait(15f, () => header.text == galrerel.Language.Get("T_RESULT_YOULOSE"));
        Assert.Equal(galrerel.Language.Get("T_RESULT_YOULOSE"), header.text);
        Assert.Equal((0, 3), (LeagueManager.SharedInstance().currentLevelStars, LeagueManager.SharedInstance().currentOpLevelStars));
        LeagueSaveData.LeagueMatchData match = Save.leagueSaveData.matchesList.Single();
        Assert.Equal(0, match.weightPlayer1);
        Assert.True(match.weightPlayer2 > 0);
        Assert.Equal(match.weightPlayer2, int.Parse(Child(ui, "OpScale").transform.Find("LabelWeight").GetComponent<UILabel>().text));
        Assert.True(Child(ui, "DancingFishes").activeInHierarchy);
        Assert.False(Child(ui, "SlotMachine").activeInHierarchy);
        AssertNoFaultsSince(logStart);
    });
}
