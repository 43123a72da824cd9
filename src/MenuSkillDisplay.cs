/*
 * Shows the level of the first skill of a character or boat as a row of dots and, unless it is a
 * plain display, the skill name and the price of the next upgrade. Awake builds a row of dot
 * copies spread evenly across the box. SetItem records which character or boat is shown and then
 * calls OnSkillLevelChanged, which reads the level from save data, fills that many dots and
 * updates the price. OnSkillLevelChanged can be called again to refresh after an upgrade.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuSkillDisplay : MonoBehaviour
{
	public bool isBoatSkillDisplay;

	public bool isPlainDisplay;

	private UISprite box;

	private GameObject dotsParent;

	private GameObject dotTemplate;

	private UILabel labelSkillName;

	private UILabel labelUpgradePrice;

	private List<UISprite> dotsFull;

	private GameObject buttonUpgradeSkillTouch;

	private SaveDataContainer sdc;

	private int levelsMax;

	private CharacterConfig.CharacterID charID = CharacterConfig.CharacterID._UNKOWN;

	private BoatConfig.BoatID boatID = BoatConfig.BoatID._UNKOWN;

	private void Awake()
	{
		// Both branches currently give ten levels.
		if (isBoatSkillDisplay)
		{
			levelsMax = 10;
		}
		else
		{
			levelsMax = 10;
		}
		box = CalriVel.GetChildByName(base.gameObject, "Box").GetComponent<UISprite>();
		box.color = GameConfig.SpriteColor.SkillDisplayBox;
		dotsParent = CalriVel.GetChildByName(base.gameObject, "DotsParent");
		dotTemplate = CalriVel.GetChildByName(base.gameObject, "DotTemplate");
		// On plain displays the button and label fields stay null, so every later use checks
		// isPlainDisplay first.
		if (!isPlainDisplay)
		{
			buttonUpgradeSkillTouch = CalriVel.GetChildByName(base.gameObject, "ButtonUpgradeSkillTouch");
			labelSkillName = CalriVel.GetChildByName(base.gameObject, "LabelSkillName").GetComponent<UILabel>();
			labelUpgradePrice = CalriVel.GetChildByName(base.gameObject, "LabelUpgradePrice").GetComponent<UILabel>();
			labelUpgradePrice.color = GameConfig.LabelColor.Dollar;
			labelUpgradePrice.effectColor = GameConfig.LabelColor.EffectDollar;
		}
		sdc = Singleton<UserProfile>.SharedInstance().GetSaveData();
		dotsFull = new List<UISprite>();
		for (int i = 0; i < levelsMax; i++)
		{
			GameObject gameObject = Object.Instantiate(dotTemplate);
			// The local scale is saved and restored because reparenting keeps the world scale and
			// would change the copy's local scale.
			Vector3 localScale = gameObject.transform.localScale;
			gameObject.name = "Dot";
			gameObject.transform.parent = dotsParent.transform;
			gameObject.transform.localScale = localScale;
			float width = box.width;
			// The dots are spaced at width / (levelsMax + 1). For a width of 220 and 10 levels the
			// spacing is 20, so the dots run from -90 to 90 and are centred in the box.
			float num = width / (float)(levelsMax + 1);
			float num2 = (0f - box.width) / 2f + num;
			float num3 = num2 + (float)i * num;
			gameObject.transform.localPosition = new Vector3(num3, 0f, 0f);
			UISprite component = CalriVel.GetChildByName(gameObject, "DotFull").GetComponent<UISprite>();
			dotsFull.Add(component);
		}
		dotTemplate.SetActive(false);
	}

	public void SetItem(object itemID)
	{
		// A character ID takes precedence, and OnSkillLevelChanged also checks charID before
		// boatID.
		if (itemID is CharacterConfig.CharacterID)
		{
			charID = (CharacterConfig.CharacterID)(int)itemID;
			CharSkill.SkillID skillID = CharacterCollection.GetCharacterConfig(charID).GetCharSkill(0).skillID;
			if (!isPlainDisplay)
			{
				labelSkillName.text = CharSkill.GetName(skillID);
			}
		}
		else if (itemID is BoatConfig.BoatID)
		{
			boatID = (BoatConfig.BoatID)(int)itemID;
			BoatSkill.SkillID skillID2 = BoatCollection.GetBoatConfig(boatID).GetBoatSkill(0).skillID;
			if (!isPlainDisplay)
			{
				labelSkillName.text = BoatSkill.GetName(skillID2);
			}
		}
		else
		{
			Debug.LogError("MenuSkillDisplay::SetCharacter() : wrong itemID?");
		}
		OnSkillLevelChanged();
	}

	public void OnSkillLevelChanged()
	{
		int num = 0;
		int num2 = 0;
		if (charID != CharacterConfig.CharacterID._UNKOWN)
		{
			num = sdc.characterSaveData.GetSkillLevel(charID, 0);
			// The price shown is for the next level, one above the current level.
			num2 = CharSkill.GetPriceInCents(num + 1);
		}
		else if (boatID != BoatConfig.BoatID._UNKOWN)
		{
			num = sdc.boatSaveData.GetSkillLevel(boatID, 0);
			num2 = BoatSkill.GetPriceInCents(num + 1);
		}
		else
		{
			Debug.LogError("MenuSkillDisplay::OnSkillLevelChanged() : wrong itemID?");
		}
		SetVisibleSkillLevel(num);
		if (!isPlainDisplay)
		{
			if (num < levelsMax)
			{
				buttonUpgradeSkillTouch.SetActive(true);
				// num2 / 100 is integer division, so cents are dropped before rounding; for
				// example, 1999 cents shows 19.
				labelUpgradePrice.text = Mathf.RoundToInt((float)(num2 / 100)).ToString();
			}
			else
			{
				buttonUpgradeSkillTouch.SetActive(false);
			}
		}
	}

	private void SetVisibleSkillLevel(int skillLevel)
	{
		for (int i = 0; i < dotsFull.Count; i++)
		{
			UISprite uISprite = dotsFull[i];
			// For example, skill level 3 lights the first three dots and clears the rest.
			if (i < skillLevel)
			{
				uISprite.enabled = true;
			}
			else
			{
				uISprite.enabled = false;
			}
		}
	}
}
