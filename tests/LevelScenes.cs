/*
 * Builds the level scene the game's code expects, for any level file, and drives a level from the
 * menu's start to its running state. Register stores a builder under the level's file name in
 * Engine.SceneBuilders. When the level loads, that builder runs Build with the zone count and
 * fish, then the test's extra action, so whatever extra adds finds the base scene already in
 * place. Play registers a default builder only where none is stored, boots the menus, loads the
 * level and runs frames until the level start is done. Wait, Steer and Throw then advance time or
 * press controls, and the zone constants fix where each zone, the goal and the water's end lie.
 */
using System;
using System.Linq;
using UnityEngine;
using static GameWorld;

/// <summary>
/// A level scene as the game's code looks it up (scenes are not written): the cameras, the LevelController object with the
/// HUD beside it, the level start and results layers, the water, the look's containers, the fishing zones and the goal.
/// One builder serves every level file name; the level's length follows its zones. Parts that a job's tests add to the
/// scene (a boss zone, obstacles, chests) are made by the extra action given to Register.
/// </summary>
public static partial class LevelScenes
{
    /// <summary>Registers the builder for a level's scene file name (LevelConfig.levelFilename); extra makes what a test adds to the scene.</summary>
    public static void Register(string levelFilename, int zones = 1, Action extra = null, params FishController.FishID[] fish) =>
        Engine.SceneBuilders[levelFilename] = () =>
        {
            // An empty fish list is replaced by LITTLE and BASS, so Build always gets at least one
            // fish; its scoreMax divides by that count.
            Build(zones, fish.Length > 0 ? fish : new[] { FishController.FishID.LITTLE, FishController.FishID.BASS });
            // extra runs after Build, so what it adds can look up the base scene's objects, such
            // as HUDLayer, LEVEL_Base or LevelController.
            extra?.Invoke();
        };

    /// <summary>
    /// A returning player's start (the menu's scenes and the level's builder registered), then the level loaded as the start popup
    /// loads it (the cup selected, LevelManager.LoadLevel through LevelloadingScene), run until its countdown is over; save sets the
    /// player's save data (the fishing box's slots, the character) after the start and before the level loads; loading acts in
    /// LevelloadingScene (it runs the frames it needs).
    /// </summary>
    public static LevelController Play(LevelConfigurations.LevelID id, Action<PlayerSaveData> save = null, Action loading = null)
    {
        MenuScenes.Register();
        LevelManager levels = Singleton<LevelManager>.SharedInstance();
        // A builder already registered for this file name, such as one carrying a test's extra
        // action, is kept; only a level with none gets the default of one zone and two fish.
        if (!Engine.SceneBuilders.ContainsKey(levels.GetLevelConfig(id).levelFilename))
            Register(levels.GetLevelConfig(id).levelFilename);
        Boot();
        // Marks the tutorial level finished so the player counts as returning; save runs after
        // Boot and this line and before LoadLevel, so the level reads what it sets.
        Singleton<UserProfile>.SharedInstance().GetSaveData().tutorialSaveData.tutorialLevelFinished = true;
        save?.Invoke(Player);
        // The cup is selected from the level's id, as the start popup does, before the level
        // loads.
        Singleton<LeagueManager>.SharedInstance().SetSelectedCup(levels.GetCupID(id));
        levels.LoadLevel(id);
        loading?.Invoke();
        // At most 60 * 30 = 1800 frames, 30 s at 60 frames a second; the loop stops as soon as a
        // LevelController exists and has finished its start, and otherwise returns whatever
        // instance is there after the last frame, which may still be counting down or be null.
        for (int frame = 0; frame < 60 * 30 && !(LevelController.instance != null && LevelController.instance.levelstartDone); frame++)
            Engine.Frame();
        return LevelController.instance;
    }

    /// <summary>Runs frames for up to seconds of game time (unscaled while the level is paused), until done says so.</summary>
    public static void Wait(float seconds, Func<bool> done = null)
    {
        // Counts 60 frames per second: Wait(2.5f) runs at most 150 frames. done is asked before
        // each frame, so a condition already true runs none; a null done never stops early, and
        // seconds of 0 or less run no frame.
        for (int frame = 0; frame < seconds * 60 && !(done?.Invoke() ?? false); frame++)
            Engine.Frame();
    }

