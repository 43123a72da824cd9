/*
 * Drives the equip screen from MenuScenes.EquipScreen: buying dynamite, weapons and the larger
 * fishing box through the carousel's item-click delegate, selling slots back, and taking the lunch
 * box. EquipScreen runs one frame so the screen is set up before use. Warning reads the centre
 * warning label, and MoneyShown reads the scene's money display; the display is read only after
 * enough frames for it to count to the new total. Money is set in cents on Player, and box state
 * is read from Player.fishingBox.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameWorld;

public class EquipTests
{
    /// <summary>The equip screen as the menu scene holds it, outside the menu manager.</summary>
    static MenuScreenEquipWeapons EquipScreen()
    {
        MenuScreenEquipWeapons screen = MenuScenes.EquipScreen(null);
        // One frame lets the new screen run its start-up before tests use it.
        Engine.Frame();
        return screen;
    }

    static string Warning(MenuScreenEquipWeapons screen) => Child(screen, "CenterWarning").GetComponent<UILabel>().text;

    static (string, string) MoneyShown()
    {
        // Finds the money display by name anywhere in the loaded scenes.
        Transform display = GameObject.Find("MenuMoneyDisplay").transform;
        return (Child(display, "LabelDollars").GetComponent<UILabel>().text, Child(display, "LabelCents").GetComponent<UILabel>().text);
    }

    [Fact]
    public void TheEquipScreenBuysDynamiteWeaponsAndTheBagAndSellsWeaponsBack() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        int logStart = Engine.Log.Count;
        MenuScreenEquipWeapons screen = EquipScreen();
        CarouselController carousel = Child(screen, "CarouselWidget").GetComponent<CarouselController>();
        FishingBoxSaveData box = Player.fishingBox;
        HUDInventorySystem inventory = screen.inventorySystem;
        UILabel dynamiteCount = Child(inventory, "WeaponCount").GetComponent<UILabel>();
        // The carousel opens on dynamite and also holds the next bag, LEVEL_2.
        Assert.Equal(WeaponID.DEFAULT_DYNAMITE, carousel.GetSelectedItem().itemID);
        Assert.Equal(FishingBoxManager.FishingBoxID.LEVEL_2, carousel.GetItem(FishingBoxManager.FishingBoxID.LEVEL_2).itemID);

        // the info button tells of the selected item
        Click(Child(screen, "ButtonItemInfo"));
        WeaponInfoPopup info = UnityEngine.Object.FindObjectOfType<WeaponInfoPopup>();
        Assert.Equal(galrerel.Language.Get("T_NAME_WEAPON_DYNAMITE"), Child(info, "LabelTitle").GetComponent<UILabel>().text);
        Assert.Equal(galrerel.Language.Get("T_NAME_WEAPON_DYNAMITE_DESC"), Child(info, "LabelDescription").GetComponent<UILabel>().text);
        Engine.RunFrames(60);
        Click(Child(info, "ButtonBack"));
        Engine.RunFrames(60);
        // Unity's == reports the destroyed popup as null.
        Assert.True(info == null);

        // a click on a carousel item buys it: the dynamite pack is cut to the room left, at a cent a stick
        Player.money.SetMoney(1000);
        // 120 of 150 sticks, so only 30 fit and 30 cents are charged: 1000 becomes 970.
        box.currentDynamite = 120;
        carousel.delegateItemClicked(carousel.GetItem(WeaponID.DEFAULT_DYNAMITE));
        Assert.Equal((150, 970), (box.currentDynamite, Player.money.GetAllInCents()));
        Assert.Equal("150", dynamiteCount.text);
        // Forty frames let the money display finish counting.
        Engine.RunFrames(40);
        Assert.Equal(("9", "70"), MoneyShown());
        // A full box refuses the buy at no cost and shows the T_FULL warning.
        carousel.delegateItemClicked(carousel.GetItem(WeaponID.DEFAULT_DYNAMITE));
        Assert.Equal(970, Player.money.GetAllInCents());
        Assert.Equal(galrerel.Language.Get("T_FULL"), Warning(screen));

        // a weapon takes the one free slot; a second finds none and costs nothing
        carousel.delegateItemClicked(carousel.GetItem(WeaponID.NUKE));
        // LEVEL_1 has one slot, and NUKE takes it for 50 cents: 970 becomes 920.
        Assert.Equal(WeaponID.NUKE, box.GetSlotData(0));
        Assert.Equal(920, Player.money.GetAllInCents());
        Assert.Equal("icon_weapon_nuke", Child(inventory, "NGUI_INVENTORY_Slot1").transform.Find("ItemSprite").GetComponent<UISprite>().spriteName);
        carousel.delegateItemClicked(carousel.GetItem(WeaponID.CAT));
        Assert.Equal(920, Player.money.GetAllInCents());
        // With no slot for CAT, nothing is charged and slot 1 stays empty.
        Assert.Null(box.GetSlotData(1));
        Assert.Equal(galrerel.Language.Get("T_NOSLOTS"), Warning(screen));

        // the bag: the next box, one more slot, and the carousel now offers the box after it
        CarouselItem bag = carousel.GetItem(FishingBoxManager.FishingBoxID.LEVEL_2);
        // The bag costs 500 cents (920 becomes 420) and raises the box to 2 slots and 200 sticks.
        carousel.delegateItemClicked(bag);
        Assert.Equal(FishingBoxManager.FishingBoxID.LEVEL_2, box.currentBoxID);
        Assert.Equal(420, Player.money.GetAllInCents());
        Assert.Equal((2, 200), (inventory.GetMaxSlots(), inventory.GetWeaponMaxCount()));
        // The same carousel item now stands for LEVEL_3.
        Assert.Equal(FishingBoxManager.FishingBoxID.LEVEL_3, bag.itemID);
        Assert.Equal(500, UserProfile.SharedInstance().GetSaveData().monetarizationSaveData.spentMoneyForFishingBoxes);
        // CAT now fits in the new slot 1 for 40 cents: 420 becomes 380.
        carousel.delegateItemClicked(carousel.GetItem(WeaponID.CAT));
        Assert.Equal((WeaponID.NUKE, WeaponID.CAT), (box.GetSlotData(0), box.GetSlotData(1)));
        Assert.Equal(380, Player.money.GetAllInCents());

        // selling: half the price back, the items behind move up, and the sale can be undone
        screen.OnClickEnterSellScreen(null);
        Assert.Equal(HUDInventorySystem.State.MENU_WEAPON_SALE, inventory.inventoryState);
        Assert.False(Child(screen, "ButtonRevertSell").activeSelf);
        // Selling slot 1 returns half of NUKE's 50 cents, so 380 becomes 405, and CAT moves up to
        // slot 0.
        Click(Child(inventory, "NGUI_INVENTORY_SellWeaponContainer1").transform.Find("SellButton").gameObject);
        Assert.Equal(405, Player.money.GetAllInCents());
        Assert.Equal((WeaponID.CAT, (object)null), (box.GetSlotData(0), box.GetSlotData(1)));
        Assert.True(Child(screen, "ButtonRevertSell").activeSelf);
        Engine.RunFrames(40);
        Assert.Equal(("4", "5"), MoneyShown());
        // Reverting takes the 25 cents back and puts NUKE back in, at slot 1 behind CAT.
        Click(Child(screen, "ButtonRevertSell"));
        Assert.Equal(380, Player.money.GetAllInCents());
        Assert.Equal((WeaponID.CAT, WeaponID.NUKE), (box.GetSlotData(0), box.GetSlotData(1)));
        Assert.False(Child(screen, "ButtonRevertSell").activeSelf);

        // back to buying: the sales so far can no longer be undone
        Engine.RunFrames(40);
        // After the revert, slot 2 holds NUKE again, and it sells for 25 cents. Enough frames have
        // passed for the half-second sell block to end.
        Click(Child(inventory, "NGUI_INVENTORY_SellWeaponContainer2").transform.Find("SellButton").gameObject);
        Assert.Equal(405, Player.money.GetAllInCents());
        // Entering the shop closes the sale, so revert is no longer possible.
        screen.OnClickEnterBuyScreen(null);
        Assert.Equal(HUDInventorySystem.State.MENU_WEAPON_SHOP, inventory.inventoryState);
        Assert.False(inventory.GetCanRevertSell());
        Assert.Equal(WeaponID.CAT, box.GetSlotData(0));
        Assert.Null(box.GetSlotData(1));
        Engine.RunFrames(120);
        AssertNoFaultsSince(logStart);
    });

    [Fact]
    public void ABuyShortOfMoneyShowsTheOfferAndASellClickIsBlockedForHalfASecond() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        int logStart = Engine.Log.Count;
        FishingBoxSaveData box = Player.fishingBox;
        // Set before the screen is built: LEVEL_2 with both slots filled.
        box.currentBoxID = FishingBoxManager.FishingBoxID.LEVEL_2;
        box.SetSlotData(0, WeaponID.NUKE);
        box.SetSlotData(1, WeaponID.SQUIRREL);
        Player.money.SetMoney(49);
        MenuScreenEquipWeapons screen = EquipScreen();
        CarouselController carousel = Child(screen, "CarouselWidget").GetComponent<CarouselController>();

        // short of money: the special offer is shown instead, before any look at the slots
        carousel.delegateItemClicked(carousel.GetItem(WeaponID.NUKE));
        Assert.Equal(49, Player.money.GetAllInCents());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SpecialOfferPopup>());
        Assert.Equal(1, PopupManager.SharedInstance().GetPopupsActiveCount());
        // No slot warning appears, even though both slots are full.
        Assert.Equal(string.Empty, Warning(screen));

        // the sell button is blocked for half a second after a sale
        screen.OnClickEnterSellScreen(null);
        GameObject sell = Child(screen.inventorySystem, "NGUI_INVENTORY_SellWeaponContainer1").transform.Find("SellButton").gameObject;
        // Two clicks in the same frame: only the first sells, NUKE for 25 cents, and SQUIRREL
        // moves up to slot 0.
        Click(sell);
        Click(sell);
        Assert.Equal(49 + 25, Player.money.GetAllInCents());
        Assert.Equal(WeaponID.SQUIRREL, box.GetSlotData(0));
        // Just over the half-second block, so the next click sells.
        Engine.RunFrames(31);
        Click(sell);
        Assert.Equal(49 + 25 + 12, Player.money.GetAllInCents());     // 25 cents at half price: 12.5 rounds to even
        Assert.Null(box.GetSlotData(0));
        AssertNoFaultsSince(logStart);
    });

    [Fact]
    public void TheLunchBoxIsTakenWhenDueAndFillsDynamiteAndMaybeASlot() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        int logStart = Engine.Log.Count;
        MenuScreenEquipWeapons screen = EquipScreen();
        MenuRefillDynamiteDisplay display = screen.GetComponentInChildren<MenuRefillDynamiteDisplay>();
        GameObject button = Child(display, "ButtonGetLunchBox"), locked = Child(display, "LunchBoxLocked");
        UILabel timer = Child(display, "LabelTimer").GetComponent<UILabel>();
        FishingBoxSaveData box = Player.fishingBox;
        HUDInventorySystem inventory = screen.inventorySystem;

        // the first box is due an hour after the first start
        Assert.False(button.activeSelf);
        Assert.True(locked.activeSelf);
        // Shown as minutes and seconds: 3599 seconds left reads 59:59.
        Assert.Equal("59:59", timer.text);

        // Backdating the last box by an hour makes the next one due.
        Player.lunchBoxTime = DateTime.Now.AddSeconds(-3600).ToBinary();
        box.currentDynamite = 20;
        Player.lunchBoxCurrentSpecialWeaponChance = 1f;                // the roll always wins a weapon
        // Frames pass so the display refreshes its state before it is checked.
        Engine.RunFrames(61);
        Assert.True(button.activeSelf);
        Assert.False(locked.activeSelf);
        Assert.Equal(galrerel.Language.Get("T_LUNCHBOX_GETIT"), timer.text);

        Click(button);
        // Starting from 20, the box adds 25, 50 or 75 sticks.
        Assert.Contains(box.currentDynamite, new[] { 45, 70, 95 });
        Assert.Equal(box.currentDynamite.ToString(), Child(inventory, "WeaponCount").GetComponent<UILabel>().text);
        WeaponID won = Assert.IsType<WeaponID>(box.GetSlotData(0));
        Assert.InRange((int)won, 1, 12);
        Assert.Equal(ItemManager.SharedInstance().GetItemConfig(won).iconSpriteName, Child(inventory, "NGUI_INVENTORY_Slot1").transform.Find("ItemSprite").GetComponent<UISprite>().spriteName);
        // A winning roll resets the chance to 0.
        Assert.Equal(0f, Player.lunchBoxCurrentSpecialWeaponChance);
        Assert.True(Player.lunchBoxUsed);
        // the next box waits four hours, and the reminder is set for then
        Assert.InRange(MenuRefillDynamiteDisplay.GetSecondsRemaining(), 14399, 14400);
        // The reminder is rescheduled: still exactly one notification, now 14400 seconds, or four
        // hours, away.
        Assert.Equal(14400, Assert.Single(galrerel.Framework.Notifications).delaySeconds);
        Assert.False(button.activeSelf);
        Assert.True(locked.activeSelf);
        // Four hours show as hours, minutes and seconds, so just under four hours reads 3:59 and
        // then the seconds.
        Assert.StartsWith("3:59:", timer.text);
        Engine.RunFrames(180);
        // After 180 frames, no reward animation object remains under the display.
        Assert.DoesNotContain(display.transform.Cast<Transform>(), t => t.name.StartsWith("MenuItemRewardAnim"));

        // a miss raises the weapon chance by 0.05; dynamite stops at the box's maximum
        Player.lunchBoxTime = DateTime.Now.AddHours(-4).ToBinary();
        // 140 plus even the smallest fill of 25 passes 150, so dynamite must stop at 150.
        box.currentDynamite = 140;
        Engine.RunFrames(61);
        Click(button);
        Assert.Equal(150, box.currentDynamite);
        // With a chance of 0 the roll misses, which adds 0.05.
        Assert.Equal(0.05f, Player.lunchBoxCurrentSpecialWeaponChance, 4);

        // a win with no free slot gives nothing and keeps the chance
        Player.lunchBoxTime = DateTime.Now.AddHours(-4).ToBinary();
        Player.lunchBoxCurrentSpecialWeaponChance = 1f;
        Engine.RunFrames(61);
        Click(button);
        // Slot 0 still holds the first weapon, since LEVEL_1's one slot is taken.
        Assert.Equal(won, box.GetSlotData(0));
        // The chance stays at 1, not reset to 0, because nothing was given.
        Assert.Equal(1f, Player.lunchBoxCurrentSpecialWeaponChance);
        Engine.RunFrames(180);
        AssertNoFaultsSince(logStart);
    });
}
