/*
 * Shows the in-app purchase items in a scroll box and reacts to purchase results. Start builds one
 * item for each purchase id that is available and not a special offer. If the equip-weapons menu
 * is open, Start also mutes the selected carousel item's sound; OnClickBack unmutes it. OnEnable
 * and OnDisable hook and unhook the purchase-done event and the button handlers. The
 * buttonClickAdded flag keeps the handlers from being added twice around Start. A successful
 * purchase fades a message in and out, using real time when the game is paused.
 */
using System.Collections; // Used for yield
using System.Collections.Generic; // Used for list definition
using UnityEngine; // Used for all scripting related classes

public class InAppPopup : PopupBase
{
    [SerializeField]
    private GameObject purchaseItemPrefab;

    private ScrollBox scrollBox;
    private List<Transform> itemList;

    private GameObject buttonBack;
    private GameObject acceptButton;

    private UILabel purchaseMessage;
    /// <summary>
    /// True while FadePuchaseMessage runs, so overlapping purchase results do not start a second
    /// fade.
    /// </summary>
    private bool isPurchaseMessageActive;

    /// <summary>
    /// Tracks whether the back and accept handlers are currently attached. It keeps OnEnable, Start
    /// and OnDisable from adding or removing them twice.
    /// </summary>
    private bool buttonClickAdded = false;

    private CarouselController carouselController;

    /// <summary>
    /// Set only when the popup opened over the equip-weapons screen; OnClickBack uses it to restore
    /// the item sound.
    /// </summary>
    private MenuScreenEquipWeapons msew;

    private bool purchaseSuccess = true;

    public static InAppPopup Create()
    {
        GameObject go = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_InAppPurchase");
        go = Instantiate(go) as GameObject;
        InAppPopup iap = go.GetComponent<InAppPopup>();
        return iap;
    }

    private void Start()
    {
        Transform thisTransform = transform;

        buttonBack = CalriVel.GetChildByName(gameObject, "ButtonBack");

        UIEventListener.Get(buttonBack).onClick += new UIEventListener.VoidDelegate(OnClickBack);
        acceptButton = thisTransform.Find("ButtonAccept").gameObject;
        UIEventListener.Get(acceptButton).onClick += new UIEventListener.VoidDelegate(OnBuyInappPurchaseController);

        // OnEnable runs before Start on the first enable, when buttonBack is still null, so
        // handlers are first added here. The flag stops OnEnable from adding them again.
        buttonClickAdded = true;

        purchaseMessage = thisTransform.Find("ScrollBoxPanel/PurchaseLabel").GetComponent<UILabel>();
        // The message starts invisible and is only shown by FadePuchaseMessage.
        purchaseMessage.alpha = 0f;

        //it might be better to use a factory in future, but right now its better to keep time to a minimum
        Transform parentTransform = thisTransform.Find("ScrollBoxPanel/ScrollParent");

        scrollBox = GetComponentInChildren<ScrollBox>();
        Transform scrollParentTransform = scrollBox.transform;

        GlobalBillingManager gbm = GlobalBillingManager.SharedInstance();
        int startIndex = 1;

        float centerx = 0f;
        float maxWidth = 0f;

        itemList = new List<Transform>();

        if (purchaseItemPrefab != null)
        {
            // Walks purchase ids 0 to 10 by casting the loop index to the enum.
            for (int i = 0; i < 11; i++)
            {
                //the index for everything
                GlobalBillingManager.PurchaseItemId id = (GlobalBillingManager.PurchaseItemId)i;

                //are there any restictions for the item
                if (gbm.IsPurchaseItemIdAvailable(id))
                {
                    //copy the item and set it up
                    GlobalBillingManager.PurchaseItemData data = gbm.GetPurchaseItemData(id);
                    // Items that are not available or are special offers get no scroll entry.
                    if (data != null && data.isAvailable && !data.isSpecialOffer)
                    {
                        GameObject go = (GameObject)Instantiate(purchaseItemPrefab, scrollParentTransform.position, scrollParentTransform.rotation);

                        itemList.Add(go.transform);

                        //init the button and the label
                        PurchaseItem purchaseItem = go.GetComponent<PurchaseItem>();
                        purchaseItem.Init(data);
                    }
                }
            }
        }

        // The scroll box starts with index 1 selected.
        scrollBox.InitWithItemListAndSelector(230f, itemList, startIndex, true, ScrollBox.ScrollAlignment.CENTER);

        // Outside a level, if the equip-weapons screen is current and not in sell mode, the
        // selected carousel item's sound is disabled while this popup is open.
        if (!LevelManager.SharedInstance().isInLevel)
        {
            DFLMenuManager dmm = FindObjectOfType<DFLMenuManager>();

            if (dmm != null && dmm.currentMenuScreen.menuScreenID == DFLMenuManager.MenuScreenID.EQUIP_WEAPONS)
            {
                msew = (MenuScreenEquipWeapons)dmm.GetMenuScreen(DFLMenuManager.MenuScreenID.EQUIP_WEAPONS);
                carouselController = CalriVel.GetChildByName(msew.gameObject, "CarouselWidget").GetComponent<CarouselController>();

                if (carouselController != null && !msew.isInSellScreen)
                {
                    CarouselItemEquipment carouselItemEquipment = (CarouselItemEquipment)carouselController.GetSelectedItem();

                    carouselItemEquipment.DisableItemSound();
                }
            }
        }
    }

