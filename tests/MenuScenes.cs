/*
 * Builds the menu, level-loading and menu-loading scenes out of plain GameObjects, and Register
 * hands each builder to Engine.SceneBuilders under its scene name. Each builder lays out named
 * child paths with the components the game's scripts look up, and usually attaches the looking-up
 * script only after its children exist, because Unity runs Awake inside AddComponent on an active
 * object. GlobalObjects creates NGUI_UI_Root on the first call and finds it on later calls, so the
 * menu builder and the single-screen helpers share one UI root. The public screen helpers accept a
 * null uiRoot and then hang the screen under that shared root. The menu builder scales the root
 * last, after every screen is parented to it.
 */
using System.Linq;
using UnityEngine;
using static GameWorld;

/// <summary>
/// The scenes on the menu's side (scenes are not written): builders for MenuScene, LevelloadingScene and MenuloadingScene
/// that make only what the game's code looks up in them, and the parts of the menu scene that single-screen tests make
/// on their own. Inspector values are set as the scene holds them.
/// </summary>
public static class MenuScenes
{
    /// <summary>
    /// Panels that Screen gives every menu screen, each with an AutoTransitionContainer;
    /// ScreenCenter is not among them, so screens that need it add it themselves.
    /// </summary>
    static readonly string[] Sides = { "ScreenTop", "ScreenBottomLeft", "ScreenBottomRight", "ScreenBottom" };

    public static void Register()
    {
        Engine.SceneBuilders["MenuScene"] = BuildMenuScene;
        Engine.SceneBuilders["LevelloadingScene"] = BuildLevelloadingScene;
        Engine.SceneBuilders["MenuloadingScene"] = BuildMenuloadingScene;
    }

    static void BuildMenuScene()
    {
        MainCamera();
        TopPanel();
        // GlobalObjects also makes NGUI_UI_Root, and the root is reached as its parent, so a test
        // that already built GlobalObjects gets the same root rather than a second one.
        GameObject uiRoot = GlobalObjects().transform.parent.gameObject;

        // The manager is a separate root object and not a child of the UI root.
        DFLMenuManager manager = new GameObject("DFLMenuManager").AddComponent<DFLMenuManager>();
        // The field takes the GameObject that Add returns, not one of its components.
        manager.bgDarkeningLayer = Add(uiRoot, "BGDarkeningLayer", typeof(UISprite));
        manager.disclaimer = Disclaimer(uiRoot);

        // One captain for all screens: each screen finds it by type.
        GameObject captain = Add(uiRoot, "CaptainHelper", typeof(UIPanel));
        // The captain's parts are added before CaptainHelperController, so the controller's Awake,
        // run during AddComponent, finds them.
        Add(captain, "CaptainParent/Captain", typeof(Animator));
        Add(captain, "SpeechBubble/Icon", typeof(UI2DSprite));
        Add(captain, "SpeechBubble/LabelHint", typeof(UILabel));
        captain.AddComponent<CaptainHelperController>();

        // The sound groups that the menu's characters play from (VocalAudioController.Start); the saved volumes applied in its Start.
        VoiceGroups("MasterAudio").AddComponent<VolumeInitialization>();

        // Each screen becomes a child of uiRoot; the screens are built before the root is scaled
        // below.
        StartScreen(uiRoot);
        ScenarioScreen(uiRoot);
        CharacterScreen(uiRoot);
        BoatScreen(uiRoot);
        EquipScreen(uiRoot);
        HomeScreen(uiRoot);
        // The backdrop's objects are scene roots and are not affected by the UI root's scale.
        WorldBackdrop();
        // NGUI keeps its root scaled to 2 / its height in the scene (set last: a child parented later keeps its world scale).
        uiRoot.transform.localScale = Vector3.one * (2f / uiRoot.GetComponent<UIRoot>().activeHeight);
    }

    /// <summary>
    /// The level-loading scene gets the top panel but no UI root or GlobalObjects; the controller
    /// is attached last, once its picture, label and background exist.
    /// </summary>
    static void BuildLevelloadingScene()
    {
        MainCamera();
        TopPanel();
        GameObject loading = new GameObject("LevelloadingController");
        Add(loading, "LoadingGFX/Picture", typeof(UISprite));
        Add(loading, "LoadingGFX/LabelLevelname", typeof(UILabel));
        Background(loading);
        loading.AddComponent<LevelloadingController>();
    }

