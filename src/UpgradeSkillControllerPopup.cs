/*
 * Shows the price and the current and next value of the first skill of a character or boat, and
 * lets the player buy the next level with saved money. Create instantiates the prefab and calls
 * Init at once. Init records which kind of ID was passed and prices the level after the saved one;
 * Start then wires the buttons. On upgrade the stored price is charged and the skill level raised
 * and saved. The matching selection screen and the money counter are then refreshed, and the popup
 * fades out.
 */
using UnityEngine;

public class UpgradeSkillControllerPopup : PopupBase
{
	private UILabel labelTitle;
	private UILabel labelDescription;
	private UILabel labelPriceInDollars;
	private UILabel labelSkillName;
	private UILabel labelValue;
	private UILabel labelValueNext;
	private int priceInCents;
	private UISprite nextArrow;

	/// <summary>
	/// These _UNKOWN sentinels record which kind of item Init received; at most one is changed, and
	/// OnClickUpgrade branches on them.
	/// </summary>
	private CharacterConfig.CharacterID charID = CharacterConfig.CharacterID._UNKOWN;
	private BoatConfig.BoatID boatID = BoatConfig.BoatID._UNKOWN;

	public UpgradeSkillControllerPopup()
	{
	}

	/// <summary>
	/// Init runs right after instantiation, so labels and price are set before Start hooks up the
	/// buttons.
	/// </summary>
	public static UpgradeSkillControllerPopup Create(object itemID)
	{
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_UpgradeSkillController");
		prefab = (GameObject)Instantiate(prefab);

		UpgradeSkillControllerPopup popup = prefab.GetComponent<UpgradeSkillControllerPopup>();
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
		labelPriceInDollars = CalriVel.GetChildByName(gameObject, "LabelPrice").GetComponent<UILabel>();
		labelSkillName = CalriVel.GetChildByName(gameObject, "SkillLabel").GetComponent<UILabel>();
		labelValue = CalriVel.GetChildByName(gameObject, "LabelValue").GetComponent<UILabel>();
		labelValueNext = CalriVel.GetChildByName(gameObject, "LabelValueNext").GetComponent<UILabel>();
		nextArrow = CalriVel.GetChildByName(gameObject, "NextArrow").GetComponent<UISprite>();
		SaveDataContainer data = Singleton<UserProfile>.SharedInstance().GetSaveData();

		// The type test picks the branch: a CharacterID reads character save data and a BoatID
		// reads boat save data. Any other object only logs an error, leaves both IDs unknown and
		// still reaches SetItem below.
		if (itemID is CharacterConfig.CharacterID)
		{
			charID = (CharacterConfig.CharacterID)itemID;
			CharSkill.SkillID skillID = CharacterCollection.GetCharacterConfig(charID).GetCharSkill(0).skillID;
			labelTitle.text = CharSkill.GetName(skillID);
			labelDescription.text = CharSkill.GetDescription(skillID);

			int currentSkillLevel = data.characterSaveData.GetSkillLevel(charID, 0);
			// The price is for level current + 1, so a skill saved at level 2 shows the cost of
			// level 3.
			priceInCents = CharSkill.GetPriceInCents(currentSkillLevel + 1);
			// priceInCents/100 divides as integers before rounding, so 1250 cents shows as 12.
			labelPriceInDollars.text = Mathf.RoundToInt(priceInCents/100).ToString();
			labelSkillName.text = CharSkill.GetName(skillID);
			labelValue.text = CharSkill.GetValue(skillID, charID, false);
			labelValueNext.text = CharSkill.GetValue(skillID, charID, true);

			// When the next value text is the literal "null", the next label and arrow are hidden.
			// The current value then moves to x = 0, keeping its y.
			if (labelValueNext.text == "null") {
				labelValueNext.gameObject.SetActive(false);
				labelValue.gameObject.transform.localPosition = new Vector3(0,labelValue.gameObject.transform.localPosition.y,0);
				nextArrow.gameObject.SetActive(false);
			}
		}
		else if (itemID is BoatConfig.BoatID)
		{
			boatID = (BoatConfig.BoatID)itemID;
			BoatSkill.SkillID skillID = BoatCollection.GetBoatConfig(boatID).GetBoatSkill(0).skillID;
			labelTitle.text = BoatSkill.GetName(skillID);
			labelDescription.text = BoatSkill.GetDescription(skillID);

			int currentSkillLevel = data.boatSaveData.GetSkillLevel(boatID, 0);
			priceInCents = BoatSkill.GetPriceInCents(currentSkillLevel + 1);
			labelPriceInDollars.text = Mathf.RoundToInt(priceInCents/100).ToString();
			labelSkillName.text = BoatSkill.GetName(skillID);
			labelValue.text = BoatSkill.GetValue(skillID, boatID, false);
			labelValueNext.text = BoatSkill.GetValue(skillID, boatID, true);
		
			if (labelValueNext.text == "null") {
				labelValueNext.gameObject.SetActive(false);
				labelValue.gameObject.transform.localPosition = new Vector3(0,labelValue.gameObject.transform.localPosition.y,0);
				nextArrow.gameObject.SetActive(false);
			}
		}
		else
		{
			Debug.LogError("UpgradeSkillControllerPopup::Init() : wrong itemID?");
		}

		MenuSkillDisplay menuSkillDisplay = CalriVel.GetChildByName(gameObject, "SkillDisplay").GetComponent<MenuSkillDisplay>();
		menuSkillDisplay.SetItem(itemID);
	}

