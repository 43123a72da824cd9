/*
 * Controller version of the options popup. It handles music and SFX volume sliders driven by the
 * stick, plus disclaimer, name-change, online-achievement and back buttons. Saved volumes are
 * copied into the sliders one frame after Start; slider changes reach the user profile only after
 * that. Each frame, Update nudges the slider of whichever volume button is selected, using real
 * time. When input switches away from a controller, the touch options popup is opened. Going back
 * saves the profile.
 */
using System.Collections; // Used for yield
using UnityEngine; // Used for all scripting related classes

public class OptionsPopupController : PopupBase
{
    private PlayerSaveData playerSaveData;

    private DFLButtonController buttonMusicVolume;
    private DFLButtonController buttonSFXVolume;

    private DFLButtonController buttonDisclaimer;

    private DFLButtonController buttonChangePlayername;

    private DFLButtonController buttonOnlineAchievements;

    private UISlider sliderSFX;
    private UISlider sliderMusic;

    private UILabel labelVibrationOnOff;

    /// <summary>
    /// False until the saved volumes have been copied into the sliders. It stops the onChange
    /// callbacks from writing slider defaults into the profile.
    /// </summary>
    private bool initialSliderValuesSet;

    /// <summary>
    /// Real time of the previous Update; 0 means no frame has been measured yet.
    /// </summary>
    private float lastUpdateTime;

    public static OptionsPopupController Create()
    {
        GameObject go = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_Options_Controller");
        go = Instantiate(go) as GameObject;
        return go.GetComponent<OptionsPopupController>();
    }

    private void Awake()
    {
        playerSaveData = UserProfile.SharedInstance().GetSaveData().playerSaveData;

        buttonMusicVolume = CalriVel.GetChildByName(gameObject, "ButtonMusicVolume").GetComponent<DFLButtonController>();
        buttonSFXVolume = CalriVel.GetChildByName(gameObject, "ButtonSFXVolume").GetComponent<DFLButtonController>();

        buttonDisclaimer = CalriVel.GetChildByName(gameObject, "ButtonDisclaimer").GetComponent<DFLButtonController>();
        UIEventListener.Get(buttonDisclaimer.gameObject).onClick += new UIEventListener.VoidDelegate(OnClickDisclaimer);

        buttonChangePlayername = CalriVel.GetChildByName(gameObject, "ButtonChangePlayername").GetComponent<DFLButtonController>();
        UIEventListener.Get(buttonChangePlayername.gameObject).onClick += new UIEventListener.VoidDelegate(OnClickChangePlayername);

        buttonOnlineAchievements = CalriVel.GetChildByName(gameObject, "ButtonOnlineAchievements").GetComponent<DFLButtonController>();
        UIEventListener.Get(buttonOnlineAchievements.gameObject).onClick += new UIEventListener.VoidDelegate(OnClickOnlineAchievements);
        string onlineAchievementButtonDescription = galrerel.Language.Get("T_CONTROLLER_ONLINE_ACHIEVEMENTS_GOOGLE");
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            onlineAchievementButtonDescription = galrerel.Language.Get("T_CONTROLLER_ONLINE_ACHIEVEMENTS_APPLE");
        }
        buttonOnlineAchievements.SetControllerButtonDescription(onlineAchievementButtonDescription);

        GameObject buttonBack = CalriVel.GetChildByName(gameObject, "ButtonBack");
        UIEventListener.Get(buttonBack).onClick += new UIEventListener.VoidDelegate(OnClickBack);

