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
        GameWorld.MenuScene();
        Singleton<PopupManager>.SharedInstance().FadeInPopup(InAppPopup.Create(), false);
        Engine.Run(1f);
    }

    /// <summary>The shop's row that shows this icon, as the player picks it by sight.</summary>
    static Transform Row(string iconSpriteName)
    {
        return UnityEngine.Object.FindObjectsOfType<PurchaseItem>().Select(p => p.transform).Single(t => t.Find("IconMain").GetComponent<UISprite>().spriteName == iconSpriteName);
    }

    static SaveDataContainer SaveData => Singleton<UserProfile>.SharedInstance().GetSaveData();

    [Fact]
    public void AnUnpaidPurchaseCreditsNothingAndFreesTheButton() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        OpenShop();
        SaveData.Save();
        int cents = SaveData.playerSaveData.money.GetAllInCents();
        Transform row = Row("ngui_inapp_medium");

        row.Find("Button").gameObject.SendMessage("OnClick");
        Engine.Run(2f);

        Assert.Contains("com.hg.dfwg.dollar_pack_3", BillingManager.Instance.Modules["mnBilling0"].RequestedItems);
        Assert.Equal(cents, SaveData.playerSaveData.money.GetAllInCents());
        Assert.Equal(cents, SaveDataContainer.Load().playerSaveData.money.GetAllInCents());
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

        Assert.Equal(cents + 350, SaveData.playerSaveData.money.GetAllInCents());
        Assert.Equal(cents + 350, SaveDataContainer.Load().playerSaveData.money.GetAllInCents());
    });

    /// <summary>Buys the special offer shown on the right of the special offer popup: the click reaches the store, which answers unpaid, then the test's success.</summary>
    static void BuySpecialOffer(string storeId)
    {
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

            Assert.True(billing.IsSpecialOfferAvailable());
            Assert.Equal(ItemId.SPECIAL_BOAT_1, billing.GetCurrentSpecialOfferId());
            Assert.True(billing.CheckSpecialOfferByItemId(BoatConfig.BoatID.UDSSR_SUBMARINE));
            // The next offer comes a day after the last one, not before.
            monetarization.lastSpecialOfferTime = DateTime.Now.AddHours(-23).ToBinary();
            Assert.Equal(ItemId.SPECIAL_BOAT_1, billing.GetCurrentSpecialOfferId());
            monetarization.lastSpecialOfferTime = DateTime.Now.AddHours(-25).ToBinary();
            Assert.Equal(ItemId.SPECIAL_BOAT_2, billing.GetCurrentSpecialOfferId());
            Assert.Equal(ItemId.SPECIAL_BOAT_2, billing.GetCurrentSpecialOfferId());

            // The boat comes with the small pack's dollars.
            int cents = SaveData.playerSaveData.money.GetAllInCents();
            BuySpecialOffer("com.hg.dfwg.boat_02");
            Assert.True(Singleton<ItemManager>.SharedInstance().GetItemUnlocked(BoatConfig.BoatID.ZEPPELIN_STEAMPUNK));
            Assert.Equal(cents + 900 * 100, SaveData.playerSaveData.money.GetAllInCents());
            Assert.Equal(ItemId.SPECIAL_BOAT_3, billing.GetCurrentSpecialOfferId());
            // A second success for a bought boat credits nothing.
            BillingManager.Instance.CompletePurchaseForTest("mnBilling0", "com.hg.dfwg.boat_02");
            Assert.Equal(cents + 900 * 100, SaveData.playerSaveData.money.GetAllInCents());
        }, folder);
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            GameWorld.MenuScene();
            GlobalBillingManager billing = Singleton<GlobalBillingManager>.SharedInstance();
            Assert.True(Singleton<ItemManager>.SharedInstance().GetItemUnlocked(BoatConfig.BoatID.ZEPPELIN_STEAMPUNK));
            Assert.False(billing.GetPurchaseItemIdAvailable(ItemId.SPECIAL_BOAT_2));
            Assert.Equal(ItemId.SPECIAL_BOAT_3, billing.GetCurrentSpecialOfferId());

            BuySpecialOffer("com.hg.dfwg.boat_03");
            Assert.Equal(ItemId.SPECIAL_BOAT_1, billing.GetCurrentSpecialOfferId());
            BuySpecialOffer("com.hg.dfwg.boat_01");

            // With every boat sold the offer is gone: the popup shows two plain packs.
            Assert.False(billing.IsSpecialOfferAvailable());
            Assert.Equal(ItemId.MEDIUM_DYNAMITE_DOLLARS, billing.GetCurrentSpecialOfferId());
            Assert.False(billing.CheckSpecialOfferByItemId(BoatConfig.BoatID.UDSSR_SUBMARINE));
            DFLMenuManager.ShowCachedSpecialOfferPopup();
            Engine.Run(1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<PurchaseItemSpecialOffer>());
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
            Assert.True(SaveData.monetarizationSaveData.adsEnabled);

            OpenShop();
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
            Assert.False(Singleton<GlobalBillingManager>.SharedInstance().GetPurchaseItemIdAvailable(ItemId.REMOVE_ADS));
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<PurchaseItem>(), p => p.transform.Find("IconMain").GetComponent<UISprite>().spriteName == "ngui_inapp_noads");
        }, folder);
    }

    /// <summary>The play time events that the analytics stand-in logged.</summary>
    static string[] PlayTimeEvents()
    {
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
        Assert.Empty(PlayTimeEvents());

        Singleton<PopupManager>.SharedInstance().FadeInPopup(AnalyticsPopup.Create(), false);
        Engine.Run(1f);
        GameObject.Find(button).SendMessage("OnClick");
        Engine.Run(1f);
        Assert.True(SaveData.playerSaveData.analyticsQuestionWasShown);

        GlobalAnalyticsManager.CheckPlayTimeCategories();
        string[] at35 = PlayTimeEvents();
        GlobalAnalyticsManager.CheckPlayTimeCategories();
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
            Assert.Equal(10 * 60, SaveData.monetarizationSaveData.analyticsPlayTimeCategory0);
        });
        GameWorld.Run(() =>
        {
            string[][] events = AnswerAndPlay("ButtonOk");
            Assert.True(SaveData.playerSaveData.analyticsEnabledByUser);
            Assert.Equal(2, events[0].Length);
            Assert.EndsWith("10 min", events[0][0]);
            Assert.EndsWith("30 min", events[0][1]);
            Assert.Empty(events[1]);
            Assert.EndsWith("60 min", Assert.Single(events[2]));
        });
    }

    class OfferListener : IPopupEventListener
    {
        public PopupEventState? state;

        public void OnPopupEvent(PopupBase popup, PopupEventState state)
        {
            this.state = state;
        }
    }

    [Fact]
    public void InterstitialsWaitTheirDelayAndTheExtraTimeOfferEndsInARequestOrADecline() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        GameWorld.MenuScene();
        GlobalInterstitialManager interstitials = Singleton<GlobalInterstitialManager>.SharedInstance();
        Assert.True(interstitials.CheckInterstitialTimer());
        interstitials.ResetInterstitialTimer();
        Assert.False(interstitials.CheckInterstitialTimer());
        SaveData.monetarizationSaveData.interstitialDelay = 0;
        Assert.True(interstitials.CheckInterstitialTimer());

        // The offer left to run out is declined, and the level loading hears it once the popup is gone.
        OfferListener ignored = new OfferListener();
        Singleton<PopupManager>.SharedInstance().FadeInPopup(ExtraFishingTimeOfferPopup.Create(ignored), false);
        Engine.Run(9f);
        Assert.Null(ignored.state);
        Engine.Run(2f);
        Assert.Equal(PopupEventState.DECLINE_CLICKED, ignored.state);
        Assert.False(Singleton<UserProfile>.SharedInstance().GetExtraTimeRequested());

        // Accepted: the rewarded ad is asked for (none comes) and the extra time is requested.
        bool interstitialDone = false;
        GlobalInterstitialManager.OnInterstitialDone += () => interstitialDone = true;
        OfferListener accepted = new OfferListener();
        Singleton<PopupManager>.SharedInstance().FadeInPopup(ExtraFishingTimeOfferPopup.Create(accepted), false);
        Engine.Run(1f);
        GameObject.Find("ButtonOk").SendMessage("OnClick");
        Engine.Run(1f);
        Assert.True(interstitialDone);
        Assert.True(Singleton<UserProfile>.SharedInstance().GetExtraTimeRequested());
        Assert.Null(accepted.state);
    });
}
