using System.Linq;
using UnityEngine;
using Xunit;
using static GameWorld;

public class LevelTests
{
    static SaveDataContainer Save => UserProfile.SharedInstance().GetSaveData();

    /// <summary>
    /// Frames with the player's hands until done: the arrow keys steer to the nearest dead fish floating at the surface, else on to
    /// the right, and the weapon button is pressed every two seconds.
    /// </summary>
    static void Sail(System.Func<bool> done, float maxSeconds)
    {
        for (int frame = 0; frame < maxSeconds * 60 && !done(); frame++)
        {
            Transform boat = LevelController.instance.boatController.transform;
            FishController floating = Object.FindObjectsOfType<FishController>().Where(f => f.GetFishState() == FishController.State.DEAD && !f.isCollected)
                .OrderBy(f => Mathf.Abs(f.transform.position.x - boat.position.x)).FirstOrDefault();
            float x = floating != null ? floating.transform.position.x : float.MaxValue;
            Input.SetKey(KeyCode.RightArrow, x > boat.position.x + 0.5f);
            Input.SetKey(KeyCode.LeftArrow, x < boat.position.x - 0.5f);
            GameObject button = GameObject.Find("ButtonWeapon");
            if (button != null && frame % 120 < 2)
                button.SendMessage("OnPress", frame % 120 == 0, SendMessageOptions.RequireReceiver);
            Engine.Frame();
        }
        Input.SetKey(KeyCode.RightArrow, false);
        Input.SetKey(KeyCode.LeftArrow, false);
    }

    [Fact]
    public void ALevelIsPlayedFromTheStartPopupThroughItsZoneToTheGoalAndItsResultsBackToTheMenu() => GameWorld.Run(() =>
    {
        MenuScenes.Register();
        LevelScenes.Register("CANYON_Level_01");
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

        // the countdown, then the player sails through the zone throwing dynamite, and on to the goal
        Sail(() => level.levelstartDone, 20f);
        Assert.True(level.levelstartDone);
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
}
