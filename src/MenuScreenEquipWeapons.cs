/*
 * Runs the pre-level equipment shop, where the player buys dynamite, slot weapons and box upgrades
 * from a carousel, and switches to a sell view of the same inventory. Awake builds two inventory
 * views from one prefab, a main one and a bag preview, and wires every button; Start fills the
 * carousel. Purchases flow from a carousel click or controller confirm through TryToBuyItem,
 * CheckHasEnoughMoney and OnItemPurchased, which charges the saved money, refreshes both inventory
 * views and saves. ChangeWeaponScreen toggles shop and sell layouts based on the inventory's
 * current state. Most click handlers return early while internalTransitionFinished is false.
 */
using UnityEngine;
using System.Collections;
using System;
using miberen;
using galrerel;
using DarkTonic.MasterAudio;

public class MenuScreenEquipWeapons : MenuScreenBase
{
	/// <summary>
	/// Selects the text that ShowWarningLabel puts in the center label; NONE and any other value
	/// clear the text.
	/// </summary>
	public enum WARNINGTYPE
	{
		DYNAMITEFULL,
		SLOTSFULL,
		NONE
	}
	
	private CarouselController carouselController;
	private FishingBoxManager fishingBoxManager;

	/// <summary>
	/// The UI widgets holding the two inventory views; their alphas are cross-faded by
	/// ShowBagPreview and HideBagPreview.
	/// </summary>
	private UIWidget inventorySystemWidget;
	private UIWidget inventorySystemPreviewWidget;
	private UIWidget sellScreenBGWidget;
	
	private TweenAlpha invTweenAlpha;
	private TweenAlpha invPreviewTweenAlpha;
	private TweenAlpha sellTweenAlpha;
	
	private GameObject buttonStartLevel;
	private GameObject buttonEnterBuyScreen;
	private GameObject buttonEnterSellScreen;
	private GameObject buttonItemInfo;
	private GameObject buttonRevertSell;
    private GameObject buttonConfirmPurchase_ControllerOnly;
    private GameObject buttonConfirmSell_ControllerOnly;
	
	private GameObject refillDynamiteDisplay;
	
	private FishingBoxConfig nextBoxConfig;
	private FishingBoxSaveData boxSaveData;

    [SerializeField]
    private GameObject inventoryPrefab;
	public HUDInventorySystem inventorySystem { get; private set; }
	public HUDInventorySystem inventorySystemPreview { get; private set; }
	
	public PopupStartGame popupStartGame { get; private set; }
	
	/// <summary>
	/// Tweens that move the inventory and carousel out of the way for the sell layout; their from
	/// and to values are fixed in Awake.
	/// </summary>
	private TweenPosition moveInventory;
	private TweenPosition moveInventoryPreview;
	private TweenPosition moveCarousel;
	
	private Vector3 defaultPosInventory;
	private Vector3 defaultPosCarousel;
	
	/// <summary>
	/// Vertical distance that the carousel moves in the sell layout. Awake overwrites any
	/// serialized value with the UI root's active height, or 720 when no root is found.
	/// </summary>
	public float changeDiffY;
	
	public bool isInSellScreen { get; private set; }
	
	/// <summary>
	/// Gate checked by most click handlers; it is false only while CoroutineShowPopupStartGame is
	/// preparing the start popup.
	/// </summary>
	private bool internalTransitionFinished = true;
	/// <summary>
	/// Remembers whether the bag preview was showing, so that returning from the sell layout can
	/// show it again.
	/// </summary>
	private bool bagWasLastSelectedItem;

    private UILabel centerWarningLabel;
	/// <summary>
	/// Five global HUD objects (the four corners and the screen title), looked up under
	/// GlobalObjects in Awake.
	/// </summary>
	private GameObject[] defaultHUDObjects;

    private string equipmentHeadline = string.Empty;
    private string sellHeadline = string.Empty;

