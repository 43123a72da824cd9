/*
 * Offers a revive for a fixed price in whole dollars, converted to cents for the balance check and
 * the charge. Awake always builds a money display under the NGUIRightTop child and wires the two
 * buttons. Accept charges and closes the popup when affordable; otherwise it shows the cached
 * special offer. Decline and the back key close the popup. Each choice notifies the optional
 * listener and is logged to analytics with whether the player could afford it.
 */
using miberen;
using galrerel;
using UnityEngine;

public class PopupRevive : PopupBase
{
	private IPopupEventListener popupEventReceiver;

	private GameObject acceptButton;

	private GameObject declineButton;

	private UILabel dollarLabel;

	private MenuMoneyDisplay moneyDisplay;

	/// <summary>
	/// Whole dollars: the default of 5 becomes 500 cents at both places it is used.
	/// </summary>
	private int priceInDollar = 5;

	public static PopupRevive Create()
	{
		GameObject gameObject = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_Revive");
		gameObject = Object.Instantiate(gameObject);
		return gameObject.GetComponent<PopupRevive>();
	}

	private void Awake()
	{
		GameObject gameObject = Resources.Load<GameObject>("Prefabs/Menu/MenuMoneyDisplay");
		gameObject = Object.Instantiate(gameObject);
		moneyDisplay = gameObject.GetComponent<MenuMoneyDisplay>();
		GameObject childByName = CalriVel.GetChildByName(base.gameObject, "NGUIRightTop");
		moneyDisplay.transform.parent = childByName.transform;
		moneyDisplay.transform.localPosition = Vector3.zero;
		moneyDisplay.SetPlusButtonActive(false);
		dollarLabel = base.transform.Find("PopupBackground/ItemBackground/Dollar/DollarLabel").GetComponent<UILabel>();
		dollarLabel.text = priceInDollar.ToString();
		dollarLabel.color = GameConfig.LabelColor.Dollar;
		dollarLabel.effectColor = GameConfig.LabelColor.EffectDollar;
		acceptButton = base.transform.Find("PopupBackground/ButtonAccept").gameObject;
		declineButton = base.transform.Find("PopupBackground/ButtonDecline").gameObject;
		UIEventListener.Get(acceptButton).onClick += OnClickAcceptButton;
		UIEventListener.Get(declineButton).onClick += OnClickDeclineButton;
	}

	public void SetEventHandler(IPopupEventListener popupEventReceiver)
	{
		this.popupEventReceiver = popupEventReceiver;
	}

	public void OnClickAcceptButton(GameObject go)
	{
		MoneySaveData money = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money;
		int num = priceInDollar * 100;
		string text = "Accepted";
		if (GetHasEnoughtMoney())
		{
			// At the default price this removes 500 cents, the same amount the check above
			// compared against.
			money.RemoveMoney(num);
			Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
			if (popupEventReceiver != null)
			{
				popupEventReceiver.OnPopupEvent(this, PopupEventState.ACCEPT_CLICKED);
			}
			text += " (Enough Money)";
		}
		else
		{
			DFLMenuManager.ShowCachedSpecialOfferPopup();
			text += " (Not Enough Money)";
		}
		AbstractManager<AnalyticsManager, AnalyticsConnector, object>.Instance.LogEventWithParameters("USER CHOICE", "Revive Popup", text);
	}

	public void OnClickDeclineButton(GameObject go)
	{
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
		if (popupEventReceiver != null)
		{
			popupEventReceiver.OnPopupEvent(this, PopupEventState.DECLINE_CLICKED);
		}
		// Affordability is computed after the listener has been notified, so a listener that
		// changes the balance changes the logged label.
		string text = "Declined";
		if (GetHasEnoughtMoney())
		{
			text += " (Enough Money)";
		}
		else
		{
			text += " (Not Enough Money)";
		}
		AbstractManager<AnalyticsManager, AnalyticsConnector, object>.Instance.LogEventWithParameters("USER CHOICE", "Revive Popup", text);
	}

	private bool GetHasEnoughtMoney()
	{
		MoneySaveData money = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money;
		int allInCents = priceInDollar * 100;
		return money.GetAllInCents() >= allInCents;
	}

	public override void OnBackEvent()
	{
		base.OnBackEvent();
		// A back press counts as a decline and is logged as one.
		OnClickDeclineButton(null);
	}
}
