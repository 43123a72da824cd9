/*
 * Builds a fixed catalogue of in-app purchase entries keyed by PurchaseItemId, sends buy, price
 * and restore requests to the billing module, and applies the results to the player's money and
 * monetarization save data. Awake fills purchaseItemDict, derives the rotating special-offer list
 * from it, then starts billing and asks for prices and restores. Store callbacks find the entry by
 * store id and go through the private OnPurchaseSuccess, which grants rewards, retires managed
 * items, prunes the offer list, raises OnPurchaseDone and saves. The special-offer index and its
 * timestamp live in the save data and are shared by the rotation, lookup and purchase code.
 */
using System;
using System.Collections;
using UnityEngine;
using galrerel;
using miberen;
using System.Collections.Generic;

public class GlobalBillingManager : Singleton<GlobalBillingManager>, BillingManager.Delegate
{
	/// <summary>
	/// The loops in Awake and UpdatePurchaseItems walk every id from 0 up to but not including MAX
	/// and look each one up in the dictionary, so a new item needs an id below MAX and a matching
	/// dictionary entry, or that lookup throws.
	/// </summary>
	public enum PurchaseItemId 
	{
		NONE =-1,
		FACEBOOK_LIKE = 0,
		FREE_DOLLARS =1,
		VERY_SMALL_DYNAMITE_DOLLARS = 2,
		SMALL_DYNAMITE_DOLLARS =3,
		MEDIUM_DYNAMITE_DOLLARS = 4,
		BIG_DYNAMITE_DOLLARS = 5,
		HUGE_DYNAMITE_DOLLARS = 6,
		REMOVE_ADS = 7,
		SPECIAL_BOAT_1 = 8,
		SPECIAL_BOAT_2 = 9,
		SPECIAL_BOAT_3 = 10,
		MAX = 11,
	}
	/// <summary>
	/// Store product ids; an incoming store callback is matched to its entry by exact comparison
	/// with these strings.
	/// </summary>
	private const string BILLING_STORE_ID_STASH_DYNAMITE_DOLLARS = "com.hg.dfwg.dollar_pack_1";
	private const string BILLING_STORE_ID_SAFE_DYNAMITE_DOLLARS = "com.hg.dfwg.dollar_pack_2";
	private const string BILLING_STORE_ID_TRANSPORTER_DYNAMITE_DOLLARS = "com.hg.dfwg.dollar_pack_3";
	private const string BILLING_STORE_ID_HOUSE_DYNAMITE_DOLLARS = "com.hg.dfwg.dollar_pack_4";
	private const string BILLING_STORE_ID_PLANET_DYNAMITE_DOLLARS = "com.hg.dfwg.dollar_pack_5";
	private const string BILLING_STORE_ID_REMOVE_ADS = "com.hg.dfwg.remove_ads";
	private const string BILLING_STORE_ID_SPECIAL_ITEM_BOAT_1 = "com.hg.dfwg.boat_01";
	private const string BILLING_STORE_ID_SPECIAL_ITEM_BOAT_2 = "com.hg.dfwg.boat_02";
	private const string BILLING_STORE_ID_SPECIAL_ITEM_BOAT_3 = "com.hg.dfwg.boat_03";

	public delegate void OnPurchased( bool success, PurchaseItemId itemId );

	public static event OnPurchased OnPurchaseDone;

	public delegate void OnUpdatePurchaseItemInfo();

	public static event OnUpdatePurchaseItemInfo OnUpdatePurchaseItemInfoChanged;

	public delegate void OnUpdatePurchaseSpecialOffer();

	public static event OnUpdatePurchaseSpecialOffer OnUpdatePurchaseSpecialOfferChanged;

