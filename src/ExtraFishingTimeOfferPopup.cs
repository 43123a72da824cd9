/*
 * Offers extra fishing time in exchange for watching an ad, with a countdown bar that starts once
 * the fade-in ends. Accepting, cancelling, the back event, or the timer running out all end in
 * ClosePopup, which acts only once. The declined flag set on the way decides whether the listener
 * gets DECLINE_CLICKED after the fade-out.
 */
using System.Collections; // Used for yield
using UnityEngine; // Used for all scripting related classes
using miberen;
using galrerel;

public class ExtraFishingTimeOfferPopup : PopupBase
{
    [SerializeField]
    private float countDownTime = 10.0f;

    private UISprite timerBar;
    private UILabel timeValue;
    /// <summary>
    /// Set by the first ClosePopup call. It makes later close requests do nothing and ends the
    /// countdown loop.
    /// </summary>
    private bool finished;
    private float timer;

    private GameObject buttonOk;
    private GameObject buttonCancel;

    /// <summary>
    /// Set by Init after Instantiate, so it is still null while Awake runs.
    /// </summary>
    private IPopupEventListener popupEventReceiver;

    /// <summary>
    /// Read in OnFadeOutDone to decide whether the listener is told the offer was declined.
    /// </summary>
    private bool declined;

    public static ExtraFishingTimeOfferPopup Create(IPopupEventListener receiver)
    {
        GameObject go = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_ExtraFishingTimeOffer");
        go = Instantiate(go) as GameObject;
        ExtraFishingTimeOfferPopup eftop = go.GetComponent<ExtraFishingTimeOfferPopup>();
        eftop.Init(receiver);
        return eftop;
    }

    public void Init(IPopupEventListener receiver)
    {
        this.popupEventReceiver = receiver;
    }

    private void Awake()
    {
        timerBar = transform.Find("Background/TimerBg/TimeProgressBar").GetComponent<UISprite>();
        timeValue = transform.Find("Background/Icon/ExtraTimeValueLabel").GetComponent<UILabel>();

        // Shows the reward percentage currently stored in the monetarization save data.
        timeValue.text = "+ " + UserProfile.SharedInstance().GetSaveData().monetarizationSaveData.interstitialTimeRewardValue + " % " + galrerel.Language.Get("T_WATCHADS_TIME_PERCENTAGE");

        buttonOk = CalriVel.GetChildByName(gameObject, "ButtonOk");
        UIEventListener.Get(buttonOk).onClick += new UIEventListener.VoidDelegate(OnClickOk);

        buttonCancel = CalriVel.GetChildByName(gameObject, "ButtonCancel");
        UIEventListener.Get(buttonCancel).onClick += new UIEventListener.VoidDelegate(OnClickCancel);

        timer = countDownTime;
        finished = false;
    }

    public override void OnFadeInDone()
    {
        base.OnFadeInDone();
        StartCoroutine(OfferCountDown());
    }

    /// <summary>
    /// Each frame reduces the timer by the frame time and sets the bar fill to timer /
    /// countDownTime, e.g. 2.5 s left of 10 gives 0.25. If time runs out before any close, it
    /// counts as a decline.
    /// </summary>
    private IEnumerator OfferCountDown()
    {
        while (!finished && timer > 0f)
        {
            yield return null;
            timer -= Time.deltaTime;
            timerBar.fillAmount = timer / countDownTime;
        }

        if (!finished)
        {
            declined = true;
            ClosePopup();
        }
    }

    public override void OnFadeOutDone(bool destroyOnFadeOutDone)
    {
        base.OnFadeOutDone(destroyOnFadeOutDone);
        // The decline is reported only after the fade-out ends, and only when a listener was
        // supplied.
        if (declined && popupEventReceiver != null)
        {
            popupEventReceiver.OnPopupEvent(this, PopupEventState.DECLINE_CLICKED);
        }
    }

    public void OnClickOk(GameObject go)
    {
        InterstitialManager.Instance.ShowInterstitial("mnRewardedInterstitialAdColonyTime0");
        // In the editor, the reward fields are written directly and the popup is marked declined.
        // Elsewhere, extra time is requested from the user profile and no decline is reported.
        if (Application.isEditor)
        {
            MonetarizationSaveData msd = UserProfile.SharedInstance().GetSaveData().monetarizationSaveData;
            msd.interstitialTimeRewardAvailable = true;
            msd.interstitialTimeRewardValue = 20f;
            declined = true;
        }
        else
        {
            declined = false;
            UserProfile.SharedInstance().SetExtraTimeRequested(true);
        }
        ClosePopup();
    }

    public void OnClickCancel(GameObject go)
    {
        declined = true;
        ClosePopup();
    }

    private void ClosePopup()
    {
        // The first caller unhooks both buttons and starts the fade-out; any later caller, such as
        // the countdown ending, is ignored.
        if (!finished)
        {
            finished = true;
            UIEventListener.Get(buttonOk).onClick -= new UIEventListener.VoidDelegate(OnClickOk);
            UIEventListener.Get(buttonCancel).onClick -= new UIEventListener.VoidDelegate(OnClickCancel);
            PopupManager.SharedInstance().FadeOutPopup(this, true);
        }
    }

    public override void OnBackEvent()
    {
        base.OnBackEvent();
        declined = true;
        ClosePopup();
    }
}
