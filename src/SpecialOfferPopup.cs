/*
 * Builds and runs a popup with two purchase tiles side by side, plus buttons for the full shop and
 * for going back. Awake instantiates the tiles, using the special-offer variant on the right only
 * when the billing manager reports an offer, and caches child widgets. Init chooses the left
 * item's data with fallbacks, binds both tiles, lays them out and wires controller navigation.
 * Click handlers and the purchase-done listener are attached in OnEnable and detached in
 * OnDisable. A successful purchase fades a message in, holds it and fades it out, waiting in real
 * time when the game is paused.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class SpecialOfferPopup : PopupBase
{
    /// <summary>
    /// This is decided once in Awake and is not refreshed afterwards.
    /// </summary>
    public bool isSpecialOfferAvailable
    {
        get;
        private set;
    }

    [SerializeField]
    private GameObject purchaseItemPrefab;
    [SerializeField]
    private GameObject purchaseItemSpecialPrefab;
    [SerializeField]
    private float offset = 0;
    
    private UIWidget bgBox;
    private PurchaseItem leftOffer;
    private PurchaseItem rightOffer;
    private GameObject fullInAppShopButton;
    private GameObject backButton;
	private GameObject purchaseControllerButton;
    private DFLButtonController fullInAppShopButtonController;
	private UILabel purchaseMessage;
	private bool isPurchaseMessageActive = false;
	private bool purchaseSuccess = true;
    CaptainHelperController captainHelper;

    /// <summary>
    /// The prefab is loaded from Resources and instantiated; Init still has to be called to bind
    /// the items.
    /// </summary>
    public static SpecialOfferPopup Create()
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_InAppPurchaseSpecialOffer");
        prefab = (GameObject)GameObject.Instantiate(prefab);
        SpecialOfferPopup popup = prefab.GetComponent<SpecialOfferPopup>();
        return popup;
    }

	private void Awake()
	{
        Transform trans = transform;
        bgBox = GetComponent<UIWidget>();
        isSpecialOfferAvailable = Singleton<GlobalBillingManager>.SharedInstance().IsSpecialOfferAvailable();

        if (purchaseItemPrefab != null) {
            GameObject itemLeft = GameObject.Instantiate(purchaseItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            GameObject itemRight = null;
            if (isSpecialOfferAvailable) {
                itemRight = GameObject.Instantiate(purchaseItemSpecialPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            }
            else {
                itemRight = GameObject.Instantiate(purchaseItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                // Without a special offer, both tiles are regular ones and the background is
                // narrowed by 200.
                bgBox.width -= 200;
            }

            Transform container = transform.Find("PurchaseItemContainer");
            leftOffer = itemLeft.GetComponent<PurchaseItem>();
            rightOffer = itemRight.GetComponent<PurchaseItem>();
            itemLeft.transform.parent = container;
            itemRight.transform.parent = container;
        }
        else {
            Debug.LogError("PurchaseItemPrefab not set!");
        }

		purchaseMessage = trans.Find("PurchaseLabel").GetComponent<UILabel>();
        purchaseMessage.alpha = 0;
        fullInAppShopButton = trans.Find("ButtonInAppShop").gameObject;
        backButton = trans.Find("ButtonBack").gameObject;
		purchaseControllerButton = trans.Find("ButtonPurchase/NGUIPanelRightBottom/NGUIRightBottom/ButtonConfirmSelection_ControllerOnly").gameObject;
        fullInAppShopButtonController = fullInAppShopButton.GetComponentInChildren<DFLButtonController>();

        // The captain helper is switched off while this popup is in use.
        captainHelper = FindObjectOfType<CaptainHelperController>();
        if (captainHelper != null) {
            captainHelper.UseCaptainHelper(false);
        }
	}

    public void Init()
    {
        transform.localScale = Vector3.one;

        GlobalBillingManager.PurchaseItemData leftItemData = Singleton<GlobalBillingManager>.SharedInstance().GetPurchaseItemData(GlobalBillingManager.PurchaseItemId.FACEBOOK_LIKE);
        GlobalBillingManager.PurchaseItemId specialOfferId = Singleton<GlobalBillingManager>.SharedInstance().GetCurrentSpecialOfferId();

        // FACEBOOK_LIKE is preferred. If it is unavailable, FREE_DOLLARS is used, and if that
        // lookup returns null, VERY_SMALL_DYNAMITE_DOLLARS is used.
        if (!leftItemData.isAvailable) {
            leftItemData = Singleton<GlobalBillingManager>.SharedInstance().GetPurchaseItemData(GlobalBillingManager.PurchaseItemId.FREE_DOLLARS);
            if (leftItemData == null) {
                leftItemData = Singleton<GlobalBillingManager>.SharedInstance().GetPurchaseItemData(GlobalBillingManager.PurchaseItemId.VERY_SMALL_DYNAMITE_DOLLARS);
            }
        }

        if (leftOffer != null && rightOffer != null) {
            // Example: a left tile 220 wide, a special-offer tile 440 wide and offset 10 give
            // halfAreaWidth 330, leftX -230 and rightX 120, which leaves a 20-unit gap.
            float halfAreaWidth = (leftOffer.GetItemWidth() + rightOffer.GetItemWidth()) * 0.5f;

            float leftX = -halfAreaWidth + (leftOffer.GetItemWidth() * 0.5f - offset);
            float rightX = halfAreaWidth - (rightOffer.GetItemWidth() * 0.5f - offset);
            float y = 0;

            leftOffer.Init(leftItemData);
            leftOffer.SetButtonControllerAvailable(true);
            // Left and right on each tile both jump to the other tile, so horizontal navigation
            // wraps between the two; down goes to the shop button.
            leftOffer.GetButtonController().nextLeft = rightOffer.GetButtonController().gameObject;
            leftOffer.GetButtonController().nextRight = rightOffer.GetButtonController().gameObject;
            leftOffer.GetButtonController().nextDown = fullInAppShopButton.gameObject;
            DFLControllerManager.SharedInstance().SetFocus(leftOffer.GetButtonController());
            // The shop button navigates up only to the left tile.
            fullInAppShopButtonController.nextUp = leftOffer.GetButtonController().gameObject;
            leftOffer.transform.localPosition = new Vector3(leftX, y, 0);

            rightOffer.Init(Singleton<GlobalBillingManager>.SharedInstance().GetPurchaseItemData(specialOfferId));
            rightOffer.SetButtonControllerAvailable(true);
            rightOffer.GetButtonController().nextLeft = leftOffer.GetButtonController().gameObject;
            rightOffer.GetButtonController().nextRight = leftOffer.GetButtonController().gameObject;
            rightOffer.GetButtonController().nextDown = fullInAppShopButtonController.gameObject;
            rightOffer.transform.localPosition = new Vector3(rightX, y, 0);
        }

        // Colours are refreshed once the tiles exist, because UpdateGUIControls does nothing
        // without both tiles.
        UpdateGUIControls();
    }

    private void OnEnable() {
        UIEventListener.Get(backButton).onClick += OnClickedClose;
        UIEventListener.Get(fullInAppShopButton).onClick += OnClickedFullInApp;
        UIEventListener.Get(purchaseControllerButton).onClick += OnClickedPurchaseWithController;

        GlobalBillingManager.OnPurchaseDone += HandleOnPurchaseDone;
    }

    private void OnDisable() {
        UIEventListener.Get(backButton).onClick -= OnClickedClose;
        UIEventListener.Get(fullInAppShopButton).onClick -= OnClickedFullInApp;
        UIEventListener.Get(purchaseControllerButton).onClick -= OnClickedPurchaseWithController;

        //If not activated anymore, remove all listener
        GlobalBillingManager.OnPurchaseDone -= HandleOnPurchaseDone;
        UpdateGUIControls();
   }

    public void OnClickedClose(GameObject go)
	{
        PopupManager.SharedInstance().FadeOutPopup(this, true);
	}

    public void OnClickedFullInApp(GameObject go)
    {
        PopupManager.SharedInstance().FadeInPopup(InAppPopup.Create(), false);
    }

    public void OnClickedPurchaseWithController(GameObject go) {
        // The controller confirm button acts on whichever target is selected, checked in this
        // order; with nothing selected it does nothing.
        if (leftOffer.GetButtonController().isSelected) {
            leftOffer.OnPurchaseItem();
        }
        else if (rightOffer.GetButtonController().isSelected) {
            rightOffer.OnPurchaseItem();
        }
        else if (fullInAppShopButtonController.isSelected) {
            OnClickedFullInApp(null);
        }
    }

    public override void OnFadeIn()
	{
		base.OnFadeIn();

		UpdateGUIControls();
        MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1, null, 0, "SFX_Results_Price_PopUp");
    }

    /// <summary>
    /// The popup is deactivated whatever the flag says, and deactivation runs OnDisable, which
    /// detaches the listeners.
    /// </summary>
    public override void OnFadeOutDone(bool destroyOnFadeOutDone)
    {
        gameObject.SetActive(false);
    }

	public override void OnBackEvent()
	{
		base.OnBackEvent();

        OnClickedClose(null);
	}

	private void HandleOnPurchaseDone(bool success, GlobalBillingManager.PurchaseItemId itemId)
	{
		// Completions of any item are counted here, not just the two shown. Failures start no
		// message, and a second success while the message is active starts no new fade.
		if (success && !isPurchaseMessageActive)
		{
			StartCoroutine(FadePuchaseMessage());
		}
		purchaseSuccess = success;
	}

	private IEnumerator FadePuchaseMessage()
	{
		isPurchaseMessageActive = true;
		float delay = 0.25f;
		TweenAlpha.Begin(purchaseMessage.gameObject, delay, 1.0f);
		
		// The wait becomes 1.25 seconds from the start of the 0.25-second fade-in, so the message
		// holds at full alpha for about one second.
		delay++;
        // WaitForSeconds does not advance when timeScale is 0, so a paused game polls real time
        // instead.
        if (Time.timeScale > 0) {
            yield return new WaitForSeconds(delay);
        }
        else {
            float startTime = Time.realtimeSinceStartup;
            while (startTime + delay > Time.realtimeSinceStartup) {
                yield return null;
            }
        }

		delay = 0.25f;
		TweenAlpha.Begin(purchaseMessage.gameObject, delay, 0.0f);
		// The flag clears as the fade-out begins, so a new success can restart the message while
		// it is still fading.
		isPurchaseMessageActive = false;
	}

    void OnInputDeviceChanged()
    {
        UpdateGUIControls();
    }

    /// <summary>
    /// With a controller, tiles use their custom unselected colour so the focused item stands out;
    /// with other input, all three are set to white.
    /// </summary>
    private void UpdateGUIControls() {
        if ((rightOffer) && (leftOffer)) {
            DFLControllerManager ctrlManager = DFLControllerManager.SharedInstance();

            if ((ctrlManager) && (ctrlManager.UsingController())) {
                leftOffer.ResetItemColor();
                rightOffer.ResetItemColor();
                fullInAppShopButtonController.ResetUnselectedColorToCustomColor();
            }
            else {
                leftOffer.SetItemColor(Color.white);
                rightOffer.SetItemColor(Color.white);
                fullInAppShopButtonController.SetUnselectedColor(Color.white);
            }
        }
    }
}
