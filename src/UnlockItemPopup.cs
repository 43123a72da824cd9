/*
 * Loads the unlock-hint popup prefab and caches its labels and condition icons in Awake.
 * SetUnlockCondition then reads the item's config, sets the title from its name key and turns on
 * at most one condition group, chosen by the main unlock reward state. The back button and the
 * platform back event both fade the popup out through the same close call.
 */
using UnityEngine;

/// <summary>
/// Tells how a locked carousel item is unlocked: a cup trophy (with the trophies needed), the slot
/// machine, a quest gift or a special offer, as the item's config says.
/// </summary>
public class UnlockItemPopup : PopupBase
{
	private UILabel labelTitle;
	private UILabel labelTrophyCount;
	private UISprite conditionCup;
	private GameObject conditionSlotMachine;
	private GameObject conditionGift;
	private GameObject conditionSpecialOffer;

	public static UnlockItemPopup Create()
	{
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_UnlockItem");
		// Awake runs inside Instantiate when the prefab is active, so every cached field is set
		// before the caller gets the component.
		prefab = Instantiate(prefab);
		return prefab.GetComponent<UnlockItemPopup>();
	}

	/// <summary>
	/// Every child is looked up here: SetUnlockCondition comes after FadeInPopup has deactivated the
	/// popup, when lookups by name find nothing.
	/// </summary>
	private void Awake()
	{
		CalriVel.GetChildByName(gameObject, "Box").GetComponent<UISprite>().color = GameConfig.SpriteColor.PopupBoxDefault;
		labelTitle = CalriVel.GetChildByName(gameObject, "LabelTitle").GetComponent<UILabel>();
		labelTrophyCount = CalriVel.GetChildByName(gameObject, "LabelTrophyCount").GetComponent<UILabel>();
		conditionCup = CalriVel.GetChildByName(gameObject, "ConditionCup").GetComponent<UISprite>();
		conditionSlotMachine = CalriVel.GetChildByName(gameObject, "ConditionSlotMachine");
		conditionGift = CalriVel.GetChildByName(gameObject, "ConditionGift");
		conditionSpecialOffer = CalriVel.GetChildByName(gameObject, "ConditionSpecialOffer");

		GameObject buttonBack = CalriVel.GetChildByName(gameObject, "ButtonBack");
		UIEventListener.Get(buttonBack).onClick += this.OnClickBack;
	}

	public void SetUnlockCondition(object itemID)
	{
		ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(itemID);
		labelTitle.text = galrerel.Language.Get(itemConfig.itemNameMacro);

		ItemConfigurations.RewardState rewardState = itemConfig.mainUnlockRewardState;
		// All three cup states share the cup icon and the trophy count. A state outside the five
		// tested here leaves every condition hidden and shows only the title.
		bool byTrophy = rewardState == ItemConfigurations.RewardState.CUP_TROPHY_BRONZE
			|| rewardState == ItemConfigurations.RewardState.CUP_TROPHY_SILVER
			|| rewardState == ItemConfigurations.RewardState.CUP_TROPHY_GOLD;
		conditionCup.gameObject.SetActive(byTrophy);
		labelTrophyCount.gameObject.SetActive(byTrophy);
		conditionSlotMachine.SetActive(rewardState == ItemConfigurations.RewardState.SLOT_MACHINE);
		conditionGift.SetActive(rewardState == ItemConfigurations.RewardState.QUEST);
		conditionSpecialOffer.SetActive(rewardState == ItemConfigurations.RewardState.IN_APP_PURCHASE_SPECIAL_OFFER);

		// The count and the cup sprite are filled whatever the state, but they are only seen when
		// byTrophy made them active.
		labelTrophyCount.text = itemConfig.unlockTrophyCount.ToString();
		// A trophy type other than these three keeps whatever sprite name the cup already had,
		// from the prefab or an earlier call.
		switch (itemConfig.trophyTyp)
		{
			case LeagueManager.Trophy.GOLD:
				conditionCup.spriteName = "icon_big_trophy_gold";
				break;
			case LeagueManager.Trophy.SILVER:
				conditionCup.spriteName = "icon_big_trophy_silver";
				break;
			case LeagueManager.Trophy.BRONZE:
				conditionCup.spriteName = "icon_big_trophy_bronze";
				break;
		}
	}

	public void OnClickBack(GameObject go)
	{
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
	}

	public override void OnBackEvent()
	{
		base.OnBackEvent();
		// Going through OnClickBack makes the back event close the popup the same way a click on
		// the back button does.
		OnClickBack(null);
	}
}