	/// <summary>
	/// Per-item state read by the shop and updated here; valueInDollar is multiplied by 100
	/// whenever it is paid into money.
	/// </summary>
	[Serializable]
	public class PurchaseItemData
	{
		public PurchaseItemId id;
		public string storeId = "";
		public int valueInDollar;
		public string iconSpriteName = "";
		public bool isManaged;
		public string buttonGfxName = "ngui_button_inapp_buy";
		public string buttonSuccessGfxName = "ngui_button_inapp_purchased";
		public string buttonTextMacro = "T_INAPP_GET_IT";
		public bool isAvailable = true;
		public bool hasHeadline;
		public string headlineMacro = "";
		public bool hasRealPrice = true;
		/// <summary>
		/// Holds the store's price text once UpdatePurchaseItems receives it; realPriceUpdated
		/// tells whether this is still the placeholder.
		/// </summary>
		public string realPrice = "0";
		public bool realPriceUpdated;
		public bool showSpinner = true;
		/// <summary>
		/// Set when a store purchase is started and cleared again on success or failure.
		/// </summary>
		public bool isRequested;
		public bool isSpecialOffer;
		/// <summary>
		/// Handed to the item manager on purchase and compared with Equals in
		/// CheckSpecialOfferByItemId, so it holds a boxed BoatConfig.BoatID.
		/// </summary>
		public object itemIdSpecialOffer;
		/// <summary>
		/// Money package whose valueInDollar Awake copies into a special offer, so buying the offer
		/// also pays out that amount.
		/// </summary>
		public PurchaseItemId additionalId = PurchaseItemId.NONE;
	}

	/// <summary>
	/// Ids of special offers still for sale, in enum order; monetarization.lastSpecialOfferIndex
	/// indexes into it, so every change to its length has to wrap that index.
	/// </summary>
	private List<PurchaseItemId> specialOfferIdList = new List<PurchaseItemId>();

	private MoneySaveData money;
	private MonetarizationSaveData monetarization;

	private Dictionary<PurchaseItemId, PurchaseItemData> purchaseItemDict = new Dictionary<PurchaseItemId, PurchaseItemData>();
	
