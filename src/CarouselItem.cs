/*
 * Drives one entry of a carousel menu: it stores the original sort order of each child sprite,
 * particle system and NGUI widget, then on every move rescales, re-sorts and fades the entry by
 * its distance from the carousel centre. Init must run first. It loads the item config and calls
 * CheckItemLocked, which finds the price, league-level and unlock-condition children and lets
 * SetLocked toggle them. Selecting or clicking an item updates the menu screen's buttons, plays a
 * sound, bounces the item and opens an unlock or special-offer popup when it is locked.
 * ItemManager unlock events re-run the lock check for the matching itemID.
 */
using System.Collections;
using UnityEngine;

public class CarouselItem : MonoBehaviour, IPopupEventListener
{
	/// <summary>
	/// When false, Init loads no ItemConfig and CheckItemLocked skips all lock handling, so Init
	/// never locks the item.
	/// </summary>
	protected bool hasItemConfigAvailable = true;
	// UNLOCK
	protected bool hasUnlockCondition = true;
	protected GameObject priceObject;
	protected HGNumberfont priceLabel;
	protected GameObject unlockLabelObject;
	protected HGNumberfont unlockLeagueLvlLabel;
	/// <summary>
	/// Sort base for the price and stat labels; CheckItemLocked replaces it with the Price sprite's
	/// sortingOrder plus one so the label draws above that sprite.
	/// </summary>
	protected int priceLabelDepthAddition = 111;

	public bool GetHasItemConfigAvailable()
	{
		return hasItemConfigAvailable;
	}

	private UnlockItemPopup unlockItemPopup;

	// Internal Only
	public CarouselController carouselController { get; set; }
	/// <summary>
	/// Key for ItemManager and the save data, compared with Equals in HandleEventOnItemUnlocked; it
	/// must be set before Init reads it.
	/// </summary>
	public object itemID { get; set; }
	public Vector3 uncorrectedPosition { get; set; }
	public Vector3 startPosition { get; set; }

	// SPRITE STUFF
	protected UIWidget[] nguiWidgets;
	protected SpriteRenderer[] unitySprites;
	/// <summary>
	/// Filled once in Init and index-aligned with unitySprites; OnItemMoved adds the depth offset
	/// to these stored values, not to the current ones, so offsets never pile up.
	/// </summary>
	protected int[] unityOrigOrderInLayerArray;
	protected int[] nguiOrigDepthArray;
	public ParticleSystem[] unityParticleSystem { get; set; }
	protected int[] unityOrigOrderInLayerParticleArray;

	protected bool itemSelected = false;

	// LOCK
	public bool locked { get; private set; }

	protected bool isInitialized = false;
	protected Vector3 origScale;
	protected float alpha;
	protected int depthAddition;
	public bool showClickedAnim {get;set;} 

	protected GameObject unlockCondition;
	private SpriteLocalizationScript spriteLocalizationScript;
	
	[Space(2f)]
	[Space(0.5f)]
	[UnityEngine.Header("UNLOCK SPRITES TROPHY")]
	[SerializeField]
	private Sprite trophyGold;
	[SerializeField]
	private Sprite trophySilver;
	[SerializeField]
	private Sprite trophyBronze;
	
	private UIPanel uiPanel;
	private int nguiOrigDepth;

	// MISC
	private bool isUIPanel = false;
	[Header("CAROUSEL ITEM")]
	private bool usesNGUILockedIcon;
	
	// CALLBACKS
	protected ItemConfig itemConfig;
	private MenuScreenBase menuScreen;
	
	void IPopupEventListener.OnPopupEvent(PopupBase popup, PopupEventState eventState)
	{
	}