    /// <summary>Waits as Wait does, the player holding the key (steering right unless told otherwise).</summary>
    public static void Steer(float seconds, Func<bool> done = null, KeyCode key = KeyCode.RightArrow)
    {
        // The key stays held through every frame Wait runs and is released only after it returns,
        // whether it stopped on time or on done.
        Input.SetKey(key, true);
        Wait(seconds, done);
        Input.SetKey(key, false);
    }

    /// <summary>A short throw of a dynamite from the HUD's weapon button.</summary>
    public static void Throw()
    {
        // Press and release are sent in the same frame, which makes the throw short;
        // RequireReceiver logs an error if nothing on ButtonWeapon handles OnPress.
        GameObject.Find("ButtonWeapon").SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        GameObject.Find("ButtonWeapon").SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
    }

    /// <summary>The x of the first zone's start and the distance between zones; the goal is one step past the last zone.</summary>
    public const float FirstZoneX = 16f, ZoneStep = 24f, ZoneWidth = 12f;

    /// <summary>
    /// Lays out the base scene in the order its parts depend on each other: cameras, the HUD under
    /// the UI root, the level start layer, the gameplay controller, the water, the fishing zones,
    /// the goal and last the results.
    /// </summary>
    static void Build(int zones, FishController.FishID[] fish)
    {
        GameObject camera = MainCamera();
        // Orthographic size 8 with the camera at y 8 shows the world from y 0 to y 16.
        camera.GetComponent<Camera>().orthographicSize = 8f;
        camera.transform.position = new Vector3(0f, 8f, -10f);
        foreach (Type t in new[] { typeof(CameraScript), typeof(ScreenInfo), typeof(CameraShake) })
            camera.AddComponent(t);
        ParallaxCameras(camera);
        // The camera's collider is a kinematic trigger child, so it moves with the camera without
        // physics pushing it and reports the triggers it enters, such as a boss zone's spot.
        GameObject camCollider = Add(camera, "CamCollider", typeof(Rigidbody2D), typeof(BoxCollider2D));
        camCollider.transform.localPosition = Vector3.zero;
        camCollider.GetComponent<Rigidbody2D>().isKinematic = true;
        camCollider.GetComponent<BoxCollider2D>().isTrigger = true;
        Add(null, "CameraSky", typeof(Camera)).tag = "CameraSky";
        Add(null, "TempObjects");

        MenuScenes.TopPanel();

        GameObject ui = Add(null, "NGUI_UI_Root", typeof(UIRoot));
        Add(ui, "UICamera", typeof(Camera), typeof(UICamera));
        GameObject hud = Add(ui, "HUDLayer");
        GameObject clock = Add(hud, "ClockContainer");
        Add(clock, "Clock/HandContainer", typeof(TweenRotation));
        Add(clock, "ZoneTime", typeof(UILabel));
        Add(clock, "TimeBonus", typeof(UILabel));
        Add(clock, "FishingZoneLabel", typeof(UILabel));
        clock.AddComponent<UIWidget>();
        clock.AddComponent<ZoneTimeController>();
        // These parents come before the buttons and the quest display below, which look them up:
        // LevelInfoParent gets its UIWidget here, and the quest display's lookup of that widget
        // would fail if this ran later.
        foreach (string parent in new[] { "PauseButtonParent", "WeaponButtonParent", "JoystickParent", "InventoryContainer", "LevelInfoParent" })
            Add(hud, parent, typeof(UIWidget));
        Add(hud, "WeaponButtonParent/ButtonWeapon", typeof(BoxCollider), typeof(UISprite), typeof(ThrowDynamiteHandlingNGUI));
        Add(hud, "JoystickParent/Joystick", typeof(UISprite), typeof(VirtualJoystickNGUI));
        Add(hud, "PauseButtonParent/ButtonPause", typeof(BoxCollider), typeof(UISprite), typeof(PauseHandlingNGUI));
        Add(hud, "JumpButtonParent/ButtonJump", typeof(BoxCollider), typeof(UISprite), typeof(JumpHandlingNGUI));
        SuperPowerButton(hud);
        GameObject levelInfo = Add(hud, "LevelInfoParent/LevelInfo");
        Add(levelInfo, "WeightDisplay", typeof(UILabel));
        Add(levelInfo, "CoinsDisplay", typeof(UILabel));
        levelInfo.AddComponent<UISprite>();
        levelInfo.AddComponent<HUDLevelInfoDisplay>();
        GameObject quest = Add(hud, "QuestInfoDisplay", typeof(UISprite), typeof(TweenPosition), typeof(UIButtonScale));
        Add(quest, "NGUIQuestIcon", typeof(UISprite));
        foreach (string label in new[] { "NGUIQuestProgress", "NGUIQuestAmount", "NGUIQuestProgressMax", "NGUIQuestText", "NGUIQuestHeadline" })
            Add(quest, label, typeof(UILabel));
        Add(quest, "NGUIRewardContainer", typeof(UIWidget));
        // levelInfoParent is the UIWidget added to LevelInfoParent by the loop above.
        Set(quest.AddComponent<HUDQuestInfoDisplay>(), "levelInfoParent", hud.transform.Find("LevelInfoParent").GetComponent<UIWidget>());
        Add(hud, "InventoryContainer/HUDInventoryContainer").tag = "HUDInventoryContainer";
        Add(hud, "HUDFallThrough", typeof(BoxCollider), typeof(HUDEventListener));

        // The move and jump arrows hang under the joystick and jump button parents, which the
        // button Adds above must have made first.
        Arrow(hud.transform.Find("JoystickParent").gameObject, "TutorialHintArrowMove", TutorialHint.HintID.ARROW_MOVE);
        Arrow(hud.transform.Find("JumpButtonParent").gameObject, "TutorialHintArrowJump", TutorialHint.HintID.ARROW_JUMP);
        Arrow(hud, "TutorialHintArrowQuest", TutorialHint.HintID.ARROW_QUEST);
        Arrow(hud, "TutorialHintArrowCombo", TutorialHint.HintID.ARROW_COMBOBAR);
        Arrow(hud, "TutorialHintArrowSpecialWeapon", TutorialHint.HintID.ARROW_CHEST);
        GameObject checkpoint = Add(hud, "CheckpointOpponentScore");
        GameObject score = Add(checkpoint, "OpponentScore");
        // OpponentScore is hidden before its labels and icon are made under it; the
        // HUDCheckpointOpponentScore on the checkpoint holds them through the named fields set
        // below.
        score.SetActive(false);
        Arrow(checkpoint, "TutorialHintArrowOpScoreDisplay", TutorialHint.HintID.ARROW_OPPONENTSCORE);
        HUDCheckpointOpponentScore opponent = checkpoint.AddComponent<HUDCheckpointOpponentScore>();
        Set(opponent, "name", Add(score, "LabelName", typeof(UILabel)).GetComponent<UILabel>());
        Set(opponent, "score", Add(score, "LabelScore", typeof(UILabel)).GetComponent<UILabel>());
        Set(opponent, "opponentSprite", Add(score, "Icon", typeof(UISprite)).GetComponent<UISprite>());
        Set(opponent, "tween", checkpoint.AddComponent<UIPlayTween>());
        GameObject combo = Add(hud, "ComboDisplay");
        Add(combo, "ComboBar", typeof(UISprite));
        // Ten bars, Bar0 to Bar9, each with its own Sprite child, exist before UIComboManagerNGUI
        // is added.
        for (int i = 0; i < 10; i++)
            Add(combo, "ComboBarList/Bar" + i + "/Sprite", typeof(UISprite));
        combo.AddComponent<UIComboManagerNGUI>();
        Add(hud, "HUDLevelAbortCounter", typeof(UILabel), typeof(TweenScale), typeof(HUDLevelAbortCounter));

        GameObject overview = Add(hud, "LevelOverview", typeof(UIWidget), typeof(TweenAlpha));
        Add(overview, "BarContainer/NavMarker", typeof(UISprite));
        Add(overview, "BarContainer/OpponentMarker/WarningObject", typeof(UIWidget));
        Add(overview, "BarContainer/NavigationBar", typeof(UIWidget));
        Add(overview, "BarContainer/ZoneMarkerContainer");
        Add(overview, "OpponentWonDisplay", typeof(UISprite));
        Add(overview, "PlayerThumbnail", typeof(UISprite));
        // The marker prefab is a template object in the scene, not a loaded asset (see Template).
        Set(overview.AddComponent<HUDLevelOverviewController>(), "zoneMarkerPrefab", Template("ZoneMarker", typeof(UISprite)));

        Add(hud, "MoveOnController/IngameArrow", typeof(Animator));
        Add(hud, "MoveOnController", typeof(MoveOnController));

        GameObject start = Add(ui, "LevelStartLayer");
        foreach (string label in new[] { "LabelScenarioName", "LabelLevelName", "LabelGo" })
            Add(start, label, typeof(UILabel));
        Add(start, "VersusDisplay");
        GameObject lights = Add(start, "SignalLight");
        Add(lights, "Box", typeof(UISprite));
        foreach (string light in new[] { "RedLight1", "RedLight2", "RedLight3", "GreenLight1", "GreenLight2", "GreenLight3" })
            Add(lights, light, typeof(UISprite));
        lights.AddComponent<SignalLight>();
        GameObject fishDisplay = Add(start, "FishDisplay");
        Add(fishDisplay, "FishDisplayParent/Bg", typeof(UISprite));
        Add(fishDisplay, "FishDisplayParent/Bg/ShineFX", typeof(UISprite));
        fishDisplay.AddComponent<LevelstartFishDisplay>();
        // LevelstartController is added only after every part of the start layer exists.
        start.AddComponent<LevelstartController>();

        GameObject level = Add(null, "LEVEL_Gameplay");
        // One object carries player input, audio, the chest filler and the rain anchors beside
        // LevelController, which is added last; FillChestsWith finds LevelFillChests through this
        // object's name.
        GameObject controller = Add(level, "LevelController", typeof(PlayerInputController), typeof(DFLAudioController), typeof(LevelFillChests), typeof(RainAnchorController), typeof(LevelController));
        Add(level, "HUD", typeof(HUDController));

        Add(null, "LEVEL_Base");
        Add(null, "LEVEL_Objects");
        // Left in the scene for the look; LevelLookTests expects it gone once the level's look has
        // been built.
        Add(null, "LEVEL_Color_Tester", typeof(SpriteRenderer), typeof(LevelColorTest));
        GameObject water = Add(null, "WATER_Area1");
        // The water runs FirstZoneX + ZoneStep * (zones + 1): for one zone 16 + 24 * 2 = 64 units,
        // 24 past the goal at 40. The foreground is scaled to that length and 12 high.
        Add(water, "WATER_Graphics/WaterForeground", typeof(SpriteRenderer)).transform.localScale = new Vector3(FirstZoneX + ZoneStep * (zones + 1), 12f, 1f);
        // Centred at half the length minus 8, x 24 for one zone, and 2 above the water's origin.
        water.transform.Find("WATER_Graphics").localPosition = new Vector3((FirstZoneX + ZoneStep * (zones + 1)) / 2f - 8f, 2f, 0f);
        WaterManager waterManager = water.AddComponent<WaterManager>();
        // areaData carries the same length; Look reads it from WATER_Area1 to space its rain
        // anchors.
        waterManager.areaData = new AreaData { size = new Vector2(FirstZoneX + ZoneStep * (zones + 1), 12f) };
        // One splash template per SplashType name, named FX_ plus the name, in the order
        // Enum.GetNames returns them, sorted by value.
        Set(waterManager, "splashes", Enum.GetNames(typeof(WaterSplashObject.SplashType)).Select(n => Template("FX_" + n, typeof(ParticleSystem))).ToArray());
        GameObject ground = Add(null, "WaterGround", typeof(BoxCollider2D));
        ground.tag = "WaterGround";
        // At y -6 and 2 high, the ground's top is at y -5, and at 1000 wide it lies under every
        // zone; Shallow finds it by the WaterGround tag to raise it.
        ground.transform.position = new Vector3(0f, -6f, 0f);
        ground.GetComponent<BoxCollider2D>().size = new Vector2(1000f, 2f);

        VoiceGroups("LEVEL_MasterAudio").AddComponent<VolumeInitialization>();
        // One buoy template with its start and end flags is shared by every zone's
        // FishingZoneManager.
        GameObject buoy = Template("BUOY_Template");
        Add(buoy, "FlagStart", typeof(SpriteRenderer));
        Add(buoy, "FlagEnd", typeof(SpriteRenderer));
        for (int i = 0; i < zones; i++)
        {
            GameObject zone = Add(null, "FishingZone" + (i + 1));
            // Zone i starts at x 16 + 24 * i, so zones begin at 16, 40, 64 and each is 12 wide,
            // leaving 12 between them; the names count from 1.
            zone.transform.position = new Vector3(FirstZoneX + ZoneStep * i, 0f, 0f);
            GameObject container = Add(zone, "FishSpawnContainer");
            // The spawn container sits mid-zone, at local x 6 and y 2.
            container.transform.localPosition = new Vector3(ZoneWidth / 2f, 2f, 0f);
            FishingSpotGizmo gizmo = zone.AddComponent<FishingSpotGizmo>();
            // The start spot is at the zone's left edge, the end spot 12 to its right.
            gizmo.fishingSpotStart = Spot(zone, "FishingSpotStart", 0f, true);
            gizmo.fishingSpotEnd = Spot(zone, "FishingSpotEnd", ZoneWidth, false);
            gizmo.fishSpawnContainer = container;
            gizmo.width = ZoneWidth;
            FishSpawnerZone spawner = zone.AddComponent<FishSpawnerZone>();
            Set(spawner, "fishSpawnLimit", 20);
            Set(spawner, "minFishOnScreen", 3);
            Set(spawner, "maxFishOnScreen", 6);
            // Each fish id becomes one spawn entry holding its prefab from FishCollection, in the
            // order given.
            Set(spawner, "defaultFishes", Array.ConvertAll(fish, id => new FishSpawnerBase.FishSpawnData { fishPrefab = FishCollection.GetFishObject(id) }));
            // Multiplies before dividing: fish worth 10 and 20 give 6 * 30 / 2 = 90. fish is never
            // empty here, since Register substitutes its defaults.
            spawner.scoreMax = 6 * fish.Sum(id => FishCollection.GetFishController(id).scoreValue) / fish.Length; // the score of the 6 fish that fill the screen
            zone.AddComponent<FishingZoneManager>().buoyObject = buoy;
        }

        GameObject goal = Add(null, "GAME_GoalMarker");
        // The goal stands one step past the last zone's start: x 16 + 24 * zones, 40 for one zone,
        // 12 past that zone's end.
        goal.transform.position = new Vector3(FirstZoneX + ZoneStep * zones, 8f, 0f);
        Add(goal, "BuoySpot", typeof(SpriteRenderer));
        goal.AddComponent<BoxCollider2D>().isTrigger = true;
        // 40 high around y 8, it spans y -12 to 28, so the boat crosses it at any height.
        goal.GetComponent<BoxCollider2D>().size = new Vector2(1f, 40f);
        goal.AddComponent<CheckPlayerReachedGoal>();

        // Results go under the same UI root after everything else; the LevelResults controller is
        // a root object of its own.
        Results(ui);
        Add(null, "LevelResults", typeof(LevelResultsSPController));
    }