	private bool receivedItemInfo = false;
	private bool hasOfferWall = false;

	
	private void Awake()
	{
		// Registered before the billing module is initialised and before the requests at the end
		// of Awake.
		BillingManager.Instance.AddDelegate( this, "mnBilling0" );
		
		monetarization = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;

		string appendForTesting = "";

		PurchaseItemData itemData = new PurchaseItemData();
		itemData.id = PurchaseItemId.VERY_SMALL_DYNAMITE_DOLLARS;
		itemData.storeId = BILLING_STORE_ID_STASH_DYNAMITE_DOLLARS + appendForTesting;
		itemData.valueInDollar = 400;
		itemData.iconSpriteName = "ngui_inapp_verysmall";
		purchaseItemDict.Add(itemData.id, itemData);
		itemData = new PurchaseItemData();
		itemData.id = PurchaseItemId.SMALL_DYNAMITE_DOLLARS;
		itemData.storeId = BILLING_STORE_ID_SAFE_DYNAMITE_DOLLARS + appendForTesting;
		itemData.valueInDollar = 900;
		itemData.iconSpriteName = "ngui_inapp_small";
		purchaseItemDict.Add(itemData.id, itemData);
		itemData = new PurchaseItemData();
		itemData.id = PurchaseItemId.MEDIUM_DYNAMITE_DOLLARS;
		itemData.storeId = BILLING_STORE_ID_TRANSPORTER_DYNAMITE_DOLLARS + appendForTesting;
		itemData.valueInDollar = 2000;
		itemData.iconSpriteName = "ngui_inapp_medium";
		purchaseItemDict.Add(itemData.id, itemData);
		itemData = new PurchaseItemData();
		itemData.id = PurchaseItemId.BIG_DYNAMITE_DOLLARS;
		itemData.storeId = BILLING_STORE_ID_HOUSE_DYNAMITE_DOLLARS + appendForTesting;
		itemData.valueInDollar = 5250;
		itemData.iconSpriteName = "ngui_inapp_bigmoney";
		purchaseItemDict.Add(itemData.id, itemData);
		itemData = new PurchaseItemData();
		itemData.id = PurchaseItemId.HUGE_DYNAMITE_DOLLARS;
		itemData.storeId = BILLING_STORE_ID_PLANET_DYNAMITE_DOLLARS + appendForTesting;
		itemData.valueInDollar = 11000;
		itemData.iconSpriteName = "ngui_inapp_hugemoney";
		purchaseItemDict.Add(itemData.id, itemData);

		itemData = new PurchaseItemData();
		itemData.id = PurchaseItemId.REMOVE_ADS;
		itemData.storeId = BILLING_STORE_ID_REMOVE_ADS + appendForTesting;
		itemData.valueInDollar = 0;
		itemData.iconSpriteName = "ngui_inapp_noads";
		itemData.isManaged = true;
		itemData.hasHeadline = true;
		// Stays buyable only while ads are still on, so after a finished purchase the offer stays
		// hidden on later launches.
		itemData.isAvailable = monetarization.adsEnabled;
		itemData.headlineMacro = "T_REMOVE_ADS_HEADER";
		purchaseItemDict.Add(itemData.id, itemData);

		itemData = new PurchaseItemData();
		itemData.id = PurchaseItemId.FACEBOOK_LIKE;
		itemData.storeId = String.Empty;
		itemData.valueInDollar = 10;
		itemData.iconSpriteName = "ngui_inapp_facebook";
		itemData.hasHeadline = false;
		itemData.headlineMacro = "T_PURCHASE_ITEM_DOLLARS_FREE";
		itemData.buttonTextMacro = "T_FACEBOOK_LIKE_SHORT";
		itemData.buttonGfxName = "ngui_button_inapp_facebook";
		itemData.hasRealPrice = false;
		itemData.showSpinner = false;
		itemData.isManaged = true;
		// Rewarded locally without the store; its availability is kept in its own save flag so it
		// is offered only once.
		itemData.isAvailable = monetarization.isFacebookPurchaseItemAvailable;
		purchaseItemDict.Add(itemData.id, itemData);
		
		itemData = new PurchaseItemData();
		itemData.id = PurchaseItemId.FREE_DOLLARS;
		itemData.storeId = String.Empty;
		itemData.valueInDollar = 0;
		itemData.iconSpriteName = "ngui_inapp_free";
		itemData.hasHeadline = true;
		itemData.headlineMacro = "T_PURCHASE_ITEM_DOLLARS_FREE";
		itemData.showSpinner = false;
		purchaseItemDict.Add(itemData.id, itemData);
		// Set unconditionally, which makes IsPurchaseItemIdAvailable accept FREE_DOLLARS.
		hasOfferWall = true;


		// special offers
		itemData = new PurchaseItemData();
		// Boats are added in the order 2, 1, 3, but the special-offer list below is built in enum
		// order, giving 1, 2, 3.
		itemData.id = PurchaseItemId.SPECIAL_BOAT_2;
		itemData.storeId = BILLING_STORE_ID_SPECIAL_ITEM_BOAT_2 + appendForTesting;
		itemData.valueInDollar = 0;
		itemData.iconSpriteName = "ngui_inapp_boat_steampunk";
		itemData.isManaged = true;
		itemData.hasHeadline = true;
		// Availability comes from the save data, so a boat bought in an earlier session is not
		// offered again.
		itemData.isAvailable = monetarization.GetPurchaseItemAvailable(itemData.id);
		itemData.headlineMacro = "T_PURCHASE_ITEM_RAREBOAT";
		itemData.isSpecialOffer = true;
		itemData.itemIdSpecialOffer = BoatConfig.BoatID.ZEPPELIN_STEAMPUNK;
		itemData.additionalId = PurchaseItemId.SMALL_DYNAMITE_DOLLARS;
		purchaseItemDict.Add(itemData.id, itemData);
		
		itemData = new PurchaseItemData();
		itemData.id = PurchaseItemId.SPECIAL_BOAT_1;
		itemData.storeId = BILLING_STORE_ID_SPECIAL_ITEM_BOAT_1 + appendForTesting;
		itemData.valueInDollar = 0;
		itemData.iconSpriteName = "ngui_inapp_boat_submarine";
		itemData.isManaged = true;
		itemData.hasHeadline = true;
		itemData.isAvailable = monetarization.GetPurchaseItemAvailable(itemData.id);
		itemData.headlineMacro = "T_PURCHASE_ITEM_RAREBOAT";
		itemData.isSpecialOffer = true;
		itemData.itemIdSpecialOffer = BoatConfig.BoatID.UDSSR_SUBMARINE;
		itemData.additionalId = PurchaseItemId.SMALL_DYNAMITE_DOLLARS;
		purchaseItemDict.Add(itemData.id, itemData);
		
		itemData = new PurchaseItemData();
		itemData.id = PurchaseItemId.SPECIAL_BOAT_3;
		itemData.storeId = BILLING_STORE_ID_SPECIAL_ITEM_BOAT_3 + appendForTesting;
		itemData.valueInDollar = 0;
		itemData.iconSpriteName = "ngui_inapp_boat_angelboat";
		itemData.isManaged = true;
		itemData.hasHeadline = true;
		itemData.isAvailable = monetarization.GetPurchaseItemAvailable(itemData.id);
		itemData.headlineMacro = "T_PURCHASE_ITEM_RAREBOAT";
		itemData.isSpecialOffer = true;
		itemData.itemIdSpecialOffer = BoatConfig.BoatID.ANGELBOAT;
		itemData.additionalId = PurchaseItemId.SMALL_DYNAMITE_DOLLARS;
		purchaseItemDict.Add(itemData.id, itemData);
		
		money = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money;

		PurchaseItemData specialOfferData = null;
		// Walks ids 0 to 10; each of them has a dictionary entry, so the lookup succeeds for every
		// id that IsPurchaseItemIdAvailable lets through.
		for(PurchaseItemId itemId=0; itemId<PurchaseItemId.MAX; itemId++)
		{
			if(IsPurchaseItemIdAvailable(itemId) == false)
			{
				continue;
			}
			specialOfferData = purchaseItemDict[itemId];
			if(specialOfferData == null || specialOfferData.isAvailable == false || specialOfferData.isSpecialOffer == false)
			{
				continue;
			}
			if(specialOfferData.additionalId != PurchaseItemId.NONE)
			{
				// Example: each boat takes SMALL_DYNAMITE_DOLLARS' 900, so buying a boat also adds
				// 900 * 100 to money in OnPurchaseSuccess.
				specialOfferData.valueInDollar = purchaseItemDict[specialOfferData.additionalId].valueInDollar;
			}
			else
			{
				Debug.LogError("GlobalBillingManager - Special offer needs an additional purchase item id (money package)!");
			}
			// Offers already bought are skipped above, so the list holds only offers still for
			// sale.
			specialOfferIdList.Add(itemId);
		}
		// On first launch the 24-hour rotation clock starts now, so the first switch happens a day
		// later.
		if(monetarization.lastSpecialOfferTime == 0)
		{
			monetarization.lastSpecialOfferTime = DateTime.Now.ToBinary();
		}

		// Init comes before the item-info and restore requests; restored purchases come back
		// through OnPurchaseRestored.
		BillingManager.Instance.Init();
		RequestPurchaseItemInfo();
		RequestRestoreTransactions();
	}

