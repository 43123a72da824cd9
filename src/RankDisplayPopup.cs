using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ranking of one cup, one row per player in LeagueManager's ranked list. As CUP_FINISHED it
/// also closes the finished cup when it is closed: the cup starts over with a new roster and the
/// trophy reward, if any, replaces this popup.
/// </summary>
public class RankDisplayPopup : PopupBase
{
	public enum RankDisplayType
	{
		DEFAULT,
		CUP_FINISHED
	}

	private const float ROW_HEIGHT = 60f;

	private CupConfig.CupID cupID;
	private RankDisplayType displayType;
	private CaptainHelperController captainHelper;

	private GameObject buttonBack;

	public static RankDisplayPopup Create(CupConfig.CupID cupID, RankDisplayType displayType, CaptainHelperController captainHelper)
	{
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_RankDisplay");
		prefab = Instantiate(prefab);

		RankDisplayPopup popup = prefab.GetComponent<RankDisplayPopup>();
		popup.Init(cupID, displayType, captainHelper);

		return popup;
	}

	private void Awake()
	{
		CalriVel.GetChildByName(gameObject, "Box").GetComponent<UISprite>().color = GameConfig.SpriteColor.RankDisplayBox;

		buttonBack = CalriVel.GetChildByName(gameObject, "ButtonBack");
		UIEventListener.Get(buttonBack).onClick += OnClickBack;
	}

	/// <summary>
	/// Rows are copies of the RankItem template, the first at the template's place and each next
	/// one ROW_HEIGHT lower. Tied weights share a rank.
	/// </summary>
	private void Init(CupConfig.CupID cupID, RankDisplayType displayType, CaptainHelperController captainHelper)
	{
		this.cupID = cupID;
		this.displayType = displayType;
		this.captainHelper = captainHelper;

		LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
		CalriVel.GetChildByName(gameObject, "LabelTitle").GetComponent<UILabel>().text = leagueManager.GetCupConfig(cupID).cupName;

		GameObject itemParent = CalriVel.GetChildByName(gameObject, "ItemParent");
		GameObject rankItemTemplate = CalriVel.GetChildByName(gameObject, "RankItem");
		Vector3 firstRowPos = rankItemTemplate.transform.localPosition;

		List<LeagueSaveData.LeaguePlayerData> ranking = leagueManager.CreateRankedList(cupID);
		for (int i = 0; i < ranking.Count; i++)
		{
			GameObject rankItem = Instantiate(rankItemTemplate);
			Vector3 localScale = rankItem.transform.localScale;

			rankItem.name = "RankItem" + (i + 1);
			rankItem.transform.parent = itemParent.transform;
			rankItem.transform.localScale = localScale;
			rankItem.transform.localPosition = new Vector3(firstRowPos.x, firstRowPos.y - i * ROW_HEIGHT, firstRowPos.z);

			MenuRankItem menuRankItem = rankItem.GetComponent<MenuRankItem>();
			menuRankItem.Init(ranking[i].playerID, leagueManager.GetRank(ranking, cupID, ranking[i].playerID), ranking[i].weight, true);
			menuRankItem.ActivateChangesIcon(false);
		}
		rankItemTemplate.SetActive(false);
	}

	public void OnClickBack(GameObject go)
	{
		UIEventListener.Get(buttonBack).onClick -= OnClickBack;

		if (displayType == RankDisplayType.CUP_FINISHED)
		{
			CloseFinishedCup();
		}
		else
		{
			Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
		}
	}

	/// <summary>
	/// Clears the finished cup so the popup shows once, renews the roster and the reward pools' per-cup
	/// counts; CreateNewCupPlayers saves both. Without a trophy the captain comments on the lost cup.
	/// </summary>
	private void CloseFinishedCup()
	{
		LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
		LeagueSaveData leagueSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().leagueSaveData;
		LeagueManager.Trophy trophy = leagueManager.GetTrophyByRank(leagueSaveData.finishedCupRank);

		leagueSaveData.finishedCupID = CupConfig.CupID._UNKOWN;
		leagueManager.CreateNewCupPlayers(cupID);
		Singleton<ItemManager>.SharedInstance().ResetPoolAfterLeaguePromotion();

		if (trophy != LeagueManager.Trophy.NONE)
		{
			// The reward replaces this popup and shows the captain itself when it closes.
			Singleton<PopupManager>.SharedInstance().FadeInPopup(PopupCupReward.Create(trophy, captainHelper), true);
		}
		else
		{
			Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
			if (captainHelper != null)
			{
				captainHelper.Create(CaptainHelperController.CAPTAIN_ID.CAPTAIN_CUP_LOST);
			}
		}
	}

	public override void OnBackEvent()
	{
		base.OnBackEvent();
		OnClickBack(null);
	}
}
