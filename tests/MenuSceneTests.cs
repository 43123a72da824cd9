/*
 * Drives the menu scene through the GameWorld harness by feeding it clicks, key presses and
 * frames, then checking the objects it finds by name, the profile's singletons and the save data.
 * Most tests register the menu scenes and boot, or use BootReturningPlayer, which marks the
 * tutorial and the analytics question as done. They then walk the screens with RunUntil,
 * ClickWhenIn, Press and OpensPopup, which wrap frame stepping in condition loops or fixed waits.
 * Each test takes logStart after its setup and ends with AssertNoFaultsSince, so only log entries
 * from its own steps count. The home screen test uses two Run sessions on one save folder, so the
 * second reads back what the first saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GameWorld;

public class MenuSceneTests
{
    /// <summary>
    /// GameObject.Find yields null for a missing object, so the member call then throws; a missing
    /// label fails the test with an exception rather than an assertion message.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<UILabel>().text;

    /// <summary>
    /// Names may also be hierarchy paths such as "LOGO_DynamiteFishing/Logo".
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>Frames run until the condition holds, at most the given seconds.</summary>
    static void RunUntil(System.Func<bool> condition, float maxSeconds = 30f)
    {
        // The budget assumes 60 frames a second: the default 30 seconds gives 1800 frames, and 3f
        // gives 180. The condition is checked before each frame, so a condition that already holds
        // runs no frame at all.
        for (int frame = 0; frame < maxSeconds * 60 && !condition(); frame++)
            Engine.Frame();
        // The condition is evaluated once more after the loop, so running out of frames fails the
        // test here instead of letting it carry on with a later, less clear failure.
        Assert.True(condition());
    }

    [Fact]
    public void AFirstStartShowsTheDisclaimerThenTheStartScreenWhoseStartLoadsTheTutorial() => GameWorld.Run(() =>
    {
        // Registration comes before Boot, in the same order BootReturningPlayer uses.
        MenuScenes.Register();
        GameWorld.Boot();
        // logStart is taken after Boot, so anything logged while booting is not checked.
        int logStart = Engine.Log.Count;
        // The labels are read only after a single frame has run.
        Engine.Frame();
        Assert.Equal(galrerel.Language.Get("T_DISCLAIMER_DF_TEXT"), Text("LabelText"));
        Assert.Equal(galrerel.Language.Get("T_DISCLAIMER_DF_HEADER"), Text("LabelHeadline"));
        // GetChild(0) throws for a spot without children, so every MenuWorldSpot is expected to
        // have at least one; exactly three of them must carry a child named with the "WORLD_"
        // prefix.
        Assert.Equal(3, Object.FindObjectsOfType<MenuWorldSpot>().Count(spot => spot.transform.GetChild(0).name.StartsWith("WORLD_"))); // the backdrop

        // the disclaimer scrolls up and ends on its own; the start screen then shows the logo and asks about analytics
        RunUntil(() => !Shown("Disclaimer"));
        // This flag is set once the disclaimer has ended on its own, with no click from the test.
        Assert.True(UserProfile.SharedInstance().disclaimerShown);
        Assert.True(Shown("LOGO_DynamiteFishing/Logo"));
        Assert.True(Shown("ButtonStart_Touch"));
        // This fresh profile has not answered the analytics question, so the popup is awaited for
        // at most 180 frames.
        RunUntil(() => Object.FindObjectOfType<AnalyticsPopup>() != null, 3f);
        Engine.Run(1f);
        Click(Object.FindObjectOfType<AnalyticsPopup>().transform.Find("ButtonOk").gameObject);
        Engine.Run(1f);

        // the tutorial is not done: Start loads it through the loading scene, which names it
        Click(GameObject.Find("ButtonStart_Touch"));
        // One frame after the click, the loaded scene is already the loading scene; the level name
        // label is read a frame later, and the tutorial scene must follow within three seconds.
        Engine.Frame();
        Assert.Equal("LevelloadingScene", Application.loadedLevelName);
        Engine.Frame();
        Assert.Equal(galrerel.Language.Get("T_LEVELNAME_TUTORIAL"), Text("LabelLevelname"));
        RunUntil(() => Application.loadedLevelName == "TUTORIAL_Level", 3f);
        AssertNoFaultsSince(logStart);
    });

    /// <summary>
    /// The expression body re-reads the profile's save container on each access, so it reflects
    /// whatever Boot has loaded.
    /// </summary>
    static SaveDataContainer Save => UserProfile.SharedInstance().GetSaveData();

    /// <summary>The start as host/ makes it, for a player who has played the tutorial and answered the analytics question.</summary>
    static void BootReturningPlayer()
    {
        MenuScenes.Register();
        GameWorld.Boot();
        // Both flags are set before any frame runs, so the menu's first frames already see this
        // player as returning.
        Save.tutorialSaveData.tutorialLevelFinished = true;
        Save.playerSaveData.analyticsQuestionWasShown = true;
    }

    /// <summary>A click on the screen's button once its panels are in, then the screen's own transition.</summary>
    static void ClickWhenIn(string button)
    {
        // Both waits are fixed rather than conditions: the button must exist after one second of
        // frames, and the screen's transition must finish within the next second.
        Engine.Run(1f);
        Click(GameObject.Find(button));
        Engine.Run(1f);
    }

    static void CloseTutorialPopup()
    {
        TutorialPopup popup = Object.FindObjectOfType<TutorialPopup>();
        // This fails with a clear message when the screen just entered opened no tutorial popup.
        Assert.NotNull(popup);
        Click(Child(popup, "ButtonClose"));
        Engine.Run(1f);
    }

    /// <summary>A key held for a frame, then the carousel's move to the next item.</summary>
    static void Press(KeyCode key)
    {
        // The key is down for exactly one frame and released before the two seconds that the
        // carousel's move gets.
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
        Engine.Run(2f);
    }

    /// <summary>
    /// The property is evaluated afresh on each access, so it follows the manager's current screen
    /// after every transition.
    /// </summary>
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
        // Only the cards under the current screen are taken, so cards on other screens are not
        // counted.
        CarouselItemLevel[] cards = CurrentScreen.GetComponentsInChildren<CarouselItemLevel>();
        Assert.Equal(5, cards.Length);
        foreach (CarouselItemLevel card in cards)
        {
            // The expected values come from LevelManager and LeagueManager, so the checks follow
            // the configuration rather than fixed names.
            LevelConfig level = levels.GetLevelConfig(levels.GetCurrentCupLevel(card.cupID));
            Assert.Equal(level.levelID, card.itemID);
            Assert.Equal(level.levelName, Child(card, "LabelLevelname").GetComponent<UILabel>().text);
            Assert.Equal(league.GetCupConfig(card.cupID).cupName, Child(card, "LabelScenarioname").GetComponent<UILabel>().text);
            // Each cup's card shows "1/5" because no cup has advanced past its first level in this
            // profile.
            Assert.Equal("1/5", Child(card, "LabelLevelIndex").GetComponent<UILabel>().text);
            Assert.Equal(level.levelPreviewGFX, Child(card, "LevelIcon").GetComponent<UISprite>().spriteName);
        }
        Assert.Equal(CupConfig.CupID.CANYON, ((MenuScreenSelectScenario)CurrentScreen).GetSelectedCarouselItem().cupID);
        // "(-)" is the rank this profile's label shows on this screen.
        Assert.Equal("(-)", Text("LabelRank"));
        Assert.Equal(Save.playerSaveData.leaguePlayerConfig.playerName, Text("LabelPlayerName"));
        Assert.Equal(QuestSystem.SharedInstance().GetQuestManger(LevelConfigurations.LevelID.CANYON_LEVEL_01).selectedQuest.desc, Text("LabelDescription"));
        Click(GameObject.Find("ButtonShowRankDisplay"));
        Engine.Run(1f);
        RankDisplayPopup rank = Object.FindObjectOfType<RankDisplayPopup>();
        // Passes if at least one row of the rank list belongs to the player's own ID.
        Assert.Contains(rank.GetComponentsInChildren<MenuRankItem>(), r => r.GetPlayerID().IsEqualTo(Save.playerSaveData.leaguePlayerConfig.playerID));
        Click(Child(rank, "ButtonBack"));
        Engine.Run(1f);
        // Unity's overloaded == treats a destroyed object as null, so this checks that Back
        // destroyed the popup, not only that it was hidden.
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
        // The loading scene must follow within 60 frames; its labels are read one frame later, and
        // the level's own scene, named by levelFilename, must be loaded within three seconds.
        RunUntil(() => Application.loadedLevelName == "LevelloadingScene", 1f);
        Engine.Frame();
        LevelConfig canyon = LevelManager.SharedInstance().GetLevelConfig(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        Assert.Equal(canyon.levelName, Text("LabelLevelname"));
        Assert.Equal(canyon.levelPreviewGFX, GameObject.Find("Picture").GetComponent<UISprite>().spriteName);
        RunUntil(() => Application.loadedLevelName == canyon.levelFilename, 3f);
        AssertNoFaultsSince(logStart);
    });

    [Fact]
    public void OnTheCharacterScreenTheArrowKeysSelectAnotherCharacterWhoseSelectionSoundsWithoutAFault() => GameWorld.Run(() =>
    {
        BootReturningPlayer();
        RunUntil(() => !Shown("Disclaimer"));
        ClickWhenIn("ButtonStart_Touch");
        CloseTutorialPopup();
        ClickWhenIn("ButtonForward");
        Assert.IsType<MenuScreenSelectCharacter>(CurrentScreen);
        // logStart is taken here so that only faults from the key press and the new selection are
        // checked, not those from reaching the screen.
        int logStart = Engine.Log.Count;
        CarouselController carousel = CurrentScreen.GetComponentInChildren<CarouselController>();
        // itemID is typed object, and Assert.NotEqual compares with Equals, so boxed enum values
        // are compared by value.
        object first = carousel.GetSelectedItem().itemID;

        Press(KeyCode.RightArrow);
        CarouselItemCharacter card = (CarouselItemCharacter)carousel.GetSelectedItem();
        Assert.NotEqual(first, card.itemID);
        AssertNoFaultsSince(logStart);
    });

    [Fact]
    public void TheHomeScreenListsTheAchievementsWithTheirSavedProgressAndTheCatchesOfFame()
    {
        // One folder serves both sessions, so the second boots from the save the first wrote.
        string folder = GameWorld.NewSaveFolder();
        GameWorld.Run(() =>
        {
            // This session only prepares save data, so no scenes are registered before booting.
            GameWorld.Boot();
            GlobalSocialGamingManager.SharedInstance().SetAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_FROM_HELL, 333);
            Save.itemSaveData.SetCatchesOfFame(ItemConfigurations.WallOfFameCollection.PIRANHA, new System.DateTime(2016, 7, 9).ToBinary());
            // Saving before this session ends is what lets the next session read the progress and
            // the catch back.
            Save.Save();
        }, folder);

        GameWorld.Run(() =>
        {
            BootReturningPlayer();
            int logStart = Engine.Log.Count;
            RunUntil(() => !Shown("Disclaimer"));
            ClickWhenIn("ButtonStart_Touch");
            CloseTutorialPopup();
            ClickWhenIn("ButtonEnterHomeScreen");
            Assert.IsType<MenuScreenHome>(CurrentScreen);
            CloseTutorialPopup();

            // one row an achievement, each with the progress read back from the save
            GlobalSocialGamingManager social = GlobalSocialGamingManager.SharedInstance();
            MenuAchievementItem[] rows = Object.FindObjectOfType<MenuAchievementsDisplay>().GetComponentsInChildren<MenuAchievementItem>();
            // The value of MAX, cast to int, serves as the count of achievement types: one row for
            // each.
            Assert.Equal((int)Achievement.AchievementType.MAX, rows.Length);
            Achievement fromHell = social.GetAchievement(Achievement.AchievementType.ACHIEVEMENT_FROM_HELL);
            // Single throws unless exactly one row carries the achievement's headline, so
            // duplicated or missing rows fail here.
            GameObject row = rows.Select(r => r.gameObject).Single(r => Child(r.transform, "LabelName").GetComponent<UILabel>().text == fromHell.GetHeaderline());
            Assert.Equal(fromHell.GetDescription(), Child(row.transform, "LabelDescription").GetComponent<UILabel>().text);
            Assert.Equal("50%", Child(row.transform, "LabelProgress").GetComponent<UILabel>().text);
            Assert.Equal(0.5f, Child(row.transform, "ProgressDisplay").GetComponent<UISprite>().fillAmount);
            // Apart from the achievement set above, every row shows "0%".
            Assert.Equal(rows.Length - 1, rows.Count(r => Child(r.transform, "LabelProgress").GetComponent<UILabel>().text == "0%"));
            Click(GameObject.Find("ButtonEnterOnlineAchievements"));    // signs the player in to the online service
            // A non-null active player after the click shows that the button signed the player in.
            Assert.NotNull(galrerel.SocialGamingManager.Instance.GetActivePlayer(null));

            // the catches of fame: the one caught shows its name and date, the others are black shapes
            ClickWhenIn("ButtonEnterCatchesOfFame");
            CloseTutorialPopup();
            MenuCatchesOfFameItem[] plates = Object.FindObjectOfType<MenuCatchesOfFameDisplay>().GetComponentsInChildren<MenuCatchesOfFameItem>();
            // Of the 28 plates, Assert.Single below requires exactly one to have its name label
            // enabled.
            Assert.Equal(28, plates.Length);
            ItemConfig piranha = ItemManager.SharedInstance().GetItemConfig(ItemConfigurations.WallOfFameCollection.PIRANHA);
            UILabel[] caught = plates.Select(p => Child(p, "LabelItemName").GetComponent<UILabel>()).Where(l => l.enabled).ToArray();
            Assert.Equal(galrerel.Language.Get(piranha.itemNameMacro), Assert.Single(caught).text);
            // The date label may be written day first or month first, so the check holds under
            // either culture's format.
            Assert.Contains(Child(caught[0].transform.parent, "LabelDate").GetComponent<UILabel>().text, new[] { "09-07-2016", "07-09-2016" });
            // 27 black icons: every plate except the one caught.
            Assert.Equal(27, plates.Count(p => Child(p, "Icon").GetComponent<UISprite>().color == Color.black));

            // the leaderboards button offers the two boards
            Click(GameObject.Find("ButtonEnterOnlineLeaderboard"));
            Engine.Run(1f);
            OnlineLeaderboardSelectionPopup boards = Object.FindObjectOfType<OnlineLeaderboardSelectionPopup>();
            Assert.Equal(galrerel.Language.Get("T_CONTROLLER_ONLINE_LEADERBOARDS_GOOGLE"), Child(boards, "LabelTitle").GetComponent<UILabel>().text);
            Click(Child(boards, "ButtonLeaderboardGoldTrophys"));       // sends the trophy count before it shows the board
            // The presence of this key in Scores shows that the trophy count was sent when the
            // board's button was clicked.
            Assert.True(galrerel.SocialGamingManager.Instance.Scores.ContainsKey("grp.com.hg.dfwg.leaderboard.gold.trophy.count"));
            Click(Child(boards, "ButtonBack"));
            Engine.Run(1f);
            // As with the rank popup, == null holds only once the popup has been destroyed.
            Assert.True(boards == null);
            AssertNoFaultsSince(logStart);
        }, folder);
    }

    [Fact]
    public void BackFromALevelTheMenuOpensOnTheScenarioScreenAfterItsTransitionAndTurnsTheCupsCardToItsNewLevel() => GameWorld.Run(() =>
    {
        BootReturningPlayer();
        RunUntil(() => !Shown("Disclaimer"));
        LevelManager levels = LevelManager.SharedInstance();
        LevelConfig played = levels.GetLevelConfig(levels.GetCurrentCupLevel(CupConfig.CupID.CANYON));
        LeagueManager.SharedInstance().SetSelectedCup(CupConfig.CupID.CANYON);      // the start popup's Start
        // The level is loaded directly, skipping the menu's screens; the scene loaded must then be
        // the one named by levelFilename.
        levels.LoadLevel(played.levelID);
        RunUntil(() => Application.loadedLevelName == played.levelFilename, 3f);
        int logStart = Engine.Log.Count;

        // the level's start and its results' way back to the menu (the level scene's parts)
        LeagueManager.SharedInstance().UpdateSaveDataOnLevelStart();
        QuestSystem.SharedInstance().OnLevelEnd(played.levelID);
        levels.OnExitLevel();
        Save.Save();
        Application.LoadLevel("MenuloadingScene");
        Engine.Frame();
        Assert.Equal("MenuloadingScene", Application.loadedLevelName);
        // The menu scene must follow the loading scene within 120 frames.
        RunUntil(() => Application.loadedLevelName == "MenuScene", 2f);

        // the transition overlay holds the menu for two seconds; no disclaimer this time
        Engine.Frame();
        Assert.False(Shown("Disclaimer"));
        Assert.True(GameObject.Find("SceneTransitionOverlay").GetComponent<UISprite>().enabled);
        // Time stands still while the overlay covers the menu; 2.5 seconds later the overlay is
        // off and timeScale is back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.IsType<MenuScreenSelectScenario>(CurrentScreen);
        Engine.Run(2.5f);
        Assert.False(GameObject.Find("SceneTransitionOverlay").GetComponent<UISprite>().enabled);
        Assert.Equal(1f, Time.timeScale);

        // the cup's card is selected and turns from the level played to the next one
        CarouselItemLevel card = ((MenuScreenSelectScenario)CurrentScreen).GetSelectedCarouselItem();
        LevelConfig next = levels.GetLevelConfig(levels.GetCurrentCupLevel(CupConfig.CupID.CANYON));
        // Comparing tuples checks cup and level in one assertion and shows both in its message.
        Assert.Equal((CupConfig.CupID.CANYON, next.levelID), (card.cupID, card.itemID));
        Assert.Equal(next.levelName, Child(card, "CurrentLevelParent").transform.Find("LabelLevelname").GetComponent<UILabel>().text);
        Assert.Equal(played.levelName, Child(card, "OldLevelParent").transform.Find("LabelLevelname").GetComponent<UILabel>().text);
        // The old level's panel is visible at first and hidden two seconds later, after which no
        // new cup level is flagged as available.
        Assert.True(Child(card, "OldLevelParent").activeSelf);
        Engine.Run(2f);
        Assert.False(Child(card, "OldLevelParent").activeSelf);
        Assert.False(levels.GetIsNewCupLevelAvailable());
        AssertNoFaultsSince(logStart);
    });

    /// <summary>A popup that the click opened, closed with its own button.</summary>
    static void OpensPopup<T>(string button, string close) where T : PopupBase
    {
        Click(GameObject.Find(button));
        Engine.Run(1f);
        T popup = Object.FindObjectOfType<T>();
        Assert.NotNull(popup);
        // The count of one while the popup is open and zero after its own button shows that each
        // popup opened alone and left nothing open behind it.
        Assert.Equal(1, PopupManager.SharedInstance().GetPopupsActiveCount());
        Click(Child(popup, close));
        Engine.Run(1f);
        Assert.Equal(0, PopupManager.SharedInstance().GetPopupsActiveCount());
    }

    [Fact]
    public void TheStartScreensButtonsOpenTheOptionsSocialAndHelpPopupsAndBackAsksToExit() => GameWorld.Run(() =>
    {
        BootReturningPlayer();
        int logStart = Engine.Log.Count;
        RunUntil(() => !Shown("Disclaimer"));
        Engine.Run(1f);
        // The three popups are opened and closed in turn, each starting from a screen with no
        // popup active.
        OpensPopup<OptionsPopupTouch>("ButtonOptions_Touch", "ButtonBack");
        OpensPopup<SocialPopup>("ButtonSocial_Touch", "ButtonBack");
        OpensPopup<TutorialPopup>("ButtonHelp_Touch", "ButtonClose");

        // the device's back key: the exit question, whose cancel keeps the game running
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame();
        Input.SetKey(KeyCode.Escape, false);
        Engine.Run(1f);
        ExitGamePopup exit = Object.FindObjectOfType<ExitGamePopup>();
        Assert.NotNull(exit);
        Click(Child(exit, "ButtonCancel"));
        Engine.Run(1f);
        Assert.True(exit == null);
        // Cancel must leave no quit request, and the start screen must still be current.
        Assert.False(Engine.QuitRequested);
        Assert.IsType<MenuScreenStart>(CurrentScreen);
        AssertNoFaultsSince(logStart);
    });

    [Fact]
    public void AFinishedCupShowsItsRankingOnTheScenarioScreenAndItsBackPaysTheTrophy() => GameWorld.Run(() =>
    {
        BootReturningPlayer();
        // The finished cup is written into the save before any frame runs, so the scenario screen
        // opens its ranking at once.
        Save.leagueSaveData.finishedCupID = CupConfig.CupID.CANYON;
        Save.leagueSaveData.finishedCupRank = 1;
        int logStart = Engine.Log.Count;
        RunUntil(() => !Shown("Disclaimer"));
        ClickWhenIn("ButtonStart_Touch");
        RankDisplayPopup ranking = Object.FindObjectOfType<RankDisplayPopup>();
        Assert.NotNull(ranking);
        // No tutorial popup appears while the cup's ranking is open.
        Assert.Null(Object.FindObjectOfType<TutorialPopup>());
        Click(Child(ranking, "ButtonBack"));
        Engine.Run(1f);
        PopupCupReward reward = Object.FindObjectOfType<PopupCupReward>();
        // With finishedCupRank set to 1, the reward shows the gold trophy sprite.
        Assert.Equal("icon_big_trophy_gold", reward.transform.Find("PopupBackground/Trophy").GetComponent<UISprite>().spriteName);
        Click(reward.transform.Find("PopupBackground/ButtonAccept").gameObject);
        Engine.Run(1f);
        // Accepting resets finishedCupID to _UNKOWN in the save.
        Assert.Equal(CupConfig.CupID._UNKOWN, Save.leagueSaveData.finishedCupID);
        AssertNoFaultsSince(logStart);
    });

    [Fact]
    public void OnTheCharacterCustomisationTheArrowKeysPutOnAndSaveWonGlassesAndOnlyShowLockedOnes() => GameWorld.Run(() =>
    {
        BootReturningPlayer();
        // The item is unlocked before the menu runs any frame, so the glasses carousel already
        // lists it as won.
        ItemManager.SharedInstance().SendMessageItemUnlockedByItemID(ItemConfigurations.CharacterCustomization.GLASSES_15);   // a quest's reward
        RunUntil(() => !Shown("Disclaimer"));
        ClickWhenIn("ButtonStart_Touch");
        CloseTutorialPopup();
        ClickWhenIn("ButtonForward");
        int logStart = Engine.Log.Count;
        MenuScreenSelectCharacter screen = (MenuScreenSelectCharacter)CurrentScreen;
        // The character object is taken from the selected card; its parent is kept so the return
        // to the card can be checked by reference.
        GameObject character = ((CarouselItemCharacter)screen.GetComponentInChildren<CarouselController>().GetSelectedItem()).characterObject;
        CharacterConfig.CharacterID id = character.GetComponent<CharacterConfig>().characterID;
        Transform card = character.transform.parent;
        Sprite pair = ItemManager.SharedInstance().GetItemConfig(ItemConfigurations.CharacterCustomization.GLASSES_15).iconSprite;
        // Worn and Saved are local functions, so each call reads the current sprite and saved item
        // rather than a value captured earlier.
        Sprite Worn() => CharCustomizationManager.SharedInstance().GetCustomizationPoint(character, CharCustomizationManager.CharCustomGroupID.GLASSES).GetComponent<SpriteRenderer>().sprite;
        ItemConfigurations.CharacterCustomization Saved() => Save.characterSaveData.GetCustomizationItem(id, CharCustomizationManager.CharCustomGroupID.GLASSES);

        // the character jumps off its card; the glasses' carousel starts on none, and the arrow keys put on the won pair
        ClickWhenIn("ButtonEnterCharCustom");
        // Entering the customisation moves the character from its card to the screen itself.
        Assert.Same(screen.transform, character.transform.parent);
        ClickWhenIn("ButtonCustomGroupGlasses");
        CarouselController glasses = screen.GetComponentInChildren<CarouselController>();
        Assert.Equal("CarouselWidgetCharCustomGlasses", glasses.name);
        // The carousel starts on UNKOWN, which stands for no glasses.
        Assert.Equal(ItemConfigurations.CharacterCustomization.UNKOWN, glasses.GetSelectedItem().itemID);
        Press(KeyCode.RightArrow);
        // A single right press moves from none to the won pair, and it is both saved and put on
        // without any confirm click.
        Assert.Equal(ItemConfigurations.CharacterCustomization.GLASSES_15, Saved());
        Assert.Same(pair, Worn());

        // the next pair is locked: shown in the carousel with its unlock button, neither put on nor saved
        Press(KeyCode.RightArrow);
        // itemID is typed object, so it is cast to compare it inside the tuple together with the
        // locked flag.
        Assert.Equal((ItemConfigurations.CharacterCustomization.GLASSES_3, true), ((ItemConfigurations.CharacterCustomization)glasses.GetSelectedItem().itemID, glasses.GetSelectedItem().locked));
        Assert.True(Shown("ButtonUnlockCharCustomItem_ControllerOnly"));
        // Landing on the locked pair changes neither the saved item nor the worn sprite.
        Assert.Equal(ItemConfigurations.CharacterCustomization.GLASSES_15, Saved());
        Assert.Same(pair, Worn());

        // back: the character is on its card again, wearing the saved pair
        ClickWhenIn("ButtonBack");
        // After Back the custom screen is off, and the character is parented to its original card
        // again, still wearing the saved pair.
        Assert.False(screen.customScreenActive);
        Assert.Same(card, character.transform.parent);
        Assert.Same(pair, Worn());
        AssertNoFaultsSince(logStart);
    });

    [Fact]
    public void OnTheBoatCustomisationTheArrowKeysPutOnAndSaveAWonStarboardPartAndOnlyShowLockedOnes() => GameWorld.Run(() =>
    {
        BootReturningPlayer();
        // The part is unlocked before any frame runs, just as the glasses are in the character
        // test.
        ItemManager.SharedInstance().SendMessageItemUnlockedByItemID(ItemConfigurations.BoatCustomization.STARBOARD_ANCHORMETAL);   // a quest's reward
        RunUntil(() => !Shown("Disclaimer"));
        ClickWhenIn("ButtonStart_Touch");
        CloseTutorialPopup();
        ClickWhenIn("ButtonForward");
        // Two forward clicks pass the character screen and reach the boat screen.
        ClickWhenIn("ButtonForward");
        int logStart = Engine.Log.Count;
        MenuScreenSelectBoat screen = (MenuScreenSelectBoat)CurrentScreen;
        GameObject boat = ((CarouselItemBoat)screen.GetComponentInChildren<CarouselController>().GetSelectedItem()).boatObject;
        BoatConfig.BoatID id = boat.GetComponent<BoatConfig>().boatID;
        Transform card = boat.transform.parent;
        Sprite Worn() => BoatCustomizationManager.SharedInstance().GetCustomizationPoint(boat, BoatCustomizationManager.BoatCustomGroupID.STARBOARD).GetComponent<SpriteRenderer>().sprite;
        ItemConfigurations.BoatCustomization Saved() => Save.boatSaveData.GetCustomizationItem(id, BoatCustomizationManager.BoatCustomGroupID.STARBOARD);
        Sprite anchor = ItemManager.SharedInstance().GetItemConfig(ItemConfigurations.BoatCustomization.STARBOARD_ANCHORMETAL).iconSprite;

        // the boat jumps off its card; the starboard carousel starts on none, and the arrow keys put on the won anchor
        ClickWhenIn("ButtonEnterBoatCustom");
        // Entering the customisation moves the boat from its card to the screen itself.
        Assert.Same(screen.transform, boat.transform.parent);
        ClickWhenIn("ButtonCustomGroupStarB");
        CarouselController starboard = screen.GetComponentInChildren<CarouselController>();
        Assert.Equal("CarouselWidgetBoatCustomStarB", starboard.name);
        // The starboard carousel starts on UNKOWN, meaning no part.
        Assert.Equal(ItemConfigurations.BoatCustomization.UNKOWN, starboard.GetSelectedItem().itemID);
        Press(KeyCode.RightArrow);
        // One right press saves the won anchor and shows it on the boat.
        Assert.Equal(ItemConfigurations.BoatCustomization.STARBOARD_ANCHORMETAL, Saved());
        Assert.Same(anchor, Worn());

        // the next part is locked: shown in the carousel with its unlock button, neither put on nor saved
        Press(KeyCode.RightArrow);
        // The next item, STARBOARD_WREATH, is locked; itemID is cast from object to compare it in
        // the tuple.
        Assert.Equal((ItemConfigurations.BoatCustomization.STARBOARD_WREATH, true), ((ItemConfigurations.BoatCustomization)starboard.GetSelectedItem().itemID, starboard.GetSelectedItem().locked));
        Assert.True(Shown("ButtonUnlockBoatCustomItem_ControllerOnly"));
        // The locked part changes neither the saved item nor the sprite shown.
        Assert.Equal(ItemConfigurations.BoatCustomization.STARBOARD_ANCHORMETAL, Saved());
        Assert.Same(anchor, Worn());

        // back: the boat is on its card again, with the saved part
        ClickWhenIn("ButtonBack");
        Assert.False(screen.customScreenActive);
        // Back returns the boat to its original card, still showing the saved anchor.
        Assert.Same(card, boat.transform.parent);
        Assert.Same(anchor, Worn());
        AssertNoFaultsSince(logStart);
    });
}