	/// <summary>
	/// Can run more than once: component lists are fetched again on every call, but original
	/// depths, the BG scale, save data and particle orders are captured only while isInitialized is
	/// false. Each call adds the unlock-event handler.
	/// </summary>
	protected virtual void Init(MenuScreenBase msb)
	{
		showClickedAnim = true;

		myTransform = this.transform;

		nguiWidgets = transform.GetComponentsInChildren<UIWidget>();
		unitySprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
		spriteLocalizationScript = gameObject.GetComponentInChildren<SpriteLocalizationScript>();
		
		if (!isInitialized)
		{
			uiPanel = this.GetComponent<UIPanel>();
			if (isUIPanel)
			{
				nguiOrigDepth = uiPanel.depth;
			}
			else
			{
				nguiOrigDepthArray = new int[nguiWidgets.Length];
				for (int i = 0; i < nguiWidgets.Length; i++)
				{
					nguiOrigDepthArray[i] = nguiWidgets[i].depth;
				}
			}

			unityOrigOrderInLayerArray = new int[unitySprites.Length];
			for (int i = 0; i < unitySprites.Length; i++)
			{
				unityOrigOrderInLayerArray[i] = unitySprites[i].sortingOrder;
			}

			// BG fix for scale ^2
			SpriteRenderer bgSpriteRenderer = CalriVel.GetChildByName(gameObject, "BG").GetComponent<SpriteRenderer>();
			if (bgSpriteRenderer != null)
			{
				// The isInitialized guard keeps a repeated Init from multiplying the BG scale by
				// 100 again.
				bgSpriteRenderer.transform.localScale *= 100;
			}

			itemSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().itemSaveData;
		}

		unityParticleSystem = gameObject.GetComponentsInChildren<ParticleSystem>();
		if (!isInitialized)
		{
			unityOrigOrderInLayerParticleArray = new int[unityParticleSystem.Length];
			for (int i = 0; i < unityParticleSystem.Length; i++)
			{
				unityOrigOrderInLayerParticleArray[i] = unityParticleSystem[i].GetComponent<Renderer>().sortingOrder;
			}
		}

		// UNLOCK
		if (hasItemConfigAvailable)
		{
			itemConfig = ItemManager.SharedInstance().GetItemConfig(itemID);
		}

		// CheckItemLocked reads itemConfig, so it must run after the config load above; it also
		// sets isSpecialOffer, which decides the billing subscription below.
		CheckItemLocked();

		// CALLBACKS
		origScale = myTransform.localScale;

		menuScreen = msb;
		
		// The new-item marker is only set up for unlocked items; updateNewIcon remembers its state
		// so OnEnable can hide it later.
		if(!locked && spriteLocalizationScript)
		{
			updateNewIcon = itemSaveData.GetIsItemNew(itemID);
			spriteLocalizationScript.SetVisibility(updateNewIcon);
		}
		
		// Set before the subscriptions so later SetLocked calls react only to real changes and
		// OnDestroy knows handlers were added.
		isInitialized = true;
		
		ItemManager.EventOnItemUnlocked += new ItemManager.OnItemUnlocked(HandleEventOnItemUnlocked);

		if (isSpecialOffer)
		{
			GlobalBillingManager.OnUpdatePurchaseSpecialOfferChanged += HandleOnUpdatePurchaseSpecialOfferChanged;
		}
	}

	/// <summary>
	/// Does nothing unless both flags are true. On the first run it finds the UnlockCondition,
	/// Price and LeagueLvlLabel children and fills their labels. Every run hides price and level
	/// for unlocked items and hands the state to SetLocked. Integer division means a priceInCents
	/// of 499 shows as 4.
	/// </summary>
	private void CheckItemLocked()
	{
        if (hasUnlockCondition && hasItemConfigAvailable)
        {
            bool itemUnlocked = ItemManager.SharedInstance().GetItemUnlocked(itemID);

            if (itemConfig.mainUnlockRewardState == ItemConfigurations.RewardState.IN_APP_PURCHASE_SPECIAL_OFFER)
            {
                isSpecialOffer = true;
            }
            
            if (!isInitialized)
            {
                // Find all needed objects in Carousel Items
                unlockCondition = CalriVel.GetChildByName(gameObject, "UnlockCondition");
                priceObject = CalriVel.GetChildByName(gameObject, "Price");
                if (priceObject != null)
                {
                    priceLabelDepthAddition = priceObject.GetComponent<SpriteRenderer>().sortingOrder + 1;
                    priceLabel = priceObject.GetComponentInChildren<HGNumberfont>();
                    priceLabel.SetLabel((itemConfig.priceInCents / 100).ToString());
                }

                unlockLabelObject = CalriVel.GetChildByName(gameObject, "LeagueLvlLabel");
                if (unlockLabelObject != null)
                {
                    // Special-offer items never show the league-level label.
                    if (isSpecialOffer)
                    {
                        unlockLabelObject.SetActive(false);
                    }
                    else
                    {
                        unlockLeagueLvlLabel = unlockLabelObject.GetComponent<HGNumberfont>();
                        unlockLeagueLvlLabel.SetLabel(itemConfig.unlockTrophyCount.ToString());
                    }
                }
            }

            // Set invisible for unlocked items
            if (itemUnlocked && priceObject)
            {
                priceObject.SetActive(false);
            }

            if (itemUnlocked && unlockLabelObject)
            {
                unlockLabelObject.SetActive(false);
            }

            //Set locked/unlocked conditions
            SetLocked(!itemUnlocked, itemConfig);
        }
    }