    /// <summary>
    /// Unlike the level-loading scene, there is no TopPanel here, and LoadingGFX is an empty object
    /// with no children.
    /// </summary>
    static void BuildMenuloadingScene()
    {
        MainCamera();
        GameObject loading = new GameObject("MenuloadingController");
        Add(loading, "LoadingGFX");
        Background(loading);
        loading.AddComponent<MenuloadingController>();
    }

    /// <summary>
    /// Every loading scene gets a BG child whose SpriteRenderer shows a sprite from Resources; if
    /// the asset is absent, Resources.Load gives null and the renderer stays blank.
    /// </summary>
    static void Background(GameObject parent) =>
        Add(parent, "BG", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Textures/Loading/BG");

    /// <summary>NGUI_TopPanel, where PopupManager puts popups and the scene transition overlay.</summary>
    public static GameObject TopPanel()
    {
        // A new scene-root panel is made on every call; unlike GlobalObjects, no existing one is
        // looked up.
        GameObject top = new GameObject("NGUI_TopPanel");
        Add(top, "DarkeningLayer", typeof(UISprite));
        Add(top, "SceneTransitionOverlay", typeof(UISprite));
        Add(top, "SceneTransitionOverlay/Label", typeof(UILabel));
        return top;
    }

    /// <summary>
    /// The menu scene's header that the menu screens look up: NGUI_UI_Root and its GlobalObjects (the forward and back
    /// buttons in their corners, the player and money displays, the screen title). Made once; later calls find it.
    /// </summary>
    public static GameObject GlobalObjects()
    {
        // GameObject.Find sees only active objects, so reuse depends on the earlier GlobalObjects
        // still being active.
        if (GameObject.Find("GlobalObjects") is GameObject found)
            return found;
        // A null parent makes NGUI_UI_Root a scene root holding the UIRoot component;
        // GlobalObjects is its empty child.
        GameObject global = Add(Add(null, "NGUI_UI_Root", typeof(UIRoot)), "GlobalObjects");
        // The four corner anchors come first, and the paths below are built under them.
        foreach (string corner in new[] { "TopLeft", "TopRight", "BottomLeft", "BottomRight" })
            Add(global, corner);
        // The icon is placed before the forward button receives its scripts, so they see their
        // child on Awake.
        Add(global, "BottomRight/ButtonForward/Icon", typeof(UISprite));
        Add(global, "BottomRight/ButtonForward", typeof(UISprite), typeof(BoxCollider), typeof(DFLButtonController), typeof(MenuForwardButton));
        Add(global, "BottomLeft/ButtonBack", typeof(UISprite), typeof(BoxCollider), typeof(MenuBackButton));
        foreach (string label in new[] { "LabelTrophyGold", "LabelTrophySilver", "LabelTrophyBronze" })
            Add(global, "TopLeft/MenuPlayerDisplay/" + label, typeof(UILabel));
        Add(global, "TopLeft/MenuPlayerDisplay", typeof(MenuPlayerDisplay));
        // Instantiate names the copy with a "(Clone)" suffix, so the name is reset to the one the
        // menu looks for.
        GameObject money = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Menu/MenuMoneyDisplay"));
        money.name = "MenuMoneyDisplay";
        // Setting transform.parent keeps the display's world position.
        money.transform.parent = global.transform.Find("TopRight");
        Add(global, "LabelScreenTitle", typeof(UILabel));
        return global;
    }

    /// <summary>
    /// The disclaimer is deactivated before Disclaimer is attached, so that script's Awake is held
    /// back while Set fills its fields by name.
    /// </summary>
    static GameObject Disclaimer(GameObject uiRoot)
    {
        GameObject disclaimer = Add(uiRoot, "Disclaimer");
        disclaimer.SetActive(false);
        GameObject container = Add(disclaimer, "Container", typeof(UIWidget));
        Disclaimer script = disclaimer.AddComponent<Disclaimer>();
        Set(script, "root", uiRoot.GetComponent<UIRoot>());
        Set(script, "container", container.GetComponent<UIWidget>());
        Set(script, "headline", Add(container, "LabelHeadline", typeof(UILabel)).GetComponent<UILabel>());
        Set(script, "text", Add(container, "LabelText", typeof(UILabel)).GetComponent<UILabel>());
        Set(script, "logo", Add(disclaimer, "Logo", typeof(UISprite)).GetComponent<UISprite>());
        // skipButton receives the button's GameObject, whereas the other fields receive
        // components.
        Set(script, "skipButton", Add(disclaimer, "ButtonSkip", typeof(UISprite), typeof(BoxCollider)));
        return disclaimer;
    }

    /// <summary>A menu screen: its ObjectsParent with the four panels that slide in, and the screen's id.</summary>
    static GameObject Screen(GameObject uiRoot, string name, out GameObject objects)
    {
        // The screen object takes the given name under uiRoot; callers add their own content to
        // ObjectsParent through the out parameter.
        GameObject screen = Add(uiRoot, name);
        objects = Add(screen, "ObjectsParent");
        foreach (string side in Sides)
            Add(objects, side + "/AutoTransitionContainer", typeof(UIWidget));
        return screen;
    }

    /// <summary>
    /// On an active screen, the script's Awake runs inside AddComponent before menuScreenID is
    /// assigned; EquipScreen deactivates its object so that Awake runs only after its fields are
    /// set.
    /// </summary>
    static T AddScreen<T>(GameObject screen, DFLMenuManager.MenuScreenID id) where T : MenuScreenBase
    {
        T script = screen.AddComponent<T>();
        script.menuScreenID = id;
        return script;
    }

    /// <summary>
    /// Every name, which may be a slash path, gets a sprite, a collider and a DFLButtonController.
    /// </summary>
    static void Buttons(GameObject parent, params string[] names)
    {
        foreach (string name in names)
            Add(parent, name, typeof(UISprite), typeof(BoxCollider), typeof(DFLButtonController));
    }

    static void StartScreen(GameObject uiRoot)
    {
        // The logo is a scene root outside the UI root, and DFLogoController is added after its
        // animated child.
        GameObject logo = new GameObject("LOGO_DynamiteFishing");
        Add(logo, "Logo", typeof(Animator));
        logo.AddComponent<DFLogoController>();

        GameObject screen = Screen(uiRoot, "MenuScreenStart", out GameObject objects);
        // This path matches the ScreenBottom container that Screen already created for this
        // screen.
        GameObject touch = Add(objects, "ScreenBottom/AutoTransitionContainer");
        string[] names = { "Start", "Multiplayer", "Options", "Social", "Help", "RestoreTransactions" };
        // The six names give "ButtonStart_Touch" through "ButtonRestoreTransactions_Touch"; the
        // next line gives the matching six "_Controller" buttons, so the screen has twelve buttons
        // in all.
        Buttons(touch, names.Select(n => "Button" + n + "_Touch").ToArray());
        // The controller buttons sit directly under ObjectsParent, outside any transition
        // container.
        Buttons(Add(objects, "ControllerButtons"), names.Select(n => "Button" + n + "_Controller").ToArray());
        AddScreen<MenuScreenStart>(screen, DFLMenuManager.MenuScreenID.START);
    }

    static void ScenarioScreen(GameObject uiRoot)
    {
        GameObject screen = Screen(uiRoot, "MenuScreenSelectScenario", out GameObject objects);
        // ItemParent exists before CarouselController is added on the following line.
        Add(objects, "ScreenCenter/CarouselWidget/ItemParent");
        Add(objects, "ScreenCenter/CarouselWidget", typeof(CarouselController));
        Buttons(Add(objects, "ScreenBottomLeft/AutoTransitionContainer"), "ButtonShowRankDisplay", "ButtonEnterHomeScreen");

        // The rank box and its single rank line are built before MenuMyRankDisplay is attached.
        GameObject rank = Add(objects, "ScreenBottomRight/AutoTransitionContainer/MenuMyRankDisplay");
        Add(rank, "Box", typeof(UISprite));
        RankItem(rank, "MyRankItem");
        rank.AddComponent<MenuMyRankDisplay>();
        QuestDisplay(Add(objects, "ScreenTop/AutoTransitionContainer"));
        AddScreen<MenuScreenSelectScenario>(screen, DFLMenuManager.MenuScreenID.SELECT_SCENARIO);
    }

    /// <summary>A line of a ranking: the boxes and labels that MenuRankItem looks up.</summary>
    public static GameObject RankItem(GameObject parent, string name)
    {
        GameObject item = Add(parent, name);
        // Each pair makes a sprite box with its label inside, e.g. RankParent/LabelRank.
        foreach ((string box, string label) in new[] { ("RankParent", "LabelRank"), ("PlayerNameParent", "LabelPlayerName"), ("WeightParent", "LabelWeight") })
            Add(Add(item, box, typeof(UISprite)), label, typeof(UILabel));
        Add(item, "PlayerTypeIcon", typeof(UISprite));
        Add(item, "ChangesIcon", typeof(UISprite));
        item.AddComponent<MenuRankItem>();
        return item;
    }

    /// <summary>The select-level screen's quest box: the children that MenuQuestDisplay looks up by name.</summary>
    public static MenuQuestDisplay QuestDisplay(GameObject parent)
    {
        GameObject box = Add(parent, "MenuQuestDisplay");
        Add(box, "QuestIcon", typeof(UISprite));
        foreach (string label in new[] { "LabelAmount", "LabelDescription", "LabelReward" })
            Add(box, label, typeof(UILabel));
        Add(box, "RewardIcon", typeof(UI2DSprite));
        foreach (string anchor in new[] { "AnchorFace", "AnchorGlasses", "AnchorHat" })
            Add(box, "CustomHead/" + anchor);
        // The caller receives the component, not its GameObject.
        return box.AddComponent<MenuQuestDisplay>();
    }

    /// <summary>The character selection screen with its carousels, customisation buttons and skill display.</summary>
    public static MenuScreenSelectCharacter CharacterScreen(GameObject uiRoot) => SelectionScreen<MenuScreenSelectCharacter>(uiRoot, "CarouselWidgetCharSel",
        new[] { "CarouselWidgetCharCustomHat", "CarouselWidgetCharCustomGlasses", "CarouselWidgetCharCustomBeard" }, "ButtonEnterCharCustom",
        new[] { "ButtonCustomGroupHat", "ButtonCustomGroupGlasses", "ButtonCustomGroupBeard" }, "CharSkillDisplay", "ButtonUnlockCharCustomItem_ControllerOnly");

    /// <summary>The boat selection screen with its carousels, customisation buttons and skill display.</summary>
    public static MenuScreenSelectBoat BoatScreen(GameObject uiRoot) => SelectionScreen<MenuScreenSelectBoat>(uiRoot, "CarouselWidgetBoatSel",
        new[] { "CarouselWidgetBoatCustomFigH", "CarouselWidgetBoatCustomStarB", "CarouselWidgetBoatCustomStern" }, "ButtonEnterBoatCustom",
        new[] { "ButtonCustomGroupFigH", "ButtonCustomGroupStarB", "ButtonCustomGroupStern" }, "BoatSkillDisplay", "ButtonUnlockBoatCustomItem_ControllerOnly");

    /// <summary>
    /// The screen is named after T, e.g. "MenuScreenSelectCharacter". Prepend puts the selection
    /// carousel ahead of the custom ones (for the character: CarouselWidgetCharSel, then Hat,
    /// Glasses, Beard), and each carousel gets its ItemParent before its CarouselController.
    /// </summary>
    static T SelectionScreen<T>(GameObject uiRoot, string selCarousel, string[] customCarousels, string enterCustom, string[] groupButtons, string skillDisplay, string unlockButton) where T : MenuScreenBase
    {
        GameObject screen = Screen(uiRoot ?? GlobalObjects().transform.parent.gameObject, typeof(T).Name, out GameObject objects);
        foreach (string name in customCarousels.Prepend(selCarousel))
        {
            GameObject carousel = Add(objects, name);
            Add(carousel, "ItemParent");
            carousel.AddComponent<CarouselController>();
        }
        // Each group button gets UIButtonColor here, and its name is passed again to the Buttons
        // call below, which adds the button components at the same path.
        foreach (string name in groupButtons)
            Add(objects, name, typeof(UIButtonColor));
        // For the character this passes seven names: the three group buttons,
        // ButtonEnterCharCustom, ButtonSkillInfo, ButtonUpgradeSkill_ControllerOnly and
        // ButtonUnlockCharCustomItem_ControllerOnly.
        Buttons(objects, groupButtons.Append(enterCustom).Append("ButtonSkillInfo").Append("ButtonUpgradeSkill_ControllerOnly").Append(unlockButton).ToArray());
        GameObject display = Add(Add(objects, "SkillPanel"), skillDisplay);
        // The scene gives the skill box a width of 220.
        Add(display, "Box", typeof(UISprite)).GetComponent<UISprite>().width = 220;
        Add(display, "DotsParent");
        // The dot template holds a DotFull sprite inside a sprite of its own.
        Add(Add(display, "DotTemplate", typeof(UISprite)), "DotFull", typeof(UISprite));
        Add(display, "LabelSkillName", typeof(UILabel));
        // The price label is created under the upgrade button before Buttons gives that button its
        // components.
        Add(display, "ButtonUpgradeSkillTouch/LabelUpgradePrice", typeof(UILabel));
        Buttons(display, "ButtonUpgradeSkillTouch");
        // The flag is true only when T is MenuScreenSelectBoat; the same test on the next line
        // picks SELECT_BOAT, and any other T gets SELECT_CHARACTER.
        display.AddComponent<MenuSkillDisplay>().isBoatSkillDisplay = typeof(T) == typeof(MenuScreenSelectBoat);
        return AddScreen<T>(screen, typeof(T) == typeof(MenuScreenSelectBoat) ? DFLMenuManager.MenuScreenID.SELECT_BOAT : DFLMenuManager.MenuScreenID.SELECT_CHARACTER);
    }

    /// <summary>
    /// The equip screen with its panels, buttons, carousel, inventory parents and lunch box display; its inventory
    /// prefab is the HUD inventory. Made inactive and then shown, so that its Awake finds its fields set.
    /// </summary>
    public static MenuScreenEquipWeapons EquipScreen(GameObject uiRoot)
    {
        // Deactivating the screen first means no component added below runs Awake until the screen
        // is activated again at the end.
        GameObject screenGO = Screen(uiRoot ?? GlobalObjects().transform.parent.gameObject, "MenuScreenEquipWeapons", out GameObject objects);
        screenGO.SetActive(false);
        GameObject overview = Add(objects, "ScreenBottom/AutoTransitionContainer/InventoryOverview", typeof(TweenPosition));
        Add(overview, "Inventory", typeof(UIWidget), typeof(TweenAlpha));
        Add(overview, "InventoryPreview", typeof(UIWidget), typeof(TweenAlpha));
        // The carousel parent, the carousel and its ItemParent are added as three separate paths,
        // from the outside in.
        Add(objects, "ScreenCenter/CarouselWidgetParent", typeof(TweenPosition));
        Add(objects, "ScreenCenter/CarouselWidgetParent/CarouselWidget", typeof(CarouselController));
        Add(objects, "ScreenCenter/CarouselWidgetParent/CarouselWidget/ItemParent");
        GameObject buttons = Add(objects, "ScreenBottomRight/AutoTransitionContainer");
        // Buy and sell get UIButtonColor here and are also listed in the Buttons call below with
        // the other five buttons.
        foreach (string name in new[] { "ButtonEnterBuyScreen", "ButtonEnterSellScreen" })
            Add(buttons, name, typeof(UIButtonColor));
        Buttons(buttons, "ButtonStartLevel", "ButtonEnterBuyScreen", "ButtonEnterSellScreen", "ButtonItemInfo", "ButtonRevertSell", "ButtonConfirmPurchase_ControllerOnly", "ButtonConfirmSell_ControllerOnly");
        // Here MenuRefillDynamiteDisplay is added before its children; the screen is inactive, so
        // its Awake runs only after they exist.
        GameObject lunchBox = Add(objects, "ScreenBottomLeft/AutoTransitionContainer/RefillDynamiteDisplay", typeof(MenuRefillDynamiteDisplay));
        Add(lunchBox, "ButtonGetLunchBox", typeof(UISprite), typeof(BoxCollider));
        Add(lunchBox, "LunchBoxLocked", typeof(UISprite));
        Add(lunchBox, "LabelTimer", typeof(UILabel));
        Add(objects, "SellScreenBG", typeof(UIWidget), typeof(TweenAlpha));
        Add(objects, "CenterWarning", typeof(UILabel));

        MenuScreenEquipWeapons screen = AddScreen<MenuScreenEquipWeapons>(screenGO, DFLMenuManager.MenuScreenID.EQUIP_WEAPONS);
        // The prefab is set while the screen is still inactive, so it is already in place when
        // Awake runs on activation.
        Set(screen, "inventoryPrefab", Resources.Load<GameObject>("Prefabs/GUI/NGUI/Inventory/HUD_Inventory"));
        // Activation runs Awake on every script of the equip screen.
        screenGO.SetActive(true);
        return screen;
    }

    static void HomeScreen(GameObject uiRoot)
    {
        GameObject screen = Screen(uiRoot, "MenuScreenHome", out GameObject objects);
        GameObject side = Add(objects, "ScreenBottomLeft/AutoTransitionContainer");
        // Unlike the Buttons helper, these two buttons also get UIButtonColor.
        foreach (string name in new[] { "ButtonEnterAchievements", "ButtonEnterCatchesOfFame" })
            Add(side, name, typeof(UISprite), typeof(UIButtonColor), typeof(BoxCollider), typeof(DFLButtonController));
        GameObject online = Add(objects, "ScreenBottomRight/AutoTransitionContainer");
        foreach (string name in new[] { "ButtonEnterOnlineAchievements", "ButtonEnterOnlineLeaderboard" })
        {
            // Each online button gets both platform graphics as children before Buttons gives it
            // its components.
            Add(online, name + "/iOSTouchGfx", typeof(UISprite));
            Add(online, name + "/GoogleTouchGfx", typeof(UISprite));
            Buttons(online, name);
        }

        GameObject center = Add(objects, "ScreenCenter");
        // Both list displays share one ScreenCenter; the achievements display also gets an
        // ItemParent of its own next to the one inside ScrollBox.
        GameObject achievements = ScrollDisplay(center, "MenuAchievementsDisplay");
        Add(achievements, "ItemParent");
        // The template row is completed with its icon, labels and progress parts before
        // MenuAchievementItem is attached.
        GameObject row = Add(achievements, "ItemTemplate");
        Add(row, "Icon", typeof(UISprite));
        Add(row, "LabelName", typeof(UILabel));
        Add(row, "LabelDescription", typeof(UILabel));
        Add(row, "ProgressDisplay", typeof(UISprite));
        Add(row, "LabelProgress", typeof(UILabel));
        row.AddComponent<MenuAchievementItem>();
        achievements.AddComponent<MenuAchievementsDisplay>();

        // The catches display has no direct ItemParent; its only one is the one ScrollDisplay puts
        // inside ScrollBox.
        GameObject catches = ScrollDisplay(center, "MenuCatchesOfFameDisplay");
        GameObject plate = Add(catches, "ItemTemplate");
        Add(plate, "Plate", typeof(UISprite));
        Add(plate, "Icon", typeof(UISprite));
        Add(plate, "LabelDate", typeof(UILabel));
        Add(plate, "LabelItemName", typeof(UILabel));
        plate.AddComponent<MenuCatchesOfFameItem>();
        catches.AddComponent<MenuCatchesOfFameDisplay>();
        AddScreen<MenuScreenHome>(screen, DFLMenuManager.MenuScreenID.HOME);
    }

    /// <summary>A list display: its ScrollBox (a box with the items' parent) and its scroll bar.</summary>
    static GameObject ScrollDisplay(GameObject parent, string name)
    {
        // ItemParent is created under ScrollBox before ScrollBox receives its sprite and ScrollBox
        // script.
        GameObject display = Add(parent, name);
        Add(display, "ScrollBox/ItemParent");
        Add(display, "ScrollBox", typeof(UISprite), typeof(ScrollBox));
        Add(display, "ScrollDisplay", typeof(UIScrollBar));
        return display;
    }

    /// <summary>
    /// The menu's world backdrop: the worlds turning on their spots with the clouds around them, and the mini characters
    /// on the water.
    /// </summary>
    static void WorldBackdrop()
    {
        GameObject worlds = new GameObject("MenuWorlds");
        // Three spots are created, WorldSpot0 to WorldSpot2, before WorldMovementTest is attached
        // to their parent.
        for (int i = 0; i < 3; i++)
            Add(worlds, "WorldSpot" + i, typeof(MenuWorldSpot));
        WorldMovementTest movement = worlds.AddComponent<WorldMovementTest>();
        // Both radii are 20; rotationSpeed is set through Set by name to 0.05.
        movement.radiusX = movement.radiusY = 20f;
        Set(movement, "rotationSpeed", 0.05f);

        GameObject clouds = new GameObject("MenuClouds");
        // There are two clouds, Cloud0 and Cloud1, each with a SpriteRenderer, under the
        // animator's object.
        for (int i = 0; i < 2; i++)
            Add(clouds, "Cloud" + i, typeof(SpriteRenderer));
        clouds.AddComponent<MenuWorldCloudAnimator>();

        GameObject characters = new GameObject("MenuWorldCharacters");
        Add(characters, "ObjectContainer");
        // The two character spots lie at (-6, -3, 0) and (6, -3, 0), mirrored about x = 0; they
        // are assigned after AddComponent, once the component's Awake has already run.
        Set(characters.AddComponent<MenuWorldCreateCharacter>(), "characterSpots", new[] { new Vector3(-6f, -3f, 0f), new Vector3(6f, -3f, 0f) });
    }
}