        sliderSFX = CalriVel.GetChildByName(gameObject, "SliderSFX").GetComponent<UISlider>();
        EventDelegate.Add(sliderSFX.onChange, OnSliderSFXChanged);
        sliderMusic = CalriVel.GetChildByName(gameObject, "SliderMusic").GetComponent<UISlider>();
        EventDelegate.Add(sliderMusic.onChange, OnSliderMusicChanged);
    }

    private void Start()
    {
        UpdateVibrationButton();

        initialSliderValuesSet = false;
        // Values are applied a frame later from the coroutine. The flag is cleared first so the
        // onChange calls fired while setting them are ignored.
        StartCoroutine(CoroutineSetInitialSliderValuesNextFrame());

        // show/hide online achievements for the platforms who doesn't support this feature
        buttonOnlineAchievements.gameObject.SetActive(OptionsPopupTouch.GetOnlineAchievementsAvailable());

        // show/hide changing playername feature
        buttonChangePlayername.gameObject.SetActive(OptionsPopupTouch.GetChangePlayernameAvailable());
        UpdateControllerNavigation();
    }

    public override void OnFadeInDone()
    {
        // Focus moves to the music button only while firstFadeInDone is false; it is checked
        // before the base call.
        if (!firstFadeInDone)
        {
            Singleton<DFLControllerManager>.SharedInstance().SetFocus(buttonMusicVolume);
        }

        base.OnFadeInDone();
    }

    private IEnumerator CoroutineSetInitialSliderValuesNextFrame()
    {
        yield return null;
        sliderMusic.value = playerSaveData.musicVolume;
        sliderSFX.value = playerSaveData.sfxVolume;
        sliderMusic.ForceUpdate();
        sliderSFX.ForceUpdate();
        // From here on, slider changes are written to the user profile.
        initialSliderValuesSet = true;
    }

    public void OnClickVibration(GameObject go)
    {
    }

    public void OnClickDisclaimer(GameObject go)
    {
        galrerel.DialogManager.Instance.RequestDialog(galrerel.DialogManager.RequestType.DIALOG_REQUEST_TYPE_DEFAULT, "mnDialogInfo0");
    }

    public void OnClickChangePlayername(GameObject go)
    {
        // show popup, dont disable while the popup is visible
        Singleton<PopupManager>.SharedInstance().FadeInPopup(ChangePlayernamePopup.Create(), false);
    }

    public void OnClickOnlineAchievements(GameObject go)
    {
        Singleton<GlobalSocialGamingManager>.SharedInstance().ShowOnlineAchievements();
    }

    public void OnClickBack(GameObject go)
    {
        // Saves before closing so volume changes made through the sliders are kept.
        UserProfile.SharedInstance().GetSaveData().Save();
        PopupManager.SharedInstance().FadeOutPopup(this, true);
    }

    public void OnSliderSFXChanged()
    {
        if (initialSliderValuesSet)
        {
            UserProfile.SharedInstance().SetSFXVolume(sliderSFX.value, true);
        }
    }

    public void OnSliderMusicChanged()
    {
        if (initialSliderValuesSet)
        {
            UserProfile.SharedInstance().SetMusicVolume(sliderMusic.value);
        }
    }

    private void UpdateVibrationButton()
    {
    }

    /// <summary>
    /// Links up/down navigation around buttons that may be hidden. Without vibration, the name
    /// button is preferred, and failing that the achievements button, as the neighbour below SFX.
    /// In every other case SFX links to the disclaimer, e.g. with vibration available the last
    /// branch runs.
    /// </summary>
    private void UpdateControllerNavigation()
    {
        bool vibrationAvailable = OptionsPopupTouch.GetVibrationAvailable();
        bool changePlayernameAvailable = OptionsPopupTouch.GetChangePlayernameAvailable();
        bool onlineAchievementsAvailable = OptionsPopupTouch.GetOnlineAchievementsAvailable();

        if (!vibrationAvailable && changePlayernameAvailable)
        {
            buttonChangePlayername.nextUp = buttonSFXVolume.gameObject;
            buttonSFXVolume.nextDown = buttonChangePlayername.gameObject;
        }
        else if (!vibrationAvailable && onlineAchievementsAvailable)
        {
            buttonSFXVolume.nextDown = buttonOnlineAchievements.gameObject;
            buttonDisclaimer.nextUp = buttonOnlineAchievements.gameObject;
        }
        else
        {
            buttonSFXVolume.nextDown = buttonDisclaimer.gameObject;
            buttonDisclaimer.nextUp = buttonSFXVolume.gameObject;
        }
    }

    private void Update()
    {
        // Real time is used so the sliders still move if the game's time scale is 0.
        float deltaTime = Time.realtimeSinceStartup - lastUpdateTime;

        // On the first frame there is no previous time, so the step is forced to 0 instead of the
        // full time since startup.
        if (lastUpdateTime == 0)
        {
            deltaTime = 0;
        }

        lastUpdateTime = Time.realtimeSinceStartup;

        if (buttonSFXVolume.isSelected)
        {
            // Speed is one slider unit per second at full tilt, e.g. direction 1.0 over 0.5 s
            // raises the value by 0.5.
            sliderSFX.value += 1.0f * deltaTime * GetCurrentDirection();
        }
        else if (buttonMusicVolume.isSelected)
        {
            sliderMusic.value += 1.0f * deltaTime * GetCurrentDirection();
        }
    }

    /// <summary>
    /// Returns the horizontal stick value unchanged when its magnitude is at least 0.75, otherwise
    /// 0. For example, -0.8 is returned as -0.8, and 0.6 gives 0.
    /// </summary>
    private float GetCurrentDirection()
    {
        const float DEADZONE = 0.75f;

        float direction = DFLInputWrapper.GetInputX(Singleton<DFLControllerManager>.SharedInstance().GetActiveController(), true);

        if (direction >= DEADZONE || direction <= -DEADZONE)
        {
            return direction;
        }
        else
        {
            return 0;
        }
    }

    private void OnInputDeviceChanged()
    {
        if (!Singleton<DFLControllerManager>.SharedInstance().UsingController())
        {
            // Switching to touch or mouse input opens the touch version of the options.
            Singleton<PopupManager>.SharedInstance().FadeInPopup(OptionsPopupTouch.Create(), true);
        }
    }

    public override void OnBackEvent()
    {
        base.OnBackEvent();
        OnClickBack(null);
    }
}
