/*
 * Builds and runs the NGUI slot strip for a fishing box. It is a row of item slots between a bag
 * edge on the left and a dynamite edge on the right, and in the weapon shop each slot also gets a
 * sell container. Slot count, dynamite cap and bag sprite come from the box config for the saved
 * box ID, or from the next box in preview. Slot contents and the dynamite count are read from, and
 * written back to, the profile's fishing box save data. Init lays out slots through CreateSlots
 * and then fills them from the save through UpdateFromSaveGameData and AddLoot. Clicks, controller
 * input and shop selling all index lootList in step with slotItemSprites, and RemoveLootItem with
 * SwapSlots shifts items left to keep that match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;
using DarkTonic.MasterAudio;

/// <summary>
/// Registers itself as the PopupDynamite event handler in OpenDynamitePopup, which is how an
/// accepted purchase reaches OnPopupEvent.
/// </summary>
public class HUDInventorySystem: MonoBehaviour, IPopupEventListener
{


	//---------------------------------------------------------------
	// data structures

	public class RevertData
	{
		public int index;
		public object id;
	}


	/// <summary>
	/// Picks the mode. INGAME wires slot clicks and controller use, MENU_WEAPON_SHOP builds and
	/// shows sell containers, MENU_WEAPON_SALE hides them and takes controller selling in Update,
	/// and MENU_START_POPUP raises widget depths.
	/// </summary>
	public enum State
	{
		INGAME,
		MENU_WEAPON_SHOP,
		MENU_WEAPON_SALE,
		MENU_START_POPUP
	}


	/// <summary>
	/// Selects how RoundAndReducePrice turns the reduced price into whole cents.
	/// </summary>
	public enum RoundType
	{
		CEIL,
		ROUND,
		FLOOR
	}


	//---------------------------------------------------------------
	// public vars

	public State inventoryState = State.INGAME;
	/// <summary>
	/// Index into sellItems highlighted for controller selling. Update wraps or clamps it to
	/// 0..lootList.Count-1, or to 0 when the list is empty.
	/// </summary>
	private int selectedSellButton = 0;
	/// <summary>
	/// Index of the controller-highlighted slot, or -1 when nothing is highlighted.
	/// </summary>
	private int selectedSlotButton = 0;


	//---------------------------------------------------------------
	// editor properties

	[Header ("SLOT DISTANCE ADJUSTMENTS")]

	[Tooltip("min middle part width (parts = gfx between slots)")]
	[SerializeField] private float slotPartMinWidth = 42f;

	[Header ("CHEAT")]
	[SerializeField] int weaponCheatValue = 100;




	/// <summary>
	/// The two edge prefabs become the left bag edge and the right dynamite edge. A middle part
	/// sits between each pair of adjacent slots, so n slots get n-1 parts.
	/// </summary>
	[Header ("PREFABS")]

	[SerializeField] private GameObject nguiButtonSlotPrefab;
	[SerializeField] private GameObject nguiSlotPartEdgePrefabWeapon;
	[SerializeField] private GameObject nguiSlotPartEdgePrefabBag;
	[SerializeField] private GameObject nguiSlotPartMiddlePrefab;

	// loaded in Init
	private GameObject nguiSellWeaponContainerPrefab;

	// slot gfx offset - changes the slot gfx space: '-' smaller, '+' bigger
	[SerializeField] [Tooltip("slot gfx offset - changes the slot gfx space: '-' smaller, '+' bigger")] private float slotIconOffsetX = 0;

	/// <summary>
	/// roundType and sellReduction only feed RoundAndReducePrice, which prices both the sell labels
	/// and the refund in RevertSell.
	/// </summary>
	[Header ("SELL ADJUSTMENTS")]

	// type of rounding the store sell price
	[SerializeField] private RoundType  roundType     = RoundType.ROUND;
	// to store sell price in shop
	[SerializeField] [Range(0,1)]private float       sellReduction = 0.5f;      

	// misc
	[SerializeField] private bool callInitInAwake = false;     // if not called by stateGameInitialized, use this to call it in awake

    //---------------------------------------------------------------
    // private vars

    private UILabel weaponCountLabel;
	private UILabel weaponMaxCountLabel;
	private UISprite weaponPlusIcon;
	/// <summary>
	/// Set when the count reaches zero. Only then does a click on the dynamite edge inside a level
	/// open the purchase popup.
	/// </summary>
	private bool isOutOfDynamite = false;
	/// <summary>
	/// True while the count label shows the out-of-dynamite text, so UpdateWeaponCount restyles the
	/// label only on a switch between the two modes.
	/// </summary>
	private bool weaponCountChanged = false;
	/// <summary>
	/// Prefix for the max label; Awake replaces it with the localized text plus a space.
	/// </summary>
	private string weaponMax = "max ";
	private List<LootObjectBase> lootList;
	private List<GameObject> inventoryBGs;
	/// <summary>
	/// Target scale of inventoryContainer in the shop; sell containers use its x to line up under
	/// the scaled slots.
	/// </summary>
	private Vector3 inventorySellScale = new Vector3(1.5f, 1.5f, 1.5f);
	/// <summary>
	/// Applied to the container on the first CreateSlots call; Init shrinks it on narrow screens.
	/// </summary>
	private Vector3 inventoryIngameScale = new Vector3(1f, 1f, 1f);
	private List<UISprite> slotItemSprites;
	private List<SellItem> sellItems;
	/// <summary>
	/// Item IDs sold since the shop opened, in sale order. RevertSell refunds and restores them,
	/// and switching to MENU_WEAPON_SALE clears the list.
	/// </summary>
	private List<object> revertSellList = new List<object>();
	private GameObject inventoryContainer;
	private FishingBoxManager boxManager;
	private FishingBoxConfig boxConfig;
	private FishingBoxSaveData boxSaveData;
	private PlayerInputController playerInputController;
	private WeaponController weaponController;
	private MenuScreenEquipWeapons menuScreenEquipWeapons = null;
	private PopupDynamite popupDynamite;
	private UISprite fishingBagSprite;

	/// <summary>
	/// Slot index used by RemoveLootItem and OnItemSold; it is set by the slot click or sell click
	/// that triggers them.
	/// </summary>
	private int lastIndex = 0;
	private SuperPowerAttackButtonGUI superPowerButton = null;

	private int layerUI;
	/// <summary>
	/// Slot count taken from the box config; CreateSlots builds this many slots.
	/// </summary>
	private int maxSlots = 3;

	/// <summary>
	/// A preview shows the next box's slots. It skips sell containers, the dynamite click handler
	/// and controller input in Update.
	/// </summary>
	public bool isPreview = false;
	private bool sellButtonBlocked = false;

	/// <summary>
	/// Guards the one-time setup in CreateSlots and lets Start and UpdateInventory run Init only
	/// when it has not run yet.
	/// </summary>
	private bool isInitialized = false;

	private GameObject slotEdgeLeft;
	private GameObject slotEdgeRight;
	private List<GameObject> slotButtons;
	private List<GameObject> slotParts;
	/// <summary>
	/// Slot count from the previous CreateSlots call. Indices at or past it get new buttons and
	/// sell containers, so a rebuild only instantiates what is new.
	/// </summary>
	private int lastMaxSlots;
	/// <summary>
	/// Cleared while a non-instant item is in use, so no slot can be used again until
	/// ResetSlotUsage.
	/// </summary>
	private bool canUseSlots = true;

    //---------------------------------------------------------------
    // MonoBehaviour methods

    void IPopupEventListener.OnPopupEvent(PopupBase popup, PopupEventState eventState)
	{
		if (popup is PopupDynamite)
		{
			switch(eventState)
			{
			// Buying from the popup clears the out-of-dynamite flag and adds whatever amount the
			// popup reports.
			case PopupEventState.ACCEPT_CLICKED:
				isOutOfDynamite = false;
				AddDefaultWeapon(popupDynamite.GetAmount());
				break;
			}
		}
	}

	public int GetWeaponMaxCount()
    {
		return boxConfig.dynamiteMax;
    }

	public int GetMaxSlots()
	{
		return boxConfig.slotsMax;
	}

	public int GetCurrentWeaponCount()
    {
		return boxSaveData.currentDynamite;
    }

	public bool GetIsDynamiteAvailable()
    {
		return boxSaveData.currentDynamite > 0;
    }

	/// <summary>
	/// Tests exact equality with the cap. AddDefaultWeapon clamps to the cap, so the count it
	/// writes never goes past it.
	/// </summary>
	public bool GetWeaponReachedMax()
	{
		return boxSaveData.currentDynamite == boxConfig.dynamiteMax;
	}

	public void SetWeaponController(WeaponController wc)
	{
		weaponController = wc;
	}

	public bool GetCanRevertSell()
    {
		return revertSellList.Count > 0;
    }

	public Vector3 GetSellInventoryScale()
    {
		return inventorySellScale;
    }


	#region Awake/Init
	/// <summary>
	/// Sets up the lists and the box config that CreateSlots and UpdateFromSaveGameData read, so
	/// Init depends on this having run.
	/// </summary>
	void Awake()
	{
        // cache language resource
        weaponMax = galrerel.Language.Get ("T_HUD_MAX") + " ";


        lootList = new List<LootObjectBase>();
		inventoryBGs = new List<GameObject>();

		boxManager = Singleton<FishingBoxManager>.SharedInstance();
		boxSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox;
		boxConfig = boxManager.GetBoxConfig(boxSaveData.currentBoxID);
		maxSlots = boxConfig.slotsMax;

		layerUI = LayerMask.NameToLayer("UI");


		// !!! dirty hack see property comments !!!
		if (callInitInAwake)
		{
			// Init runs here only when the flag is set; otherwise Start or an explicit Init call
			// runs it.
			Init();
		}

	}
	



	/// <summary>
	/// Order matters here. The shop prefab, preview config and ingame scale must be set before
	/// CreateSlots, because it instantiates that prefab, sizes by maxSlots and applies the scale on
	/// its first run.
	/// </summary>
	public void Init()
    {
		if (inventoryState == State.MENU_WEAPON_SHOP && !isPreview)
		{
			menuScreenEquipWeapons = GetComponentInParent<MenuScreenEquipWeapons>();
			// CreateSlots instantiates this prefab once per slot in shop mode, so it has to be
			// loaded first.
			nguiSellWeaponContainerPrefab = Resources.Load("Prefabs/GUI/NGUI/Inventory/NGUI_INVENTORY_SellWeaponContainer") as GameObject;
		}

		if (Singleton<LevelManager>.SharedInstance().isInLevel)
		{
			playerInputController = GameObject.FindObjectOfType<PlayerInputController>();
			superPowerButton = GameObject.FindObjectOfType<SuperPowerAttackButtonGUI>();
		}

		if (isPreview)
		{
			// Preview swaps the current box config for the next one, so slots and the dynamite cap
			// show the upgrade.
			boxManager.GetNextBoxConfig(out boxConfig);
			maxSlots = boxConfig.slotsMax;
		}

		if (inventoryState == State.INGAME)
		{
			float ratio = (float)Screen.width/(float)Screen.height;
			// Narrow screens shrink the strip. A 4:3 screen has ratio 1.33, below 1.4, so the
			// scale becomes 0.82, while 16:9 (1.78) keeps a scale of 1.
			if (ratio < 1.4f)
			{
				inventoryIngameScale = new Vector3(0.82f, 0.82f, 0.82f);
			}
		}

		// init  
		CreateSlots();
		UpdateFishingBagSprite();
		UpdateFromSaveGameData();

		if (Singleton<LevelManager>.SharedInstance().isInLevel)
		{
			// Each slot item restored from the save is registered with the level pool with a count
			// of one.
			for (int i = 0; i < lootList.Count; i++)
			{
				Singleton<LevelPoolManager>.SharedInstance().AddWeapon((WeaponID)(int)lootList[i].itemID, 1);
			}
		}
		isInitialized = true;
	}



	/// <summary>
	/// Sets preview and state before running Init, since Init and CreateSlots branch on both.
	/// </summary>
	public void Init(bool isPreview, State state)
    {
		this.isPreview = isPreview;
		inventoryState = state;
		Init();
	}
	
	void Start()
	{
        // Init runs here only if nothing called it earlier.
        if (!isInitialized)
        {
            Init ();
        }
        else
        {
		    // If Init ran earlier and its parent lookup came back null, the lookup is retried
		    // here; selling and reverting call into that screen.
		    if (inventoryState == State.MENU_WEAPON_SHOP && !isPreview && menuScreenEquipWeapons == null)
		    {
			    // so super ugly... but the order is important
			    menuScreenEquipWeapons = GetComponentInParent<MenuScreenEquipWeapons>();
		    }
        }
	}

	/// <summary>
	/// Builds or extends the slot row, then positions every slot, part and edge. The first call
	/// also creates the edges, lists and container. Later calls, after maxSlots grew, add only the
	/// missing buttons, parts and sell containers, counted from lastMaxSlots, and then lay out all
	/// of them again.
	/// </summary>
	public void CreateSlots()
    {
		if (!isInitialized)
        {
			// slot edges should be created first

			// left edge
			slotEdgeLeft = Instantiate(nguiSlotPartEdgePrefabBag) as GameObject;

			// right edge
			slotEdgeRight = Instantiate(nguiSlotPartEdgePrefabWeapon) as GameObject;

			inventoryBGs.Add(slotEdgeLeft);
			inventoryBGs.Add(slotEdgeRight);



			slotItemSprites = new List<UISprite>(maxSlots);
			slotButtons     = new List<GameObject>(maxSlots);
			slotParts       = new List<GameObject>(maxSlots - 1);

			// All slot graphics live under this container so shop mode can scale them together.
			// Sell containers are parented to this object instead.
			inventoryContainer = new GameObject();
			inventoryContainer.transform.parent = transform;
			inventoryContainer.name = "InventoryContainer";
			inventoryContainer.transform.localScale = Vector3.one;
			inventoryContainer.transform.localPosition = Vector3.zero;

			if (inventoryState == State.MENU_WEAPON_SHOP || inventoryState == State.MENU_WEAPON_SALE)
			{
				if (!isPreview)
				{
					sellItems = new List<SellItem>(maxSlots);
				}
			}
		}

		// slotWidth comes from the first button, and slotPartFactor sets how much of each part's
		// width adds to slot spacing. Once the factor drops to 0 it stays 0 for the rest of the
		// loop.
		float slotWidth = -1f;
		float slotPartWidth = 0f;
		int halfSlotCount = 0;
		float slotPartFactor = 0.25f;
		if (maxSlots > 1) 
		{
			// halfSlotCount divides a part's width. With 3 slots it is ceil(1.5) = 2, with 4 it is
			// 2, and with one slot it stays 0 because no part is built.
			halfSlotCount  = Mathf.CeilToInt(maxSlots / 2f);
		}

		Vector3 pos;
		GameObject part = null;

		for (int i = 0; i < maxSlots; i++)
		{
			// Indices from lastMaxSlots upward are new: going from 3 slots to 5 creates buttons 3
			// and 4.
			if (i > lastMaxSlots-1)
			{
				// slot button
				slotButtons.Add(Instantiate(nguiButtonSlotPrefab) as GameObject);
				slotButtons[i].transform.parent = inventoryContainer.transform;
				slotButtons[i].name = nguiButtonSlotPrefab.name + (i + 1).ToString();
				slotItemSprites.Add(slotButtons[i].transform.Find("ItemSprite").GetComponent<UISprite>());

				// adding callback function to inventory state ingame only
				// yea, it's kina stupid
				if (inventoryState == State.INGAME) 
				{
					// Only ingame slots react to clicks; in the shop, selling goes through the
					// sell buttons.
					UIEventListener.Get(slotButtons[i]).onClick += OnClickSlotButton;
				}

			}




			if (i == 0)
			{
				slotWidth = slotButtons[i].GetComponent<UISprite>().width;
			}

			
			// A part follows every slot except the last. The old last slot (lastMaxSlots-1) had no
			// part, so new parts start above lastMaxSlots-2; going from 3 to 5 slots creates parts
			// for slots 2 and 3.
			if (i != (maxSlots - 1))
			{
				// slot part
				if (i > lastMaxSlots-2)
				{
					part = Instantiate(nguiSlotPartMiddlePrefab) as GameObject;
					slotParts.Add(part);
				}
				else
				{
					part = slotParts[i];
				}
				UISprite partSprite = part.GetComponent<UISprite>();
				if (i > lastMaxSlots-2)
				{
					part.transform.parent = inventoryContainer.transform;
					partSprite.MakePixelPerfect();
					inventoryBGs.Add(part);
				}

				// The part's current width is divided by halfSlotCount and raised to
				// slotPartMinWidth if smaller. At that minimum the factor becomes 0, so parts stop
				// widening the spacing. For example, width 200 over 2 gives 100, while width 60
				// gives 30 and is raised to 42.
				slotPartWidth = partSprite.localSize.x / halfSlotCount;
				
				if (slotPartMinWidth > slotPartWidth)
				{
					slotPartWidth = slotPartMinWidth;
					slotPartFactor = 0f;
				}

				if (i == 0)
				{
					// The icon offset widens slot spacing. It is added once, at the first slot,
					// and only when a part exists, so a single-slot row ignores it.
					slotWidth += slotIconOffsetX;
				}

				partSprite.SetDimensions((int)slotPartWidth, (int)partSprite.localSize.y);
			}
			
			
			
			pos = slotButtons[i].transform.localPosition;
			// Centers the row on x = 0, with slot i at (i + 1 - (maxSlots + 1) / 2) spacing units.
			// With 3 slots, slotWidth 100, part width 60 and factor 0.25, the spacing is 115 and
			// the slots land at -115, 0 and 115.
			pos.x = ((float)i + 1.0f - ((float)maxSlots + 1.0f) / 2.0f) * (slotWidth + slotPartWidth * slotPartFactor);
			pos.y = 0;
			slotButtons[i].transform.localPosition = pos;
			slotButtons[i].transform.localScale = nguiButtonSlotPrefab.transform.localScale;
			
			
			// shop mode: set price and add sell delegate
			if (inventoryState == State.MENU_WEAPON_SHOP && !isPreview)
			{
				// instantiate sell containers
				if (i > lastMaxSlots-1)
				{
					GameObject sell =  Instantiate(nguiSellWeaponContainerPrefab) as GameObject;
					sell.name = nguiSellWeaponContainerPrefab.name + (i + 1).ToString();
					sell.transform.parent = transform;
					sell.transform.localScale = nguiSellWeaponContainerPrefab.transform.localScale;
					sellItems.Add(sell.GetComponent<SellItem>());
					// The sell container hangs below its slot, half a slot width plus 25 under the
					// row's center line.
					sell.transform.localPosition = new Vector3(pos.x, -slotWidth * 0.5f - 25f, 0f);
				}
				
				// Starts hidden; ShowAllSellItems fades it in.
				sellItems[i].containerWidget.alpha = 0f;
				
				// The container sits outside inventoryContainer, so its active x is scaled to
				// match the scaled row: a slot at 115 has its container tween to 172.5.
				sellItems[i].activePositionX = pos.x * inventorySellScale.x;
				sellItems[i].inactivePositionX = pos.x;
				
				//apply callback to sell button
				UIEventListener.Get(sellItems[i].sellButton).onClick += OnClickSellButton;
			}
			
			if (i != (maxSlots - 1)) 
			{
				// The part sits at the midpoint between slot i and slot i+1, which is half the
				// spacing: 57.5 in the example above.
				pos.x += slotWidth * 0.5f + slotPartWidth * slotPartFactor * 0.5f;
				part.transform.localPosition = pos;
			}
		}

		// left edge
		pos = slotButtons[0].transform.localPosition;
		UISprite leftEdgeSprite = slotEdgeLeft.GetComponent<UISprite>();
		slotEdgeLeft.transform.parent = inventoryContainer.transform;
		leftEdgeSprite.MakePixelPerfect ();
		// Each edge sits a quarter slot width plus 4 outside the first or last slot.
		pos.x -= slotWidth * 0.25f + 4;
		slotEdgeLeft.transform.localPosition = pos;
		// The bag icon lives on the left edge, so UpdateFishingBagSprite only works after
		// CreateSlots has run.
		fishingBagSprite = slotEdgeLeft.transform.Find ("BagIcon").GetComponent<UISprite>();

		// right edge
		pos = slotButtons[maxSlots-1].transform.localPosition;
		UISprite rightEdgeSprite = slotEdgeRight.GetComponent<UISprite>();
		slotEdgeRight.transform.parent = inventoryContainer.transform;
		rightEdgeSprite.MakePixelPerfect ();
		pos.x += slotWidth * 0.25f + 4;
		slotEdgeRight.transform.localPosition = pos;

		if (!isPreview) 
		{
			// button callback
			UIEventListener.Get(slotEdgeRight).onClick += OnClickWeaponButton;
		}

		if (!isInitialized)
		{
			// default weapon count label
			weaponCountLabel = slotEdgeRight.transform.Find("WeaponCount").GetComponent<UILabel>();
			weaponMaxCountLabel = slotEdgeRight.transform.Find ("WeaponMaxCount").GetComponent<UILabel>();
			weaponPlusIcon = slotEdgeRight.transform.Find("PlusIcon").GetComponent<UISprite>();

			inventoryContainer.transform.localScale = inventoryIngameScale;
		}

		// Recomputed on every layout, so the dynamite edge click follows the saved count.
		isOutOfDynamite = !GetIsDynamiteAvailable ();
		UpdateWeaponCount ();
		UpdateWeaponMaxCount ();

		if (!isPreview)
		{
			// With a controller, the first sell button or slot starts highlighted, without a
			// sound.
			if (Singleton<DFLControllerManager>.SharedInstance().UsingController())
            {
                if (inventoryState == State.MENU_WEAPON_SHOP || inventoryState == State.MENU_WEAPON_SALE)
                {
                    SetSelectedSellButton(0, false);
                }
                else if (inventoryState == State.INGAME)
                {
                    SetSelectedSlotButton(0, false);
                }
            }
		}

        // set depth on cross scene standalone start popup
        if (inventoryState == State.MENU_START_POPUP)
        {
            UIWidget[] widgets = this.GetComponentsInChildren<UIWidget> (true);
            for (int i = 0; i < widgets.Length; i++)
            {
                // Depths below 10010 are raised by 10010, so this standalone popup's widgets draw
                // above widgets with lower depth; depths already at or above 10010 are left alone.
                if (widgets[i].depth < 10010)
                {
                    widgets [i].depth += 10010;
                }
            }
        }
		// Recorded last so the next call knows which indices already exist.
		lastMaxSlots = maxSlots;
	}	
	#endregion


	#region OnClick/OnItem/OnState

	/// <summary>
	/// Moves to the next box and rebuilds the slots for it.
	/// </summary>
	public void OnClickBagButton(GameObject go)
	{
		UpgradeSlotBag(true);
	}

	public void OnClickWeaponButton(GameObject go)
    {
		if (isOutOfDynamite && Singleton<LevelManager>.SharedInstance ().isInLevel)
		{
			OpenDynamitePopup();
		}
    }

	/// <summary>
	/// Shows the count, or the localized out-of-dynamite text when the count is 0 or less. The
	/// restyle only happens on a switch between the two modes, which weaponCountChanged tracks.
	/// </summary>
	public void UpdateWeaponCount()
	{
		int weaponCount = GetCurrentWeaponCount();
		if (weaponCount > 0)
        {
			weaponCountLabel.text = weaponCount.ToString();
			if (weaponCountChanged)
			{
				weaponCountChanged = false;
				// Width and height are saved before the restyle and written back after it, keeping
				// the label's size fixed across the switch.
				int width = weaponCountLabel.width;
				int height = weaponCountLabel.height;

				weaponCountLabel.maxLineCount = 1;
				weaponCountLabel.effectColor = new Color(81f/255f, 46f/255f, 11f/255f);
				weaponCountLabel.width = width;
				weaponCountLabel.height = height;
				weaponCountLabel.transform.localScale = new Vector3(-1, 1, 1);
			}
        }
        else
        {
			if (!weaponCountChanged)
			{
				weaponCountChanged = true;
				int width = weaponCountLabel.width;
				int height = weaponCountLabel.height;

				weaponCountLabel.text = galrerel.Language.Get ("T_HUD_OUTOFDYNAMITE");
				// Zero max lines lets the longer text wrap; count mode sets it back to one.
				weaponCountLabel.maxLineCount = 0;
				weaponCountLabel.effectColor = Color.red;
				weaponCountLabel.width = width;
				weaponCountLabel.height = height;
				weaponCountLabel.transform.localScale = new Vector3(-1, 1, 1);
			}
        }

		UpdateWeaponPlusIcon();
	}


	/// <summary>
	/// Registers this object as the popup's listener, which routes ACCEPT to OnPopupEvent.
	/// </summary>
	public void OpenDynamitePopup()
	{
		popupDynamite = PopupDynamite.Create ();
		popupDynamite.SetEventHandler (this as IPopupEventListener);
		Singleton<PopupManager>.SharedInstance ().FadeInPopup (popupDynamite, false);
		isOutOfDynamite = true;
	}

	public void UpdateWeaponMaxCount()
	{
		int weaponMax  = GetWeaponMaxCount();
		// Prefixes the cap with the localized max text from Awake: a cap of 10 shows that text, a
		// space, then 10.
		weaponMaxCountLabel.text = this.weaponMax + weaponMax.ToString();
	}

	/// <summary>
	/// Syncs the slot row with save data. With eraseList, every shown item is destroyed first, so
	/// all of them are rebuilt; otherwise slot i is skipped when lootList[i] already holds the
	/// saved ID. New items go through AddLoot without writing save data, and AddLoot fills the next
	/// free index rather than i.
	/// </summary>
	public void UpdateFromSaveGameData(bool eraseList = false)
	{
		maxSlots = boxConfig.slotsMax;

		if (eraseList) 
		{
			for(int i = 0; i < lootList.Count; i++)
			{
				Destroy(lootList[i].gameObject);
				slotItemSprites[i].alpha = 0f;
			}
			lootList.Clear();
		}
		
		for(int i = 0; i < maxSlots; i++)
		{
			object saveSlotData = boxSaveData.GetSlotData(i);
			
			if (lootList.Count > i && lootList[i].itemID.Equals(saveSlotData))
			{
				saveSlotData = null;
			}
			
			// Null slot data creates nothing for that slot.
			if (saveSlotData != null)
			{
				LootObjectBase loot = boxManager.CreateSlotItem(saveSlotData).GetComponent<LootObjectBase>();
				AddLoot(loot, false);
			}
		}

		UpdateWeaponCount();

		if (superPowerButton != null && superPowerButton.GetIsPowerButtonActive)
		{
			superPowerButton.UpdateWeaponCount();
		}
	}


	/// <summary>
	/// Puts the item into the next free slot (index lootList.Count), moves it to the UI layer and
	/// shows its icon on the slot sprite. Returns false once all maxSlots slots are full.
	/// </summary>
	public bool AddLoot(LootObjectBase loot, bool writeSaveData = true)
	{
		if (lootList.Count < maxSlots)
		{
			loot.transform.parent = slotItemSprites[lootList.Count].transform;
			// Divides by the main camera's orthographic size: with size 5, a scale of 1 becomes
			// 0.2.
			loot.transform.localScale = loot.transform.localScale / Camera.main.orthographicSize;
			loot.gameObject.layer = layerUI;
			loot.gameObject.transform.localPosition = new Vector3(0f, 0f, 1f);
			
			UISprite lootSprite = slotItemSprites[lootList.Count];
			lootSprite.alpha = 1f;
			lootSprite.spriteName = loot.IconNguiName;
			
			lootList.Add(loot);
			
			if (writeSaveData)
			{
				UpdateSlotSaveData();
			}

			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Writes slots in list order; slots past the last item are stored as WeaponID._NONE.
	/// </summary>
	void UpdateSlotSaveData()
	{
		for(int i = 0; i < maxSlots; i++)
		{
			if (i < lootList.Count)
			{
				boxSaveData.SetSlotData<object>(i, lootList[i].itemID);
			}
			else
			{
				boxSaveData.SetSlotData(i, WeaponID._NONE);
			}
		}
	}
	
	/// <summary>
	/// Removes the item at lastIndex, shifts later items left, unlocks the slots and saves; an
	/// index past the end of the list does nothing.
	/// </summary>
	public void RemoveLootItem()
	{
		if (lastIndex < lootList.Count) 
		{
			Destroy(lootList[lastIndex].gameObject);
			lootList.RemoveAt(lastIndex);
			slotItemSprites[lastIndex].alpha = 0f;
			SwapSlots(lastIndex);
			ResetSlotUsage();
			UpdateSlotSaveData();
		} 
	}

	public void ResetSlotUsage()
    {
		canUseSlots = true;
    }

	/// <summary>
	/// Shifts the display after a removal. List entry i, formerly i+1, is moved under sprite i and
	/// takes sprite i+1's icon, and sprite i+1 is hidden. Removing A from A, B, C leaves B in slot
	/// 0, C in slot 1 and slot 2 hidden; i+1 stays within slotItemSprites because the list is now
	/// one shorter.
	/// </summary>
	private void SwapSlots(int index)
	{
		for(int i = index; i < lootList.Count; i++)
		{
			Transform lootTansform = lootList[i].transform;
			lootTansform.parent = slotItemSprites[i].transform;
			lootTansform.localPosition = new Vector3(0f, 0f, 1);

			slotItemSprites[i].spriteName = slotItemSprites[i + 1].spriteName;
			slotItemSprites[i + 1].alpha = 0f;
			slotItemSprites[i].alpha = 1f;

		}
	}

	// button listener
	public void OnClickSlotButton(GameObject go)
	{
		switch(inventoryState)
		{

		case State.INGAME:

			for (int i = 0; i < maxSlots; i++)
			{
				// The clicked object is the slot button, which is the parent of each item sprite.
				// Using an item needs a filled slot, unlocked slots and a player who can throw.
				if (slotItemSprites[i].transform.parent.gameObject == go && i < lootList.Count && canUseSlots && playerInputController.CanThrow()) 
				{
					lootList [i].UseLootItem ();
					lastIndex = i;
					// Instant items are removed at once; any other item locks every slot until
					// ResetSlotUsage is called.
					if (lootList [i].InstantUse) {
						RemoveLootItem ();
					} else {
						canUseSlots = false;
					}
					break;
				}
			}


			
			break;
		case State.MENU_WEAPON_SALE:
			break;
		case State.MENU_WEAPON_SHOP:
			break;
		}
	}



	/// <summary>
	/// After each accepted call, further clicks are ignored for half a second. OnItemSold must run
	/// before RemoveLootItem because it prices the item still at lastIndex. UpdateSellItems then
	/// relabels the shifted items and hides the freed container.
	/// </summary>
	public void OnClickSellButton(GameObject go)
	{
		if (sellButtonBlocked)
		{
			return;
		}
		StartCoroutine(CoroutineBlockSellButton(.5f));
		for (int i = 0; i < maxSlots; i++)
		{
			if (i < sellItems.Count)
			{
				if (sellItems[i].sellButton == go)
				{
					lastIndex = i;
					
					OnItemSold();
					RemoveLootItem();
					break;
				}
			}
			else
			{
				// sellItems may be shorter than maxSlots, so the search stops at its end.
				break;
			}
		}
		
		UpdateSellItems();
		menuScreenEquipWeapons.UpdateRevertButtonActivation();
	}



	IEnumerator CoroutineBlockSellButton(float duration)
	{
		sellButtonBlocked = true;
		yield return new WaitForSeconds(duration);
		sellButtonBlocked = false;
	}


	/// <summary>
	/// Credits the reduced price through the menu screen and records the item ID for RevertSell. An
	/// item with no config is neither credited nor recorded.
	/// </summary>
	void OnItemSold()
	{
		if (lastIndex < lootList.Count)
		{
			ItemConfig config = Singleton<ItemManager>.SharedInstance().GetItemConfig(lootList[lastIndex].itemID);
			MoneySaveData money = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money;
			if (config != null)
			{
				menuScreenEquipWeapons.OnItemSold(RoundAndReducePrice(config.priceInCents));

				revertSellList.Add(config.itemID);
			}
		}
	}
	
	/// <summary>
	/// Refreshes the price text of each slot that still holds a SpecialWeaponLoot, looked up by
	/// weaponID. It also fades out containers whose slot is now empty and that are still fully
	/// visible.
	/// </summary>
	private void UpdateSellItems()
	{
		for (int i = 0; i < maxSlots; i ++)
		{
			if (i < lootList.Count)
			{
				SpecialWeaponLoot weaponLoot = (lootList[i] as SpecialWeaponLoot);
				if (weaponLoot != null)
                {
                    ItemConfig itemConf = Singleton<ItemManager>.SharedInstance().GetItemConfig(weaponLoot.weaponID);
                    if (itemConf != null)
                    {
                        // Prices of 100 or more show as whole dollars by integer division, so 350
                        // cents shows 3; prices below 100 show the cent value.
                        if (RoundAndReducePrice(itemConf.priceInCents) >= 100)
                        {
                            sellItems[i].dollarLabel.text = (RoundAndReducePrice(itemConf.priceInCents) / 100).ToString();
                        }
                        else if (RoundAndReducePrice(itemConf.priceInCents) < 100)
                        {
                            sellItems[i].dollarLabel.text = (RoundAndReducePrice(itemConf.priceInCents)).ToString();
                        }
                    }
				}
			}
			else
			{
				if (sellItems[i].containerWidget.alpha == 1f)
				{
                    TweenAlpha.Begin(sellItems[i].gameObject, 0.5f, 0f);
				}
			}
		}
	}
	
	/// <summary>
	/// Call this after changing inventoryState. MENU_WEAPON_SALE fades sell containers out to their
	/// inactive x, returns the row to scale one with backgrounds shown, and drops the revert
	/// history. MENU_WEAPON_SHOP shows prices, scales the row up and fades the backgrounds out.
	/// </summary>
	public void OnInventoryStateChange()
	{
		switch(inventoryState)
		{
		case State.MENU_WEAPON_SALE:

			if (!isPreview)
			{
	            for (int i = 0; i < maxSlots; i++)
	            {
	                if (i < lootList.Count)
	                {
	                    sellItems[i].containerWidget.alpha = 1f;
	                    TweenAlpha.Begin(sellItems[i].gameObject, 0.5f, 0f);
	                    Vector3 position = sellItems[i].transform.localPosition;
	                    position.x = sellItems[i].inactivePositionX;
	                    TweenPosition.Begin(sellItems[i].gameObject, 0.5f, position);
	                    sellItems[i].enabled = false;
	
	                }
	            }
			}

			TweenScale.Begin(inventoryContainer, 0.5f, Vector3.one);

			for (int i = 0; i < inventoryBGs.Count; i++)
			{
				TweenAlpha.Begin(inventoryBGs[i], 0.25f, 1f);
			}

			revertSellList.Clear();

			break;
		case State.MENU_WEAPON_SHOP:

			if (!isPreview)
			{
				ShowAllSellItems();
			}

			TweenScale.Begin(inventoryContainer, 0.5f, inventorySellScale);

			for (int i = 0; i < inventoryBGs.Count; i++)
			{
				TweenAlpha.Begin(inventoryBGs[i], 0.25f, 0f);
			}

			break;
		}
	}

	/// <summary>
	/// Only slots whose item has a config get a container. Its color, effect color and currency
	/// sprite switch between dollar and coin at 100 cents.
	/// </summary>
	private void ShowAllSellItems()
    {
		for (int i = 0; i < maxSlots; i++)
		{
			if (i < lootList.Count)
			{
				ItemConfig itemConf = Singleton<ItemManager>.SharedInstance().GetItemConfig(lootList[i].itemID);
				if (itemConf != null)
                {
					//container of sell element
					sellItems[i].enabled = true;
                    sellItems[i].dollarLabel.applyGradient = false;
                    if (RoundAndReducePrice(itemConf.priceInCents) >= 100)
                    {
                        sellItems[i].dollarLabel.text = (RoundAndReducePrice(itemConf.priceInCents) / 100).ToString();
                        sellItems[i].dollarLabel.color = GameConfig.LabelColor.Dollar;
                        sellItems[i].dollarLabel.effectColor = GameConfig.LabelColor.EffectDollar;
                        sellItems[i].currencySprite.spriteName = "dollar";
                    }
                    else if (RoundAndReducePrice(itemConf.priceInCents) < 100)
                    {
                        sellItems[i].dollarLabel.text = (RoundAndReducePrice(itemConf.priceInCents)).ToString();
                        sellItems[i].dollarLabel.color = GameConfig.LabelColor.Coin;
                        sellItems[i].dollarLabel.effectColor = GameConfig.LabelColor.EffectCoin;
                        sellItems[i].currencySprite.spriteName = "coin";
						sellItems[i].currencySprite.SetDimensions(75,75);
                    }
                    TweenAlpha.Begin(sellItems[i].gameObject, 0.5f, 1f);
                    Vector3 position = sellItems[i].transform.localPosition;
                    position.x = sellItems[i].activePositionX;
                    TweenPosition.Begin(sellItems[i].gameObject, 0.5f, position);
				}
			}
		}
	}

	/// <summary>
	/// Applies sellReduction, then rounds. With 0.5, 250 cents gives 125 in every mode. 25 cents
	/// gives 12.5, which CEIL makes 13 and FLOOR makes 12; ROUND also gives 12, because
	/// Mathf.RoundToInt rounds .5 to the even number.
	/// </summary>
	private int RoundAndReducePrice(int priceInCents)
	{
		float fPrice = priceInCents * sellReduction;
		int iPrice = 0;

		switch(roundType)
		{

		case RoundType.CEIL:
			iPrice = Mathf.CeilToInt(fPrice);
			break;
		case RoundType.FLOOR:
			iPrice = Mathf.FloorToInt(fPrice);
			break;
		case RoundType.ROUND:
			iPrice = Mathf.RoundToInt(fPrice);
			break;
		}

		return iPrice;
	}
	#endregion





	#region Weapon
	private bool CheckIsSpecialWeaponAvailable()
	{
		for (int i = 0; i < lootList.Count; i ++)
		{
			if (lootList[i] is SpecialWeaponLoot)
			{
				return true;
			}
		}
		
		return false;
	}






	/// <summary>
	/// Spends one dynamite and refreshes the label and the super power button. Ingame in a running
	/// tutorial level, the count is refilled to the cap when it runs out, whether by this throw or
	/// before it.
	/// </summary>
	public void UseDefaultWeapon()
	{
		if (GetIsDynamiteAvailable())
		{
			boxSaveData.currentDynamite--;
			UpdateWeaponCount();

			if (superPowerButton != null && superPowerButton.GetIsPowerButtonActive)
			{
				superPowerButton.UpdateWeaponCount();
			}
				
			if (!GetIsDynamiteAvailable() && inventoryState == State.INGAME)
			{
				if(  Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel()){
					boxSaveData.currentDynamite = boxConfig.dynamiteMax;
				}
			}
				
		}
		else if (inventoryState == State.INGAME)
		{
			if(  Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel()){
				boxSaveData.currentDynamite = boxConfig.dynamiteMax;
			}
		}
	}


	/// <summary>
	/// Optionally advances the saved box ID, reloads the config (the next one in preview), and
	/// rebuilds only when the new box has more slots.
	/// </summary>
	public void UpgradeSlotBag(bool incrementBox = false)
	{

		if (incrementBox)
		{
			boxManager.IncrementCurrentBoxID();
		}

		if (isPreview)
		{
			boxManager.GetNextBoxConfig(out boxConfig);
		}
		else
		{
			boxConfig = boxManager.GetBoxConfig(boxSaveData.currentBoxID);
		}

		if (boxConfig.slotsMax > maxSlots)
		{
			maxSlots = boxConfig.slotsMax;
			// we have to re-generate all slots even the ones that didn't change, or duplicate weapon loot will be created
			CreateSlots();
		}

		UpdateWeaponMaxCount();

		UpdateFishingBagSprite();
	}
	

	public void UpdateInventory()
    {
		if (!isInitialized)
        {
			Init ();
        }

		// Reloads the config for the saved box. The slot list is rebuilt only if it grew, and the
		// items are always destroyed and recreated from save data.
		boxConfig = boxManager.GetBoxConfig(boxSaveData.currentBoxID);

		if (boxConfig.slotsMax > maxSlots)
		{
			maxSlots = boxConfig.slotsMax;
			// we have to re-generate all slots even the ones that didn't change, or duplicate weapon loot will be created
			CreateSlots();
		}
		
		UpdateFromSaveGameData(true);

		UpdateWeaponMaxCount();

		UpdateFishingBagSprite();
    }

	/// <summary>
	/// Adds purchased dynamite up to the cap and does nothing when already at it. When the count
	/// was 0, the weapon controller, if one is set, creates a default weapon before the count
	/// rises. For example, with cap 10, count 8 and 5 added, 13 is clamped to 10.
	/// </summary>
	public void AddDefaultWeapon(int value)
	{
		if (!GetWeaponReachedMax()) 
		{
			if (weaponController && boxSaveData.currentDynamite == 0)
			{
				weaponController.CreateNewDefaultWeapon();
			}
			
			boxSaveData.currentDynamite += value;
			
			if (boxSaveData.currentDynamite > boxConfig.dynamiteMax)
			{
				boxSaveData.currentDynamite = boxConfig.dynamiteMax;
			}
			
			UpdateWeaponCount ();

			if (superPowerButton != null && superPowerButton.GetIsPowerButtonActive)
			{
				superPowerButton.UpdateWeaponCount();
			}
		}
	}

	/// <summary>
	/// Walks the sold IDs newest first, putting each back into the next free slot through the box
	/// manager and summing their reduced prices. It then charges that sum through the menu screen
	/// and redraws the sell items.
	/// </summary>
	public void RevertSell()
    {
		int returnMoney = 0;
		for (int i = revertSellList.Count - 1; i >= 0; i--)
		{
			object id = revertSellList[i];
			boxManager.SetNextFreeSlot(id);
			ItemConfig itemConf = Singleton<ItemManager>.SharedInstance().GetItemConfig(id);
			returnMoney += RoundAndReducePrice(itemConf.priceInCents);
		}
		menuScreenEquipWeapons.OnItemPurchased(returnMoney);

		revertSellList.Clear();
		ShowAllSellItems();
	}

	public void UpdateWeaponPlusIcon()
	{
		// The plus icon shows only ingame at zero or less dynamite, the same count condition under
		// which the dynamite edge click can open the popup.
		if (boxSaveData.currentDynamite <= 0 && inventoryState == State.INGAME)
		{
			weaponPlusIcon.alpha = 1f;
		}
		else
		{
			weaponPlusIcon.alpha = 0f;
		}
	}


	public void UpdateFishingBagSprite()
    {
		// A null config leaves the bag sprite unchanged.
		if (boxConfig != null)
		{
			fishingBagSprite.spriteName = boxConfig.inventarSpriteNguiName;
		}
    }
	#endregion

	#region controller/input

	/// <summary>
	/// Without a controller, every slot highlight is cleared. With one, the first sell button
	/// (sale) or the first slot (ingame, when not empty) is highlighted, and an empty ingame
	/// inventory clears the highlight.
	/// </summary>
	private void OnInputDeviceChanged()
    {
		bool usingController = Singleton<DFLControllerManager>.SharedInstance().UsingController();
		if (!usingController)
        {
			SetSelectedSlotButton(-1, false);
        }

		if (isPreview || slotItemSprites == null)
		{
			return;
		}

		if (inventoryState == State.MENU_WEAPON_SALE)
        {
            if (usingController)
            {
                SetSelectedSellButton(0, false);
            }
            else
            {
                SetSelectedSellButton(-1, false);
            }
        }

        if (inventoryState == State.INGAME)
        {
            if (usingController && lootList.Count > 0)
            {
                SetSelectedSlotButton(0, false);
            }
            else
            {
                SetSelectedSlotButton(-1, false);
            }
        }
    }

	//
	//	Abfrage der inputcontroller info
	//
	void Update()
	{
		// Preview strips take no input.
		if (isPreview)
		{
			return;
		}
		InputDevice activeController = Singleton<DFLControllerManager>.SharedInstance().GetActiveController();

		if(inventoryState == State.MENU_WEAPON_SALE)
		{
            // Return sells the highlighted item, then moves the highlight one left so it stays on
            // a filled slot after the shift.
            if(DFLInputWrapper.GetMenuReturnWasPressed(activeController))
            {
                GameObject sellButton = sellItems[selectedSellButton].sellButton;
                OnClickSellButton(sellButton);

                selectedSellButton--;
                if (selectedSellButton < 0)
                {
                    selectedSellButton = 0;
                }
                    
                SetSelectedSellButton(selectedSellButton, false);
            }
            if (DFLInputWrapper.GetMenuLeftWasPressed (activeController, true))
            {
                selectedSellButton--;
                if (selectedSellButton < 0)
                {
                    // Wraps around to the last filled slot, and never goes below 0.
                    selectedSellButton = Mathf.Max(lootList.Count - 1, 0);
                }
                SetSelectedSellButton(selectedSellButton, true);
            }
            else if (DFLInputWrapper.GetMenuRightWasPressed (activeController, true))
            {
                // Right wraps past the last item to 0: with 3 items, index 2 goes to 0.
                selectedSellButton++;
                if (selectedSellButton >= lootList.Count)
                {
                    selectedSellButton = 0;
                }
                SetSelectedSellButton(selectedSellButton, true);
            }
			
		} else if (inventoryState == State.INGAME && lootList.Count > 0)
        {

			// Action3 uses the highlighted slot unless the super power button is active.
			// Afterwards the highlight moves one left, or to -1 if nothing remains.
			if( activeController != null && activeController.Action3.WasPressed && !superPowerButton.GetIsPowerButtonActive )
			{            
				GameObject slotButton = slotItemSprites[selectedSlotButton].transform.parent.gameObject;
				OnClickSlotButton(slotButton);

				selectedSlotButton--;
				if (selectedSlotButton < 0)
				{
					selectedSlotButton = 0;
					if (lootList.Count == 0)
					{
						selectedSlotButton = -1;
					}
				}
				SetSelectedSlotButton(selectedSlotButton, false);
			}

			// The bumpers cycle the highlight over filled slots and wrap at both ends.
			if (activeController != null && activeController.LeftBumper.WasPressed && !superPowerButton.GetIsPowerButtonActive )
			{
				selectedSlotButton--;
				if (selectedSlotButton < 0)
				{
					selectedSlotButton = Mathf.Max(lootList.Count - 1, 0); 
				}
				SetSelectedSlotButton(selectedSlotButton, true);
			}
			else if (activeController != null && activeController.RightBumper.WasPressed  && !superPowerButton.GetIsPowerButtonActive )
			{
				selectedSlotButton++;
				if (selectedSlotButton >= lootList.Count)
				{
					selectedSlotButton = 0;
				}
				SetSelectedSlotButton(selectedSlotButton, true);
			}
		}

		// Keeps the highlight in step with the list every frame: -1 once the list is empty, 0 as
		// soon as an item appears.
		if (inventoryState == State.INGAME && Singleton<DFLControllerManager>.SharedInstance().UsingController())
		{
			if (lootList.Count == 0 && selectedSlotButton != -1)
			{
				selectedSlotButton = -1;
				SetSelectedSlotButton(selectedSlotButton, false);
			}
			else if (lootList.Count > 0 && selectedSlotButton == -1)
			{
				selectedSlotButton = 0;
				SetSelectedSlotButton(selectedSlotButton, false);
			}
		}
	}

	/// <summary>
	/// The highlight is a tint: the chosen sell button is white and opaque, and the rest are grey
	/// at 0.7 alpha. Index -1 dims all of them.
	/// </summary>
	private void SetSelectedSellButton(int index, bool playButtonSelectSFX)
	{
		for (int i = 0; i < sellItems.Count; i ++)
		{
			SellItem sellItem = sellItems[i];
			if (i == index)
			{
				// fake selected button
				sellItem.sellButton.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				// fake normal button
				sellItem.sellButton.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f, 0.7f);
			}
		}
		if (playButtonSelectSFX){
			MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position,1f,null,0f,"SFX_Flip_Card");
		}
	}
	
	/// <summary>
	/// Tints the slot button, the item sprite's parent, orange for the chosen index and white for
	/// the rest, so -1 leaves all of them white. Both setters can play the same card flip sound.
	/// </summary>
	private void SetSelectedSlotButton(int index, bool playButtonSelectSFX)
	{
		for (int i = 0; i < slotItemSprites.Count; i ++)
		{
			UISprite sprite = slotItemSprites[i];
			if (i == index)
			{
				sprite.transform.parent.GetComponent<UISprite>().color = new Color(1f, 0.6f, 0f, 1f);
			}
			else
			{
				sprite.transform.parent.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
			}
		}
		if (playButtonSelectSFX){
			MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position,1f,null,0f,"SFX_Flip_Card");
		}
	}
	#endregion
}
