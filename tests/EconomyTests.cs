/*
 * Covers money, reward items and pools, the fishing box, skill upgrades, customisation points, the
 * slot machine and the dynamite refill. Most tests boot inside GameWorld.Run, reach save data
 * through Player or UserProfile, and drive the UI with Child and Click. The MoneySaveData and
 * ItemPool tests construct their objects directly without a game world.
 * ABoatSkillUpgradeIsPaidForAndKept runs two GameWorld sessions over one folder from NewSaveFolder
 * to check that the upgrade and money survive a restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameWorld;

public class EconomyTests
{
    // ---- money ----

    [Fact]
    public void MoneyDisplayCountsToTheSavedMoney() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        // Instantiated from Resources, not found in the scene, so this test owns the display it
        // reads.
        MenuMoneyDisplay display = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Menu/MenuMoneyDisplay")).GetComponent<MenuMoneyDisplay>();
        Engine.Frame();
        UILabel dollars = Child(display, "LabelDollars").GetComponent<UILabel>(), cents = Child(display, "LabelCents").GetComponent<UILabel>();
        // A fresh profile is expected to hold $25.00, and the cents label shows "0", not "00".
        Assert.Equal(("25", "0"), (dollars.text, cents.text));

        // 2500 plus 1234 gives 3734 cents, which is $37.34.
        Player.money.AddMoney(1234);
        // The first argument is the counting time; the display counts from what it shows toward
        // the given total.
        display.StartCountingTo(0.5f, Player.money.GetAllInCents());
        Engine.RunFrames(15);
        // A wide range around the midpoint of 25 and 37 allows for easing in the count.
        Assert.InRange(int.Parse(dollars.text), 26, 36);            // half way after a quarter of a second
        // Forty frames in all pass the half second, so the labels must have landed on the exact
        // total.
        Engine.RunFrames(25);
        Assert.Equal(("37", "34"), (dollars.text, cents.text));

        // 3734 minus 3700 leaves 34 cents.
        Player.money.RemoveMoney(3700);
        display.StartCountingTo(0.5f, Player.money.GetAllInCents(), false, false);
        Engine.RunFrames(40);
        Assert.Equal(("0", "34"), (dollars.text, cents.text));
    });

    [Fact]
    public void MoneyIsKeptInCentsAndRemovalStopsAtZero()
    {
        // Starts at 2500 cents: adding 1005 gives 3505, which is 35 dollars and 5 cents.
        MoneySaveData money = new MoneySaveData();
        money.AddMoney(1005);
        Assert.Equal(35, money.GetDollars());
        Assert.Equal(5, money.GetCents());
        Assert.Equal("$35.05", money.GetMoneyString(money.GetAllInCents()));
        // Removing more than is held clamps to 0 instead of going negative.
        money.RemoveMoney(10000);
        Assert.Equal(0, money.GetAllInCents());
        // A negative SetMoney is clamped the same way.
        money.SetMoney(-5);
        Assert.Equal(0, money.GetAllInCents());
    }

    // ---- items ----

    [Fact]
    public void AWonRewardIsUnlockedMarkedNewAndCoolsItsPoolDown() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        ItemManager items = ItemManager.SharedInstance();
        ItemSaveData saved = UserProfile.SharedInstance().GetSaveData().itemSaveData;
        List<ItemConfig> unlocked = new List<ItemConfig>();
        // Collects every item the static event reports unlocked; the handler is removed at the end
        // so later tests do not add to this list.
        ItemManager.EventOnItemUnlocked += unlocked.Add;

        // the customisation pools of a quest start cooling down for 2 matches: only dollars come out
        for (int i = 0; i < 10; i++)
            Assert.IsType<ItemConfigurations.DollarPackage>(items.AssembleReward(ItemConfigurations.RewardState.QUEST).itemID);
        // Dollar packages raise no unlock event.
        Assert.Empty(unlocked);

        // Two decrements end the two-match cooldown, so the quest pools can pay out items again.
        items.DecreasePoolLastItemWonCount();
        items.DecreasePoolLastItemWonCount();
        ItemConfig won = null;
        // Up to 50 draws are allowed, since a draw may still come out as dollars.
        for (int i = 0; i < 50 && won == null; i++)
        {
            ItemConfig reward = items.AssembleReward(ItemConfigurations.RewardState.QUEST);
            if (!(reward.itemID is ItemConfigurations.DollarPackage))
                won = reward;
        }
        Assert.NotNull(won);
        // The won item must belong to the QUEST state, be announced exactly once, be unlocked, and
        // be flagged new in save data.
        Assert.Equal(ItemConfigurations.RewardState.QUEST, won.mainUnlockRewardState);
        Assert.Equal(new[] { won }, unlocked);
        Assert.True(items.GetItemUnlocked(won.itemID));
        Assert.True(saved.GetIsItemNew(won.itemID));

        // its pool is cooling down again, and a unique item once unlocked is never offered again
        for (int i = 0; i < 20; i++)
        {
            // With no further decrements, the won item's pool stays cooling down for all 20 draws.
            ItemConfig reward = items.AssembleReward(ItemConfigurations.RewardState.QUEST);
            Assert.NotEqual(won.pool, reward.pool);
        }
        // Clearing the new flag goes through the manager and reaches the save data.
        items.SendEventNewItemDisabled(won);
        Assert.False(saved.GetIsItemNew(won.itemID));
        ItemManager.EventOnItemUnlocked -= unlocked.Add;
    });

    [Fact]
    public void WhenEveryUniqueItemIsUnlockedTheRewardFallsBackToDollars() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        ItemManager items = ItemManager.SharedInstance();
        // Marks every unique item unlocked, which leaves only repeatable dollar rewards to draw.
        foreach (ItemConfig config in items.GetAllItemConfigs().Values.Where(c => c.unique))
            items.SendMessageItemUnlocked(config);

        // silver cup: only its dollar pool (exactly $15) is left
        for (int i = 0; i < 20; i++)
            Assert.Equal(ItemConfigurations.DollarPackage.DOLLAR_15, items.AssembleReward(ItemConfigurations.RewardState.CUP_TROPHY_SILVER).itemID);
        // daily reward has no pools at all: the fallback is $1, and it counts against no pool
        Assert.Equal(ItemConfigurations.DollarPackage.DOLLAR_1, items.AssembleReward(ItemConfigurations.RewardState.DAILY_REWARD).itemID);
    });

    [Fact]
    public void APoolIsCappedPerCupCoolsDownAndOffersOnlyItsPriceRange()
    {
        // The assertions pin the meaning of the arguments. Prices 100 to 500 pass, two wins reach
        // the cap, and each win takes 10 off the chance, stopping at 5. Traced: 30, then 20 after
        // win 1, then 10 after win 2; win 3 would give 0, which is raised to 5.
        ItemPool pool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, 1, 2, 500, 100, 30f, 5f, 10f);
        Assert.False(pool.CanAddToList());          // starts cooling down
        pool.DecreaseLastItemWonCount();
        Assert.True(pool.CanAddToList());
        pool.OnItemWon();
        Assert.Equal(20f, pool.GetCurrentWinChance());
        pool.DecreaseLastItemWonCount();
        pool.OnItemWon();
        pool.DecreaseLastItemWonCount();
        pool.DecreaseLastItemWonCount();              // never below zero
        // The count is back at 0, yet CanAddToList stays false because the per-cup cap has been
        // reached.
        Assert.Equal(0, pool.lastItemWonCount);
        Assert.False(pool.CanAddToList());          // 2 per cup reached
        pool.OnItemWon();
        Assert.Equal(5f, pool.GetCurrentWinChance()); // no lower than the min chance

        Assert.True(pool.CheckPoolPrice(100) && pool.CheckPoolPrice(500));
        Assert.False(pool.CheckPoolPrice(99) || pool.CheckPoolPrice(501));
        // With 0 in the place that held 500 above, there is no upper bound, so even int.MaxValue
        // passes.
        Assert.True(ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.COIN_PACKAGE, 0, 0, 0, 50, 1f, 1f, 0f).CheckPoolPrice(int.MaxValue));
    }

    [Fact]
    public void TheFishingBoxFillsItsSlotsAndGrowsToTheLastBox() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        FishingBoxManager boxes = FishingBoxManager.SharedInstance();
        FishingBoxSaveData box = Player.fishingBox;
        Assert.Equal(FishingBoxManager.FishingBoxID.LEVEL_1, box.currentBoxID);
        // Fills every slot of LEVEL_1, and each fill must succeed.
        int slots = boxes.GetBoxConfig(box.currentBoxID).slotsMax;
        for (int i = 0; i < slots; i++)
            Assert.True(boxes.SetNextFreeSlot(WeaponID.NUKE));
        // -1 means no slot is free.
        Assert.Equal(-1, boxes.GetNextFreeSlotIndex());
        Assert.False(boxes.SetNextFreeSlot(WeaponID.CAT));        // a full box takes nothing
        Assert.DoesNotContain(box.slotDataList, s => WeaponID.CAT.Equals(s.itemID));

        // The out config is the following box, which must offer more slots.
        Assert.True(boxes.GetNextBoxConfig(out FishingBoxConfig next));
        Assert.True(next.slotsMax > slots);
        boxes.IncrementCurrentBoxID();
        // Earlier slots stay filled, so the first free index equals the old slot count.
        Assert.Equal(slots, boxes.GetNextFreeSlotIndex());
        Assert.True(boxes.SetNextFreeSlot(WeaponID.CAT));
        Assert.Equal(WeaponID.CAT, box.GetSlotData(slots));
        box.SetSlotData(0, WeaponID._NONE);                        // a sold slot is free again
        // The lowest free index is returned, so the freed slot 0 comes before any later one.
        Assert.Equal(0, boxes.GetNextFreeSlotIndex());

        // Ten increments go past the last box, and the ID must stop there.
        for (int i = 0; i < 10; i++)
            boxes.IncrementCurrentBoxID();
        Assert.True(boxes.GetIsLastFishingBox());
        Assert.False(boxes.GetNextBoxConfig(out FishingBoxConfig last));
        // With no next box, GetNextBoxConfig returns false but still hands out the last config.
        Assert.Equal(FishingBoxManager.FishingBoxID.LEVEL_7, last.boxID);

        // CreateSlotItem builds the pickup object that carries the weapon ID.
        GameObject loot = boxes.CreateSlotItem(WeaponID.NUKE);
        Assert.Equal(WeaponID.NUKE, loot.GetComponent<SpecialWeaponLoot>().weaponID);

        // the box's info popup (a weapon's opens from the equip screen's info button: EquipTests)
        WeaponInfoPopup info = WeaponInfoPopup.Create(FishingBoxManager.FishingBoxID.LEVEL_2);
        // Labels are compared to Language.Get output, so the check holds in whatever language is
        // active.
        Assert.Equal(galrerel.Language.Get("T_NAME_EQUIPMENT_FISHINGBOX"), Child(info, "LabelTitle").GetComponent<UILabel>().text);
        Assert.Equal(galrerel.Language.Get("T_NAME_EQUIPMENT_FISHINGBOX_DESC"), Child(info, "LabelDescription").GetComponent<UILabel>().text);
    });

    // ---- upgrades ----

    [Fact]
    public void ABoatSkillUpgradeIsPaidForAndKept()
    {
        // Both runs use this folder, so the second boot loads what the first saved.
        string folder = GameWorld.NewSaveFolder();
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            GameWorld.MenuScene();
            BoatConfig.BoatID boat = BoatConfig.BoatID.GHOSTSHIP;
            BoatSkill.SkillID skill = BoatCollection.GetBoatConfig(boat).GetBoatSkill(0).skillID;
            // With true, GetValue gives the value at the next level; after the upgrade, the
            // current value must equal it.
            string valueBefore = BoatSkill.GetValue(skill, boat, false), valueNext = BoatSkill.GetValue(skill, boat, true);
            int price = BoatSkill.GetPriceInCents(1);

            // The popup is created for the boat directly and faded in, outside any screen.
            UpgradeSkillControllerPopup popup = UpgradeSkillControllerPopup.Create(boat);
            PopupManager.SharedInstance().FadeInPopup(popup);
            Engine.RunFrames(60);
            Assert.Equal((price / 100).ToString(), Child(popup, "LabelPrice").GetComponent<UILabel>().text);
            Assert.Equal(valueBefore, Child(popup, "LabelValue").GetComponent<UILabel>().text);

            // not enough money: refused, nothing changes
            Player.money.SetMoney(price - 1);
            // Called with null instead of a click to reach the refusal path.
            popup.OnClickUpgrade(null);
            Assert.Equal(price - 1, Player.money.GetAllInCents());
            Assert.Equal(0, UserProfile.SharedInstance().GetSaveData().boatSaveData.GetSkillLevel(boat, 0));

            Player.money.SetMoney(price + 100);
            Click(Child(popup, "ButtonUpgrade"));
            // Paying the price out of price plus 100 leaves 100 cents, which the second run
            // expects after reloading.
            Assert.Equal(100, Player.money.GetAllInCents());
            Assert.Equal(1, UserProfile.SharedInstance().GetSaveData().boatSaveData.GetSkillLevel(boat, 0));
            Assert.Equal(valueNext, BoatSkill.GetValue(skill, boat, false));
        }, folder);
        // A fresh boot over the same folder: the level and the money come from the saved data.
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            Assert.Equal(1, UserProfile.SharedInstance().GetSaveData().boatSaveData.GetSkillLevel(BoatConfig.BoatID.GHOSTSHIP, 0));
            Assert.Equal(100, Player.money.GetAllInCents());
        }, folder);
    }

    // ---- customisation ----

    [Fact]
    public void SavedCustomisationsArePutOnTheBoatAndCharacterPointsAndTakenOffAgain() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        SaveDataContainer data = UserProfile.SharedInstance().GetSaveData();
        ItemManager items = ItemManager.SharedInstance();

        // a menu boat, dressed as the boat carousel dresses it (CarouselItemBoat), wears what the save data holds
        BoatCustomizationManager boatCustom = BoatCustomizationManager.SharedInstance();
        // Set before the boat is made, so InitCustomizations must read them from save data.
        data.boatSaveData.SetCustomizationItem(BoatConfig.BoatID.GHOSTSHIP, BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD, ItemConfigurations.BoatCustomization.FIGUREHEAD_ELK);
        data.boatSaveData.SetCustomizationItem(BoatConfig.BoatID.GHOSTSHIP, BoatCustomizationManager.BoatCustomGroupID.STERN, ItemConfigurations.BoatCustomization.STERN_PARROT);
        GameObject boat = BoatCollection.CreateMenuBoat(BoatConfig.BoatID.GHOSTSHIP);
        BoatController boatController = boat.GetComponent<BoatController>();
        boatController.InitCustomizations();
        // The renderer is held so its sprite can be checked again after removal.
        SpriteRenderer figurehead = boatCustom.GetCustomizationPoint(boat, BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD).spriteRenderer;
        Assert.Same(items.GetItemConfig(ItemConfigurations.BoatCustomization.FIGUREHEAD_ELK).iconSprite, figurehead.sprite);
        Assert.Same(items.GetItemConfig(ItemConfigurations.BoatCustomization.STERN_PARROT).iconSprite, boatCustom.GetCustomizationPoint(boat, BoatCustomizationManager.BoatCustomGroupID.STERN).spriteRenderer.sprite);
        // STARBOARD has no saved item and must stay empty.
        Assert.Null(boatCustom.GetCustomizationPoint(boat, BoatCustomizationManager.BoatCustomGroupID.STARBOARD).spriteRenderer.sprite);
        // Taking items off the model must leave the saved choice in place.
        boatController.RemoveCustomizations(false);
        Assert.Null(figurehead.sprite);
        Assert.Equal(ItemConfigurations.BoatCustomization.FIGUREHEAD_ELK, data.boatSaveData.GetCustomizationItem(BoatConfig.BoatID.GHOSTSHIP, BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD));
        Assert.Equal(BoatCustomizationManager.BoatCustomGroupID.STERN, boatCustom.GetGroupID(ItemConfigurations.BoatCustomization.STERN_PARROT));
        // STERN_MAX maps to _UNKOWN, not to STERN.
        Assert.Equal(BoatCustomizationManager.BoatCustomGroupID._UNKOWN, boatCustom.GetGroupID(ItemConfigurations.BoatCustomization.STERN_MAX));

        // a menu character likewise (CarouselItemCharacter)
        CharCustomizationManager charCustom = CharCustomizationManager.SharedInstance();
        data.characterSaveData.SetCustomizationItem(CharacterConfig.CharacterID.REDNECK, CharCustomizationManager.CharCustomGroupID.HAT, ItemConfigurations.CharacterCustomization.HAT_3);
        GameObject character = CharacterCollection.CreateMenuCharacter(CharacterConfig.CharacterID.REDNECK);
        CharController charController = character.GetComponent<CharController>();
        // The hat point is fetched before InitCustomizations, so the test keeps a handle on the
        // point object itself.
        GameObject hat = charCustom.GetCustomizationPoint(character, CharCustomizationManager.CharCustomGroupID.HAT).gameObject;
        charController.InitCustomizations();
        // Unlike the boat, the character is checked only after a frame.
        Engine.Frame();
        Assert.Same(items.GetItemConfig(ItemConfigurations.CharacterCustomization.HAT_3).iconSprite, hat.GetComponent<SpriteRenderer>().sprite);
        charController.RemoveCustomizations(false);
        Engine.Frame();
        // On the character, removal takes away the SpriteRenderer component itself rather than
        // clearing its sprite, hence the frame before the check.
        Assert.Null(hat.GetComponent<SpriteRenderer>());
        Assert.Equal(CharCustomizationManager.CharCustomGroupID.BEARD, charCustom.GetGroupID(ItemConfigurations.CharacterCustomization.BEARD_16));
    });

    // ---- slot machine ----

    [Fact]
    public void TheSlotMachineSpinsStopsAndItsRewardIsPaidOnAccept() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        // what the results scene holds: the stop buttons, and the machine with one reel (the star count of a level gives the reels)
        GameObject results = new GameObject("SlotMachineResults");
        // Builds the machine under results with 1 reel and returns its controller.
        SlotMachineController slots = LevelScenes.SlotMachine(results, 1);
        GameObject stop = Child(results.transform, "ButtonStopSlotmachine");
        SlotMachineSpinningReel reel = slots.reels[0];
        // Activated only after setup, so its start-up sees the whole hierarchy.
        slots.gameObject.SetActive(true);

        // no star in the league yet: the coin pool pays, decided before the reels spin
        Engine.Frame();
        // The reward is fixed one frame after activation, before any reel spins: COIN_50, paid as
        // cents.
        Assert.Equal(ItemConfigurations.CoinPackage.COIN_50, slots.rewardConfig.itemID);
        Assert.Equal(SlotMachineController.RewardType.CENT, slots.rewardType);
        // Waits up to 360 frames for the stop button to appear.
        for (int i = 0; i < 60 * 6 && !stop.activeSelf; i++)
            Engine.Frame();
        Assert.True(stop.activeSelf);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupSlotmachine>());
        Click(stop);
        Assert.False(stop.GetComponent<BoxCollider>().enabled);

        PopupSlotmachine popup = null;
        for (int i = 0; i < 60 * 5 && popup == null; i++)
        {
            Engine.Frame();
            popup = UnityEngine.Object.FindObjectOfType<PopupSlotmachine>();
        }
        Assert.NotNull(popup);
        Assert.Equal(2, reel.GetResult());
        Assert.True(Child(popup, "MoneyLabel").activeSelf);           // a money prize is shown in the number font
        // A money prize leaves the text label empty.
        Assert.Equal(string.Empty, popup.resultTextType.text);

        int before = Player.money.GetAllInCents();
        // Frames pass before Accept is clicked.
        Engine.RunFrames(60);
        Click(popup.transform.Find("PopupBackground/ButtonAccept").gameObject);
        // The 50 cents are paid only on Accept: the balance is read after the popup appears and
        // before the click.
        Assert.Equal(before + 50, Player.money.GetAllInCents());
        Engine.RunFrames(60);
        // Accepting closes the popup, so no popup stays active.
        Assert.Equal(0, PopupManager.SharedInstance().GetPopupsActiveCount());
    });

    // ---- dynamite refill ----

    [Fact]
    public void TheFirstStartSchedulesTheLunchBoxNotificationAndThePopupSellsDynamite() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        // A first boot schedules exactly one notification about an hour away; the range allows for
        // a second passing during boot.
        var note = Assert.Single(galrerel.Framework.Notifications);
        Assert.InRange(note.delaySeconds, 3599, 3600);
        Assert.InRange(MenuRefillDynamiteDisplay.GetSecondsRemaining(), 3599, 3600);

        GameWorld.MenuScene();
        // One cent short of the 50 cents asked for.
        Player.money.SetMoney(49);
        PopupDynamite popup = PopupDynamite.Create();
        PopupManager.SharedInstance().FadeInPopup(popup);
        Engine.RunFrames(90);
        Assert.Equal(50, popup.GetAmount());
        Click(popup.transform.Find("PopupBackground/ButtonAccept").gameObject);
        Assert.Equal(49, Player.money.GetAllInCents());           // refused: the special offer is shown instead
        // The dynamite popup and the special offer make two active popups.
        Assert.Equal(2, PopupManager.SharedInstance().GetPopupsActiveCount());
        Player.money.SetMoney(120);
        Click(popup.transform.Find("PopupBackground/ButtonAccept").gameObject);
        // 120 minus 50 leaves 70, so the price in cents equals GetAmount.
        Assert.Equal(70, Player.money.GetAllInCents());
        Engine.RunFrames(60);
        Assert.True(popup == null);
    });

    [Fact]
    public void TheRefillTimerCountsDownFromTheSavedTimeAndStopsAtZero() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        // The time is stored as a long by ToBinary. 3599.5 seconds ago leaves half a second, which
        // is reported as 1.
        Player.lunchBoxTime = DateTime.Now.AddSeconds(-3599.5).ToBinary();
        Assert.Equal(1, MenuRefillDynamiteDisplay.GetSecondsRemaining());
        // One second overdue gives 0, not a negative count.
        Player.lunchBoxTime = DateTime.Now.AddSeconds(-3601).ToBinary();
        Assert.Equal(0, MenuRefillDynamiteDisplay.GetSecondsRemaining());
        // A time long past is clamped to 0 the same way.
        Player.lunchBoxTime = DateTime.Now.AddDays(-3).ToBinary();
        Assert.Equal(0, MenuRefillDynamiteDisplay.GetSecondsRemaining());
    });
}
