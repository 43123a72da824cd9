/*
 * Shows a league ranking list where the player's own row moves from its old list rank to its new
 * one. Init must run first. It builds one opponent row per entry of the new ranking, except the
 * player's own row, and gives each its old display rank and weight. It leaves a free slot for the
 * player's row. ShowRankSlideAnimation tweens the opponent parent by the rank difference, then a
 * coroutine corrects the position when the new rank is first or last. ShowStarsAnimation and
 * ShowRankLabelAnimation then animate every row, the player's own included, to its new weight and
 * rank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelResultsRankDisplay : MonoBehaviour
{
	private float itemOffsetY;

	private int myListRankOld;
	private int myListRankNew;
	private List<LeagueSaveData.LeaguePlayerData> rankingNew;

	private GameObject myRankItem;
	private GameObject opRankItemTemplate;
	private GameObject opponentParent;
	private GameObject itemParent;

	private List<GameObject> opItemList;
	private PlayerID myPlayerID;
	private CupConfig.CupID selectedCup;

	public void Init()
	{
		LeagueSaveData leagueSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().leagueSaveData;
		CalriVel.GetChildByName(gameObject, "Box").GetComponent<UISprite>().color = GameConfig.SpriteColor.RankDisplayBox;
		opItemList = new List<GameObject>();

		selectedCup = Singleton<LeagueManager>.SharedInstance().GetSelectedCup();
		rankingNew = Singleton<LeagueManager>.SharedInstance().CreateRankedList(selectedCup);
        
		LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
		SaveDataContainer saveData = Singleton<UserProfile>.SharedInstance().GetSaveData();

		opponentParent = CalriVel.GetChildByName(gameObject, "OpponentParent");
		itemParent = CalriVel.GetChildByName(gameObject, "ItemParent");
		myRankItem = CalriVel.GetChildByName(gameObject, "MyRankItem");
		opRankItemTemplate = CalriVel.GetChildByName(gameObject, "OpRankItem");
		// The row spacing is the template's local y, negated. Row r sits at (r - 1) * itemOffsetY.
		itemOffsetY = -opRankItemTemplate.transform.localPosition.y;

		myPlayerID = saveData.playerSaveData.leaguePlayerConfig.playerID;
		myListRankOld = leagueSaveData.GetLeaguePlayerData(selectedCup, myPlayerID).oldListRank;
		myListRankNew = leagueManager.GetRankInList(rankingNew, selectedCup, myPlayerID);

		foreach(LeagueSaveData.LeaguePlayerData rdo in rankingNew)
		{
			int listRankDisplayOld = leagueSaveData.GetLeaguePlayerData(selectedCup, rdo.playerID).oldRank;
			int listRankNew = leagueManager.GetRankInList(rankingNew, selectedCup, rdo.playerID);
			// The player's entry is recognized by its new list rank and is drawn by the separate
			// myRankItem instead.
			if(listRankNew == myListRankNew)	//me, skip, since i'm added afterwards
			{
				continue;
			}

			GameObject opRankItem = (GameObject)Instantiate(opRankItemTemplate);
            Vector3 localScale = opRankItem.transform.localScale;

			opRankItem.name = "OpTeamItem";
			opRankItem.transform.parent = opponentParent.transform;
			opRankItem.transform.localScale = localScale;

			int rankWeightOld = leagueSaveData.GetLeaguePlayerData(selectedCup, rdo.playerID).oldWeight;
			opRankItem.GetComponent<MenuRankItem>().Init(rdo.playerID, listRankDisplayOld, rankWeightOld, true);
			opRankItem.GetComponent<MenuRankItem>().iconChanges.gameObject.SetActive(false);

			float itemPosY = (listRankNew - 1) * itemOffsetY;

			// Opponents below the player's old rank get one extra slot of offset. For example,
			// from rank 5 up to 2, opponents at new rank 6 and below shift. From rank 2 down to 5,
			// opponents at new rank 2 and below shift.
			if((listRankNew - 1 >= myListRankOld && myListRankOld > myListRankNew)	//went up
			   || (listRankNew >= myListRankOld && myListRankOld < myListRankNew))	//went down
			{
				itemPosY += itemOffsetY;	//shift to keep occupied entry free for my rank
			}
			opRankItem.transform.localPosition = new Vector3(0f, itemPosY, 0f);
			opItemList.Add(opRankItem);
		}

		// The item parent is placed from the old rank. It gets one more slot if the rank is
		// unchanged and one more if the rank fell.
		float itemPosYParent = -(myListRankOld * itemOffsetY);	//good if my rank went up

		if(myListRankOld == myListRankNew)	//also shift by one to hide opRankItem
		{
			itemPosYParent += itemOffsetY;
		}

		if(myListRankOld < myListRankNew)	//went down
		{
			itemPosYParent += itemOffsetY;	//shift by one again, since my rank went down
		}
		itemParent.transform.localPosition = new Vector3(0f, itemPosYParent, 0f);
		opRankItemTemplate.SetActive(false);

		int myRankWeightOld = leagueSaveData.GetLeaguePlayerData(selectedCup, myPlayerID).oldWeight;
		int myRankOld =leagueSaveData.GetLeaguePlayerData(selectedCup, myPlayerID).oldRank;

		myRankItem.GetComponent<MenuRankItem>().Init(myPlayerID, myRankOld, myRankWeightOld, true);
		myRankItem.GetComponent<MenuRankItem>().iconChanges.gameObject.SetActive(false);
		// The player's row takes the negated parent y, which cancels the parent offset set above.
		myRankItem.transform.localPosition = new Vector3(myRankItem.transform.localPosition.x, -itemPosYParent, 0f);

		// An unchanged rank gets the first or last rank correction here, because
		// ShowRankSlideAnimation returns early in that case.
		if(myListRankNew == myListRankOld)
		{
			float offsetY = GetRankAdaptionOffsetY();
			itemParent.transform.localPosition = new Vector3(0f, itemParent.transform.localPosition.y + offsetY, 0f);
		}
	}

	public void ShowRankSlideAnimation(float durationPerRank)
	{
		if(myListRankOld == myListRankNew)
		{
			return;
		}
            
		int ranks = myListRankNew - myListRankOld;
		// For example, from rank 5 up to 2, ranks = -3 and posY = 4 * itemOffsetY. From 2 down to
		// 5, posY = -3 + 1 - 2 = -4 slots.
		float posY = -(ranks * itemOffsetY) + itemOffsetY;
		if(myListRankOld < myListRankNew)
		{
			posY -= itemOffsetY * 2;
		}

		Vector3 pos = new Vector3(0f, posY, 0f);
		float duration = durationPerRank * Mathf.Abs(ranks);
		TweenPosition.Begin(opponentParent, duration, pos);

		StartCoroutine(CoroutineRankAdjustment(duration));
	}

	private IEnumerator CoroutineRankAdjustment(float duration)
	{
		// This waits for the slide to end plus 0.15 s. Then the first or last correction is
		// tweened over 0.2 s.
		yield return new WaitForSeconds(duration + 0.15f);

		if(myListRankNew != myListRankOld)
		{
			float offsetY = GetRankAdaptionOffsetY();

			Vector3 newItemParentPos = new Vector3(0f, itemParent.transform.localPosition.y + offsetY, 0f);
			TweenPosition.Begin(itemParent, 0.2f, newItemParentPos);
		}

		yield return new WaitForSeconds(0.3f);

		if(myListRankNew != myListRankOld)
		{
			float offsetY = GetRankAdaptionOffsetY();

			Vector3 newItemPos;
			if(myListRankNew == 1)	//i am the new rank 1
			{
				// Only when the player reaches rank 1, opponent rows from the player's old list
				// index onward also shift by the correction. opItemList follows the new ranking
				// order without the player.
				for(int i = myListRankOld - 1; i < opItemList.Count; i++)
				{
					newItemPos = new Vector3(0f, opItemList[i].transform.localPosition.y + offsetY, 0f);
					TweenPosition.Begin(opItemList[i], 0.2f, newItemPos);
				}
			}
		}
	}

	private float GetRankAdaptionOffsetY()
	{
		float offsetY = 0f;

		if(myListRankNew == 1)	//i am the new rank 1
		{
			// Rank 1 moves up by one slot and the last rank moves down by one. Every other rank
			// gets 0. A one-entry list counts as rank 1.
			offsetY = -itemOffsetY;
		}
		else if(myListRankNew == rankingNew.Count)
		{
			offsetY = itemOffsetY;
		}
		return offsetY;
	}

	private LeagueSaveData.LeaguePlayerData GetLeaguePlayerData(List<LeagueSaveData.LeaguePlayerData> list, PlayerID playerID)
	{
		// A linear search by IsEqualTo. It returns null when the player is absent from the list.
		foreach(LeagueSaveData.LeaguePlayerData rdo in list)
		{
			if(rdo.playerID.IsEqualTo(playerID))
			{
				return rdo;
			}
		}
		return null;
	}

	public void ShowStarsAnimation()
	{
		foreach(GameObject entry in opItemList)
		{
			MenuRankItem item = entry.GetComponent<MenuRankItem>();
			item.ShowWeightAnimation(GetLeaguePlayerData(rankingNew, item.GetPlayerID()).weight);
		}

		MenuRankItem myItem = myRankItem.GetComponent<MenuRankItem>();
		myItem.ShowWeightAnimation(GetLeaguePlayerData(rankingNew, myItem.GetPlayerID()).weight);
	}

	public void ShowRankLabelAnimation()
	{
		LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();

		foreach(GameObject entry in opItemList)
		{
			MenuRankItem item = entry.GetComponent<MenuRankItem>();
			item.ShowRankLabelAnimation(leagueManager.GetRank(rankingNew, selectedCup, item.GetPlayerID()));
		}

		MenuRankItem myItem = myRankItem.GetComponent<MenuRankItem>();
		myItem.ShowRankLabelAnimation(leagueManager.GetRank(rankingNew, selectedCup, myItem.GetPlayerID()));
	}

	public int GetRankDiff()
	{
		// The absolute number of places moved, for example 3 for a move from 5 to 2.
		return Mathf.Abs(myListRankOld - myListRankNew);
	}
}