	/// <summary>
	/// Does nothing while locked. Otherwise each system's GameObject is toggled as well as played
	/// or stopped.
	/// </summary>
	public void SetUnityParticleSystemsEnabled(bool enabled)
	{
		if(locked)
		{
			return;
		}

		// PARTICLE SYSTEMS
		for (int i = 0; i < unityParticleSystem.Length; i++)
		{
			ParticleSystem particleSystem = unityParticleSystem[i];
			particleSystem.gameObject.SetActive(enabled);
			if (enabled)
			{
				particleSystem.Play();
			}
			else
			{
				particleSystem.Stop();
			}
		}
	}

	/// <summary>
	/// If the new marker is visible and the save data still flags the item as new, ItemManager is
	/// told to clear the flag. The flip sound is skipped for the initial selection. The menu
	/// screen's buttons then follow the lock state.
	/// </summary>
	public virtual void OnItemSelected (bool isInitialItemSelection)
	{
		itemSelected = true;
		
		if (spriteLocalizationScript && spriteLocalizationScript.GetVisibility() && itemSaveData.GetIsItemNew(itemID) == true)
		{
			ItemManager.SharedInstance().SendEventNewItemDisabled(itemConfig);
		}
		
		if (!isInitialItemSelection) {
			DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position, 1.0f, null, 0f, "SFX_Flip_Card");
		}

