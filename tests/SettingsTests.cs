/*
 * Drives the menu's settings screens and input handling frame by frame inside GameWorld runs. Two
 * helpers carry most tests: Open fades a popup in and waits until it is ready, and Click presses a
 * named child and lets the following frames play out. This way the state after a click is checked
 * only once fades have ended. Tests that need persistence run twice over one save folder, first
 * changing settings and then booting again to check that they were stored and applied. Destroyed
 * popups and objects are detected with Unity's overloaded == null comparison.
 */
using System.Globalization;
using DarkTonic.MasterAudio;
using InControl;
using UnityEngine;
using Xunit;
using static GameWorld;

public class SettingsTests
{
    /// <summary>
    /// Waits at most 120 frames for the fade-in. A popup that is not ready by then fails the test
    /// at the assertion instead of hanging.
    /// </summary>
    static T Open<T>(T popup) where T : PopupBase
    {
        Singleton<PopupManager>.SharedInstance().FadeInPopup(popup, false);
        for (int i = 0; i < 120 && !popup.isReady; i++)
            Engine.Frame();
        Assert.True(popup.isReady);
        return popup;
    }

    /// <summary>
    /// After the click, 30 frames run so that a closing popup has gone and its fade-out has
    /// finished before the caller's next check.
    /// </summary>
    static void Click(Component popup, string button)
    {
        GameWorld.Click(Child(popup, button));
        Engine.RunFrames(30);
    }