    /// <summary>The results layer under the UI root, with the parts that LevelResultsSPController and its parts look up.</summary>
    static void Results(GameObject ui)
    {
        // Each controller here is added after the children it looks up: the banknotes before
        // MenuBanknoteAnimation, the heaps' parts before each heap controller, a scale's parts
        // before LevelResultsScaleController.
        GameObject results = Add(ui, "LevelResultsSPLayer");
        Add(results, "Bg/Sprite", typeof(SpriteRenderer));
        foreach (string part in new[] { "Jetty", "BoxParent", "DancingFishes", "FX_Fireworks", "EarnedMoneyDisplay" })
            Add(results, part, typeof(UIWidget));
        Add(results, "LabelHeader", typeof(UILabel));
        Add(results, "LabelTimeDebug", typeof(UILabel));
        GameObject money = Add(results, "MoneyDisplay");
        foreach (string label in new[] { "LabelDollars", "LabelCents" })
            Add(money, label, typeof(UILabel));
        foreach (string icon in new[] { "DollarIcon", "CentIcon" })
            Add(money, icon, typeof(UISprite));
        for (int i = 1; i <= 3; i++)
            Add(money, "Banknotes/Banknote" + i, typeof(UISprite));
        Add(money, "Banknotes", typeof(MenuBanknoteAnimation));
        money.AddComponent<LevelResultsMoneyDisplay>();
        // EarnedMoneyDisplay already exists, with a UIWidget, from the loop above; its two labels
        // go under it.
        foreach (string label in new[] { "LabelDollars", "LabelCents" })
            Add(results, "EarnedMoneyDisplay/" + label, typeof(UILabel));
        Add(results, "ButtonBackToMenuParent/ButtonBackToMenu", typeof(BoxCollider), typeof(UISprite));
        // MyScale and OpScale get the same parts, each with a fish heap and a money heap.
        foreach (string side in new[] { "MyScale", "OpScale" })
        {
            GameObject scale = Add(results, side);
            foreach (string heap in new[] { "FishHeap", "MoneyHeap" })
            {
                GameObject h = Add(scale, heap, typeof(UIWidget));
                foreach (string part in new[] { "HeapPartBottom", "HeapPartMiddle", "HeapPartTop", "FallingObjects/Object" })
                    Add(h, part, typeof(UISprite));
                h.AddComponent<LevelResultsHeapController>();
            }
            Add(scale, "LabelWeight", typeof(UILabel));
            Add(scale, "SwapParticleEffect", typeof(ParticleSystem));
            Add(scale, "WinningLight", typeof(UISprite));
            Add(scale, "CharParent");
            Add(scale, "BonusWeight/LabelBonus", typeof(UILabel));
            Add(scale, "BonusWeight/LabelLuck", typeof(UILabel), typeof(TweenAlpha));
            scale.AddComponent<LevelResultsScaleController>();
        }
        GameObject caught = Add(results, "CaughtFishDisplay");
        Add(caught, "ItemTemplate/FishIcon", typeof(UISprite));
        foreach (string label in new[] { "LabelMyAmount", "LabelOpAmount", "LabelFishValue" })
            Add(caught, "ItemTemplate/" + label, typeof(UILabel));
        Add(caught, "Objects");
        caught.AddComponent<LevelResultsCaughtFishController>();
        // SlotMachine returns the controller of a machine built inactive; it is switched on here,
        // once every field is set.
        SlotMachine(Add(results, "SlotMachineParent"), 3).gameObject.SetActive(true);
        // One star template is shared by all three stars' controllers.
        GameObject starTemplate = Template("Star", typeof(UISprite));
        for (int i = 1; i <= 3; i++)
        {
            // The condition label is made under the star's path first; the controller follows,
            // then its starEmpty child.
            Add(results, "StarsParent/Star" + i + "/ConditionLabel", typeof(UILabel));
            LevelResultsStarController star = Add(results, "StarsParent/Star" + i, typeof(LevelResultsStarController)).GetComponent<LevelResultsStarController>();
            star.starEmpty = Add(star.gameObject, "StarEmpty", typeof(UISprite));
            star.starPrefab = starTemplate;
        }
        GameObject rank = Add(results, "RankDisplayParent", typeof(UIWidget));
        Add(rank, "Box", typeof(UISprite));
        Add(rank, "OpponentParent");
        Add(rank, "ItemParent");
        MenuScenes.RankItem(rank, "MyRankItem");
        MenuScenes.RankItem(rank, "OpRankItem");
        rank.AddComponent<LevelResultsRankDisplay>();
    }

