/*
 * Offers a dynamite purchase popup. Its price, currency icon and amount depend on whether a level
 * is running. Awake picks the menu or level values and wires the two buttons. Accept charges the
 * profile's money when affordable; decline and the back key close the popup; both buttons notify
 * the optional listener and log the choice to analytics. In a level the popup pauses play when
 * created and unpauses only once no popups remain active, and the buttons stay blocked for half a
 * real-time second after the fade-in.
 */
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using galrerel;
using miberen;
using UnityEngine;

public class PopupDynamite : PopupBase
{
	private IPopupEventListener popupEventReceiver;

	private GameObject acceptButton;

	private GameObject declineButton;

	private UILabel amountLabel;

	private UILabel dollarLabel;

	private UISprite currencyIcon;

	private MenuMoneyDisplay moneyDisplay;

	/// <summary>
	/// These defaults are overwritten in Awake by the menu or level pair below. dynamitePrice is
	/// compared directly against the balance in cents.
	/// </summary>
	private int amount = 50;

	private int dynamitePrice = 1;

	private int priceInLevel = 200;

	private int priceInMenu = 50;

	private int amountInMenu = 50;

	private int amountInLevel = 100;

	public static PopupDynamite Create()
	{
		GameObject gameObject = Resources.Load<GameObject>("Prefabs/GUI/NGUI/POPUP_DynamiteContainer");
		gameObject = UnityEngine.Object.Instantiate(gameObject);
		return gameObject.GetComponent<PopupDynamite>();
	}

	private void Awake()
	{
		// In the menu an existing money display is reused. In a level the popup pauses play and
		// builds its own display under its NGUIRightTop child, with the plus button hidden.
		if (!Singleton<LevelManager>.SharedInstance().isInLevel)
		{
			moneyDisplay = UnityEngine.Object.FindObjectOfType<MenuMoneyDisplay>();
		}
		else
		{
			LevelController.instance.SetPause(true);
			GameObject gameObject = Resources.Load<GameObject>("Prefabs/Menu/MenuMoneyDisplay");
			gameObject = UnityEngine.Object.Instantiate(gameObject);
			moneyDisplay = gameObject.GetComponent<MenuMoneyDisplay>();
			GameObject childByName = CalriVel.GetChildByName(base.gameObject, "NGUIRightTop");
			moneyDisplay.transform.parent = childByName.transform;
			moneyDisplay.transform.localPosition = Vector3.zero;
			moneyDisplay.SetPlusButtonActive(false);
		}
		dollarLabel = base.transform.Find("PopupBackground/ItemBackground/Dollar/DollarLabel").GetComponent<UILabel>();
		currencyIcon = base.transform.Find("PopupBackground/ItemBackground/Dollar").GetComponent<UISprite>();
		if (!Singleton<LevelManager>.SharedInstance().isInLevel)
		{
			dynamitePrice = priceInMenu;
			amount = amountInMenu;
			currencyIcon.spriteName = "coin";
			currencyIcon.SetDimensions(80, 80);
			dollarLabel.text = dynamitePrice.ToString();
		}
		else
		{
			dynamitePrice = priceInLevel;
			amount = amountInLevel;
			currencyIcon.spriteName = "dollar";
			currencyIcon.SetDimensions(100, 100);
			// Integer division turns the level price into whole dollars for display, so 200 shows
			// as "2". The menu branch shows the raw price beside a coin sprite.
			dollarLabel.text = (dynamitePrice / 100).ToString();
		}
		amountLabel = base.transform.Find("PopupBackground/ItemBackground/Amount").GetComponent<UILabel>();
		amountLabel.text = amount.ToString();
		dollarLabel.color = GameConfig.LabelColor.Dollar;
		dollarLabel.effectColor = GameConfig.LabelColor.EffectDollar;
		acceptButton = base.transform.Find("PopupBackground/ButtonAccept").gameObject;
		declineButton = base.transform.Find("PopupBackground/ButtonDecline").gameObject;
		UIEventListener.Get(acceptButton).onClick += OnClickAcceptButton;
		UIEventListener.Get(declineButton).onClick += OnClickDeclineButton;
		MasterAudio.PlaySound3DAtVector3("GroupIngameSFX", Camera.main.transform.position, 1f, 1f, 0f, "SFX_Quest_DynamiteOut");
	}

