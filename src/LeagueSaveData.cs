/*
 * Holds the league save state for each cup: player weights, the matches played with their weights,
 * and medal tallies. Lookups are linear scans that match PlayerID through IsEqualTo together with
 * the cup ID. GetCurrentOpponent counts past matches against each opponent from matchesList, then
 * uses playerList to pick someone not yet faced, and otherwise falls back to the least-met
 * opponent. SetOldDataFromCurrentData stores weights and ranks from the LeagueManager's ranked
 * list as the old values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class LeagueSaveData 
{
	
	public bool firstCupInitializationDone = false;
	public CupConfig.CupID finishedCupID = CupConfig.CupID._UNKOWN;
	public List<LeaguePlayerData> playerList;
	public List<LeagueMatchData> matchesList;
	public List<CupData> cupDataList;
	public int finishedCupRank = 0;
	
	public LeagueSaveData()
	{
		playerList = new List<LeaguePlayerData>();
		matchesList = new List<LeagueMatchData>();
		cupDataList = new List<CupData>();
	}
	
	/// <summary>
	/// Only updates an existing entry for this player in this cup. A missing entry is logged as an
	/// error and nothing is added.
	/// </summary>
	public void SetWeight(CupConfig.CupID cupID, PlayerID playerID, int weight)
	{
		foreach (LeaguePlayerData playerData in playerList)
		{
			if (playerID.IsEqualTo(playerData.playerID) && playerData.cupID == cupID)
			{
				playerData.weight = weight;
				return;
			}
		}
		Debug.LogError("LeagueSaveData::SetWeight() : player not found : " + cupID + ", " + playerID.GetString());
	}
	
	/// <summary>
	/// Returns 0 after logging an error when no entry matches both the player and the cup.
	/// </summary>
	public int GetWeight(CupConfig.CupID cupID, PlayerID playerID)
	{
		foreach (LeaguePlayerData playerData in playerList)
		{
			if (playerID.IsEqualTo(playerData.playerID) && playerData.cupID == cupID)
			{
				return playerData.weight;
			}
		}
		Debug.LogError("LeagueSaveData::GetWeight() : player not found : " + cupID + ", " + playerID.GetString());
		return 0; // should never happen
	}
	
	/// <summary>
	/// Returns the stored instance, not a copy, so changes to it go straight into the save data.
	/// Returns null when the player is not registered in the cup.
	/// </summary>
	public LeaguePlayerData GetLeaguePlayerData(CupConfig.CupID cupID, PlayerID playerID)
	{
		foreach (LeaguePlayerData playerData in playerList)
		{
			if (playerID.IsEqualTo(playerData.playerID) && playerData.cupID == cupID)
			{
				return playerData;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns true as soon as any player, the local one included, is registered for the cup.
	/// </summary>
	public bool GetLeaguePlayersAvailable(CupConfig.CupID cupID)
	{
		foreach (LeaguePlayerData playerData in playerList)
		{
			if (playerData.cupID == cupID)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Sorts by weight from highest to lowest when used with List.Sort. With x.weight 5 and
	/// y.weight 3 it returns -1, so x comes first.
	/// </summary>
	public static int CompareWeight(LeaguePlayerData x, LeaguePlayerData y)
	{
		if (x.weight == y.weight) 
		{
			return 0;
		}
		if (x.weight < y.weight)
		{
			return 1;
		}
		return -1;
	}
	
	/// <summary>
	/// Matches are keyed by cup and by player order, so (A,B) and (B,A) are stored as separate
	/// entries. A match found here only gets its two weights replaced; otherwise the passed object
	/// itself is added to the list.
	/// </summary>
	public void SetMatchData(LeagueMatchData matchData)
	{
		for (int i=0; i<matchesList.Count; i++)
		{
			LeagueMatchData tempMatchData = matchesList[i];
			PlayerID player1 = matchData.player1;
			PlayerID player2 = matchData.player2;
			
			if (tempMatchData.cupID == matchData.cupID && 
				tempMatchData.player1.IsEqualTo(player1) && 
				tempMatchData.player2.IsEqualTo(player2))
			{
				tempMatchData.weightPlayer1 = matchData.weightPlayer1;
				tempMatchData.weightPlayer2 = matchData.weightPlayer2;
				return;
			}
		}
		
		matchesList.Add(matchData);
	}
	
	[System.Serializable]
	public class LeaguePlayerData
	{
		public PlayerID playerID;
		public CupConfig.CupID cupID;
		public bool isStrongPlayer;
		public int weight;
		public int oldWeight; // weight set after cup finished
		public int oldRank; // rank set after cup finished
		public int oldListRank; // list rank set after cup finished
		
		public LeaguePlayerData()
		{
			
		}
		
		/// <summary>
		/// PlayerID is copied through its own Copy so the copy does not share that object with the
		/// original; every other field is a plain value.
		/// </summary>
		public LeaguePlayerData Copy()
		{
			LeaguePlayerData copy = new LeaguePlayerData();
			copy.playerID = playerID.Copy();
			copy.cupID = cupID;
			copy.isStrongPlayer = isStrongPlayer;
			copy.weight = weight;
			copy.oldWeight = oldWeight;
			copy.oldRank = oldRank;
			copy.oldListRank = oldListRank;
			return copy;
		}
	}
	
	[System.Serializable]
	public class LeagueMatchData
	{
		public CupConfig.CupID cupID;
		public PlayerID player1;
		public PlayerID player2;
		public int weightPlayer1;
		public int weightPlayer2;
		
		public LeagueMatchData()
		{
			
		}
	}
	
	// this structure holds information what a player won in a cup so far
	[System.Serializable]
	public class CupData
	{
		public CupConfig.CupID cupID;
		public int finishedCups;
		public int first;
		public int second;
		public int third;
		
		public CupData()
		{
			
		}
	}
	
	/// <summary>
	/// Tallies one finished cup at the given rank. When the cup has no entry yet, one is created
	/// and the tally runs again so it lands in the new entry.
	/// </summary>
	public void AddCupData(CupConfig.CupID cupID, int rank)
	{
		bool added = AddCupRankData(cupID, rank);
		
		if(!added)
		{
			CupData tempCupData = new CupData();
			tempCupData.cupID = cupID;
			cupDataList.Add(tempCupData);
			
			added = AddCupRankData(cupID, rank);
		}
	}
	
	/// <summary>
	/// Ranks 1 to 3 raise their medal count, and any other rank only raises finishedCups. Returns
	/// false when the cup has no entry yet.
	/// </summary>
	private bool AddCupRankData(CupConfig.CupID cupID, int rank)
	{
		for (int i=0; i<cupDataList.Count; i++)
		{
			CupData tempCupData = cupDataList[i];
			
			if(tempCupData.cupID == cupID)
			{
				if(rank == 1)
				{
					tempCupData.first++;	
				}
				else if(rank == 2)
				{
					tempCupData.second++;	
				}
				else if(rank == 3)
				{
					tempCupData.third++;	
				}
				
				tempCupData.finishedCups += 1;
						
				return true;	
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Lowers one medal count but never below zero, and leaves finishedCups unchanged. A cup
	/// without an entry is ignored.
	/// </summary>
	public void RemoveCupRankData(CupConfig.CupID cupID, int rankToDecrease)
	{
		for (int i=0; i<cupDataList.Count; i++)
		{
			CupData tempCupData = cupDataList[i];
			
			if(tempCupData.cupID == cupID)
			{
				if(rankToDecrease == 1 && tempCupData.first > 0)
				{
					tempCupData.first--;	
				}
				else if(rankToDecrease == 2 && tempCupData.second > 0)
				{
					tempCupData.second--;	
				}
				else if(rankToDecrease == 3 && tempCupData.third > 0)
				{
					tempCupData.third--;	
				}
				
				return;
			}
		}
	}
	
	
	/// <summary>
	/// Logs an error and returns null when the cup has no tally entry, which holds until AddCupData
	/// has run for that cup.
	/// </summary>
	public CupData GetCupData(CupConfig.CupID cupID)
	{
		for (int i=0; i<cupDataList.Count; i++)
		{
			CupData tempCupData = cupDataList[i];
			
			if(tempCupData.cupID == cupID)
			{
				return tempCupData;	
			}
		}
		
		Debug.LogError("LeagueSaveData::GetCupData() : Couldnt find cupID : " + cupID);
		
		return null;
	}
	
	public PlayerID GetCurrentOpponent(CupConfig.CupID cupID, PlayerID me)
	{
		// Tutorial and test levels, while a level is running, always get the LeagueManager's
		// tutorial opponent instead of a league pick.
		if (  Singleton<LevelManager>.SharedInstance().isInLevel &&
		     ( Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel() ||
		      Singleton<LevelManager>.SharedInstance().IsRunningLevelTestLevel() ) )
		{
			return Singleton<LeagueManager>.SharedInstance().tutorialOpponent;
		}
		
		// Create the dictionary which holds all player I played against in different matches
		Dictionary<PlayerID, int> myPlayersToMatchesCountDict = CreateMyPlayersToMatchesCountDict(cupID, me);
		
		PlayerID smallestTimesPlayedID = null;
		
		// if we already have matches played, we simply order to them in hierarchical order
		// if we face a new player, we do not want him to have to face the same strong NPCs all the time
		// for that reason we save all matches played as pair of opponents and when creating a new match
		// we first select a different player, that we have not played against
		if (myPlayersToMatchesCountDict.Count > 0)
		{
			// Walks playerList in stored order and takes the first player of this cup, other than
			// me, who does not appear in the match counts.
			for (int i=0; i<playerList.Count; i++)
			{
				LeaguePlayerData lpd = playerList[i];
				
				// we only calc the player that are not me and that are in the current cup
				if (lpd.cupID == cupID && !lpd.playerID.IsEqualTo(me))
				{
					bool foundPlayerID = false;
					// Keys are compared with IsEqualTo, the same test used throughout this class,
					// rather than with the dictionary's own key lookup.
					foreach (KeyValuePair<PlayerID, int> playerIDAndOpponentWeight in myPlayersToMatchesCountDict)
					{
						if (playerIDAndOpponentWeight.Key.IsEqualTo(lpd.playerID))
						{
							foundPlayerID = true;
						}
					}

					
					if (foundPlayerID == false)
					{
						smallestTimesPlayedID = lpd.playerID;
						break;
					}
				}
			}
		}
		else
		{
			// With no matches in this cup yet, takes the first NPC among NPC IDs 0 to 21, in enum
			// order, that is registered in the cup. If none is registered, the result stays null
			// and the fallback below runs over an empty dictionary, so null is returned.
			for (int i=0; i<22; i++)
			{
				NPCConfigurations.NPCID npcID = (NPCConfigurations.NPCID)(i);
				LeaguePlayerData npcLpd = GetLeaguePlayerData(cupID, PlayerID.CreateNPCID(npcID));
				
				if (npcLpd != null)
				{
					smallestTimesPlayedID = npcLpd.playerID;
					break;
				}	
			}
		}
		
		// if smallestTimesPlayedID is still null then if played against all other players, that are not me, at least one time
		// we respond with the weakest player that we have played
		if (smallestTimesPlayedID == null)
		{
			// The values compared are match counts, so the opponent met the fewest times is
			// chosen, and on a tie the one enumerated first is kept. Example: counts A 2, B 1, C 1
			// give B when B comes before C.
			int smallestWeight = int.MaxValue;
			foreach (KeyValuePair<PlayerID, int> playerIDAndOpponentWeight in myPlayersToMatchesCountDict)
			{
				if (playerIDAndOpponentWeight.Value < smallestWeight)
				{
					smallestTimesPlayedID = playerIDAndOpponentWeight.Key;
					smallestWeight = playerIDAndOpponentWeight.Value;
				}
			}
		}
		
		return smallestTimesPlayedID;
	}
	
	/// <summary>
	/// Returns the dictionary's own key instance that is equal by IsEqualTo, so the caller can
	/// index the dictionary with that exact key.
	/// </summary>
	private PlayerID GetPlayerIDInDict(Dictionary<PlayerID, int> dict, PlayerID playerID)
	{
		foreach (KeyValuePair<PlayerID, int> playerIDandWinCount in dict)
		{
			PlayerID tempPlayerID = playerIDandWinCount.Key;
			
			if (tempPlayerID.IsEqualTo(playerID))
			{
				return tempPlayerID;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Counts, for one cup, how many stored matches had each opponent of me, skipping matches
	/// without me. Example: (me,A), (A,me) and (B,me) give A 2 and B 1.
	/// </summary>
	private Dictionary<PlayerID, int> CreateMyPlayersToMatchesCountDict(CupConfig.CupID cupID, PlayerID me)
	{
		Dictionary<PlayerID, int> myPlayersToMatchesCountDict = new Dictionary<PlayerID, int>();
		
		foreach (LeagueMatchData lmd in matchesList)
		{
			if (lmd.cupID == cupID)
			{
				PlayerID opponentID = GetOpponent(lmd, me);
				
				if (opponentID == null)
				{
					continue;
				}
				else
				{
					PlayerID playerIDInDict = GetPlayerIDInDict(myPlayersToMatchesCountDict, opponentID);
					
					if (playerIDInDict != null)
					{
						myPlayersToMatchesCountDict[playerIDInDict]++;
					}
					else
					{
						myPlayersToMatchesCountDict.Add(opponentID, 1);
					}
				}
				
			}
		}
		
		return myPlayersToMatchesCountDict;
	}
	
	/// <summary>
	/// Null means me is in neither slot of the match.
	/// </summary>
	private PlayerID GetOpponent(LeagueMatchData lmd, PlayerID me)
	{
		if (lmd.player1.IsEqualTo(me))
		{
			return lmd.player2;
		}
		if (lmd.player2.IsEqualTo(me))
		{
			return lmd.player1;
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns -1 when me is in neither slot of the match.
	/// </summary>
	private int GetOpponentWeight(LeagueMatchData lmd, PlayerID me)
	{
		if (lmd.player1.IsEqualTo(me))
		{
			return lmd.weightPlayer2;
		}
		if (lmd.player2.IsEqualTo(me))
		{
			return lmd.weightPlayer1;
		}
		
		return -1;
	}
	
	/// <summary>
	/// For each registered player, copies the current weight into oldWeight and stores the rank and
	/// list rank taken from a freshly built ranked list. Ranked players with no save entry are
	/// skipped.
	/// </summary>
	public void SetOldDataFromCurrentData(CupConfig.CupID cupID)
	{
		LeagueManager lm = Singleton<LeagueManager>.SharedInstance();
		List<LeaguePlayerData> localplayerList = lm.CreateRankedList(cupID);
		
		
		foreach (LeaguePlayerData lpd in localplayerList)
		{
			LeaguePlayerData saveLpd = GetLeaguePlayerData(cupID, lpd.playerID);
			
			if (saveLpd != null)
			{
				saveLpd.oldWeight = saveLpd.weight;
				saveLpd.oldRank = lm.GetRank(localplayerList, cupID, saveLpd.playerID);
				saveLpd.oldListRank = lm.GetRankInList(localplayerList, cupID, saveLpd.playerID);
			}
		}
	}
}
