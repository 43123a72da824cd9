/*
 * The title screen wires touch and controller versions of the start, options, social, help and
 * purchase-restore buttons to shared click handlers, and shows the set that matches the input
 * device. Input is locked from Awake until OnDisclaimerFinished opens it after a short delay; that
 * call also starts the logo and, on first run, queues the analytics question. Each frame, Update
 * gives a controller button focus when no popup is open. Start leads to scenario selection or to
 * the tutorial level, and back opens the exit-game popup.
 */
using UnityEngine;
using galrerel;

public class MenuScreenStart : MenuScreenBase
{
    GameObject buttonStart_Touch;
    GameObject buttonMultiplayer_Touch;
    GameObject buttonOptions_Touch;
    GameObject buttonSocial_Touch;
    GameObject buttonHelp_Touch;
    GameObject buttonRestoreTransactions_Touch;

    DFLButtonController buttonStart_Controller;
    
    GameObject menuWorldBackground;
    DFLogoController gameLogoController;
    
    GameObject controllerButtons;

    /// <summary>
    /// Starts false and is set true by OnDisclaimerFinished's coroutine. The handlers that check it
    /// ignore clicks until then.
    /// </summary>
    bool internalTransitionFinished;
    /// <summary>
    /// Records whether a controller button is known to hold focus; clearing it makes Update look
    /// for focus again.
    /// </summary>
    bool menuControllerButtonFocus;
    /// <summary>
    /// True only on iPhone. It decides whether the restore buttons are shown and how controller
    /// navigation is linked.
    /// </summary>
    bool showRestoreTransactionsOption;

    protected override void Awake()
    {
        base.Awake();

        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            showRestoreTransactionsOption = true;
        }
        else
        {
            showRestoreTransactionsOption = false;
        }


        internalTransitionFinished = false;

        // The logo is looked up by name across the whole scene, not under this screen.
        GameObject logoGO = GameObject.Find("LOGO_DynamiteFishing");
        gameLogoController = logoGO.GetComponent<DFLogoController>();

        controllerButtons = CalriVel.GetChildByName(gameObject, "ControllerButtons");

        #region TOUCH (GUI) BUTTONS
        buttonStart_Touch = CalriVel.GetChildByName(objectsParent, "ButtonStart_Touch");
        UIEventListener.Get(buttonStart_Touch).onClick += OnClickStart;

        buttonMultiplayer_Touch = CalriVel.GetChildByName(objectsParent, "ButtonMultiplayer_Touch");
        UIEventListener.Get(buttonMultiplayer_Touch).onClick += OnClickMultiplayer;
        // Both multiplayer buttons are wired to their handler but set inactive.
        buttonMultiplayer_Touch.SetActive(false);

        buttonOptions_Touch = CalriVel.GetChildByName(objectsParent, "ButtonOptions_Touch");
        UIEventListener.Get(buttonOptions_Touch).onClick += OnClickOptions;

        buttonSocial_Touch = CalriVel.GetChildByName(objectsParent, "ButtonSocial_Touch");
        UIEventListener.Get(buttonSocial_Touch).onClick += OnClickSocial;

        buttonHelp_Touch = CalriVel.GetChildByName(objectsParent, "ButtonHelp_Touch");
        UIEventListener.Get(buttonHelp_Touch).onClick += OnClickHelp;

        buttonRestoreTransactions_Touch = CalriVel.GetChildByName(objectsParent, "ButtonRestoreTransactions_Touch");
        UIEventListener.Get(buttonRestoreTransactions_Touch).onClick += OnClickRestoreTransactions;
        buttonRestoreTransactions_Touch.SetActive(showRestoreTransactionsOption);
        #endregion

        #region CONTROLLER BUTTONS
        GameObject controller_buttonStart = CalriVel.GetChildByName(objectsParent, "ButtonStart_Controller");
        UIEventListener.Get(controller_buttonStart).onClick += OnClickStart;
        buttonStart_Controller = controller_buttonStart.GetComponent<DFLButtonController>();

        GameObject controller_buttonOptions = CalriVel.GetChildByName(objectsParent, "ButtonOptions_Controller");
        UIEventListener.Get(controller_buttonOptions).onClick += OnClickOptions;

