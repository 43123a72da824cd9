using UnityEngine;

/// <summary>
/// Tutorial hint shown as a popup. The hint counts as finished as soon as the popup is created, so
/// callers that check it on every hit or combo step open it only once. Inside a running level the
/// game is paused while it is shown.
/// </summary>
public class TutorialPopup : PopupBase
{
	private IPopupEventListener popupEventReceiver;

	private TutorialHintPopup tutorialHint;

	private GameObject buttonClose;

	private bool pausedLevel;

	/// <summary>
	/// The common tutorial popup; its text key is built from the hint id, e.g. T_TUTORIAL_POPUP_DEATH.
	/// </summary>
	public static TutorialPopup Create(TutorialHint.HintID hintID)
	{
		GameObject gameObject = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_Tutorial");
		gameObject = Object.Instantiate(gameObject);
		TutorialPopup popup = gameObject.GetComponent<TutorialPopup>();
		popup.Init(hintID);
		CalriVel.GetChildByName(popup.gameObject, "LabelText").GetComponent<UILabel>().text = galrerel.Language.Get("T_TUTORIAL_" + hintID);
		return popup;
	}

	/// <summary>
	/// A level's own tutorial popup prefab, which carries its text and its hint id.
	/// </summary>
	public static TutorialPopup Create(GameObject prefab)
	{
		GameObject gameObject = Object.Instantiate(prefab);
		TutorialPopup popup = gameObject.GetComponent<TutorialPopup>();
		popup.Init(popup.tutorialHint.hintID);
		return popup;
	}

	private void Awake()
	{
		tutorialHint = GetComponent<TutorialHintPopup>();
		buttonClose = CalriVel.GetChildByName(base.gameObject, "ButtonClose");
		UIEventListener.Get(buttonClose).onClick += OnClickCloseButton;
		// Only a level in play is paused; the results screen and the menus keep running.
		LevelController levelController = LevelController.instance;
		if (Singleton<LevelManager>.SharedInstance().isInLevel && levelController != null && !levelController.isPaused && !levelController.levelresultsStarted)
		{
			pausedLevel = true;
			levelController.SetPause(true);
		}
	}

	private void Init(TutorialHint.HintID hintID)
	{
		tutorialHint.hintID = hintID;
		tutorialHint.SetIsFinished();
	}

	public void SetEventReceiver(IPopupEventListener popupEventReceiver)
	{
		this.popupEventReceiver = popupEventReceiver;
	}

	/// <summary>
	/// Closing is the only choice and is reported as a decline, which is what listeners wait for.
	/// </summary>
	public void OnClickCloseButton(GameObject go)
	{
		UIEventListener.Get(buttonClose).onClick -= OnClickCloseButton;
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
		// A popup still open underneath keeps the level paused.
		if (pausedLevel && Singleton<PopupManager>.SharedInstance().GetPopupsActiveCount() == 0)
		{
			LevelController.instance.SetPause(false);
		}
		if (popupEventReceiver != null)
		{
			popupEventReceiver.OnPopupEvent(this, PopupEventState.DECLINE_CLICKED);
		}
	}

	public override void OnBackEvent()
	{
		base.OnBackEvent();
		OnClickCloseButton(null);
	}
}
