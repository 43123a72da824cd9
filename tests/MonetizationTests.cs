/*
 * Tests for in-app purchases, offer-wall currency, the rotating special offer, remove-ads,
 * play-time analytics and ads around levels, each run inside GameWorld.Run. Helpers drive the game
 * as a player would: they send OnClick to NGUI buttons or hold keys, then advance Engine time so
 * fades and scene loads finish. A click alone leaves the store answering unpaid, and only
 * BillingManager.CompletePurchaseForTest delivers a success. Money checks read both the live
 * SaveData and SaveDataContainer.Load(), so a credit must also have been written to disk. Tests
 * that span two GameWorld.Run calls share one save folder, so the second run boots from what the
 * first one saved.
 */
using System;
using System.Linq;
using galrerel;
using UnityEngine;
using Xunit;
using ItemId = GlobalBillingManager.PurchaseItemId;

public class MonetizationTests
{
    /// <summary>The in-app shop as the money display opens it, faded in.</summary>
    static void OpenShop()
    {
        // The menu scene must be loaded before the popup; the one second run afterwards lets the
        // fade-in finish so the rows exist and take clicks.
        GameWorld.MenuScene();
        Singleton<PopupManager>.SharedInstance().FadeInPopup(InAppPopup.Create(), false);
        Engine.Run(1f);
    }

    /// <summary>The shop's row that shows this icon, as the player picks it by sight.</summary>
    static Transform Row(string iconSpriteName)
    {
        // Single throws when no row or more than one row shows the sprite, so a missing or
        // duplicated shop item fails the test here.
        return UnityEngine.Object.FindObjectsOfType<PurchaseItem>().Select(p => p.transform).Single(t => t.Find("IconMain").GetComponent<UISprite>().spriteName == iconSpriteName);
    }

    /// <summary>
    /// Expression-bodied, so it is read again on each access and follows the profile after each
    /// Boot.
    /// </summary>
    static SaveDataContainer SaveData => Singleton<UserProfile>.SharedInstance().GetSaveData();

    [Fact]
    public void AnUnpaidPurchaseCreditsNothingAndFreesTheButton() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        OpenShop();
        // Saving first makes the file match memory, so the Load() comparison below shows that the
        // unpaid click wrote no credit.
        SaveData.Save();
        int cents = SaveData.playerSaveData.money.GetAllInCents();
        Transform row = Row("ngui_inapp_medium");

        // SendMessage calls the button's OnClick handler as a tap does; the two seconds let the
        // store's unpaid answer come back.
        row.Find("Button").gameObject.SendMessage("OnClick");
        Engine.Run(2f);