    [Fact]
    public void TextsFontsAndLabelsFollowTheDeviceLanguage()
    {
        // The culture is process-wide, so the finally block restores it even when an assertion
        // fails.
        CultureInfo culture = CultureInfo.CurrentCulture;
        string folder = GameWorld.NewSaveFolder();
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            GameWorld.Run(() =>
            {
                GameWorld.Boot();
                // A known key resolves to a translation, while an unknown key comes back unchanged
                // as the key itself.
                Assert.NotEqual("T_LOADING", galrerel.Language.Get("T_LOADING"));
                Assert.Equal("T_NO_SUCH_KEY", galrerel.Language.Get("T_NO_SUCH_KEY"));
                NGUILocalization fonts = Singleton<NGUILocalization>.SharedInstance();
                Assert.Equal("en", fonts.languageCode);
                Assert.Equal("luckiestGuy", fonts.fontName);
                Assert.Equal(-1f, fonts.outlineSize);

                GameObject labelObject = new GameObject("Label");
                // The object stays inactive while components are added and the key is set, so
                // HGLocalize already has the key when the object is activated.
                labelObject.SetActive(false);
                UILabel label = labelObject.AddComponent<UILabel>();
                label.effectStyle = UILabel.Effect.Outline;
                label.effectDistance = new Vector2(3f, 3f);
                HGLocalize localize = labelObject.AddComponent<HGLocalize>();
                Set(localize, "localizationKey", "T_LOADING");
                labelObject.SetActive(true);
                Assert.Equal(galrerel.Language.Get("T_LOADING"), label.text);
                Assert.Same(fonts.ttf, label.trueTypeFont);
                // With English's outline size of -1, the label keeps its own effect distance of
                // 3,3.
                Assert.Equal(new Vector2(3f, 3f), label.effectDistance);

                // A sign shows the sprite of the device language.
                GameObject sign = new GameObject("Sign");
                SpriteRenderer signSprite = sign.AddComponent<SpriteRenderer>();
                sign.AddComponent<SpriteLocalizationScript>();
                Assert.Equal("new_en", signSprite.sprite.name);

                // The language list offers NGUI's languages; picking one switches the language and the title's font.
                GameObject list = new GameObject("LanguageList");
                // Both objects are built inactive and activated only after their components and
                // fields are set; one frame then lets them set up.
                list.SetActive(false);
                UIPopupList popupList = list.AddComponent<UIPopupList>();
                list.AddComponent<LanguageSelection>();
                GameObject titleObject = new GameObject("Title");
                titleObject.SetActive(false);
                UILabel title = titleObject.AddComponent<UILabel>();
                UIFont titleFont = titleObject.AddComponent<UIFont>();
                LocalizationHelper helper = titleObject.AddComponent<LocalizationHelper>();
                helper.textKey = "T_LOADING";
                // One font per known language, loaded from Fonts/ by the language's name, so the
                // title's font name tells which language is applied.
                helper.defaultFonts = System.Array.ConvertAll(Localization.knownLanguages, l => Resources.Load<Font>("Fonts/" + l));
                list.SetActive(true);
                titleObject.SetActive(true);
                Engine.Frame();
                Assert.Equal(Localization.knownLanguages, popupList.items);
                Assert.Equal("English", popupList.value);
                Assert.Equal(galrerel.Language.Get("T_LOADING"), title.text);
                Assert.Equal("English", title.trueTypeFont.name);
                // Setting the list's value is what a pick in the list does; the next frame applies
                // it.
                popupList.value = "Japanese";
                Engine.Frame();
                Assert.Equal("Japanese", Localization.language);
                Assert.Equal("Japanese", title.trueTypeFont.name);
                // The title's UIFont uses the same font as its label.
                Assert.Same(title.trueTypeFont, titleFont.dynamicFont);
            }, folder);

            // The second start keeps the folder but changes the device culture, to show which
            // settings follow the device and which follow the saved choice.
            CultureInfo.CurrentCulture = new CultureInfo("zh-TW");
            GameWorld.Run(() =>
            {
                GameWorld.Boot();
                Assert.Equal("Japanese", Localization.language); // the choice was saved
                NGUILocalization fonts = Singleton<NGUILocalization>.SharedInstance();
                // The NGUI font settings follow the device culture, zh, even though the saved
                // language is Japanese.
                Assert.Equal("zh", fonts.languageCode);
                Assert.Equal("nsung", fonts.fontName);
                Assert.Equal("zh-TW", fonts.ttf.name);
                Assert.Equal(1f, fonts.outlineSize);
            }, folder);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void VolumesSetInTheOptionsAreSavedAndAppliedAtTheNextStart()
    {
        string folder = GameWorld.NewSaveFolder();
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            GameWorld.MenuScene();
            OptionsPopupTouch popup = Open(OptionsPopupTouch.Create());
            UISlider sfx = Child(popup, "SliderSFX").GetComponent<UISlider>();
            UISlider music = Child(popup, "SliderMusic").GetComponent<UISlider>();
            // The music slider opens at the stored music volume.
            Assert.Equal(Player.musicVolume, music.value);
            Assert.True(popup.transform.Find("ButtonChangePlayername").gameObject.activeSelf);
            // The popup shows the player-name button and hides the online achievements button.
            Assert.False(popup.transform.Find("ButtonOnlineAchievements").gameObject.activeSelf);

            // Setting a slider's value is enough; the popup reacts to the change without any
            // click.
            sfx.value = 0.25f;
            music.value = 0.5f;
            Assert.Equal(0.25f, MasterAudio.GetBusVolume("SFX"));
            // The SFX slider sets both the SFX and Vocals buses and the player's sfx volume, while
            // the music slider sets the playlist master volume.
            Assert.Equal(0.25f, MasterAudio.GetBusVolume("Vocals"));
            Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume);
            Assert.Equal(0.25f, Player.sfxVolume);
            Click(popup, "ButtonBack");
            // The back button closes and destroys the popup.
            Assert.True(popup == null);
        }, folder);

        GameWorld.Run(() =>
        {
            MenuScenes.Register();
            GameWorld.Boot();
            // The boot loads the stored volume, but the buses are checked only after one more
            // frame.
            Assert.Equal(0.25f, Player.sfxVolume);
            Engine.Frame();
            Assert.Equal(0.25f, MasterAudio.GetBusVolume("SFX"));
            // The NukeSpace bus, which the slider never touched in the first run, also gets the
            // stored SFX volume.
            Assert.Equal(0.25f, MasterAudio.GetBusVolume("NukeSpace"));
            Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume);
        }, folder);
    }

    [Fact]
    public void AGamepadSwapsTheOptionsAndMovesTheVolumeUntilTheScreenIsTouchedAgain() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        OptionsPopupTouch touch = Open(OptionsPopupTouch.Create());
        // Attaching a gamepad while the touch options popup is open replaces that popup with the
        // controller version within 60 frames.
        InputDevice pad = new InputDevice("Xbox Controller");
        InputManager.AttachDevice(pad);
        Engine.RunFrames(60);
        Assert.True(touch == null);
        OptionsPopupController popup = Object.FindObjectOfType<OptionsPopupController>();
        Assert.True(popup.isReady);
        DFLControllerManager manager = Singleton<DFLControllerManager>.SharedInstance();
        DFLButtonController musicButton = Child(popup, "ButtonMusicVolume").GetComponent<DFLButtonController>();
        // The controller popup starts with the focus on its music volume button.
        Assert.Same(musicButton, manager.GetSelectedButton());

        float before = Player.musicVolume;
        pad.DPadLeft.SetPressed(true);
        // Holding left for 15 frames is expected to lower the music volume by about 0.25, within
        // 0.02, and the player's stored volume follows.
        Engine.RunFrames(15);
        pad.DPadLeft.SetPressed(false);
        Assert.Equal(before - 0.25f, MasterAudio.PlaylistMasterVolume, 0.02f);
        Assert.Equal(MasterAudio.PlaylistMasterVolume, Player.musicVolume);

        InputManager.DetachDevice(pad);
        Engine.RunFrames(30);
        // Detaching the pad alone does not change the input type.
        Assert.True(manager.UsingController());
        // A touch held for 60 frames switches the input type back to touchscreen, which swaps the
        // controller popup back to the touch one.
        Input.SetTouchCount(1);
        Engine.RunFrames(60);
        Input.SetTouchCount(0);
        Assert.Equal(DFLControllerManager.InputType.TOUCHSCREEN, manager.currentInputType);
        Assert.True(popup == null);
        Assert.NotNull(Object.FindObjectOfType<OptionsPopupTouch>());
    });

    [Fact]
    public void ThePlayerNameIsTypedCappedAndSavedButNeverEmpty() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        ChangePlayernamePopup popup = Open(ChangePlayernamePopup.Create());
        UILabel label = Child(popup, "LabelPlayername").GetComponent<UILabel>();
        // The default name is YOU, three characters, which the three deletes below remove.
        Assert.StartsWith("YOU", label.text);

        // An emptied name is not taken: OK and Back leave the popup open and the saved name as it was.
        for (int i = 0; i < 3; i++)
            Click(popup, "ButtonDelete");
        // With an empty name, OK does nothing: the popup stays ready and the stored name is still
        // YOU.
        Click(popup, "ButtonOk");
        Assert.True(popup.isReady);
        Assert.Equal("YOU", Player.leaguePlayerConfig.playerName);

        // Typed keys: one letter or digit a frame, backspace removes; other keys and several keys at once are dropped.
        foreach (string typed in new[] { "K", "-", "7", "XQ", "\b", "I", "M" })
        {
            Input.SetInputString(typed);
            Engine.Frame();
        }
        // A touch on a character item, then the controller's confirm of the selected item (the first, A).
        MenuCharacterInputItem[] items = popup.GetComponentsInChildren<MenuCharacterInputItem>();
        // There are 36 character items. Clicking the one at index 25 adds Z, and the controller
        // confirm adds A, giving KIMZA.
        Assert.Equal(36, items.Length);
        Click(items[25], "Button");
        Click(popup, "ButtonConfirmSelection_ControllerOnly");
        Assert.StartsWith("KIMZA", label.text);

        // At most 12 characters.
        for (int i = 0; i < 10; i++)
            Click(popup, "ButtonConfirmSelection_ControllerOnly");
        // KIMZA has 5 characters, so the ten confirms add only 7 more A's before the 12-character
        // cap, giving KIMZAAAAAAAA.
        Assert.Equal("KIMZAAAAAAAA", label.text);

        Click(popup, "ButtonOk");
        Assert.True(popup == null);
        Assert.Equal("KIMZAAAAAAAA", Player.leaguePlayerConfig.playerName);
        // OK stores the name in the player's config and writes it to the save file, which a fresh
        // Load reads back.
        Assert.Equal("KIMZAAAAAAAA", SaveDataContainer.Load().playerSaveData.leaguePlayerConfig.playerName);
    });

    [Fact]
    public void ExitAsksFirstAndOkQuits() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        ExitGamePopup popup = Open(ExitGamePopup.Create());
        Click(popup, "ButtonCancel");
        Assert.True(popup == null);
        // Cancel closes the popup without asking the engine to quit.
        Assert.False(Engine.QuitRequested);

        popup = Open(ExitGamePopup.Create());
        Click(popup, "ButtonOk");
        Assert.True(Engine.QuitRequested);
    });

    [Fact]
    public void ATutorialPopupShowsOnceWhenTheBoatEntersItsTrigger() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_Tutorial");
        // The hint is set on the loaded prefab asset itself, so the popup instantiated from it
        // shows this hint.
        prefab.GetComponent<TutorialHintPopup>().hintID = TutorialHint.HintID.POPUP_WEAPON_THROW;
        GameObject trigger = new GameObject("TutorialTrigger");
        // A trigger collider at the origin that opens the tutorial popup when something enters it.
        trigger.AddComponent<BoxCollider2D>().isTrigger = true;
        trigger.AddComponent<ShowTutorialPopup>().tutorialPopupPrefab = prefab;
        Assert.False(TutorialHint.GetIsFinished(TutorialHint.HintID.POPUP_WEAPON_THROW));

        GameObject boat = new GameObject("Boat");
        boat.AddComponent<BoxCollider2D>();
        // The boat also sits at the origin, overlapping the trigger. Its kinematic Rigidbody2D
        // lets the physics step report the overlap to the trigger.
        boat.AddComponent<Rigidbody2D>().isKinematic = true;
        Engine.RunFrames(60);
        TutorialPopup popup = Object.FindObjectOfType<TutorialPopup>();
        Assert.True(popup.isReady);
        // The trigger object is destroyed after firing, so the popup cannot open a second time.
        // The hint is stored as finished in the save data.
        Assert.True(trigger == null);
        Assert.True(TutorialHint.GetIsFinished(TutorialHint.HintID.POPUP_WEAPON_THROW));
        Assert.Contains(TutorialHint.HintID.POPUP_WEAPON_THROW, Singleton<UserProfile>.SharedInstance().GetSaveData().tutorialSaveData.finishedHints);

        Click(popup, "ButtonClose");
        Assert.True(popup == null);
        // After closing, no popup is active.
        Assert.Equal(0, Singleton<PopupManager>.SharedInstance().GetPopupsActiveCount());
    });

    [Fact]
    public void AHintArrowCountsDownOnceItsTargetIsInSightAndNeverShowsAgain() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        // The level scene's cameras that the arrow code looks up.
        GameObject front = new GameObject("CameraLandscapeFront");
        // The front camera renders only the ParallaxLandscapeFront layer.
        front.AddComponent<Camera>().cullingMask = 1 << LayerMask.NameToLayer("ParallaxLandscapeFront");
        GameObject main = MainCamera();
        main.AddComponent<ParallaxCamera>().layers = new[] { new ParallaxLayer { camera = front.GetComponent<Camera>() } };
        main.AddComponent<ScreenInfo>();

        GameObject chest = new GameObject("Chest");
        // At x = 100 the chest is out of sight, and 600 frames give the creator time to make its
        // arrow while the hint stays unfinished.
        chest.transform.position = new Vector3(100f, 0f, 0f);
        chest.AddComponent<TutorialHintArrowCreator>().hintID = TutorialHint.HintID.ARROW_CHEST;
        Engine.RunFrames(600);
        TutorialHintArrow arrow = Object.FindObjectOfType<TutorialHintArrow>();
        Assert.Equal(galrerel.Language.Get("T_TUTORIAL_ARROW_CHEST"), arrow.labelHint.text);
        Assert.False(TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_CHEST));

        // Once the chest is at the origin, in view, the hint is marked finished in the next frame.
        chest.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.True(TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_CHEST));
        // The arrow is still there 4.5 seconds later and gone 2 seconds after that, so its
        // countdown ends between 4.5 and 6.5 seconds.
        Engine.Run(4.5f);
        Assert.False(arrow == null);
        Engine.Run(2f);
        Assert.True(arrow == null);

        // A finished hint: the creator makes no arrow.
        GameObject chest2 = new GameObject("Chest2");
        TutorialHintArrowCreator creator = chest2.AddComponent<TutorialHintArrowCreator>();
        creator.hintID = TutorialHint.HintID.ARROW_CHEST;
        Engine.Frame();
        // A creator for an already finished hint disables itself in its first frame.
        Assert.False(creator.enabled);
        Assert.Null(Object.FindObjectOfType<TutorialHintArrow>());
    });

    [Fact]
    public void TheGamepadMovesTheFocusAlongTheButtonsAndClicksTheFocusedOne() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        DFLControllerManager manager = Singleton<DFLControllerManager>.SharedInstance();
        // Before any pad is attached, the input type is touchscreen.
        Assert.Equal(DFLControllerManager.InputType.TOUCHSCREEN, manager.currentInputType);

        // Three menu buttons as a menu screen holds them: Start above Options, Options left of Help.
        GameObject menu = new GameObject("Menu");
        // The menu is built inactive and activated only after the neighbour links and click
        // listeners are set.
        menu.SetActive(false);
        DFLButtonController start = Button(menu, "ButtonStart"), options = Button(menu, "ButtonOptions"), help = Button(menu, "ButtonHelp");
        start.nextDown = options.gameObject;
        options.nextUp = start.gameObject;
        options.nextRight = help.gameObject;
        help.nextLeft = options.gameObject;
        string clicked = null;
        foreach (DFLButtonController button in new[] { start, options, help })
            UIEventListener.Get(button.gameObject).onClick += go => clicked = go.name;
        menu.SetActive(true);
        // The focus starts on Start.
        manager.SetFocus(start);

        InputDevice pad = new InputDevice("Playstation Controller");
        InputManager.AttachDevice(pad);
        Assert.True(manager.UsingController());
        Assert.Same(pad, manager.GetController(0));
        // The device name decides the button graphics, here PLAYSTATION.
        Assert.Equal(DFLControllerManager.ButtonGFXType.PLAYSTATION, manager.GetControllerType());

        // Each press gets one frame pressed and one frame released. Down moves from Start to
        // Options, Right moves from Options to Help, and Up from Help has no nextUp target, so the
        // focus stays on Help.
        foreach (InputControl press in new[] { pad.DPadDown, pad.DPadRight, pad.DPadUp })
        {
            press.SetPressed(true);
            Engine.Frame();
            press.SetPressed(false);
            Engine.Frame();
        }
        Assert.True(help.isSelected);
        Assert.False(start.isSelected || options.isSelected);
        Assert.Null(clicked);
        pad.Action1.SetPressed(true);
        // Action1 clicks the focused button; the moves alone clicked nothing.
        Engine.RunFrames(5);
        Assert.Equal("ButtonHelp", clicked);

        // A detached device leaves its player slot (the input type stays until the screen is touched: see the options test).
        InputManager.DetachDevice(pad);
        Assert.Null(manager.GetController(0));
        // An unknown device gets no slot.
        InputManager.AttachDevice(new InputDevice("Unknown", false));
        Assert.Null(manager.GetController(0));
    });

    /// <summary>
    /// Each button is a child of the menu object carrying a UISprite next to its
    /// DFLButtonController.
    /// </summary>
    static DFLButtonController Button(GameObject menu, string name)
    {
        GameObject go = Add(menu, name);
        go.AddComponent<UISprite>();
        DFLButtonController button = go.AddComponent<DFLButtonController>();
        button.autoRegisterUnregister = true;
        return button;
    }
}
