/*
 * Runs the home menu screen, which shows either an achievements display or a catches-of-fame
 * display and tracks which one is visible in currentSubScreen. Entering the screen hides the two
 * toggle buttons, wobbles them back in and opens the achievements view. It can also queue a
 * delayed tutorial popup. Exiting restores the forward button and resets the sub-screen to UNKOWN,
 * so the next entry runs the switch again. The tutorial coroutine turns off scrolling on the
 * visible display, and declining the popup turns it back on; opening catches of fame also clears
 * the items' "new" flags.
 */
using UnityEngine;

public class MenuScreenHome : MenuScreenBase, IPopupEventListener
{
	private enum HomeSubScreen
	{
		UNKOWN = -1,
		ACHIEVEMENTS = 0,
		CATCHES_OF_FAME = 1
	}

	/// <summary>
	/// Stays UNKOWN until the first switch. Both GoTo methods do nothing when the requested
	/// sub-screen is already current, so resetting this value on exit is what makes the next entry
	/// refresh the title, buttons and displays.
	/// </summary>
	private HomeSubScreen currentSubScreen = HomeSubScreen.UNKOWN;

	private GameObject buttonEnterAchievements;

	private GameObject buttonEnterCatchesOfFame;

	private GameObject buttonEnterOnlineAchievements;

	private GameObject buttonEnterOnlineLeaderboard;

	private GameObject achievementDisplay;

	private GameObject catchesOfFameDisplay;

	/// <summary>
	/// Set to true in Awake before it is read. It gates the click wiring of the two online buttons
	/// and their show/hide handling on each sub-screen switch.
	/// </summary>
	private bool showOnlineLeaderboardsAndAchievementsButtons;

