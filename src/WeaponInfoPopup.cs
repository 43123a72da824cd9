/*
 * Shows the name and description of an equipment item in a popup that the back button closes.
 * Create instantiates the prefab and calls Init at once. A fishing box ID gets fixed text keys,
 * while any other ID goes through the item manager's config.
 */
using UnityEngine;

public class WeaponInfoPopup : PopupBase
{
	private UILabel labelTitle;
	private UILabel labelDescription;

	public WeaponInfoPopup()
	{
	}

	public static WeaponInfoPopup Create(object itemID)
	{
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_WeaponInfo");
		prefab = (GameObject)Instantiate(prefab);

		WeaponInfoPopup popup = prefab.GetComponent<WeaponInfoPopup>();
		popup.Init(itemID);

		return popup;
	}

	private void Awake()
	{
		CalriVel.GetChildByName(gameObject, "Box").GetComponent<UISprite>().color = GameConfig.SpriteColor.PopupBoxDefault;
	}

	private void Init(object itemID)
	{
		labelTitle = CalriVel.GetChildByName(gameObject, "LabelTitle").GetComponent<UILabel>();
		labelDescription = CalriVel.GetChildByName(gameObject, "LabelDescription").GetComponent<UILabel>();

		// Fishing box IDs return early here, so they never reach GetItemConfig.
		if (itemID is FishingBoxManager.FishingBoxID)
		{
			labelTitle.text = galrerel.Language.Get("T_NAME_EQUIPMENT_FISHINGBOX");
			labelDescription.text = galrerel.Language.Get("T_NAME_EQUIPMENT_FISHINGBOX_DESC");
			return;
		}

		ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(itemID);

		labelTitle.text = galrerel.Language.Get(itemConfig.itemNameMacro);
		// The description key is the name macro with "_DESC" appended, so a macro "X" reads its
		// text from "X_DESC".
		labelDescription.text = galrerel.Language.Get(itemConfig.itemNameMacro + "_DESC");
	}

	private void Start()
	{
		GameObject buttonBack = CalriVel.GetChildByName(gameObject, "ButtonBack");
		UIEventListener.Get(buttonBack).onClick += this.OnClickBack;
	}

	public void OnClickBack(GameObject go)
	{
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this);
	}

	/// <summary>
	/// Fades the popup out once no controller is in use.
	/// </summary>
	private void OnInputDeviceChanged()
	{	
		if (!Singleton<DFLControllerManager>.SharedInstance().UsingController())
			Singleton<PopupManager>.SharedInstance().FadeOutPopup(this);
	}

	public override void OnBackEvent()
	{
		base.OnBackEvent();
		OnClickBack(null);
	}
}
