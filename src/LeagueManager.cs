/*
 * Keeps the single-player league state. For each cup, five randomly chosen NPCs plus the local
 * player are stored in the save data, and each level both draws a simulated catch for the current
 * opponent and adds weights to the other NPCs. Init builds the NPC and player configs and the cup
 * rosters. At level start, InitLevelFishDataStart draws the opponent's fish, then
 * UpdateSaveDataOnLevelStart adds that fish score to the opponent's weight, writes the match data
 * and saves. Rankings are sorted from the cup's entries in the save data, and stars compare the
 * two level scores. Score maxima and fish dictionaries persist between levels until
 * ResetPersistantLevelData clears them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeagueManager : Singleton<LeagueManager> {
	
	/// <summary>
	/// Number of NPCs drawn per cup; with the local player, each cup roster holds six entries.
	/// </summary>
	private const int CUP_NPCS_MAX = 5;
	
	// Score
	public int opLevelScoreMax { get; private set; }
	/// <summary>
	/// Running sum fed by spawners through AddCurrentSpawnerScoreMax; only ResetPersistantLevelData
	/// sets it back to 0.
	/// </summary>
	public int opLevelScoreCurrentMax { get; private set; }
	/// <summary>
	/// Opponent's weight before this level's drawn score is added, set in
	/// UpdateSaveDataOnLevelStart.
	/// </summary>
	public int opLevelScoreAtStart { get; private set; }
	/// <summary>
	/// Share of the level's maximum score the opponent reaches, set at level start from the
	/// difficulty values.
	/// </summary>
	private float currentOpponentLevelScorePercentage;
	
	// Fish
	public Dictionary<FishController.FishID, int> overallLevelFishDict { get; private set; }
	/// <summary>
	/// Fish counts drawn for the opponent by InitOpLevelFish; GetOpLevelScore turns them into a
	/// score.
	/// </summary>
	public Dictionary<FishController.FishID, int> opLevelFishDict { get; private set; }
	
	// Stars
	public int currentLevelStars { get; private set; }
	public int currentOpLevelStars { get; private set; }
	/// <summary>
	/// Score ratios (own score divided by the other's) needed for two and three stars; a ratio of
	/// at least 1 earns one star.
	/// </summary>
	public float starsCondition_2 = 1.1f;
	public float starsCondition_3 = 1.25f;
	private float goalReachedModifier = 1.00f; // If end goal did not get reached, this factor ranges between 0.0f and 1.0f!
	
	// Ranking
	private int cupFinishingRankOnLevelStart;
	
	// Save Data
	private PlayerSaveData playerSaveData;
	private LeagueSaveData leagueSaveData;
	/// <summary>
	/// While true, GetCurrentNPCOpponent returns the opponent cached in UpdateSaveDataOnLevelStart
	/// instead of asking the save data.
	/// </summary>
	public bool leagueMatchDataUpdated { get; set; }

	public PlayerID tutorialOpponent { get; private set; }

	// Player Configurations
	private PlayerID currentOpponent;
	private CupConfig.CupID selectedCup;
	/// <summary>
	/// allNPCs and playerConfigs come from separate CreateNPCConfigs calls, so they hold distinct
	/// PlayerConfig instances; only playerConfigs gets the local player and the random character
	/// IDs.
	/// </summary>
	private List<PlayerConfig> allNPCs;
	private List<PlayerConfig> playerConfigs;
	private List<CupConfig> cupConfigs;

	#region Base Functions

	private void Awake() {
		Init ();
	}

	public void Init() {
		// Get Member Variables
		UserProfile dataSaveInstance = UserProfile.SharedInstance();
		playerSaveData = dataSaveInstance.GetSaveData().playerSaveData;
		leagueSaveData = dataSaveInstance.GetSaveData().leagueSaveData;
		
		// Cup ID
		selectedCup = CupConfig.CupID._UNKOWN;
		
		// Player Configurations
		allNPCs = NPCConfigurations.CreateNPCConfigs ();
		// With fewer NPCs than a cup needs, Init stops here, leaving the cup configs, rosters,
		// character IDs and fish dictionaries unbuilt.
		if (CUP_NPCS_MAX > allNPCs.Count) {
			Debug.LogError("LeagueManager::Init() : LEAGUE_NPCS_MAX (" + CUP_NPCS_MAX + ") > allNPCs.Count (" + allNPCs.Count + ")");
			return;
		}
		tutorialOpponent = PlayerID.CreateNPCID (NPCConfigurations.NPCID.NPC_1);
		
		// Create Cup Configs
		cupConfigs = CupConfigurations.CreateCupConfigs ();
		
		// NPC configs plus the local player's config
		playerConfigs = NPCConfigurations.CreateNPCConfigs ();
		// Holding the local player's config here lets GetPlayerConfig resolve both sides of a
		// match.
		playerConfigs.Add(playerSaveData.leaguePlayerConfig);

		if (!leagueSaveData.firstCupInitializationDone) {
			// Cup IDs are assumed to run from 0 to 4. The first run builds all five rosters; later
			// runs only rebuild cups whose players are missing. The flag is set first, so the save
			// at the end of each roster keeps it.
			leagueSaveData.firstCupInitializationDone = true;
			for(int cupID=0; cupID<5; cupID++) {
				CreateNewCupPlayers((CupConfig.CupID)cupID);
			}
		}
		else {
			for(int cupID=0; cupID<5; cupID++) {
				CupConfig.CupID cupIDConverted = (CupConfig.CupID)cupID;
				if(!leagueSaveData.GetLeaguePlayersAvailable(cupIDConverted)) {
					CreateNewCupPlayers(cupIDConverted);
				}
			}
		}

		// NPCs get characters other than the local player's wherever a same-gender alternative
		// exists.
		SetRandomNPCCharacterIDs (playerSaveData.leaguePlayerConfig.charID);
		
		// Fish Dicts
		overallLevelFishDict = new Dictionary<FishController.FishID, int> ();
		opLevelFishDict = new Dictionary<FishController.FishID, int> ();
	}
	
	/// <summary>
	/// Replaces the cup's roster in the save data with five freshly shuffled NPCs and the local
	/// player, then saves.
	/// </summary>
	public void CreateNewCupPlayers(CupConfig.CupID cupID) {
		RemoveCupPlayers(cupID);
		
		// Randomize Order of the NPCs
		for (int index=0; index<allNPCs.Count; index++) {
			PlayerConfig pc = allNPCs[index];
			// Fisher-Yates shuffle in place: the int overload of UnityEngine.Random.Range excludes
			// its upper bound, so each slot swaps with itself or a later one. The shuffle also
			// reorders allNPCs for every later caller.
			int destinationIndex = UnityEngine.Random.Range(index, allNPCs.Count);
			allNPCs[index] = allNPCs[destinationIndex];
			allNPCs[destinationIndex] = pc;
		}
		
		// Take first five NPCs (of random list) and add them to Cup NPC List
		// Add LeaguePlayerConfig to League NPC List
		for (int num=0; num<CUP_NPCS_MAX; num++) {
			LeagueSaveData.LeaguePlayerData cupNPCData = new LeagueSaveData.LeaguePlayerData();
			cupNPCData.cupID = cupID;
			cupNPCData.playerID = allNPCs[num].playerID;
			
			// Exactly one NPC per cup, the head of the shuffled list, is the strong player that
			// GetStrongPlayer finds.
			if(num==0) {
				cupNPCData.isStrongPlayer = true;
			}
			
			leagueSaveData.playerList.Add(cupNPCData);
		}
		
		// The local player joins every cup's roster as the sixth entry.
		LeagueSaveData.LeaguePlayerData localPlayerData = new LeagueSaveData.LeaguePlayerData();
		localPlayerData.cupID = cupID;
		localPlayerData.playerID = playerSaveData.leaguePlayerConfig.playerID;
		
		leagueSaveData.playerList.Add(localPlayerData);
		leagueSaveData.SetOldDataFromCurrentData(cupID);
		
		// Saved once per cup, so the first-run loop in Init saves five times.
		UserProfile.SharedInstance().GetSaveData().Save();
	}
	
	public void RemoveCupPlayers(CupConfig.CupID cupID) {
		// Clears both the cup's players and its match records; other cups are untouched.
		leagueSaveData.playerList.RemoveAll(e => e.cupID == cupID);
		leagueSaveData.matchesList.RemoveAll(e => e.cupID == cupID);
	}

	public void SetSelectedCup(CupConfig.CupID cupID) {
		selectedCup = cupID;
	}

	public CupConfig.CupID GetSelectedCup() {
		// In multiplayer, the cup comes from the selected scenario's associatedCupID, not from
		// SetSelectedCup.
		if (UserProfile.SharedInstance().currentGameMode == UserProfile.GameMode.SINGLEPLAYER) {
			return selectedCup;
		}
		else {	
			MPManager mpManager = MPManager.SharedInstance();
			MPScenarioConfig mpScenarioOne = mpManager.GetMPScenarioConfig(mpManager.selectedMPScenario);
			return mpScenarioOne.associatedCupID;
		}
	}

	// Gets Player Config (of NPC!) by PlayerID
	public PlayerConfig GetNPCConfig(PlayerID playerID) {
		// Searches only allNPCs, whose entries do not receive the random character IDs; logs an
		// error and returns null when nothing matches.
		foreach (PlayerConfig pc in allNPCs) {
			if (pc.playerID.IsEqualTo(playerID)) {
				return pc;
			}
		}
		
		Debug.LogError ("LeagueManager::GetNPCConfig() : NPC not found : " + playerID.GetString ());
		return null;
	}

	// Gets LeaguePlayerConfig by PlayerID
	public PlayerConfig GetPlayerConfig(PlayerID playerID) {
		// Searches playerConfigs, which also holds the local player's config.
		foreach (PlayerConfig lpc in playerConfigs) {
			if (lpc.playerID.IsEqualTo(playerID)) {
				return lpc;
			}
		}
		
		Debug.LogError ("LeagueManager::GetLeaguePlayerConfig() : LeaguePlayerConfig not found : " + playerID.GetString ());
		return null;
	}

	// Gets Strong player fo cupID from leagueSaveData.playerList
	public PlayerID GetStrongPlayer(CupConfig.CupID cupID) {
		// Returns the cup's first strong entry, or null with a logged error when the cup has no
		// roster.
		for (int num=0; num<leagueSaveData.playerList.Count; num++) {
			LeagueSaveData.LeaguePlayerData leaguePlayer = leagueSaveData.playerList[num];
			if(leaguePlayer.cupID == cupID && leaguePlayer.isStrongPlayer) {
				return leaguePlayer.playerID;
			}
		}
		
		Debug.LogError ("LeagueManager::GetStrongPlayer() : Couldnt find strong player (" + cupID + ")");
		return null;
	}

	/// <summary>
	/// Adds simulated weight to the cup's other NPCs for this level. The local player and
	/// excludedNPC (the current opponent, who gets the drawn fish score instead) are skipped.
	/// </summary>
	public void AddWeightToNPCs(CupConfig.CupID cupID, PlayerID excludedNPC) {
		// When the opponent is the strong player, all four remaining NPCs count as normal
		// opponents; otherwise the strong player gets the arch-enemy weight and three remain.
		// Either way, the argument passed below equals that count: 5-1 = 4 or 4-1 = 3.
		int arrayLenght = CUP_NPCS_MAX;
		bool excludedIsStrongPlayer = excludedNPC.IsEqualTo(GetStrongPlayer(cupID));
		
		if (!excludedIsStrongPlayer) {
			arrayLenght--;
		}
		
		int[] normalOpponentWeights = DifficultyPathManager.SharedInstance().GetNormalOpponentWeightArray(arrayLenght-1, opLevelScoreMax);
		
		LeagueSaveData leagueSaveData = UserProfile.SharedInstance().GetSaveData().leagueSaveData;
		int normalOpponentIndex = 0;
		
		for (int i=0; i<this.leagueSaveData.playerList.Count; i++) {
			LeagueSaveData.LeaguePlayerData pair = this.leagueSaveData.playerList[i];
			if(pair.cupID == cupID) {
				// Normal Oppponents or ArchEnemy
				if(!excludedIsStrongPlayer && pair.playerID.IsEqualTo(GetStrongPlayer(cupID))) {
					// The arch-enemy weight takes the place of a normal weight for the strong
					// player and does not advance normalOpponentIndex.
					int archEnemyWeight = DifficultyPathManager.SharedInstance().GetArchenemyScoreWeight(opLevelScoreMax);
					leagueSaveData.SetWeight(cupID, pair.playerID, (leagueSaveData.GetWeight(cupID, pair.playerID) + archEnemyWeight));
				}
				else if(pair.playerID.playerType == PlayerID.PlayerType.NPC && !pair.playerID.IsEqualTo(excludedNPC) && normalOpponentIndex < normalOpponentWeights.Length) {
					leagueSaveData.SetWeight(cupID, pair.playerID, (leagueSaveData.GetWeight(cupID, pair.playerID) + normalOpponentWeights[normalOpponentIndex]));
					normalOpponentIndex++;
				}
			}
		}
	}
	
	public List<LeagueSaveData.LeaguePlayerData> GetCupPlayerList(CupConfig.CupID cupID) {
		List<LeagueSaveData.LeaguePlayerData> cupPlayerList = new List<LeagueSaveData.LeaguePlayerData>();
		for (int i=0; i<leagueSaveData.playerList.Count; i++) {
			LeagueSaveData.LeaguePlayerData pair = leagueSaveData.playerList[i];
			if(pair.cupID == cupID) {
				cupPlayerList.Add(pair);
			}
		}
		
		return cupPlayerList;
	}
	
	/// <summary>
	/// Sorts with LeagueSaveData.CompareWeight, then moves the local player to the first slot of
	/// its tie group, so on equal weight the local player is listed ahead of the tied NPCs.
	/// </summary>
	public List<LeagueSaveData.LeaguePlayerData> CreateRankedList(CupConfig.CupID cupID) {
		List<LeagueSaveData.LeaguePlayerData> cupRanking = GetCupPlayerList(cupID);
		cupRanking.Sort(LeagueSaveData.CompareWeight);
		
		// Changes the order of players with equal score values
		for (int i=0; i<cupRanking.Count; i++) {
			// For the local player at i, the first j with the same weight is the start of its tie
			// group; if an NPC sits there, the two swap. After a swap an NPC occupies i, so the
			// local player moves at most once.
			if(cupRanking[i].playerID.playerType == PlayerID.PlayerType.LOCAL) {
				for (int j=0; j<cupRanking.Count; j++) {
					if(cupRanking[j].weight == cupRanking[i].weight) {
						if(cupRanking[j].playerID.playerType == PlayerID.PlayerType.NPC) {
							LeagueSaveData.LeaguePlayerData holder = cupRanking[j];
							cupRanking[j] = cupRanking[i];
							cupRanking[i] = holder;
						}
						break;
					}
				}
			}
		}
		
		return cupRanking;
	}
	
	/// <summary>
	/// Position-based rank: 1 for the list head, no shared ranks, -1 when the player is absent. A
	/// null list is built from the cup's save data.
	/// </summary>
	public int GetRankInList(List<LeagueSaveData.LeaguePlayerData> cupRanking, CupConfig.CupID cupID, PlayerID playerID) {
		if (cupRanking == null) {
			cupRanking = CreateRankedList (cupID);
		}
		int rank = 0;
		
		foreach (LeagueSaveData.LeaguePlayerData lpd in cupRanking) {
			rank++;
			if(lpd.playerID.IsEqualTo(playerID)) {
				return rank;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Dense rank by weight: tied players share a rank, and the next distinct weight takes the next
	/// number. Example: with weights 50, 30, 30, 10, both 30s get rank 2 and the 10 gets rank 3.
	/// </summary>
	public int GetRank(List<LeagueSaveData.LeaguePlayerData> cupRanking, CupConfig.CupID cupID, PlayerID playerID) {
		if (cupRanking == null) {
			cupRanking = CreateRankedList (cupID);
		}
		// If the player is absent, playerWeight stays 0, so the rank of the first entry with
		// weight 0 is returned, or -1 when there is none.
		int playerWeight = 0;
		foreach (LeagueSaveData.LeaguePlayerData lpd in cupRanking) {
			if(lpd.playerID.IsEqualTo(playerID)) {
				playerWeight = lpd.weight;
			}
		}
		
		int previousWeight = -1;
		int rank = 0;
		foreach (LeagueSaveData.LeaguePlayerData lpd in cupRanking) {
			if(lpd.weight != previousWeight) {
				rank++;
			}
			
			if(lpd.weight == playerWeight) {
				return rank;
			}
			previousWeight = lpd.weight;
		}
		
		return -1;
	}

	/// <summary>
	/// Gives each NPC in playerConfigs a random character whose gender matches its name, drawn from
	/// character IDs 0 to 4.
	/// </summary>
	public void SetRandomNPCCharacterIDs(CharacterConfig.CharacterID excludedChar) {
		List<CharacterConfig.CharacterID> femaleArray = new List<CharacterConfig.CharacterID>();
		List<CharacterConfig.CharacterID> maleArray = new List<CharacterConfig.CharacterID>();

		for (int num=0; num<5; num++) {
			CharacterConfig.CharacterID charID = (CharacterConfig.CharacterID)num;
			if(CharacterCollection.GetCharacterConfig(charID).isFemale) {
				femaleArray.Add(charID);
			}
			else {
				maleArray.Add(charID);
			}
		}

		// The excluded character is removed only while a group has more than one entry, so a
		// non-empty group keeps at least one choice; Remove does nothing when the ID belongs to
		// the other group.
		if(femaleArray.Count > 1) {
			femaleArray.Remove(excludedChar);
		}
		if(maleArray.Count > 1) {
			maleArray.Remove(excludedChar);
		}

		foreach (PlayerConfig lpc in playerConfigs) {
			if(lpc.playerID.playerType == PlayerID.PlayerType.NPC) {
				if(lpc.isFemaleName) {
					lpc.charID = femaleArray[UnityEngine.Random.Range(0, femaleArray.Count)];
				}
				else {
					lpc.charID = maleArray[UnityEngine.Random.Range(0, maleArray.Count)];
				}
			}
		}

	}
	#endregion
	
	#region Score
	
	/// <summary>
	/// Resolves the current opponent in playerConfigs; while leagueMatchDataUpdated is set, the
	/// cached ID is used, so the opponent stays fixed after the match data is written.
	/// </summary>
	public PlayerConfig GetCurrentNPCOpponent(CupConfig.CupID cupID) {
		PlayerID playerID;
		if (leagueMatchDataUpdated) {
			playerID = currentOpponent;
		}
		else {
			playerID = leagueSaveData.GetCurrentOpponent (cupID, playerSaveData.leaguePlayerConfig.playerID);
		}
		return GetPlayerConfig (playerID);
	}
	
	public int GetOpLevelScoreCurrent() {
		// Example: a current max of 200 and a percentage of 0.6 give 120.
		return Mathf.RoundToInt (opLevelScoreCurrentMax * currentOpponentLevelScorePercentage);
	}
	
	// computed at Level Start! Composes it based on: opLevelScoreCurrentMax, currentOpponentLevelScorePercentage   AND   goalReachedModifier
	public int GetOpLevelScoreAtEnd() {
		// With goalReachedModifier 0.5, the same values give 200 × 0.6 × 0.5 = 60.
		return Mathf.RoundToInt (opLevelScoreCurrentMax * currentOpponentLevelScorePercentage * goalReachedModifier);
	}
	
	public int GetOpLevelScore() {
		return GetScoreByFishDict (opLevelFishDict);
	}

	// Level Start - Fish Data
	public void InitLevelFishDataStart() {
		// Order matters: the percentage and the level's fish totals must exist before
		// InitOpLevelFish draws. The modifier is reset to 1 so a value left from the previous
		// level end is not reused.
		InitCurrentOpponentLevelScorePercentage ();
		InitLevelFishMax ();
		
		SetGoalReachedModifier ();
		InitOpLevelFish ();
	}
	
	// Level End - Fish Data
	public void InitLevelFishDataEnd(float goalPercentage=1.0f) {
		// Values above 1 are capped, so the end target never exceeds the full start target; values
		// below 1 pass unchanged.
		if (goalPercentage > 1f) {
			goalPercentage = 1f;	
		}
		
		SetGoalReachedModifier (goalPercentage);
		// The redraw clears the previous draw; because InitOpLevelFish takes a Max, the target
		// never falls below GetOpLevelScoreCurrent.
		InitOpLevelFish ();
	}

	// Level Start
	// Gets Percentage by DifficultyPathManager and its MinScoreModifier
	private void InitCurrentOpponentLevelScorePercentage() {
		// In multiplayer, the percentage from the previous call stays in place.
		if (UserProfile.SharedInstance ().currentGameMode == UserProfile.GameMode.MULTIPLAYER) {
			return;
		}

		bool isArchEnemy = false;
		// Tutorial and test levels skip the strong-player check and always use the normal
		// difficulty value.
		if (!LevelManager.SharedInstance().IsRunningLevelTutorialLevel() && !LevelManager.SharedInstance().IsRunningLevelTestLevel()) {
			PlayerID strongPlayer = GetStrongPlayer (selectedCup);
			isArchEnemy = GetCurrentNPCOpponent (selectedCup).playerID.IsEqualTo (strongPlayer);
		}

		// Computes (1 - m) × d + m from the min modifier m and difficulty value d, so d from 0 to
		// 1 maps onto m to 1. Example: m = 0.4, d = 0.5 gives 0.6 × 0.5 + 0.4 = 0.7.
		currentOpponentLevelScorePercentage = (1.0f-DifficultyPathManager.SharedInstance().GetMinScoreModifier())*DifficultyPathManager.SharedInstance().GetDifficultyValue(isArchEnemy) + DifficultyPathManager.SharedInstance().GetMinScoreModifier();
	}
	
	// Level Start
	private void InitLevelFishMax() {
		overallLevelFishDict.Clear ();

		opLevelScoreMax = 0;
		
		// Sums the scoreMax of every FishSpawnerBase in the scene and merges their spawn
		// dictionaries by fish ID, adding counts for IDs that several spawners share.
		FishSpawnerBase[] fishSpawners = GameObject.FindObjectsOfType<FishSpawnerBase>();
		foreach (FishSpawnerBase open in fishSpawners) {
			Dictionary<FishController.FishID, int> dict = open.GetGeneralSpawnDict();
			opLevelScoreMax += open.scoreMax;
			
			foreach( KeyValuePair<FishController.FishID, int> entry in dict ) {
				if(overallLevelFishDict.ContainsKey(entry.Key)) {
					overallLevelFishDict[entry.Key] += entry.Value;
				}
				else {
					overallLevelFishDict.Add (entry.Key, entry.Value);
				}
			}
		}
		BossZone zone = LevelController.instance.GetBossZone();
		// The boss entry is added with Dictionary.Add, so spawner dictionaries must not already
		// hold BOSSFISH, or Add throws.
		if(zone != null) {
			overallLevelFishDict.Add(FishController.FishID.BOSSFISH, zone.bossScore);
		}
	}
	
	// Level Start - Level End
	private void SetGoalReachedModifier( float goalPercentage=1.0f ) {
		goalReachedModifier = goalPercentage;
	}
	
	// Level Start - Level End
	private void InitOpLevelFish() {
      	opLevelFishDict.Clear();

		int scoreSum = 0;
		int scoreCount = 0;

		// The target is the full-level score scaled by percentage and modifier, but never less
		// than the score from spawners active so far. Example: max 300, percentage 0.7 and
		// modifier 0.5 give 105; if GetOpLevelScoreCurrent is 120, the target becomes 120.
		int scoreToReach = Mathf.Max(Mathf.RoundToInt (opLevelScoreMax * currentOpponentLevelScorePercentage * goalReachedModifier), GetOpLevelScoreCurrent());

		// BOSSFISH is left out of the denominator, so the non-boss shares add up to 1.
		foreach( KeyValuePair<FishController.FishID, int> entry in overallLevelFishDict ) {
			if (entry.Key != FishController.FishID.BOSSFISH) {
				scoreSum += entry.Value;
			}
		}
		
		// Each pass picks one fish ID with probability equal to its count share and adds that
		// fish's score, until the total reaches the target; the last fish may overshoot it.
		// Example: counts 3 and 1 give the first ID a 75% chance per pass.
		while (scoreCount < scoreToReach) {
			float accScore = 0;
			float rand = UnityEngine.Random.value;
			
			foreach( KeyValuePair<FishController.FishID, int> entry in overallLevelFishDict ) {
				accScore += ((float)entry.Value/(float)scoreSum);
				if(rand < accScore) {
					if(opLevelFishDict.ContainsKey(entry.Key)) {
						opLevelFishDict[entry.Key]++;
					}
					else {
						opLevelFishDict.Add (entry.Key, 1);
					}
					scoreCount += this.GetScoreByFishID( entry.Key );
					break;
				}
			}
		}
	}
	
	// Called by external spawners
	public void AddCurrentSpawnerScoreMax(int spawnerScoreMax) {
		// Accumulates across spawner calls until ResetPersistantLevelData clears it.
		opLevelScoreCurrentMax += spawnerScoreMax;
	}
	
	/// <summary>
	/// Sums each ID's scoreValue times its count.
	/// </summary>
	private int GetScoreByFishDict(Dictionary<FishController.FishID, int> fishDict) {
		int result = 0;
		foreach( KeyValuePair<FishController.FishID, int> entry in fishDict ) {
			FishController fc = FishCollection.GetFishController( entry.Key );
			result += fc.scoreValue * entry.Value;
		}
		return result;
	}
	
	private int GetScoreByFishID(FishController.FishID id) {
		FishController fc = FishCollection.GetFishController( id );
		return fc.scoreValue;
	}
	
	#endregion
	
	#region Star System
	
	public void UpdateCurrentLevelStars(int myScore, int opScore) {
		currentLevelStars = GetLevelStars (myScore, opScore);
		// Called twice with the arguments swapped, so each side's stars come from its own score
		// relative to the other's.
		currentOpLevelStars = GetLevelStars (opScore, myScore);
	}
	
	private int GetLevelStars(int score, int scoreToCompareTO) {
		// Example: 120 against 100 gives 1.2, two stars; the reverse, 100/120 ≈ 0.83, gives none.
		// A zero comparison score yields Infinity (three stars) or, for 0/0, NaN, which fails
		// every test and gives zero.
		float myPercentage = (float)score / (float)scoreToCompareTO;
		
		if ( myPercentage >= starsCondition_3) {
			return 3;
		} else if (myPercentage >= starsCondition_2) {
			return 2;
		} else if (myPercentage >= 1) {
			return 1;
		} else { // missing stars
			return 0;
		}
	}
	#endregion

	/// <summary>
	/// Clears the per-level scores, stars and fish dictionaries; goalReachedModifier and
	/// opLevelScoreAtStart keep their values.
	/// </summary>
	public void ResetPersistantLevelData() {
		currentOpponentLevelScorePercentage = 0f;
		
		opLevelScoreMax = 0;
		opLevelScoreCurrentMax = 0;

		currentLevelStars = 0;
		currentOpLevelStars = 0;
		
		overallLevelFishDict.Clear ();
		opLevelFishDict.Clear ();
	}

	public enum Trophy {
		GOLD, SILVER, BRONZE, NONE
	}
	
	/// <summary>
	/// Dense rank of the local player, as GetRank counts it, from a freshly sorted list.
	/// </summary>
	public int GetLocalPlayerRank(CupConfig.CupID cupID) {
		PlayerID playerID = UserProfile.SharedInstance().GetSaveData().playerSaveData.leaguePlayerConfig.playerID;
		return GetRank (CreateRankedList (cupID), cupID, playerID);
	}

	// Called after every fished cup to check if player rank made the player gain a trophy
	public Trophy GetTrophyByRank(int rank) {
		// Ranks 1 to 3 map to gold, silver and bronze; any other value, including -1, gives NONE.
		switch (rank) {
		case 1:
			return Trophy.GOLD;
		case 2:
			return Trophy.SILVER;
		case 3:
			return Trophy.BRONZE;
		default:
			return Trophy.NONE;
		}
	}

	/// <summary>
	/// Linear search of the configs built in Init; returns null with a logged error for an unknown
	/// ID.
	/// </summary>
	public CupConfig GetCupConfig(CupConfig.CupID cupID) {
		for (int i=0; i<cupConfigs.Count; i++) {
			CupConfig cupConfig = cupConfigs[i];
			if(cupConfig.cupID == cupID) {
				return cupConfig;
			}
		}
		
		Debug.LogError ("LeagueManager::GetCupConfig() : CupID not found : " + cupID);
		return null;
	}
	
	/// <summary>
	/// Adds the first, second or third counter of every cupData entry for the cup; Trophy.NONE
	/// matches no case and returns 0.
	/// </summary>
	public int GetTrophyCount(CupConfig.CupID cupID, Trophy trophy) {
		int trophyCount = 0;
		
		for(int i=0; i<leagueSaveData.cupDataList.Count; i++) {
			LeagueSaveData.CupData cupData = leagueSaveData.cupDataList[i];
			if(cupData.cupID == cupID) {
				switch (trophy) {
				case Trophy.GOLD:
					trophyCount += cupData.first;
					break;
				case Trophy.SILVER:
					trophyCount += cupData.second;
					break;
				case Trophy.BRONZE:
					trophyCount += cupData.third;
					break;
				}
			}
		}

		return trophyCount;
	}

	/// <summary>
	/// Sums over cup IDs 0 to 4, the same range Init uses.
	/// </summary>
	public int GetTrophyCount(Trophy trophy) {
		int trophyCount = 0;

		for (int num=0; num<5; num++) {
			CupConfig.CupID cupID = (CupConfig.CupID)num;
			trophyCount += GetTrophyCount(cupID, trophy);
		}

		return trophyCount;
	}

	/// <summary>
	/// Adds finishedCups over every cupData entry with this cup ID.
	/// </summary>
	public int GetCupsFinishedCount(CupConfig.CupID cupID) {
		int finishedCount = 0;
		
		for(int i=0; i<leagueSaveData.cupDataList.Count; i++) {
			LeagueSaveData.CupData cupData = leagueSaveData.cupDataList[i];
			if(cupData.cupID == cupID) {
				finishedCount += cupData.finishedCups;
			}
		}
		
		return finishedCount;
	}

	public int GetCupsFinishedCount() {
		int finishedCount = 0;

		for (int num=0; num<5; num++) {
			CupConfig.CupID cupID = (CupConfig.CupID)num;
			finishedCount += GetCupsFinishedCount(cupID);
		}

		return finishedCount;
	}

	/// <summary>
	/// Acts only when the running level's index in the cup is at or beyond the last index, for
	/// example index 2 of a three-level cup.
	/// </summary>
	public void CheckSelectedCupFinished(bool isLevelStart = false) {
		if (UserProfile.SharedInstance ().currentGameMode == UserProfile.GameMode.MULTIPLAYER) {
			return;
		}

		LevelManager levelManagerInstance = LevelManager.SharedInstance ();
		CupConfig selectedCupConfig = GetCupConfig (selectedCup);
		if ((levelManagerInstance.GetCupLevelIndex (selectedCup, levelManagerInstance.GetRunningLevel ()) >= (selectedCupConfig.cupLevels.Count - 1))) {
			int localPlayerRank = GetLocalPlayerRank (selectedCup);
			// At level start, the rank is remembered; at level end, that stored rank is passed to
			// RemoveCupRankData before AddCupData records the current rank.
			if (isLevelStart) {
				cupFinishingRankOnLevelStart = localPlayerRank;
			}
			leagueSaveData.finishedCupID = selectedCup;
			leagueSaveData.finishedCupRank = localPlayerRank;
			// cupFinishingRankOnLevelStart is -1 unless the start call reached this block, so an
			// end call without a matching start record removes nothing.
			if(!isLevelStart && cupFinishingRankOnLevelStart > 0) {
				leagueSaveData.RemoveCupRankData(selectedCup, cupFinishingRankOnLevelStart);
			}
			leagueSaveData.AddCupData(selectedCup, localPlayerRank);
		}
	}
	
	/// <summary>
	/// Commits the level's opponent result to the save data at level start. It depends on
	/// opLevelFishDict having been drawn first, since GetOpLevelScore reads it.
	/// </summary>
	public void UpdateSaveDataOnLevelStart() {
		if (LevelManager.SharedInstance ().IsRunningLevelTutorialLevel () || LevelManager.SharedInstance ().IsRunningLevelTestLevel () || UserProfile.SharedInstance ().currentGameMode == UserProfile.GameMode.MULTIPLAYER) {
			return;
		}
		
		LeagueSaveData leagueSaveData = UserProfile.SharedInstance().GetSaveData().leagueSaveData;
		PlayerSaveData playerSaveData = UserProfile.SharedInstance().GetSaveData().playerSaveData;
		
		LevelManager levelManagerInstance = LevelManager.SharedInstance ();
		playerSaveData.SetNewLastPlayedCupLevel (selectedCup, levelManagerInstance.GetCupLevelIndex (selectedCup, levelManagerInstance.GetRunningLevel ()));
		playerSaveData.SetCupLevelStarted (selectedCup);
		// Runs before any of the weight changes below.
		leagueSaveData.SetOldDataFromCurrentData (selectedCup);

		currentOpponent = GetCurrentNPCOpponent (selectedCup).playerID;
		PlayerID playerOneID = UserProfile.SharedInstance ().GetSaveData ().playerSaveData.leaguePlayerConfig.playerID;
		PlayerID playerTwoID = GetCurrentNPCOpponent (selectedCup).playerID;

		int opponentCurrentWeight = leagueSaveData.GetWeight (selectedCup, playerTwoID);
		int newTotalOpponentScore = GetOpLevelScore ();
		
		opLevelScoreAtStart = opponentCurrentWeight;
		
		// The opponent's weight grows by the drawn fish score; AddWeightToNPCs then simulates the
		// other NPCs, skipping this opponent.
		leagueSaveData.SetWeight (selectedCup, playerTwoID, opponentCurrentWeight+newTotalOpponentScore);
		AddWeightToNPCs (selectedCup, playerTwoID);
		
		LeagueSaveData.LeagueMatchData leagueMatchData = new LeagueSaveData.LeagueMatchData ();
		leagueMatchData.cupID = selectedCup;
		leagueMatchData.player1 = playerOneID;
		leagueMatchData.player2 = playerTwoID;
		// The local player's match weight starts at 0 here, while the opponent's is the drawn
		// score.
		leagueMatchData.weightPlayer1 = 0;
		leagueMatchData.weightPlayer2 = newTotalOpponentScore;
		
		leagueSaveData.SetMatchData (leagueMatchData);
		// From here on, GetCurrentNPCOpponent returns currentOpponent.
		leagueMatchDataUpdated = true;

		// Reset so that CheckSelectedCupFinished stores a rank only when this level finishes the
		// cup.
		cupFinishingRankOnLevelStart = -1;
		CheckSelectedCupFinished (true);

		UserProfile.SharedInstance ().GetSaveData ().Save ();
	}
	
	public void ShowDebugLog(string tag) {
	}

}
