/*
 * Asks the player whether analytics may be used, stores that answer and that the question was
 * shown in the player save data, and then fades in the player-name popup; the back button counts
 * as declining.
 */
using UnityEngine;

public class AnalyticsPopup : PopupBase
{
	private PlayerSaveData playerSaveData;

	public static AnalyticsPopup Create()
	{
		GameObject gameObject = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_Analytics");
		gameObject = Object.Instantiate(gameObject);
		return gameObject.GetComponent<AnalyticsPopup>();
	}

	private void Awake()
	{
		playerSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
		GameObject childByName = CalriVel.GetChildByName(base.gameObject, "ButtonOk");
		UIEventListener.Get(childByName).onClick += OnClickOk;
		GameObject childByName2 = CalriVel.GetChildByName(base.gameObject, "ButtonCancel");
		UIEventListener.Get(childByName2).onClick += OnClickCancel;
	}

	public void OnClickOk(GameObject go)
	{
		// Analytics is initialised only on acceptance, while declining sets the same two flags
		// without initialising anything.
		GlobalAnalyticsManager.Init();
		playerSaveData.analyticsEnabledByUser = true;
		playerSaveData.analyticsQuestionWasShown = true;
		ShowPlayernameInputPopup();
	}

	public void OnClickCancel(GameObject go)
	{
		playerSaveData.analyticsEnabledByUser = false;
		playerSaveData.analyticsQuestionWasShown = true;
		ShowPlayernameInputPopup();
	}

	public void ShowPlayernameInputPopup()
	{
		Singleton<PopupManager>.SharedInstance().FadeInPopup(ChangePlayernamePopup.Create(), true);
	}

	public override void OnBackEvent()
	{
		base.OnBackEvent();
		// OnClickCancel ignores its argument, so null is passed here.
		OnClickCancel(null);
	}
}
