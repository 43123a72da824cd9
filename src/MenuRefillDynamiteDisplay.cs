/*
 * Shows a countdown for a timed dynamite reward and, once the wait has passed, lets the player
 * claim it. The wait is measured from a timestamp in the player save data: one hour before the
 * first claim and four hours after it. A coroutine refreshes the timer label once per second and
 * stops when the reward becomes claimable. A claim adds a random amount of dynamite up to the
 * inventory limit and may place a special weapon in a free slot. It then resets the timestamp,
 * reschedules the system notification, saves and restarts the countdown. Start finds the
 * equip-weapons screen that supplies the inventories the click handler needs.
 */
using System;
using galrerel;
using UnityEngine;

public class MenuRefillDynamiteDisplay : MonoBehaviour
{
	private GameObject buttonGetLunchBox;

	private GameObject lunchBoxLocked;

	private UILabel labelTimer;

	private PlayerSaveData psd;

	private HUDInventorySystem inventory;

	private HUDInventorySystem inventoryPreview;

	private UIRoot uiRoot;

	private float camWidth;

	private float camHeight;

	private TweenAlpha tweenLabelAnim;

	private MenuScreenEquipWeapons mseq;

	private void Awake()
	{
		psd = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
		buttonGetLunchBox = CalriVel.GetChildByName(base.gameObject, "ButtonGetLunchBox");
		UIEventListener.Get(buttonGetLunchBox).onClick += OnClickGetLunchBox;
		lunchBoxLocked = CalriVel.GetChildByName(base.gameObject, "LunchBoxLocked");
		labelTimer = CalriVel.GetChildByName(base.gameObject, "LabelTimer").GetComponent<UILabel>();
		// The tween fades the label to zero over half a second in ping-pong style, but it stays
		// disabled until ShowLabelAnim turns it on when the reward is claimable.
		tweenLabelAnim = TweenAlpha.Begin(labelTimer.gameObject, 0.5f, 0f);
		tweenLabelAnim.style = UITweener.Style.PingPong;
		tweenLabelAnim.enabled = false;
	}

	private void Start()
	{
		mseq = UnityEngine.Object.FindObjectOfType<MenuScreenEquipWeapons>();
		inventory = mseq.inventorySystem;
		inventoryPreview = mseq.inventorySystemPreview;
		uiRoot = GameObject.Find("NGUI_UI_Root").GetComponent<UIRoot>();
	}

	private void OnEnable()
	{
		// The countdown is restarted each time the component is enabled, so the label is current
		// as soon as the menu shows it.
		StartCoroutine(CoroutineUpdateDisplay());
	}

