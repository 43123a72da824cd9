/*
 * Lets the player open one of two online leaderboards, gold trophies or fish weight, through the
 * social gaming manager. The title is chosen per platform in Awake. UpdateButtons sets button
 * focus and colors for controller or touch input. It runs on start, after the fade-in, and when
 * the input device changes.
 */
using System.Collections.Generic; // Used for list definition
using UnityEngine; // Used for all scripting related classes

public class OnlineLeaderboardSelectionPopup : PopupBase
{
    private DFLButtonController buttonLeaderboardGoldTrophys;
    private DFLButtonController buttonLeaderboardCaughtFish;

    public static OnlineLeaderboardSelectionPopup Create()
    {
        GameObject go = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_Leaderboard");
        go = Instantiate(go) as GameObject;
        OnlineLeaderboardSelectionPopup olsp = go.GetComponent<OnlineLeaderboardSelectionPopup>();
        return olsp;
    }

    private void Awake()
    {
        GameObject buttonBack = CalriVel.GetChildByName(gameObject, "ButtonBack");
        UIEventListener.Get(buttonBack).onClick += new UIEventListener.VoidDelegate(OnClickBack);

        buttonLeaderboardGoldTrophys = CalriVel.GetChildByName(gameObject, "ButtonLeaderboardGoldTrophys").GetComponent<DFLButtonController>();
        UIEventListener.Get(buttonLeaderboardGoldTrophys.gameObject).onClick += new UIEventListener.VoidDelegate(OnClickLeaderboardGoldTrophys);

        buttonLeaderboardCaughtFish = CalriVel.GetChildByName(gameObject, "ButtonLeaderboardCaughtFish").GetComponent<DFLButtonController>();
        UIEventListener.Get(buttonLeaderboardCaughtFish.gameObject).onClick += new UIEventListener.VoidDelegate(OnClickLeaderboardCaughtFish);

        UILabel labelTitle = CalriVel.GetChildByName(gameObject, "LabelTitle").GetComponent<UILabel>();
        // Platforms other than Android and iPhone keep the title text from the prefab.
        if (Application.platform == RuntimePlatform.Android)
        {
            labelTitle.text = galrerel.Language.Get("T_CONTROLLER_ONLINE_LEADERBOARDS_GOOGLE");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            labelTitle.text = galrerel.Language.Get("T_CONTROLLER_ONLINE_LEADERBOARDS_APPLE");
        }
    }

    /// <summary>
    /// Awake has already looked up both buttons, so UpdateButtons can use them here.
    /// </summary>
    public void Start()
    {
        UpdateButtons();
    }

    public void OnClickBack(GameObject go)
    {
        PopupManager.SharedInstance().FadeOutPopup(this, true);
    }

    public void OnClickLeaderboardGoldTrophys(GameObject go)
    {
        GlobalSocialGamingManager.SharedInstance().ShowOnlineLeaderboard(GlobalSocialGamingManager.LeaderboadId.GOLD_TROPHY);
    }

    public void OnClickLeaderboardCaughtFish(GameObject go)
    {
        GlobalSocialGamingManager.SharedInstance().ShowOnlineLeaderboard(GlobalSocialGamingManager.LeaderboadId.FISH_WEIGHT);
    }

    public override void OnFadeInDone()
    {
        base.OnFadeInDone();
        UpdateButtons();
    }

    /// <summary>
    /// Same refresh as on start and fade-in, so the button focus and colors follow the current
    /// input device.
    /// </summary>
    private void OnInputDeviceChanged()
    {
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        // With a controller, focus and highlight start on the gold-trophy button. Otherwise, both
        // buttons get white as their unselected color.
        if (Singleton<DFLControllerManager>.SharedInstance().UsingController())
        {
            Singleton<DFLControllerManager>.SharedInstance().SetFocus(buttonLeaderboardGoldTrophys);

            buttonLeaderboardGoldTrophys.SetHighlighted(true);
            buttonLeaderboardCaughtFish.SetHighlighted(false);
        }
        else
        {
            buttonLeaderboardGoldTrophys.SetUnselectedColor(Color.white);
            buttonLeaderboardCaughtFish.SetUnselectedColor(Color.white);
        }
    }

    public override void OnBackEvent()
    {
        base.OnBackEvent();
        OnClickBack(null);
    }
}
