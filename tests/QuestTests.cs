using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameWorld;

public class QuestTests
{
    const LevelConfigurations.LevelID Canyon01 = LevelConfigurations.LevelID.CANYON_LEVEL_01;

    /// <summary>
    /// The level's own scene is not written. Its parts that the quest code finds are made here as the scene
    /// holds them: the main camera, the LevelController with its three fishing zones (its Awake, which builds
    /// the whole level, does not run), and the HUD layer with the quest bar and the level info box it measures
    /// itself against.
    /// Private fields are set as the scene's inspector values.
    /// </summary>
    static HUDQuestInfoDisplay LoadLevelParts(LevelConfigurations.LevelID id)
    {
        Singleton<LevelManager>.SharedInstance().SetRunningLevel(id);

        MainCamera();
        Set(InactiveLevelController(), "fishingZoneManagers", new FishingZoneManager[3]);

        GameObject hudLayer = new GameObject("HUDLayer");
        Add(hudLayer, "NGUICenterTop");
        GameObject levelInfoParent = Add(Add(hudLayer, "NGUITopRight"), "LevelInfoParent");
        levelInfoParent.AddComponent<UIWidget>();
        Add(levelInfoParent, "LevelInfo").AddComponent<UISprite>();

        GameObject bar = Add(Add(hudLayer, "NGUITopLeft"), "NGUIQuestInfo");
        bar.SetActive(false);
        bar.AddComponent<UISprite>();
        bar.AddComponent<TweenPosition>();
        bar.AddComponent<UIButtonScale>();
        Add(bar, "NGUIQuestIcon").AddComponent<UISprite>();
        foreach (string label in new[] { "NGUIQuestProgress", "NGUIQuestAmount", "NGUIQuestProgressMax", "NGUIQuestText", "NGUIQuestHeadline" })
            Add(bar, label).AddComponent<UILabel>();
        Add(bar, "NGUIRewardContainer").AddComponent<UIWidget>();
        HUDQuestInfoDisplay display = bar.AddComponent<HUDQuestInfoDisplay>();
        Set(display, "levelInfoParent", levelInfoParent.GetComponent<UIWidget>());
        bar.SetActive(true);
        return display;
    }

    /// <summary>The carousel card of the selected level, as the select-level screen makes it.</summary>
    static CarouselItemLevel SelectedLevelItem(LevelConfigurations.LevelID id) => CarouselItemLevel.Create(CupConfig.CupID.CANYON, id, null);

    static string Label(Component display, string name) => display.transform.Find(name).GetComponent<UILabel>().text;

    /// <summary>A level start as the game makes it: LevelController's Awake and Start, then the level start's countdown.</summary>
    static QuestManager StartLevel(LevelConfigurations.LevelID id)
    {
        QuestSystem questSystem = Singleton<QuestSystem>.SharedInstance();
        questSystem.SelectNewQuest(id);
        questSystem.OnLevelStart(id);
        Engine.Frame();
        QuestManager questManager = questSystem.GetQuestManger(id);
        questManager.OnQuestStart();
        return questManager;
    }

    /// <summary>Levels started and ended until the quest picked is of the given type.</summary>
    static QuestManager StartLevelWithQuest(LevelConfigurations.LevelID id, Quest.QuestType type)
    {
        for (int level = 0; level < 50; level++)
        {
            QuestManager questManager = StartLevel(id);
            if (questManager.selectedQuest.type == type)
                return questManager;
            Singleton<QuestSystem>.SharedInstance().OnLevelEnd(id);
        }
        throw new Xunit.Sdk.XunitException("no " + type + " quest picked");
    }

    [Fact]
    public void ALevelQuestIsCountedToItsGoalAndPaysItsReward() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        PlayerSaveData player = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
        ItemManager items = Singleton<ItemManager>.SharedInstance();
        HUDQuestInfoDisplay display = LoadLevelParts(Canyon01);
        QuestSystem questSystem = Singleton<QuestSystem>.SharedInstance();
        QuestManager questManager = questSystem.GetQuestManger(Canyon01);

        // two levels played before: the customisation pools' cooldown is over (LevelResultsSPController's part)
        items.DecreasePoolLastItemWonCount();
        items.DecreasePoolLastItemWonCount();
        questSystem.SelectNewQuest(Canyon01);
        Quest quest = questManager.selectedQuest;
        ItemConfig reward = questManager.rewardItemConfig;
        PlayerSaveData.QuestData stored = player.GetQuestData(Canyon01);
        Assert.True(stored.active);
        Assert.Equal(quest.name, stored.prefabName + "(Clone)");
        Assert.Equal(reward.itemID, stored.itemID);
        Assert.False(items.GetItemUnlocked(reward.itemID));