	private void OnClickGetLunchBox(GameObject go)
	{
		FishingBoxManager fishingBoxManager = Singleton<FishingBoxManager>.SharedInstance();
		FishingBoxSaveData fishingBox = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox;
		// lunchBoxUsed is set before the timestamp, so every later call to
		// GetLunchBoxTimeInSeconds, including the notification delay below, uses the four-hour
		// wait.
		Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.lunchBoxUsed = true;
		psd.lunchBoxTime = DateTime.Now.ToBinary();
		// One random value decides both the dynamite amount and the special-weapon roll. For
		// example, 0.5 gives 50 dynamite and hits any special chance above 0.5, so low rolls
		// favour both the small amount and a special weapon.
		float num = UnityEngine.Random.value;
		int num2 = 0;
		if (num <= 0.333f)
		{
			num2 = 25;
		}
		else if (num <= 0.666f)
		{
			num2 = 50;
		}
		else
		{
			num2 = 75;
		}
		fishingBox.currentDynamite += num2;
		// Clamp to the inventory maximum: with 180 held, a maximum of 200 and a roll of 50, the
		// result is 200.
		if (fishingBox.currentDynamite > inventory.GetWeaponMaxCount())
		{
			fishingBox.currentDynamite = inventory.GetWeaponMaxCount();
		}
		ShowItemAnim(WeaponID.DEFAULT_DYNAMITE, 0f, "x" + num2.ToString());
		bool flag = fishingBoxManager.GetNextFreeSlotIndex() != -1;
		// The chance rises by 0.05 after each miss and drops to 0 after a granted weapon. If the
		// roll hits but no slot is free, the chance is left unchanged.
		if (num <= psd.lunchBoxCurrentSpecialWeaponChance)
		{
			if (flag)
			{
				WeaponID weaponID = fishingBoxManager.GetRandomSpecialWeapon();
				fishingBoxManager.SetNextFreeSlot(weaponID);
				ShowItemAnim(weaponID, 0.5f, string.Empty);
				psd.lunchBoxCurrentSpecialWeaponChance = 0f;
			}
		}
		else
		{
			psd.lunchBoxCurrentSpecialWeaponChance += 0.05f;
		}
		inventory.UpdateFromSaveGameData(false);
		inventoryPreview.UpdateFromSaveGameData(false);
		// The timestamp was just set, so the notification fires after the full wait.
		SetSystemNotification(GetLunchBoxTimeInSeconds());
		Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
		// The previous countdown loop ended when the reward became claimable, so a new one is
		// started to show the fresh wait.
		StartCoroutine(CoroutineUpdateDisplay());
		mseq.UpdateDynamiteStockItem();
	}

	public static int GetLunchBoxTimeInSeconds()
	{
		if (Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.lunchBoxUsed)
		{
			return 14400;
		}
		return 3600;
	}

