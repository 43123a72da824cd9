/*
 * Runs a menu screen with two modes. In the first, a carousel lets the player pick a boat. In the
 * second, customization mode, the chosen boat model is lifted off its card, and three carousels
 * (one per customization group) offer attachments for it. Awake looks up the widgets and wires
 * their handlers, and Start sorts the boat carousel and builds the customization items. After
 * that, clicks switch modes through GoToCustomizationSceen and GoBackToBoatSelection. A shared
 * flag, internalTransitionFinished, is cleared by transitions and popup-opening clicks and set
 * again by a timed coroutine, so input arriving mid-transition is dropped.
 * currentCustomGroupScreen holds the shown customization group, or _UNKOWN in plain boat
 * selection, and the back button reads it to choose its target.
 */
using UnityEngine;
using System.Collections;
using galrerel;
using System.Collections.Generic;

public class MenuScreenSelectBoat : MenuScreenBase 
{
	/// <summary>
	/// True while the screen is in customization mode. GoToCustomizationSceen sets it and
	/// GoBackToBoatSelection clears it, and UpdateItemSpecificButtons reads it to decide which
	/// buttons a locked item affects.
	/// </summary>
	public bool customScreenActive { get; private set; }
	
	private CarouselController carouselBoatSel;
	/// <summary>
	/// Holds one carousel per customization group, indexed by the group ID cast to int. The array
	/// has three slots, so FIGUREHEAD, STARBOARD and STERN must map to 0..2.
	/// </summary>
	private CarouselController[] boatCustomCarousels;
	
	private GameObject[] customGroupButtons;
	
	/// <summary>
	/// Set at the start of CoroutineSetCustomCarousel, before its delay, so the back button sees
	/// the new mode at once. _UNKOWN means no customization carousel is shown.
	/// </summary>
	private BoatCustomizationManager.BoatCustomGroupID currentCustomGroupScreen      = BoatCustomizationManager.BoatCustomGroupID._UNKOWN;
	
	private GameObject buttonEnterBoatCustom;
	private GameObject buttonSkillInfo;
	private GameObject buttonUpgradeSkillTouch;
	private GameObject buttonUpgradeSkill_ControllerOnly;

	private GameObject buttonUnlockCustomItem_ControllerOnly;
	
	/// <summary>
	/// Refers to the boat model taken from the selected boat card while customizing. It is set by
	/// BoatJumpOffCard and stays assigned after returning, which is why OnBoatCustomItemSelected
	/// only checks it for null.
	/// </summary>
	private GameObject customBoat;
	private Animator customBoatAnimator;
	
	/// <summary>
	/// Hold the model's local scale, local position and parent from before it was reparented, so
	/// BoatJumpOnCard can put it back on its card.
	/// </summary>
	private Vector3 customBoatOrigScale;
	private Vector3 customBoatOrigPos;
	private Transform customBoatOrigParent;
	
	/// <summary>
	/// Input guard flag. It is cleared when a transition or popup starts, and
	/// CoroutineSetInternalTransitionFinished sets it back after a fixed delay. Most handlers
	/// return early while it is false.
	/// </summary>
	private bool internalTransitionFinished                                          = true; // what a shitty name
	
	private UIRoot uiRoot;
	
	private MenuSkillDisplay boatSkillDisplay;

	/// <summary>
	/// Divisor for the wrap-around of the profile's special offer counter in OnEnterMenuScreen.
	/// With 2, the offer shows on every second entry.
	/// </summary>
	[SerializeField] private int specialOfferShowInterval = 2;	// show special every x-th time
	private int specialOfferCounter = 0;
	