	/// <summary>
	/// Only DECLINE_CLICKED from a TutorialPopup is handled. It gives input back to the ScrollBox
	/// that CoroutineShowTutorialPopupWithDelay turned off. Any sub-screen other than ACHIEVEMENTS,
	/// UNKOWN included, is treated as catches of fame.
	/// </summary>
	void IPopupEventListener.OnPopupEvent(PopupBase popup, PopupEventState eventState)
	{
		if (popup is TutorialPopup)
		{
			switch (eventState)
			{
			case PopupEventState.DECLINE_CLICKED:
				if (currentSubScreen == HomeSubScreen.ACHIEVEMENTS)
				{
					achievementDisplay.GetComponentInChildren<ScrollBox>().handleInput = true;
				}
				else
				{
					catchesOfFameDisplay.GetComponentInChildren<ScrollBox>().handleInput = true;
				}
				break;
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// These lookups depend on the child object names in this screen's hierarchy.
		buttonEnterAchievements = CalriVel.GetChildByName(base.gameObject, "ButtonEnterAchievements");
		UIEventListener.Get(buttonEnterAchievements).onClick += OnClickEnterAchievements;
		buttonEnterCatchesOfFame = CalriVel.GetChildByName(base.gameObject, "ButtonEnterCatchesOfFame");
		UIEventListener.Get(buttonEnterCatchesOfFame).onClick += OnClickEnterCatchesOfFame;
		buttonEnterOnlineAchievements = CalriVel.GetChildByName(base.gameObject, "ButtonEnterOnlineAchievements");
		buttonEnterOnlineLeaderboard = CalriVel.GetChildByName(base.gameObject, "ButtonEnterOnlineLeaderboard");
		showOnlineLeaderboardsAndAchievementsButtons = true;
		if (showOnlineLeaderboardsAndAchievementsButtons)
		{
			UIEventListener.Get(buttonEnterOnlineAchievements).onClick += OnClickEnterOnlineAchievements;
			UIEventListener.Get(buttonEnterOnlineLeaderboard).onClick += OnClickEnterOnlineLeaderboard;
		}
		else
		{
			buttonEnterOnlineAchievements.SetActive(false);
			buttonEnterOnlineLeaderboard.SetActive(false);
		}
		achievementDisplay = CalriVel.GetChildByName(base.gameObject, "MenuAchievementsDisplay");
		// Both displays start hidden; one of the GoTo methods activates exactly one of them.
		achievementDisplay.SetActive(false);
		catchesOfFameDisplay = CalriVel.GetChildByName(base.gameObject, "MenuCatchesOfFameDisplay");
		catchesOfFameDisplay.SetActive(false);
		if (showOnlineLeaderboardsAndAchievementsButtons)
		{
			// With flag fixed at true, the Google graphic is shown and the iOS graphic hidden on
			// both online buttons on every platform. The text descriptions set in the HandleButton
			// methods do check the platform.
			bool flag = true;
			CalriVel.GetChildByName(buttonEnterOnlineAchievements, "iOSTouchGfx").SetActive(!flag);
			CalriVel.GetChildByName(buttonEnterOnlineAchievements, "GoogleTouchGfx").SetActive(flag);
			CalriVel.GetChildByName(buttonEnterOnlineLeaderboard, "iOSTouchGfx").SetActive(!flag);
			CalriVel.GetChildByName(buttonEnterOnlineLeaderboard, "GoogleTouchGfx").SetActive(flag);
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	public void OnClickEnterAchievements(GameObject go)
	{
		GoToAchievements();
	}

	public void OnClickEnterCatchesOfFame(GameObject go)
	{
		GoToCatchesOfFame();
	}

	public void OnClickEnterOnlineAchievements(GameObject go)
	{
		Singleton<GlobalSocialGamingManager>.SharedInstance().ShowOnlineAchievements();
	}

	public void OnClickEnterOnlineLeaderboard(GameObject go)
	{
		Singleton<PopupManager>.SharedInstance().FadeInPopup(OnlineLeaderboardSelectionPopup.Create(), false);
	}

	private void GoToAchievements()
	{
		// Besides the title, this shows the online-achievements button, hides the leaderboard
		// button, and swaps the visible display.
		if (currentSubScreen != HomeSubScreen.ACHIEVEMENTS)
		{
			currentSubScreen = HomeSubScreen.ACHIEVEMENTS;
			SetMenuScreenTitle(galrerel.Language.Get("T_ACHIEVEMENT_HEADLINE"), 0.3f);
			if (showOnlineLeaderboardsAndAchievementsButtons)
			{
				HandleButtonOnlineLeaderboard(currentSubScreen);
				HandleButtonOnlineAchievements(currentSubScreen);
			}
			achievementDisplay.SetActive(true);
			catchesOfFameDisplay.SetActive(false);
		}
	}

	private void GoToCatchesOfFame()
	{
		if (currentSubScreen != HomeSubScreen.CATCHES_OF_FAME)
		{
			currentSubScreen = HomeSubScreen.CATCHES_OF_FAME;
			SetMenuScreenTitle(galrerel.Language.Get("T_CATCH_HEADLINE"), 0.3f);
			if (showOnlineLeaderboardsAndAchievementsButtons)
			{
				HandleButtonOnlineLeaderboard(currentSubScreen);
				HandleButtonOnlineAchievements(currentSubScreen);
			}
			catchesOfFameDisplay.SetActive(true);
			achievementDisplay.SetActive(false);
			// The tutorial shows on each entry to this view, after a 0.5 s delay, until its hint
			// is marked finished.
			if (!TutorialHint.GetIsFinished(TutorialHint.HintID.POPUP_CATCHES))
			{
				StartCoroutine(CoroutineShowTutorialPopupWithDelay(TutorialHint.HintID.POPUP_CATCHES, 0.5f));
			}
			// Runs whenever the view switches to catches of fame, not when it is already current.
			ResetNewCatchesOfFameItemAvailable();
		}
	}

	private void FadeOutToggleButtons()
	{
		// Placing the buttons at the fade-out offset gives FadeInToggleButtons a start point for
		// wobbling them back to zero.
		buttonEnterAchievements.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
		buttonEnterAchievements.SetActive(false);
		buttonEnterCatchesOfFame.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
		buttonEnterCatchesOfFame.SetActive(false);
	}

	private void FadeInToggleButtons()
	{
		// The achievements button gets the pressed colour and the catches button the default
		// colour, matching OnEnterMenuScreen opening achievements. The wobble delays are staggered
		// at 0.1 s and 0.2 s.
		Color defaultColor = buttonEnterAchievements.GetComponent<UIButtonColor>().defaultColor;
		Color pressed = buttonEnterAchievements.GetComponent<UIButtonColor>().pressed;
		AnimWobble.StartAnimation(buttonEnterAchievements, Vector3.zero, defaultTweenTime, 0.1f);
		buttonEnterAchievements.GetComponent<UISprite>().color = pressed;
		buttonEnterAchievements.SetActive(true);
		AnimWobble.StartAnimation(buttonEnterCatchesOfFame, Vector3.zero, defaultTweenTime, 0.2f);
		buttonEnterCatchesOfFame.GetComponent<UISprite>().color = defaultColor;
		buttonEnterCatchesOfFame.SetActive(true);
		StartCoroutine(CoroutineSetSideButtonFocus());
	}

	private System.Collections.IEnumerator CoroutineSetSideButtonFocus()
	{
		// Waits 0.2 s, the same as the catches button's wobble delay, before giving controller
		// focus to the achievements button.
		yield return new WaitForSeconds(0.2f);
		Singleton<DFLControllerManager>.SharedInstance().SetFocus(buttonEnterAchievements.GetComponent<DFLButtonController>());
	}

	private void HandleButtonOnlineLeaderboard(HomeSubScreen subScreen)
	{
		string description = galrerel.Language.Get("T_CONTROLLER_ONLINE_LEADERBOARDS_GOOGLE");
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			description = galrerel.Language.Get("T_CONTROLLER_ONLINE_LEADERBOARDS_APPLE");
		}
		buttonEnterOnlineLeaderboard.GetComponent<DFLButtonController>().SetControllerButtonDescription(description);
		// ACHIEVEMENTS hides this button, and CATCHES_OF_FAME wobbles it in from the offset.
		// UNKOWN matches no case, so only the description changes.
		switch (subScreen)
		{
		case HomeSubScreen.ACHIEVEMENTS:
			buttonEnterOnlineLeaderboard.SetActive(false);
			break;
		case HomeSubScreen.CATCHES_OF_FAME:
			buttonEnterOnlineLeaderboard.SetActive(true);
			buttonEnterOnlineLeaderboard.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
			AnimWobble.StartAnimation(buttonEnterOnlineLeaderboard, Vector3.zero, defaultTweenTime);
			break;
		}
	}

	private void HandleButtonOnlineAchievements(HomeSubScreen subScreen)
	{
		string description = galrerel.Language.Get("T_CONTROLLER_ONLINE_ACHIEVEMENTS_GOOGLE");
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			description = galrerel.Language.Get("T_CONTROLLER_ONLINE_ACHIEVEMENTS_APPLE");
		}
		buttonEnterOnlineAchievements.GetComponent<DFLButtonController>().SetControllerButtonDescription(description);
		// Mirrors the leaderboard handling: shown on ACHIEVEMENTS and hidden on CATCHES_OF_FAME.
		switch (subScreen)
		{
		case HomeSubScreen.ACHIEVEMENTS:
			buttonEnterOnlineAchievements.SetActive(true);
			buttonEnterOnlineAchievements.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
			AnimWobble.StartAnimation(buttonEnterOnlineAchievements, Vector3.zero, defaultTweenTime);
			break;
		case HomeSubScreen.CATCHES_OF_FAME:
			buttonEnterOnlineAchievements.SetActive(false);
			break;
		}
	}

	private System.Collections.IEnumerator CoroutineShowTutorialPopupWithDelay(TutorialHint.HintID tutHintID, float delay)
	{
		yield return new WaitForSeconds(delay);
		// The display is chosen when the delay ends, not when the coroutine starts. If the user
		// switches view during those 0.5 s, the newly visible display loses input instead.
		if (currentSubScreen == HomeSubScreen.ACHIEVEMENTS)
		{
			achievementDisplay.GetComponentInChildren<ScrollBox>().handleInput = false;
		}
		else
		{
			catchesOfFameDisplay.GetComponentInChildren<ScrollBox>().handleInput = false;
		}
		TutorialPopup tp = TutorialPopup.Create(tutHintID);
		tp.SetEventReceiver(this);
		Singleton<PopupManager>.SharedInstance().FadeInPopup(tp, false);
	}

	public override void OnEnterMenuScreen()
	{
		base.OnEnterMenuScreen();
		// The forward button is hidden while on this screen; OnExitMenuScreen reactivates it.
		buttonForward.gameObject.SetActive(false);
		FadeOutToggleButtons();
		FadeInToggleButtons();
		// currentSubScreen is UNKOWN on first entry and after each exit, so this switch always
		// runs here.
		GoToAchievements();
		if (!TutorialHint.GetIsFinished(TutorialHint.HintID.POPUP_HOME))
		{
			StartCoroutine(CoroutineShowTutorialPopupWithDelay(TutorialHint.HintID.POPUP_HOME, 0.5f));
		}
		captainHelper.Create(CaptainHelperController.CAPTAIN_ID.CAPTAIN_CATCH);
	}

	public override void OnExitMenuScreen()
	{
		base.OnExitMenuScreen();
		buttonForward.gameObject.SetActive(true);
		buttonForward.transform.parent.transform.localPosition = new Vector3(ITEM_FADE_OUT_OFFSET, 0f, 0f);
		buttonForward.FadeIn(defaultTweenTime);
		FadeOutToggleButtons();
		// Forces the next OnEnterMenuScreen to rebuild the achievements view; see
		// currentSubScreen.
		currentSubScreen = HomeSubScreen.UNKOWN;
	}

	public void OnBroadcastMenuBackClicked()
	{
		// Back clicks are ignored until the screen is active and its fade-in has finished.
		if (menuIsActive && menuFadeInDone)
		{
			menuManager.EnterMenuScreen(DFLMenuManager.MenuScreenID.SELECT_SCENARIO);
		}
	}

	private void ResetNewCatchesOfFameItemAvailable()
	{
		// Scans collection indices 0 to 27 and clears every "new" flag it finds, keeping the last
		// index found. Example: items 3 and 17 are new, so both are cleared, num ends as 17, and a
		// single event is sent for item 17's config. When nothing is new, num stays -1 and no
		// event is sent.
		int num = -1;
		ItemSaveData itemSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().itemSaveData;
		for (int i = 0; i < 28; i++)
		{
			if (itemSaveData.GetIsItemNew((ItemConfigurations.WallOfFameCollection)i))
			{
				itemSaveData.SetIsNewItem((ItemConfigurations.WallOfFameCollection)i, false);
				num = i;
			}
		}
		if (num > -1)
		{
			ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig((ItemConfigurations.WallOfFameCollection)num);
			Singleton<ItemManager>.SharedInstance().SendEventNewItemDisabled(itemConfig, false);
		}
	}
}