    private void HandleOnPurchaseDone(bool success, GlobalBillingManager.PurchaseItemId itemId)
    {
        if (success)
        {
            // A failed purchase shows no message; a success arriving while a message is still
            // fading is ignored.
            if (!isPurchaseMessageActive)
            {
                StartCoroutine(FadePuchaseMessage(itemId));
            }
        }

        purchaseSuccess = success;
    }

    /// <summary>
    /// Fades the label in over 0.25 s, waits 1.25 s (delay is 0.25, then incremented by 1) from the
    /// fade start, then fades it out over 0.25 s.
    /// </summary>
    private IEnumerator FadePuchaseMessage(GlobalBillingManager.PurchaseItemId id)
    {
        isPurchaseMessageActive = true;

        float delay = 0.25f;

        string purchaseMessageString = null;

        // For SMALL_DYNAMITE_DOLLARS the label temporarily shows the dollar value. The prefab
        // text is saved and restored after the fade-out.
        if (id == GlobalBillingManager.PurchaseItemId.SMALL_DYNAMITE_DOLLARS)
        {
            purchaseMessageString = purchaseMessage.text;
            purchaseMessage.text = "+ " + GlobalBillingManager.SharedInstance().GetPurchaseItemData(id).valueInDollar.ToString() + " " + galrerel.Language.Get("T_PRICE_DOLLAR");
        }

        TweenAlpha.Begin(purchaseMessage.gameObject, delay, 1f);
        delay++;

        // WaitForSeconds uses scaled time and would not advance while Time.timeScale is 0, so a
        // paused game polls realtimeSinceStartup instead.
        if (Time.timeScale > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        else
        {
            float startTime = Time.realtimeSinceStartup;
            while ((startTime + delay) > Time.realtimeSinceStartup)
            {
                yield return null;
            }
        }

        delay = 0.25f;

        TweenAlpha.Begin(purchaseMessage.gameObject, delay, 0f);

        if (id == GlobalBillingManager.PurchaseItemId.SMALL_DYNAMITE_DOLLARS)
        {
            yield return new WaitForSeconds(delay);
            purchaseMessage.text = purchaseMessageString;
        }

        isPurchaseMessageActive = false;
    }

    public override void OnFadeInDone()
    {
        base.OnFadeInDone();
        scrollBox.InitItemDistanceInUnits();

        //making sure the prices are up to date
        GlobalBillingManager.SharedInstance().RequestPurchaseItemInfo();
    }

    private void OnEnable()
    {
        GlobalBillingManager.OnPurchaseDone += HandleOnPurchaseDone;

        // On a later re-enable after OnDisable, the handlers are added back. The null check skips
        // the first enable, which Start handles.
        if (buttonBack != null && !buttonClickAdded)
        {
            UIEventListener.Get(buttonBack).onClick += new UIEventListener.VoidDelegate(OnClickBack);
            UIEventListener.Get(acceptButton).onClick += new UIEventListener.VoidDelegate(OnBuyInappPurchaseController);
            buttonClickAdded = true;
        }
    }

    private void OnDisable()
    {
        // Unhooks from the static event so a disabled or destroyed popup no longer receives
        // purchase results.
        GlobalBillingManager.OnPurchaseDone -= HandleOnPurchaseDone;

        if (buttonBack != null && buttonClickAdded)
        {
            UIEventListener.Get(buttonBack).onClick -= new UIEventListener.VoidDelegate(OnClickBack);
            UIEventListener.Get(acceptButton).onClick -= new UIEventListener.VoidDelegate(OnBuyInappPurchaseController);
            buttonClickAdded = false;
        }
    }

    public void OnClickBack(GameObject go)
    {
        PopupManager.SharedInstance().FadeOutPopup(this, true);
        // Asks for a currency refresh each time the popup is closed.
        galrerel.VirtualCurrencyManager.Instance.RequestCurrencyUpdate("mnOfferwallMeta0");

        // Undoes the sound muting done in Start, but only under the same conditions.
        if (msew != null && carouselController != null && !msew.isInSellScreen)
        {
            CarouselItemEquipment carouselItemEquipment = (CarouselItemEquipment)carouselController.GetSelectedItem();
            carouselItemEquipment.EnableItemSound();
        }
    }

    public void OnBuyInappPurchaseController(GameObject go)
    {
        // Buys whatever item the scroll box last selected; nothing happens if there is no
        // selection or it has no PurchaseItem.
        Transform boxTransform = scrollBox.GetLastSelectedItem();
        if (boxTransform)
        {
            PurchaseItem pi = boxTransform.GetComponent<PurchaseItem>();
            if (pi)
            {
                pi.OnPurchaseItem();
            }
        }
    }

    public override void OnBackEvent()
    {
        base.OnBackEvent();
        OnClickBack(null);
    }
}
