using UnityEngine;

/// <summary>
/// Last view before a cup level: the cup, its next level, the chosen boat and character and the
/// opponent; start loads the level. The equip screen creates it once and keeps it, so closing it
/// only hides it.
/// </summary>
public class PopupStartGame : PopupBase
{
	private BoatConfig.BoatID boatID;
	private CharacterConfig.CharacterID charID;
	private CupConfig.CupID cupID;

	private UILabel labelCup;
	private UILabel labelLevel;
	private UILabel labelBoat;
	private UILabel labelChar;
	private UILabel labelOpponent;

	private Vector3 defaultScale;
	private bool levelLoadStarted;

	/// <summary>
	/// Kept under the screen that owns it until its first fade-in moves it to the popup panel.
	/// </summary>
	public static PopupStartGame Create(MenuScreenBase menuScreen)
	{
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_StartGame");
		prefab = Instantiate(prefab);
		PopupStartGame popup = prefab.GetComponent<PopupStartGame>();
		popup.transform.parent = menuScreen.transform;
		popup.transform.localScale = popup.defaultScale;
		return popup;
	}

	/// <summary>
	/// Looks everything up here, since Init runs while the popup is inactive. The selection starts
	/// from the save data until the screens set it.
	/// </summary>
	private void Awake()
	{
		defaultScale = transform.localScale;

		labelCup = CalriVel.GetChildByName(gameObject, "LabelCup").GetComponent<UILabel>();
		labelLevel = CalriVel.GetChildByName(gameObject, "LabelLevel").GetComponent<UILabel>();
		labelBoat = CalriVel.GetChildByName(gameObject, "LabelBoat").GetComponent<UILabel>();
		labelChar = CalriVel.GetChildByName(gameObject, "LabelChar").GetComponent<UILabel>();
		labelOpponent = CalriVel.GetChildByName(gameObject, "LabelOpponent").GetComponent<UILabel>();

		UIEventListener.Get(CalriVel.GetChildByName(gameObject, "ButtonStart")).onClick += OnClickStart;
		UIEventListener.Get(CalriVel.GetChildByName(gameObject, "ButtonBack")).onClick += OnClickBack;

		PlayerSaveData playerSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
		boatID = playerSaveData.selectedBoatID;
		charID = playerSaveData.selectedCharacterID;
		cupID = Singleton<LeagueManager>.SharedInstance().GetSelectedCup();
	}

	public void SetBoat(BoatConfig.BoatID boatID)
	{
		this.boatID = boatID;
	}

	public void SetChar(CharacterConfig.CharacterID charID)
	{
		this.charID = charID;
	}

	public void SetCup(CupConfig.CupID cupID)
	{
		this.cupID = cupID;
	}

	public void Init()
	{
		levelLoadStarted = false;

		LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
		LevelManager levelManager = Singleton<LevelManager>.SharedInstance();
		ItemManager itemManager = Singleton<ItemManager>.SharedInstance();

		labelCup.text = leagueManager.GetCupConfig(cupID).cupName;
		labelLevel.text = levelManager.GetLevelConfig(levelManager.GetCurrentCupLevel(cupID)).levelName;
		labelBoat.text = galrerel.Language.Get(itemManager.GetItemConfig(boatID).itemNameMacro);
		labelChar.text = galrerel.Language.Get(itemManager.GetItemConfig(charID).itemNameMacro);
		labelOpponent.text = leagueManager.GetCurrentNPCOpponent(cupID).playerName;
	}

	/// <summary>
	/// Sprites inside the popup are drawn in the UI layer, above the menu scene.
	/// </summary>
	public void FixSortingLayers()
	{
		CalriVel.SetSortingLayerNameRecursively(gameObject, "UI");
	}

	public void OnClickStart(GameObject go)
	{
		if (levelLoadStarted)
			return;

		levelLoadStarted = true;
		Singleton<LeagueManager>.SharedInstance().SetSelectedCup(cupID);
		Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
		Singleton<PopupManager>.SharedInstance().ShowSceneTransitionOverlay();
		Singleton<LevelManager>.SharedInstance().LoadLevel(Singleton<LevelManager>.SharedInstance().GetCurrentCupLevel(cupID));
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

	/// <summary>
	/// Kept for the next start instead of destroyed; only the scale its fade-out left is undone,
	/// because FadeInPopup takes the current scale as the target.
	/// </summary>
	protected override void OnDestroyPopup()
	{
		transform.localScale = defaultScale;
	}
}
