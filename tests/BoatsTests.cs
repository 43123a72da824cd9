using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BoatsTests
{
    static void Click(GameObject button) => button.SendMessage("OnClick");

    static GameObject Child(Component c, string name) => CalriVel.GetChildByName(c.gameObject, name);

    /// <summary>A child object with components; the components are added after the object is placed, so an Awake finds what was built before it.</summary>
    static GameObject Node(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    static string[] Faults() => Engine.Log.Where(l => l.StartsWith("Error: ") || l.StartsWith("Exception: ")).ToArray();

    static SaveDataContainer Save => UserProfile.SharedInstance().GetSaveData();

    // ---- the boats in the menu ----

    [Fact]
    public void EveryBoatBecomesAStillMenuBoatWearingItsSavedParts() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        Save.boatSaveData.SetCustomizationItem(BoatConfig.BoatID.YACHT, BoatCustomizationManager.BoatCustomGroupID.STERN, ItemConfigurations.BoatCustomization.STERN_PARROT);
        int faultsBefore = Faults().Length;

        BoatCollection.LoadAll();
        var boats = BoatCollection.CreateMenuBoats();
        Assert.Equal(Enumerable.Range(0, (int)BoatConfig.BoatID._MAX), boats.Select(b => (int)b.GetComponent<BoatConfig>().boatID).OrderBy(i => i));
        foreach (GameObject boat in boats)
        {
            boat.GetComponent<BoatController>().InitCustomizations();
            Assert.True(boat.GetComponent<Rigidbody2D>().isKinematic);
            Assert.False(boat.GetComponent<Rigidbody2D>().simulated);
            Assert.False(boat.GetComponent<BoatController>().enabled);
            Assert.False(boat.GetComponent<WaterSplashObject>().enabled);
            Assert.False(boat.GetComponent<WaterFloatingObject>().enabled);
        }
        Vector3 start = boats[0].transform.position;
        Engine.RunFrames(30);
        Assert.All(boats, b => Assert.Empty(b.GetComponentsInChildren<Collider2D>()));
        Assert.Equal(start, boats[0].transform.position);             // no physics: the menu boat stays put

        GameObject yacht = boats.Single(b => b.GetComponent<BoatConfig>().boatID == BoatConfig.BoatID.YACHT);
        BoatCustomizationManager custom = BoatCustomizationManager.SharedInstance();
        Assert.Same(ItemManager.SharedInstance().GetItemConfig(ItemConfigurations.BoatCustomization.STERN_PARROT).iconSprite,
            custom.GetCustomizationPoint(yacht, BoatCustomizationManager.BoatCustomGroupID.STERN).spriteRenderer.sprite);
        Assert.Null(custom.GetCustomizationPoint(yacht, BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD).spriteRenderer.sprite);
        Assert.Equal(faultsBefore, Faults().Length);
    });

    // ---- the skill upgrade from the selection screens ----

    /// <summary>
    /// What the menu scene holds around a selection screen (NGUI_UI_Root, GlobalObjects) and the screen itself with what its
    /// Awake looks up: the carousels, the customisation group buttons, the skill display and the skill buttons.
    /// </summary>
    static T SelectionScreen<T>(string selCarousel, string[] customCarousels, string enterCustom, string[] groupButtons, string skillDisplay, string unlockButton) where T : MenuScreenBase
    {
        if (GameObject.Find("NGUI_UI_Root") == null)
        {
            Node(null, "NGUI_UI_Root", typeof(UIRoot));
            GameObject global = Node(null, "GlobalObjects");
            GameObject forward = Node(global, "ButtonForward");
            Node(forward, "Icon", typeof(UISprite));
            forward.AddComponent<MenuForwardButton>();
            Node(global, "ButtonBack", typeof(MenuBackButton));
            GameObject player = Node(global, "MenuPlayerDisplay");
            foreach (string label in new[] { "LabelTrophyGold", "LabelTrophySilver", "LabelTrophyBronze" })
                Node(player, label, typeof(UILabel));
            player.AddComponent<MenuPlayerDisplay>();
            GameObject money = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Menu/MenuMoneyDisplay"));
            money.name = "MenuMoneyDisplay";
            money.transform.parent = global.transform;
            Node(global, "LabelScreenTitle", typeof(UILabel));
        }

        GameObject screen = Node(null, typeof(T).Name);
        GameObject objects = Node(screen, "ObjectsParent");
        foreach (string side in new[] { "ScreenTop", "ScreenBottomLeft", "ScreenBottomRight", "ScreenBottom" })
            Node(Node(objects, side), "AutoTransitionContainer", typeof(UIWidget));
        foreach (string name in customCarousels.Prepend(selCarousel))
        {
            GameObject carousel = Node(objects, name);
            Node(carousel, "ItemParent");
            carousel.AddComponent<CarouselController>();
        }
        foreach (string name in groupButtons.Append(enterCustom).Append("ButtonSkillInfo").Append("ButtonUpgradeSkill_ControllerOnly").Append(unlockButton))
            Node(objects, name, typeof(UISprite), typeof(BoxCollider));
        GameObject display = Node(Node(objects, "SkillPanel"), skillDisplay);
        Node(display, "Box", typeof(UISprite)).GetComponent<UISprite>().width = 220;
        Node(display, "DotsParent");
        Node(Node(display, "DotTemplate", typeof(UISprite)), "DotFull", typeof(UISprite));
        Node(display, "LabelSkillName", typeof(UILabel));
        Node(Node(display, "ButtonUpgradeSkillTouch", typeof(UISprite), typeof(BoxCollider)), "LabelUpgradePrice", typeof(UILabel));
        display.AddComponent<MenuSkillDisplay>().isBoatSkillDisplay = typeof(T) == typeof(MenuScreenSelectBoat);
        return screen.AddComponent<T>();
    }

    static int DotsShown(MenuSkillDisplay display) => display.GetComponentsInChildren<UISprite>().Count(s => s.name == "DotFull" && s.enabled);

    [Fact]
    public void ASkillUpgradeFromTheSelectionScreensIsPaidKeptAndShown() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        int faultsBefore = Faults().Length;
        MenuScreenSelectBoat boatScreen = SelectionScreen<MenuScreenSelectBoat>("CarouselWidgetBoatSel",
            new[] { "CarouselWidgetBoatCustomFigH", "CarouselWidgetBoatCustomStarB", "CarouselWidgetBoatCustomStern" }, "ButtonEnterBoatCustom",
            new[] { "ButtonCustomGroupFigH", "ButtonCustomGroupStarB", "ButtonCustomGroupStern" }, "BoatSkillDisplay", "ButtonUnlockBoatCustomItem_ControllerOnly");
        Engine.RunFrames(5);
        MenuSkillDisplay boatSkills = Child(boatScreen, "BoatSkillDisplay").GetComponent<MenuSkillDisplay>();
        BoatConfig.BoatID boat = Save.playerSaveData.selectedBoatID;
        CarouselController boats = Child(boatScreen, "CarouselWidgetBoatSel").GetComponent<CarouselController>();
        Assert.Equal(boat, (BoatConfig.BoatID)boats.GetSelectedItem().itemID);
        Assert.False(boats.GetSelectedItem().locked);
        BoatConfig config = BoatCollection.GetBoatConfig(boat);
        BoatSkill.SkillID skill = config.GetBoatSkill(0).skillID;
        Assert.Equal(0, DotsShown(boatSkills));
        Assert.Equal((BoatSkill.GetPriceInCents(1) / 100).ToString(), Child(boatSkills, "LabelUpgradePrice").GetComponent<UILabel>().text);
        Assert.Equal(config.GetBaseSkillValue(skill), config.GetCurrentSkillValue(skill));

        // the controller's upgrade button opens the popup; its upgrade is paid and the screen shows the new level
        int price = BoatSkill.GetPriceInCents(1);
        Save.playerSaveData.money.SetMoney(price + 7);
        Click(Child(boatScreen, "ButtonUpgradeSkill_ControllerOnly"));
        Engine.RunFrames(60);
        UpgradeSkillControllerPopup popup = UnityEngine.Object.FindObjectOfType<UpgradeSkillControllerPopup>();
        Click(Child(popup, "ButtonUpgrade"));
        Assert.Equal(7, Save.playerSaveData.money.GetAllInCents());
        Assert.Equal(1, Save.boatSaveData.GetSkillLevel(boat, 0));
        Assert.Equal(1, DotsShown(boatSkills));
        Assert.Equal((BoatSkill.GetPriceInCents(2) / 100).ToString(), Child(boatSkills, "LabelUpgradePrice").GetComponent<UILabel>().text);
        float step = (config.GetBoatSkill(0).maxValue - config.GetBaseSkillValue(skill)) / 10f;
        Assert.Equal(config.GetBaseSkillValue(skill) + step, config.GetCurrentSkillValue(skill), 4);
        Engine.RunFrames(60);
        Assert.True(popup == null);

        // the touch button pays at once; the tenth level is the last: no upgrade is offered any more and the value is the skill's max
        GameObject touch = Child(boatScreen, "ButtonUpgradeSkillTouch"), controller = Child(boatScreen, "ButtonUpgradeSkill_ControllerOnly");
        Save.boatSaveData.SetSkillLevel(boat, 0, 9);
        Save.playerSaveData.money.SetMoney(BoatSkill.GetPriceInCents(10) - 1);
        Click(touch);
        Assert.Equal(9, Save.boatSaveData.GetSkillLevel(boat, 0));        // short of money: refused
        Engine.RunFrames(60);
        Save.playerSaveData.money.AddMoney(1);
        Click(touch);
        Assert.Equal(0, Save.playerSaveData.money.GetAllInCents());
        Assert.Equal(10, Save.boatSaveData.GetSkillLevel(boat, 0));
        Assert.Equal(10, DotsShown(boatSkills));
        Assert.False(touch.activeSelf);
        Assert.False(controller.activeSelf);
        Assert.Equal(config.GetBoatSkill(0).maxValue, config.GetCurrentSkillValue(skill), 4);
        Assert.Equal(0f, config.GetCurrentSkillValue(skill, true));
        Engine.RunFrames(60);

        // the character selection screen: every card wears its saved parts; its upgrade (its own code and the popup's character branch) is paid and raises the character's skill
        CharacterConfig.CharacterID character = Save.playerSaveData.selectedCharacterID;
        Save.characterSaveData.SetCustomizationItem(character, CharCustomizationManager.CharCustomGroupID.HAT, ItemConfigurations.CharacterCustomization.HAT_3);
        MenuScreenSelectCharacter charScreen = SelectionScreen<MenuScreenSelectCharacter>("CarouselWidgetCharSel",
            new[] { "CarouselWidgetCharCustomHat", "CarouselWidgetCharCustomGlasses", "CarouselWidgetCharCustomBeard" }, "ButtonEnterCharCustom",
            new[] { "ButtonCustomGroupHat", "ButtonCustomGroupGlasses", "ButtonCustomGroupBeard" }, "CharSkillDisplay", "ButtonUnlockCharCustomItem_ControllerOnly");
        Engine.RunFrames(5);
        CarouselController chars = Child(charScreen, "CarouselWidgetCharSel").GetComponent<CarouselController>();
        CarouselItemCharacter card = (CarouselItemCharacter)chars.GetSelectedItem();
        Assert.Equal(character, (CharacterConfig.CharacterID)card.itemID);
        Assert.False(card.locked);
        Assert.Same(ItemManager.SharedInstance().GetItemConfig(ItemConfigurations.CharacterCustomization.HAT_3).iconSprite,
            CharCustomizationManager.SharedInstance().GetCustomizationPoint(card.characterObject, CharCustomizationManager.CharCustomGroupID.HAT).GetComponent<SpriteRenderer>().sprite);
        MenuSkillDisplay charSkills = Child(charScreen, "CharSkillDisplay").GetComponent<MenuSkillDisplay>();
        CharacterConfig charConfig = CharacterCollection.GetCharacterConfig(character);
        CharSkill.SkillID charSkill = charConfig.GetCharSkill(0).skillID;
        float charStep = (charConfig.GetCharSkill(0).maxValue - charConfig.GetBaseSkillValue(charSkill)) / 10f;
        Assert.Equal(0, DotsShown(charSkills));
        Assert.Equal(charConfig.GetBaseSkillValue(charSkill), charConfig.GetCurrentSkillValue(charSkill));

        Save.playerSaveData.money.SetMoney(CharSkill.GetPriceInCents(1) + CharSkill.GetPriceInCents(2) + 3);
        Click(Child(charScreen, "ButtonUpgradeSkill_ControllerOnly"));
        Engine.RunFrames(60);
        popup = UnityEngine.Object.FindObjectOfType<UpgradeSkillControllerPopup>();
        Click(Child(popup, "ButtonUpgrade"));
        Assert.Equal(CharSkill.GetPriceInCents(2) + 3, Save.playerSaveData.money.GetAllInCents());
        Assert.Equal(1, Save.characterSaveData.GetSkillLevel(character, 0));
        Assert.Equal(1, DotsShown(charSkills));
        Assert.Equal(charConfig.GetBaseSkillValue(charSkill) + charStep, charConfig.GetCurrentSkillValue(charSkill), 4);
        Engine.RunFrames(60);
        Assert.True(popup == null);
        Click(Child(charScreen, "ButtonUpgradeSkillTouch"));
        Assert.Equal(3, Save.playerSaveData.money.GetAllInCents());
        Assert.Equal(2, Save.characterSaveData.GetSkillLevel(character, 0));
        Assert.Equal(2, DotsShown(charSkills));
        Assert.Equal((CharSkill.GetPriceInCents(3) / 100).ToString(), Child(charSkills, "LabelUpgradePrice").GetComponent<UILabel>().text);
        Assert.Equal(charConfig.GetBaseSkillValue(charSkill) + 2 * charStep, charConfig.GetCurrentSkillValue(charSkill), 4);
        Assert.Equal(CharSkill.GetPriceInCents(1) + CharSkill.GetPriceInCents(2), Save.monetarizationSaveData.spentMoneyForCharSkills);
        Engine.RunFrames(60);

        Assert.Equal(faultsBefore, Faults().Length);
    });

    // ---- lucky loot ----

    [Fact]
    public void LuckyLootTakesABadChestsPlaceAndBurstsIntoAnItemAtTheTopOfItsFlight() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        int faultsBefore = Faults().Length;
        // what the level's objects look up: LevelController.instance's container for spawned objects, and the chests
        GameObject level = new GameObject("Level");
        level.SetActive(false);
        LevelController.instance = level.AddComponent<LevelController>();
        LevelController.instance.tempObjectsContainer = new GameObject("TempObjects").transform;
        DestroyableObject[] chests = new DestroyableObject[3];
        for (int i = 0; i < chests.Length; i++)
        {
            GameObject chest = new GameObject("Chest" + i);
            chest.tag = "Chest";
            chest.transform.position = new Vector3(i * 3, 0, 0);
            chests[i] = chest.AddComponent<DestroyableObject>();
            chests[i].hasBeenVisible = true;
            Set(chests[i], "damageSprites", new Sprite[0]);
        }
        GameObject junk = new GameObject("Junk");
        junk.SetActive(false);
        junk.AddComponent<Rigidbody2D>();
        GameObject fill = new GameObject("LevelFillChests");
        fill.SetActive(false);
        LevelFillChests filler = fill.AddComponent<LevelFillChests>();
        Set(filler, "goodItems", new List<GameObject> { junk });
        Set(filler, "badItems", new List<GameObject> { junk, junk, junk });
        filler.badItemChance = 1f;
        fill.SetActive(true);
        Assert.All(chests, c => Assert.Same(junk, c.GetLootItem()));

        // the boat's lucky loot skill is the chance: none at level 0 of a boat whose base is 0, every bad chest at 1
        BoatConfig bed = BoatCollection.GetBoatConfig(BoatConfig.BoatID.BED);
        Assert.Equal(0f, bed.GetCurrentSkillValue(BoatSkill.SkillID.LUCKY_LOOT_CHANCE));
        filler.FillLuckyLoot(bed.GetCurrentSkillValue(BoatSkill.SkillID.LUCKY_LOOT_CHANCE));
        Assert.All(chests, c => Assert.Same(junk, c.GetLootItem()));
        filler.FillLuckyLoot(1f);
        Assert.All(chests, c => Assert.Equal("LOOT_LuckyLoot", c.GetLootItem().name));

        // the chest breaks, the lucky loot is thrown up and bursts into one of its items on the way down
        Engine.Frame();
        chests[1].ReceiveDamage(5f);
        Engine.Frame();
        LuckyLoot lucky = LevelController.instance.tempObjectsContainer.GetComponentInChildren<LuckyLoot>();
        Assert.NotNull(lucky);
        Assert.Equal(new Vector3(3, 1.5f, 0), lucky.transform.position);       // 1.5 above the chest
        SpecialWeaponLoot item = null;
        for (int i = 0; i < 60 * 5 && item == null; i++)
        {
            Engine.Frame();
            item = UnityEngine.Object.FindObjectOfType<SpecialWeaponLoot>();
        }
        Assert.NotNull(item);
        Assert.Contains(item.weaponID, new[] { WeaponID.NUKE, WeaponID.CAT });
        Assert.False(lucky.gameObject.activeSelf);
        Assert.True(lucky.transform.parent.Find("FXExplosion").gameObject.activeSelf);
        Assert.True(item.transform.position.y > 1.5f);                    // it burst at the top of the flight
        Assert.Equal(faultsBefore, Faults().Length);
    });
}
