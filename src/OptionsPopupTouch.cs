/*
 * Runs the touch-input options popup, which is loaded from a prefab and has its buttons and volume
 * sliders wired in Awake. Start shows either the player-name button or the online-achievements
 * button, depending on whether a level is running. One frame later it loads the saved volumes into
 * the sliders. Slider changes reach the user profile only after that load. Closing saves the save
 * data and then fades the popup out.
 */
using System.Collections;
using galrerel;
using UnityEngine;

public class OptionsPopupTouch : PopupBase
{
	private PlayerSaveData playerSaveData;

	private GameObject buttonChangePlayername;

	private GameObject buttonOnlineAchievements;

	private UISlider sliderSFX;

	private UISlider sliderMusic;

	/// <summary>
	/// Stays false until the saved volumes are in the sliders, so the onChange handlers do not
	/// write setup changes back to the profile.
	/// </summary>
	private bool initialSliderValuesSet;

	/// <summary>
	/// Set for 1.5 seconds after a disclaimer click so that repeated taps cannot queue several info
	/// dialogs.
	/// </summary>
	private bool infoButtonBlocked;

	public static OptionsPopupTouch Create()
	{
		GameObject original = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_Options_Touch");
		// The prefab must carry this component, or GetComponent returns null.
		original = Object.Instantiate(original);
		return original.GetComponent<OptionsPopupTouch>();
	}

	private void Awake()
	{
		playerSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
		GameObject childByName = CalriVel.GetChildByName(base.gameObject, "ButtonDisclaimer");
		UIEventListener.Get(childByName).onClick += OnClickDisclaimer;
		buttonChangePlayername = CalriVel.GetChildByName(base.gameObject, "ButtonChangePlayername");
		UIEventListener.Get(buttonChangePlayername).onClick += OnClickChangePlayername;
		buttonOnlineAchievements = CalriVel.GetChildByName(base.gameObject, "ButtonOnlineAchievements");
		UIEventListener.Get(buttonOnlineAchievements).onClick += OnClickOnlineAchievements;
		GameObject childByName2 = CalriVel.GetChildByName(base.gameObject, "ButtonBack");
		UIEventListener.Get(childByName2).onClick += OnClickBack;
		sliderSFX = CalriVel.GetChildByName(base.gameObject, "SliderSFX").GetComponent<UISlider>();
		EventDelegate.Add(sliderSFX.onChange, OnSliderSFXChanged);
		sliderMusic = CalriVel.GetChildByName(base.gameObject, "SliderMusic").GetComponent<UISlider>();
		EventDelegate.Add(sliderMusic.onChange, OnSliderMusicChanged);
	}

	private void Start()
	{
		UpdateVibrationButton();
		// The flag is cleared before the coroutine starts so that any slider change fired in
		// between is ignored.
		initialSliderValuesSet = false;
		StartCoroutine(CoroutineSetInitialSliderValuesNextFrame());
		// Exactly one of these two buttons is active, because the achievements check is the
		// negation of the player-name check.
		buttonOnlineAchievements.gameObject.SetActive(GetOnlineAchievementsAvailable());
		buttonChangePlayername.gameObject.SetActive(GetChangePlayernameAvailable());
		if (!GetChangePlayernameAvailable() && !GetOnlineAchievementsAvailable() && !GetVibrationAvailable())
		{
			Transform transform = CalriVel.GetChildByName(base.gameObject, "ElementsParent").transform;
			transform.localPosition = new Vector3(transform.localPosition.x + 50f, transform.localPosition.y, transform.localPosition.z);
		}
	}

	private IEnumerator CoroutineSetInitialSliderValuesNextFrame()
	{
		yield return null;
		sliderMusic.value = playerSaveData.musicVolume;
		sliderSFX.value = playerSaveData.sfxVolume;
		// Refreshes the slider visuals at once to match the values just assigned.
		sliderMusic.ForceUpdate();
		sliderSFX.ForceUpdate();
		initialSliderValuesSet = true;
	}

	public void OnClickVibration(GameObject go)
	{
	}

	public void OnClickDisclaimer(GameObject go)
	{
		if (!infoButtonBlocked)
		{
			StartCoroutine(CoroutineBlockInfoButton(1.5f));
			DialogManager.Instance.RequestDialog(DialogManager.RequestType.DIALOG_REQUEST_TYPE_DEFAULT, "mnDialogInfo0");
		}
	}

	private IEnumerator CoroutineBlockInfoButton(float duration)
	{
		infoButtonBlocked = true;
		// Real time is used so that the block lasts 1.5 seconds even when Time.timeScale is zero
		// or scaled.
		float endTime = Time.realtimeSinceStartup + duration;
		while (endTime > Time.realtimeSinceStartup)
		{
			yield return null;
		}
		infoButtonBlocked = false;
	}

	public void OnClickChangePlayername(GameObject go)
	{
		// Checked again at click time because isInLevel may have changed since Start set the
		// button's visibility.
		if (GetChangePlayernameAvailable())
		{
			Singleton<PopupManager>.SharedInstance().FadeInPopup(ChangePlayernamePopup.Create(), false);
		}
	}

	public void OnClickOnlineAchievements(GameObject go)
	{
		Singleton<GlobalSocialGamingManager>.SharedInstance().ShowOnlineAchievements();
	}

	public void OnClickBack(GameObject go)
	{
		// Saves before fading out, so that volume changes made through the sliders are persisted.
		Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
	}

	public void OnSliderSFXChanged()
	{
		if (initialSliderValuesSet)
		{
			Singleton<UserProfile>.SharedInstance().SetSFXVolume(sliderSFX.value, true);
		}
	}

	public void OnSliderMusicChanged()
	{
		if (initialSliderValuesSet)
		{
			Singleton<UserProfile>.SharedInstance().SetMusicVolume(sliderMusic.value);
		}
	}

	private void UpdateVibrationButton()
	{
	}

	public static bool GetChangePlayernameAvailable()
	{
		// True only while no level is running.
		return !Singleton<LevelManager>.SharedInstance().isInLevel;
	}

	public static bool GetVibrationAvailable()
	{
		return false;
	}

	public static bool GetOnlineAchievementsAvailable()
	{
		return !GetChangePlayernameAvailable();
	}

	private void OnInputDeviceChanged()
	{
		// Opens the controller variant on top of this popup; the touch popup itself is not faded
		// out here.
		if (Singleton<DFLControllerManager>.SharedInstance().UsingController())
		{
			Singleton<PopupManager>.SharedInstance().FadeInPopup(OptionsPopupController.Create(), true);
		}
	}

	public override void OnBackEvent()
	{
		base.OnBackEvent();
		// The back event takes the same save-and-close path; null is passed because OnClickBack
		// ignores its argument.
		OnClickBack(null);
	}
}
