/*
 * Drives the character selection menu and its nested customization mode. A character carousel lets
 * the player browse characters, buy skill upgrades and confirm a choice. Three customization
 * carousels (hat, glasses, beard) and their group buttons appear only after entering
 * customization. Entering lifts the selected character's model off its card, hides the selection
 * widgets and shows the first usable group; going back reverses this. Most handlers share the
 * internalTransitionFinished flag: each transition clears it and a delayed coroutine sets it
 * again, so clicks during an animation are ignored. Choices are written into the user profile's
 * save data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using galrerel;

public class MenuScreenSelectCharacter : MenuScreenBase 
{
	/// <summary>
	/// Carousel of character cards; its click and selection callbacks are wired in Awake.
	/// </summary>
	private CarouselController carouselCharSel;
	/// <summary>
	/// One carousel per customization group, indexed by the group's integer value (0 hat, 1
	/// glasses, 2 beard), because other methods index it with (int)groupID.
	/// </summary>
	private CarouselController[] charCustomCarousels;
	/// <summary>
	/// Group buttons in the same index order as charCustomCarousels; they stay inactive until
	/// customization is entered.
	/// </summary>
	private GameObject[] customGroupButtons;
	
	private GameObject buttonEnterCharCustom;
	private GameObject buttonSkillInfo;
	private GameObject buttonUpgradeSkillTouch;
	private GameObject buttonUpgradeSkill_ControllerOnly;

	private GameObject buttonUnlockCustomItem_ControllerOnly;

	/// <summary>
	/// Model of the character being customized; null until CharJumpOffCard first runs, which
	/// OnCharCustomItemSelected relies on to skip applying items.
	/// </summary>
	private GameObject customChar;
	private Animator customCharAnimator;
	/// <summary>
	/// The original local position, scale and parent are captured by CharJumpOffCard and restored
	/// by CharJumpOnCard, so the model returns to its card.
	/// </summary>
	private Vector3 customCharOrigPos;
	private Vector3 customCharOrigScale;
	private Transform customCharOrigParent;
	
	// Used to compute camera height when animating character drop after selecting character customization ---/
	private UIRoot uiRoot;
	
	private MenuSkillDisplay charSkillDisplay;
	
	/// <summary>
	/// True between entering customization and going back; UpdateItemSpecificButtons uses it to
	/// choose which buttons to update.
	/// </summary>
	public bool customScreenActive { get; private set; }
	/// <summary>
	/// Group whose carousel is shown. It is set at the start of CoroutineSetCustomCarousel, before
	/// the delay; _UNKOWN marks selection mode, and the back handler checks it to choose between
	/// leaving customization and leaving the screen.
	/// </summary>
	private CharCustomizationManager.CharCustomGroupID currentCustomGroupScreen = CharCustomizationManager.CharCustomGroupID._UNKOWN;	
	
	/// <summary>
	/// Input lock: false while a transition or popup delay runs; handlers return early until
	/// CoroutineSetInternalTransitionFinished sets it back.
	/// </summary>
	private bool internalTransitionFinished = true;
	
	
	
	
	
	////////////////////////////////////////////////////////
	///  INIT / START
	////////////////////////////////////////////////////////
	
	protected override void Awake()
	{
		base.Awake();
		
		uiRoot = GameObject.Find( "NGUI_UI_Root" ).GetComponent<UIRoot>();
		
		carouselCharSel = CalriVel.GetChildByName( objectsParent, "CarouselWidgetCharSel" ).GetComponent< CarouselController >();
		carouselCharSel.delegateItemClicked = OnCarouselItemClicked;
		carouselCharSel.delegateItemSelected = OnCarouselItemSelected;
		
		charCustomCarousels = new CarouselController[ 3 ];
		CarouselController cc = CalriVel.GetChildByName( objectsParent, "CarouselWidgetCharCustomHat" ).GetComponent< CarouselController >();
		charCustomCarousels[ 0 ] = cc;
		cc = CalriVel.GetChildByName( objectsParent, "CarouselWidgetCharCustomGlasses" ).GetComponent< CarouselController >();
		charCustomCarousels[ 1 ] = cc;
		cc = CalriVel.GetChildByName( objectsParent, "CarouselWidgetCharCustomBeard" ).GetComponent< CarouselController >();
		charCustomCarousels[ 2 ] = cc;		
		
		// The three group buttons below start inactive; FadeInCustomGroupButtons activates them
		// when customization is entered.
		buttonEnterCharCustom = CalriVel.GetChildByName( gameObject, "ButtonEnterCharCustom" );
		UIEventListener.Get( buttonEnterCharCustom ).onClick += OnClickEnterCharCustom;
		
		customGroupButtons = new GameObject[ 3 ];
		GameObject obj = CalriVel.GetChildByName( gameObject, "ButtonCustomGroupHat" );
		customGroupButtons[ 0 ] = obj;
		UIEventListener.Get( obj ).onClick += OnClickCustomGroupHat;
		obj.SetActive( false );
		obj = CalriVel.GetChildByName( gameObject, "ButtonCustomGroupGlasses" );
		customGroupButtons[ 1 ] = obj;
		UIEventListener.Get( obj ).onClick += OnClickCustomGroupGlasses;
		obj.SetActive( false );
		obj = CalriVel.GetChildByName( gameObject, "ButtonCustomGroupBeard" );
		customGroupButtons[ 2 ] = obj;
		UIEventListener.Get( obj ).onClick += OnClickCustomGroupBeard;
		obj.SetActive( false );
		
		charSkillDisplay = CalriVel.GetChildByName( objectsParent, "CharSkillDisplay" ).GetComponent< MenuSkillDisplay >();
		
		buttonSkillInfo = CalriVel.GetChildByName( objectsParent, "ButtonSkillInfo" );
		UIEventListener.Get( buttonSkillInfo ).onClick += OnClickButtonSkillInfo;
		
		buttonUpgradeSkillTouch = CalriVel.GetChildByName( objectsParent, "ButtonUpgradeSkillTouch" );
		UIEventListener.Get( buttonUpgradeSkillTouch ).onClick += OnClickButtonUpgradeSkillTouch;
		
		buttonUpgradeSkill_ControllerOnly = CalriVel.GetChildByName( objectsParent, "ButtonUpgradeSkill_ControllerOnly" );
		UIEventListener.Get( buttonUpgradeSkill_ControllerOnly).onClick += OnClickUpgradeSkill_ControllerOnly;
		
		buttonUnlockCustomItem_ControllerOnly = CalriVel.GetChildByName( objectsParent, "ButtonUnlockCharCustomItem_ControllerOnly" );
		UIEventListener.Get (buttonUnlockCustomItem_ControllerOnly).onClick += OnClickUnlockCustomItem_ControllerOnly;
		// Hidden until a locked customization item is selected.
		buttonUnlockCustomItem_ControllerOnly.SetActive(false);			 
	}
	
	
	public void OnClickButtonSkillInfo( GameObject go )
	{
		if ( !internalTransitionFinished )
			return;
		
		// Locks input for half a second so repeated clicks cannot open several popups.
		internalTransitionFinished = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( 0.5f ) );
		
		// Carousel item ids hold character ids; the double cast goes through int into the enum.
		CharacterConfig.CharacterID charID = (CharacterConfig.CharacterID) (int) carouselCharSel.GetSelectedItem().itemID;
		
		SkillInfoPopup popup = SkillInfoPopup.Create( charID );
		PopupManager.SharedInstance().FadeInPopup( popup, false );
	}
	
	public void OnClickButtonUpgradeSkillTouch( GameObject go )
	{
		if ( !internalTransitionFinished)
			return;
		
		// Locked characters cannot be upgraded.
		if ( carouselCharSel.GetSelectedItem().locked )
			return;
		
		internalTransitionFinished = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( 0.5f ) );
		
		CharacterConfig.CharacterID charID = (CharacterConfig.CharacterID) (int) carouselCharSel.GetSelectedItem().itemID;
		
		SaveDataContainer save = UserProfile.SharedInstance().GetSaveData();
		// Skill slot 0 is the only slot read or raised on this screen.
		int currentLevel = save.characterSaveData.GetSkillLevel( charID, 0 ) ;
		// Price of the next level: at level 3 the cost is GetPriceInCents(4). The purchase goes
		// ahead only if the whole balance in cents covers it, e.g. a 300 cent price with 500 cents
		// owned leaves 200.
		int priceInCents = CharSkill.GetPriceInCents( currentLevel + 1 );
		if ( priceInCents <= save.playerSaveData.money.GetAllInCents() )
		{
			// Money, level and the spent-money tally are all changed before the single Save call,
			// so all three are stored together.
			save.playerSaveData.money.RemoveMoney( priceInCents );
			save.characterSaveData.SetSkillLevel( charID, 0, currentLevel + 1 );
			save.monetarizationSaveData.spentMoneyForCharSkills += priceInCents;
			save.Save();
			
			// Animates the money display to the new balance over half a second.
			moneyDisplay.StartCountingTo( 0.5f, save.playerSaveData.money.GetAllInCents(), true, false, false );
			
			// Refreshes the display so the controller upgrade button hides once the level reaches
			// 10.
			UpdateSkillDisplay();
		} else {			
			// With too little money, the special offer popup appears instead and nothing is
			// changed.
			DFLMenuManager.ShowCachedSpecialOfferPopup();
		}
	}
	
	public void OnClickUpgradeSkill_ControllerOnly( GameObject go )
	{
		if ( !internalTransitionFinished)
			return;
		
		if ( carouselCharSel.GetSelectedItem().locked )
			return;
		
		internalTransitionFinished = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( 0.5f ) );
		
		CharacterConfig.CharacterID charID = (CharacterConfig.CharacterID) (int) carouselCharSel.GetSelectedItem().itemID;
		
		// Controller input opens a popup for the purchase instead of buying directly.
		UpgradeSkillControllerPopup popup = UpgradeSkillControllerPopup.Create( charID );
		PopupManager.SharedInstance().FadeInPopup( popup, false );
	}
	
	public void OnClickUnlockCustomItem_ControllerOnly( GameObject go )
	{
		// Reads the item selected in the carousel of the group currently shown.
		CarouselItem selected = charCustomCarousels[ (int) currentCustomGroupScreen ].GetSelectedItem();
		if ( selected.locked )
		{
			// The button is hidden before the popup opens; OnCharCustomItemSelected shows it again
			// when a locked item is selected.
			buttonUnlockCustomItem_ControllerOnly.SetActive(false);
			selected.ShowUnlockPopup();
		}
	}
	
	
	
	protected override void Start()
	{
		base.Start();
		
		// Creates cards for character ids 0 through 4.
		for ( int i = 0; i < 5; i++ )
		{
			CarouselItem item = CarouselItemCharacter.Create( (CharacterConfig.CharacterID) i, this );
			carouselCharSel.AddItem( item );
		}
		// Sorting must come before the index lookup because it changes item positions; the saved
		// selected character is then looked up by id so the carousel starts on its card.
		carouselCharSel.SortItemListByPrice();
		
		carouselCharSel.InitItemPositions( carouselCharSel.GetItemIndex( UserProfile.SharedInstance().GetSaveData().playerSaveData.selectedCharacterID ) );
		
		CreateCustomCarouselItems();		
		
		UpdateSkillDisplay();
	}
	
	public void UpdateSkillDisplay()
	{
		CharacterConfig.CharacterID charID = (CharacterConfig.CharacterID) (int) carouselCharSel.GetSelectedItem().itemID;
		charSkillDisplay.SetItem( charID );
		
		int currentLevel = UserProfile.SharedInstance().GetSaveData().characterSaveData.GetSkillLevel( charID, 0 );			
		// A skill level of 10 or more hides the controller upgrade button; at 9 it stays visible.
		if ( currentLevel >= 10 )
			buttonUpgradeSkill_ControllerOnly.SetActive( false );
		else
			buttonUpgradeSkill_ControllerOnly.SetActive( true );
	}
	
	private void CreateCustomCarouselItems()
	{
		// Fills the three customization carousels, then hides them together with their group
		// buttons, leaving selection mode visible.
		CharCustomizationManager ccM = CharCustomizationManager.SharedInstance();		
		
		CarouselItemCharCustom item;		

		// Each carousel first gets an entry with the UNKOWN customization id, ahead of the real
		// items.
		item = CarouselItemCharCustom.Create( CharCustomizationManager.CharCustomGroupID.HAT, ItemConfigurations.CharacterCustomization.UNKOWN, this );
		charCustomCarousels[ 0 ].AddItem( item );
		
		item = CarouselItemCharCustom.Create( CharCustomizationManager.CharCustomGroupID.GLASSES, ItemConfigurations.CharacterCustomization.UNKOWN, this );
		charCustomCarousels[ 1 ].AddItem( item );
		
		item = CarouselItemCharCustom.Create( CharCustomizationManager.CharCustomGroupID.BEARD, ItemConfigurations.CharacterCustomization.UNKOWN, this );
		charCustomCarousels[ 2 ].AddItem( item );
		
		// Adding actual charCustomization items
		for ( int i = 0; i < 2017; i++ )
		{
			CharCustomizationManager.CharCustomGroupID groupID = ccM.GetGroupID( (ItemConfigurations.CharacterCustomization) i );
			if ( groupID != CharCustomizationManager.CharCustomGroupID._UNKOWN )
			{
				item = CarouselItemCharCustom.Create( groupID, (ItemConfigurations.CharacterCustomization) i, this );
				charCustomCarousels[ (int) groupID ].AddItem( item );
			}
		}
		
		for( int i = 0; i < 3; i++ )
			charCustomCarousels[ i ].SortItemListByTrophies();
		
		
		// Records _UNKOWN as the current group right away, since StartCoroutine runs the body up
		// to its first yield immediately.
		StartCoroutine( CoroutineSetCustomCarousel( CharCustomizationManager.CharCustomGroupID._UNKOWN, 0f ) );		
		FadeOutCustomGroupButtons();
	}
	public void OnCharCustomItemSelected( CharCustomizationManager.CharCustomGroupID groupID, ItemConfigurations.CharacterCustomization charCustomID, bool itemLocked )
	{
		
		// A locked item only reveals the unlock button; it is neither applied nor saved.
		if ( itemLocked ) {
			buttonUnlockCustomItem_ControllerOnly.SetActive( true );
			return;
		} 
		
		buttonUnlockCustomItem_ControllerOnly.SetActive( false );
		
		// Before customization is first entered, customChar is null and nothing is applied.
		if ( customChar == null )
			return;
		
		CharCustomizationManager ccM = CharCustomizationManager.SharedInstance();
		CharacterSaveData charSave = UserProfile.SharedInstance().GetSaveData().characterSaveData;
		
		CharacterConfig.CharacterID charID = customChar.GetComponent< CharacterConfig >().characterID;
		
		// The item is applied to the lifted model and stored in save data under that model's own
		// character id.
		ccM.SetCharacterCustomization( customChar, groupID, charCustomID );
		charSave.SetCustomizationItem( charID, groupID, charCustomID );
		// The selected card is refreshed one frame later, by calling OnItemMoved(0f) after yield
		// return null.
		StartCoroutine( CoroutineUpdateCharSpritesNextFrame() );
	}
	private IEnumerator CoroutineUpdateCharSpritesNextFrame()
	{
		yield return null;
		carouselCharSel.GetSelectedItem().OnItemMoved( 0f );
	}
	
	
	

	/// <summary>
	/// Clicking an unlocked card acts like the forward button; locked cards are ignored here, while
	/// the forward button shows their unlock popup.
	/// </summary>
	public void OnCarouselItemClicked( CarouselItem item )
	{
		if ( !internalTransitionFinished )
			return;
		
		if ( !item.locked )
			OnBroadcastMenuForwardClicked();
	}
	/// <summary>
	/// Runs on every selection change and refreshes the button states and skill display for the new
	/// card.
	/// </summary>
	public void OnCarouselItemSelected( CarouselItem item, bool isInitialItemSelection  )
	{
		UpdateItemSpecificButtons( item.locked );
		UpdateSkillDisplay();
	}
	
	public void OnClickEnterCharCustom( GameObject go )
	{
		if ( !internalTransitionFinished )
			return;
		
		if ( carouselCharSel.GetSelectedItem().locked )
			return;
		
		GoToCustomizationSceen();
	}
	
	public void OnClickCustomGroupHat( GameObject go )
	{
		if ( !internalTransitionFinished )
			return;
		
		// Clicking the group already shown does nothing.
		if ( currentCustomGroupScreen != CharCustomizationManager.CharCustomGroupID.HAT )
			StartCoroutine( CoroutineSetCustomCarousel( CharCustomizationManager.CharCustomGroupID.HAT, 0f ) );
	}
	public void OnClickCustomGroupGlasses( GameObject go )
	{
		if ( !internalTransitionFinished )
			return;
		
		if ( currentCustomGroupScreen != CharCustomizationManager.CharCustomGroupID.GLASSES )
			StartCoroutine( CoroutineSetCustomCarousel( CharCustomizationManager.CharCustomGroupID.GLASSES, 0f ) );
	}
	public void OnClickCustomGroupBeard( GameObject go )
	{
		if ( !internalTransitionFinished )
			return;
		
		if ( currentCustomGroupScreen != CharCustomizationManager.CharCustomGroupID.BEARD )
			StartCoroutine( CoroutineSetCustomCarousel( CharCustomizationManager.CharCustomGroupID.BEARD, 0f ) );
	}
	
	private IEnumerator CoroutineSetInternalTransitionFinished( float delay )
	{
		yield return new WaitForSeconds( delay );
		internalTransitionFinished = true;
	}
	
	private IEnumerator CoroutineSetObjectActive( GameObject go, float delay, bool active )
	{
		yield return new WaitForSeconds( delay );
		go.SetActive( active );
	}
	private IEnumerator CoroutineSetCarouselInputEnabled( CarouselController cc, float delay, bool inputEnabled )
	{
		yield return new WaitForSeconds( delay );
		cc.handleInput = inputEnabled;
	}
	
	/// <summary>
	/// Sets the current group at once. After the delay it activates and fades in only the carousel
	/// whose index equals (int)groupID, deactivates the others and gives controller focus to the
	/// matching group button.
	/// </summary>
	private IEnumerator CoroutineSetCustomCarousel( CharCustomizationManager.CharCustomGroupID groupID, float delay )
	{
		currentCustomGroupScreen = groupID;
		
		yield return new WaitForSeconds( delay );
		
		for( int i = 0; i < 3; i++ )
		{
			if ( i != (int) groupID )
				charCustomCarousels[ i ].gameObject.SetActive( false );
			else
			{
				charCustomCarousels[ i ].gameObject.SetActive( true );
				charCustomCarousels[ i ].FadeIn();
				DFLButtonController buttonToHighlight = customGroupButtons[ (int) groupID ].GetComponent< DFLButtonController >();
				DFLControllerManager.SharedInstance().SetFocus( buttonToHighlight );
			}
		}			
	}
	
	
	// Initializes below the custom group buttons.
	// If a char is allowed to have a group depends on comparing the ID to exlude lists. 
	private CharCustomizationManager.CharCustomGroupID InitCustomGroupsState( CharacterConfig.CharacterID charID )
	{
		// Groups are scanned from 2 down to 0, so the last usable one found, the lowest index, is
		// returned. With hat excluded and glasses and beard allowed, the loop sets BEARD, then
		// GLASSES, and returns GLASSES. If every group is excluded the result stays _UNKOWN.
		CharCustomizationManager ccM = CharCustomizationManager.SharedInstance();
		
		CharCustomizationManager.CharCustomGroupID groupID = CharCustomizationManager.CharCustomGroupID._UNKOWN;
		for ( int group = 2; group >= 0; group-- )
		{					
			bool characterCanUseThisGroup = !ccM.GetCharacterExcluded( charID, (CharCustomizationManager.CharCustomGroupID) group );
			
			Color grayedOutColor = customGroupButtons[ group ].GetComponent<UIButtonColor>().disabledColor;
			Color defaultColor = customGroupButtons[ group ].GetComponent<UIButtonColor>().defaultColor;
			
			if ( characterCanUseThisGroup )
			{
				groupID = (CharCustomizationManager.CharCustomGroupID)group;
				customGroupButtons[ group ].GetComponent<UISprite>().color = defaultColor;
			}
			else
			{
				customGroupButtons[ group ].GetComponent<UISprite>().color = grayedOutColor;
			}

			
			// A group the character cannot use is grayed out and also loses its collider and
			// controller registration, so neither touch nor controller can select it.
			customGroupButtons[ group ].GetComponent<UIButtonColor>().isEnabled = characterCanUseThisGroup;	
			customGroupButtons[ group ].GetComponent< BoxCollider >().enabled = characterCanUseThisGroup;
			customGroupButtons[ group ].GetComponent< DFLButtonController >().autoRegisterUnregister = characterCanUseThisGroup;
			customGroupButtons[ group ].GetComponent< DFLButtonController >().enabled = characterCanUseThisGroup;
		}
		
		return groupID;
	}
	
	
	// Character Customization: Each time the player enters a char customization, the current customization of the carousels and character are updated
	private void SetInitialSelectedCustomizationItems( CharacterConfig.CharacterID charID )
	{
		// For each group, the carousel is positioned on the item saved for this character, looked
		// up by id.
		CharacterSaveData charSave = UserProfile.SharedInstance().GetSaveData().characterSaveData;
		
		for ( int group = 0; group < 3; group++ )
		{
			CharCustomizationManager.CharCustomGroupID groupID = (CharCustomizationManager.CharCustomGroupID) group;
			ItemConfigurations.CharacterCustomization saveItem = charSave.GetCustomizationItem( charID, groupID );
			int itemIndex = charCustomCarousels[ group ].GetItemIndex( saveItem );
			charCustomCarousels[ group ].InitItemPositions( itemIndex );
		}
	}
	
	
	private void GoToCustomizationSceen()
	{
		AnalyticsManager.Instance.EnterView( "MenuScreen_CharacterCustomization", "mnAnalytics0"  );
		
		// Input and controller buttons are locked for 1.5 s, covering the jump and carousel
		// animations.
		internalTransitionFinished = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( 1.5f ) );
		DFLControllerManager.SharedInstance().BlockControllerButtonsWithDuration( 1.5f );
		
		SetMenuScreenTitle( Language.Get( "T_MENU_CUSTOMIZECHARACTER" ), 0.3f );
		
		customScreenActive = true;
		
		// Must run before customChar is read below, since it assigns customChar from the selected
		// card.
		CharJumpOffCard();
		
		carouselCharSel.handleInput = false;
		// The selection carousel is deactivated after 0.75 s; by then the model has already been
		// reparented to this screen.
		StartCoroutine( CoroutineSetObjectActive( carouselCharSel.gameObject, 0.75f, false ) );
				
		CharacterConfig.CharacterID charID = customChar.GetComponent< CharacterConfig >().characterID;		
		CharCustomizationManager.CharCustomGroupID groupID = InitCustomGroupsState( charID );
		
		
		// The first usable group's carousel appears after 0.75 s, while item positions are set at
		// once from save data.
		StartCoroutine( CoroutineSetCustomCarousel( groupID, 0.75f ) );
		SetInitialSelectedCustomizationItems( charID );
		FadeInCustomGroupButtons();
		
		buttonForward.FadeOut( 0f );
		buttonForward.gameObject.SetActive( false );
		buttonEnterCharCustom.transform.localPosition = new Vector3( ITEM_FADE_OUT_OFFSET, 0, 0 );
		buttonEnterCharCustom.SetActive( false );
		
		// Moves the controller upgrade panel 350 units left before hiding the button;
		// OnEnterMenuScreen and GoBackToCharSelection wobble it back to zero.
		buttonUpgradeSkill_ControllerOnly.transform.parent.localPosition = new Vector3( -350f, 0f );
		buttonUpgradeSkill_ControllerOnly.SetActive( false );

		float wobbleTime = 0.6f;
		// The skill display slides to y -350 and is deactivated once tween and wobble have
		// finished, after defaultTweenTime plus 0.6 s.
		AnimWobble.StartAnimation( charSkillDisplay.transform.parent.gameObject, new Vector3( 0f, -350f ),  defaultTweenTime, wobbleTime, null );
		StartCoroutine( CoroutineSetObjectActive( charSkillDisplay.gameObject, defaultTweenTime + wobbleTime, false ) );
	}

	
	private void GoBackToCharSelection()
	{
		AnalyticsManager.Instance.EnterView( "MenuScreen_CharacterSelection", "mnAnalytics0"  );
		
		internalTransitionFinished = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( 1.5f ) );
		DFLControllerManager.SharedInstance().BlockControllerButtonsWithDuration( 1.5f );
		
		SetMenuScreenTitle( Language.Get ( "T_MENU_SELECT_CHAR" ), 0.3f );
		
		customScreenActive = false;
		
		carouselCharSel.gameObject.SetActive( true );
		// Input on the selection carousel is enabled only when the 1.5 s lock ends.
		StartCoroutine ( CoroutineSetCarouselInputEnabled( carouselCharSel, 1.5f, true ) );
		carouselCharSel.FadeIn();
		// Hides the customization carousels and sets the current group back to _UNKOWN, which
		// marks selection mode for the back handler.
		StartCoroutine( CoroutineSetCustomCarousel( CharCustomizationManager.CharCustomGroupID._UNKOWN, 0f ) );
		CharJumpOnCard();
		
		buttonForward.FadeIn( defaultTweenTime );
		buttonForward.gameObject.SetActive( true );
		
		AnimWobble.StartAnimation( buttonEnterCharCustom, Vector3.zero, defaultTweenTime, null );
		buttonEnterCharCustom.SetActive( true );
		
		float wobbleTime = 0.4f;
		AnimWobble.StartAnimation( charSkillDisplay.transform.parent.gameObject, Vector3.zero,  defaultTweenTime, wobbleTime, null );
		charSkillDisplay.gameObject.SetActive( true );
		
		AnimWobble.StartAnimation( buttonUpgradeSkill_ControllerOnly.transform.parent.gameObject, Vector3.zero, defaultTweenTime, null );
		buttonUpgradeSkill_ControllerOnly.SetActive( true );
		
		UpdateSkillDisplay();
		FadeOutCustomGroupButtons();
				
		buttonUnlockCustomItem_ControllerOnly.SetActive( false );
	}
	
	private void FadeOutCustomGroupButtons()
	{
		// Each button is parked at ITEM_FADE_OUT_OFFSET and deactivated; FadeInCustomGroupButtons
		// animates them from there back to zero.
		customGroupButtons[ 0 ].transform.localPosition = new Vector3( ITEM_FADE_OUT_OFFSET, 0, 0 );
		customGroupButtons[ 0 ].SetActive( false );
		customGroupButtons[ 1 ].transform.localPosition = new Vector3( ITEM_FADE_OUT_OFFSET, 0, 0 );
		customGroupButtons[ 1 ].SetActive( false );
		customGroupButtons[ 2 ].transform.localPosition = new Vector3( ITEM_FADE_OUT_OFFSET, 0, 0 );
		customGroupButtons[ 2 ].SetActive( false );
	}
	private void FadeInCustomGroupButtons()
	{
		// Wobble durations of 0.7, 0.8 and 0.9 s make the buttons arrive one after another.
		AnimWobble.StartAnimation( customGroupButtons[ 0 ], Vector3.zero, defaultTweenTime, 0.7f, null );

		customGroupButtons[ 0 ].SetActive( true );
		AnimWobble.StartAnimation( customGroupButtons[ 1 ], Vector3.zero, defaultTweenTime, 0.8f, null );
		customGroupButtons[ 1 ].SetActive( true );
		AnimWobble.StartAnimation( customGroupButtons[ 2 ], Vector3.zero, defaultTweenTime, 0.9f, null );
		customGroupButtons[ 2 ].SetActive( true );
		
		
		// Setting Focus.
		StartCoroutine( CoroutineSetGroupButtonFocus() );
	}
	private IEnumerator CoroutineSetGroupButtonFocus()
	{
		// Focus moves to the hat button after 0.2 s.
		yield return new WaitForSeconds( 0.2f );
		DFLButtonController button = customGroupButtons[ 0 ].GetComponent< DFLButtonController >();
		DFLControllerManager.SharedInstance().SetFocus( button );
	}
	
	private void CharJumpOffCard()
	{
		CarouselItemCharacter currentItem = carouselCharSel.GetSelectedItem() as CarouselItemCharacter;
		
		customChar = currentItem.characterObject;
		customCharAnimator = currentItem.charAnimator;
		
		customCharOrigPos = customChar.transform.localPosition;
		customCharOrigScale = customChar.transform.localScale;
		customCharOrigParent = customChar.transform.parent;
		
		// Setting transform.parent keeps the world position, so oldPos is read afterwards in the
		// new parent's local space.
		customChar.transform.parent = transform;
		customCharAnimator.SetBool("jumpingBool", true );
		Vector3 oldPos = customChar.transform.localPosition;
		// The model drops to 30 units above the bottom edge after 0.5 s: with a returned camera
		// height of 640, the target y is -320 + 30 = -290, and x and z stay the same.
		TweenPosition tweenPos = TweenPosition.Begin( customChar, 0.4f, new Vector3( oldPos.x, -CalriVel.GetNGUICamSize( uiRoot ).y / 2f + 30.0f, oldPos.z ) );
		tweenPos.delay = 0.5f;
	}
	
	private void CharJumpOnCard()
	{
		// Parent and scale are restored before tweening, so the saved local position is
		// interpreted in the card's space again.
		customChar.transform.parent = customCharOrigParent;
		customChar.transform.localScale = customCharOrigScale;
		customCharAnimator.SetBool("jumpingBool", true );
		
		TweenPosition tweenPos = TweenPosition.Begin( customChar, 0.4f, customCharOrigPos );
		tweenPos.delay = 0.3f;
	}
	
	
	public override void UpdateItemSpecificButtons( bool selectedItemLocked )
	{
		base.UpdateItemSpecificButtons( selectedItemLocked );
		
		// In customization mode only the unlock button follows the lock state; in selection mode
		// the forward label and three buttons do.
		if ( customScreenActive ) {
			buttonUnlockCustomItem_ControllerOnly.SetActive( selectedItemLocked );
		}
		else
		{
			if ( selectedItemLocked )
				buttonForward.GetComponent< DFLButtonController >().SetControllerButtonDescription( Language.Get( "T_CONTROLLER_UNLOCK" ) );
			else
				buttonForward.GetComponent< DFLButtonController >().SetControllerButtonDescription( Language.Get( "T_CONTROLS_CONFIRM" ) );
			
			buttonEnterCharCustom.GetComponent< DFLButtonController >().SetGrayedOut( selectedItemLocked );
			buttonUpgradeSkillTouch.GetComponent< DFLButtonController >().SetGrayedOut( selectedItemLocked );
			buttonUpgradeSkill_ControllerOnly.GetComponent< DFLButtonController >().SetGrayedOut( selectedItemLocked );
		}
	}
	
	private void SetSelectedCharacter()
	{
		CharacterConfig.CharacterID charID = (CharacterConfig.CharacterID) (int) carouselCharSel.GetSelectedItem().itemID;
		
		PlayerSaveData pSave = UserProfile.SharedInstance().GetSaveData().playerSaveData;
		pSave.selectedCharacterID = charID;
		pSave.leaguePlayerConfig.charID = charID;
		
		MenuScreenEquipWeapons equipScreen = (MenuScreenEquipWeapons) menuManager.GetMenuScreen( DFLMenuManager.MenuScreenID.EQUIP_WEAPONS );
		equipScreen.popupStartGame.SetChar( charID );
	}
	
	public override void OnEnterMenuScreen()
	{
		base.OnEnterMenuScreen();	
		
		SetMenuScreenTitle( Language.Get ( "T_MENU_SELECT_CHAR" ), 0.3f );
		
		carouselCharSel.FadeIn();
		
		// Both panels start offset by 350 units and wobble back to zero.
		buttonUpgradeSkill_ControllerOnly.transform.parent.localPosition = new Vector3( -350f, 0f );
		AnimWobble.StartAnimation( buttonUpgradeSkill_ControllerOnly.transform.parent.gameObject, Vector3.zero, defaultTweenTime, null );
		
		charSkillDisplay.transform.parent.localPosition = new Vector3( 0f, -350f );
		AnimWobble.StartAnimation( charSkillDisplay.transform.parent.gameObject, Vector3.zero, defaultTweenTime, null );
		
		UpdateSkillDisplay();
		
		captainHelper.Create( CaptainHelperController.CAPTAIN_ID.CAPTAIN_CHARACTERS );
	}
	
	public override void OnExitMenuScreen()
	{
		base.OnExitMenuScreen();
		// The selection is written when leaving the screen, whichever screen comes next.
		SetSelectedCharacter();
		
		buttonUpgradeSkill_ControllerOnly.transform.parent.localPosition = new Vector3( -350f, 0f );
		charSkillDisplay.transform.parent.localPosition = new Vector3( 0f, -350f );
		
		// Resets the buttons as if an unlocked item were selected.
		UpdateItemSpecificButtons( false );
	}
	
	public void OnBroadcastMenuForwardClicked()
	{
		if ( !menuIsActive || !menuFadeInDone || !internalTransitionFinished )
			return;
		
		if ( carouselCharSel.GetSelectedItem().locked )
		{
			carouselCharSel.GetSelectedItem().ShowUnlockPopup();	
		}
		else
		{
			menuManager.EnterMenuScreen( DFLMenuManager.MenuScreenID.SELECT_BOAT );
		}
	}
	
	public void OnBroadcastMenuBackClicked()
	{
		if ( !menuIsActive || !menuFadeInDone || !internalTransitionFinished )
			return;
		
		
		// Uses the shown group, not customScreenActive, to tell whether customization is open.
		if ( currentCustomGroupScreen != CharCustomizationManager.CharCustomGroupID._UNKOWN )
			GoBackToCharSelection();
		else
			menuManager.EnterMenuScreen( DFLMenuManager.MenuScreenID.SELECT_SCENARIO );
	}
}
