/*
 * Shows the reward won from a slot machine and closes on accept. Awake finds the scene's slot
 * machine controller and hides the number label and the character head. SetReward then fills in
 * the icon and text and positions the icon. Accept, or the back key, consumes the reward through
 * the controller and tells a results controller, if one exists, to leave the slot machine. It then
 * fades the popup out.
 */
using galrerel;
using UnityEngine;

public class PopupSlotmachine : PopupBase
{
	[SerializeField]
	private SlotMachineController slotmachineController;

	private LevelResultsSPController resultController;

	private GameObject acceptButton;

	public UISprite rewardSprite;

	public SpriteRenderer rewardSpriteUnity;

	public UILabel resultTextType;

	private Sprite rewardIcon;

	private string rewardText;

	private GameObject moneyLabelObject;

	private HGNumberfont moneyLabel;

	private GameObject customHead;

	private GameObject anchorFace;

	private GameObject anchorGlasses;

	private GameObject anchorHat;

	private Vector3 rewardPositionDefault;

	public static PopupSlotmachine Create()
	{
		GameObject gameObject = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_SlotmachineReward");
		gameObject = Object.Instantiate(gameObject);
		return gameObject.GetComponent<PopupSlotmachine>();
	}

	private void Awake()
	{
		// A scene search always replaces the serialized reference; a missing controller only logs
		// an error.
		slotmachineController = Object.FindObjectOfType<SlotMachineController>();
		if (slotmachineController == null)
		{
			Debug.LogError("No SlotmachineController found!");
		}
		acceptButton = base.transform.Find("PopupBackground/ButtonAccept").gameObject;
		UIEventListener.Get(acceptButton).onClick += OnClickAcceptButton;
		moneyLabelObject = CalriVel.GetChildByName(base.gameObject, "MoneyLabel");
		moneyLabel = moneyLabelObject.GetComponent<HGNumberfont>();
		moneyLabelObject.SetActive(false);
		customHead = CalriVel.GetChildByName(base.gameObject, "CustomHead");
		anchorFace = CalriVel.GetChildByName(customHead, "AnchorFace");
		anchorGlasses = CalriVel.GetChildByName(customHead, "AnchorGlasses");
		anchorHat = CalriVel.GetChildByName(customHead, "AnchorHat");
		customHead.SetActive(false);
	}

	public void OnClickAcceptButton(GameObject go)
	{
		slotmachineController.ConsumeReward();
		resultController = Object.FindObjectOfType<LevelResultsSPController>();
		if (resultController != null)
		{
			resultController.ExitSlotMachine();
		}
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
	}

	public void SetReward(ItemConfig rewardConfig)
	{
		rewardIcon = rewardConfig.iconSprite;
		rewardText = Language.Get(rewardConfig.itemNameMacro);
		rewardSpriteUnity.sprite = rewardIcon;
		// A localized name that parses as an integer is shown as a money amount with the number
		// font, and the text label is cleared. For example "500" goes to the number label, while a
		// word goes to resultTextType.
		if (int.TryParse(rewardText, out var _))
		{
			moneyLabelObject.SetActive(true);
			moneyLabel.SetLabel(rewardText);
			resultTextType.text = string.Empty;
		}
		else
		{
			resultTextType.text = rewardText;
		}
		Bounds bounds = rewardSpriteUnity.sprite.bounds;
		// Offsets the sprite by half its size minus its centre scaled by 100. For bounds size (1,
		// 1) and centre (0, 0) the local position becomes (0.5, 0.5, 0).
		rewardSpriteUnity.transform.localPosition = new Vector3(bounds.size.x / 2f - bounds.center.x * 100f, bounds.size.y / 2f - bounds.center.y * 100f, 0f);
		// This world position is saved as the fallback placement for rewards that are not shown on
		// the head.
		rewardPositionDefault = rewardSpriteUnity.transform.position;
		if (rewardConfig.itemID is ItemConfigurations.CharacterCustomization)
		{
			customHead.SetActive(true);
			int num = 0;
			num = (int)rewardConfig.itemID;
			// The customisation ID picks the placement. Below 1000 the icon goes to the glasses
			// anchor; 1000 to 1999 stays at the default spot with the head hidden; 2000 and above
			// goes to the face anchor. For example, 1500 shows without the head.
			if (num < 1000)
			{
				rewardSpriteUnity.transform.position = anchorGlasses.transform.position;
			}
			else if (num < 2000)
			{
				rewardSpriteUnity.transform.position = rewardPositionDefault;
				customHead.SetActive(false);
			}
			else
			{
				rewardSpriteUnity.transform.position = anchorFace.transform.position;
			}
		}
		else
		{
			customHead.SetActive(false);
			rewardSpriteUnity.transform.position = rewardPositionDefault;
		}
	}

	public override void OnBackEvent()
	{
		base.OnBackEvent();
		// Back acts like accept, so the reward is still consumed.
		OnClickAcceptButton(null);
	}
}
