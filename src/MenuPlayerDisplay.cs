/*
 * Shows the counts of gold, silver and bronze trophies from the league manager in three labels.
 * They are filled at Start and again whenever UpdateTrophyCount is called. FadeIn wobbles the
 * panel in; FadeOut slides it to x = −400, opposite to the money panel's +400.
 */
using UnityEngine;


public class MenuPlayerDisplay : MonoBehaviour
{
    private UILabel labelTrophyGold = null;
    private UILabel labelTrophySilver = null;
    private UILabel labelTrophyBronze = null;

    private UISprite box = null;

    void Awake()
    {
        this.labelTrophyGold = CalriVel.GetChildByName(this.gameObject, "LabelTrophyGold").GetComponent<UILabel>();
        this.labelTrophySilver = CalriVel.GetChildByName(this.gameObject, "LabelTrophySilver").GetComponent<UILabel>();
        this.labelTrophyBronze = CalriVel.GetChildByName(this.gameObject, "LabelTrophyBronze").GetComponent<UILabel>();
    }

    void Start()
    {
        this.UpdateTrophyCount();
    }

    /// <summary>
    /// Relies on the labels cached in Awake; Start makes sure the first fill happens after that.
    /// </summary>
    public void UpdateTrophyCount()
    {
        SaveDataContainer sdc = Singleton<UserProfile>.SharedInstance().GetSaveData();
        LeagueManager lm = Singleton<LeagueManager>.SharedInstance();

        this.labelTrophyGold.text = lm.GetTrophyCount(LeagueManager.Trophy.GOLD).ToString();
        this.labelTrophySilver.text = lm.GetTrophyCount(LeagueManager.Trophy.SILVER).ToString();
        this.labelTrophyBronze.text = lm.GetTrophyCount(LeagueManager.Trophy.BRONZE).ToString();
    }

    public void FadeIn(float duration)
    {
        AnimWobble.StartAnimation(this.gameObject, Vector3.zero, duration);
    }

    public void FadeOut(float duration)
    {
        TweenPosition.Begin(this.gameObject, duration, new Vector3(-400f, 0f, 0f));
    }
}