	/// <summary>
	/// Declines only FREE_DOLLARS when there is no offer wall; an id without a dictionary entry,
	/// such as NONE or MAX, makes GetPurchaseItemData throw.
	/// </summary>
	public void RequestPurchase( PurchaseItemId itemId )
	{
		if ( GetPurchaseItemData( itemId ) != null )
		{
			RequestPurchase( GetPurchaseItemData( itemId ) );
		}
		else
		{
			Debug.LogError( "Requested purchase '" + itemId + "' is not available on this platform!" );
		}
	}

	/// <summary>
	/// Null or unavailable items are ignored. The Facebook item is rewarded locally, the
	/// free-dollars item opens the offer wall, and every other item goes to the store, whose answer
	/// returns through the delegate methods below.
	/// </summary>
	public void RequestPurchase( PurchaseItemData itemData )
	{
		if ( itemData != null && itemData.isAvailable )
		{
			switch ( itemData.id )
			{
				case PurchaseItemId.FACEBOOK_LIKE:
				{
					// Pays 10 * 100 at once; OnPurchaseSuccess skips the payout for this id, so it
					// is not paid twice.
					money.AddMoney( itemData.valueInDollar * 100 ); // will be needed for the presenter!
					monetarization.isFacebookPurchaseItemAvailable = false;
					Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
					// OnPurchaseSuccess runs about one second later, marking the entry unavailable
					// and raising OnPurchaseDone.
					StartCoroutine( WaitForPurchase( itemData ) );
					Application.OpenURL("https://www.facebook.com/pages/Example-Page/100000000000000");
					break;
				}
				case PurchaseItemId.FREE_DOLLARS:
				{
					// Offer wall rewards arrive through
					// GlobalVirtualCurrencyManager.OnCurrencyUpdate, not through this class.
					VirtualCurrencyManager.Instance.RequestOffers( "mnOfferwallMeta0" );
					break;
				}
				default:
				{
					// Marks the item as pending until OnPurchaseSuccess or OnPurchaseFailure
					// clears it.
					itemData.isRequested = true;
					BillingManager.Instance.RequestPurchase( itemData.storeId, "mnBilling0" );
					break;
				}
			}
		}
	}