	protected override void Awake()
	{
		base.Awake();

        this.equipmentHeadline = Language.Get("T_MENU_EQUIPWEAPONS");
        this.sellHeadline = Language.Get("T_MENU_SELLWEAPONS");
		
		// The carousel reports clicks through this delegate, so a click on an item goes straight
		// to the purchase path.
		this.carouselController = CalriVel.GetChildByName(this.objectsParent, "CarouselWidget").GetComponent<CarouselController>();
		this.carouselController.delegateItemClicked = new CarouselController.VoidDelegate(OnCarouselItemClicked);

        this.fishingBoxManager = Singleton<FishingBoxManager>.SharedInstance();

        GameObject system = CalriVel.GetChildByName(this.gameObject, "Inventory");
        GameObject systemPreview = CalriVel.GetChildByName(this.gameObject, "InventoryPreview");

        // Both inventory views come from the same prefab. The preview is initialised with true and
        // starts fully transparent; the main view uses false and starts opaque. Only one of them
        // is meant to be visible at a time.
        GameObject invPreview = UnityEngine.Object.Instantiate(this.inventoryPrefab) as GameObject;
        this.inventorySystemPreview = invPreview.GetComponent<HUDInventorySystem>();
        this.inventorySystemPreview.Init(true, HUDInventorySystem.State.MENU_WEAPON_SHOP);
        this.inventorySystemPreview.transform.parent = systemPreview.transform;
        this.inventorySystemPreview.transform.localPosition = Vector3.zero;
        this.inventorySystemPreview.transform.localScale = Vector3.one;
        this.inventorySystemPreviewWidget = this.inventorySystemPreview.transform.parent.GetComponent<UIWidget>();
        this.inventorySystemPreviewWidget.alpha = 0f;
        this.invPreviewTweenAlpha = this.inventorySystemPreviewWidget.GetComponent<TweenAlpha>();
        this.invPreviewTweenAlpha.enabled = false;

        GameObject inv = UnityEngine.Object.Instantiate(this.inventoryPrefab) as GameObject;
        this.inventorySystem = inv.GetComponent<HUDInventorySystem>();
        this.inventorySystem.Init(false, HUDInventorySystem.State.MENU_WEAPON_SHOP);
        this.inventorySystem.transform.parent = system.transform;
        this.inventorySystem.transform.localPosition = Vector3.zero;
        this.inventorySystem.transform.localScale = Vector3.one;
        this.inventorySystemWidget = this.inventorySystem.transform.parent.GetComponent<UIWidget>();
        this.inventorySystemWidget.alpha = 1f;
        this.invTweenAlpha = this.inventorySystemWidget.GetComponent<TweenAlpha>();
        this.invTweenAlpha.enabled = false;
		
		this.buttonStartLevel = CalriVel.GetChildByName(this.gameObject, "ButtonStartLevel");
		UIEventListener.Get(this.buttonStartLevel).onClick += new UIEventListener.VoidDelegate(this.OnClickStartLevel);
		this.buttonEnterBuyScreen = CalriVel.GetChildByName(this.gameObject, "ButtonEnterBuyScreen");
		UIEventListener.Get(this.buttonEnterBuyScreen).onClick += new UIEventListener.VoidDelegate(this.OnClickEnterBuyScreen);
		this.buttonEnterSellScreen = CalriVel.GetChildByName(this.gameObject, "ButtonEnterSellScreen");
		UIEventListener.Get(this.buttonEnterSellScreen).onClick += new UIEventListener.VoidDelegate(this.OnClickEnterSellScreen);
		// The buy and sell switch buttons start hidden and off to the side; OnEnterMenuScreen
		// brings them in.
		this.FadeOutEnterBuySellScreenButtons();
		this.buttonItemInfo = CalriVel.GetChildByName(this.gameObject, "ButtonItemInfo");
		UIEventListener.Get(this.buttonItemInfo).onClick += new UIEventListener.VoidDelegate(this.OnClickItemInfo);
		this.buttonRevertSell = CalriVel.GetChildByName(this.gameObject, "ButtonRevertSell");
		UIEventListener.Get(this.buttonRevertSell).onClick += new UIEventListener.VoidDelegate(this.OnClickRevertSell);
        this.buttonConfirmPurchase_ControllerOnly = CalriVel.GetChildByName(this.gameObject, "ButtonConfirmPurchase_ControllerOnly");
        UIEventListener.Get(this.buttonConfirmPurchase_ControllerOnly).onClick += new UIEventListener.VoidDelegate(this.OnClickConfirmPurchase_ControllerOnly);
        this.buttonConfirmSell_ControllerOnly = CalriVel.GetChildByName(this.gameObject, "ButtonConfirmSell_ControllerOnly");
		
		// Both transforms are found by fixed hierarchy paths, so renaming or moving these objects
		// breaks Awake.
		this.moveCarousel = base.transform.Find("ObjectsParent/ScreenCenter/CarouselWidgetParent").GetComponent<TweenPosition>();
		this.moveInventory = base.transform.Find("ObjectsParent/ScreenBottom/AutoTransitionContainer/InventoryOverview").GetComponent<TweenPosition>();
		defaultPosInventory = this.moveInventory.transform.localPosition;
		defaultPosCarousel = this.moveCarousel.transform.localPosition;
		// The tweens are disabled so that they do not play on their own; ChangeWeaponScreen plays
		// them forward or in reverse.
		this.moveInventory.enabled = false;
		this.moveCarousel.enabled = false;

        GameObject rootGO = GameObject.Find("NGUI_UI_Root");
		if(rootGO)
		{
            UIRoot uiRoot = rootGO.GetComponent<UIRoot>();
		    this.changeDiffY = uiRoot.activeHeight;
		}
		else
		{
		    this.changeDiffY = 720f;
		}
		// In the sell layout the inventory moves to a fixed local y of 340, and the carousel moves
		// up by one screen height. For example, with an active height of 720 and a carousel y of
		// 0, the carousel moves to 720.
		this.moveInventory.from = defaultPosInventory;
		this.moveCarousel.from = defaultPosCarousel;
		this.moveInventory.to = new Vector3(defaultPosInventory.x, 340f, defaultPosInventory.z);
		this.moveCarousel.to = new Vector3(defaultPosCarousel.x, defaultPosCarousel.y + changeDiffY, defaultPosCarousel.z);
		
		// The revert button is parked at the fade-out offset, so that its later wobble animation
		// starts from off to the side.
		this.buttonRevertSell.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
		this.buttonRevertSell.SetActive(false);
		
		this.refillDynamiteDisplay = CalriVel.GetChildByName(this.gameObject, "RefillDynamiteDisplay");
		this.refillDynamiteDisplay.transform.localPosition = new Vector3(-350f, 0f, 0f);

        this.sellScreenBGWidget = CalriVel.GetChildByName(this.gameObject, "SellScreenBG").GetComponent<UIWidget>();
		this.sellTweenAlpha = this.sellScreenBGWidget.GetComponent<TweenAlpha>();
		this.sellScreenBGWidget.alpha = 0f;
		this.sellTweenAlpha.enabled = false;

		this.centerWarningLabel = CalriVel.GetChildByName(this.gameObject, "CenterWarning").GetComponent<UILabel>();
		this.centerWarningLabel.text = string.Empty;
		// The warning label starts collapsed and invisible; CoroutineShowWarningLabel scales it
		// in.
		this.centerWarningLabel.transform.localScale = Vector3.zero;
		this.centerWarningLabel.alpha = 0f;
		
		GameObject globalObjParent = CalriVel.GetChildByName(rootGO, "GlobalObjects");
		this.defaultHUDObjects = new GameObject[5];
		this.defaultHUDObjects[0] = CalriVel.GetChildByName(globalObjParent, "TopLeft");
		this.defaultHUDObjects[1] = CalriVel.GetChildByName(globalObjParent, "TopRight");
		this.defaultHUDObjects[2] = CalriVel.GetChildByName(globalObjParent, "BottomLeft");
		this.defaultHUDObjects[3] = CalriVel.GetChildByName(globalObjParent, "BottomRight");
		this.defaultHUDObjects[4] = CalriVel.GetChildByName(globalObjParent, "LabelScreenTitle");

		// The start popup is created once here and kept inactive until the player tries to start a
		// level.
		this.popupStartGame = PopupStartGame.Create(this);
		this.popupStartGame.gameObject.SetActive(false);
		
		this.isInSellScreen = false;
	}
	
