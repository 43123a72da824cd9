/*
 * Single-player scenario selection built around a carousel with one item per cup. Start fills the
 * carousel, starts it on the first cup with a new level and clears every cup's new-level flag.
 * Entering the screen fades in the UI and reports achievement progress. It then plays the
 * new-level animation, shows a cup-finished popup or shows a tutorial hint, each on a timer.
 * Selection changes keep the rank and quest displays in step, a shared flag gates clicks, and
 * leaving commits the selected cup.
 */
using System.Collections.Generic;
using UnityEngine;
using galrerel;

public class MenuScreenSelectScenario : MenuScreenBase
{
    CarouselController carouselController;
    
    /// <summary>
    /// Set only in InitCarouselItems. It is cleared after the new-level animation plays, so that
    /// animation runs at most once.
    /// </summary>
    CarouselItemLevel carouselItemWithNewLevel = null;
    
    GameObject buttonShowRankDisplay;
    GameObject buttonEnterHomeScreen;
    
    MenuMyRankDisplay myRankDisplay;
    MenuQuestDisplay questDisplay;
    
    bool internalTransitionFinished = true; // set this to block input while transitioning

    protected override void Awake()
    {
        base.Awake();

        // Both carousel callbacks are wired in Awake, which runs before Start adds any items.
        carouselController = CalriVel.GetChildByName(objectsParent, "CarouselWidget").GetComponent<CarouselController>();
        carouselController.delegateItemClicked = OnCarouselItemClicked;
        carouselController.delegateItemSelected = OnCarouselItemSelected;

        buttonShowRankDisplay = CalriVel.GetChildByName(gameObject, "ButtonShowRankDisplay");
        UIEventListener.Get(buttonShowRankDisplay).onClick += OnClickRankDisplay;

        buttonEnterHomeScreen = CalriVel.GetChildByName(gameObject, "ButtonEnterHomeScreen");
        UIEventListener.Get(buttonEnterHomeScreen).onClick += OnClickEnterHomeScreen;
        
        myRankDisplay = CalriVel.GetChildByName(gameObject, "MenuMyRankDisplay").GetComponent<MenuMyRankDisplay>();
        myRankDisplay.menuScreenSelectCup = this;
        
        questDisplay = CalriVel.GetChildByName(gameObject, "MenuQuestDisplay").GetComponent<MenuQuestDisplay>();
    }

    protected override void Start()
    {
        base.Start();

        InitCarouselItems();
    }

    void InitCarouselItems()
    {
        LevelManager lm = Singleton<LevelManager>.SharedInstance();
        carouselItemWithNewLevel = null;
        
        // Stays _UNKOWN when no cup qualifies, and is then not read.
        CupConfig.CupID cupID_NewLevel = CupConfig.CupID._UNKOWN;

        // create and add carousel items
        for (int i = 0; i < 5; ++i)
        {
            CupConfig.CupID cupID = (CupConfig.CupID)i;
            LevelConfigurations.LevelID levelID = lm.GetCurrentCupLevel(cupID);
            CarouselItem item = CarouselItemLevel.Create(cupID, levelID, this);
            
            // find the item with the new cup level
            if (Singleton<LevelManager>.SharedInstance().levelsStartedThisSession > 0 && lm.GetIsNewCupLevelAvailable(cupID) && carouselItemWithNewLevel == null)
            {
                carouselItemWithNewLevel = (CarouselItemLevel)item;
                cupID_NewLevel = cupID;
                
                // The chosen item also receives the cup's last level from the level manager.
                carouselItemWithNewLevel.SetOldLevel(lm.GetLastCupLevel(cupID));
            }

            carouselController.AddItem(item);
            
            // The new-level flag is cleared for every cup, not only the chosen one. The save data
            // is written only in the branch below, where an item was found.
            Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.SetIsNewCupLevel(cupID, false);
        }

        if (carouselItemWithNewLevel != null)
        {
            // The cup enum value doubles as the carousel index, which holds because items were
            // added in cup order 0 to 4.
            carouselController.InitItemPositions((int)cupID_NewLevel);
            Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
        }
        else
        {
            carouselController.InitItemPositions(0);
        }
    }

    public void OnCarouselItemClicked(CarouselItem item)
    {
        // A click acts like the forward button, so it also passes the forward handler's active and
        // fade-in checks.
        if (!internalTransitionFinished)
            return;

        OnBroadcastMenuForwardClicked();
    }

    public CarouselItemLevel GetSelectedCarouselItem()
    {
        CarouselItemLevel cil = (CarouselItemLevel)carouselController.GetSelectedItem();
        return cil;
    }