        Assert.Contains("com.hg.dfwg.dollar_pack_3", BillingManager.Instance.Modules["mnBilling0"].RequestedItems);
        Assert.Equal(cents, SaveData.playerSaveData.money.GetAllInCents());
        Assert.Equal(cents, SaveDataContainer.Load().playerSaveData.money.GetAllInCents());
        // After the unpaid answer the item's requested flag is cleared, the button takes clicks
        // again, its spinner is hidden and the purchase label stays invisible.
        Assert.False(Singleton<GlobalBillingManager>.SharedInstance().GetPurchaseItemData(ItemId.MEDIUM_DYNAMITE_DOLLARS).isRequested);
        Assert.True(row.Find("Button").GetComponent<Collider>().enabled);
        Assert.False(row.Find("Button/Spinner").gameObject.activeSelf);
        Assert.Equal(0f, GameObject.Find("PurchaseLabel").GetComponent<UILabel>().alpha);
    });

    [Fact]
    public void AStoreSuccessCreditsThePackAndSaves() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        OpenShop();
        int cents = SaveData.playerSaveData.money.GetAllInCents();
        Row("ngui_inapp_medium").Find("Button").gameObject.SendMessage("OnClick");

        BillingManager.Instance.CompletePurchaseForTest("mnBilling0", "com.hg.dfwg.dollar_pack_3");
        Engine.Run(0.5f);

        // Worked number: the pack's 2000 dollars at 100 cents each add 200000 cents, in memory and
        // in the loaded save.
        Assert.Equal(cents + 2000 * 100, SaveData.playerSaveData.money.GetAllInCents());
        Assert.Equal(cents + 2000 * 100, SaveDataContainer.Load().playerSaveData.money.GetAllInCents());
        Assert.True(GameObject.Find("PurchaseLabel").GetComponent<UILabel>().alpha > 0f);
    });

    [Fact]
    public void ACurrencyUpdateAddsTheCoinsToTheMoney() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        int cents = SaveData.playerSaveData.money.GetAllInCents();

        // The SDK reports coins earned on the offer wall.
        Singleton<GlobalVirtualCurrencyManager>.SharedInstance().OnCurrencyUpdate("mnOfferwallMeta0", 350);

        // The 350 reported is added to the cents total as it stands, not multiplied by 100 as pack
        // dollars are.
        Assert.Equal(cents + 350, SaveData.playerSaveData.money.GetAllInCents());
        Assert.Equal(cents + 350, SaveDataContainer.Load().playerSaveData.money.GetAllInCents());
    });

    /// <summary>Buys the special offer shown on the right of the special offer popup: the click reaches the store, which answers unpaid, then the test's success.</summary>
    static void BuySpecialOffer(string storeId)
    {
        // Opens the popup and waits for its fade, clicks the offer's button, completes the
        // purchase, then closes the popup with ButtonBack and waits, so the next call finds a
        // freshly opened popup.
        DFLMenuManager.ShowCachedSpecialOfferPopup();
        Engine.Run(1f);
        UnityEngine.Object.FindObjectOfType<PurchaseItemSpecialOffer>().transform.Find("Button").gameObject.SendMessage("OnClick");
        BillingManager.Instance.CompletePurchaseForTest("mnBilling0", storeId);
        GameObject.Find("ButtonBack").SendMessage("OnClick");
        Engine.Run(1f);
    }

    [Fact]
    public void TheSpecialOfferTurnsDailyAndEachBoatIsSoldOnce()
    {
        string folder = GameWorld.NewSaveFolder();
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            GameWorld.MenuScene();
            GlobalBillingManager billing = Singleton<GlobalBillingManager>.SharedInstance();
            MonetarizationSaveData monetarization = SaveData.monetarizationSaveData;

            // On a fresh save the offer is available, starts at the first boat and covers the
            // submarine.
            Assert.True(billing.IsSpecialOfferAvailable());
            Assert.Equal(ItemId.SPECIAL_BOAT_1, billing.GetCurrentSpecialOfferId());
            Assert.True(billing.CheckSpecialOfferByItemId(BoatConfig.BoatID.UDSSR_SUBMARINE));
            // The next offer comes a day after the last one, not before.
            monetarization.lastSpecialOfferTime = DateTime.Now.AddHours(-23).ToBinary();
            // Twenty-three hours after the last offer it has not turned yet; at 25 hours it moves
            // on by one.
            Assert.Equal(ItemId.SPECIAL_BOAT_1, billing.GetCurrentSpecialOfferId());
            monetarization.lastSpecialOfferTime = DateTime.Now.AddHours(-25).ToBinary();
            Assert.Equal(ItemId.SPECIAL_BOAT_2, billing.GetCurrentSpecialOfferId());
            // A second read returns the same id, so the offer turns once per elapsed day and not
            // once per call.
            Assert.Equal(ItemId.SPECIAL_BOAT_2, billing.GetCurrentSpecialOfferId());

            // The boat comes with the small pack's dollars.
            int cents = SaveData.playerSaveData.money.GetAllInCents();
            BuySpecialOffer("com.hg.dfwg.boat_02");
            Assert.True(Singleton<ItemManager>.SharedInstance().GetItemUnlocked(BoatConfig.BoatID.ZEPPELIN_STEAMPUNK));
            // Worked number: the boat brings 900 dollars, 90000 cents, and the offer moves on to
            // the third boat.
            Assert.Equal(cents + 900 * 100, SaveData.playerSaveData.money.GetAllInCents());
            Assert.Equal(ItemId.SPECIAL_BOAT_3, billing.GetCurrentSpecialOfferId());
            // A second success for a bought boat credits nothing.
            BillingManager.Instance.CompletePurchaseForTest("mnBilling0", "com.hg.dfwg.boat_02");
            // The repeated success for an owned boat leaves the balance unchanged.
            Assert.Equal(cents + 900 * 100, SaveData.playerSaveData.money.GetAllInCents());
        }, folder);
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            GameWorld.MenuScene();
            GlobalBillingManager billing = Singleton<GlobalBillingManager>.SharedInstance();
            // This run boots from the folder the first run saved, so the unlock and the sold-out
            // second boat must have been persisted.
            Assert.True(Singleton<ItemManager>.SharedInstance().GetItemUnlocked(BoatConfig.BoatID.ZEPPELIN_STEAMPUNK));
            Assert.False(billing.GetPurchaseItemIdAvailable(ItemId.SPECIAL_BOAT_2));
            Assert.Equal(ItemId.SPECIAL_BOAT_3, billing.GetCurrentSpecialOfferId());

            BuySpecialOffer("com.hg.dfwg.boat_03");
            // After the third boat the offer wraps round to the first one, which is then bought as
            // the last boat.
            Assert.Equal(ItemId.SPECIAL_BOAT_1, billing.GetCurrentSpecialOfferId());
            BuySpecialOffer("com.hg.dfwg.boat_01");

            // With every boat sold the offer is gone: the popup shows two plain packs.
            Assert.False(billing.IsSpecialOfferAvailable());
            // With no boat left the current id falls back to the medium dollar pack.
            Assert.Equal(ItemId.MEDIUM_DYNAMITE_DOLLARS, billing.GetCurrentSpecialOfferId());
            Assert.False(billing.CheckSpecialOfferByItemId(BoatConfig.BoatID.UDSSR_SUBMARINE));
            DFLMenuManager.ShowCachedSpecialOfferPopup();
            Engine.Run(1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<PurchaseItemSpecialOffer>());
            // The popup holds no special offer item, only two plain purchase rows.
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<PurchaseItem>().Length);
        }, folder);
    }

    [Fact]
    public void RemoveAdsBoughtTurnsTheAdsOffForGood()
    {
        string folder = GameWorld.NewSaveFolder();
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            Assert.True(SaveData.monetarizationSaveData.adsEnabled);
            // The banner's remove-ads button asks the store, which answers unpaid.
            Singleton<GlobalAdManager>.SharedInstance().OnRemoveAdButtonPressed("mnBannerAds0");
            Assert.Contains("com.hg.dfwg.remove_ads", BillingManager.Instance.Modules["mnBilling0"].RequestedItems);
            // The request reaches the store, but ads stay on until a success arrives.
            Assert.True(SaveData.monetarizationSaveData.adsEnabled);

            OpenShop();
            // The row is found before the success, so its button sprite can be checked afterwards
            // on the same Transform.
            Transform row = Row("ngui_inapp_noads");
            BillingManager.Instance.CompletePurchaseForTest("mnBilling0", "com.hg.dfwg.remove_ads");
            Engine.Run(1f);

            Assert.False(SaveData.monetarizationSaveData.adsEnabled);
            Assert.False(SaveDataContainer.Load().monetarizationSaveData.adsEnabled);
            Assert.Equal("ngui_button_inapp_purchased", row.Find("Button").GetComponent<UISprite>().spriteName);
        }, folder);
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            OpenShop();
            // After a restart remove-ads is no longer for sale and the shop shows no row with its
            // icon.
            Assert.False(Singleton<GlobalBillingManager>.SharedInstance().GetPurchaseItemIdAvailable(ItemId.REMOVE_ADS));
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<PurchaseItem>(), p => p.transform.Find("IconMain").GetComponent<UISprite>().spriteName == "ngui_inapp_noads");
        }, folder);
    }

    /// <summary>The play time events that the analytics stand-in logged.</summary>
    static string[] PlayTimeEvents()
    {
        // Filters the whole engine log, so callers use Skip offsets to get only newer events.
        return Engine.Log.Where(l => l.Contains("PLAY TIME")).ToArray();
    }

    /// <summary>The analytics question answered with this button, then the play time checked at 35 minutes, again, and at 61 minutes.</summary>
    static string[][] AnswerAndPlay(string button)
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        MonetarizationSaveData monetarization = SaveData.monetarizationSaveData;
        monetarization.playTimeInSeconds = 35 * 60;
        GlobalAnalyticsManager.CheckPlayTimeCategories();
        // Before the question is answered, a check at 35 minutes logs nothing.
        Assert.Empty(PlayTimeEvents());

        Singleton<PopupManager>.SharedInstance().FadeInPopup(AnalyticsPopup.Create(), false);
        Engine.Run(1f);
        GameObject.Find(button).SendMessage("OnClick");
        Engine.Run(1f);
        Assert.True(SaveData.playerSaveData.analyticsQuestionWasShown);

        GlobalAnalyticsManager.CheckPlayTimeCategories();
        string[] at35 = PlayTimeEvents();
        GlobalAnalyticsManager.CheckPlayTimeCategories();
        // Each array holds only the events added by its own check; for example, if at35 holds 2
        // lines, again skips those 2 and at61 skips them plus again's.
        string[] again = PlayTimeEvents().Skip(at35.Length).ToArray();
        monetarization.playTimeInSeconds = 61 * 60;
        GlobalAnalyticsManager.CheckPlayTimeCategories();
        string[] at61 = PlayTimeEvents().Skip(at35.Length + again.Length).ToArray();
        return new[] { at35, again, at61 };
    }

    [Fact]
    public void PlayTimeIsReportedOncePerCategoryAndOnlyWithThePlayersConsent()
    {
        GameWorld.Run(() =>
        {
            string[][] events = AnswerAndPlay("ButtonCancel");
            Assert.False(SaveData.playerSaveData.analyticsEnabledByUser);
            Assert.All(events, Assert.Empty);
            // Declining logs nothing at all, yet the field still reads 600 seconds, ten minutes.
            Assert.Equal(10 * 60, SaveData.monetarizationSaveData.analyticsPlayTimeCategory0);
        });
        GameWorld.Run(() =>
        {
            string[][] events = AnswerAndPlay("ButtonOk");
            Assert.True(SaveData.playerSaveData.analyticsEnabledByUser);
            // With consent, 35 minutes crosses the 10 and 30 minute categories in that order, a
            // repeat check adds nothing, and 61 minutes adds only the 60 minute event.
            Assert.Equal(2, events[0].Length);
            Assert.EndsWith("10 min", events[0][0]);
            Assert.EndsWith("30 min", events[0][1]);
            Assert.Empty(events[1]);
            Assert.EndsWith("60 min", Assert.Single(events[2]));
        });
    }

    /// <summary>The player's back key (Escape) pressed for one frame.</summary>
    static void Back()
    {
        // The key is held for exactly one Engine.Frame and then released, so it counts as a single
        // press.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame();
        Input.SetKey(KeyCode.Escape, false);
    }

    /// <summary>
    /// The rewarded ad for extra time (reward 25) ready and the online settings' weight for it at 1; the level started as the start popup
    /// starts it, the offer shown in LevelloadingScene given this answer (none: left to run out); then the player steers into the first
    /// zone: its clock at the start, and the zone's own time.
    /// </summary>
    static (float clock, int time) FirstZoneClock(Action answer)
    {
        // Makes the rewarded ad ready with reward 25; the Play setup callback sets its weight in
        // the online settings to 1.
        InterstitialManager.Instance.MakeAdAvailableForTest("mnRewardedInterstitialAdColonyTime0", 25);
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01, _ => SaveData.monetarizationSaveData.rewardedInterstitialWeightAdColony = 1, () =>
        {
            // Waits up to 3 seconds for the offer's ButtonOk in the loading scene, then lets the
            // popup settle before the answer is given.
            LevelScenes.Wait(3f, () => GameObject.Find("ButtonOk") != null);
            Assert.Equal("LevelloadingScene", Application.loadedLevelName);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<ExtraFishingTimeOfferPopup>());
            Engine.Run(1f);
            // A null answer skips the invoke, so the offer is left to run out.
            answer?.Invoke();
        });
        Assert.True(level != null && level.levelstartDone);
        FishingZoneManager zone = GameObject.Find("FishingZone1").GetComponent<FishingZoneManager>();
        // Steers for up to 20 seconds until the first zone becomes active, then reads its clock
        // and its own time.
        LevelScenes.Steer(20f, () => zone.isZoneActive);
        return (level.GetZoneTimeController().GetCurrentTime(), zone.GetFishingTime());
    }

    [Fact]
    public void TheExtraTimeOfferAcceptedShowsTheRewardedAdAndTheFirstZonesClockRunsItsRewardLonger()
    {
        GameWorld.Run(() =>
        {
            (float clock, int time) = FirstZoneClock(() => GameWorld.Click(GameObject.Find("ButtonOk")));
            Assert.Contains("Interstitial [mnRewardedInterstitialAdColonyTime0] shown", Engine.Log);
            // Worked number: reward 25 makes the clock 1.25 times the zone time, so a 60 second
            // zone runs 75 seconds.
            Assert.Equal(time * 1.25f, clock);
        });
        GameWorld.Run(() =>
        {
            (float clock, int time) = FirstZoneClock(null);
            Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Interstitial"));
            // Without an answer no interstitial is logged and the clock equals the plain zone
            // time.
            Assert.Equal(time, clock);
        });
    }

    [Fact]
    public void TheExtraTimeOfferTurnedDownWithBackLoadsTheLevelWithThePlainTime() => GameWorld.Run(() =>
    {
        (float clock, int time) = FirstZoneClock(Back);
        // Back on the offer declines it, so the zone keeps its plain time.
        Assert.Equal(time, clock);
    });

    /// <summary>The level quit from its pause popup, its results' button back to the menu through MenuloadingScene.</summary>
    static void QuitToMenu()
    {
        // Back opens the pause popup; after quitting, up to 30 seconds are allowed for the results
        // to show their back-to-menu button.
        Back();
        Engine.Run(1f);
        GameWorld.Click(GameObject.Find("ButtonQuit"));
        LevelScenes.Wait(30f, () => GameObject.Find("ButtonBackToMenu") != null);
        GameWorld.Click(GameObject.Find("ButtonBackToMenu"));
        LevelScenes.Wait(5f, () => Application.loadedLevelName == "MenuScene");
        Engine.Run(3f); // the scene transition's overlay
    }

    [Fact]
    public void BackFromALevelAnInterstitialShowsOnceItsDelayIsPastThenTheMenuLoads() => GameWorld.Run(() =>
    {
        // The interstitial is made ready with a delay of 0, so it can show at the first return to
        // the menu.
        InterstitialManager.Instance.MakeAdAvailableForTest("mnIntersitialMeta0", 0);
        LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        int log = Engine.Log.Count;
        QuitToMenu();
        // Keeps only the interstitial line and the scene loads, to check their order:
        // MenuloadingScene, then the ad, then MenuScene.
        string[] shown = Engine.Log.Skip(log).Where(l => l == "Interstitial [mnIntersitialMeta0] shown" || l.StartsWith("LoadLevel: ")).ToArray();
        Assert.Equal(new[] { "LoadLevel: MenuloadingScene", "Interstitial [mnIntersitialMeta0] shown", "LoadLevel: MenuScene" }, shown);
        Assert.Equal("MenuScene", Application.loadedLevelName);

        // the next level, back within the delay: the menu loads without it
        Singleton<LevelManager>.SharedInstance().LoadLevel(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        LevelScenes.Wait(30f, () => LevelController.instance != null && LevelController.instance.levelstartDone);
        log = Engine.Log.Count;
        QuitToMenu();
        Assert.DoesNotContain(Engine.Log.Skip(log), l => l.StartsWith("Interstitial"));
        Assert.Equal("MenuScene", Application.loadedLevelName);
    });
}
