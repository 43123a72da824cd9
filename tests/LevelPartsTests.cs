/*
 * Tests the level's parts in the canyon's first level, each in a fresh world started by Run. A
 * test first notes where the engine log ends. It may register a scene setup that places rocks,
 * chests, coins or a gravity spot. It then plays the level and drives it with Steer, Wait, Throw,
 * key presses and clicks, and checks the boat, the popups and the player's save data. Each test
 * ends by checking that no error or exception was logged after the noted point. Loot and Header
 * query the live scene on every read, so they reflect whatever exists at that moment.
 */
using System;
using UnityEngine;
using Xunit;
using static GameWorld;
using static LevelScenes;

/// <summary>The level's parts: obstacles and the boat's damage, sinking and revive, the other ways a level ends, loot and chests.</summary>
public class LevelPartsTests
{
    /// <summary>
    /// Found anew on each read, so a count taken inside a wait condition includes loot spawned
    /// since the last frame and drops loot already destroyed.
    /// </summary>
    static LootObjectBase[] Loot => UnityEngine.Object.FindObjectsOfType<LootObjectBase>();

    /// <summary>
    /// Child searches inactive objects too, and First throws if no LabelHeader exists under
    /// NGUI_UI_Root, so read this only once the results are up.
    /// </summary>
    static string Header => Child(GameObject.Find("NGUI_UI_Root").transform, "LabelHeader").GetComponent<UILabel>().text;