    public void OnCarouselItemSelected(CarouselItem item, bool isInitialItemSelection)
    {
        CarouselItemLevel cil = (CarouselItemLevel)item;
        // The initial selection is handled the same as a later one: both displays follow the
        // item's cup and quest.
        myRankDisplay.SetCup(cil.cupID);

        questDisplay.SetQuest(cil);
    }

    public void OnClickEnterHomeScreen(GameObject go)
    {
        if (!internalTransitionFinished)
            return;

        BlockInputWithDelay(0.5f);
        menuManager.EnterMenuScreen(DFLMenuManager.MenuScreenID.HOME);
    }

    public void OnClickRankDisplay(GameObject go)
    {
        if (!internalTransitionFinished)
            return;

        BlockInputWithDelay(0.5f);
        CarouselItemLevel cil = (CarouselItemLevel)carouselController.GetSelectedItem();
        RankDisplayPopup rankPopup = RankDisplayPopup.Create(cil.cupID, RankDisplayPopup.RankDisplayType.DEFAULT, null);
        Singleton<PopupManager>.SharedInstance().FadeInPopup(rankPopup, true);
    }

    /// <summary>
    /// Locks input in two places. The local flag is checked by the click handlers and reopened by
    /// the coroutine after delay seconds. The controller manager blocks buttons for the same
    /// duration.
    /// </summary>
    void BlockInputWithDelay(float delay)
    {
        // throttle user input
        internalTransitionFinished = false;
        StartCoroutine(CoroutineSetInternalTransitionFinished(delay));

        // block input on InControl.InputManager.Instance
        Singleton<DFLControllerManager>.SharedInstance().BlockControllerButtonsWithDuration(delay);
    }

    System.Collections.IEnumerator CoroutineSetInternalTransitionFinished(float delay)
    {
        yield return new WaitForSeconds(delay);
        internalTransitionFinished = true;
    }

    void SetSelectedCup()
    {
        // Runs on exit. The item's cupID selects the league cup, and its itemID is cast to a level
        // ID to pick a new quest. The equip-weapons screen's start popup receives the same cup.
        CarouselItemLevel cil = (CarouselItemLevel)carouselController.GetSelectedItem();
        
        Singleton<LeagueManager>.SharedInstance().SetSelectedCup(cil.cupID);
        LevelConfig levelConfig = Singleton<LevelManager>.SharedInstance().GetLevelConfig((LevelConfigurations.LevelID)cil.itemID);
        
        Singleton<QuestSystem>.SharedInstance().SelectNewQuest(levelConfig.levelID);

        MenuScreenEquipWeapons equipWeaponsScreen = (MenuScreenEquipWeapons)menuManager.GetMenuScreen(DFLMenuManager.MenuScreenID.EQUIP_WEAPONS);
        equipWeaponsScreen.popupStartGame.SetCup(cil.cupID);
    }

    System.Collections.IEnumerator CoroutineShowNewLevelAnim()
    {
        yield return new WaitForSeconds(1.0f);
        // Checked again after the one-second wait and cleared after playing, so the animation
        // fires at most once per found item.
        if (carouselItemWithNewLevel != null)
        {
            carouselItemWithNewLevel.ShowNewLevelAnimation();
            carouselItemWithNewLevel = null;
        }
    }

    System.Collections.IEnumerator CoroutineShowCupFinishedPopup(CupConfig.CupID cupID)
    {
        // Input is locked for the same half second the coroutine waits, so nothing can be clicked
        // before the popup appears.
        BlockInputWithDelay(0.5f);
        yield return new WaitForSeconds(0.5f);
        RankDisplayPopup rankPopup = RankDisplayPopup.Create(cupID, RankDisplayPopup.RankDisplayType.CUP_FINISHED, captainHelper);
        Singleton<PopupManager>.SharedInstance().FadeInPopup(rankPopup, true);
    }