        questSystem.OnLevelStart(Canyon01);
        Engine.Frame();
        questManager.OnQuestStart();
        Assert.True(questManager.isQuestActive);
        Assert.False(player.GetQuestData(Canyon01).active); // a running quest is not restored at the next start
        UILabel progress = display.transform.Find("NGUIQuestProgress").GetComponent<UILabel>();
        Assert.Equal(quest.desc, display.transform.Find("NGUIQuestText").GetComponent<UILabel>().text);
        Assert.Equal(quest.maxAmount.ToString(), display.transform.Find("NGUIQuestAmount").GetComponent<UILabel>().text);

        int money = player.money.GetAllInCents();
        for (int kill = 1; kill < quest.maxAmount; kill++)
            questManager.CountQuest();
        Assert.Equal((quest.maxAmount - 1).ToString(), progress.text);
        Assert.False(quest.questAchieved);
        Assert.Equal(money, player.money.GetAllInCents());

        questManager.CountQuest();
        Assert.True(quest.questAchieved);
        Assert.False(questManager.isQuestActive);
        Assert.True(items.GetItemUnlocked(reward.itemID));
        Assert.Equal(money + reward.priceInCents, player.money.GetAllInCents()); // the HUD's reward pays its price
        Assert.Equal(galrerel.Language.Get("T_QUEST_ACCOMPLISHED"), display.transform.Find("NGUIQuestText").GetComponent<UILabel>().text);

