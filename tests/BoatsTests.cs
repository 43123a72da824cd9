/*
 * Exercises boats in the menu scene, the skill upgrade on the boat and character selection
 * screens, and lucky-loot chests built by hand. Each test runs inside GameWorld.Run, boots, loads
 * the menu scene and notes Engine.Log's length so AssertNoFaultsSince checks only what is logged
 * afterwards. Tests write state straight into the UserProfile save data reached through Save
 * (money, skill levels, customisation items). They then drive the UI with Click and advance time
 * with Engine.Frame or Engine.RunFrames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameWorld;

public class BoatsTests
{
    /// <summary>
    /// Expression-bodied, so it is evaluated on every access and each test reads the profile booted
    /// in its own GameWorld.Run.
    /// </summary>
    static SaveDataContainer Save => UserProfile.SharedInstance().GetSaveData();

    // ---- the boats in the menu ----

    [Fact]
    public void EveryBoatBecomesAStillMenuBoatThatFindsItsCustomisationPoints() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        // Anything logged while booting and loading the scene comes before this index and is
        // ignored by AssertNoFaultsSince at the end.
        int logStart = Engine.Log.Count;

        BoatCollection.LoadAll();
        var boats = BoatCollection.CreateMenuBoats();
        // The sorted IDs must equal 0 up to _MAX minus 1, so CreateMenuBoats must make exactly one
        // boat per ID: a duplicate or a missing ID fails. If _MAX were 3, the expected sequence
        // would be 0, 1, 2.
        Assert.Equal(Enumerable.Range(0, (int)BoatConfig.BoatID._MAX), boats.Select(b => (int)b.GetComponent<BoatConfig>().boatID).OrderBy(i => i));
        foreach (GameObject boat in boats)
        {
            // Even after InitCustomizations, a menu boat must stay inert: kinematic, not
            // simulated, and with its driving, splash and floating behaviours disabled.
            boat.GetComponent<BoatController>().InitCustomizations();
            Assert.True(boat.GetComponent<Rigidbody2D>().isKinematic);
            Assert.False(boat.GetComponent<Rigidbody2D>().simulated);
            Assert.False(boat.GetComponent<BoatController>().enabled);
            Assert.False(boat.GetComponent<WaterSplashObject>().enabled);
            Assert.False(boat.GetComponent<WaterFloatingObject>().enabled);
        }
        // A frame runs before colliders are searched, because objects removed with Destroy stay in
        // the hierarchy until the frame ends.
        Engine.Frame();
        Assert.All(boats, b => Assert.Empty(b.GetComponentsInChildren<Collider2D>()));
        AssertNoFaultsSince(logStart);
    });

    // ---- the skill upgrade from the selection screens ----

    static int DotsShown(MenuSkillDisplay display) => display.GetComponentsInChildren<UISprite>().Count(s => s.name == "DotFull" && s.enabled);

    /// <summary>
    /// Takes skill 0 of the selected boat from level 0 to 10. The first upgrade goes through the
    /// controller-only button and its popup; the last goes through the touch button, which pays at
    /// once. Money is set to exact sums, so the rest can be checked to the cent: 7 cents after the
    /// first buy and 0 after the last.
    /// </summary>
    [Fact]
    public void ABoatSkillUpgradeFromTheSelectionScreenIsPaidShownAndEndsAtTheTenthLevel() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        int logStart = Engine.Log.Count;
        MenuScreenSelectBoat boatScreen = MenuScenes.BoatScreen(null);
        // Five frames let the screen build its carousel and skill display before children are
        // looked up by name.
        Engine.RunFrames(5);
        MenuSkillDisplay boatSkills = Child(boatScreen, "BoatSkillDisplay").GetComponent<MenuSkillDisplay>();
        BoatConfig.BoatID boat = Save.playerSaveData.selectedBoatID;
        CarouselController boats = Child(boatScreen, "CarouselWidgetBoatSel").GetComponent<CarouselController>();
        // Every later check reads skill 0 of this boat, so the carousel must open on the saved
        // selection and that boat must be unlocked.
        Assert.Equal(boat, (BoatConfig.BoatID)boats.GetSelectedItem().itemID);
        Assert.False(boats.GetSelectedItem().locked);
        BoatConfig config = BoatCollection.GetBoatConfig(boat);
        BoatSkill.SkillID skill = config.GetBoatSkill(0).skillID;
        Assert.Equal(0, DotsShown(boatSkills));
        // The label shows whole dollars by integer division, so a price of 250 cents would read
        // "2".
        Assert.Equal((BoatSkill.GetPriceInCents(1) / 100).ToString(), Child(boatSkills, "LabelUpgradePrice").GetComponent<UILabel>().text);
        Assert.Equal(config.GetBaseSkillValue(skill), config.GetCurrentSkillValue(skill));

        // the controller's upgrade button opens the popup; its upgrade is paid and the screen shows the new level
        int price = BoatSkill.GetPriceInCents(1);
        Save.playerSaveData.money.SetMoney(price + 7);
        Click(Child(boatScreen, "ButtonUpgradeSkill_ControllerOnly"));
        // Frames pass so the popup exists before FindObjectOfType looks for it.
        Engine.RunFrames(60);
        UpgradeSkillControllerPopup popup = UnityEngine.Object.FindObjectOfType<UpgradeSkillControllerPopup>();
        Click(Child(popup, "ButtonUpgrade"));
        Assert.Equal(7, Save.playerSaveData.money.GetAllInCents());
        Assert.Equal(1, Save.boatSaveData.GetSkillLevel(boat, 0));
        Assert.Equal(1, DotsShown(boatSkills));
        Assert.Equal((BoatSkill.GetPriceInCents(2) / 100).ToString(), Child(boatSkills, "LabelUpgradePrice").GetComponent<UILabel>().text);
        // Each level adds a tenth of the span from base to max. With base 2 and max 12, the step
        // is 1, so level 1 gives 3 and level 10 gives 12.
        float step = (config.GetBoatSkill(0).maxValue - config.GetBaseSkillValue(skill)) / 10f;
        // Compared to 4 decimal places because the step comes from a float division.
        Assert.Equal(config.GetBaseSkillValue(skill) + step, config.GetCurrentSkillValue(skill), 4);
        Engine.RunFrames(60);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the closed
        // popup was destroyed; Assert.Null would not see that.
        Assert.True(popup == null);

        // the touch button pays at once; the tenth level is the last: no upgrade is offered any more and the value is the skill's max
        GameObject touch = Child(boatScreen, "ButtonUpgradeSkillTouch"), controller = Child(boatScreen, "ButtonUpgradeSkill_ControllerOnly");
        // Setting level 9 straight into the save data skips eight purchases, so only the step from
        // 9 to 10 is bought.
        Save.boatSaveData.SetSkillLevel(boat, 0, 9);
        // One cent short of the level-10 price, so the first touch click must be refused.
        Save.playerSaveData.money.SetMoney(BoatSkill.GetPriceInCents(10) - 1);
        Click(touch);
        Assert.Equal(9, Save.boatSaveData.GetSkillLevel(boat, 0));        // short of money: refused
        Engine.RunFrames(60);
        Save.playerSaveData.money.AddMoney(1);
        Click(touch);
        // After AddMoney(1) the balance equals the price exactly, so paying leaves zero.
        Assert.Equal(0, Save.playerSaveData.money.GetAllInCents());
        Assert.Equal(10, Save.boatSaveData.GetSkillLevel(boat, 0));
        Assert.Equal(10, DotsShown(boatSkills));
        Assert.False(touch.activeSelf);
        Assert.False(controller.activeSelf);
        Assert.Equal(config.GetBoatSkill(0).maxValue, config.GetCurrentSkillValue(skill), 4);
        // With the flag set, the value is 0 at the top level, while the plain call above gives
        // maxValue.
        Assert.Equal(0f, config.GetCurrentSkillValue(skill, true));
        Engine.RunFrames(60);
        AssertNoFaultsSince(logStart);
    });

    /// <summary>
    /// Runs the same flow on the character screen. The money covers levels 1 and 2 plus 3 cents:
    /// the popup buys level 1, the touch button buys level 2, and 3 cents remain. The test also
    /// checks that the selected card wears the hat set in save data before the screen was built.
    /// </summary>
    [Fact]
    public void ACharacterSkillUpgradeFromTheSelectionScreenIsPaidAndShownOnACardWearingItsSavedParts() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        int logStart = Engine.Log.Count;
        // the screen's own code and the popup's character branch; the card wears the character's saved parts
        CharacterConfig.CharacterID character = Save.playerSaveData.selectedCharacterID;
        // Set before the screen exists, so the card must be dressed from save data when it is
        // created.
        Save.characterSaveData.SetCustomizationItem(character, CharCustomizationManager.CharCustomGroupID.HAT, ItemConfigurations.CharacterCustomization.HAT_3);
        MenuScreenSelectCharacter charScreen = MenuScenes.CharacterScreen(null);
        Engine.RunFrames(5);
        CarouselController chars = Child(charScreen, "CarouselWidgetCharSel").GetComponent<CarouselController>();
        CarouselItemCharacter card = (CarouselItemCharacter)chars.GetSelectedItem();
        Assert.Equal(character, (CharacterConfig.CharacterID)card.itemID);
        Assert.False(card.locked);
        // Assert.Same compares references, so the hat point's renderer must hold the very sprite
        // object of the HAT_3 item config.
        Assert.Same(ItemManager.SharedInstance().GetItemConfig(ItemConfigurations.CharacterCustomization.HAT_3).iconSprite,
            CharCustomizationManager.SharedInstance().GetCustomizationPoint(card.characterObject, CharCustomizationManager.CharCustomGroupID.HAT).GetComponent<SpriteRenderer>().sprite);
        MenuSkillDisplay charSkills = Child(charScreen, "CharSkillDisplay").GetComponent<MenuSkillDisplay>();
        CharacterConfig charConfig = CharacterCollection.GetCharacterConfig(character);
        CharSkill.SkillID charSkill = charConfig.GetCharSkill(0).skillID;
        // The same tenth-of-span step as for boat skills.
        float charStep = (charConfig.GetCharSkill(0).maxValue - charConfig.GetBaseSkillValue(charSkill)) / 10f;
        Assert.Equal(0, DotsShown(charSkills));
        Assert.Equal(charConfig.GetBaseSkillValue(charSkill), charConfig.GetCurrentSkillValue(charSkill));

        Save.playerSaveData.money.SetMoney(CharSkill.GetPriceInCents(1) + CharSkill.GetPriceInCents(2) + 3);
        Click(Child(charScreen, "ButtonUpgradeSkill_ControllerOnly"));
        Engine.RunFrames(60);
        UpgradeSkillControllerPopup popup = UnityEngine.Object.FindObjectOfType<UpgradeSkillControllerPopup>();
        Click(Child(popup, "ButtonUpgrade"));
        // Only the level-1 price is taken; the level-2 price plus 3 cents stays for the touch
        // button.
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
        // The tracked total sums both purchases, whichever button made them.
        Assert.Equal(CharSkill.GetPriceInCents(1) + CharSkill.GetPriceInCents(2), Save.monetarizationSaveData.spentMoneyForCharSkills);
        Engine.RunFrames(60);

        AssertNoFaultsSince(logStart);
    });

    // ---- lucky loot ----

    [Fact]
    public void LuckyLootTakesABadChestsPlaceAndBurstsIntoAnItemAtTheTopOfItsFlight() => GameWorld.Run(() =>
    {
        // Builds a minimal level by hand: a container for spawned objects, three chests tagged
        // Chest, and a filler whose good and bad lists hold only one inactive junk object. Bad
        // loot is then turned into lucky loot and one chest is broken.
        GameWorld.Boot();
        GameWorld.MenuScene();
        int logStart = Engine.Log.Count;
        // what the level's objects look up: LevelController.instance's container for spawned objects, and the chests
        InactiveLevelController().tempObjectsContainer = new GameObject("TempObjects").transform;
        DestroyableObject[] chests = new DestroyableObject[3];
        for (int i = 0; i < chests.Length; i++)
        {
            GameObject chest = new GameObject("Chest" + i);
            chest.tag = "Chest";
            // Chests are 3 units apart on x, so chest 1 sits at (3, 0, 0), under the expected
            // spawn point.
            chest.transform.position = new Vector3(i * 3, 0, 0);
            chests[i] = chest.AddComponent<DestroyableObject>();
            chests[i].hasBeenVisible = true;
            Set(chests[i], "damageSprites", new Sprite[0]);
        }
        GameObject junk = new GameObject("Junk");
        junk.SetActive(false);
        junk.AddComponent<Rigidbody2D>();
        GameObject fill = new GameObject("LevelFillChests");
        // The filler is added while its object is inactive and is activated only after its lists
        // and chance are set, so its start-up code sees the configured values.
        fill.SetActive(false);
        LevelFillChests filler = fill.AddComponent<LevelFillChests>();
        Set(filler, "goodItems", new List<GameObject> { junk });
        // The same object is listed three times, so any pick yields junk.
        Set(filler, "badItems", new List<GameObject> { junk, junk, junk });
        // A chance of 1 gives every chest a bad item, and the next assertion expects that item to
        // be the junk reference.
        filler.badItemChance = 1f;
        fill.SetActive(true);
        Assert.All(chests, c => Assert.Same(junk, c.GetLootItem()));

        // the boat's lucky loot skill is the chance: none at level 0 of a boat whose base is 0, every bad chest at 1
        BoatConfig bed = BoatCollection.GetBoatConfig(BoatConfig.BoatID.BED);
        // At level 0 BED's chance is 0, so the first FillLuckyLoot must replace nothing; the call
        // with 1 then replaces every chest's item.
        Assert.Equal(0f, bed.GetCurrentSkillValue(BoatSkill.SkillID.LUCKY_LOOT_CHANCE));
        filler.FillLuckyLoot(bed.GetCurrentSkillValue(BoatSkill.SkillID.LUCKY_LOOT_CHANCE));
        Assert.All(chests, c => Assert.Same(junk, c.GetLootItem()));
        filler.FillLuckyLoot(1f);
        // Checked by name because the lucky loot object comes from the filler, not from the test.
        Assert.All(chests, c => Assert.Equal("LOOT_LuckyLoot", c.GetLootItem().name));

        // the chest breaks, the lucky loot is thrown up and bursts into one of its items on the way down
        Engine.Frame();
        // A frame first lets the new components run before the hit, and 5 damage is expected to
        // break chest 1.
        chests[1].ReceiveDamage(5f);
        Engine.Frame();
        LuckyLoot lucky = LevelController.instance.tempObjectsContainer.GetComponentInChildren<LuckyLoot>();
        Assert.NotNull(lucky);
        // Assert.Equal uses Vector3.Equals, which compares exactly, so the spawn point must be (3,
        // 1.5, 0) to the float.
        Assert.Equal(new Vector3(3, 1.5f, 0), lucky.transform.position);       // 1.5 above the chest
        SpecialWeaponLoot item = null;
        // The loop is bounded at 300 frames and stops as soon as a SpecialWeaponLoot exists, so a
        // burst that never happens fails the NotNull below instead of hanging.
        for (int i = 0; i < 60 * 5 && item == null; i++)
        {
            Engine.Frame();
            item = UnityEngine.Object.FindObjectOfType<SpecialWeaponLoot>();
        }
        Assert.NotNull(item);
        // Either weapon passes, since the test does not fix which item bursts out.
        Assert.Contains(item.weaponID, new[] { WeaponID.NUKE, WeaponID.CAT });
        // After the burst, the lucky loot object is deactivated and a sibling named FXExplosion
        // under its parent is active.
        Assert.False(lucky.gameObject.activeSelf);
        Assert.True(lucky.transform.parent.Find("FXExplosion").gameObject.activeSelf);
        Assert.True(item.transform.position.y > 1.5f);                    // it burst at the top of the flight
        AssertNoFaultsSince(logStart);
    });
}
