using UnityEngine;

/// <summary>
/// Entry to the online achievements and leaderboards of the platform's social gaming service.
/// </summary>
public class SocialPopup : PopupBase
{
    public static SocialPopup Create()
    {
        GameObject go = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_Social");
        go = Instantiate(go) as GameObject;
        return go.GetComponent<SocialPopup>();
    }

    private void Awake()
    {
        GameObject buttonAchievements = CalriVel.GetChildByName(gameObject, "ButtonAchievements");
        UIEventListener.Get(buttonAchievements).onClick += new UIEventListener.VoidDelegate(OnClickAchievements);

        GameObject buttonLeaderboards = CalriVel.GetChildByName(gameObject, "ButtonLeaderboards");
        UIEventListener.Get(buttonLeaderboards).onClick += new UIEventListener.VoidDelegate(OnClickLeaderboards);

        GameObject buttonBack = CalriVel.GetChildByName(gameObject, "ButtonBack");
        UIEventListener.Get(buttonBack).onClick += new UIEventListener.VoidDelegate(OnClickBack);
    }

    public void OnClickAchievements(GameObject go)
    {
        Singleton<GlobalSocialGamingManager>.SharedInstance().ShowOnlineAchievements();
    }

    /// <summary>
    /// The board selection goes on top; this popup stays below and comes back when it closes.
    /// </summary>
    public void OnClickLeaderboards(GameObject go)
    {
        Singleton<PopupManager>.SharedInstance().FadeInPopup(OnlineLeaderboardSelectionPopup.Create(), false);
    }

    public void OnClickBack(GameObject go)
    {
        PopupManager.SharedInstance().FadeOutPopup(this, true);
    }

    public override void OnBackEvent()
    {
        base.OnBackEvent();
        OnClickBack(null);
    }
}