    [Fact]
    public void BoatHitByRocksSinksAndIsRevivedForFiveDollars() => Run(() =>
    {
        int log = Engine.Log.Count;
        // Worked numbers: the first rock's 50 damage less 20 % armor is 40, leaving 60 health. The
        // second rock's 100 less 20 % is 80, more than the 60 left, so the boat is expected to
        // reach 0 and sink.
        LevelScenes.Register("CANYON_Level_01", 1, () => { LevelScenes.Rock(6f, 50f); LevelScenes.Rock(12f, 100f); LevelScenes.Shallow(); });
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        BoatController boat = level.boatController;
        Material bar = Child(boat, "Bar").GetComponent<MeshRenderer>().material;

        Steer(3f, () => boat.health < 100f);
        Assert.Equal(60f, boat.health, 3);   // 50 less the bathtub's 20 % armor
        // With the full bar at -0.5 (checked after the revive), losing 40 health moves the offset
        // by 0.4 to -0.1.
        Assert.Equal(-0.1f, bar.mainTextureOffset.x, 3);   // the bar 60 % full
        Assert.False(boat.isSinking);
        Steer(3f, () => boat.isSinking);
        Assert.Equal(0f, boat.health);
        // Closing this hint is what lets the sinking go on to the revive popup waited for below.
        Assert.Equal(0f, Time.timeScale);     // the hint at half health pauses the level
        Click(GameObject.Find("ButtonClose"));
        Steer(10f, () => GameObject.Find("ButtonAccept") != null);
        Assert.True(boat.isSunken);
        Assert.True(level.isPaused);

        Click(GameObject.Find("ButtonAccept"));
        // The player starts with 2500 cents (the coin tests reach 2501 after one coin), so the
        // five-dollar revive leaves 2500 - 500 = 2000.
        Assert.Equal(2000, Player.money.GetAllInCents());
        Steer(8f, () => !boat.isSunken);
        Assert.Equal(100f, boat.health);
        Assert.Equal(-0.5f, bar.mainTextureOffset.x, 3);
        Assert.False(level.isPaused);
        float x = boat.transform.position.x;
        Steer(1f);
        // More than 2 units of travel in one second shows that sailing resumed after the revive,
        // not just that health was restored.
        Assert.True(boat.transform.position.x > x + 2f);
        Assert.False(level.levelresultsStarted);
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void SunkBoatWithoutFiveDollarsDeclinesReviveAndLosesTheLevel() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelScenes.Register("CANYON_Level_01", 1, () => { LevelScenes.Rock(6f, 150f); LevelScenes.Shallow(); });
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        // Leaves exactly 0 cents, so the revive cannot be paid and the money stays at 0 through
        // the end.
        Player.money.RemoveMoney(Player.money.GetAllInCents());
        Steer(3f, () => level.boatController.isSinking);
        Click(GameObject.Find("ButtonClose"));
        Steer(10f, () => GameObject.Find("ButtonAccept") != null);

        Click(GameObject.Find("ButtonAccept"));   // too little money: the special offer shows over the revive popup
        Steer(1f);
        Assert.True(level.boatController.isSunken);
        // While the offer covers the revive popup, its decline button is not in the scene;
        // ButtonBack must close the offer first.
        Assert.Null(GameObject.Find("ButtonDecline"));
        Click(GameObject.Find("ButtonBack"));
        Steer(1f);
        Click(GameObject.Find("ButtonDecline"));
        Steer(1f);
        Assert.True(level.levelresultsStarted);
        Assert.Equal(galrerel.Language.Get("T_RESULT_GAMEOVER"), Header);
        Assert.Equal(0, Player.money.GetAllInCents());
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void TimeRunOutWithTheOpponentFirstEndsTheLevel() => Run(() =>
    {
        int log = Engine.Log.Count;
        // Setting the level clock to zero minutes in the scene setup makes time run out well
        // before the boat could reach the goal.
        LevelScenes.Register("CANYON_Level_01", 1, () => GameObject.Find("LevelController").GetComponent<LevelController>().levelTimeMinutes = 0f);
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        Wait(120f, () => level.levelresultsStarted);   // the boat stays short of the goal while the clock runs out
        Steer(1f);
        Assert.True(level.levelresultsStarted);
        Assert.False(level.playerReachedGoal);
        Assert.Equal(galrerel.Language.Get("T_RESULT_LEVELFINISHED"), Header);
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void TheBoatJumpsFromTheKeyAndTheHUDButtonAndLandsOnTheWater() => Run(() =>
    {
        int log = Engine.Log.Count;
        BoatController boat = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01).boatController;
        GameObject button = GameObject.Find("ButtonJump");
        // Both jump inputs are tried in turn on the same boat; each pass first waits for it to be
        // back on the water.
        foreach (Action jump in new Action[] { () => Input.SetKey(KeyCode.W, true), () => button.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver) })
        {
            // Used as a check: the condition watches for any moment off the water during a second
            // of sailing, and the next assert fails if one came.
            Steer(1f, () => !boat.grounded);   // grounded all the while it sails
            Assert.True(boat.grounded);
            // top starts at the water line, so if the boat never rises it stays there and the
            // height check below fails.
            float water = WaterManager.GetGlobalCurrentWaterY(boat.transform.position.x), top = water;
            jump();
            Engine.Frame();
            // The key is released after a single frame so the jump comes from one press, not a
            // held key.
            Input.SetKey(KeyCode.W, false);
            Wait(0.5f, () => !boat.grounded);
            Assert.False(boat.grounded);
            // The condition runs each frame, so it records the highest point of the arc while
            // waiting for the landing.
            Wait(3f, () => { top = Math.Max(top, boat.transform.position.y); return boat.grounded; });
            Assert.True(top > water + 1f);   // lifted by the boat's jumpVelocity
            Assert.True(boat.grounded);
        }
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void PausePopupFromEscapeOrTheAppPausedResumesAndQuitsToTheResults() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame();
        Input.SetKey(KeyCode.Escape, false);
        Steer(1f);
        Assert.True(level.isPaused);
        Assert.Equal(0f, Time.timeScale);
        Click(GameObject.Find("ButtonResume"));
        Steer(1f);
        Assert.False(level.isPaused);
        // Checks that the HUD's own button opens the same pause popup as Escape.
        Click(GameObject.Find("ButtonPause"));   // the HUD's pause button
        Steer(1f);
        Assert.True(level.isPaused);
        Click(GameObject.Find("ButtonResume"));
        Steer(1f);
        Assert.False(level.isPaused);

        // An application pause and resume, as when the app goes to the background, is expected to
        // leave the level paused on return.
        Engine.Pause(true);
        Engine.Pause(false);
        Steer(1f);
        Assert.True(level.isPaused);
        Click(GameObject.Find("ButtonQuit"));
        Steer(1f);
        // Quitting from the pause popup restores normal time before the results are shown.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(level.levelresultsStarted);
        Assert.Equal(galrerel.Language.Get("T_RESULT_GAMEOVER"), Header);
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void NoDynamiteLeftEndsTheLevelAfterTheAbortCountdown() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        // With no dynamite left, the throw below brings up a popup that pauses the level.
        Player.fishingBox.currentDynamite = 0;
        Throw();
        Steer(1f);
        Assert.True(level.isPaused);
        Click(GameObject.Find("ButtonDecline"));
        Steer(2f);
        UILabel counter = GameObject.Find("HUDLevelAbortCounter").GetComponent<UILabel>();
        // The count starts from 10, so two seconds after declining it reads 8.
        Assert.Equal("8", counter.text);
        // Dynamite found stops the count at 6; run out again, and a new count starts from 10 and ends the level (the boat waits
        // short of the goal).
        Wait(2f);
        Assert.Equal("6", counter.text);
        Player.fishingBox.currentDynamite = 1;
        Wait(1f);
        Player.fishingBox.currentDynamite = 0;
        Throw();
        Wait(0.5f);
        Assert.True(level.isPaused);
        Click(GameObject.Find("ButtonDecline"));
        Wait(2f);
        // The second run-out began a new count from 10, not from 6, so two seconds in it reads 8
        // again.
        Assert.Equal("8", counter.text);
        Assert.False(level.levelresultsStarted);
        // The remaining 8 seconds of the count fit within the 12 allowed here.
        Wait(12f, () => level.levelresultsStarted);
        Wait(1f);
        Assert.Equal("0", counter.text);
        Assert.True(level.levelresultsStarted);
        Assert.Equal(galrerel.Language.Get("T_RESULT_LEVELFINISHED"), Header);
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void ChestsFilledAtTheStartAreBrokenByDynamiteAndTheirLootCollected() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            LevelScenes.FillChestsWith("LOOT_RepairKit", "LOOT_SpecialWeapon_Nuke", "LOOT_Dynamite");
            LevelScenes.Chest(4f, 2f);
            LevelScenes.Chest(5f, 2f);
            LevelScenes.Chest(6f, 2f);
            Set(GameObject.Find("LevelController").GetComponent<LevelFillChests>(), "catchOfFameChance", 1f);   // each golden chest's roll passes
            // Four golden chests are placed at 4.5, 5.5, 6.5 and 7.5, yet exactly one is expected
            // to remain tagged once the level has started.
            for (int i = 0; i < 4; i++)
                LevelScenes.Chest(4.5f + i, 2f, "GoldenChest");
            LevelScenes.Rock(2f, 50f);
            LevelScenes.Coin(8f);
        });
        // The save data is given ten dynamite before the level starts, and the dynamite count
        // checked later builds on it.
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01, p => p.fishingBox.currentDynamite = 10);
        Assert.Single(GameObject.FindGameObjectsWithTag("GoldenChest"));

        Throw();
        // Waits until four loot objects exist and each of them can be collected, not just until
        // the chests break.
        Wait(8f, () => Loot.Length == 4 && Array.TrueForAll(Loot, l => l.IsCollectable));
        Assert.Equal(4, Loot.Length);
        Assert.All(GameObject.FindGameObjectsWithTag("Chest"), c => Assert.True(c.GetComponent<DestroyableObject>().GetIsDestroyed()));

        Steer(4f, () => Array.TrueForAll(Loot, l => l.IsCollected));
        Assert.Null(GameObject.Find("Rock"));                    // the boat met the rock on the way
        Assert.Equal(100f, level.boatController.health);         // and the repair kit mended it
        Assert.Equal(WeaponID.NUKE, Player.fishingBox.GetSlotData(0));
        // Ten dynamite less the one thrown is 9, plus the 25 that the collected dynamite loot is
        // expected to add.
        Assert.Equal(9 + 25, Player.fishingBox.currentDynamite);
        ItemSaveData items = Singleton<UserProfile>.SharedInstance().GetSaveData().itemSaveData;
        ItemSaveData.CatchesOfFameData fame = Assert.Single(items.catchesOfFameDataList);
        Assert.True(items.GetIsItemNew(fame.wallOfFameItemID));
        LootCollectedAnim popup = Assert.Single(UnityEngine.Object.FindObjectsOfType<LootCollectedAnim>(), a => Child(a, "Shine").activeSelf);
        Assert.Equal(Vector3.one, popup.transform.localScale);   // shown: only its ObjectParent scales in and out
        Assert.Equal(galrerel.Language.Get(ItemManager.SharedInstance().GetItemConfig(fame.wallOfFameItemID).itemNameMacro), Child(popup, "LabelName").GetComponent<UILabel>().text);
        Steer(1f, () => GameObject.Find("Coin") == null);
        // One coin adds a single cent to the starting 2500.
        Assert.Equal(2501, Player.money.GetAllInCents());
        Assert.Equal("1", GameObject.Find("CoinsDisplay").GetComponent<UILabel>().text);
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void DoubleCoinSkillPaysTwiceAndLuckyLootBurstsIntoCollectableLoot() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            LevelScenes.FillChestsWith("LOOT_LuckyLoot");
            LevelScenes.Chest(4f, 2f);
            LevelScenes.Coin(8f, "SFX_Coin");
        });
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        // Set after Play, so it reaches the private field on the live controller rather than one
        // on a prefab.
        Set(level, "doubleCoinChance", 1f);   // the boat's cash collector skill at its full chance

        Throw();
        Wait(8f, () => Loot.Length == 1 && Loot[0].IsCollectable);
        Assert.Single(Loot);
        Assert.True(Loot[0].IsCollectable);   // the lucky loot burst into a special weapon the boat can collect
        Wait(4f, () => Loot[0].transform.position.y <= 7f);   // down on the water
        Steer(4f, () => Loot[0].IsCollected);
        Assert.Contains((WeaponID)Player.fishingBox.GetSlotData(0), new[] { WeaponID.NUKE, WeaponID.CAT });

        Steer(2f, () => GameObject.Find("Coin") == null);
        Assert.Null(GameObject.Find("Coin"));
        // With double coins certain, the one coin pays 2 cents: 2500 + 2 = 2502, and the display
        // counts 2.
        Assert.Equal(2502, Player.money.GetAllInCents());
        Assert.Equal("2", GameObject.Find("CoinsDisplay").GetComponent<UILabel>().text);
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void GravityChangeSpotPassedLowersTheBoatsGravityOnce() => Run(() =>
    {
        int log = Engine.Log.Count;
        // The spot sits at x 6, within reach of four seconds of steering.
        LevelScenes.Register("CANYON_Level_01", 1, () => LevelScenes.GravitySpot(6f));
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        Rigidbody2D boat = level.boatController.GetComponent<Rigidbody2D>();
        Steer(4f, () => GameObject.Find("GravityChangeSpot") == null);
        Assert.Null(GameObject.Find("GravityChangeSpot"));   // used once
        Assert.Equal(3f * 0.5f, boat.gravityScale, 3);       // half the boat's default gravity
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void ZoneReachedWhileTheLastZonesClockStillRingsOpensOnlyAfterwardsWithItsFullTime() => Run(() =>
    {
        int log = Engine.Log.Count;
        // Registered with 2 where other tests pass 1; the second fishing zone is then looked up by
        // its object name.
        LevelScenes.Register("CANYON_Level_01", 2);
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        ZoneTimeController clock = level.GetZoneTimeController();
        FishingZoneManager second = GameObject.Find("FishingZone2").GetComponent<FishingZoneManager>();
        Transform boat = level.boatController.transform;
        // The start buoy is taken as the zone object's own x position, and the later checks
        // compare the boat against it with 1 unit of margin.
        float start = second.transform.position.x;          // its start buoy

        Steer(20f, () => boat.position.x > start + 1f);   // through the first zone, on past the second's start buoy
        Assert.True(clock.GetZoneTimeRunning());            // the first zone's clock still rings
        Assert.False(second.isZoneActive);
        // Steers left with the arrow key until the first zone's clock has stopped and the boat is
        // back behind the buoy.
        Steer(4f, () => !clock.GetZoneTimeRunning() && boat.position.x < start - 1f, KeyCode.LeftArrow);
        Steer(4f, () => second.isZoneActive);               // back over the buoy once the clock is gone
        Steer(5f);
        Assert.True(second.isZoneActive);
        // Five seconds after the zone opened, the clock should read its full fishing time less 5,
        // compared to 0 decimal places.
        Assert.Equal(second.GetFishingTime() - 5, clock.GetCurrentTime(), 0);
        AssertNoFaultsSince(log);
    });
}