	public void RequestPurchaseItemInfo()
	{
		BillingManager.Instance.RequestItemInformation( "mnBilling0" );
	}

	public void RequestRestoreTransactions()
	{
		BillingManager.Instance.RequestRestoreTransactions( "mnBilling0" );
	}

	/// <summary>
	/// Returns null only for FREE_DOLLARS without an offer wall; other ids are looked up directly.
	/// </summary>
	public PurchaseItemData GetPurchaseItemData( PurchaseItemId itemId )
	{
		if ( IsPurchaseItemIdAvailable( itemId ) )
		{
			return purchaseItemDict[itemId];
		}

		return null;
	}

	public bool GetPurchaseItemIdAvailable( PurchaseItemId itemId )
	{
		PurchaseItemData data = GetPurchaseItemData( itemId );

		if ( data != null )
		{
			return data.isAvailable;
		}

		return false;
	}

	/// <summary>
	/// Linear search by exact store id; an unknown id yields null, which the callers either check
	/// or pass to OnPurchaseSuccess, which ignores it.
	/// </summary>
	PurchaseItemData FindItemByPurchaseId( string storeId )
	{
		foreach ( PurchaseItemData data in purchaseItemDict.Values )
		{
			if ( storeId == data.storeId )
			{
				return data;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Copies store price strings onto matching entries; an entry whose store id is missing from
	/// items, or whose price is empty, keeps its old price. The change event fires only when at
	/// least one price was copied.
	/// </summary>
	private void UpdatePurchaseItems( Dictionary<string, BillingManager.PurchaseItem> items )
	{
		PurchaseItemData data = null;
		BillingManager.PurchaseItem itemData;
		bool didUpdateSomething = false;
		for ( PurchaseItemId itemId = 0; itemId < PurchaseItemId.MAX; itemId++ )
		{
			if ( IsPurchaseItemIdAvailable( itemId ) )
			{
				data = purchaseItemDict[itemId];
				if ( items.TryGetValue( data.storeId, out itemData ) && !String.IsNullOrEmpty( itemData.getItemPrice() ) )
				{
					didUpdateSomething = true;
					data.realPrice = itemData.getItemPrice();
					data.realPriceUpdated = true;
				}
			}
		}

		if ( OnUpdatePurchaseItemInfoChanged != null && didUpdateSomething )
		{
			OnUpdatePurchaseItemInfoChanged();
		}
	}

	/// <summary>
	/// Advances the offer once at least 24 hours have passed since lastSpecialOfferTime. Example:
	/// with three offers at index 2 the index becomes 3 % 3 = 0 and the clock restarts. It is
	/// called only after IsSpecialOfferAvailable, so the count is not zero here.
	/// </summary>
	void UpdateSpecialOfferId () 
	{
		if((DateTime.Now - DateTime.FromBinary(monetarization.lastSpecialOfferTime)).TotalHours >= 24.0)
		{
			monetarization.lastSpecialOfferIndex += 1;
			monetarization.lastSpecialOfferTime = DateTime.Now.ToBinary();
			monetarization.lastSpecialOfferIndex %= specialOfferIdList.Count;
			if(OnUpdatePurchaseSpecialOfferChanged != null)
			{
				OnUpdatePurchaseSpecialOfferChanged();
			}
		}
	}

	/// <summary>
	/// Rotates the offer first if it is due; returns MEDIUM_DYNAMITE_DOLLARS once no special offer
	/// is left.
	/// </summary>
	public PurchaseItemId GetCurrentSpecialOfferId ()
	{
		if(IsSpecialOfferAvailable() == true)
		{
			UpdateSpecialOfferId();
			return specialOfferIdList[monetarization.lastSpecialOfferIndex];
		}
		return PurchaseItemId.MEDIUM_DYNAMITE_DOLLARS;
	}

	/// <summary>
	/// Reads the stored index without rotating it, so it reflects the offer last picked by
	/// GetCurrentSpecialOfferId or by a purchase.
	/// </summary>
	public bool CheckSpecialOfferByItemId(object ItemId)
	{
		if(IsSpecialOfferAvailable() == true && GetPurchaseItemData(specialOfferIdList[monetarization.lastSpecialOfferIndex]).itemIdSpecialOffer.Equals(ItemId))
		{
			return true;
		}
		return false;
	}

	public bool IsSpecialOfferAvailable()
	{
		return specialOfferIdList.Count > 0;
	}

	/// <summary>
	/// WaitForSeconds runs on scaled time and would not finish while timeScale is 0, so that case
	/// counts real time frame by frame instead.
	/// </summary>
	IEnumerator WaitForPurchase( PurchaseItemData itemData )
	{
		float delay = 1.0f;
		if ( Time.timeScale > 0.0f )
		{
			yield return new WaitForSeconds( delay );
		}
		else
		{
			float startTime = Time.realtimeSinceStartup;
			while ( startTime + delay > Time.realtimeSinceStartup )
			{
				yield return null;
			}
		}
		OnPurchaseSuccess( itemData );
	}

	/// <summary>
	/// Common end point for store success, restores and the Facebook item. Unavailable entries are
	/// ignored, which keeps a managed item from paying out twice.
	/// </summary>
	void OnPurchaseSuccess( PurchaseItemData itemData )
	{
		if ( itemData != null && itemData.isAvailable )
		{
			switch ( itemData.id )
			{
				case PurchaseItemId.SPECIAL_BOAT_1:
				case PurchaseItemId.SPECIAL_BOAT_2:
				case PurchaseItemId.SPECIAL_BOAT_3:
				{
					Singleton<ItemManager>.SharedInstance().SendMessageItemUnlockedByItemID( itemData.itemIdSpecialOffer );
					break;
				}
				case PurchaseItemId.REMOVE_ADS:
				{
					Singleton<GlobalAdManager>.SharedInstance().StopAdRemoveSpinner();
				
					Singleton<GlobalAdManager>.SharedInstance().HideBanner( true );
					// Clears both the saved flag and the entry, so the managed block below skips
					// the save-data setter for this id.
					monetarization.adsEnabled = itemData.isAvailable = false;
					
					Singleton<GlobalAdManager>.SharedInstance().RemoveDelegate();
					break;
				}
			}
			// Managed items can be had once: the entry is hidden now, and the save data keeps it
			// hidden on later launches.
			if ( itemData.isManaged )
			{
				itemData.isAvailable = false;
				if ( itemData.id != PurchaseItemId.REMOVE_ADS ) // This is managed, when the ad banner is actually removed.
				{
					monetarization.SetPurchaseItemAvailable( itemData.id, false );
				}
			}
			// Example: MEDIUM_DYNAMITE_DOLLARS pays 2000 * 100, while REMOVE_ADS pays nothing
			// because its value is 0.
			if ( itemData.valueInDollar > 0 && itemData.id != PurchaseItemId.FACEBOOK_LIKE ) // Facebook already adds the proper amount of coins.
			{
				money.AddMoney( itemData.valueInDollar * 100 );
			}
			itemData.isRequested = false;
			
			if(itemData.isSpecialOffer)
			{
				// Removes the bought offer and wraps the index into the shorter list. Example:
				// list 8, 9, 10 at index 2; buying 9 leaves 8, 10 and index 2 % 2 = 0. The clock
				// restarts, so the next offer stays for a full day.
				for(int index = 0; index < specialOfferIdList.Count; index++)
				{
					if(specialOfferIdList[index] == itemData.id)
					{
						specialOfferIdList.Remove(specialOfferIdList[index] );
						if(specialOfferIdList.Count > 0)
						{
							monetarization.lastSpecialOfferIndex %= specialOfferIdList.Count;
							monetarization.lastSpecialOfferTime = DateTime.Now.ToBinary();
						}
						if(OnUpdatePurchaseSpecialOfferChanged != null)
						{
			    			OnUpdatePurchaseSpecialOfferChanged();
						}
						break;
					}
				}
			}
			
			// Listeners run before the save below.
			if ( OnPurchaseDone != null )
			{
    			OnPurchaseDone( true, itemData.id );
			}

			Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
		}
	}
	
	/// <summary>
	/// Only FREE_DOLLARS can be refused, and only when no offer wall is set; every other id, NONE
	/// and MAX included, passes.
	/// </summary>
	public bool IsPurchaseItemIdAvailable( PurchaseItemId id )
	{
		if(id == PurchaseItemId.FREE_DOLLARS && !hasOfferWall)
		{
			return false;
		}
		return true;
	}
	
	#region Interface: BillingManager.Delegate implementation
	
	public void OnInAppPurchaseAvailable( string moduleIdentifier, bool inAppPurchaseAvailable )
	{
	}

	/// <summary>
	/// Store success for the module registered in Awake; callbacks for other modules are ignored.
	/// </summary>
	public void OnPurchaseSuccess( string moduleIdentifier, string itemIdentifier )
	{
		if ( "mnBilling0" == moduleIdentifier)
		{
			// method OnPurchaseSuccess is 2x.. REALLY?!
			PurchaseItemData itemData = FindItemByPurchaseId( itemIdentifier );
			OnPurchaseSuccess( itemData );
		}
	}

	/// <summary>
	/// Replays a restored purchase only while its entry is still available, so items already marked
	/// as bought in the save data are not rewarded again.
	/// </summary>
	public void OnPurchaseRestored( string moduleIdentifier, string itemIdentifier )
	{
		if ( "mnBilling0" == moduleIdentifier )
		{
			PurchaseItemData data = FindItemByPurchaseId( itemIdentifier );

			// IMPORTANT: We only check for is available, as we execute this on app-start
			if ( data != null && data.isAvailable )
			{
				OnPurchaseSuccess( data );
			}
		}
	}

	/// <summary>
	/// Clears the pending flag and reports failure; unknown store ids are dropped. The remove-ads
	/// spinner is stopped here just as on success.
	/// </summary>
	public void OnPurchaseFailure( string moduleIdentifier, string itemIdentifier, BillingManager.Error errorCode )
	{
		if ( "mnBilling0" == moduleIdentifier )
		{
			PurchaseItemData data = FindItemByPurchaseId( itemIdentifier );

			if ( data != null )
			{
				if ( data.id == PurchaseItemId.REMOVE_ADS )
				{
					Singleton<GlobalAdManager>.SharedInstance().StopAdRemoveSpinner();
				}
				data.isRequested = false;

				if ( OnPurchaseDone != null )
				{
					OnPurchaseDone( false, data.id );
				}
			}
		}
	}

	/// <summary>
	/// The item list is fetched before the module check; a null or empty list leaves all prices
	/// unchanged.
	/// </summary>
	public void OnReceivedProductInformation( string moduleIdentifier )
	{
		Dictionary<string, BillingManager.PurchaseItem> itemInfo = BillingManager.Instance.GetAvailableItems( moduleIdentifier );
		
		if ( "mnBilling0" == moduleIdentifier && itemInfo != null && itemInfo.Count > 0 )
		{
			UpdatePurchaseItems( itemInfo );
		}
	}
	
	#endregion
}