        GameObject controller_buttonSocial = CalriVel.GetChildByName(objectsParent, "ButtonSocial_Controller");
        UIEventListener.Get(controller_buttonSocial).onClick += OnClickSocial;

        GameObject controller_buttonHelp = CalriVel.GetChildByName(objectsParent, "ButtonHelp_Controller");
        UIEventListener.Get(controller_buttonHelp).onClick += OnClickHelp;
        
        GameObject controller_buttonRestoreTransactions = CalriVel.GetChildByName(objectsParent, "ButtonRestoreTransactions_Controller");
        UIEventListener.Get(controller_buttonRestoreTransactions).onClick += OnClickRestoreTransactions;
        controller_buttonRestoreTransactions.SetActive(showRestoreTransactionsOption);
        
        // With the restore button hidden, start and help are linked directly as each other's up
        // and down neighbours.
        if(!showRestoreTransactionsOption)
        {
            buttonStart_Controller.GetComponent<DFLButtonController>().nextUp = controller_buttonHelp;
            controller_buttonHelp.GetComponent<DFLButtonController>().nextDown = buttonStart_Controller.gameObject;
        }

        GameObject controller_buttonMultiplayer = CalriVel.GetChildByName(objectsParent, "ButtonMultiplayer_Controller");
        UIEventListener.Get(controller_buttonMultiplayer).onClick += OnClickMultiplayer;
        controller_buttonMultiplayer.SetActive(false);
        #endregion
    }

    public void OnClickStart(GameObject go)
    {
        if (!internalTransitionFinished)
            return;

        LevelManager lvlMgr = Singleton<LevelManager>.SharedInstance();

        // Until the tutorial level is finished, start skips the menus and loads that level
        // directly.
        if (Singleton<UserProfile>.SharedInstance().GetSaveData().tutorialSaveData.tutorialLevelFinished)
        {
            menuManager.EnterMenuScreen(DFLMenuManager.MenuScreenID.SELECT_SCENARIO);
        }
        else
        {
            lvlMgr.LoadLevel(LevelConfigurations.LevelID.TUTORIAL_LEVEL);
        }

        // Clearing the focus flag makes Update check focus again once the screen is active with no
        // popups open.
        menuControllerButtonFocus = false;
    }

    public void OnClickMultiplayer(GameObject go)
    {
        if (!internalTransitionFinished)
            return;

        menuManager.EnterMenuScreen(DFLMenuManager.MenuScreenID.SELECT_MULTIPLAYER_PLAYER);
    }

    public void OnClickOptions(GameObject go)
    {
        if (!internalTransitionFinished)
            return;


        // The options popup has a controller variant and a touch variant, chosen by the input
        // device at click time.
        if (Singleton<DFLControllerManager>.SharedInstance().UsingController())
        {
            Singleton<PopupManager>.SharedInstance().FadeInPopup(OptionsPopupController.Create(), false);
        }
        else
        {
            Singleton<PopupManager>.SharedInstance().FadeInPopup(OptionsPopupTouch.Create(), false);
        }

        menuControllerButtonFocus = false;
    }

    public void OnClickSocial(GameObject go)
    {
        if (!internalTransitionFinished)
            return;

        Singleton<PopupManager>.SharedInstance().FadeInPopup(SocialPopup.Create(), false);
        menuControllerButtonFocus = false;
    }

    public void OnClickHelp(GameObject go)
    {
        if (!internalTransitionFinished)
            return;

        Singleton<PopupManager>.SharedInstance().FadeInPopup(TutorialPopup.Create(TutorialHint.HintID.POPUP_GAMECONTROLS), false);
        menuControllerButtonFocus = false;
    }
    
    public void OnClickRestoreTransactions(GameObject go)
    {
        Singleton<GlobalBillingManager>.SharedInstance().RequestRestoreTransactions();
    }

    /// <summary>
    /// Swaps the visible button set when the input device changes.
    /// </summary>
    void OnInputDeviceChanged()
    {
        UpdateButtons();
    }

    void Update()
    {
        // handle initial controller focus init
        if (menuIsActive && !menuControllerButtonFocus && controllerButtons != null && Singleton<PopupManager>.SharedInstance().GetPopupsActiveCount() == 0)
        {
            // Runs only while the screen is active, no popup is open and focus isn't yet known.
            // When no controller button is selected, start gets focus, and the check repeats each
            // frame until one is.
            if (!CheckMenuControllerButtonFocus())
            {
                Singleton<DFLControllerManager>.SharedInstance().SetFocus(buttonStart_Controller);
            }
        }
    }

    bool CheckMenuControllerButtonFocus()
    {
        // Scans every controller button under the group and stops at the first selected one,
        // setting the flag so Update stops checking.
        DFLButtonController[] menuControllerButtons = controllerButtons.GetComponentsInChildren<DFLButtonController>();
        menuControllerButtonFocus = false;

        for (int i = 0; i < menuControllerButtons.Length; i++)
        {
            DFLButtonController b = menuControllerButtons[i];

            if (b.isSelected)
            {
                menuControllerButtonFocus = true;
                return true;
            }
        }

        return false;
    }

    void UpdateButtons()
    {
        bool usingController = Singleton<DFLControllerManager>.SharedInstance().UsingController();

        if (controllerButtons != null)
        {
            controllerButtons.SetActive(usingController);
        }

        // The touch buttons get the opposite visibility of the controller group. The restore
        // button is toggled only when the option is on, so otherwise it stays hidden from Awake.
        if (buttonStart_Touch != null)
        {
            buttonStart_Touch.SetActive(!usingController);
            buttonOptions_Touch.SetActive(!usingController);
            buttonSocial_Touch.SetActive(!usingController);
            buttonHelp_Touch.SetActive(!usingController);
            if(showRestoreTransactionsOption)
                buttonRestoreTransactions_Touch.SetActive(!usingController);
        }
    }

    public void OnDisclaimerFinished()
    {
        // Locks input, starts a coroutine that reopens it after 0.5 seconds, then shows the logo
        // and checks the analytics question.
        internalTransitionFinished = false;
        StartCoroutine(CoroutineSetInternalTransitionFinsished(0.5f));

        ShowLogo();
        CheckAnalyticsPopupShown();
        
    }

    System.Collections.IEnumerator CoroutineSetInternalTransitionFinsished(float delay)
    {
        yield return new WaitForSeconds(delay);
        internalTransitionFinished = true;
    }

    public void ShowLogo()
    {
        gameLogoController.SetVisible(true);
        gameLogoController.StartLogoAnimation();
    }

    public void CheckAnalyticsPopupShown()
    {
        PlayerSaveData pd = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;

        // Asked only once: the flag is set in the save data right away, while the popup itself
        // appears a second later.
        if (!pd.analyticsQuestionWasShown)
        {
            internalTransitionFinished = false;
            StartCoroutine(CoroutineShowAnalyticsPopupWithDelay(1.0f));

            pd.analyticsQuestionWasShown = true;
        }
    }

    System.Collections.IEnumerator CoroutineShowAnalyticsPopupWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Input reopens just as the analytics popup fades in.
        internalTransitionFinished = true;

        Singleton<PopupManager>.SharedInstance().FadeInPopup(AnalyticsPopup.Create(), false);
    }

    public override void OnEnterMenuScreen()
    {
        base.OnEnterMenuScreen();

        Singleton<UserProfile>.SharedInstance().currentGameMode = UserProfile.GameMode.SINGLEPLAYER;
        
        SetMenuScreenTitle(string.Empty, 0.3f);

        buttonBack.FadeOut(0.0f);
        buttonForward.FadeOut(0.0f);
        playerDisplay.FadeOut(0.0f);
        moneyDisplay.FadeOut(0.0f);
        
        // If the disclaimer was already shown, the unlock sequence runs now; otherwise input stays
        // locked until OnDisclaimerFinished is called.
        if (Singleton<UserProfile>.SharedInstance().disclaimerShown) OnDisclaimerFinished();

        UpdateButtons();
    }

    public override void OnExitMenuScreen()
    {
        base.OnExitMenuScreen();
        // The logo was found in the scene rather than under this screen, so it is hidden
        // explicitly on exit.
        gameLogoController.SetVisible(false);
    }

    public void OnBroadcastMenuBackClicked()
    {
        if (!menuIsActive || !menuFadeInDone || !internalTransitionFinished)
            return;

        Singleton<PopupManager>.SharedInstance().FadeInPopup(ExitGamePopup.Create(), true);
    }
}
