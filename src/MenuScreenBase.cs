/*
 * Base behaviour for a menu screen that shares scene-wide header objects (forward and back
 * buttons, player and money displays, title label) and slides four of its own edge containers in
 * and out. Awake finds every reference by name, and Start works out the off-screen positions from
 * the container sizes. OnEnterMenuScreen and OnExitMenuScreen run around each visit. Entering
 * parks the containers off-screen, wobbles them to their rest position and sets menuFadeInDone
 * when the right container arrives. Exiting clears both flags, moves the containers back out and
 * notifies the captain helper; subclasses extend these virtual hooks.
 */
using System.Collections;
using System.Collections.Generic;
using miberen;
using galrerel;
using UnityEngine;

public class MenuScreenBase : MonoBehaviour
{
	public DFLMenuManager.MenuScreenID menuScreenID;
	public bool menuIsActive{ get; private set; }
	public const float ITEM_FADE_OUT_OFFSET = 350f;

	protected DFLMenuManager menuManager;
	/// <summary>
	/// Becomes true only when the right container's entry tween completes, and is cleared again on
	/// exit.
	/// </summary>
	protected bool menuFadeInDone;

	protected GameObject globalObjects;
	protected GameObject objectsParent;

	protected MenuPlayerDisplay playerDisplay;
	protected MenuMoneyDisplay moneyDisplay;
	private MenuMPPlayerDisplay[] menuMPPlayerDisplays;
	protected MenuForwardButton buttonForward;
	protected UISprite buttonForwardSprite;
	protected MenuBackButton buttonBack;

	protected UILabel labelScreenTitle;

	protected UIWidget topTransitionContainer;
	protected UIWidget leftTransitionContainer;
	protected UIWidget centerTransitionContainer;
	protected UIWidget rightTransitionContainer;
	protected UIWidget bottomTransitionContainer;

	/// <summary>
	/// Off-screen rest positions, one per edge, computed once in Start and reused by every enter
	/// and exit.
	/// </summary>
	private Vector3 outSideTopPos;
	private Vector3 outSideBottomPos;
	private Vector3 outSideLeftPos;
	private Vector3 outSideRightPos;

	protected float defaultTweenTime = 0.4f;

	protected CaptainHelperController captainHelper;

	/// <summary>
	/// Lookups depend on exact child names. buttonForward must be found before the "Icon" child
	/// under it is searched, so the order of these lines matters.
	/// </summary>
	protected virtual void Awake()
	{
		menuIsActive = false;
		menuFadeInDone = false;

		menuManager = FindObjectOfType<DFLMenuManager>();
		globalObjects = GameObject.Find("GlobalObjects");
		buttonForward = CalriVel.GetChildByName(globalObjects, "ButtonForward").GetComponent<MenuForwardButton>();
		buttonBack = CalriVel.GetChildByName(globalObjects, "ButtonBack").GetComponent<MenuBackButton>();
		buttonForwardSprite = CalriVel.GetChildByName(buttonForward.gameObject, "Icon").GetComponent<UISprite>();
		playerDisplay = CalriVel.GetChildByName(globalObjects, "MenuPlayerDisplay").GetComponent<MenuPlayerDisplay>();
		moneyDisplay = CalriVel.GetChildByName(globalObjects, "MenuMoneyDisplay").GetComponent<MenuMoneyDisplay>();
		labelScreenTitle = CalriVel.GetChildByName(globalObjects, "LabelScreenTitle").GetComponent<UILabel>();
		labelScreenTitle.color = GameConfig.LabelColor.selectionSceneHeader;
		labelScreenTitle.effectColor = GameConfig.LabelColor.selectionSceneHeaderOutline;

		objectsParent = CalriVel.GetChildByName(gameObject, "ObjectsParent");

		topTransitionContainer = objectsParent.transform.Find("ScreenTop/AutoTransitionContainer").
			GetComponent<UIWidget>();
		leftTransitionContainer = objectsParent.transform.Find("ScreenBottomLeft/AutoTransitionContainer").
			GetComponent<UIWidget>();
		rightTransitionContainer = objectsParent.transform.Find("ScreenBottomRight/AutoTransitionContainer").
			GetComponent<UIWidget>();
		bottomTransitionContainer = objectsParent.transform.Find("ScreenBottom/AutoTransitionContainer").
			GetComponent<UIWidget>();

		captainHelper = FindObjectOfType<CaptainHelperController>();
	}

	protected virtual void Start()
	{
		// Runs after Awake, so the container widgets are already found. Each offset is the
		// container's own size plus a 20 unit margin, so a top container 100 high rests at y =
		// 120, clear of its anchor.
		outSideTopPos = new Vector3(0, topTransitionContainer.height + 20f, 0);
		outSideBottomPos = new Vector3(0, -bottomTransitionContainer.height - 20f, 0);
		outSideLeftPos = new Vector3(-leftTransitionContainer.width - 20f, 0, 0);
		outSideRightPos = new Vector3(rightTransitionContainer.width + 20f, 0, 0);
	}