    void HandleCupLevelAchievements()
    {
        // Cups are visited by casting 0 to 4 to CupID. Each of the five cups maps to its own
        // achievement, with the number of levels started in that cup as progress.
        for(int i = 0; i < 5; ++i)
        {
            
            CupConfig.CupID cupID = (CupConfig.CupID)i;
            int levelStarted = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.GetCupLevelsStarted(cupID);
            
            switch(cupID)
            {
                case CupConfig.CupID.CANYON:
                    Singleton<GlobalSocialGamingManager>.SharedInstance().SetAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_FISH_N_LOATHING_LAS_VEGAS, levelStarted);
                    break;
                case CupConfig.CupID.JUNGLE:
                    Singleton<GlobalSocialGamingManager>.SharedInstance().SetAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_RUMBLE_IN_THE_JUNGLE, levelStarted);
                    break;
                case CupConfig.CupID.VENICE:
                    Singleton<GlobalSocialGamingManager>.SharedInstance().SetAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_PASTA_CARNAGE, levelStarted);
                    break;
                case CupConfig.CupID.ANTARCTICA:
                    Singleton<GlobalSocialGamingManager>.SharedInstance().SetAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_ARTIC_CUP, levelStarted);
                    break;
                case CupConfig.CupID.JAPAN:
                    Singleton<GlobalSocialGamingManager>.SharedInstance().SetAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_JAPAN_CUP, levelStarted);
                    break;
                default:
                    break;
            }
        }
    }

    public override void OnEnterMenuScreen()
    {
        base.OnEnterMenuScreen();

        // set title
        if (menuManager.oldMenuScreenID != DFLMenuManager.MenuScreenID._UNKOWN)
        {
            SetMenuScreenTitle(galrerel.Language.Get("T_MENU_SELECT_SCENARIO"), 0.3f);
            carouselController.FadeIn();
            buttonBack.FadeIn(defaultTweenTime);
            buttonForward.FadeIn(defaultTweenTime);
            playerDisplay.FadeIn(defaultTweenTime);
            moneyDisplay.FadeIn(defaultTweenTime);
        }
        else
        {
            SetMenuScreenTitle(galrerel.Language.Get("T_MENU_SELECT_SCENARIO"), 0.0f);
            buttonBack.FadeIn(0.0f);
            buttonForward.FadeIn(0.0f);
            playerDisplay.FadeIn(0.0f);
            moneyDisplay.FadeIn(0.0f);
        }
        
        // update ach progress  ///////////////////////////////////////////////
        HandleCupLevelAchievements();
        
        CupConfig.CupID finishedCupID = Singleton<UserProfile>.SharedInstance().GetSaveData().leagueSaveData.finishedCupID;
        // When a cup was just finished, the 2.2-second lock is skipped, but the new-level
        // animation is still scheduled.
        if (Singleton<LevelManager>.SharedInstance().GetIsNewCupLevelAvailable())
        {
            if (finishedCupID == CupConfig.CupID._UNKOWN)
            {
                BlockInputWithDelay(2.2f); // wait until flip is over to show scenrio information
                menuManager.BlockCarouselInputWithDelay(carouselController, 2.2f);
            }
            
            StartCoroutine(CoroutineShowNewLevelAnim());
        }
        // The finished-cup popup and the tutorial branch exclude each other. The tutorial popup
        // shows until its hint is finished; after that the captain helper appears instead.
        if (finishedCupID != CupConfig.CupID._UNKOWN)
        {
            StartCoroutine(CoroutineShowCupFinishedPopup(finishedCupID));
        }
        else
        {
            // show tutorial?
            if (TutorialHint.GetIsFinished(TutorialHint.HintID.POPUP_LEVELS))
            {
                captainHelper.Create(CaptainHelperController.CAPTAIN_ID.CAPTAIN_LEVELS);
            }
            else
            {
                StartCoroutine(CoroutineShowTutorialPopupWithDelay(0.5f));
            }
        }

        // Started by name, which in Unity lets it be stopped by the same name.
        StartCoroutine("SetItemsWithDelay");
    }

    System.Collections.IEnumerator SetItemsWithDelay()
    {
        // Waits 0.01 seconds before reading the selected item, then refreshes the rank and quest
        // displays as a selection change does.
        yield return new WaitForSeconds(0.01f);
        CarouselItemLevel cil = (CarouselItemLevel)carouselController.GetSelectedItem();

        myRankDisplay.SetCup(cil.cupID);
        
        questDisplay.SetQuest(cil);
    }

    public override void OnExitMenuScreen()
    {
        base.OnExitMenuScreen();

        // Called after the base exit, so the selected cup is stored whenever this screen is left.
        SetSelectedCup();
    }

    public void OnBroadcastMenuForwardClicked()
    {
        if (!menuIsActive || !menuFadeInDone || !internalTransitionFinished)
            return;

        menuManager.EnterMenuScreen(DFLMenuManager.MenuScreenID.SELECT_CHARACTER);
    }

    public void OnBroadcastMenuBackClicked()
    {
        if (!menuIsActive || !menuFadeInDone || !internalTransitionFinished)
            return;

        menuManager.EnterMenuScreen(DFLMenuManager.MenuScreenID.START);
    }

    System.Collections.IEnumerator CoroutineShowTutorialPopupWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        TutorialPopup tp = TutorialPopup.Create(TutorialHint.HintID.POPUP_LEVELS);
        Singleton<PopupManager>.SharedInstance().FadeInPopup(tp, false);
    }
}
