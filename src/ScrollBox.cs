/*
 * Scrolls a child "ItemParent" transform inside a widget in response to mouse or touch drags,
 * controller sticks and the mouse wheel. Update sets a per-frame velocity from whichever input is
 * active. When no input is active, it pulls the content back inside the min/max range or lets the
 * velocity decay, and then MoveItemParent applies the velocity. With a selector,
 * UpdateItemSelection enlarges the item nearest the centre, steps through items on controller
 * input and snaps the parent so the chosen item sits at its origin. Awake must run before Init,
 * and Init before any scrolling, because the range and positions depend on the widget size it
 * reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using InControl;

public class ScrollBox : PopupBase
{
	public enum ScrollDirection{
		SCROLL_DIRECTION_HORIZONTAL,
		SCROLL_DIRECTION_VERTICAL
	}
	
	public enum ScrollAlignment{
		LEFT_OR_TOP,
		CENTER
	}
	
	/*---------------------CONSTANTS--------------------*/
	private const float TOUCH_VELOCITY_MULTIPLIER = 1f;
	private const float SCROLL_SPEED_MAX		= 1500;
	private const float SCROLL_SPEED_MIN		= 0.01f;
	/// <summary>
	/// The share of the release velocity that becomes the per-second slowdown. A release at 20
	/// units/frame gives a slowdown of 18 units/s.
	/// </summary>
	private const float SCROLL_DECELERATION		= 0.9f;
	/// <summary>
	/// Lets the content overshoot either border by this many units before it is pulled back.
	/// </summary>
	private const float SCROLL_BORDER_ADDITION	= 50f;
	/// <summary>
	/// Per second. When the drag velocity drops below this times dt, the selector starts snapping
	/// to the chosen item.
	/// </summary>
	private const float SCROLL_SELECT_ITEM_MIN_SPEED = 300f;
	private const float ITEM_BORDER_OFFSET      = 10f;
	
	/*---------------------SHARED PROPERTIES --------------------*/
	[SerializeField] private ScrollDirection scrollDirection			= ScrollDirection.SCROLL_DIRECTION_VERTICAL;
	/// <summary>
	/// When true the controller axis is used as read. When false it is negated before use.
	/// </summary>
	[SerializeField] private bool invertedControllerScrolling			= true;
	[SerializeField] private bool useAllControllerButtonsForScrolling;
	
	public bool handleInput{
		get;
		set;
	}
	
	public GameObject itemParent{
		get;
		private set;
	}
	
	public bool handleKeyboardInput{
		get;
		set;
	}

	
	/*---------------------PRIVATE PROPERTIES --------------------*/
	private int itemCount;
	
	/// <summary>
	/// The spacing between item centres in the widget's local units, as passed to Init.
	/// </summary>
	private float itemSize;

	private UIWidget box;

	private float currentVelocity;
	
	/// <summary>
	/// The screen-space rectangle that accepts drags. It is re-centred on every check in
	/// IsInScrollArea.
	/// </summary>
	private Rect scrollTouchArea;
	private float scrollTouchAreaOffsetX				= 0.29f;    
	private float scrollTouchAreaOffsetY				= 0.2f;
	private Vector2 lastTouchPos;
	/// <summary>
	/// 0 means the press has only just begun. The first pressed frame only records the touch
	/// position.
	/// </summary>
	private int inputCounter;
	private bool inputActive;
	private float scrollDeceleration;
	
	/// <summary>
	/// These bounds apply to the item parent's local x or y, depending on scrollDirection.
	/// </summary>
	private float itemParentScrollPosMin;
	private float itemParentScrollPosMax;

	private float currentTouchVelocity;
	
	/// <summary>
	/// Counts the seconds a held press has stayed still. It is used to cancel the fling velocity.
	/// </summary>
	private float changedPositionValue;
	
	private Transform itemParentTransform;
	
	private ScrollAlignment 	alignment;
	
	/*------------------SELECTOR STUFF ----------------------*/
	private bool 				hasSelector;
	[SerializeField] private 	float maxSelectedScale 		= 1.2f;
	private Vector3 			maxSelectorScale;
	private Vector3				scrollCenter;
	private List<Transform> 	scrollItemList;
	private Transform 			lastSelectedItem;
	/// <summary>
	/// The distance between the first two items in world units. Centre detection compares world
	/// positions, so it uses this value rather than itemSize.
	/// </summary>
	private float				itemSizeDistInUnits;
	private bool				isSelectorMoving 			= true;
					
	//Controller
	private bool 				wasControllerLastInput;
	/// <summary>
	/// The minimum number of seconds between selector steps while the stick is held.
	/// </summary>
	private float 				controllerSelectDelay 		= 0.2f;
	private Transform 			myTransform;
	private float 				startInputTime;
	private bool 				moveToSelectedItem;
	private bool				selectNextActive 			= true;
	private int					currentSelectedIndex;
	private float				controllerInput;
	
	private bool				startControllerInput;
	
	/// <summary>
	/// The ratio of the visible length to the scroll range, clamped to 0.2–1.
	/// </summary>
	private float				relativeSize 				= 1; //1 = full size
	
	/// <summary>
	/// Holds the last positive frame time, or the real elapsed time while Time.deltaTime is zero.
	/// </summary>
	private float dt 										= 0.1666f;
	private float lastUpdateTime;

	public float GetRelativeSize()
	{
		return relativeSize;
	}

	public void SetHasSelector(bool hasSelector)
	{
		this.hasSelector = hasSelector;
	}

	public Transform GetLastSelectedItem()
	{
		return lastSelectedItem;
	}

	public Transform GetItemParent()
	{
		return itemParentTransform;
	}

	/// <summary>
	/// Divides the current offset by the max bound, so it reads 0 at the origin and 1 at the max
	/// border.
	/// </summary>
	public float GetRelativeScrollPosition()
	{
		if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_HORIZONTAL)
		{
			return itemParentTransform.localPosition.x / itemParentScrollPosMax;
		}
		else
		{
			return itemParentTransform.localPosition.y / itemParentScrollPosMax;
		}
	}
	
	public void SetScrollPosition(float pos)
	{
		Vector3 tempPos = itemParentTransform.localPosition;
			
		if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
		{
			tempPos.y = pos;
			itemParentTransform.localPosition = tempPos;
		}
		else
		{
			tempPos.x = pos;
			itemParentTransform.localPosition = tempPos;
		}
	}
	
	/// <summary>
	/// The min border is the lower bound in both directions.
	/// </summary>
	public bool ReachedMinBorder()
	{
		Vector3 tempPos = itemParentTransform.localPosition;

		if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
        {
			return tempPos.y <= itemParentScrollPosMin;
        }
		return tempPos.x <= itemParentScrollPosMin;
    }
	
	public bool ReachedMaxBorder()
	{
		Vector3 tempPos = itemParentTransform.localPosition;
		if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
		{
			return tempPos.y >= itemParentScrollPosMax;
        }
		return tempPos.x >= itemParentScrollPosMax;
    }

	// Use this for initialization
	void Awake()
	{
		handleKeyboardInput = true;
		myTransform = transform;
		handleInput = true;
		// The item parent must be a direct or nested child named "ItemParent". All movement is
		// applied to its transform.
		itemParent = CalriVel.GetChildByName(gameObject, "ItemParent");
		itemParentTransform = itemParent.transform;
		box = GetComponent<UIWidget>();
		InitScrollArea();
	}

	
	/* Sets the touch input Area */
	private void InitScrollArea()
	{
		float scrollBorderOffsetX 	= Screen.width * scrollTouchAreaOffsetX;
		float scrollBorderOffsetY 	= Screen.height * scrollTouchAreaOffsetY;

		// Insets the rectangle by 29% of the screen on each side and 20% on top and bottom,
		// leaving 42% of the width and 60% of the height.
		scrollTouchArea = new Rect(scrollBorderOffsetX, scrollBorderOffsetY, Screen.width - scrollBorderOffsetX * 2, Screen.height - scrollBorderOffsetY * 2);
	}	
	
	
	/* Init the ScrollBox with an item List and an Item Selector */
	public void InitWithItemListAndSelector(float itemOffset, List<Transform> itemList, int startIndex, bool hasSelector, ScrollAlignment alignment = ScrollAlignment.LEFT_OR_TOP)
	{
		// Init runs first because GetItemPos below needs itemSize and the box size that Init
		// stores.
		this.hasSelector 					= hasSelector;
		maxSelectorScale					= new Vector3(maxSelectedScale, maxSelectedScale, maxSelectedScale);
		Init(itemList.Count, itemOffset, alignment);
		scrollItemList 						= itemList;
		Vector3 tempScale					= Vector3.zero;
		
		//put all items within this script's parent:
		for(int i = 0; i < itemCount; i++)
		{
			// Reparenting keeps the world transform, which can change localScale. Saving the scale
			// first and restoring it afterwards keeps the item's own scale.
			tempScale 						= scrollItemList[i].localScale;
			scrollItemList[i].parent		= itemParent.transform;
			scrollItemList[i].gameObject.name				= "ScrollItem";
			scrollItemList[i].localScale	= tempScale;
			
			if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
			{
				scrollItemList[i].localPosition 				= new Vector3(0, GetItemPos(i), 0);
			}
			else
			{
				scrollItemList[i].localPosition 				= new Vector3(GetItemPos(i), 0, 0);
			}
		}
		
		//Scroll Parent, so that start item is centered:
		if(scrollItemList.Count > startIndex)
		{
			if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
			{
				// Negating the item's offset moves the parent so the start item lands at the
				// parent's origin. UpdateItemSelection snaps to the same spot.
				SetScrollPosition(-scrollItemList[startIndex].localPosition.y);
			}
			else
			{
				SetScrollPosition(-scrollItemList[startIndex].localPosition.x);
			}
		}

		// If startIndex is past the end of the list, the scroll position, start scale and
		// lastSelectedItem are all left unchanged.
		if(scrollItemList.Count > startIndex)
		{
			//Scale start item according to selector size:
			scrollItemList[startIndex].localScale = maxSelectorScale;
			lastSelectedItem = scrollItemList[startIndex];
		}
		// Measured after the items are placed, because it reads their world positions.
		InitItemDistanceInUnits();
	}

	/*  Initialize the ScrollBox */
	public void Init(int itemCount, float itemOffset, ScrollAlignment alignment = ScrollAlignment.LEFT_OR_TOP) 
	{
		this.itemCount 				= itemCount;
		this.itemSize 				= itemOffset;

		this.alignment				= alignment;
		float itemsOnScreen, viewBounds;
		//Window of the scrolling box
		if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
		{
			// Subtracts 20 units of padding. For example, a height of 420 with an offset of 100
			// gives 4 items on screen.
			itemsOnScreen 			= (box.height - 20) / itemOffset;
			viewBounds				= box.height;

			switch(alignment)
			{
				case ScrollAlignment.CENTER:
				// With CENTER, the first item can scroll up to the middle of the box. With
				// LEFT_OR_TOP the lower bound is 0.
				itemParentScrollPosMin = (-box.height * 0.5f) + (itemSize * 0.5f);
				break;
				
				case ScrollAlignment.LEFT_OR_TOP:
				itemParentScrollPosMin = 0;
				break;
			}
		}
		else
		{
			itemsOnScreen 			= (box.width  -20) / itemOffset;
			viewBounds				= box.width;

			switch(alignment)
			{
				case ScrollAlignment.CENTER:
				itemParentScrollPosMax = (box.width * 0.5f) - (itemSize * 0.5f);
				break;
				
				case ScrollAlignment.LEFT_OR_TOP:
				itemParentScrollPosMax = 0;
				break;
			}
		}
		
		scrollCenter			= transform.position;

		//sets the Min and Max values for scrolling range
		if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_HORIZONTAL)
		{
			// Horizontal content moves toward negative x. Continuing the example with 10 items, 4
			// on screen and a max of 0, min is -600.
			itemParentScrollPosMin  = (itemOffset * (itemCount - itemsOnScreen) * -1) - itemParentScrollPosMax;
		}
		else
		{
			// Vertical: with 10 items of 100 units and 4 on screen, max is 600 and min comes from
			// the alignment above.
			itemParentScrollPosMax	=  itemOffset * (itemCount - itemsOnScreen);
		}
		
		
		
		
		if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
		{
			// Starts the vertical list at its min bound and the horizontal list at its max bound.
			itemParentTransform.localPosition 	= new Vector3(itemParentTransform.localPosition.x, itemParentScrollPosMin, 0);
		}
		else
		{
			//Small hack in order to prevent scrolling to other direction
			itemParentTransform.localPosition 	= new Vector3(itemParentScrollPosMax, itemParentTransform.localPosition.y, 0);
		}
		
		// For example, a 420-unit view over a range of 600 gives 0.7. A range of 0 divides to
		// infinity and clamps to 1.
		relativeSize							= viewBounds / Mathf.Abs(itemParentScrollPosMin - itemParentScrollPosMax);
		relativeSize							= Mathf.Clamp(relativeSize,0.2f,1f);
	}

	/// <summary>
	/// Returns an item centre measured from the box centre. Vertical runs downward from the top
	/// edge and horizontal runs rightward from the left edge, each inset by half an item plus
	/// ITEM_BORDER_OFFSET.
	/// </summary>
	public float GetItemPos(int index)
	{
		float sizeMax	= 0;
		float posValue	= 0;
		
		
		if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
		{
			sizeMax 		= box.height * 0.5f;
			// For a height of 420 and an itemSize of 100, index 0 gives 210 - 0 - 60 = 150 and
			// index 1 gives 50.
			posValue  		= (sizeMax - (index * itemSize)) - (itemSize * 0.5f + ITEM_BORDER_OFFSET); 

		}
		else
		{
			sizeMax 		= -box.width * 0.5f;
			posValue		= (sizeMax + (index * itemSize)) + (itemSize * 0.5f + ITEM_BORDER_OFFSET);
		}
		
		return posValue;
	}
	
	/*----------------UPDATE STUFF ----------------------*/
	
	
	// Update is called once per frame
	void Update()
	{
		// Time.deltaTime is 0 while time is scaled to zero. The real elapsed time since the last
		// such frame is then used so scrolling still moves.
		if(Time.deltaTime > 0) {
			dt = Time.deltaTime;
		}
		else if(lastUpdateTime > 0) {
			dt = Time.realtimeSinceStartup - lastUpdateTime;
		}
		
		inputActive = false;
		if(handleInput && Input.GetMouseButton(0) && IsInScrollArea(Input.mousePosition))
		{
			if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
			{
				currentTouchVelocity = Input.mousePosition.y - lastTouchPos.y;
				lastTouchPos.y = Input.mousePosition.y;
			}
			else
			{
				currentTouchVelocity = Input.mousePosition.x - lastTouchPos.x;
				lastTouchPos.x = Input.mousePosition.x;
			}
			
			// Returns before anything moves. The delta taken against the previous press's stale
			// position is discarded, and only lastTouchPos is updated.
			if(inputCounter < 1)
			{
				inputCounter++;
				return;
			}
			
			if(currentTouchVelocity != 0)
			{
				currentTouchVelocity *= TOUCH_VELOCITY_MULTIPLIER;
				currentVelocity = currentTouchVelocity;
				changedPositionValue = 0;
				wasControllerLastInput = false;
				selectNextActive = true;
			}
			else if(currentVelocity != 0)
			{
				// If a held finger stops for more than 0.02 s, the fling velocity is cleared, so
				// releasing after a pause does not throw the list.
				changedPositionValue += dt;
				if(changedPositionValue > 0.02f)
				{
					currentVelocity = 0;
				}
			}
			inputActive = true;
			isSelectorMoving = true;
			moveToSelectedItem = false;
		}
		HandleControllerInput();
		HandleMouseWheelInput();
		
		if(!inputActive)
		{
			if(inputCounter > 0) 
			{
				changedPositionValue = 0;
				// Runs on the first idle frame after any input, because every input path sets
				// inputCounter above 0. It fixes the slowdown rate from the release velocity.
				scrollDeceleration = currentVelocity * SCROLL_DECELERATION;
			}
			
			Vector3 currentPos = itemParentTransform.localPosition;
			
			if(!hasSelector)
			{
				if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
				{
					if(currentPos.y < itemParentScrollPosMin)
					{
						// Pulls the content back toward the border at a tenth of the max speed. At
						// dt 0.016 that is 2.4 units per frame. It snaps exactly to the border
						// instead of overshooting.
						currentVelocity = SCROLL_SPEED_MAX * dt * 0.1f;
						
						if(currentPos.y + currentVelocity > itemParentScrollPosMin)
						{
							itemParentTransform.localPosition = new Vector3(currentPos.x, itemParentScrollPosMin , 0);
							currentVelocity = 0;
						}
					}
					else if(currentPos.y > itemParentScrollPosMax)
					{
						currentVelocity = -SCROLL_SPEED_MAX * dt * 0.1f;
						
						if(currentPos.y + currentVelocity < itemParentScrollPosMax)
						{
							itemParentTransform.localPosition = new Vector3(currentPos.x, itemParentScrollPosMax , 0);
							currentVelocity = 0;
						}
					}
					else
					{
						//if the touches stopped
						AfterScrolling();
					}
				}
				else
				{
					if(currentPos.x < itemParentScrollPosMin)
					{
						currentVelocity = SCROLL_SPEED_MAX * dt * 0.1f;

						if(currentPos.x + currentVelocity > itemParentScrollPosMin)
						{
							itemParentTransform.localPosition = new Vector3(itemParentScrollPosMin, currentPos.y, 0);
							currentVelocity = 0;
						}
					}
					else if(currentPos.x > itemParentScrollPosMax)
					{
						currentVelocity = -SCROLL_SPEED_MAX * dt * 0.1f;
						
						if(currentPos.x + currentVelocity < itemParentScrollPosMax)
						{
							itemParentTransform.localPosition = new Vector3(itemParentScrollPosMax, currentPos.y, 0);
							currentVelocity = 0;
						}
					}
					else
					{
						//if the touches stopped
						AfterScrolling();
					}
				}
			}
			else
			{

				if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
				{
					if(currentPos.y < itemParentScrollPosMin || currentPos.y > itemParentScrollPosMax)
					{
						currentVelocity = 0;
					}
				}
				else if(currentPos.x > itemParentScrollPosMax || currentPos.x < itemParentScrollPosMin)
				{
					currentVelocity = 0;
				}
				
				// With a selector there is no pull-back. Out-of-range content stops moving, and
				// UpdateItemSelection's snapping brings it back.
				AfterScrolling(); //damping even if a selector should be used
			}
			
			inputCounter = 0;
		}
		
		// Zeroing tiny velocities lets MoveItemParent skip work and ends the decay.
		if(Mathf.Abs(currentVelocity) < SCROLL_SPEED_MIN)
		{
			currentVelocity = 0;
		}
		
		MoveItemParent(currentVelocity);

		UpdateItemSelection();
		// Only paused frames record a timestamp. This is what the real-time dt branch at the top
		// of Update reads.
		if(Time.deltaTime <= 0) {
			lastUpdateTime = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// Reduces the speed by the fixed slowdown each second without letting it cross zero.
	/// Controller and wheel input stop at once instead of coasting.
	/// </summary>
	void AfterScrolling()
	{
		if(currentVelocity != 0)
		{
			if(!wasControllerLastInput)
			{
				currentVelocity -= scrollDeceleration * dt;
				if(scrollDeceleration > 0)
				{
					currentVelocity = Mathf.Max(0, currentVelocity);
				}
				else if(scrollDeceleration < 0)
				{
					currentVelocity = Mathf.Min(0, currentVelocity);
				}
			}
			else
			{
				currentVelocity = 0;
			}
		}
	}
	
	/// <summary>
	/// Runs every frame but does nothing without a selector. The centre detection, scaling and
	/// snapping below only act for horizontal scrolling.
	/// </summary>
	public void UpdateItemSelection()
	{
		if(hasSelector && isSelectorMoving)
		{
			moveToSelectedItem = false;
			
			float 		colliderAreaSize 	= itemSizeDistInUnits * 0.5f;
			// Checks only the four items on either side of the current one. arrayEnd is exclusive
			// and clamped to the list length.
			int 		arrayStart 			= currentSelectedIndex - 4;
            int 		arrayEnd 			= currentSelectedIndex + 4;
			
			arrayStart 						= Mathf.Max(0, arrayStart);
			arrayEnd						= Mathf.Min(scrollItemList.Count, arrayEnd);

			//Determine, which element is in the center of the screen
			for(int i = arrayStart; i < arrayEnd; i++)
			{
				if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_HORIZONTAL)
				{
					float posDistance		= Mathf.Abs(scrollItemList[i].position.x - scrollCenter.x);
					float farFromCenter		= posDistance / colliderAreaSize;
					
					if(posDistance <= colliderAreaSize || (moveToSelectedItem && currentSelectedIndex == i) ) 
					{
						// Converts distance into a closeness weight. With a 2-unit spacing the
						// area is 1, so an item 0.25 from centre gets a weight of 0.75.
						farFromCenter		= 1 - farFromCenter;

						if(!wasControllerLastInput && currentSelectedIndex != i)
						{
							currentSelectedIndex = i;
							lastSelectedItem = scrollItemList[i];
						}
						
						//Scale the selected item to max scale value:
						if(maxSelectedScale != 1 && scrollItemList[i].localScale != maxSelectorScale)
						{
							Vector3 newScale = Vector3.Lerp(scrollItemList[i].localScale, maxSelectorScale, farFromCenter);
							// Eases the scale toward the lerped target by at most 1 unit per
							// second, so the growth stays smooth.
							scrollItemList[i].localScale = Vector3.MoveTowards(scrollItemList[i].localScale, newScale, 1 * dt);
						}
					}
					else //if not on center or not "coming closer to center"
					{
						if(scrollItemList[i].localScale.x > 1f && maxSelectedScale != 1)
						{
							Vector3 newScale = Vector3.Lerp(maxSelectorScale, Vector3.one, farFromCenter);
							scrollItemList[i].localScale = Vector3.MoveTowards(scrollItemList[i].localScale, newScale, 1 * dt);
						}
					}
				}
			}
			
			// Takes one step per activation from HandleControllerInput. A positive input selects
			// the previous item and a negative one the next, and both stop at the ends of the
			// list.
			if(wasControllerLastInput && selectNextActive)
			{
				selectNextActive = false;
				startControllerInput = false;
				
				if(controllerInput > 0)
				{
					if(currentSelectedIndex > 0)
					{
						currentSelectedIndex--;
					}

					lastSelectedItem = scrollItemList[currentSelectedIndex];
				}
				else if (controllerInput < 0)
				{
					if(currentSelectedIndex < scrollItemList.Count - 1)
					{
						currentSelectedIndex++;
					}

					lastSelectedItem = scrollItemList[currentSelectedIndex];
				}
			}
			
			float scrollSpeed = SCROLL_SELECT_ITEM_MIN_SPEED * dt;
			
			if(wasControllerLastInput)
			{
				// Controller snapping moves faster, scaled by the item spacing so one step
				// finishes quickly.
				scrollSpeed = itemSizeDistInUnits * SCROLL_SPEED_MAX * dt * 1.1f;
			}
			
			
			if(lastSelectedItem != null)
			{
				// Touch snapping starts only after the drag is released and has slowed below the
				// snap speed. Controller snapping applies at once.
				if( (scrollSpeed > Mathf.Abs(currentVelocity) && !inputActive) || wasControllerLastInput)
				{
					currentVelocity = 0;

					if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_HORIZONTAL)
					{
						// The parent is moved to the negated item offset, which puts the item at
						// the parent's origin.
						float posInBox = -lastSelectedItem.localPosition.x;

						if(posInBox != itemParentTransform.localPosition.x) //additional snapping object
						{
							Vector3 target = itemParentTransform.localPosition;
							target.x = posInBox;
							itemParentTransform.localPosition = Vector3.MoveTowards(itemParentTransform.localPosition, target, scrollSpeed * 0.8f);
							moveToSelectedItem = true;
						}
					}
				}
			}
		}
	}
	
	//Distance between two scroll objects:
	public void InitItemDistanceInUnits()
	{
		// With fewer than two items the spacing keeps its previous value, which is 0 if it was
		// never set.
		if(scrollItemList.Count > 1)
		{
			if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
			{
				itemSizeDistInUnits = Mathf.Abs(scrollItemList[0].position.y - scrollItemList[1].position.y);
			}
			else
			{
				itemSizeDistInUnits = Mathf.Abs(scrollItemList[0].position.x - scrollItemList[1].position.x);
			}
		}
	}
	
	private void MoveItemParent(float velocity)
	{
		// Skips movement while snapping is active or while a controller drives a selector, so only
		// one mover changes the position per frame.
		if(velocity == 0 || moveToSelectedItem || (wasControllerLastInput && hasSelector))
		{
			return;
		}
		
		if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
		{	
			float newPosition = itemParentTransform.localPosition.y + velocity;
			// Allows an overshoot of up to 50 units past each border. Update then pulls the
			// content back.
			newPosition = Mathf.Clamp(newPosition, itemParentScrollPosMin - SCROLL_BORDER_ADDITION, itemParentScrollPosMax + SCROLL_BORDER_ADDITION);
			itemParentTransform.localPosition = new Vector3(itemParentTransform.localPosition.x, newPosition, 0);
		}
		else
		{
			float newPosition = itemParentTransform.localPosition.x + velocity;
			newPosition = Mathf.Clamp(newPosition, itemParentScrollPosMin - SCROLL_BORDER_ADDITION, itemParentScrollPosMax + SCROLL_BORDER_ADDITION);
			itemParentTransform.localPosition = new Vector3(newPosition, itemParentTransform.localPosition.y, 0);
		}
	}
		
	private void HandleControllerInput()
	{
		if(handleInput)
		{
			InputDevice controller = Singleton<DFLControllerManager>.SharedInstance().GetActiveController();
			
			float invFactor = -1;
			
			if(invertedControllerScrolling)
			{
				invFactor = 1;
			}
			
			controllerInput = 0;

			if(scrollDirection == ScrollDirection.SCROLL_DIRECTION_VERTICAL)
			{
				controllerInput	= DFLInputWrapper.GetScrollInputY(controller);
				
				if(useAllControllerButtonsForScrolling && controllerInput == 0)
				{
					controllerInput	= DFLInputWrapper.GetInputY(controller, handleKeyboardInput);
				}
			}
			else
			{
				controllerInput	= DFLInputWrapper.GetScrollInputX(controller);

				if(useAllControllerButtonsForScrolling && controllerInput == 0)
				{
					controllerInput	= DFLInputWrapper.GetInputX(controller, handleKeyboardInput);
				}
			}
			
			// Inputs with a magnitude of 0.3 or less count as idle.
			if(Mathf.Abs(controllerInput) > 0.3f)
			{
				wasControllerLastInput	= true;
				inputActive 			= true;
				inputCounter 			= 1;
				controllerInput 		*= invFactor;

				if(hasSelector)
				{
					// Accepts a new step only when the previous one was consumed and at least
					// controllerSelectDelay has passed. Holding the stick therefore repeats every
					// 0.2 s.
					if(!startControllerInput && Time.realtimeSinceStartup - startInputTime > controllerSelectDelay)
					{
						startControllerInput = true;
						startInputTime 		= Time.realtimeSinceStartup;
						selectNextActive	= true;
					}
				}
				else
				{
					// At dt 0.016, moveSpeed is 24, so a full deflection gives 12 units per frame.
					// The clamp keeps the result within ±24.
					float moveSpeed			= SCROLL_SPEED_MAX * dt;
					currentVelocity 		= moveSpeed * controllerInput * 0.5f;
					currentVelocity 		= Mathf.Clamp(currentVelocity, -moveSpeed, moveSpeed);
				}
			}
			else if(hasSelector)
			{
				// Releasing the stick clears the timer, so the next press steps immediately.
				startInputTime 			= 0;
				selectNextActive 		= false;
				startControllerInput 	= false;
			}
		}
	}
	
	
	private void HandleMouseWheelInput()
	{
		if(handleInput)
		{
			float scrollDistance 					= Input.GetAxis("Mouse ScrollWheel");
			
			if(scrollDistance != 0)
			{
				wasControllerLastInput				= true;
				inputActive 						= true;
				inputCounter 						= 1;
				// Marks the wheel like controller input, so on the next idle frame AfterScrolling
				// zeroes the velocity. A wheel axis of 0.1 gives a single jump of -100 units, and
				// with a selector MoveItemParent skips it.
				currentVelocity 					= scrollDistance * -1000;
			}
		}
	}

	//Check if input was performed within the scroll area
	private bool IsInScrollArea(Vector3 inputPosition)
	{
		// Treats the box's local position as a pixel offset from the screen centre and moves the
		// touch rectangle there before testing.
		Vector2 screenPos = new Vector2(Screen.width / 2 + myTransform.localPosition.x , Screen.height / 2 + myTransform.localPosition.y);
		scrollTouchArea.center = screenPos;
		
		if(scrollTouchArea.Contains(inputPosition))
		{
			return true;
		}
		return false;
	}
	
	//debug stuff
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawWireCube(scrollTouchArea.center, scrollTouchArea.size);
	}
}