	public virtual void OnEnterMenuScreen()
	{
		menuIsActive = true;
		
		topTransitionContainer.transform.localPosition = outSideTopPos;
		bottomTransitionContainer.transform.localPosition = outSideBottomPos;
		leftTransitionContainer.transform.localPosition = outSideLeftPos;
		rightTransitionContainer.transform.localPosition = outSideRightPos;

		// All four tweens share defaultTweenTime and end together. Only the right container
		// carries the completion callback, so OnEnterMenuScreenFinished fires once per entry.
		AnimWobble.StartAnimation(topTransitionContainer.gameObject, Vector3.zero, defaultTweenTime, null);
		AnimWobble.StartAnimation(bottomTransitionContainer.gameObject, Vector3.zero, defaultTweenTime, null);
		AnimWobble.StartAnimation(leftTransitionContainer.gameObject, Vector3.zero, defaultTweenTime, null);
		AnimWobble.StartAnimation(rightTransitionContainer.gameObject, Vector3.zero, defaultTweenTime, this.OnEnterMenuScreenFinished);

		// Reports the screen to analytics; IDs without a case send nothing.
		switch (menuScreenID)
		{
			case DFLMenuManager.MenuScreenID.EQUIP_WEAPONS:
				AnalyticsManager.Instance.EnterView("MenuScreen_Weapons", "mnAnalytics0");
				break;

			case DFLMenuManager.MenuScreenID.HOME:
				AnalyticsManager.Instance.EnterView("MenuScreen_Headquarters", "mnAnalytics0");
				break;

			case DFLMenuManager.MenuScreenID.SELECT_BOAT:
				AnalyticsManager.Instance.EnterView("MenuScreen_BoatSelection", "mnAnalytics0");
				break;

			case DFLMenuManager.MenuScreenID.SELECT_CHARACTER:
				AnalyticsManager.Instance.EnterView("MenuScreen_CharacterSelection", "mnAnalytics0");
				break;

			case DFLMenuManager.MenuScreenID.SELECT_SCENARIO:
				AnalyticsManager.Instance.EnterView("MenuScreen_LevelSelection", "mnAnalytics0");
				break;

			case DFLMenuManager.MenuScreenID.START:
				AnalyticsManager.Instance.EnterView("MenuScreen_Start", "mnAnalytics0");
				break;
		}
	}

	public virtual void OnExitMenuScreen()
	{
		Singleton<PopupManager>.SharedInstance().Reset();
		menuFadeInDone = false;
		
		menuIsActive = false;

		topTransitionContainer.gameObject.transform.position = outSideTopPos;
		bottomTransitionContainer.gameObject.transform.position = outSideBottomPos;
		leftTransitionContainer.gameObject.transform.position = outSideLeftPos;
		rightTransitionContainer.gameObject.transform.position = outSideRightPos;

		// The exit hook is called at once here, with no exit tween, unlike the entry side, which
		// waits for the animation.
		OnExitMenuScreenFinished();

		captainHelper.OnFadeOut();
	}

	public virtual void OnEnterMenuScreenFinished()
	{
		menuFadeInDone = true;
	}

	public virtual void OnExitMenuScreenFinished()
	{

	}

	public void SetObjectsParentActive(bool active)
	{
		objectsParent.SetActive(active);
	}

	public MenuMPPlayerDisplay GetMenuMPPlayerDisplay(int mpPlayerIndex)
	{
		return menuMPPlayerDisplays[mpPlayerIndex];
	}

	public void SetMenuScreenTitle(string s, float duration = 0.3f)
	{
		StartCoroutine(CoroutineSwitchLabel(labelScreenTitle, s, duration));
	}

	/// <summary>
	/// Squashes the label's y scale to 0 over half the duration and swaps the text while it is
	/// flat. It then grows the label back over the other half, so with the default 0.3 s each half
	/// takes 0.15 s. The y scale returns to 1 from origScale, not to whatever y the label had
	/// before.
	/// </summary>
	IEnumerator CoroutineSwitchLabel(UILabel label, string newText, float duration)
	{
		Vector3 origScale = Vector3.one;
		TweenScale.Begin(label.gameObject, duration/2, new Vector3(label.gameObject.transform.localScale.x, 0, label.gameObject.transform.localScale.z));
		yield return new WaitForSeconds(duration/2);
		label.text = newText;
		TweenScale.Begin(label.gameObject, duration/2, new Vector3(label.gameObject.transform.localScale.x, origScale.y, label.gameObject.transform.localScale.z));
	}

	/// <summary>
	/// Switches the forward button's icon and controller hint between unlock and confirm, depending
	/// on whether the selected item is locked.
	/// </summary>
	public virtual void UpdateItemSpecificButtons(bool selectedItemLocked)
	{
		if (selectedItemLocked)
		{
			buttonForwardSprite.spriteName = "icon_unlock_button";
			buttonForward.GetComponent<DFLButtonController>().SetControllerButtonDescription(Language.Get("T_CONTROLLER_UNLOCK"));
		}
		else
		{
			buttonForwardSprite.spriteName = "icon_accept";
			buttonForward.GetComponent<DFLButtonController>().SetControllerButtonDescription(Language.Get("T_CONTROLS_CONFIRM"));
		}
	}
}