		if (menuScreen != null && menuScreen.menuIsActive)
		{
			menuScreen.UpdateItemSpecificButtons(locked);
		}
	}

	public virtual void OnItemDeselected()
	{
		itemSelected = false;
	}

	public virtual void OnItemClicked ()
	{
		if (showClickedAnim)
		{
			StartCoroutine(CoroutineItemClickedAnim());
		}
		
		if (locked)
		{
			ShowUnlockPopup();
		}
	}

	/// <summary>
	/// Special-offer items open the cached offer popup only when billing reports an offer for this
	/// itemID, and otherwise do nothing. Other items get a new UnlockItemPopup, which is faded in
	/// before its unlock condition is set.
	/// </summary>
	public void ShowUnlockPopup()
	{
		if (isSpecialOffer)
		{
			if (GlobalBillingManager.SharedInstance().CheckSpecialOfferByItemId(itemID))
			{
				DFLMenuManager.ShowCachedSpecialOfferPopup();
			}
		}
		else
		{
			unlockItemPopup = UnlockItemPopup.Create();
			PopupManager.SharedInstance().FadeInPopup(unlockItemPopup);
            unlockItemPopup.SetUnlockCondition(itemID);
		}
	}

	/// <summary>
	/// Empty hook for subclasses, called after an unlock event has re-run CheckItemLocked.
	/// </summary>
	public virtual void OnItemUnlocked()
	{
	}

	/// <summary>
	/// Checks after the 0.6 second wait that the menu is still active before updating its buttons.
	/// </summary>
	private IEnumerator CoroutineInformMenuscreenOnItemLockState(bool itemLocked)
	{
		yield return new WaitForSeconds (0.6f);

		if (menuScreen != null && menuScreen.menuIsActive)
		{
			menuScreen.UpdateItemSpecificButtons(itemLocked);
		}
	}

	/// <summary>
	/// Lower distances mean closer to the centre: at 0 the scale is 1 and the depth offset is
	/// 10000, while at 0.25 the offset is 7500. Each renderer's order becomes its stored original
	/// plus that offset, so items nearer the centre draw on top.
	/// </summary>
	public virtual void OnItemMoved (float centerDistancePercentage)
	{
		// ITEM SCALE
		float scaleValue = CalculateScaleValue(centerDistancePercentage);
		myTransform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
		
		// ITEM DEPTH
		depthAddition = CalculateDepthAddition(centerDistancePercentage);

		// ITEM FADE
		this.alpha = CalculateAlphaValue(centerDistancePercentage);
		float alphaInvert = 1 - this.alpha;

		// UNITY SPRITE DEPTH
		for (int i = 0; i < unitySprites.Length; i++)
		{
			SpriteRenderer unitySprite = unitySprites[i];
			unitySprite.sortingOrder = unityOrigOrderInLayerArray[i] + depthAddition;
		}

		for (int i = 0; i < unityParticleSystem.Length; i++)
		{
			Renderer unitySprite = unityParticleSystem[i].GetComponent<Renderer>();
			unitySprite.sortingOrder = unityOrigOrderInLayerParticleArray[i] + depthAddition;
		}

		// With a UIPanel the whole panel's depth shifts; without one, each widget shifts from its
		// own stored depth.
		if (uiPanel != null)
		{
			// NGUI UIPANEL DEPTH
			uiPanel.depth = nguiOrigDepth + depthAddition;
		}
		else
		{
			// NGUI WIDGET DEPTH
			for (int i = 0; i < nguiWidgets.Length; i++)
			{
				UIWidget nguiWidget = nguiWidgets[i];
				nguiWidget.depth = nguiOrigDepthArray[i] + depthAddition;
			}
		}
	}

	/// <summary>
	/// Acts only when the state changes, or on any call before Init finishes. When locked, it hides
	/// the condition children that do not match the reward type. When unlocked, it hides the whole
	/// unlock condition plus the price and level labels. The cup, slot machine and gift children
	/// must exist; the special-offer child is optional.
	/// </summary>
	public void SetLocked(bool locked, ItemConfig itemConfig)
	{
		if (this.locked != locked || !isInitialized)
		{
			this.locked = locked;

            if (unlockCondition != null && hasItemConfigAvailable)
            {
                if (locked && itemConfig != null)
                {
                    GameObject conditionCup = unlockCondition.transform.Find("ConditionCup").gameObject;
                    GameObject conditionSlotmachine = unlockCondition.transform.Find("ConditionSlotMachine").gameObject;
                    GameObject conditionGift = unlockCondition.transform.Find("ConditionGift").gameObject;
                    Transform conditionSpecialOffer = unlockCondition.transform.Find("ConditionSpecialOffer");

                    switch (itemConfig.mainUnlockRewardState)
                    {
                        case ItemConfigurations.RewardState.QUEST:
                            conditionCup.SetActive(false);
                            conditionSlotmachine.SetActive(false);
                            if (conditionSpecialOffer)
                            {
                                conditionSpecialOffer.gameObject.SetActive(false);
                            }

                            if (unlockLabelObject)
                            {
                                unlockLabelObject.SetActive(false);
                            }
                            break;
                        case ItemConfigurations.RewardState.SLOT_MACHINE:
                            conditionCup.SetActive(false);
                            conditionGift.SetActive(false);
                            if (conditionSpecialOffer)
                            {
                                conditionSpecialOffer.gameObject.SetActive(false);
                            }

                            if (unlockLabelObject)
                            {
                                unlockLabelObject.SetActive(false);
                            }
                            break;
                        // All three cup states share one branch, and the trophy sprite comes from
                        // trophyTyp; an unknown trophy clears the sprite.
                        case ItemConfigurations.RewardState.CUP_TROPHY_BRONZE:
                        case ItemConfigurations.RewardState.CUP_TROPHY_SILVER:
                        case ItemConfigurations.RewardState.CUP_TROPHY_GOLD:
                            conditionSlotmachine.SetActive(false);
                            conditionGift.SetActive(false);
                            if (conditionSpecialOffer)
                            {
                                conditionSpecialOffer.gameObject.SetActive(false);
                            }

                            SpriteRenderer trophySpriteRenderer = conditionCup.GetComponent<SpriteRenderer>();
                            switch (itemConfig.trophyTyp)
                            {
                                case LeagueManager.Trophy.GOLD:
                                    trophySpriteRenderer.sprite = trophyGold;
                                    break;
                                case LeagueManager.Trophy.SILVER:
                                    trophySpriteRenderer.sprite = trophySilver;
                                    break;
                                case LeagueManager.Trophy.BRONZE:
                                    trophySpriteRenderer.sprite = trophyBronze;
                                    break;
                                default:
                                    trophySpriteRenderer.sprite = null;
                                    break;
                            }
                            break;
                        // Here ConditionSpecialOffer is left as it is while the other three
                        // conditions are hidden.
                        case ItemConfigurations.RewardState.IN_APP_PURCHASE_SPECIAL_OFFER:
                            conditionCup.SetActive(false);
                            conditionGift.SetActive(false);
                            conditionSlotmachine.gameObject.SetActive(false);
                            if (unlockLabelObject)
                            {
                                unlockLabelObject.SetActive(false);
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    unlockCondition.SetActive(false);
                    if (priceObject != null)
                    {
                        priceObject.SetActive(false);
                    }

                    if (unlockLabelObject != null)
                    {
                        unlockLabelObject.SetActive(false);
                    }
                }
            }
        }
	}

	/// <summary>
	/// Example: 0.5 gives 5000 and 0 gives 10000; distances above 1 give negative offsets.
	/// </summary>
	public int CalculateDepthAddition (float centerDistancePercentage)
	{
		return Mathf.RoundToInt((1 - centerDistancePercentage) * 10000);
	}

	/// <summary>
	/// Clamped at 0.001 so the scale never reaches zero or goes negative; with a multiplier of 0.5,
	/// a distance of 0.4 gives 0.8.
	/// </summary>
	public float CalculateScaleValue (float centerDistancePercentage)
	{
		return Mathf.Max(0.001f, 1 - centerDistancePercentage * CarouselController.itemScaleMultiplier);
	}
	/// <summary>
	/// No clamp is applied, so the result keeps falling as the distance grows.
	/// </summary>
	public float CalculateAlphaValue (float centerDistancePercentage)
	{
		return 1 - centerDistancePercentage * CarouselController.itemAlphaMultiplier;
	}

	/// <summary>
	/// Grows to 110% over 0.1 s, waits 0.15 s, then returns over 0.2 s. Both targets are based on
	/// origScale, so repeated clicks do not enlarge the item.
	/// </summary>
	private IEnumerator CoroutineItemClickedAnim()
	{
		TweenScale.Begin(gameObject, 0.1f, origScale * 1.1f);
		yield return new WaitForSeconds(0.15f);
		TweenScale.Begin(gameObject, 0.2f, origScale);
	}

	private bool updateNewIcon;
	private ItemSaveData itemSaveData;
	/// <summary>
	/// Can only hide the new marker: if it was showing and the save data no longer flags the item
	/// as new, the marker is turned off. Nothing happens before Init.
	/// </summary>
	private void OnEnable()
	{
		if (isInitialized && updateNewIcon)
		{
			updateNewIcon = itemSaveData.GetIsItemNew(itemID);
			
			if (spriteLocalizationScript != null && (updateNewIcon == false))
			{
				spriteLocalizationScript.SetVisibility(updateNewIcon);
			}
		}
	}
	
	private Transform myTransform;
	
	/// <summary>
	/// Ignores events for other items. An unselected item refreshes its marker from the save data,
	/// while a selected one has its new flag cleared right away. The lock state is then rechecked
	/// and the menu buttons are updated after a delay.
	/// </summary>
	private void HandleEventOnItemUnlocked(ItemConfig itemConfig)
	{
		if (itemConfig.itemID.Equals(itemID))
		{
			if (spriteLocalizationScript != null)
			{
				if (itemSelected == false)
				{
					updateNewIcon = itemSaveData.GetIsItemNew(itemID);
					
					spriteLocalizationScript.SetVisibility(updateNewIcon);
					
					
				} else {
					
					ItemManager.SharedInstance().SendEventNewItemDisabled(itemConfig);
				}
			}
			
			CheckItemLocked();
			
			OnItemUnlocked();
			
			if ((menuScreen != null) && (menuScreen.menuIsActive))
			{
				StartCoroutine(CoroutineInformMenuscreenOnItemLockState(false));
			}
		}
	}
	
	/// <summary>
	/// Removes handlers only if Init ran, since Init is where they are added.
	/// </summary>
	void OnDestroy()
	{
		if (isInitialized)
		{
			ItemManager.EventOnItemUnlocked -= HandleEventOnItemUnlocked;

			if (isSpecialOffer)
			{
				GlobalBillingManager.OnUpdatePurchaseSpecialOfferChanged -= HandleOnUpdatePurchaseSpecialOfferChanged;
			}
		}
	}
	
	/// <summary>
	/// Set to true by CheckItemLocked from the reward state; nothing in this class sets it back to
	/// false.
	/// </summary>
	protected bool isSpecialOffer = false;

	private void HandleOnUpdatePurchaseSpecialOfferChanged()
	{
		CheckSpecialOffer();
	}
	
	/// <summary>
	/// Empty hook run when billing reports a special-offer change; subclasses override it.
	/// </summary>
	protected virtual void CheckSpecialOffer()
	{
		
	}
}
