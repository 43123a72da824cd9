/*
 * Runs a horizontally scrolling carousel of CarouselItem objects. Items are laid out on an evenly
 * spaced "uncorrected" line, and that line is squeezed toward the edges to get their visible
 * positions. Each frame, Update turns a mouse or touch drag, or a menu left/right press on a
 * controller, into a per-frame velocity. It then shifts every item, eases the nearest item back to
 * the centre when input stops, and reports selection changes and taps through callbacks on the
 * items and the two delegates. FadeIn collapses all items to the centre and lets them slide back
 * out before the first selection is announced.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;

public class CarouselController : MonoBehaviour
{
	// Constants
	public const float ITEM_DEPTH_ADDITION_MAX = 10000f;

	private const float CAROUSEL_SPEED_MIN = 0.01f;
	private const float CAROUSEL_SPEED_MAX = 1500f;
	private const float CAROUSEL_DECELERATION = 4f;
	private const float CAROUSEL_BORDER_OFFSET_X = 60f;
	private const float TOUCH_VELOCITY_MULTIPLIER = 1f;
	private const float CONTROLLER_FLOW_DELAY = 0.6f;
	private const float CONTROLLER_FLOW_ACCELERATION = 50f;
	private const float CONTROLLER_FLOW_SPEED_MAX = 1300f;
	private const float CONTROLLER_SELECT_NEXT_ITEM_SPEED_MAX = 600f;
	private const float FADE_SPEED_MAX = 10f;
	private const float ITEM_CLICK_MOVEMENT_POSITION_TOLERANCE_X = 15f;
	private const float ITEM_CLICK_MOVEMENT_SPEED_TOLERANCE_X = 30f;


	// Exported
	public bool showLabelItemName;	
	// Members
	public bool handleInput { get; set; }
	/// <summary>
	/// Horizontal movement applied to every item's uncorrected x in one frame, so it is in units
	/// per frame, not per second; positive values move items to the right.
	/// </summary>
	private float currentVelocityX = 0f;
	private List<CarouselItem> itemList;
	private Rect itemTouchArea;
	GameObject itemParent;
	public CarouselItem currentSelectedItem { get; private set; }	
	private Rect carouselTouchArea;
	private float lastTouchPosX;
	/// <summary>
	/// Counts consecutive frames of an active drag; the first frame only records the pointer x,
	/// because lastTouchPosX is stale from the previous press.
	/// </summary>
	private int inputCounter;
	private bool inputActive = false;
	/// <summary>
	/// Spacing between neighbouring items on the uncorrected line, also used to scale the snap-back
	/// speed in Update.
	/// </summary>
	private float itemOffsetX = 200f;
	private float controllerFlowTimer;
	/// <summary>
	/// +1 while a menu-left press is pushing items right, -1 for menu-right, 0 when idle; it stays
	/// set across frames until the selection moves away from controllerTmpItem.
	/// </summary>
	private int controllerNextItemDirection = 0;
	private CarouselItem controllerTmpItem;
	private bool handleFadeAnimation;
	/// <summary>
	/// An x of -1 means no press has been recorded yet; HandleItemClicked stores the first pointer
	/// position of each press here and resets it on release.
	/// </summary>
	private Vector3 itemClickLastPointerDownPosition;
	private float itemClickPointerMovement;
	private float carouselWidthMax;	
	private UIRoot uiRoot;
	private float camWidth;
	private float camHeight;
	public VoidDelegate delegateItemClicked;
	public BoolDelegate delegateItemSelected;
	private bool initialItemSelectionDone;
	private UILabel labelCarouselItemName;

	public static float itemScaleMultiplier = 1f;
    public static float itemAlphaMultiplier = 0.25f;

	private void Awake()
	{
		handleInput = true;
		initialItemSelectionDone = false;

		uiRoot = GameObject.Find( "NGUI_UI_Root" ).GetComponent<UIRoot>();
		InitScreenSizeDependentStuff();

		itemParent = CalriVel.GetChildByName( this.gameObject, "ItemParent" );
		itemList = new List<CarouselItem>();

		// Starts with the -1 sentinel so the first press is captured.
		itemClickLastPointerDownPosition = new Vector3( -1, 0, 0 );

		//
		// Get Label
		//
		GameObject go = CalriVel.GetChildByName( this.gameObject, "LabelCarouselItemName", false );
		// The label child is optional, so a missing label only leaves labelCarouselItemName null.
		if( go != null )
		{
			labelCarouselItemName = go.GetComponent<UILabel>();
			labelCarouselItemName.color = GameConfig.LabelColor.CarouselItemName; 
			labelCarouselItemName.effectColor = GameConfig.LabelColor.CarouselItemNameEffect;
			
			if( !showLabelItemName )
			{
				go.SetActive( false );
			}
		}
	}


	private void InitScreenSizeDependentStuff()
	{
		// Scale from screen pixels to UI units; for example, an activeHeight of 768 on a 2048x1536
		// screen gives 0.5, so camWidth = 1024 and carouselWidthMax = 716.8.
		float a = (float)uiRoot.activeHeight / (float)Screen.height;

		camWidth = Mathf.Ceil( Screen.width * a );
		camHeight = Mathf.Ceil( Screen.height * a );
		carouselWidthMax = camWidth * 0.7f;

		float paddingX = Screen.width * 0.2f;
		float paddingY = Screen.height * 0.2f;
		// The touch rectangles are in screen pixels. The drag area keeps the middle 60% of both
		// axes; its position is re-centred each time it is tested.
		carouselTouchArea = new Rect( paddingX, paddingY, Screen.width - (paddingX * 2), Screen.height - (paddingY * 2) );

		paddingX = Screen.width * 0.40f;
		paddingY = Screen.height * 0.2f;
		// The tap area is narrower, the middle 20% of the width, so only touches near the centred
		// item count as clicks.
		itemTouchArea = new Rect( paddingX, paddingY, Screen.width - (paddingX * 2), Screen.height - (paddingY * 2) );
	}


	private void OnEnable()
	{
		// Pushes the current distance percentages to the items again, because they may have
		// changed while the object was disabled.
		UpdateItems();
	}


	public void AddItem( CarouselItem carouselItem ) 
	{
		if( carouselItem == null )
		{
			return;
		}

		carouselItem.transform.parent = itemParent.transform;
		carouselItem.transform.localScale = Vector3.one;
		carouselItem.transform.localPosition = Vector3.zero;

		carouselItem.carouselController = this;
		
		itemList.Add( carouselItem );
		
		// Integer division already truncates before the rounding, so 5 items give index 2 and 4
		// items also give index 2; every add re-lays out the whole row around that index.
		int centerItemIndex = Mathf.RoundToInt( (float)(itemList.Count / 2) );
		InitItemPositions( centerItemIndex );
	}


	public void SetLabelCarouselItemName( CarouselItem item )
	{
		//
		// Workaround for a missing itemConfig of the equipped rod during GearScene
		// In GearScene the default rod is not equipped and therefore
		// doesnt provide an itemConfig - so here we special-case
		//
		if( currentSelectedItem.GetHasItemConfigAvailable() )
		{
			// The config is looked up for the item passed in, while the branch above is decided by
			// currentSelectedItem.
			ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig( item.itemID );
			if( labelCarouselItemName != null )
			{
				string itemName = string.Empty;
				if( itemConfig != null )
				{
					itemName = itemConfig.itemNameMacro;
				}

				itemName = galrerel.Language.Get( itemName );

				// The text swap is delayed and animated, so a selection that has moved on by then
				// is ignored.
				StartCoroutine( CoroutineSwitchLabel( item, labelCarouselItemName, itemName ) );
			}
		}
		else
		{
			StartCoroutine( CoroutineSwitchLabel( item, labelCarouselItemName, galrerel.Language.Get("T_NAME_EQUIPMENT_FISHINGBOX") ) );
		}
	}


	private	IEnumerator CoroutineSwitchLabel( CarouselItem item, UILabel label, string newText )
	{
		yield return new WaitForSeconds( 0.3f );

		// The check after the wait means that while scrolling quickly only the item still selected
		// 0.3 s later gets its name shown, and an unchanged text is not animated again.
		if( currentSelectedItem == item && label.text != newText )
		{
			float duration = 0.3f;
			
			// Squashes the label's height to zero over half the duration, swaps the text while it
			// is invisible, then grows it back.
			TweenScale.Begin( label.gameObject, duration / 2.0f, new Vector3( 1, 0, 1 ) );
			yield return new WaitForSeconds( duration / 2.0f );
			
			label.text = newText;
			
			TweenScale.Begin( label.gameObject, duration / 2.0f, Vector3.one );
		}
	}


	public void SetInitalFadeInItemPositions()
	{
		for( int i=0; i<itemList.Count; i++ )
		{
			CarouselItem item = itemList[i];
			item.transform.localPosition = new Vector3( 0, 0, 0 );
		}
	}


	public void FadeIn()
	{
		SetInitalFadeInItemPositions();

		// While this flag is set, Update only runs HandleFadeAnimation, so input, velocity and
		// selection are paused until every item has reached its startPosition.
		handleFadeAnimation = true;
	}


	private void InitialItemSelection()
	{
		// Clearing the selection and the initial flag makes the next UpdateCurrentSelectedItem
		// fire callbacks with the initial-selection flag true.
		currentSelectedItem = null;
		initialItemSelectionDone = false;
		UpdateCurrentSelectedItem();
	}


	private void HandleFadeAnimation()
	{
		bool fadeDone = true;

		for( int i=0; i<itemList.Count; i++ )
		{
			CarouselItem item = itemList[i];

			// Movement
			float posX = Mathf.Lerp( item.transform.localPosition.x, item.startPosition.x, FADE_SPEED_MAX * Time.deltaTime );
			// Each frame closes the fraction 10·deltaTime of the remaining gap, about a sixth at
			// 60 fps, so the approach slows down near the end.
			item.transform.localPosition = new Vector3( posX, 0, 0 );
			
			// Check If Fade Is Done
			float distance = Mathf.Abs( item.transform.localPosition.x - item.startPosition.x );
			float fadeTolerance = 2f;
			if( distance > fadeTolerance )
			{
				fadeDone = false;
			}
			else
			{
				// Within 2 units the item is snapped exactly onto startPosition, so the lerp does
				// not creep on forever.
				item.transform.localPosition = item.startPosition;
			}
		}

		//
		// Check If Fade Is Done
		//
		if( fadeDone )
		{
			handleFadeAnimation = false;
			InitialItemSelection();
			
			StartCoroutine( CoroutineNGUIVisbilityWorkaround() );
		}
	}


	private IEnumerator CoroutineNGUIVisbilityWorkaround()
	{
		// Workaround to fix NGUI bug: labels "jump" into place after being hidden until some user interaction is done
		Vector3 origPos = gameObject.transform.localPosition;
		// Nudges the whole carousel up by 0.1 for one frame and then puts it back.
		gameObject.transform.localPosition = new Vector3( origPos.x, origPos.y + 0.1f, origPos.z );
		yield return null; 
		gameObject.transform.localPosition = origPos;
	}


	private void Update()
	{
		//
		// Early Out
		//
		if( itemList.Count == 0 )
		{
			return;
		}

		if( handleFadeAnimation )
		{
			HandleFadeAnimation();
			return;
		}


		inputActive = false;

		//
		// Handle Touch
		//
		if( handleInput && Input.GetMouseButton( 0 ) == true  &&  IsInCarouselTouchArea( Input.mousePosition ) == true )
		{
			// Pointer movement in pixels since the last frame; it becomes the velocity directly.
			float posX = Input.mousePosition.x - lastTouchPosX;

			// Multiply With Factor
			posX *= TOUCH_VELOCITY_MULTIPLIER;
			lastTouchPosX = Input.mousePosition.x;
			
			// Init
			inputCounter++;
			if( inputCounter <= 1 )
			{
				return;
			}
			
			// Store Position For Velocity
			if( posX != 0 )
			{
				float maxSpeed = CAROUSEL_SPEED_MAX * Time.deltaTime;
				// Capped at 1500 units per second expressed per frame, e.g. about 25 at 60 fps.
				currentVelocityX = Mathf.Clamp( posX, -maxSpeed, maxSpeed );
			}
			
			inputActive = true;
		}
		
		// Handle Controller
		HandleControllerInput();





		//
		// Move It
		//
		if( !inputActive )
		{
			inputCounter = 0;
			
			// Snap-back: with no input, the item nearest x = 0 is eased onto the centre.
			CarouselItem centerItem = GetNextCenterItem();
			
			float centerDistanceX = centerItem.transform.localPosition.x;
			float centerTolerance = 5.0f;
			
			// Below 20% of the max speed (about 5 per frame at 60 fps) the carousel stops coasting
			// freely and starts homing.
			float brakeSpeed = CAROUSEL_SPEED_MAX * Time.deltaTime * 0.2f;
			if( Mathf.Abs( currentVelocityX ) < brakeSpeed )
			{
				if( (currentVelocityX > 0 && centerDistanceX > centerTolerance)  ||  (currentVelocityX < 0 && centerDistanceX < -centerTolerance) )
				{
					// Reverses a slow drift that is carrying the centre item further away from x =
					// 0.
					currentVelocityX *= -1;
				}
				
				if( Mathf.Abs( centerDistanceX ) > centerTolerance )
				{
					currentVelocityX = brakeSpeed * 0.5f * Mathf.Sign( currentVelocityX );
					// Homing speed grows with the distance: at a distance of 50 and a brakeSpeed
					// of 5, 2.5·(50/200)·6 = 3.75, and it is bounded above by brakeSpeed.
					currentVelocityX *= Mathf.Abs( centerDistanceX / itemOffsetX ) * 6f;
					currentVelocityX = Mathf.Min( brakeSpeed, currentVelocityX );
				}
				else
				{
					currentVelocityX = 0;
				}
			}
			
			// Always decays the velocity toward zero, so a flick coasts and slows down.
			currentVelocityX = Mathf.Lerp( currentVelocityX, 0, CAROUSEL_DECELERATION * Time.deltaTime );
		}
		
		// Min Velocity
		if( Mathf.Abs( currentVelocityX ) < CAROUSEL_SPEED_MIN )
		{
			currentVelocityX = 0;
		}
		
		// Move Items
		MoveItems( currentVelocityX );



		// Update Current Selected Item
		UpdateCurrentSelectedItem();


		//
		// Handle Item Clicked
		//
		HandleItemClicked();		
	}


	private void HandleItemClicked()
	{
		if( !handleInput )
		{
			return;
		}


		// Only the first frame of a press is recorded, because the -1 sentinel is replaced.
		if( Input.GetMouseButton( 0 ) && itemClickLastPointerDownPosition.x == -1 )
		{
			itemClickLastPointerDownPosition = Input.mousePosition;
		}
		
		if( Input.GetMouseButtonUp( 0 ) )
		{
			// A release counts as a tap only inside the narrow item area, while the carousel is
			// almost still (under 30·deltaTime, about 0.5 at 60 fps) and after less than 15 pixels
			// of pointer travel since the press began.
			if( IsInItemTouchArea( Input.mousePosition ) == true  &&  
			    Mathf.Abs( currentVelocityX ) < ITEM_CLICK_MOVEMENT_SPEED_TOLERANCE_X * Time.deltaTime  &&
			    Vector3.Distance( itemClickLastPointerDownPosition, Input.mousePosition ) < ITEM_CLICK_MOVEMENT_POSITION_TOLERANCE_X )
			{
				// Fire Event
				CarouselItem carouselItem = GetNextCenterItem();
				// The centred item is notified first, then the delegateItemClicked subscribers.
				carouselItem.OnItemClicked();
				OnItemClicked( carouselItem );
			}
			
			itemClickLastPointerDownPosition = new Vector3( -1, 0, 0 );
		}
	}


	private void OnItemClicked( CarouselItem carouselItem )
	{
		if( delegateItemClicked != null )
		{
			delegateItemClicked( carouselItem );
		}
	}


	private void HandleControllerInput()
	{
		if( handleInput )
		{
			InputDevice controller = Singleton<DFLControllerManager>.SharedInstance().GetActiveController();
			if( DFLInputWrapper.GetMenuLeftWasPressed( controller, true ) )
			{
				controllerTmpItem = currentSelectedItem;
				// Menu-left moves items right, which brings the previous item (lower index) to the
				// centre; menu-right does the opposite.
				controllerNextItemDirection = 1;
				
				inputActive = true;
			}
			
			if( DFLInputWrapper.GetMenuRightWasPressed( controller, true ) )
			{
				controllerTmpItem = currentSelectedItem;
				controllerNextItemDirection = -1;
				
				inputActive = true;
			}
		}



		if( controllerNextItemDirection != 0 )
		{
			// Stops at the ends: moving right from index 0 or left from the last index does
			// nothing.
			if( (controllerNextItemDirection > 0 && GetIndex(controllerTmpItem) == 0)  ||  (controllerNextItemDirection < 0 && GetIndex(controllerTmpItem) == (itemList.Count-1)) )
			{
				controllerNextItemDirection = 0;
				return;
			}

			if( currentSelectedItem == controllerTmpItem )
			{
				// Keeps pushing until the nearest item changes; 600 per second (10 per frame at 60
				// fps) is above the homing threshold, so snap-back does not fight it.
				currentVelocityX = CONTROLLER_SELECT_NEXT_ITEM_SPEED_MAX * Time.deltaTime * controllerNextItemDirection;
			}
			else
			{
				controllerNextItemDirection = 0;
			}
		}
	}
	
	
	private bool IsInCarouselTouchArea( Vector3 inputPosition )
	{
		// Treats the carousel's own localPosition as a pixel offset from the screen centre.
		Vector2 screenCenter = new Vector2( Screen.width / 2 + transform.localPosition.x, Screen.height / 2 + transform.localPosition.y );
		carouselTouchArea.center = screenCenter;

		if( carouselTouchArea.Contains( inputPosition ) )
		{
			return true;
		}
		
		return false;
	}

	private bool IsInItemTouchArea( Vector3 inputPosition )
	{
		Vector2 screenCenter = new Vector2( Screen.width / 2 + transform.localPosition.x, Screen.height / 2 + transform.localPosition.y );
		itemTouchArea.center = screenCenter;
		
		if( itemTouchArea.Contains( inputPosition ) )
		{
			return true;
		}
		
		return false;
	}
	
	
	private int GetIndex( CarouselItem item )
	{
		for( int i=0; i<itemList.Count; i++ )
		{
			if( item == itemList[i] )
			{
				return i;
			}
		}

		// Returns -1 after logging when the item is not in the list.
		Debug.LogError( "CarouselController::GetIndex() : Couldnt Find Item" );
		return -1;
	}	


	public void UpdateCurrentSelectedItem()
	{
		CarouselItem nextCenterItem = GetNextCenterItem();
		if( currentSelectedItem != nextCenterItem )
		{
			if( currentSelectedItem != null )
			{
				currentSelectedItem.OnItemDeselected();
			}

			currentSelectedItem = nextCenterItem;
			// Passes true only for the first selection after startup or after
			// InitialItemSelection, so items and subscribers can skip transition effects then.
			currentSelectedItem.OnItemSelected( !initialItemSelectionDone );

			if( showLabelItemName )
			{
				SetLabelCarouselItemName( currentSelectedItem );
			}

			if( delegateItemSelected != null )
			{
				delegateItemSelected( nextCenterItem, !initialItemSelectionDone );
			}

			
			initialItemSelectionDone = true;
		}
	}
		
	
	public CarouselItem GetSelectedItem()
	{
		return currentSelectedItem;
	}

	
	private CarouselItem GetNextCenterItem()
	{
		float closestDistance = float.MaxValue;
		CarouselItem closestItem = null;

		for( int i=0; i<itemList.Count; i++ )
		{
			CarouselItem item = itemList[i];
			
			// Uses the visible x, not the uncorrected one; on a tie the earlier index wins because
			// of the strict comparison. Returns null for an empty list.
			float itemDistanceX = Mathf.Abs( item.transform.localPosition.x );
			if( itemDistanceX < closestDistance )
			{
				closestDistance = itemDistanceX;
				closestItem = item;
			}
		}
		
		return closestItem;
	}


	private void MoveItems( float velocityX )
	{
		// A zero velocity skips the movement as well as the OnItemMoved updates.
		if( velocityX == 0 )
		{
			return;
		}

		// Border Check First Item
		if( itemList[0] != null  &&  velocityX > 0 )
		{
			// Stops all movement to the right once the first item is more than 60 units right of
			// centre, and likewise to the left for the last item, so the row cannot scroll past
			// its ends.
			if( itemList[0].transform.localPosition.x > CAROUSEL_BORDER_OFFSET_X )
			{
				return;
			}
		}

		// Border Check Last Item
		if( itemList[itemList.Count-1] != null  &&  velocityX < 0 )
		{
			if( itemList[itemList.Count-1].transform.localPosition.x < -CAROUSEL_BORDER_OFFSET_X )
			{
				return;
			}
		}
		
		for( int i=0; i<itemList.Count; i++ )
		{
			CarouselItem item = itemList[i];

			// Movement builds up on the evenly spaced uncorrected line, so the spacing never
			// drifts; visible positions are always derived from it again.
			float posX = item.uncorrectedPosition.x + velocityX;
			item.uncorrectedPosition = new Vector3( posX, 0, 0 );
		}

		SetCorrectedPositions();
		UpdateItems();
	}


	private void SetCorrectedPositions()
	{
		for( int i=0; i<itemList.Count; i++ )
		{
			CarouselItem item = itemList[i];
			
			// Set Corrected Position
			float centerDistancePercentage = item.uncorrectedPosition.x / carouselWidthMax;
			// The fraction of carouselWidthMax from centre is clamped to [-1, 1].
			centerDistancePercentage = Mathf.Clamp( centerDistancePercentage, -1, 1 );
			
			float posX = item.uncorrectedPosition.x * (1 - Mathf.Abs( centerDistancePercentage ));
			// Blends the full offset into 30% of it as an item moves away: with carouselWidthMax =
			// 840, x = 420 gives 210 + 63 = 273, and x = 1000 (clamped to 1) gives 300, so far
			// items crowd near the edges.
			posX += (item.uncorrectedPosition.x * Mathf.Abs( centerDistancePercentage )) * 0.3f;
			item.transform.localPosition = new Vector3( posX, 0, 0 );
			
			// Update Start Position
			if( Mathf.Abs( posX ) < 5f )
			{
				// Items within 5 units of centre get a startPosition of exactly 0, which is the
				// target the fade animation slides to.
				item.startPosition = new Vector3( 0, 0, 0 );
			}
			else
			{
				item.startPosition = new Vector3( posX, 0, 0 );
			}
		}
	}

	
	public void InitItemPositions( int centerItem )
	{
		for( int i=0; i<itemList.Count; i++ )
		{
			CarouselItem item = itemList[i];
			
			// Centre item at 0 and neighbours every 200 units, e.g. 5 items with centre 2 give
			// -400, -200, 0, 200, 400.
			float distanceX = (i - centerItem);
			float posX = itemOffsetX * distanceX;
			
			item.uncorrectedPosition = new Vector3( posX, 0, 0 );
		}
		
		// Set Initial Item
		currentSelectedItem = (itemList[centerItem] as CarouselItem);



		// Go On
		SetCorrectedPositions();
		UpdateItems();
	}


	private float GetCenterDistancePercentage( float posX )
	{
		return Mathf.Clamp( posX / carouselWidthMax, -1f, 1f );
	}
	
	
	private void UpdateItems()
	{
		for( int i=0; i<itemList.Count; i++ )
		{
			CarouselItem item = (itemList[i] as CarouselItem);
			// The absolute fraction from 0 (centre) to 1 (at or beyond carouselWidthMax) is taken
			// from the uncorrected x.
			float centerDistancePercentage = Mathf.Abs( GetCenterDistancePercentage( item.uncorrectedPosition.x ) );

			item.OnItemMoved( centerDistancePercentage );
		}
	}


	public void BlockInputWithDuration( float blockDuration )
	{
		StartCoroutine( CoroutineBlockInputWithDuration( blockDuration ) );
	}
	
	
	private IEnumerator CoroutineBlockInputWithDuration( float blockDuration )
	{
		// handleInput is set to true when the wait ends, no matter what it was before, and
		// overlapping calls each do so at their own end time.
		handleInput = false;
		yield return new WaitForSeconds( blockDuration );
		handleInput = true;
	}

	
	#region sortingitemlists
	
	public void SortItemListByPrice()
	{
		if( itemList.Count > 0 )
		{
			// Only the list order changes; item positions stay as they are until InitItemPositions
			// runs.
			itemList.Sort( SortByPrice );
		}
	}
	
	
	public void SortItemListByUnlocked()
	{
		if( itemList.Count > 0 )	
		{
			itemList.Sort( SortByUnlocked );
		}
	}
	
	
	public void SortItemListByTrophies()
	{
		if( itemList.Count > 0 )
		{
			itemList.Sort( SortByTrophies );
		}
	}
	
	
	private int SortByPrice( CarouselItem ci1, CarouselItem ci2 )
	{
		int priceOne = Singleton<ItemManager>.SharedInstance().GetItemConfig( ci1.itemID ).priceInCents;
		int priceTwo = Singleton<ItemManager>.SharedInstance().GetItemConfig( ci2.itemID ).priceInCents;
		
		// Negative prices are sorted after all non-negative ones; the others sort ascending.
		if( priceOne < 0 && priceTwo > -1 )
		{
			return 1;
		}
		
		
		if( priceTwo < 0 && priceOne > -1 )
		{
			return -1;
		}
		
		return priceOne.CompareTo( priceTwo );
	}
	
	
	private int SortByUnlocked( CarouselItem ci1, CarouselItem ci2 )
	{
		bool isUnlocked1 = Singleton<ItemManager>.SharedInstance().GetItemUnlocked( ci1.itemID );
		bool isUnlocked2 = Singleton<ItemManager>.SharedInstance().GetItemUnlocked( ci2.itemID );
		
		// Locked items are sorted before unlocked ones.
		if( isUnlocked1 && isUnlocked2 == false )
		{
			return 1;
		}
		
		if( isUnlocked2 && isUnlocked1 == false ){
			return -1;
		}
		
		return isUnlocked1.CompareTo( isUnlocked2 );
	}
	
	
	private int SortByTrophies( CarouselItem ci1, CarouselItem ci2 )
	{
		int trophyCountOne = Singleton<ItemManager>.SharedInstance().GetItemConfig( ci1.itemID ).unlockTrophyCount;
		int trophyCountTwo = Singleton<ItemManager>.SharedInstance().GetItemConfig( ci2.itemID ).unlockTrophyCount;
		
		// Ascending by the number of trophies needed to unlock.
		return trophyCountOne.CompareTo( trophyCountTwo );
	}
	
	#endregion

	// This doesnt seem to work on tacklebox items - at the moment only need it for accessoires
	public int GetItemIndex( object itemID )
	{
		for( int i=0; i<itemList.Count; i++ )
		{
			CarouselItem item = (itemList[i] as CarouselItem);
			
			// Items match when their IDs have the same runtime type and the same ToString text.
			if( item.itemID.GetType() == itemID.GetType()  &&  item.itemID.ToString() == itemID.ToString() )
			{
				return i;
			}
		}
		
		Debug.LogError( "CarouselController::GetItemIndex() : Couldnt find " + itemID );
		// When nothing matches it logs and returns 0, which is the same value as a match on the
		// first item.
		return 0;
	}
	
	
	// This doesnt seem to work on tacklebox items - at the moment only need it for accessoires
	public CarouselItem GetItem( object itemID )
	{
		for( int i=0; i<itemList.Count; i++ )
		{
			CarouselItem item = (itemList[i] as CarouselItem);
			
			if( item.itemID.GetType() == itemID.GetType()  &&  item.itemID.ToString() == itemID.ToString() )
			{
				return item;
			}
		}
		
		// Unlike GetItemIndex, a miss returns null without logging.
		return null;
	}



	/// <summary>
	/// The bool is true only for the first selection after startup or after a fade-in.
	/// </summary>
	public delegate void BoolDelegate( CarouselItem carouselItem, bool isInitialItemSelection );
	public delegate void VoidDelegate( CarouselItem carouselItem );
}
