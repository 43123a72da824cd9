using System.Linq;
using UnityEngine;
using Xunit;
using static GameWorld;

public class MenuSceneTests
{
    static string Text(string name) => GameObject.Find(name).GetComponent<UILabel>().text;

    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>Frames run until the condition holds, at most the given seconds.</summary>
    static void RunUntil(System.Func<bool> condition, float maxSeconds = 30f)
    {
        for (int frame = 0; frame < maxSeconds * 60 && !condition(); frame++)
            Engine.Frame();
        Assert.True(condition());
    }

    [Fact]
    public void AFirstStartShowsTheDisclaimerThenTheStartScreenWhoseStartLoadsTheTutorial() => GameWorld.Run(() =>
    {
        MenuScenes.Register();
        GameWorld.Boot();
        int logStart = Engine.Log.Count;
        Engine.Frame();
        Assert.Equal(galrerel.Language.Get("T_DISCLAIMER_DF_TEXT"), Text("LabelText"));
        Assert.Equal(galrerel.Language.Get("T_DISCLAIMER_DF_HEADER"), Text("LabelHeadline"));

        // the disclaimer scrolls up and ends on its own; the start screen then shows the logo and asks about analytics
        RunUntil(() => !Shown("Disclaimer"));
        Assert.True(UserProfile.SharedInstance().disclaimerShown);
        Assert.True(Shown("LOGO_DynamiteFishing/Logo"));
        Assert.True(Shown("ButtonStart_Touch"));
        RunUntil(() => Object.FindObjectOfType<AnalyticsPopup>() != null, 3f);
        Engine.Run(1f);
        Click(Object.FindObjectOfType<AnalyticsPopup>().transform.Find("ButtonOk").gameObject);
        Engine.Run(1f);

        // the tutorial is not done: Start loads it through the loading scene, which names it
        Click(GameObject.Find("ButtonStart_Touch"));
        Engine.Frame();
        Assert.Equal("LevelloadingScene", Application.loadedLevelName);
        Engine.Frame();
        Assert.Equal(galrerel.Language.Get("T_LEVELNAME_TUTORIAL"), Text("LabelLevelname"));
        RunUntil(() => Application.loadedLevelName == "TUTORIAL_Level", 3f);
        AssertNoFaultsSince(logStart);
    });

    static SaveDataContainer Save => UserProfile.SharedInstance().GetSaveData();

    /// <summary>The start as host/ makes it, for a player who has played the tutorial and answered the analytics question.</summary>
    static void BootReturningPlayer()
    {
        MenuScenes.Register();
        GameWorld.Boot();
        Save.tutorialSaveData.tutorialLevelFinished = true;
        Save.playerSaveData.analyticsQuestionWasShown = true;
    }

    /// <summary>A click on the screen's button once its panels are in, then the screen's own transition.</summary>
    static void ClickWhenIn(string button)
    {
        Engine.Run(1f);
        Click(GameObject.Find(button));
        Engine.Run(1f);
    }

    static void CloseTutorialPopup()
    {
        TutorialPopup popup = Object.FindObjectOfType<TutorialPopup>();
        Assert.NotNull(popup);
        Click(Child(popup, "ButtonClose"));
        Engine.Run(1f);
    }

    static MenuScreenBase CurrentScreen => Object.FindObjectOfType<DFLMenuManager>().currentMenuScreen;

    [Fact]
    public void AReturningPlayerGoesThroughTheScreensToTheStartPopupWhoseStartLoadsTheCupsLevel() => GameWorld.Run(() =>
    {
        BootReturningPlayer();
        int logStart = Engine.Log.Count;
        RunUntil(() => !Shown("Disclaimer"));
        ClickWhenIn("ButtonStart_Touch");
        Assert.IsType<MenuScreenSelectScenario>(CurrentScreen);
        CloseTutorialPopup();

        // the carousel holds the five cups, each card showing its cup's current level; the boxes show the first cup's rank and quest
        LevelManager levels = LevelManager.SharedInstance();
        LeagueManager league = LeagueManager.SharedInstance();
        CarouselItemLevel[] cards = CurrentScreen.GetComponentsInChildren<CarouselItemLevel>();
        Assert.Equal(5, cards.Length);
        foreach (CarouselItemLevel card in cards)
        {
            LevelConfig level = levels.GetLevelConfig(levels.GetCurrentCupLevel(card.cupID));
            Assert.Equal(level.levelID, card.itemID);
            Assert.Equal(level.levelName, Child(card, "LabelLevelname").GetComponent<UILabel>().text);
            Assert.Equal(league.GetCupConfig(card.cupID).cupName, Child(card, "LabelScenarioname").GetComponent<UILabel>().text);
            Assert.Equal("1/5", Child(card, "LabelLevelIndex").GetComponent<UILabel>().text);
            Assert.Equal(level.levelPreviewGFX, Child(card, "LevelIcon").GetComponent<UISprite>().spriteName);
        }
        Assert.Equal(CupConfig.CupID.CANYON, ((MenuScreenSelectScenario)CurrentScreen).GetSelectedCarouselItem().cupID);
        Assert.Equal("(-)", Text("LabelRank"));
        Assert.Equal(Save.playerSaveData.leaguePlayerConfig.playerName, Text("LabelPlayerName"));
        Assert.Equal(QuestSystem.SharedInstance().GetQuestManger(LevelConfigurations.LevelID.CANYON_LEVEL_01).selectedQuest.desc, Text("LabelDescription"));
        Click(GameObject.Find("ButtonShowRankDisplay"));
        Engine.Run(1f);
        RankDisplayPopup rank = Object.FindObjectOfType<RankDisplayPopup>();
        Assert.Contains(rank.GetComponentsInChildren<MenuRankItem>(), r => r.GetPlayerID().IsEqualTo(Save.playerSaveData.leaguePlayerConfig.playerID));
        Click(Child(rank, "ButtonBack"));
        Engine.Run(1f);
        Assert.True(rank == null);

        // forward through the character, boat and equip screens to the start popup
        ClickWhenIn("ButtonForward");
        Assert.IsType<MenuScreenSelectCharacter>(CurrentScreen);
        ClickWhenIn("ButtonForward");
        Assert.IsType<MenuScreenSelectBoat>(CurrentScreen);
        ClickWhenIn("ButtonForward");
        Assert.IsType<MenuScreenEquipWeapons>(CurrentScreen);
        ClickWhenIn("ButtonStartLevel");
        PopupStartGame start = Object.FindObjectOfType<PopupStartGame>();
        Assert.NotNull(start);
        Click(Child(start, "ButtonStart"));
        RunUntil(() => Application.loadedLevelName == "LevelloadingScene", 1f);
        Engine.Frame();
        LevelConfig canyon = LevelManager.SharedInstance().GetLevelConfig(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        Assert.Equal(canyon.levelName, Text("LabelLevelname"));
        Assert.Equal(canyon.levelPreviewGFX, GameObject.Find("Picture").GetComponent<UISprite>().spriteName);
        RunUntil(() => Application.loadedLevelName == canyon.levelFilename, 3f);
        AssertNoFaultsSince(logStart);
    });
}