	/// <summary>
	/// Resolves every widget by child name and stores the group carousels and group buttons in
	/// three-slot arrays indexed by group ID. It also hooks each button to its handler and fills
	/// the boat carousel. Some names are looked up under objectsParent and others under
	/// this.gameObject.
	/// </summary>
	protected override void Awake() 
	{
		// The base class awake method must always be called.
		base.Awake();
		
		uiRoot = GameObject.Find( "NGUI_UI_Root" ).GetComponent< UIRoot >();
		
		carouselBoatSel                                                              = CalriVel.GetChildByName( this.objectsParent, "CarouselWidgetBoatSel" ).GetComponent< CarouselController >();
		// The carousel calls back into this screen on click and on selection change. This is what
		// keeps the skill display and the grayed-out buttons in step with the selected boat.
		carouselBoatSel.delegateItemClicked                                          = this.OnCarouselItemClicked;	
		carouselBoatSel.delegateItemSelected                                         = this.OnCarouselItemSelected;
		
		boatCustomCarousels                                                          = new CarouselController[3];
		
		CarouselController figuureHeadCarousel                                       = CalriVel.GetChildByName( this.objectsParent, "CarouselWidgetBoatCustomFigH" ).GetComponent< CarouselController >();
		boatCustomCarousels[ (int) BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD ] = figuureHeadCarousel;
		
		CarouselController starBoardCarousel                                         = CalriVel.GetChildByName( this.objectsParent, "CarouselWidgetBoatCustomStarB" ).GetComponent< CarouselController >();
		boatCustomCarousels[ (int) BoatCustomizationManager.BoatCustomGroupID.STARBOARD ] = starBoardCarousel;
		
		CarouselController sternCarousel                                             = CalriVel.GetChildByName( this.objectsParent, "CarouselWidgetBoatCustomStern" ).GetComponent< CarouselController >();
		boatCustomCarousels[ (int) BoatCustomizationManager.BoatCustomGroupID.STERN ]      = sternCarousel;

		
		this.buttonEnterBoatCustom                                                   = CalriVel.GetChildByName( this.gameObject, "ButtonEnterBoatCustom" );
		UIEventListener.Get( this.buttonEnterBoatCustom ).onClick                   += this.OnClickEnterBoatCustom;
			
		// --
		
		this.customGroupButtons                                                      = new GameObject[3];

		GameObject customGroupButtonFigH                                             = CalriVel.GetChildByName( this.gameObject, "ButtonCustomGroupFigH" );
		this.customGroupButtons[ (int) BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD ]  = customGroupButtonFigH;
		UIEventListener.Get( customGroupButtonFigH ).onClick                        += this.OnClickCustomGroupFigH;
		// Group buttons start inactive and only appear once FadeInCustomGroupButtons runs on
		// entering customization.
		customGroupButtonFigH.SetActive( false );
		
		GameObject customGroupButtonStarB                                            = CalriVel.GetChildByName( this.gameObject, "ButtonCustomGroupStarB" );
		this.customGroupButtons[ (int) BoatCustomizationManager.BoatCustomGroupID.STARBOARD ]   = customGroupButtonStarB;
		UIEventListener.Get( customGroupButtonStarB ).onClick                       += this.OnClickCustomGroupStarB;
		customGroupButtonStarB.SetActive( false );
		
		GameObject customGroupButtonStern                                            = CalriVel.GetChildByName( this.gameObject, "ButtonCustomGroupStern" );
		this.customGroupButtons[ (int) BoatCustomizationManager.BoatCustomGroupID.STERN ]   = customGroupButtonStern;
		UIEventListener.Get( customGroupButtonStern ).onClick                       += this.OnClickCustomGroupStern;
		customGroupButtonStern.SetActive( false );		
		
		// --
		
		this.boatSkillDisplay                                                        = CalriVel.GetChildByName( this.objectsParent, "BoatSkillDisplay" ).GetComponent< MenuSkillDisplay >();
		
		this.buttonSkillInfo                                                         = CalriVel.GetChildByName( this.objectsParent, "ButtonSkillInfo" );
		UIEventListener.Get( this.buttonSkillInfo ).onClick                         += this.OnClickButtonSkillInfo;
		
		this.buttonUpgradeSkillTouch                                                 = CalriVel.GetChildByName( this.objectsParent, "ButtonUpgradeSkillTouch" );
		UIEventListener.Get( this.buttonUpgradeSkillTouch ).onClick                 += this.OnClickButtonUpgradeSkillTouch;
		
		this.buttonUpgradeSkill_ControllerOnly                                       = CalriVel.GetChildByName( this.objectsParent, "ButtonUpgradeSkill_ControllerOnly" );
		UIEventListener.Get( this.buttonUpgradeSkill_ControllerOnly ).onClick       += this.OnClickUpgradeSkill_ControllerOnly;
		
		this.buttonUnlockCustomItem_ControllerOnly                                   = CalriVel.GetChildByName( this.objectsParent, "ButtonUnlockBoatCustomItem_ControllerOnly" );
		UIEventListener.Get( this.buttonUnlockCustomItem_ControllerOnly ).onClick   += this.OnClickUnlockCustomItem_ControllerOnly;
		// Hidden until a locked customization item is selected in customization mode.
		this.buttonUnlockCustomItem_ControllerOnly.SetActive( false );		
		
		// --
		
		for( int i = 0; i < 15; i++ )
		{
			// Creates one card for each BoatID value from 0 to 14, in enum order. Start sorts them
			// afterwards.
			CarouselItem tmpItem = CarouselItemBoat.Create( (BoatConfig.BoatID) i, this );
			this.carouselBoatSel.AddItem( tmpItem );
		}
	}
	
	
	/// <summary>
	/// Sorting must happen before the index lookup, because GetItemIndex returns a position in the
	/// sorted list. The carousel then opens on the boat stored as selected in the save data.
	/// </summary>
	protected override void Start()
	{
		// The base class Start method must always be called.
		base.Start();
		
		this.carouselBoatSel.SortItemListByPrice();
		
		int soldItemIndex = carouselBoatSel.GetItemIndex( Singleton< UserProfile >.SharedInstance().GetSaveData().playerSaveData.selectedBoatID );
        this.carouselBoatSel.InitItemPositions( soldItemIndex );
		
		// Customization items are created here rather than in Awake. CreateCustomCarouselItems
		// ends by starting a coroutine and hiding the group buttons, and both need the setup done
		// in Awake.
		CreateCustomCarouselItems();
		
		UpdateSkillDisplay();
	}
	
	

	/// <summary>
	/// Opens the skill info popup for the selected boat. Unlike the upgrade handlers it has no lock
	/// check, so it also works for locked boats. The guard stays down for 0.5 s.
	/// </summary>
	public void OnClickButtonSkillInfo( GameObject go )
	{
		if( !this.internalTransitionFinished )
			return;
		
		this.internalTransitionFinished = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( 0.5f ) );
		
		BoatConfig.BoatID boatID           = (BoatConfig.BoatID) ( (int) carouselBoatSel.GetSelectedItem().itemID );
		
