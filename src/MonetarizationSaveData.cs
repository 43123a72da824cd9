/*
 * Stores the monetization settings and state kept in the save game: ad network weights, rate-me
 * and interstitial timeouts, money spent per item kind, special offer tracking, purchase
 * availability per item, and play-time thresholds for analytics. The four thresholds are reached
 * through an integer category from 0 to 3. A threshold set to TIME_CATEGORY_HANDLED marks its
 * category as done.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class MonetarizationSaveData 
{
	
	/// <summary>
	/// Set false once remove-ads is bought, which turns every ad off for good.
	/// </summary>
	public bool adsEnabled = true; // disables all ads 
	
	[System.Serializable]
	public class PurchaseSaveData
	{
		public GlobalBillingManager.PurchaseItemId itemId;
		public bool isAvailable;
	}

	public float interstitialTimeRewardValue = 20f;
	public bool interstitialTimeRewardAvailable = false;

	
	public int ratemeTimeout0 = 1800; // 0.5 hours
	public int ratemeTimeout1 = 86400; // 1 day
	public int ratemeTimeout2 = 259200; // 3 days
	
	public int interstitialDelay = 300; // 5 min
	
	public int interstitialWeightChartboost = 2;
	public int interstitialWeightAdmob = 4;
	public int interstitialWeightAdColony = 4;
	
	public int rewardedInterstitialWeightSupersonic;
	public int rewardedInterstitialWeightAdColony = 1;
	
	public int offerwallWeightSupersonic = 1;
	public int offerwallWeightSponsorpay = 1;
	
	public int spentMoneyForBoatCustomizations = 0;
	public int spentMoneyForCharCustomizations = 0;
	public int spentMoneyForBoats = 0;
	public int spentMoneyForBoatSkills = 0;
	public int spentMoneyForCharacters = 0;
	public int spentMoneyForCharSkills = 0;
	public int spentMoneyForDynamite = 0;
	public int spentMoneyForSpecialWeapons = 0;
	public int spentMoneyForFishingBoxes = 0;

	public bool isFacebookPurchaseItemAvailable = true;
	public long lastSpecialOfferTime = 0; // time last special offer was shown
	public int lastSpecialOfferIndex = 0; // index of the last special offer the player had
	public List<PurchaseSaveData> purchaseAvailable;
	
	public long playTimeInSeconds = -1;
	
	public long analyticsPlayTimeCategory0 = 10*60; // 10 minutes
	public long analyticsPlayTimeCategory1 = 30*60; // 30 minutes
	public long analyticsPlayTimeCategory2 = 60*60; // 60 minutes
	public long analyticsPlayTimeCategory3 = 5*60*60; // 5 hours
	
	/// <summary>
	/// Matches the four threshold fields, which are categories 0 to 3.
	/// </summary>
	public const int TIME_CATEGORIES_MAX = 4;
	/// <summary>
	/// SetAnalyticsPlayTimeCategory stores this value in place of a threshold to mark it handled,
	/// and GetAnalyticsPlayTimeCategoryHandled tests for it.
	/// </summary>
	public const int TIME_CATEGORY_HANDLED = -2;
	
	public MonetarizationSaveData()
	{
		purchaseAvailable = new List<PurchaseSaveData>();
	}
	
	
	/// <summary>
	/// An unknown category returns long.MaxValue, a threshold that no play time reaches.
	/// </summary>
	public long GetAnalyticsPlayTimeCategoryValue(int category)
	{
		switch (category)
		{
		case 0:
			return analyticsPlayTimeCategory0;
		case 1:
			return analyticsPlayTimeCategory1;
		case 2:
			return analyticsPlayTimeCategory2;
		case 3:
			return analyticsPlayTimeCategory3;
		default:
			return long.MaxValue; // fallback
		}
	}
	
	/// <summary>
	/// Categories outside 0 to 3 are silently ignored. Passing TIME_CATEGORY_HANDLED as the value
	/// marks the category as handled.
	/// </summary>
	public void SetAnalyticsPlayTimeCategory(int category, long value)
	{
		switch (category)
		{
		case 0:
			analyticsPlayTimeCategory0 = value;
			break;
		case 1:
			analyticsPlayTimeCategory1 = value;
			break;
		case 2:
			analyticsPlayTimeCategory2 = value;
			break;
		case 3:
			analyticsPlayTimeCategory3 = value;
			break;
		}
	}
	
	/// <summary>
	/// Unknown categories report true, the same answer a handled category gives.
	/// </summary>
	public bool GetAnalyticsPlayTimeCategoryHandled(int category)
	{
		switch (category)
		{
		case 0:
			return analyticsPlayTimeCategory0 == TIME_CATEGORY_HANDLED;
		case 1:
			return analyticsPlayTimeCategory1 == TIME_CATEGORY_HANDLED;
		case 2:
			return analyticsPlayTimeCategory2 == TIME_CATEGORY_HANDLED;
		case 3:
			return analyticsPlayTimeCategory3 == TIME_CATEGORY_HANDLED;
		default:
			return true; // fallback
		}
	}
	
	
	/// <summary>
	/// Recreates the list if it is null, then updates the item's existing entry or appends one,
	/// keeping one entry per item.
	/// </summary>
	public void SetPurchaseItemAvailable(GlobalBillingManager.PurchaseItemId itemId, bool isAvailable)
	{
		if (purchaseAvailable == null)
		{
			purchaseAvailable = new List<PurchaseSaveData>();
		}
		
		for (int i=0; i<purchaseAvailable.Count; i++)
		{
			if (purchaseAvailable[i].itemId == itemId)
			{
				purchaseAvailable[i].isAvailable = isAvailable;
				return;
			}
		}
		
		PurchaseSaveData psd = new PurchaseSaveData();
		psd.isAvailable = isAvailable;
		psd.itemId = itemId;
		purchaseAvailable.Add(psd);
	}
	
	/// <summary>
	/// An item with no entry, or a null list, counts as available, so every item is purchasable
	/// until it is marked otherwise.
	/// </summary>
	public bool GetPurchaseItemAvailable(GlobalBillingManager.PurchaseItemId itemId)
	{
		if (purchaseAvailable == null)
		{
			return true;
		}
		
		for (int i=0; i<purchaseAvailable.Count; i++)
		{
			if (purchaseAvailable[i].itemId == itemId)
			{
				return purchaseAvailable[i].isAvailable;
			}
		}

		return true;
	}
}