	private System.Collections.IEnumerator CoroutineUpdateDisplay()
	{
		while (true)
		{
			// UpdateDisplay returns false once the reward is claimable, which ends the loop; only
			// a claim or re-enabling starts it again.
			if (!UpdateDisplay())
			{
				break;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	private bool UpdateDisplay()
	{
		TimeSpan timeSpan = GetTimeSpan();
		if (timeSpan.TotalSeconds >= (double)GetLunchBoxTimeInSeconds())
		{
			labelTimer.text = Language.Get("T_LUNCHBOX_GETIT");
			buttonGetLunchBox.SetActive(true);
			lunchBoxLocked.SetActive(false);
			ShowLabelAnim(true);
			return false;
		}
		labelTimer.text = GetTimeString(timeSpan);
		buttonGetLunchBox.SetActive(false);
		lunchBoxLocked.SetActive(true);
		ShowLabelAnim(false);
		return true;
	}

	private void ShowLabelAnim(bool show)
	{
		// The tween is toggled only when the state changes, and the label alpha is reset to 1 so
		// it is not left partly faded.
		if (show && !tweenLabelAnim.enabled)
		{
			labelTimer.alpha = 1f;
			tweenLabelAnim.enabled = true;
		}
		else if (!show && tweenLabelAnim.enabled)
		{
			labelTimer.alpha = 1f;
			tweenLabelAnim.enabled = false;
		}
	}

	public static void SetSystemNotification(int delayInSeconds)
	{
		// All pending notifications are removed first, so only this one stays scheduled.
		Framework.RemoveAllNotifications();
		Framework.ScheduleNotification(Language.Get("T_NOTIFICATION_HEADER_SHORT"), Language.Get("T_NOTIFICATION_TEXT_SHORT"), "notification", "notification_icon", true, delayInSeconds);
	}

	public static TimeSpan GetTimeSpan()
	{
		long lunchBoxTime = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.lunchBoxTime;
		TimeSpan result = DateTime.Now - DateTime.FromBinary(lunchBoxTime);
		return result;
	}

	public static int GetSecondsRemaining()
	{
		int lunchBoxTimeInSeconds = GetLunchBoxTimeInSeconds();
		TimeSpan timeSpan = GetTimeSpan();
		// For example, a wait of 3600 and an elapsed time of 1000.7 seconds gives 2600 after
		// truncation; the result is clamped at 0 once the wait is over.
		int num = lunchBoxTimeInSeconds - (int)timeSpan.TotalSeconds;
		num = Mathf.Max(0, num);
		return num;
	}

	private string GetTimeString(TimeSpan timeSpan)
	{
		// The remaining time is the wait minus the elapsed time. It is shown as h:mm:ss when hours
		// remain, mm:ss when minutes remain, and bare seconds otherwise, for example 1:05:09,
		// 04:07 or 9.
		TimeSpan timeSpan2 = TimeSpan.FromSeconds(GetLunchBoxTimeInSeconds()) - timeSpan;
		string result = string.Empty;
		if (timeSpan2.Hours == 0)
		{
			if (timeSpan2.Minutes == 0)
			{
				result = timeSpan2.Seconds.ToString();
			}
			else
			{
				result = AddZero(timeSpan2.Minutes) + ":" + AddZero(timeSpan2.Seconds);
			}
		}
		else
		{
			result = timeSpan2.Hours + ":" + AddZero(timeSpan2.Minutes) + ":" + AddZero(timeSpan2.Seconds);
		}
		return result;
	}

	private string AddZero(int timeValue)
	{
		if (timeValue < 10)
		{
			return "0" + timeValue;
		}
		return timeValue.ToString();
	}

	private void ShowItemAnim(object itemID, float delay, string text)
	{
		ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(itemID);
		// The reward animation starts at the button's position and stays inactive until its
		// coroutine delay has passed.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Menu/MenuItemRewardAnim"));
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = new Vector3(buttonGetLunchBox.transform.localPosition.x, buttonGetLunchBox.transform.localPosition.y, 0f);
		SpriteRenderer component = CalriVel.GetChildByName(gameObject, "Item").GetComponent<SpriteRenderer>();
		component.sprite = itemConfig.iconSprite;
		gameObject.SetActive(false);
		StartCoroutine(CoroutineItemAnim(gameObject, delay, text));
	}

	private System.Collections.IEnumerator CoroutineItemAnim(GameObject go, float delay, string text)
	{
		yield return new WaitForSeconds(delay);
		go.SetActive(true);
		GameObject itemGO = CalriVel.GetChildByName(go, "Item");
		HGNumberfont labelInfo = CalriVel.GetChildByName(go, "LabelInfo").GetComponent<HGNumberfont>();
		SpriteRenderer[] labelRenderers = null;
		// An empty text hides the number label; otherwise its sprite renderers are collected so
		// they fade together with the icon.
		if (text == string.Empty)
		{
			labelInfo.gameObject.SetActive(false);
		}
		else
		{
			labelInfo.SetLabel(text, false);
			labelRenderers = labelInfo.GetComponentsInChildren<SpriteRenderer>();
		}
		go.transform.localScale = Vector3.zero;
		TweenScale.Begin(go, 0.3f, Vector3.one * 140f);
		yield return new WaitForSeconds(0.2f);
		// The icon moves to half the NGUI camera width and 45 percent of its height downward, then
		// fades out.
		TweenPosition.Begin(go, 0.8f, new Vector3(CalriVel.GetNGUICamSize(uiRoot).x / 2f, (0f - CalriVel.GetNGUICamSize(uiRoot).y) * 0.45f, 0f));
		yield return new WaitForSeconds(0.5f);
		SRAnimAlpha.StartAnimation(itemGO, 0.3f, 1f, 0f);
		if (labelRenderers != null)
		{
			for (int i = 0; i < labelRenderers.Length; i++)
			{
				SRAnimAlpha.StartAnimation(labelRenderers[i].gameObject, 0.3f, 1f, 0f);
			}
		}
		yield return new WaitForSeconds(1f);
		// The object is removed about 1.7 seconds after it appears, once the tweens and fades are
		// done.
		UnityEngine.Object.Destroy(go);
	}
}
