using UnityEngine;

/// <summary>
/// Shown over a level that the caller has already paused. Resume lifts the pause once no popup is
/// left; quit ends the level as lost, which leads to the results.
/// </summary>
public class PausePopup : PopupBase
{
	private GameObject buttonResume;
	private GameObject buttonQuit;

	public static PausePopup Create()
	{
		GameObject go = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_Pause");
		go = Instantiate(go);
		return go.GetComponent<PausePopup>();
	}

	private void Awake()
	{
		buttonResume = CalriVel.GetChildByName(gameObject, "ButtonResume");
		UIEventListener.Get(buttonResume).onClick += OnClickResume;

		buttonQuit = CalriVel.GetChildByName(gameObject, "ButtonQuit");
		UIEventListener.Get(buttonQuit).onClick += OnClickQuit;
	}

	public void OnClickResume(GameObject go)
	{
		UnhookButtons();
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
		if (Singleton<PopupManager>.SharedInstance().GetPopupsActiveCount() == 0)
		{
			LevelController.instance.SetPause(false);
		}
	}

	public void OnClickQuit(GameObject go)
	{
		UnhookButtons();
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
		LevelController.instance.SetPause(false);
		LevelController.instance.OnLevelFinished(false, false);
	}

	/// <summary>
	/// A second click during the fade-out must not resume or quit again.
	/// </summary>
	private void UnhookButtons()
	{
		UIEventListener.Get(buttonResume).onClick -= OnClickResume;
		UIEventListener.Get(buttonQuit).onClick -= OnClickQuit;
	}

	/// <summary>
	/// Back resumes, as it opened the popup.
	/// </summary>
	public override void OnBackEvent()
	{
		base.OnBackEvent();
		OnClickResume(null);
	}
}