	public int GetAmount()
	{
		return amount;
	}

	public void SetEventHandler(IPopupEventListener popupEventReceiver)
	{
		this.popupEventReceiver = popupEventReceiver;
	}

	public void OnClickAcceptButton(GameObject go)
	{
		MoneySaveData money = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money;
		int allInCents = dynamitePrice;
		string text = "Accepted";
		// GetHasEnoughtMoney makes the same comparison; the decline path uses that method.
		if (money.GetAllInCents() >= allInCents)
		{
			money.RemoveMoney(allInCents);
			Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
			if ((bool)moneyDisplay)
			{
				// Animates the display from its current figure to the balance left after removal,
				// over 0.5 seconds. The check skips this when no display exists.
				moneyDisplay.StartCountingTo(0.5f, money.GetAllInCents());
			}
			if (popupEventReceiver != null)
			{
				popupEventReceiver.OnPopupEvent(this, PopupEventState.ACCEPT_CLICKED);
			}
			// The level resumes and its countdown check restarts only when no popup is left
			// active, so another popup on screen keeps the level paused.
			if (Singleton<LevelManager>.SharedInstance().isInLevel && Singleton<PopupManager>.SharedInstance().GetPopupsActiveCount() == 0)
			{
				LevelController.instance.SetPause(false);
				LevelController.instance.StartCountdownConditionCheck();
			}
			text += " (Enough Money)";
		}
		else
		{
			// When funds are short the popup stays open and the cached special offer is shown
			// instead; the attempt is still logged.
			DFLMenuManager.ShowCachedSpecialOfferPopup();
			text += " (Not Enough Money)";
		}
		AbstractManager<AnalyticsManager, AnalyticsConnector, object>.Instance.LogEventWithParameters("USER CHOICE", "Dynamite Popup", text);
	}

	public void OnClickDeclineButton(GameObject go)
	{
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
		if (popupEventReceiver != null)
		{
			popupEventReceiver.OnPopupEvent(this, PopupEventState.DECLINE_CLICKED);
		}
		if (Singleton<LevelManager>.SharedInstance().isInLevel && Singleton<PopupManager>.SharedInstance().GetPopupsActiveCount() == 0)
		{
			LevelController.instance.SetPause(false);
			LevelController.instance.StartCountdownConditionCheck();
		}
		// Unlike accept, the decline choice is only logged while in a level.
		if (Singleton<LevelManager>.SharedInstance().isInLevel)
		{
			string text = "Declined";
			if (GetHasEnoughtMoney())
			{
				text += " (Enough Money)";
			}
			else
			{
				text += " (Not Enough Money)";
			}
			AbstractManager<AnalyticsManager, AnalyticsConnector, object>.Instance.LogEventWithParameters("USER CHOICE", "Dynamite Popup", text);
		}
	}

	public override void OnFadeInDone()
	{
		base.OnFadeInDone();
		SetButtonsEnabled(false);
		// Buttons are disabled as soon as the fade-in finishes and re-enabled by the coroutine
		// after the delay.
		StartCoroutine(CoroutineBlockButtonsWithDelay(0.5f));
	}

	private IEnumerator CoroutineBlockButtonsWithDelay(float delay)
	{
		// Time.realtimeSinceStartup ignores time scale, so the delay still elapses while game time
		// is scaled or stopped.
		float delayTime = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < delayTime)
		{
			yield return 0;
		}
		SetButtonsEnabled(true);
	}

	private bool GetHasEnoughtMoney()
	{
		MoneySaveData money = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money;
		int allInCents = dynamitePrice;
		return money.GetAllInCents() >= allInCents;
	}

	private void SetButtonsEnabled(bool enabled)
	{
		// Both the button controller and the collider are toggled. NGUI delivers clicks through
		// colliders, so turning the collider off stops click events.
		acceptButton.GetComponent<DFLButtonController>().enabled = enabled;
		declineButton.GetComponent<DFLButtonController>().enabled = enabled;
		acceptButton.GetComponent<BoxCollider>().enabled = enabled;
		declineButton.GetComponent<BoxCollider>().enabled = enabled;
	}

	public override void OnBackEvent()
	{
		base.OnBackEvent();
		// The back key behaves like decline, including the listener notification and the unpause
		// check.
		OnClickDeclineButton(null);
	}
}
