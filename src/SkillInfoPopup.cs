/*
 * Builds the skill info popup from its prefab for either a boat or a character. Both public Create
 * overloads box the id into object, so one private Create and one Init serve both kinds. For an
 * active prefab, Awake runs inside Instantiate and finds the labels, so they exist before Init
 * fills them. Init picks the skill tables by the runtime type of the boxed id. The back button and
 * the back event both fade the popup out.
 */
using UnityEngine;

/// <summary>
/// Shows name, description, value and level of the slot-0 skill of one boat or character.
/// </summary>
public class SkillInfoPopup : PopupBase
{
	private UILabel labelTitle;
	private UILabel labelDescription;
	private UILabel labelValue;

	public static SkillInfoPopup Create(BoatConfig.BoatID boatID)
	{
		// The cast to object selects the private overload rather than calling this one again.
		return Create((object)boatID);
	}

	public static SkillInfoPopup Create(CharacterConfig.CharacterID charID)
	{
		return Create((object)charID);
	}

	private static SkillInfoPopup Create(object itemID)
	{
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_SkillInfo");
		prefab = Instantiate(prefab);

		SkillInfoPopup popup = prefab.GetComponent<SkillInfoPopup>();
		popup.Init(itemID);

		return popup;
	}

	private void Awake()
	{
		CalriVel.GetChildByName(gameObject, "Box").GetComponent<UISprite>().color = GameConfig.SpriteColor.PopupBoxDefault;
		labelTitle = CalriVel.GetChildByName(gameObject, "LabelTitle").GetComponent<UILabel>();
		labelDescription = CalriVel.GetChildByName(gameObject, "LabelDescription").GetComponent<UILabel>();
		labelValue = CalriVel.GetChildByName(gameObject, "LabelValue").GetComponent<UILabel>();

		GameObject buttonBack = CalriVel.GetChildByName(gameObject, "ButtonBack");
		UIEventListener.Get(buttonBack).onClick += this.OnClickBack;
	}

	private void Init(object itemID)
	{
		// Anything that is not a CharacterID is cast to BoatID, so only ids from the two public
		// overloads may reach this point.
		if (itemID is CharacterConfig.CharacterID)
		{
			CharacterConfig.CharacterID charID = (CharacterConfig.CharacterID)itemID;
			// Only the skill in slot 0 is read.
			CharSkill.SkillID skillID = CharacterCollection.GetCharacterConfig(charID).GetCharSkill(0).skillID;
			labelTitle.text = CharSkill.GetName(skillID);
			labelDescription.text = CharSkill.GetDescription(skillID);
			labelValue.text = CharSkill.GetValue(skillID, charID);
		}
		else
		{
			BoatConfig.BoatID boatID = (BoatConfig.BoatID)itemID;
			BoatSkill.SkillID skillID = BoatCollection.GetBoatConfig(boatID).GetBoatSkill(0).skillID;
			labelTitle.text = BoatSkill.GetName(skillID);
			labelDescription.text = BoatSkill.GetDescription(skillID);
			labelValue.text = BoatSkill.GetValue(skillID, boatID);
		}

		// The skill display receives the same boxed id.
		CalriVel.GetChildByName(gameObject, "SkillDisplay").GetComponent<MenuSkillDisplay>().SetItem(itemID);
	}

	public void OnClickBack(GameObject go)
	{
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
	}

	public override void OnBackEvent()
	{
		base.OnBackEvent();
		OnClickBack(null);
	}
}