	protected override void Start()
	{
		base.Start();

        // Keeps a reference to the saved fishing box data; dynamite purchases change
        // currentDynamite on it directly.
        this.boxSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox;
		
		// Builds the carousel. Dynamite goes in the middle, the next box (if one exists) goes
		// right after it, and every other slot takes the next WeaponID starting at 1.
		int numOtherItems = 13;

		bool availableNewBox = fishingBoxManager.GetNextBoxConfig(out nextBoxConfig);
		if(availableNewBox)
		{
			numOtherItems += 1;
		}
		
		// With 13 items the middle is floor(6.5)+1 = 7. With a box available there are 14 items
		// and the middle is 8.
		int middle = (Mathf.FloorToInt(((float)numOtherItems) * 0.5f) + 1);
		
		// Counts the non-weapon items inserted so far, so that weapon IDs continue without a gap.
		// With no box, i = 1..6 give IDs 1..6, i = 7 is dynamite, and i = 8..13 give IDs 7..12.
		int weaponInBetween = 0;
		for(int i = 1; i < (numOtherItems+1); i++)
		{
			if(i == middle)
			{
				CarouselItem carouselItem = CarouselItemEquipment.Create(WeaponID.DEFAULT_DYNAMITE, this);
				this.carouselController.AddItem(carouselItem);
				weaponInBetween ++;
			}
			else if(i == middle + 1 && availableNewBox)
			{
				CarouselItem carouselItem = CarouselItemEquipment.CreateBag(nextBoxConfig, this);
				this.carouselController.AddItem(carouselItem);
				weaponInBetween ++;
			}
			else
			{
				CarouselItem carouselItem = CarouselItemEquipment.Create((WeaponID)(i - (weaponInBetween)), this);
				this.carouselController.AddItem(carouselItem);
			}
		}
	}
	
	/// <summary>
	/// Shows the revert button only when the inventory reports that a sale can be reverted. When
	/// the button is hidden it is parked at the fade-out offset, so that the next time it is shown
	/// it wobbles in from there.
	/// </summary>
	public void UpdateRevertButtonActivation()
	{
		bool active = this.inventorySystem.GetCanRevertSell();
		this.buttonRevertSell.SetActive(active);
		if(!active)
		{
			this.buttonRevertSell.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
		}
		else
		{
			AnimWobble.StartAnimation(this.buttonRevertSell, Vector3.zero, defaultTweenTime);
		}
	}

    /// <summary>
    /// Starting a level needs at least one weapon in the inventory. With none, the dynamite popup
    /// opens instead. Otherwise the gate is closed until the start popup has been shown.
    /// </summary>
    public void OnClickStartLevel(GameObject go)
    {
        if (!this.internalTransitionFinished)
            return;

        LevelConfigurations.LevelID levelID = Singleton<LevelManager>.SharedInstance().GetCurrentCupLevel(Singleton<LeagueManager>.SharedInstance().GetSelectedCup());

        // The cast assumes every carousel item on this screen is a CarouselItemEquipment, which
        // holds for the items Start creates.
        CarouselItemEquipment activeCarouselItem = (CarouselItemEquipment)this.carouselController.GetSelectedItem();
        activeCarouselItem.DisableItemSound();

        int currentWeaponCount = this.inventorySystem.GetCurrentWeaponCount();
        if (currentWeaponCount <= 0)
            this.inventorySystem.OpenDynamitePopup();
        else
        {
            this.internalTransitionFinished = false;
            StartCoroutine(CoroutineShowPopupStartGame());
        }
    }

	/// <summary>
	/// Initialises the popup, then switches it on at the end of a frame so that FixSortingLayers
	/// runs on an active object. It switches the popup off again and, after 0.1 seconds, on for
	/// good before fading it in. The gate reopens only after the fade-in has been requested.
	/// </summary>
	private IEnumerator CoroutineShowPopupStartGame()
	{
		this.popupStartGame.Init();
		
		this.popupStartGame.gameObject.SetActive(false);
		
		yield return new WaitForEndOfFrame();
		this.popupStartGame.gameObject.SetActive(true);
		this.popupStartGame.FixSortingLayers();
		
		this.popupStartGame.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.1f);
		this.popupStartGame.gameObject.SetActive(true);