		SkillInfoPopup popup               = SkillInfoPopup.Create( boatID );
		Singleton< PopupManager>.SharedInstance().FadeInPopup( popup, false );
	}
	
	
	/// <summary>
	/// Buys the next skill level directly with money. The price is that of the next level: at level
	/// 3, BoatSkill.GetPriceInCents(4) is compared against the player's total in cents. On success
	/// the money is removed, the level is raised, the spend is added to the monetization tally, and
	/// the data is saved before the money counter animates to the new total. When the player cannot
	/// afford it, the cached special offer popup is shown instead.
	/// </summary>
	public void OnClickButtonUpgradeSkillTouch( GameObject go )
	{
		if( !this.internalTransitionFinished )
			return;
		
		if( carouselBoatSel.GetSelectedItem().locked )
			return;		
		
		this.internalTransitionFinished = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( 0.5f ) );
		
		BoatConfig.BoatID boatID           = (BoatConfig.BoatID) ( (int) carouselBoatSel.GetSelectedItem().itemID );
		
		SaveDataContainer saveData         = Singleton< UserProfile >.SharedInstance().GetSaveData();
		
		// Skill index 0 is the only skill this screen reads or writes.
		int boatSkillLevel                 = saveData.boatSaveData.GetSkillLevel( boatID, 0 );
		int boatSkillUpgradePrice          = BoatSkill.GetPriceInCents( boatSkillLevel + 1 );
		
		if( saveData.playerSaveData.money.GetAllInCents() >= boatSkillUpgradePrice )
		{
			saveData.playerSaveData.money.RemoveMoney( boatSkillUpgradePrice );
			saveData.boatSaveData.SetSkillLevel( boatID, 0, boatSkillLevel + 1 );
			
			saveData.monetarizationSaveData.spentMoneyForBoatSkills += boatSkillUpgradePrice;
			
			saveData.Save();
			
			moneyDisplay.StartCountingTo( 0.5f, saveData.playerSaveData.money.GetAllInCents(), true, false, false );
			UpdateSkillDisplay();			
		}
		else
		{
			DFLMenuManager.ShowCachedSpecialOfferPopup();
		}
	}	
	
	
	/// <summary>
	/// Controller variant of the upgrade. Instead of buying directly, it hands the purchase to
	/// UpgradeSkillControllerPopup for the selected boat, behind the same lock and transition
	/// checks.
	/// </summary>
	public void OnClickUpgradeSkill_ControllerOnly( GameObject go )
	{
		if( !this.internalTransitionFinished )
			return;
		
		if( carouselBoatSel.GetSelectedItem().locked )
			return;		
		
		this.internalTransitionFinished = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( 0.5f ) );
		
		BoatConfig.BoatID boatID           = (BoatConfig.BoatID) ( (int) carouselBoatSel.GetSelectedItem().itemID );
		
		UpgradeSkillControllerPopup popup  = UpgradeSkillControllerPopup.Create( boatID );
		Singleton< PopupManager>.SharedInstance().FadeInPopup( popup, false );
	}	
	
	
	
	/// <summary>
	/// Only acts when the selected item of the currently shown customization carousel is locked.
	/// The unlock button is hidden before the item's unlock popup opens.
	/// </summary>
	public void OnClickUnlockCustomItem_ControllerOnly( GameObject go )
	{
		CarouselItem selectedItem = boatCustomCarousels[ (int) this.currentCustomGroupScreen ].GetSelectedItem();
		
		if( selectedItem.locked )
		{
			this.buttonUnlockCustomItem_ControllerOnly.SetActive( false );
			selectedItem.ShowUnlockPopup();
		}		
	}	
	
	
	
	/// <summary>
	/// Points the skill display at the selected boat and shows the controller upgrade button only
	/// below skill level 10. At level 10 or higher the button is hidden, so the controller path
	/// offers no further upgrade.
	/// </summary>
	public void UpdateSkillDisplay()
	{
		BoatConfig.BoatID boatID                = (BoatConfig.BoatID) ( (int) carouselBoatSel.GetSelectedItem().itemID );
		this.boatSkillDisplay.SetItem( boatID );
		
		int boatSkillLevel                      = Singleton< UserProfile >.SharedInstance().GetSaveData().boatSaveData.GetSkillLevel( boatID, 0 );

		if( boatSkillLevel >= 10 )// ugly
		{
			this.buttonUpgradeSkill_ControllerOnly.SetActive( false );
		}
		else
		{
			this.buttonUpgradeSkill_ControllerOnly.SetActive( true );
		}
	}
	
	
	
	/// <summary>
	/// Fills the three customization carousels. Each first gets an item with ID UNKOWN, then every
	/// customization ID from 0 to 2012 whose group is not _UNKOWN goes into its group's carousel.
	/// Each carousel is then sorted by trophies. Finally all customization carousels and group
	/// buttons are hidden, so the screen starts in boat selection mode.
	/// </summary>
	private void CreateCustomCarouselItems()
	{
		BoatCustomizationManager boatCustomizationManager                        = Singleton< BoatCustomizationManager>.SharedInstance();
		
		CarouselItemBoatCustom tmpItem = CarouselItemBoatCustom.Create( BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD, ItemConfigurations.BoatCustomization.UNKOWN, this );
		boatCustomCarousels[ (int) BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD ].AddItem( tmpItem );
		
		tmpItem = CarouselItemBoatCustom.Create( BoatCustomizationManager.BoatCustomGroupID.STARBOARD, ItemConfigurations.BoatCustomization.UNKOWN, this );
		boatCustomCarousels[ (int) BoatCustomizationManager.BoatCustomGroupID.STARBOARD ].AddItem( tmpItem );		
		
		tmpItem = CarouselItemBoatCustom.Create( BoatCustomizationManager.BoatCustomGroupID.STERN, ItemConfigurations.BoatCustomization.UNKOWN, this );
		boatCustomCarousels[ (int) BoatCustomizationManager.BoatCustomGroupID.STERN ].AddItem( tmpItem );			
		
		for( int i = 0; i < 2013; i++ )
		{
			// GetGroupID maps a customization ID to its group. IDs that belong to no group come
			// back as _UNKOWN and are skipped.
			BoatCustomizationManager.BoatCustomGroupID groupID   = (BoatCustomizationManager.BoatCustomGroupID) boatCustomizationManager.GetGroupID( (ItemConfigurations.BoatCustomization) i );
			
			if( groupID != BoatCustomizationManager.BoatCustomGroupID._UNKOWN )
			{
				tmpItem                                          = CarouselItemBoatCustom.Create( groupID, (ItemConfigurations.BoatCustomization) i, this );
				boatCustomCarousels[ (int) groupID ].AddItem( tmpItem );
			}
		}
		
		for( int i = 0; i < this.boatCustomCarousels.Length; i++ )
		{
			this.boatCustomCarousels[ i ].SortItemListByTrophies();
		}
		
		// With a zero delay, this switches every customization carousel off right away.
		StartCoroutine( CoroutineSetCustomCarousel( BoatCustomizationManager.BoatCustomGroupID._UNKOWN, 0.00f ) );
		FadeOutCustomGroupButtons();		
	}
	
	
	

	/// <summary>
	/// Called when a customization item is selected. A locked item only shows the unlock button. An
	/// unlocked item is applied to the lifted boat model, recorded in the save data under that
	/// boat's ID and group, and the attachment animation is reset with an empty name.
	/// </summary>
	public void OnBoatCustomItemSelected( BoatCustomizationManager.BoatCustomGroupID groupID, ItemConfigurations.BoatCustomization boatCustomID, bool itemLocked )
	{
		if( itemLocked )
		{
			this.buttonUnlockCustomItem_ControllerOnly.SetActive( true );
		}
		else
		{
			this.buttonUnlockCustomItem_ControllerOnly.SetActive( false );
			
			if( this.customBoat != null )
			{
				BoatCustomizationManager boatCustomizationManager                        = Singleton< BoatCustomizationManager>.SharedInstance();
				BoatSaveData boatSaveData                                                = Singleton< UserProfile >.SharedInstance().GetSaveData().boatSaveData;		
				
				// The boat ID comes from the model's BoatConfig, not from the carousel, so it
				// matches the boat actually being customized.
				BoatConfig.BoatID boatID                                              = this.customBoat.GetComponent< BoatConfig >().boatID;
				
				boatCustomizationManager.SetBoatCustomization( this.customBoat, groupID, boatCustomID );
				boatSaveData.SetCustomizationItem( boatID, groupID, boatCustomID );
				
				this.customBoat.GetComponent< BoatController >().SetAttachmentAnim( string.Empty );
				
				
				// convoluted part of the code starts here ( sry )
				// GetItemsByCarouselIndex() will return zero items if no transition is finished
				// so we need to update the sprites with a delay once the transition is finished
				// that's the only way we get the sprites working
				StartCoroutine( CoroutineUpdateBoatSpritesNextFrame() );
			}
		}
	}
	
	/// <summary>
	/// Waits one frame, then asks the selected boat card to refresh as if moved by zero, which
	/// updates its sprites for the new attachment.
	/// </summary>
	private IEnumerator CoroutineUpdateBoatSpritesNextFrame()
	{
		yield return null;
		this.carouselBoatSel.GetSelectedItem().OnItemMoved( 0.00f );		
	}

	
	
	#region Broadcasts
	/// <summary>
	/// A click on an unlocked boat card acts like the forward button. Clicks on locked cards are
	/// ignored here, and the forward button is what offers unlocking.
	/// </summary>
	public void OnCarouselItemClicked( CarouselItem item )
	{
		if( !this.internalTransitionFinished )
			return;			
		
		if( !item.locked )
		{
			OnBroadcastMenuForwardClicked();		
		}
	}	

	/// <summary>
	/// Each selection change refreshes the lock-dependent buttons and the skill display for the
	/// newly selected boat.
	/// </summary>
	public void OnCarouselItemSelected( CarouselItem item, bool isInitialItemSelection )
	{
		UpdateItemSpecificButtons( item.locked );
		UpdateSkillDisplay();
	}	


	/// <summary>
	/// Customization can only be entered for an unlocked boat and when no transition is running.
	/// </summary>
	public void OnClickEnterBoatCustom( GameObject go )
	{
		if( !this.internalTransitionFinished )
			return;		
		
		if( carouselBoatSel.GetSelectedItem().locked )
			return;		
		
		GoToCustomizationSceen();
	}
	
	/// <summary>
	/// The three group handlers switch carousels immediately, and only when a different group is
	/// clicked. Clicking the group already shown does nothing.
	/// </summary>
	public void OnClickCustomGroupFigH( GameObject go )
	{
		if( !this.internalTransitionFinished )
			return;				
		
		if( currentCustomGroupScreen != BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD )
		{
			StartCoroutine( CoroutineSetCustomCarousel( BoatCustomizationManager.BoatCustomGroupID.FIGUREHEAD, 0.00f ) );
		}
	}	
	
	public void OnClickCustomGroupStarB( GameObject go )
	{
		if( !this.internalTransitionFinished )
			return;						
		
		if( currentCustomGroupScreen != BoatCustomizationManager.BoatCustomGroupID.STARBOARD )
		{
			StartCoroutine( CoroutineSetCustomCarousel( BoatCustomizationManager.BoatCustomGroupID.STARBOARD, 0.00f ) );
		}		
	}
	
	public void OnClickCustomGroupStern( GameObject go )
	{
		if( !this.internalTransitionFinished )
			return;								
		
		if( currentCustomGroupScreen != BoatCustomizationManager.BoatCustomGroupID.STERN )
		{
			StartCoroutine( CoroutineSetCustomCarousel( BoatCustomizationManager.BoatCustomGroupID.STERN, 0.00f ) );
		}		
	}
	#endregion
	
	/// <summary>
	/// Restores the input guard after the given delay. Callers use 0.5 s after opening a popup and
	/// 0.8 s for a mode switch.
	/// </summary>
	private IEnumerator CoroutineSetInternalTransitionFinished( float delay )
	{
		yield return new WaitForSeconds( delay );
		this.internalTransitionFinished                  = true;
	}	
	
	private IEnumerator CoroutineSetObjectActive( GameObject go, float delay, bool active )
	{
		yield return new WaitForSeconds( delay );
		go.SetActive( active );
	}
		
	private IEnumerator CoroutineSetCarouselInputEnabled( CarouselController cc, float delay, bool inputEnabled )
	{
		yield return new WaitForSeconds( delay );
		cc.handleInput                = inputEnabled;
	}
	
	/// <summary>
	/// Activates and fades in only the carousel whose index equals groupID, and moves controller
	/// focus to that group's button. Every other carousel is deactivated, so a group ID outside
	/// 0..2 leaves all three hidden.
	/// </summary>
	private IEnumerator CoroutineSetCustomCarousel ( BoatCustomizationManager.BoatCustomGroupID groupID, float delay ) 
	{
		this.currentCustomGroupScreen = groupID;
		
		yield return new WaitForSeconds( delay );
		
		for( int i = 0; i < 3; i++ )
		{
			if( i == (int) groupID )
			{
				this.boatCustomCarousels[ i ].gameObject.SetActive( true );
				this.boatCustomCarousels[ i ].FadeIn();
				
				DFLButtonController buttonToHighlight              = this.customGroupButtons[ (int) groupID ].GetComponent< DFLButtonController >();
				Singleton< DFLControllerManager>.SharedInstance().SetFocus( buttonToHighlight );
			}
			else
			{
				this.boatCustomCarousels[ i ].gameObject.SetActive( false );
			}
		}
	}	
	
	
	/// <summary>
	/// Walks the group buttons from index 2 down to 0 and sets colour, collider and controller
	/// registration from each group's availability. Because the loop runs downward, the returned ID
	/// is the lowest available index. With every group available, that is index 0.
	/// </summary>
	private BoatCustomizationManager.BoatCustomGroupID InitCustomGroupsState( BoatConfig.BoatID boatID )
	{
		BoatCustomizationManager.BoatCustomGroupID firstEnabledGroupID    = BoatCustomizationManager.BoatCustomGroupID._UNKOWN;
		
		for( int i = 2; i >= 0; i-- )
		{
			bool groupAvailable                             = true; // for now always true
			
			// --
			
			Color activeColor                               = this.customGroupButtons[ i ].GetComponent< UIButtonColor >().disabledColor;
			Color passiveColor                              = this.customGroupButtons[ i ].GetComponent< UIButtonColor >().defaultColor;
			
			
			if( groupAvailable )
			{
				firstEnabledGroupID                          = (BoatCustomizationManager.BoatCustomGroupID) i;
				
				this.customGroupButtons[ i ].GetComponent< UISprite >().color      = passiveColor;
			}
			else
			{
				this.customGroupButtons[ i ].GetComponent< UISprite >().color      = activeColor;			
			}
			
			this.customGroupButtons[ i ].GetComponent< UIButtonColor >().isEnabled = groupAvailable;
			this.customGroupButtons[ i ].GetComponent< BoxCollider >().enabled     = groupAvailable;

			this.customGroupButtons[ i ].GetComponent< DFLButtonController >().autoRegisterUnregister      = groupAvailable;		
			this.customGroupButtons[ i ].GetComponent< DFLButtonController >().enabled                      = groupAvailable;		
		}

		
		
		return firstEnabledGroupID;
	}
	
	/// <summary>
	/// Scrolls each customization carousel to the item the save data holds for this boat and group.
	/// Each boat opens customization showing its own current attachments.
	/// </summary>
	private void SetInitialSelectedCustomizationItems( BoatConfig.BoatID boatID )
	{
		BoatSaveData boatSaveData                                    = Singleton< UserProfile >.SharedInstance().GetSaveData().boatSaveData;
		
		for( int i = 0; i < 3; i++ )
		{
			BoatCustomizationManager.BoatCustomGroupID groupID       = (BoatCustomizationManager.BoatCustomGroupID) i;
			ItemConfigurations.BoatCustomization boatCustomID        = boatSaveData.GetCustomizationItem( boatID, groupID );
			
			int itemIndex                                            = this.boatCustomCarousels[ i ].GetItemIndex( boatCustomID );
			this.boatCustomCarousels[ i ].InitItemPositions( itemIndex );		
		}
	}	
	
	
	#region Boat Customization
	
	/// <summary>
	/// Switches to customization mode. Input and controller buttons are blocked for 0.8 s.
	/// BoatJumpOffCard must run before customBoat is read, because it is the call that assigns it.
	/// The boat carousel stops taking input at once and is deactivated after 0.3 s. The first
	/// available group's carousel appears after the same 0.3 s, and the forward, enter and
	/// controller upgrade buttons are moved aside and hidden.
	/// </summary>
	private void GoToCustomizationSceen()
	{
		AnalyticsManager.Instance.EnterView( "MenuScreen_BoatCustomization", "mnAnalytics0" );
		
		this.internalTransitionFinished                                              = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( 0.8f ) );
		Singleton< DFLControllerManager>.SharedInstance().BlockControllerButtonsWithDuration( 0.8f );
	
		
		SetMenuScreenTitle( Language.Get( "T_MENU_CUSTOMIZEBOAT" ), 0.3f );
		
		this.customScreenActive                                                      = true;
		
		BoatJumpOffCard();
		
		
		this.carouselBoatSel.handleInput                                             = false;
		StartCoroutine( CoroutineSetObjectActive( this.carouselBoatSel.gameObject, 0.3f, false ) );
		
		BoatConfig.BoatID boatID                                                     = this.customBoat.GetComponent< BoatConfig >().boatID;
		BoatCustomizationManager.BoatCustomGroupID groupIDToDisplay                  = InitCustomGroupsState( boatID );
		
		StartCoroutine( CoroutineSetCustomCarousel( groupIDToDisplay, 0.3f ) );
		
		SetInitialSelectedCustomizationItems( boatID );
		
		FadeInCustomGroupButtons();
		
		
		this.buttonForward.FadeOut( 0.00f );
		this.buttonForward.gameObject.SetActive( false );

		this.buttonEnterBoatCustom.transform.localPosition                           = new Vector3( ITEM_FADE_OUT_OFFSET, 0.00f, 0.00f );
		this.buttonEnterBoatCustom.SetActive( false );
		
		this.buttonUpgradeSkill_ControllerOnly.transform.parent.localPosition        = new Vector3( -350.0f, 0.00f, 0.00f );
		this.buttonUpgradeSkill_ControllerOnly.SetActive( false );
		
		float delay                                                                  = 0.00f;
		// The skill display slides to y = -350 over the default tween time and is deactivated once
		// the slide ends.
		AnimWobble.StartAnimation( this.boatSkillDisplay.transform.parent.gameObject, new Vector3( 0.00f, -350.0f, 0.00f ), this.defaultTweenTime, delay );
		StartCoroutine( CoroutineSetObjectActive( this.boatSkillDisplay.gameObject, this.defaultTweenTime + delay, false ) );
	}
	
	
	/// <summary>
	/// Reverses GoToCustomizationSceen. The boat carousel is reactivated at once, but its input
	/// only comes back after 0.8 s, matching the guard. The customization carousels close via
	/// _UNKOWN, which also resets currentCustomGroupScreen so the back button leaves the screen
	/// next time. The boat returns to its card, and the selection widgets slide back in.
	/// </summary>
	private void GoBackToBoatSelection()
	{
		AnalyticsManager.Instance.EnterView( "MenuScreen_BoatSelection", "mnAnalytics0" );
		
		this.internalTransitionFinished                                              = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( 0.8f ) );
		Singleton< DFLControllerManager>.SharedInstance().BlockControllerButtonsWithDuration( 0.8f );
		
		
		SetMenuScreenTitle( Language.Get( "T_MENU_SELECT_BOAT" ), 0.3f );
		
		this.customScreenActive                                                      = false;
		
		
		this.carouselBoatSel.gameObject.SetActive( true );
		StartCoroutine( CoroutineSetCarouselInputEnabled( this.carouselBoatSel, 0.8f, true ) );
		
		this.carouselBoatSel.FadeIn();
		
		
		StartCoroutine( CoroutineSetCustomCarousel( BoatCustomizationManager.BoatCustomGroupID._UNKOWN, 0.00f ) );
		
		
		BoatJumpOnCard();
		
		
		this.buttonForward.FadeIn( this.defaultTweenTime );
		this.buttonForward.gameObject.SetActive( true );
		
		AnimWobble.StartAnimation( this.buttonEnterBoatCustom, new Vector3( 0.00f, 0.00f ), this.defaultTweenTime );
		this.buttonEnterBoatCustom.SetActive( true );
		
		float delay                                                                  = 0.3f;
		AnimWobble.StartAnimation( this.boatSkillDisplay.transform.parent.gameObject, new Vector3( 0.00f, 0.00f, 0.00f ), this.defaultTweenTime, delay );
		this.boatSkillDisplay.gameObject.SetActive( true );
		
		AnimWobble.StartAnimation( buttonUpgradeSkill_ControllerOnly.transform.parent.gameObject, new Vector3( 0.00f, 0.00f ), this.defaultTweenTime );
		buttonUpgradeSkill_ControllerOnly.SetActive( true );		
		
		UpdateSkillDisplay();
		
		FadeOutCustomGroupButtons();
		
		buttonUnlockCustomItem_ControllerOnly.SetActive( false );
	}

	
	
	private void FadeOutCustomGroupButtons()
	{
		// Each group button is parked at ITEM_FADE_OUT_OFFSET while hidden, so
		// FadeInCustomGroupButtons can animate it in from there.
		customGroupButtons[ 0 ].transform.localPosition        = new Vector3( ITEM_FADE_OUT_OFFSET, 0.00f, 0.00f );
		customGroupButtons[ 0 ].SetActive( false );
		
		customGroupButtons[ 1 ].transform.localPosition        = new Vector3( ITEM_FADE_OUT_OFFSET, 0.00f, 0.00f );
		customGroupButtons[ 1 ].SetActive( false );		
		
		customGroupButtons[ 2 ].transform.localPosition        = new Vector3( ITEM_FADE_OUT_OFFSET, 0.00f, 0.00f );
		customGroupButtons[ 2 ].SetActive( false );
	}
	
	/// <summary>
	/// Staggers the group buttons: with startDelay 0.2, buttons 0, 1 and 2 begin their tweens after
	/// 0.3, 0.4 and 0.5 s. Controller focus moves to button 0 after 0.2 s.
	/// </summary>
	private void FadeInCustomGroupButtons()
	{
		float tweenTime                            = this.defaultTweenTime;
		float startDelay                           = 0.2f;
		
		for( int i = 0; i < 3; i++ )
		{
			AnimWobble.StartAnimation( this.customGroupButtons[ i ], new Vector3( 0.00f, 0.00f ), tweenTime, startDelay + 0.1f + ( (float) i *0.1f ) );
			this.customGroupButtons[ i ].SetActive( true );		
		}
		
		StartCoroutine( CoroutineSetGroupButtonFocus() );
	}
	
	private IEnumerator CoroutineSetGroupButtonFocus()
	{
		float delay = 0.20f;
		yield return new WaitForSeconds( delay );
		
		DFLButtonController button                          = this.customGroupButtons[ 0 ].GetComponent< DFLButtonController >();
		Singleton< DFLControllerManager>.SharedInstance().SetFocus( button );
	}
	
	
	/// <summary>
	/// Lifts the selected boat's model off its card. The original scale, local position and parent
	/// are saved first. The model is then reparented to this screen, so it stays visible after the
	/// boat carousel object is deactivated. Because Unity keeps the world position on reparenting,
	/// currPos is already in this screen's space.
	/// </summary>
	private void BoatJumpOffCard()
	{				
		CarouselItemBoat tmpItem                             = (CarouselItemBoat) ( carouselBoatSel.GetSelectedItem() );
		
		customBoat            = tmpItem.boatObject;
		
		customBoatOrigScale   = this.customBoat.transform.localScale;
		customBoatOrigPos     = this.customBoat.transform.localPosition;
		customBoatOrigParent  = this.customBoat.transform.parent;
		
		this.customBoat.transform.parent                     = this.transform;
		
		BoatConfig.BoatID boatID                             = (BoatConfig.BoatID) ( (int) this.carouselBoatSel.GetSelectedItem().itemID );
		Vector3 currPos                                      = this.customBoat.transform.localPosition;

		// Only y changes. It is the bottom edge of the NGUI camera view plus 30 plus the boat's
		// jumpOffsetY: a view 640 high gives -320 + 30 + jumpOffsetY. The tween lasts 0.3 s and
		// starts after 0.1 s.
		TweenPosition tpos                                   = TweenPosition.Begin( this.customBoat, 0.3f, new Vector3( currPos.x, -CalriVel.GetNGUICamSize( this.uiRoot ).y / 2.0f + 30.0f + tmpItem.GetMenuBoatConfig( boatID ).jumpOffsetY, currPos.z ) );
		tpos.delay                                           = 0.10f;
	}
	
	/// <summary>
	/// Puts the model back under its card's parent with its saved scale. Scale must be restored
	/// because reparenting alters local scale to keep the world scale. The model then tweens back
	/// to its saved local position with the same 0.3 s duration and 0.1 s delay.
	/// </summary>
	private void BoatJumpOnCard()
	{				
		this.customBoat.transform.parent                     = this.customBoatOrigParent;                                     
		this.customBoat.transform.localScale                 = this.customBoatOrigScale;		
		
		Vector3 currPos                                      = this.customBoat.transform.localPosition;

		TweenPosition tpos                                   = TweenPosition.Begin( this.customBoat, 0.3f, this.customBoatOrigPos );
		tpos.delay                                           = 0.10f;
	}
	#endregion
	

	
	
	/// <summary>
	/// Stores the selected boat in the profile's save data and hands it to the start-game popup of
	/// the weapon equip screen. It runs on every exit from this screen.
	/// </summary>
	private void SetSelectedBoat()
	{
		BoatConfig.BoatID boatID = (BoatConfig.BoatID) ( (int) carouselBoatSel.GetSelectedItem().itemID );
		Singleton< UserProfile >.SharedInstance().GetSaveData().playerSaveData.selectedBoatID = boatID;
		
		MenuScreenEquipWeapons equipMenu = (MenuScreenEquipWeapons) ( this.menuManager.GetMenuScreen( DFLMenuManager.MenuScreenID.EQUIP_WEAPONS ) );
		equipMenu.popupStartGame.SetBoat( boatID );
	}
	
	
	
	
	
	
	/// <summary>
	/// In customization mode, a locked item only affects the unlock button. In boat selection mode,
	/// the controller label on the forward button reads unlock or confirm, and the enter, touch
	/// upgrade and controller upgrade buttons are grayed out for a locked boat.
	/// </summary>
	public override void UpdateItemSpecificButtons( bool selectedItemLocked )
	{
		base.UpdateItemSpecificButtons( selectedItemLocked );
		
		if( this.customScreenActive )
		{
			this.buttonUnlockCustomItem_ControllerOnly.SetActive( selectedItemLocked );
		}
		else
		{
			if( selectedItemLocked )
			{
				DFLButtonController button = this.buttonForward.GetComponent< DFLButtonController >();
				button.SetControllerButtonDescription( Language.Get( "T_CONTROLLER_UNLOCK") );
			}
			else
			{
				DFLButtonController button = this.buttonForward.GetComponent< DFLButtonController >();
				button.SetControllerButtonDescription( Language.Get( "T_CONTROLS_CONFIRM") );
			}			
			
			this.buttonEnterBoatCustom.GetComponent< DFLButtonController >().SetGrayedOut( selectedItemLocked );
			this.buttonUpgradeSkillTouch.GetComponent< DFLButtonController >().SetGrayedOut( selectedItemLocked );
			this.buttonUpgradeSkill_ControllerOnly.GetComponent< DFLButtonController >().SetGrayedOut( selectedItemLocked );
		}
	}	
	
	/// <summary>
	/// Parks the controller upgrade button's parent at x = -350 and the skill display's parent at y
	/// = -350, then slides both to the origin. It alternates the special offer popup with the
	/// captain helper: when the profile counter is 0 the offer is tried, otherwise the captain
	/// appears. The counter is then increased and wrapped by specialOfferShowInterval. With 2, it
	/// goes 0, 1, 0, so the offer comes on every other entry.
	/// </summary>
	public override void OnEnterMenuScreen()
	{
		base.OnEnterMenuScreen();
		
		SetMenuScreenTitle( Language.Get( "T_MENU_SELECT_BOAT" ), 0.3f );
		this.carouselBoatSel.FadeIn();
		
		
		float delay                                                                  = 0.0f;
		this.buttonUpgradeSkill_ControllerOnly.transform.parent.localPosition        = new Vector3( -350.0f, 0.00f, 0.00f );
		AnimWobble.StartAnimation( this.buttonUpgradeSkill_ControllerOnly.transform.parent.gameObject, new Vector3( 0.00f, 0.00f ), this.defaultTweenTime, delay );
		
		this.boatSkillDisplay.transform.parent.localPosition                        = new Vector3( 0.00f, -350.0f, 0.00f );
		AnimWobble.StartAnimation( this.boatSkillDisplay.transform.parent.gameObject, new Vector3( 0.00f, 0.00f ), this.defaultTweenTime, delay );

		UpdateSkillDisplay();
		
		
		UserProfile userProfile = Singleton< UserProfile >.SharedInstance();
		if( userProfile.specialOfferCounter == 0 )
		{
			StartCoroutine( ShowSpecialPopup() );
		}
		else
		{
			captainHelper.Create( CaptainHelperController.CAPTAIN_ID.CAPTAIN_BOATS );
		}
		
		userProfile.specialOfferCounter++;
		userProfile.specialOfferCounter %= specialOfferShowInterval;
	}
	
	private IEnumerator ShowSpecialPopup()
	{
		// wait a bit so all callbacks/start() functions of the captain are called
		yield return new WaitForSeconds( 0.5f );
		
		
		// The offer only appears if the screen is still active, fully faded in and not
		// mid-transition after the wait.
		if( menuIsActive && menuFadeInDone && internalTransitionFinished )
		{
			DFLMenuManager.ShowCachedSpecialOfferPopup();
		}
	}
	
	/// <summary>
	/// Records the chosen boat, parks the skill widgets offscreen for the next entry, and clears
	/// their gray-out by treating the selection as unlocked.
	/// </summary>
	public override void OnExitMenuScreen()
	{
		base.OnExitMenuScreen();
		
		SetSelectedBoat();
		
		this.buttonUpgradeSkill_ControllerOnly.transform.parent.localPosition        = new Vector3( -350.0f, 0.00f, 0.00f );
		this.boatSkillDisplay.transform.parent.localPosition                         = new Vector3( 0.00f, -350.0f, 0.00f );
		
		UpdateItemSpecificButtons(false);
	}
	
	/// <summary>
	/// Forward on a locked boat opens its unlock popup. On an unlocked boat it moves on to weapon
	/// equipping. Nothing happens until the screen is active, faded in and past any transition.
	/// </summary>
	public void OnBroadcastMenuForwardClicked()
	{
		if( !menuIsActive || !menuFadeInDone || !internalTransitionFinished )
			return;			
		
		if( this.carouselBoatSel.GetSelectedItem().locked )
		{
			this.carouselBoatSel.GetSelectedItem().ShowUnlockPopup();
		}
		else
		{
			this.menuManager.EnterMenuScreen( DFLMenuManager.MenuScreenID.EQUIP_WEAPONS );
		}
	}	
	
	/// <summary>
	/// Back first leaves customization mode when a group carousel is showing. Only from boat
	/// selection does it go to the character selection screen.
	/// </summary>
	public void OnBroadcastMenuBackClicked()
	{
		if( !menuIsActive || !menuFadeInDone || !internalTransitionFinished )
			return;			
		
		if( currentCustomGroupScreen != BoatCustomizationManager.BoatCustomGroupID._UNKOWN )
		{
			GoBackToBoatSelection();
		}
		else
		{
			this.menuManager.EnterMenuScreen( DFLMenuManager.MenuScreenID.SELECT_CHARACTER );	
		}
	}
}