        questManager.AchieveQuest(); // the debug popup's achieve: paid once only
        Assert.Equal(money + reward.priceInCents, player.money.GetAllInCents());
        Engine.Run(10f);
        questSystem.OnLevelEnd(Canyon01);
    });

    [Fact]
    public void EachDifficultyPicksFromItsOwnPoolAndThePoolsForAllDifficulties() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        LoadLevelParts(Canyon01);
        DifficultyPathManager path = Singleton<DifficultyPathManager>.SharedInstance();
        var picked = new Dictionary<DifficultyPathManager.Difficulty, SortedSet<string>>();

        // EASY at the path's start, MEDIUM after 5 wins, HARD after 14
        foreach (int wins in new[] { 0, 5, 9 })
        {
            for (int win = 0; win < wins; win++)
                path.IncrementDifficultyPath();
            DifficultyPathManager.Difficulty difficulty = path.GetDifficulty();
            picked[difficulty] = new SortedSet<string>();
            for (int level = 0; level < 12; level++)
            {
                Quest quest = StartLevel(Canyon01).selectedQuest;
                picked[difficulty].Add(quest.type + " " + quest.maxAmount);
                Singleton<QuestSystem>.SharedInstance().OnLevelEnd(Canyon01);
            }
        }

        Assert.Equal(new[] { "COLLECT_AMOUNT 5", "KILL_WITH_COMBO 3" }, picked[DifficultyPathManager.Difficulty.EASY]);
        Assert.Equal(new[] { "KILL_AMOUNT 15", "KILL_WITH_COMBO 4" }, picked[DifficultyPathManager.Difficulty.MEDIUM]);
        Assert.Equal(new[] { "KILL_WITH_COMBO 5", "KILL_WITH_SUPERPOWER 8" }, picked[DifficultyPathManager.Difficulty.HARD]);
    });

    [Fact]
    public void AKillAtOnceQuestCountsOnlyKillsWithinItsResetTime() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        LoadLevelParts(Canyon01);
        QuestManager questManager = StartLevelWithQuest(Canyon01, Quest.QuestType.KILL_WITH_COMBO);
        Quest quest = questManager.selectedQuest;
        Assert.Equal(3f, quest.killAtOnceResetTime);

        // a quest fish killed, as FishController counts it
        void Kill() { questManager.CountQuest(); questManager.StartKillAtOnceTimer(); }

        Kill();
        Engine.Run(2f);
        Kill();
        Engine.Run(2.5f); // the first kill's time is up, but the second one's is not
        Assert.Equal(2, quest.currentQuestCount);
        Engine.Run(1f);
        Assert.Equal(0, quest.currentQuestCount);
        Assert.True(questManager.isQuestActive);

        for (int kill = 0; kill < quest.maxAmount; kill++)
        {
            Kill();
            Engine.Run(1f);
        }
        Assert.True(quest.questAchieved);
        Engine.Run(5f);
        Assert.Equal(quest.maxAmount, quest.currentQuestCount); // an achieved quest is not reset
    });

    [Fact]
    public void EveryLevelOfEveryCupHasAQuestManagerThatSelectsAQuest() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        QuestSystem questSystem = Singleton<QuestSystem>.SharedInstance();
        foreach (CupConfig cup in CupConfigurations.CreateCupConfigs())
            foreach (LevelConfigurations.LevelID id in cup.cupLevels)
            {
                questSystem.SelectNewQuest(id);
                Assert.True(questSystem.GetQuestManger(id)?.selectedQuest != null, id + " has no quest");
            }
    });

    [Fact]
    public void ALevelWithoutAQuestManagerIsPlayedWithoutAQuest() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        const LevelConfigurations.LevelID demo = LevelConfigurations.LevelID.DEMO_LEVEL_01;
        QuestSystem questSystem = Singleton<QuestSystem>.SharedInstance();

        questSystem.SelectNewQuest(demo);
        questSystem.OnLevelStart(demo);
        questSystem.OnLevelEnd(demo);

        Assert.Contains(Engine.Log, line => line.Contains("QuestSystem::GetQuestManger() QuestManager not available! id DEMO_LEVEL_01"));
        Assert.Null(Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.GetQuestData(demo));
    });

    [Fact]
    public void TheSelectLevelScreenShowsTheLevelsStoredQuestAndANewOneOnceItIsAchieved() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        PlayerSaveData player = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
        ItemManager items = Singleton<ItemManager>.SharedInstance();
        QuestSystem questSystem = Singleton<QuestSystem>.SharedInstance();
        QuestManager questManager = questSystem.GetQuestManger(Canyon01);
        // two levels played before: the customisation pools' cooldown is over, a quest pays a locked item
        items.DecreasePoolLastItemWonCount();
        items.DecreasePoolLastItemWonCount();

        // the level selected in the carousel (MenuScreenSelectScenario.OnCarouselItemSelected)
        MenuQuestDisplay display = MenuScenes.QuestDisplay(null);
        display.SetQuest(SelectedLevelItem(Canyon01));
        Quest quest = questManager.selectedQuest;
        ItemConfig reward = questManager.rewardItemConfig;
        Assert.False(items.GetItemUnlocked(reward.itemID));
        Assert.Equal(quest.desc, Label(display, "LabelDescription"));
        Assert.Equal(quest.maxAmount.ToString(), Label(display, "LabelAmount"));
        Assert.Same(reward.iconSprite, display.transform.Find("RewardIcon").GetComponent<UI2DSprite>().sprite2D);
        Assert.Equal("", Label(display, "LabelReward")); // only money shows an amount

        // the level is left before its quest starts: back in the menu, the stored quest and reward are shown again
        Object.Destroy(display.gameObject);
        LoadLevelParts(Canyon01);
        questSystem.OnLevelStart(Canyon01);
        Engine.Frame();
        questSystem.OnLevelEnd(Canyon01);
        display = MenuScenes.QuestDisplay(null);
        display.SetQuest(SelectedLevelItem(Canyon01));
        Assert.NotSame(quest, questManager.selectedQuest);
        Assert.Equal(quest.name, questManager.selectedQuest.name);
        Assert.Equal(reward.itemID, questManager.rewardItemConfig.itemID);
        Assert.Equal(quest.desc, Label(display, "LabelDescription"));

        // the quest is played to its goal: back in the menu, a new quest and reward are picked, stored and shown
        Object.Destroy(display.gameObject);
        quest = StartLevel(Canyon01).selectedQuest;
        questManager.AchieveQuest();
        Assert.True(items.GetItemUnlocked(reward.itemID));
        questSystem.OnLevelEnd(Canyon01);
        display = MenuScenes.QuestDisplay(null);
        display.SetQuest(SelectedLevelItem(Canyon01));
        Quest next = questManager.selectedQuest;
        Assert.NotSame(quest, next);
        Assert.False(next.questAchieved);
        Assert.NotEqual(reward.itemID, questManager.rewardItemConfig.itemID);
        Assert.True(player.GetQuestData(Canyon01).active);
        Assert.Equal(next.name, player.GetQuestData(Canyon01).prefabName + "(Clone)");
        Assert.Equal(next.desc, Label(display, "LabelDescription"));
        Assert.Equal(next.maxAmount.ToString(), Label(display, "LabelAmount"));
        Assert.Same(questManager.rewardItemConfig.iconSprite, display.transform.Find("RewardIcon").GetComponent<UI2DSprite>().sprite2D);

        // a level whose quest manager has quests turned off shows no quest box
        questManager.useQuests = false;
        display.SetQuest(SelectedLevelItem(Canyon01));
        Engine.Frame();
        Assert.True(display == null);
    });
}
