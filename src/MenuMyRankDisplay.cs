/*
 * Shows the local player's league rank row for one cup. Awake tints the frame and the row's boxes,
 * and SetCup fills the child MenuRankItem with the local player's rank and weight for that cup.
 * UpdateDisplay takes the cup from the carousel item selected on the linked screen and does
 * nothing when either the screen or the selection is null.
 */
using UnityEngine;


public class MenuMyRankDisplay : MonoBehaviour
{
    //==================================================================================================================
    // public data members
    //==================================================================================================================
    public MenuScreenSelectScenario menuScreenSelectCup { get; set; }

    //==================================================================================================================
    // private data members
    //==================================================================================================================
    private MenuRankItem myRankItem = null;

    //==================================================================================================================
    // private methods
    //==================================================================================================================
    void Awake()
    {
        // The boxes colored below are the same ones that MenuRankItem.Init colors again. These
        // NextMatchItemBox colors therefore show only until the first SetCup.
        this.myRankItem = CalriVel.GetChildByName(this.gameObject, "MyRankItem").GetComponent<MenuRankItem>();

        CalriVel.GetChildByName(this.gameObject, "Box").GetComponent<UISprite>().color = GameConfig.SpriteColor.NextMatchBox;

        Color c = GameConfig.SpriteColor.NextMatchItemBox;
        CalriVel.GetChildByName(myRankItem.gameObject, "RankParent").GetComponent<UISprite>().color = c;
        CalriVel.GetChildByName(myRankItem.gameObject, "PlayerNameParent").GetComponent<UISprite>().color = c;
        CalriVel.GetChildByName(myRankItem.gameObject, "WeightParent").GetComponent<UISprite>().color = c;
    }

    //==================================================================================================================
    // public methods
    //==================================================================================================================
    public void UpdateDisplay()
    {
        if (this.menuScreenSelectCup != null)
        {
            CarouselItemLevel cil = this.menuScreenSelectCup.GetSelectedCarouselItem();
            if (cil != null)
            {
                this.SetCup((CupConfig.CupID)cil.cupID);
            }
        }
    }

    public void SetCup(CupConfig.CupID cupID)
    {
        SaveDataContainer sd = Singleton<UserProfile>.SharedInstance().GetSaveData();
        LeagueManager lm = Singleton<LeagueManager>.SharedInstance();

        PlayerConfig pc = sd.playerSaveData.leaguePlayerConfig;
        // Passing true makes Init give the boxes the "me" color, because the row is always the
        // local player.
        this.myRankItem.Init(pc.playerID, lm.GetLocalPlayerRank(cupID), sd.leagueSaveData.GetWeight(cupID, pc.playerID), true);

        // we don't have any previous rank info when the app starts 
        this.myRankItem.iconChanges.GetComponent<UISprite>().alpha = 0;

        // Before any match of this cup has been played, the numeric rank is replaced by "(-)".
        if (Singleton<LevelManager>.SharedInstance().GetPlayedCupMatchesCount(cupID) <= 0)
        {
            this.myRankItem.SetLabelRank("(-)");
        }
    }
}
