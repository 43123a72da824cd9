/*
 * Builds and animates a boat entry in the menu carousel. Create instantiates the prefab, attaches
 * a menu boat model, runs the base Init, places the model from a per-boat MenuBoatConfig and fills
 * the speed and health rank labels. SetItemRendererValues gives each boat sprite a base sort value
 * from its z position. OnItemMoved adds the base depth offset to those values, fades the sprites
 * and keeps the labels above the card. Selection starts the boat animator, particles, clouds,
 * frame animation and water motion, and deselection pauses all of these except the particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarouselItemBoat : CarouselItem
{
	/// <summary>
	/// Baseline speed for ranking; a boat at exactly this speed shows rank 1.
	/// </summary>
	private const float DEFAULT_MOVEMENT_SPEED = 4.0f;
	/// <summary>
	/// Baseline health; each further 5 points adds one rank.
	/// </summary>
	private const float DEFAULT_HEALTH = 15;

	public GameObject boatObject {get;set;}
    public Animator boatAnimator { get; set; }

	[Space(2)]
	[Header("CAROUSEL ITEM BOAT")]
	[Space(3)]
	[SerializeField]
	MenuBoatConfig[] menuBoatConfigs;

	int boatSpeedRank;
	int boatHealthRank;

	HGNumberfont speedLabel;
	HGNumberfont healthLabel;

	SpriteRenderer [] itemRenderers;
	/// <summary>
	/// Index-aligned with itemRenderers; holds each renderer's z-derived base sort order.
	/// </summary>
	int [] sortingValues = null;

	MenuCloudAnimtor cloutAnimator;

	FrameAnimatorCoroutine frameAnimator;

	BuoyWaterMovement simpleWaterMovement;


	UIPanel uiPanelSpecialOffer;
	UILabel specialOfferLabel;
	
	int defaultSortingOrderUIPanel = 0;
	/// <summary>
	/// Customization-point sprites, fetched again by GameObject and re-sorted on every move.
	/// </summary>
	List<SortingDataCPart> sortingDataCParts;
	
	public class SortingDataCPart
	{
		public GameObject go;
		public int sortingValue;

		
		public SortingDataCPart()
		{
			
		}
	}
	
	/// <summary>
	/// itemID must be set before Init reads it. Init must run before SetItemRendererValues, which
	/// relies on isSpecialOffer and priceObject that Init sets.
	/// </summary>
	public static CarouselItemBoat Create(BoatConfig.BoatID boatID,MenuScreenBase menuScreenBase)
	{
		GameObject carouselItemBoatPrefab = Resources.Load<GameObject>("Prefabs/Menu/CarouselWidget/CarouselItemBoat");

		GameObject carouselItemBoatInstance = GameObject.Instantiate(carouselItemBoatPrefab) as GameObject;
		CarouselItemBoat carouselItemBoat = carouselItemBoatInstance.GetComponent<CarouselItemBoat>();

		carouselItemBoat.itemID = boatID;

		GameObject boatObject = carouselItemBoat.boatObject = BoatCollection.CreateMenuBoat(boatID);

		carouselItemBoat.Init(menuScreenBase);

		boatObject.SetActive(true);
        carouselItemBoat.boatAnimator = boatObject.GetComponentInChildren<Animator>();
        if (carouselItemBoat.boatAnimator != null)
        {
            // The animator stays off until the item is selected.
            carouselItemBoat.boatAnimator.enabled = false;
        }

        boatObject.GetComponent<BoatController>().InitCustomizations();

		// hides particle effects
		ParticleSystem[] pse = boatObject.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < pse.Length; i++)
		{
			pse[i].gameObject.SetActive(false);
		}
		

		MenuBoatConfig menuBoatConfig = carouselItemBoat.GetMenuBoatConfig(boatID);
		
		carouselItemBoat.SetItemRendererValues(menuBoatConfig);

		
		boatObject.transform.parent = CalriVel.GetChildByName(carouselItemBoat.gameObject,"BoatParent").transform;

		boatObject.transform.localPosition = menuBoatConfig.position;
		// The config scale is multiplied by 100, so the default config gives 100 on each axis.
		boatObject.transform.localScale = menuBoatConfig.scale * 100;

		// Example: a base speed of 6 gives (6 - 4) + 1 = 3. The cast drops any fraction.
		carouselItemBoat.boatSpeedRank = (int) ((carouselItemBoat.boatObject.GetComponent<BoatConfig>().GetBaseSkillValue(BoatSkill.SkillID.MOVEMENT_SPEED) - DEFAULT_MOVEMENT_SPEED) + 1);
		// Example: a healthMax of 25 gives (25 - 15) / 5 + 1 = 3.
		carouselItemBoat.boatHealthRank = (int)((carouselItemBoat.boatObject.GetComponent<BoatConfig>().healthMax - DEFAULT_HEALTH)/5 + 1);


		carouselItemBoat.speedLabel = CalriVel.GetChildByName(carouselItemBoat.gameObject,"SpeedLabel").GetComponent<HGNumberfont>();

		carouselItemBoat.healthLabel = CalriVel.GetChildByName(carouselItemBoat.gameObject,"HealthLabel").GetComponent<HGNumberfont>();

		carouselItemBoat.speedLabel.SetLabel(carouselItemBoat.boatSpeedRank.ToString());
		carouselItemBoat.healthLabel.SetLabel(carouselItemBoat.boatHealthRank.ToString());

		return carouselItemBoat;
	}

	/// <summary>
	/// Moves the model to the UI layer and the Default sorting layer, then sets each sprite's base
	/// order from world z. For example, z = 0.05 gives 100 - 50 = 50, so sprites with lower z draw
	/// on top. It also prepares the special-offer panel and pauses the scenery animations until
	/// selection.
	/// </summary>
	public void SetItemRendererValues(MenuBoatConfig mbc)
	{
		CalriVel.SetLayerRecursively(this.boatObject, "UI");
		CalriVel.SetSortingLayerNameRecursively(this.boatObject, "Default");

		itemRenderers = boatObject.GetComponentsInChildren<SpriteRenderer>();
		sortingValues = new int[itemRenderers.Length];
		sortingDataCParts = new List<SortingDataCPart>();
		
		uiPanelSpecialOffer = transform.Find("BG/BottomDescription/UIPanel").GetComponent<UIPanel>();
		
		// Special offers hide the price and keep the panel's original sortingOrder as the base for
		// depth offsets; other items hide the panel.
		if (isSpecialOffer)
		{
			specialOfferLabel = uiPanelSpecialOffer.GetComponentInChildren<UILabel>();
			priceObject.SetActive(false);
			defaultSortingOrderUIPanel = uiPanelSpecialOffer.sortingOrder;
			
			CheckSpecialOffer();

		}
		else
		{
			uiPanelSpecialOffer.cachedGameObject.SetActive(false);
		}
		
		for(int i=0;i<itemRenderers.Length;i++)
		{
			SpriteRenderer renderer = itemRenderers[i];
			
			int sortingValue = 100 - Mathf.RoundToInt(renderer.transform.position.z * 1000);
			
			if(renderer.GetComponent<BoatCustomizationPoint>() != null)
			{
				SortingDataCPart tempSortingDataCPart = new SortingDataCPart();
				tempSortingDataCPart.go = renderer.gameObject;
				tempSortingDataCPart.sortingValue = sortingValue;
				
				sortingDataCParts.Add(tempSortingDataCPart);
			}
			
			itemRenderers[i].sortingOrder = sortingValue;
			
			sortingValues[i] = sortingValue;
			
		}
		
		cloutAnimator = gameObject.GetComponentInChildren<MenuCloudAnimtor>();
		
		frameAnimator = gameObject.GetComponentInChildren<FrameAnimatorCoroutine>();
		
		simpleWaterMovement = gameObject.GetComponentInChildren<BuoyWaterMovement>();
		
		cloutAnimator.isPaused = true;
		
		frameAnimator.isPaused = true;
		
		simpleWaterMovement.enabled = false;
	}

	/// <summary>
	/// The base method skips enabling particles while the item is locked.
	/// </summary>
	public override void OnItemSelected (bool isInitialItemSelection)
	{
		base.OnItemSelected (isInitialItemSelection);

        if (boatAnimator != null)
        {
            boatAnimator.enabled  = true;
        }

		SetUnityParticleSystemsEnabled(true);

		cloutAnimator.isPaused = false;

		frameAnimator.isPaused = false;

		simpleWaterMovement.enabled = true;

		if (!isInitialItemSelection) {
			// Plays the equipment sound after 0.5 s, and only if the item is still selected then.
			StartCoroutine(CoroutineStartEquipmentSfxWithDelay(0.5f));
		}
	}

	public override void OnItemDeselected ()
	{
		base.OnItemDeselected ();

        if(boatAnimator != null)
        {
            boatAnimator.enabled = false;
        }

		cloutAnimator.isPaused = true;

		frameAnimator.isPaused = true;

		simpleWaterMovement.enabled = false;
	}

	IEnumerator CoroutineStartEquipmentSfxWithDelay(float delay)
	{
		yield return new WaitForSeconds (delay);
		if (itemSelected) {
			DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupMenuSFX",Camera.main.transform.position,1.0f,null,0f,"SFX_Select_Boat");
		}
		
	}

	/// <summary>
	/// Reuses the base depth offset and alpha so the model sorts and fades with the card. The
	/// labels sit at priceLabelDepthAddition plus the offset, and the league label gets another 100
	/// to stay above them. Customization parts are put back on the Default layer on every move.
	/// </summary>
	public override void OnItemMoved(float centerDistancePercentage)
	{
		base.OnItemMoved (centerDistancePercentage);

		// BOAT DEPTH & SHADER DEPTH
		int depth = CalculateDepthAddition(centerDistancePercentage);
		float alphaValue = CalculateAlphaValue(centerDistancePercentage);
		
		for (int i = 0; i < itemRenderers.Length; i++)
		{
			int fixDepth = depth;
			if (itemRenderers[i] != null)
			{
				itemRenderers[i].sortingOrder = sortingValues[i] + depth;
				
				itemRenderers[i].color = new Color(itemRenderers[i].color.r,itemRenderers[i].color.g,itemRenderers[i].color.b,alphaValue);
				
			}
		}

		if(isSpecialOffer)
		{
			uiPanelSpecialOffer.sortingOrder = defaultSortingOrderUIPanel+depth;
		}
		else if(priceObject && priceLabel)
		{
			priceLabel.SetSortingOrder(priceLabelDepthAddition + depth);
		}

		if (unlockLabelObject && unlockLeagueLvlLabel)
		{
			unlockLeagueLvlLabel.SetSortingOrder(priceLabelDepthAddition + depth + 100);
		}
		
		if(speedLabel)
		{
			speedLabel.SetSortingOrder(priceLabelDepthAddition + depth);
		}
		if(healthLabel)
		{
			healthLabel.SetSortingOrder(priceLabelDepthAddition + depth);
		}
		
		
		SortingDataCPart sortingDataCPart;
		SpriteRenderer renderer = null;
		for(int i = 0; i < sortingDataCParts.Count; i++)
		{
			sortingDataCPart = sortingDataCParts[i];
			
			renderer = sortingDataCPart.go.GetComponent<SpriteRenderer>();
			
			if(renderer != null)
			{
				renderer.sortingLayerName = "Default";
				renderer.sortingOrder = sortingDataCPart.sortingValue + depth;
				renderer.color = new Color(renderer.color.r,renderer.color.g,renderer.color.b,alphaValue);
			}
			
		}
	}

	/// <summary>
	/// Linear search by boatID. If nothing matches, it logs a warning and returns a default config
	/// at zero position with unit scale.
	/// </summary>
	public MenuBoatConfig GetMenuBoatConfig(BoatConfig.BoatID boatID)
	{
		for (int i = 0; i < menuBoatConfigs.Length; i++)
		{
			if(menuBoatConfigs[i].boatID == boatID)
			{
				return menuBoatConfigs[i];
			}
		}
		
		Debug.LogWarning("CarouselItemBoat::GetMenuBoatConfig() : Couldnt Find "+boatID);
		
		MenuBoatConfig menuBoatConfig = new MenuBoatConfig();
		menuBoatConfig.boatID = boatID;
		menuBoatConfig.position = Vector3.zero;
		menuBoatConfig.scale = Vector3.one;
		menuBoatConfig.jumpOffsetY = 0.0f;
		
		return menuBoatConfig;
	}
	
	/// <summary>
	/// Runs only for special offers. When offers are available and the item is locked, the label
	/// says whether this item has an offer; otherwise the offer panel is disabled.
	/// </summary>
	protected override void CheckSpecialOffer()
	{
		base.CheckSpecialOffer();
		
		if (isSpecialOffer)
		{
			if (GlobalBillingManager.SharedInstance().IsSpecialOfferAvailable() && locked)
			{
				if (GlobalBillingManager.SharedInstance().CheckSpecialOfferByItemId(itemID))
				{
					specialOfferLabel.text = galrerel.Language.Get("T_PURCHASE_DAILYOFFER");
				}
				else
				{
					specialOfferLabel.text = galrerel.Language.Get("T_INAPP_PURCHASE_DAILYOFFER_NOTAVAILABLE");
				}
			}
			else
			{
				uiPanelSpecialOffer.enabled = false;
			}
		}
	}
}
