/*
 * Renders one row of a league ranking: player name, weight, rank, a player-type icon, and an arrow
 * showing rank movement. Init must be called first, because it looks up every child widget the
 * other methods use, fills them and colors the row boxes. The highlight color is used only when
 * requested and the row belongs to the local player. ShowRankLabelAnimation updates and pulses the
 * rank label when the rank changed and plays a sound for the local player. It then always pops in
 * the arrow comparing the Init rank with the new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class MenuRankItem : MonoBehaviour
{
    private PlayerID playerID;
    private UILabel labelPlayerName;
    private UILabel labelWeight;
    private UILabel labelRank;
    private UISprite iconPlayerType;

    /// <summary>
    /// Set only by Init. ShowRankLabelAnimation does not update rank, so repeated calls keep
    /// comparing against the Init rank.
    /// </summary>
    private int weight = 0;
    private int rank = 0;

    /// <summary>
    /// Assigned in Init. MenuMyRankDisplay reads it to hide the arrow.
    /// </summary>
    public UISprite iconChanges { get; set; }

    public void Init(PlayerID playerID, int rank, int weight, bool highlightMyRank)
    {
        this.playerID = playerID;
        this.rank = rank;
        this.weight = weight;

        this.labelPlayerName = CalriVel.GetChildByName(this.gameObject, "LabelPlayerName").GetComponent<UILabel>();
        this.labelPlayerName.text = Singleton<LeagueManager>.SharedInstance().GetPlayerConfig(playerID).playerName;
        this.labelPlayerName.color = GameConfig.LabelColor.RankItemPlayerName;

        this.labelWeight = CalriVel.GetChildByName(this.gameObject, "LabelWeight").GetComponent<UILabel>();
        this.labelWeight.text = weight.ToString();
        this.labelWeight.color = GameConfig.LabelColor.RankItemStars;

        this.labelRank = CalriVel.GetChildByName(this.gameObject, "LabelRank").GetComponent<UILabel>();
        this.labelRank.text = rank.ToString() + ".";
        this.labelRank.color = GameConfig.LabelColor.RankItemRank;

        // A player type matching none of the three branches keeps the sprite the icon already had.
        this.iconPlayerType = CalriVel.GetChildByName(this.gameObject, "PlayerTypeIcon").GetComponent<UISprite>();
        // Local and remote players share one icon; NPCs show the desktop icon.
        if(playerID.playerType == PlayerID.PlayerType.LOCAL)
        {
            this.iconPlayerType.spriteName = "icon_league_player";
        }
        else if(playerID.playerType == PlayerID.PlayerType.NPC)
        {
            this.iconPlayerType.spriteName = "icon_league_desktop";
        }
        else if(playerID.playerType == PlayerID.PlayerType.REMOTE)
        {
            this.iconPlayerType.spriteName = "icon_league_player";
        }

        this.iconChanges = CalriVel.GetChildByName(this.gameObject, "ChangesIcon").GetComponent<UISprite>();

        Color c = GameConfig.SpriteColor.RankItemBoxesOp;
        PlayerID myPlayerId = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.leaguePlayerConfig.playerID;
        // The "me" color needs both the flag and a match with the saved local player ID.
        if (highlightMyRank && playerID.IsEqualTo(myPlayerId))
        {
            c = GameConfig.SpriteColor.RankItemBoxesMe;
        }
        CalriVel.GetChildByName(this.gameObject, "RankParent").GetComponent<UISprite>().color = c;
        CalriVel.GetChildByName(this.gameObject, "PlayerNameParent").GetComponent<UISprite>().color = c;
        CalriVel.GetChildByName(this.gameObject, "WeightParent").GetComponent<UISprite>().color = c;

        // The player-type box is optional in the row, so its color is applied only when it exists.
        GameObject boxObject = CalriVel.GetChildByName(this.gameObject, "PlayerTypeBox", false);
        if (boxObject != null)
        {
            boxObject.GetComponent<UISprite>().color = c;
        }
    }

    /// <summary>
    /// Changes only the label text; the weight field keeps its Init value.
    /// </summary>
    public void ShowWeightAnimation(int weightNew)
    {
        this.labelWeight.text = weightNew.ToString();
    }

    public void SetLabelRank(string s)
    {
        this.labelRank.text = s;
    }

    public void CenterLabelPosition()
    {
        // Moves the rank label to a fixed local position of (20, 0, 0).
        this.labelRank.transform.localPosition = new Vector3(20, 0, 0);
    }

    public void ShowRankLabelAnimation(int rankNew)
    {
        if (rankNew != this.rank)
        {
            this.labelRank.text = rankNew.ToString() + ".";

            // Pulse: the label scales up to 1.1 over 0.15 s, then after a 0.15 s delay the
            // coroutine scales it back to 1 over 0.30 s.
            TweenScale.Begin(this.labelRank.gameObject, 0.15f, new Vector3(1.1f, 1.1f, 0f));
            StartCoroutine(this.CoroutineScaleTo(this.labelRank.gameObject, 0.15f, 1f, 0.30f));

            if (this.playerID.IsEqualTo(Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.leaguePlayerConfig.playerID))
            {
                MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1f, null, 0f, "SFX_Results_Score_RankingChange");
            }
        }

        this.ShowChangesIconAnimation(this.rank, rankNew);
    }

    /// <summary>
    /// Remembers the icon's current x scale as the target and collapses the icon to zero. After
    /// 0.30 s it grows back to that scale over 0.30 s.
    /// </summary>
    public void ShowChangesIconAnimation(int rankOld, int rankNew)
    {
        this.iconChanges.gameObject.SetActive(true);
        float s = this.iconChanges.transform.localScale.x;

        this.iconChanges.transform.localScale = Vector3.zero;

        this.SetChangesIcon(rankOld, rankNew);

        StartCoroutine(this.CoroutineScaleTo(this.iconChanges.gameObject, 0.30f, s, 0.30f));
    }

    /// <summary>
    /// A lower number is a better rank, so going from 5 to 3 shows the up arrow and equal ranks
    /// show the steady arrow.
    /// </summary>
    public void SetChangesIcon(int rankOld, int rankNew)
    {
        if (rankNew < rankOld)
        {
            this.iconChanges.spriteName = "icon_league_arrow_up";
        }
        else if (rankNew > rankOld)
        {
            this.iconChanges.spriteName = "icon_league_arrow_down";
        }
        else
        {
            this.iconChanges.spriteName = "icon_league_arrow_steady";
        }
    }

    /// <summary>
    /// Waits the delay, then starts a scale tween to a uniform x/y scale with z set to 0.
    /// </summary>
    private IEnumerator CoroutineScaleTo(GameObject go, float delay, float scale, float duration)
    {
        yield return new WaitForSeconds(delay);

        TweenScale.Begin(go, duration, new Vector3(scale, scale, 0.0f));
    }

    public PlayerID GetPlayerID()
    {
        return this.playerID;
    }

    public void ActivateChangesIcon(bool activate)
    {
        this.iconChanges.gameObject.SetActive(activate);
    }
}