		Singleton<PopupManager>.SharedInstance().FadeInPopup(popupStartGame);
		this.internalTransitionFinished = true;
	}
    
    /// <summary>
    /// Controller path to a purchase. It also waits for the menu fade-in, which the carousel click
    /// path does not check.
    /// </summary>
    public void OnClickConfirmPurchase_ControllerOnly(GameObject go)
    {
        if (!this.menuFadeInDone || !this.internalTransitionFinished)
            return;

        CarouselItem carouselItem = carouselController.GetSelectedItem();
        TryToBuyItem(carouselItem);
    }

	public void OnClickItemInfo(GameObject go)
	{
        if (!this.internalTransitionFinished)
            return;

		// Passes the raw item ID, which may be a WeaponID or a FishingBoxID, to the info popup.
		object itemID = carouselController.GetSelectedItem().itemID;
		WeaponInfoPopup popup = WeaponInfoPopup.Create(itemID);
		Singleton<PopupManager>.SharedInstance().FadeInPopup(popup);
	}
	
	/// <summary>
	/// Switches layouts only when the inventory is in shop state, so a second press while already
	/// selling does nothing more. It also hides the bag preview and mutes the selected item.
	/// isInSellScreen is set in either case.
	/// </summary>
	public void OnClickEnterSellScreen(GameObject go)
	{
        if (!this.internalTransitionFinished)
            return;

		if(this.inventorySystem.inventoryState == HUDInventorySystem.State.MENU_WEAPON_SHOP)
		{
			this.ChangeWeaponScreen();
			CarouselItemEquipment activeCarouselItem = (CarouselItemEquipment)this.carouselController.GetSelectedItem();
			activeCarouselItem.SetHideBagPreview(true);
			
			activeCarouselItem.DisableItemSound();
		}
		
		this.isInSellScreen = true;
	}
	
	/// <summary>
	/// Mirror of OnClickEnterSellScreen. It switches back only from sale state, and restores the
	/// bag preview, the item sound and the item animation.
	/// </summary>
	public void OnClickEnterBuyScreen(GameObject go)
	{
        if (!this.internalTransitionFinished)
            return;

		if(this.inventorySystem.inventoryState == HUDInventorySystem.State.MENU_WEAPON_SALE)
		{
			this.ChangeWeaponScreen();
			CarouselItemEquipment activeCarouselItem = (CarouselItemEquipment)this.carouselController.GetSelectedItem();
			activeCarouselItem.SetHideBagPreview(false);
			activeCarouselItem.EnableItemSound();
			activeCarouselItem.ResetItemAnim();
		}
		
		this.isInSellScreen = false;
	}
	
	public void OnClickRevertSell(GameObject go)
	{
        if (!this.internalTransitionFinished)
            return;

        // The revert button's visibility is recomputed after each revert, so it disappears once
        // nothing is left to revert.
        this.inventorySystem.RevertSell();
        this.UpdateRevertButtonActivation();
	}
	
	public void OnCarouselItemClicked(CarouselItem item)
	{
        if (!this.internalTransitionFinished)
            return;

		this.TryToBuyItem(item);
	}
	
	/// <summary>
	/// Handles a purchase attempt for a fishing box upgrade or for a shop item. Money is removed
	/// only on a successful purchase; a full stock or full slots show a warning instead.
	/// </summary>
	private void TryToBuyItem(CarouselItem item)
	{
        object itemID = item.itemID;
		int priceInCents = 0;
		if(itemID is FishingBoxManager.FishingBoxID)
		{
			// The box branch runs only while another box remains. The && stops CheckHasEnoughMoney
			// from running for the last box, so no special offer popup appears in that case.
			FishingBoxManager.FishingBoxID boxID = (FishingBoxManager.FishingBoxID)(int)itemID;
			priceInCents = this.fishingBoxManager.GetBoxConfig(boxID).priceInCents;
			bool isLastBox = this.fishingBoxManager.GetIsLastFishingBox();
			if(!isLastBox && this.CheckHasEnoughMoney(priceInCents))
			{
				this.fishingBoxManager.IncrementCurrentBoxID();

				// Both inventory views get the slot upgrade so that they stay in step.
				this.inventorySystem.UpgradeSlotBag(false);
				this.inventorySystemPreview.UpgradeSlotBag(false);
				
				this.OnItemPurchased(priceInCents);
				Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_SHOPPING_QUEEN, 1);
				Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData.spentMoneyForFishingBoxes += priceInCents;


				// nextBoxConfig is refreshed before the analytics call, so the logged name uses
				// the boxID of the refreshed config. The returned flag is passed to UpgradeBag.
				bool noMoreBoxes = this.fishingBoxManager.GetNextBoxConfig(out this.nextBoxConfig);
				CarouselItemEquipment carouselItem = item as CarouselItemEquipment;
				if(carouselItem)
				{
					this.HandleItemPurchasedAnalytics("FISHINGBOX_" + this.nextBoxConfig.boxID.ToString());
					carouselItem.UpgradeBag(this.nextBoxConfig, noMoreBoxes);
				}
			}
		}
		else
		{
			// Anything that is not a box is looked up as an item config. Its price decides the
			// money check before the item type is looked at.
			ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(itemID);
			priceInCents = itemConfig.priceInCents;
			
			WeaponID weaponID = (WeaponID)(int)itemID;
			if(this.CheckHasEnoughMoney(priceInCents))
			{
				// The compare is done on int values because itemID is boxed as an object.
				if(itemID is WeaponID && (int)weaponID == (int)WeaponID.DEFAULT_DYNAMITE)
				{
					int dynamiteStock = itemConfig.amount;

					// Buying stops at the inventory's maximum weapon count, and the amount bought
					// shrinks to what fits. For example, with 8 of a maximum of 10 and a pack of
					// 5, left is 2, so only 2 are added.
					if(this.boxSaveData.currentDynamite < this.inventorySystem.GetWeaponMaxCount())
					{
						int left = this.inventorySystem.GetWeaponMaxCount() - this.boxSaveData.currentDynamite;
						if(left < dynamiteStock)
						{
							dynamiteStock = left;
							priceInCents = dynamiteStock;
						}

						this.boxSaveData.currentDynamite += dynamiteStock;

						CarouselItemEquipment carouselItem = item as CarouselItemEquipment;

						// Clamps the count so it never ends above the maximum, even if the stock
						// amount was larger than the room left.
						if(this.boxSaveData.currentDynamite > this.inventorySystem.GetWeaponMaxCount())
						{
							this.boxSaveData.currentDynamite = this.inventorySystem.GetWeaponMaxCount();
						}
					
						this.OnItemPurchased(priceInCents);
						this.ShowItemPurchasedAnim(item);
						HandleItemPurchasedAnalytics(itemConfig.itemID);
						Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData.spentMoneyForDynamite += priceInCents;
						
						// Refreshes the dynamite item's price label from the new stock level.
						carouselItem.SetPriceByStock();
					}
                    else
                    {
						// Clears any warning already on screen before showing the new one, so the
						// animation restarts from the beginning.
						this.HideWarningLabel();
						this.ShowWarningLabel(WARNINGTYPE.DYNAMITEFULL);
                    }
				}
				else if(FishingBoxManager.GetIsSlotItem(itemID))
				{
				    bool foundFreeSlot = this.fishingBoxManager.SetNextFreeSlot(itemID);

				    if (foundFreeSlot)
				    {
				        this.OnItemPurchased(priceInCents);
				        this.ShowItemPurchasedAnim(item);
				        HandleItemPurchasedAnalytics(itemID);
				        Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData.spentMoneyForSpecialWeapons += priceInCents;
				    }
				    else
				    {
				        this.HideWarningLabel();
				        this.ShowWarningLabel(WARNINGTYPE.SLOTSFULL);
				    }
				}
			}
		}
	}

    private void HandleItemPurchasedAnalytics(object itemID)
    {
        AbstractManager<AnalyticsManager, AnalyticsConnector, object>.Instance.LogEventWithParameters("USER CHOICE", "Purchased Equipment", itemID.ToString(), "mnAnalytics0");
    }

	/// <summary>
	/// Spawns a one-shot icon animation above the bought carousel item. The object is created
	/// inactive, and the coroutine activates and later destroys it.
	/// </summary>
	private void ShowItemPurchasedAnim(CarouselItem item)
	{
		ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(item.itemID);
		GameObject animItemGO = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Menu/MenuItemPurchasedAnim")) as GameObject;
		animItemGO.transform.parent = this.transform;
		animItemGO.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y + 50f, 0f);
		SpriteRenderer itemSpriteRenderer = CalriVel.GetChildByName(animItemGO, "Item").GetComponent<SpriteRenderer>();
		itemSpriteRenderer.sprite = itemConfig.iconSprite;
		animItemGO.SetActive(false);
		
		StartCoroutine(CoroutinePurchasedItemAnim(animItemGO));
	}
	
	/// <summary>
	/// With animTime 0.5: the icon scales to 140 over 0.3 seconds, and after 0.2 seconds it starts
	/// moving 300 units down over 0.5 seconds. After another 0.2 seconds the inner sprite fades
	/// over 0.3 seconds, and the object is destroyed one second later, about 1.4 seconds after the
	/// start.
	/// </summary>
	private IEnumerator CoroutinePurchasedItemAnim(GameObject go)
	{
		go.SetActive(true);
		GameObject innerItemGO = CalriVel.GetChildByName(go, "Item");
		go.transform.localScale = Vector3.zero;
		float animTime = 0.5f;
		TweenScale.Begin(go, animTime * 0.6f, Vector3.one * 140f);
		
		yield return new WaitForSeconds(animTime * 0.4f);
		
		TweenPosition.Begin(go, animTime, new Vector3(go.transform.localPosition.x, go.transform.localPosition.y - 300f, 0f));
		
		yield return new WaitForSeconds(animTime * 0.4f);

		SRAnimAlpha.StartAnimation(innerItemGO, animTime * 0.6f, 1f, 0f);
		
		yield return new WaitForSeconds(animTime * 2f);
		
		Destroy(go);
	}
	
	/// <summary>
	/// A price equal to the total money is allowed. Only a larger price fails, and it also opens
	/// the cached special offer popup, so callers should not show a second message.
	/// </summary>
	private bool CheckHasEnoughMoney(int priceInCents)
	{
		MoneySaveData moneySaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money;
		if(priceInCents > moneySaveData.GetAllInCents())
		{
			DFLMenuManager.ShowCachedSpecialOfferPopup();

			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Charges the price, then refreshes both inventory views from the save data so that they show
	/// the new stock. The money display counts to the new total over 0.5 seconds.
	/// </summary>
	public void OnItemPurchased(int priceInCents)
	{
		MoneySaveData moneySaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money;
		moneySaveData.RemoveMoney(priceInCents);

		if(this.inventorySystem)
		{
			this.inventorySystem.UpdateFromSaveGameData(false);
			this.inventorySystemPreview.UpdateFromSaveGameData(false);
			
			// save profile so it doesn't get lost upon crash...
			Singleton<UserProfile>.SharedInstance().GetSaveData().Save();		
		}
		else
		{
			Debug.LogWarning("inventorySystem not found");
		}
		
		moneyDisplay.StartCountingTo(0.5f, moneySaveData.GetAllInCents(), false, false, false);
		
		MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position, 1f, null, 0f, "SFX_Purchase_Button");
	}
	
	/// <summary>
	/// Adds the sale price back and counts the display up. Unlike OnItemPurchased, it does not save
	/// the profile or refresh the inventory views here.
	/// </summary>
	public void OnItemSold(int priceInCents)
	{
		MoneySaveData moneySaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money;
		moneySaveData.AddMoney(priceInCents);
		moneyDisplay.StartCountingTo(0.5f, moneySaveData.GetAllInCents(), true, false, false);
	}
	
	/// <summary>
	/// Parks both switch buttons at the fade-out offset and deactivates them, so that
	/// FadeInEnterBuySellScreenButtons can wobble them back in.
	/// </summary>
	private void FadeOutEnterBuySellScreenButtons()
	{
		this.buttonEnterBuyScreen.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
		this.buttonEnterBuyScreen.SetActive(false);
		
		this.buttonEnterSellScreen.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
		this.buttonEnterSellScreen.SetActive(false);
	}
	
	/// <summary>
	/// The buy button is tinted with its pressed color and the sell button with its default color,
	/// marking the buy view as active on entry. The two wobbles receive different last arguments,
	/// 0.1 and 0.2.
	/// </summary>
	private void FadeInEnterBuySellScreenButtons()
	{
		Color buttonColorEnterBuyScreen = this.buttonEnterBuyScreen.GetComponent<UIButtonColor>().defaultColor;
		Color buttonColorEnterBuyScreenPressed = this.buttonEnterBuyScreen.GetComponent<UIButtonColor>().pressed;
		AnimWobble.StartAnimation(this.buttonEnterBuyScreen, Vector3.zero, defaultTweenTime, 1 * 0.1f);
		this.buttonEnterBuyScreen.GetComponent<UISprite>().color = buttonColorEnterBuyScreenPressed;
		this.buttonEnterBuyScreen.SetActive(true);
		
		AnimWobble.StartAnimation(this.buttonEnterSellScreen, Vector3.zero, defaultTweenTime, 2 * 0.1f);
		this.buttonEnterSellScreen.GetComponent<UISprite>().color = buttonColorEnterBuyScreen;
		this.buttonEnterSellScreen.SetActive(true);
		
		StartCoroutine(CoroutineSetSideButtonFocus());
	}
	
	/// <summary>
	/// Waits 0.2 seconds before giving the buy button the controller focus.
	/// </summary>
	private IEnumerator CoroutineSetSideButtonFocus()
	{
		yield return new WaitForSeconds(0.2f);
		
		Singleton<DFLControllerManager>.SharedInstance().SetFocus(this.buttonEnterBuyScreen.GetComponent<DFLButtonController>());
	}
	
	/// <summary>
	/// Cross-fades from the main inventory to the bag preview, starting from the current alphas so
	/// that a fade cut off halfway does not jump. The tweens are disabled and reset before from and
	/// to change, so the new values take effect on PlayForward.
	/// </summary>
	public void ShowBagPreview()
	{
		float fromAlpha = this.inventorySystemWidget.alpha;
		float fromPreviewAlpha = this.inventorySystemPreviewWidget.alpha;
		this.invTweenAlpha.enabled = false;
		this.invPreviewTweenAlpha.enabled = false;
		this.invTweenAlpha.ResetToBeginning();
		this.invPreviewTweenAlpha.ResetToBeginning();
		this.invTweenAlpha.to = 0f;
		this.invTweenAlpha.from = fromAlpha;
		this.invPreviewTweenAlpha.to = 1f;
		this.invPreviewTweenAlpha.from = fromPreviewAlpha;
		this.invTweenAlpha.PlayForward();
		this.invPreviewTweenAlpha.PlayForward();

		this.bagWasLastSelectedItem = true;
	}
	
	/// <summary>
	/// Reverse of ShowBagPreview: fades the main inventory back to 1 and the preview to 0, and
	/// clears the remembered flag.
	/// </summary>
	public void HideBagPreview()
	{
		float fromAlpha = this.inventorySystemWidget.alpha;
		float fromPreviewAlpha = this.inventorySystemPreviewWidget.alpha;
		this.invTweenAlpha.enabled = false;
		this.invPreviewTweenAlpha.enabled = false;
		this.invTweenAlpha.ResetToBeginning();
		this.invPreviewTweenAlpha.ResetToBeginning();
		this.invTweenAlpha.to = 1f;
		this.invTweenAlpha.from = fromAlpha;
		this.invPreviewTweenAlpha.to = 0f;
		this.invPreviewTweenAlpha.from = fromPreviewAlpha;
		this.invTweenAlpha.PlayForward();
		this.invPreviewTweenAlpha.PlayForward();

		this.bagWasLastSelectedItem = false;
	}

	/// <summary>
	/// Fades the sell background in from its current alpha, so quick toggling does not make it
	/// flicker.
	/// </summary>
	public void ShowSellScreenBG()
	{
		float fromAlpha = this.sellScreenBGWidget.alpha;
		float toAlpha = 1f;
		this.sellTweenAlpha.ResetToBeginning();
		this.sellTweenAlpha.to = toAlpha;
		this.sellTweenAlpha.from = fromAlpha;
		this.sellTweenAlpha.PlayForward();
	}

	public void HideSellScreenBG()
	{
		float fromAlpha = this.sellScreenBGWidget.alpha;
		float toAlpha = 0f;
		this.sellTweenAlpha.ResetToBeginning();
		this.sellTweenAlpha.to = toAlpha;
		this.sellTweenAlpha.from = fromAlpha;
		this.sellTweenAlpha.PlayForward();
	}
	
	/// <summary>
	/// Toggles between shop and sell layouts. The branch is chosen from the inventory state before
	/// the switch; the new state is written at the end of each branch. Controller buttons are
	/// blocked for 0.5 seconds to cover the transition.
	/// </summary>
	public void ChangeWeaponScreen()
	{
		this.inventorySystem.OnInventoryStateChange();
		this.inventorySystemPreview.OnInventoryStateChange();

        Singleton<DFLControllerManager>.SharedInstance().BlockControllerButtonsWithDuration(0.5f);
		if(this.inventorySystem.inventoryState == HUDInventorySystem.State.MENU_WEAPON_SHOP)
		{
			// The sell branch: carousel input is turned off, the inventory and carousel are moved
			// away, the shop buttons are hidden, and the sell confirm and revert buttons are
			// brought in.
			this.carouselController.handleInput = false;
			this.moveInventory.PlayForward();
			this.moveCarousel.PlayForward();
			this.buttonStartLevel.gameObject.SetActive(false);
			this.buttonConfirmPurchase_ControllerOnly.gameObject.SetActive(false);
			this.buttonItemInfo.transform.localPosition = new Vector3(-350f, 0f, 0f);
			this.buttonItemInfo.SetActive(false);
			this.buttonConfirmSell_ControllerOnly.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
			this.buttonConfirmSell_ControllerOnly.SetActive(true);
			AnimWobble.StartAnimation(this.buttonConfirmSell_ControllerOnly, Vector3.zero, defaultTweenTime);
			AnimWobble.StartAnimation(this.buttonRevertSell, Vector3.zero, defaultTweenTime);
			this.UpdateRevertButtonActivation();
			this.inventorySystem.inventoryState = HUDInventorySystem.State.MENU_WEAPON_SALE;
			this.inventorySystemPreview.inventoryState = HUDInventorySystem.State.MENU_WEAPON_SALE;
			this.refillDynamiteDisplay.transform.localPosition = new Vector3(-350f, 0f, 0f);
			this.refillDynamiteDisplay.SetActive(false);
			this.SetMenuScreenTitle(sellHeadline);
			this.ShowSellScreenBG();

			//hide bag preview
			if(this.bagWasLastSelectedItem)
			{
				this.HideBagPreview();
				// HideBagPreview clears the flag, so it is set back to true here. That way the
				// return to the shop layout shows the preview again.
				this.bagWasLastSelectedItem = true;
			}
		}
		else
		{
			// The shop branch reverses the tweens, brings the shop buttons back in from the
			// fade-out offset, and hides the sell confirm button.
			this.carouselController.handleInput = true;
			this.moveInventory.PlayReverse();
			this.moveCarousel.PlayReverse();
			this.buttonStartLevel.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
			this.buttonStartLevel.gameObject.SetActive(true);
			AnimWobble.StartAnimation(this.buttonStartLevel, Vector3.zero, defaultTweenTime);
            this.buttonConfirmPurchase_ControllerOnly.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
            this.buttonConfirmPurchase_ControllerOnly.gameObject.SetActive(true);
            AnimWobble.StartAnimation(this.buttonConfirmPurchase_ControllerOnly, Vector3.zero, defaultTweenTime);
            this.buttonConfirmSell_ControllerOnly.SetActive(false);
			this.buttonItemInfo.SetActive(true);
			AnimWobble.StartAnimation(this.buttonItemInfo, Vector3.zero, defaultTweenTime);
			this.buttonRevertSell.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
			this.UpdateRevertButtonActivation();
			this.inventorySystem.inventoryState = HUDInventorySystem.State.MENU_WEAPON_SHOP;
			this.inventorySystemPreview.inventoryState = HUDInventorySystem.State.MENU_WEAPON_SHOP;
            this.SetMenuScreenTitle(equipmentHeadline);
			this.refillDynamiteDisplay.SetActive(true);
			AnimWobble.StartAnimation(this.refillDynamiteDisplay, Vector3.zero, defaultTweenTime * 1.2f);

			// The preview is refreshed from the save data so that it reflects anything sold while
			// in the sell layout.
			this.inventorySystemPreview.UpdateFromSaveGameData(true);
			this.HideSellScreenBG();
			
			if(this.bagWasLastSelectedItem)
			{
				this.ShowBagPreview();
			}
		}
		this.HideWarningLabel();
	}
	
	/// <summary>
	/// Sets up the shop layout on entry. The forward button and the sell confirm button are hidden;
	/// the switch buttons, the info button and the refill display wobble in from off to the side.
	/// It also starts the captain helper and the analytics and currency checks.
	/// </summary>
	public override void OnEnterMenuScreen()
	{
		base.OnEnterMenuScreen();

        this.SetMenuScreenTitle(equipmentHeadline);
		
		this.carouselController.FadeIn();
		
		this.buttonForward.gameObject.SetActive(false);
        this.buttonConfirmSell_ControllerOnly.SetActive(false);
		
		this.FadeInEnterBuySellScreenButtons();
		
		this.buttonItemInfo.transform.localPosition = new Vector3(-350f, 0f, 0f);
		AnimWobble.StartAnimation(this.buttonItemInfo, Vector3.zero, defaultTweenTime);
		
		
		this.refillDynamiteDisplay.transform.localPosition = new Vector3(-350f, 0f, 0f);
		AnimWobble.StartAnimation(this.refillDynamiteDisplay, Vector3.zero, defaultTweenTime * 1.2f);
		
		this.captainHelper.Create(CaptainHelperController.CAPTAIN_ID.CAPTAIN_WEAPONS);
		
		GlobalAnalyticsManager.CheckPlayTimeCategories();

        OnlineAppSettingsParser.Release();

        AbstractManager<VirtualCurrencyManager, VirtualCurrencyConnector, VirtualCurrencyManager.Delegate>.Instance.RequestCurrencyUpdate("mnOfferwallMeta0");
    }
	
	/// <summary>
	/// Restores the forward button from the fade-out offset and hides the shop-only controls. It
	/// also mutes the selected carousel item and clears any warning.
	/// </summary>
	public override void OnExitMenuScreen()
	{
		base.OnExitMenuScreen();
		
		this.buttonForward.gameObject.SetActive(true);
		this.buttonForward.transform.parent.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
		this.buttonForward.FadeIn(defaultTweenTime);
		
		this.FadeOutEnterBuySellScreenButtons();
		this.buttonItemInfo.transform.localPosition = new Vector3(-350f, 0f, 0f);

		CarouselItemEquipment activeCarouselItem = (CarouselItemEquipment)this.carouselController.GetSelectedItem();
		activeCarouselItem.DisableItemSound();

        this.HideWarningLabel();
	}
	
	/// <summary>
	/// Back from the sell layout returns to the shop, with focus and highlight on the buy button.
	/// Back from the shop leaves for the boat selection screen. It is ignored until the menu is
	/// active and faded in and no transition is running.
	/// </summary>
	public void OnBroadcastMenuBackClicked()
	{
        if (!this.menuIsActive || !this.menuFadeInDone || !this.internalTransitionFinished)
            return;

		if(this.inventorySystem.inventoryState == HUDInventorySystem.State.MENU_WEAPON_SALE)
		{
			this.ChangeWeaponScreen();
            Singleton<DFLControllerManager>.SharedInstance().SetFocus(this.buttonEnterBuyScreen.GetComponent<DFLButtonController>());
            Singleton<DFLControllerManager>.SharedInstance().SetHighlightedTouchButton(this.buttonEnterBuyScreen.GetComponent<DFLButtonController>());
		}
		else
		{
			this.menuManager.EnterMenuScreen(DFLMenuManager.MenuScreenID.SELECT_BOAT);
		}
	}
	
	private void ShowWarningLabel(WARNINGTYPE warningType)
	{
		switch(warningType)
		{
		case WARNINGTYPE.DYNAMITEFULL:
			this.centerWarningLabel.text = Language.Get("T_FULL");
			break;
		case WARNINGTYPE.SLOTSFULL:
			this.centerWarningLabel.text = Language.Get("T_NOSLOTS");
			break;
		default:
			this.centerWarningLabel.text = string.Empty;
			break;
		}
		
		// Started by name so that HideWarningLabel can stop it with StopCoroutine by the same
		// name.
		StartCoroutine("CoroutineShowWarningLabel");
	}
	
	/// <summary>
	/// The label grows to 1.1 over 0.25 seconds and settles to 1 over 0.1 seconds. It holds for one
	/// second, then fades out over one second.
	/// </summary>
	private IEnumerator CoroutineShowWarningLabel()
	{
		this.centerWarningLabel.transform.localScale = Vector3.zero;
		this.centerWarningLabel.alpha = 1f;
		
		TweenScale.Begin(this.centerWarningLabel.gameObject, 0.25f, new Vector3(1.1f, 1.1f, 1f));
		yield return new WaitForSeconds(0.25f);
		
		TweenScale.Begin(this.centerWarningLabel.gameObject, 0.1f, Vector3.one);
		yield return new WaitForSeconds(1f);
		
		TweenAlpha.Begin(this.centerWarningLabel.gameObject, 1f, 0f);
	}
	
	/// <summary>
	/// Stops a running warning animation and forces the label to zero scale and zero alpha at once.
	/// The zero-duration tweens replace any scale or alpha tween still in progress.
	/// </summary>
	private void HideWarningLabel()
	{
		StopCoroutine("CoroutineShowWarningLabel");
		
		this.centerWarningLabel.transform.localScale = Vector3.zero;
		this.centerWarningLabel.text = string.Empty;
		this.centerWarningLabel.alpha = 0f;
		
		TweenScale.Begin(this.centerWarningLabel.gameObject, 0f, Vector3.zero);
		TweenAlpha.Begin(this.centerWarningLabel.gameObject, 0f, 0f);
	}
	
	/// <summary>
	/// Looks up the dynamite item by its WeaponID rather than by selection, so its price label can
	/// be refreshed from anywhere.
	/// </summary>
	public void UpdateDynamiteStockItem()
	{
		CarouselItemEquipment carouselItem = (CarouselItemEquipment)this.carouselController.GetItem(WeaponID.DEFAULT_DYNAMITE);
		carouselItem.SetPriceByStock();
	}

    public void OnEnableSound()
    {
        CarouselItemEquipment activeCarouselItem = (CarouselItemEquipment)this.carouselController.GetSelectedItem();
        activeCarouselItem.EnableItemSound();
    }
}