    /// <summary>The results' slot machine (inactive) with its reels, and its stop buttons: the reels' icons are named in a blank atlas.</summary>
    public static SlotMachineController SlotMachine(GameObject parent, int reels)
    {
        GameObject stop = Add(parent, "ButtonStopSlotmachine", typeof(BoxCollider));
        Add(stop, "Label", typeof(UILabel));
        // A blank atlas with one 80 by 80 entry per reward type, named slot_ plus the type,
        // matching the Sprites' names, so reelIcons and rewardTypes line up index for index.
        UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        var rewardTypes = (SlotMachineController.RewardType[])Enum.GetValues(typeof(SlotMachineController.RewardType));
        Sprite[] icons = rewardTypes.Select(t => new Sprite { name = "slot_" + t }).ToArray();
        atlas.spriteList.AddRange(icons.Select(i => new UISpriteData { name = i.name, width = 80, height = 80 }));
        // The icon template is a root object that each reel gets as iconPrefab; its TweenScale
        // starts disabled.
        GameObject iconTemplate = new GameObject("Icon");
        iconTemplate.AddComponent<UISprite>().atlas = atlas;
        iconTemplate.AddComponent<TweenScale>().enabled = false;

        GameObject machine = Add(parent, "SlotMachine");
        // Set inactive before SlotMachineController and the reels are added, so Unity runs none of
        // their Awake or OnEnable until the caller activates the machine with all its fields
        // filled.
        machine.SetActive(false);
        Add(machine, "ButtonStopSlotMachine_ControllerOnly");
        SlotMachineController slots = machine.AddComponent<SlotMachineController>();
        slots.reels = new SlotMachineSpinningReel[reels];
        for (int i = 0; i < reels; i++)
        {
            SlotMachineSpinningReel reel = Add(machine, "Reel" + (i + 1)).AddComponent<SlotMachineSpinningReel>();
            // Each reel holds as many icons as there are reward types.
            reel.numberOfIcons = icons.Length;
            Set(reel, "iconPrefab", iconTemplate);
            Set(reel, "deactiveLayer", Add(reel.gameObject, "Deactive", typeof(UISprite)).GetComponent<UISprite>());
            Set(reel, "particlesStopReel1", Add(reel.gameObject, "P1", typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            Set(reel, "particlesStopReel2", Add(reel.gameObject, "P2", typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            Set(reel, "shineFX", Add(reel.gameObject, "Shine", typeof(UISprite), typeof(SlotMachineShineFX)).GetComponent<SlotMachineShineFX>());
            slots.reels[i] = reel;
        }
        // availableReels equals the length of the reels array.
        slots.availableReels = reels;
        slots.reelIcons = icons;
        slots.rewardTypes = rewardTypes;
        Set(slots, "stopButtonCarrier", stop.AddComponent<TweenPosition>());
        Set(slots, "smBase", Add(machine, "Base"));
        Set(slots, "arrowLeft", Add(machine, "ArrowLeft"));
        Set(slots, "arrowRight", Add(machine, "ArrowRight"));
        Set(slots, "presets", new[] { new Vector3(2, 2, 2) });
        return slots;
    }

    /// <summary>A tutorial hint arrow of the HUD, as the scene holds the prefab.</summary>
    static void Arrow(GameObject parent, string name, TutorialHint.HintID hint)
    {
        // Instantiates the tutorial arrow prefab from Resources; setting hintID below needs the
        // prefab to carry TutorialHintArrow, or GetComponent returns null and the call fails.
        GameObject arrow = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Tutorial/TUTORIALHINT_Arrow"));
        arrow.name = name;
        arrow.transform.parent = parent.transform;
        arrow.GetComponent<TutorialHintArrow>().hintID = hint;
    }

    /// <summary>What the scene's inspector fields hold as a prefab that the code does not load by path: an object of the scene, far below the level.</summary>
    static GameObject Template(string name, params Type[] components)
    {
        GameObject template = Add(Add(null, "Templates"), name, components);
        // The template's parent is moved to y -1000, far below the camera's view of y 0 to 16, so
        // the template stays in the scene unseen.
        template.transform.parent.position = new Vector3(0f, -1000f, 0f);
        return template;
    }

    /// <summary>A zone's start or end spot: a tall trigger that the boat passes.</summary>
    static Transform Spot(GameObject zone, string name, float x, bool start)
    {
        GameObject spot = Add(zone, name);
        spot.tag = "FishingSpot";
        // 8 above the zone's origin with a 0.5 by 40 trigger, the spot spans y -12 to 28 and the
        // boat passes it at any height.
        spot.transform.localPosition = new Vector3(x, 8f, 0f);
        BoxCollider2D trigger = spot.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(0.5f, 40f);
        // fishingStartSpot tells a start spot from an end spot; the buoy sprite's name follows the
        // same flag.
        spot.AddComponent<FishingSpot>().fishingStartSpot = start;
        Add(spot, start ? "BuoySpotStart" : "BuoySpotEnd", typeof(SpriteRenderer));
        Add(spot, "ActiveShine", typeof(SpriteRenderer));
        return spot.transform;
    }
}