	private void Start()
	{
		GameObject buttonUpgrade = CalriVel.GetChildByName(gameObject, "ButtonUpgrade");
		UIEventListener.Get(buttonUpgrade).onClick += this.OnClickUpgrade;

		GameObject buttonBack = CalriVel.GetChildByName(gameObject, "ButtonBack");
		UIEventListener.Get(buttonBack).onClick += this.OnClickBack;
	}

	public void OnClickUpgrade(GameObject go)
	{
		SaveDataContainer data = Singleton<UserProfile>.SharedInstance().GetSaveData();
		// Charges the price stored by Init rather than recomputing it. With too little money
		// nothing changes and the cached special offer popup shows instead; if neither ID is set,
		// the click does nothing.
		if (charID != CharacterConfig.CharacterID._UNKOWN) {
			if (data.playerSaveData.money.GetAllInCents() >= priceInCents){
				data.playerSaveData.money.RemoveMoney(priceInCents);

				int currentSkillLevel = data.characterSaveData.GetSkillLevel(charID, 0);
				// Slot 0 rises by exactly one level, and the price is added to the spending total
				// before a single Save writes both.
				data.characterSaveData.SetSkillLevel(charID, 0, currentSkillLevel + 1);
				data.monetarizationSaveData.spentMoneyForCharSkills += priceInCents;
				data.Save();

				MenuScreenSelectCharacter menuScreenSelectCharacter = FindObjectOfType<MenuScreenSelectCharacter>();
				menuScreenSelectCharacter.UpdateSkillDisplay();

				MenuMoneyDisplay menuMoneyDisplay = FindObjectOfType<MenuMoneyDisplay>();
				// The counter animates over 0.5 to the balance read after RemoveMoney.
				menuMoneyDisplay.StartCountingTo(0.5f, data.playerSaveData.money.GetAllInCents(), true);

				Singleton<PopupManager>.SharedInstance().FadeOutPopup(this);
			}
			else {
				DFLMenuManager.ShowCachedSpecialOfferPopup();
			}
		}
		else if (boatID != BoatConfig.BoatID._UNKOWN) {
			if (data.playerSaveData.money.GetAllInCents() >= priceInCents){
				data.playerSaveData.money.RemoveMoney(priceInCents);

				int currentSkillLevel = data.boatSaveData.GetSkillLevel(boatID, 0);
				data.boatSaveData.SetSkillLevel(boatID, 0, currentSkillLevel + 1);
				data.monetarizationSaveData.spentMoneyForBoatSkills += priceInCents;
				data.Save();

				MenuScreenSelectBoat menuScreenSelectBoat = FindObjectOfType<MenuScreenSelectBoat>();
				menuScreenSelectBoat.UpdateSkillDisplay();

				MenuMoneyDisplay menuMoneyDisplay = FindObjectOfType<MenuMoneyDisplay>();
				menuMoneyDisplay.StartCountingTo(0.5f, data.playerSaveData.money.GetAllInCents(), true);

				Singleton<PopupManager>.SharedInstance().FadeOutPopup(this);
			}
			else {
				DFLMenuManager.ShowCachedSpecialOfferPopup();
			}
		}	
	}

	public void OnClickBack(GameObject go)
	{
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this);
	}

	/// <summary>
	/// Closes the popup as soon as no controller is in use.
	/// </summary>
	private void OnInputDeviceChanged()
	{	
		if (!Singleton<DFLControllerManager>.SharedInstance().UsingController())
			Singleton<PopupManager>.SharedInstance().FadeOutPopup(this);
	}

	/// <summary>
	/// After the base class handles it, a back event is treated like the back button.
	/// </summary>
	public override void OnBackEvent()
	{
		base.OnBackEvent();
		OnClickBack(null);
	}

}
