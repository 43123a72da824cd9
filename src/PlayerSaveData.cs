/*
 * Collects the per-player save state: the local league profile, selected character and boat,
 * fishing box, money, collected fish, per-cup progress, achievements, settings, quests and a total
 * score. Most helpers keep one entry per key in a list, updating a match found by linear scan or
 * appending a new entry. GetOverallCollectedFishScore sums the fish values, and
 * ConvertOverallToTotalScore seeds totalScore from that sum only while totalScore is still zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class PlayerSaveData 
{
	public PlayerConfig leaguePlayerConfig;
	
	public CharacterConfig.CharacterID selectedCharacterID;
	
	public BoatConfig.BoatID selectedBoatID;
	
	public FishingBoxSaveData fishingBox;
	
	public int difficultyPathIndex;
	public int difficultyPathLoseCounter;
	
	public MoneySaveData money;
	
	// this list sums up all collected fish for the score preview at the end of the levels
	public List<CollectedFishData> overallCollectedFish;
	
	// this class contains the data per cup concerning which level the player is at for each cup
	// also it stores if the player is new in that cup and is used to highlight the cup buttons in the cup selection
	public List<CupLevelData> cupLevelDataList;
	/// <summary>
	/// Holds, per cup, how many levels were started. SetCupLevelStarted fills it.
	/// </summary>
	public List<CupLevelCountData> cupLevelCountDataList;
	
	public List<AchievementData> achievementDataList;
	public int achievementMillionaireCoinCount = 0;
	
	public bool lunchBoxUsed;
	public long lunchBoxTime = -1;
	public float lunchBoxCurrentSpecialWeaponChance = 0f;
	
	public bool vibrationEnabled = true;
	public float musicVolume = 0.7f;
	public float sfxVolume = 1f;
	
	public bool playernameInputWasShown = false;
	public bool firstSocialLogin = true; // for online challenges facebook share
	
	public bool analyticsQuestionWasShown = false;
	public bool analyticsEnabledByUser = false;
	
	
	public List<QuestData> savedQuestList;
	
	public int totalScore = 0;
	
	
	[System.Serializable]
	public class CollectedFishData
	{
		public FishController.FishID fishID;
		public int amount;
	}
	
	[Serializable]
	public class CupLevelData
	{
		public CupConfig.CupID cupID;
		public int lastCupLevelIndex;
		public bool isNew;
	}
	
	[Serializable]
	public class CupLevelCountData
	{
		public CupConfig.CupID cupID;
		public int cupLevelsStarted;
	}
	
	[Serializable]
	public class AchievementData
	{
		public Achievement.AchievementType type;
		public int progress;
	}
	
	/// <summary>
	/// itemID is declared as object, so XmlSerializer needs each concrete type it may hold listed
	/// here in order to write and read it.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(ItemConfigurations.CharacterCustomization))]
	[XmlInclude(typeof(CharacterConfig.CharacterID))]
	[XmlInclude(typeof(BoatConfig.BoatID))]
	[XmlInclude(typeof(ItemConfigurations.CoinPackage))]
	[XmlInclude(typeof(ItemConfigurations.WallOfFameCollection))]
	[XmlInclude(typeof(ItemConfigurations.DollarPackage))]
	[XmlInclude(typeof(ItemConfigurations.BoatCustomization))]
	[XmlInclude(typeof(ItemConfigurations.DollarMegaPackage))]
	public class QuestData
	{
		public LevelConfigurations.LevelID levelId;
		public string prefabName;
		public System.Object itemID;
		public bool active;
		
		
	}

	/// <summary>
	/// charID takes selectedCharacterID while that field still holds its enum default, since
	/// nothing sets it during construction.
	/// </summary>
	public PlayerSaveData()
	{
		leaguePlayerConfig = new PlayerConfig();
		leaguePlayerConfig.playerID = PlayerID.CreateLocalID(0);
		leaguePlayerConfig.playerName = "YOU";
		leaguePlayerConfig.charID = this.selectedCharacterID;
		
		fishingBox = new FishingBoxSaveData();
		
		money = new MoneySaveData();
		
		overallCollectedFish = new List<CollectedFishData>();
		
		cupLevelDataList = new List<CupLevelData>();
		
		cupLevelCountDataList = new List<CupLevelCountData>();
		
		achievementDataList = new List<AchievementData>();
		
		savedQuestList = new List<QuestData>();
	}
	
	
	/// <summary>
	/// Trims fishing box entries beyond the current box's slotsMax, by list position rather than by
	/// slotIndex. Example: slotsMax 3 with 5 entries removes 2 entries starting at index 3.
	/// </summary>
	public void FixSaveGameBug()
	{
		int fishingBoxSlotsMax = Singleton<FishingBoxManager>.SharedInstance().GetBoxConfig(fishingBox.currentBoxID).slotsMax;
		int nullFishingBoxSlotsMax = fishingBox.slotDataList.Count - fishingBoxSlotsMax;
		
		if (fishingBoxSlotsMax < fishingBox.slotDataList.Count)
		{
			fishingBox.slotDataList.RemoveRange(fishingBoxSlotsMax, nullFishingBoxSlotsMax);	
		}
	}
	
	/// <summary>
	/// Records the cup's last played level and always flags the cup as new, creating the entry on
	/// first use.
	/// </summary>
	public void SetNewLastPlayedCupLevel(CupConfig.CupID cupID, int lastPlayedCupLevelIndex)
	{
		foreach (CupLevelData cupLevelData in cupLevelDataList)
		{
			if (cupLevelData.cupID == cupID)
			{
				cupLevelData.lastCupLevelIndex = lastPlayedCupLevelIndex;
				cupLevelData.isNew = true;
				return;
			}
		}
		
		CupLevelData newCupLevelData = new CupLevelData();
		newCupLevelData.cupID = cupID;
		newCupLevelData.lastCupLevelIndex = lastPlayedCupLevelIndex;
		newCupLevelData.isNew = true;
		cupLevelDataList.Add(newCupLevelData);
	}
	
	/// <summary>
	/// Only changes existing entries; a cup with no entry stays without one.
	/// </summary>
	public void SetIsNewCupLevel(CupConfig.CupID cupID, bool isNew)
	{
		foreach (CupLevelData cupLevelData in cupLevelDataList)
		{
			if (cupLevelData.cupID == cupID)
			{
				cupLevelData.isNew = isNew;
			}
		}
	}
	
	public CupLevelData GetCupLevelData(CupConfig.CupID cupID)
	{
		foreach (CupLevelData cupLevelData in cupLevelDataList)
		{
			if (cupLevelData.cupID == cupID)
			{
				return cupLevelData;
			}
		}
		return null;
	}
	
	/// <summary>
	/// A cup's counter starts at 1 on its first call.
	/// </summary>
	public void SetCupLevelStarted(CupConfig.CupID cupID)
	{
		foreach (CupLevelCountData cupLevelCountData in cupLevelCountDataList)
		{
			if (cupLevelCountData.cupID == cupID)
			{
				cupLevelCountData.cupLevelsStarted++;
				return;
			}
		}
		
		CupLevelCountData newCupLevelCountData = new CupLevelCountData();
		newCupLevelCountData.cupID = cupID;
		newCupLevelCountData.cupLevelsStarted = 1;
		cupLevelCountDataList.Add(newCupLevelCountData);
	}
	
	public int GetCupLevelsStarted(CupConfig.CupID cupID)
	{
		foreach (CupLevelCountData cupLevelCountData in cupLevelCountDataList)
		{
			if (cupLevelCountData.cupID == cupID)
			{
				return cupLevelCountData.cupLevelsStarted;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Sums the started levels of cup IDs 0 through 4 in enum order. Cups outside that range are
	/// not counted.
	/// </summary>
	public int GetCupLevelsStarted()
	{
		int cupLevelsStarted = 0;
		for (int i=0; i<5; i++)
		{
			CupConfig.CupID cupID = (CupConfig.CupID)(i);
			
			cupLevelsStarted += GetCupLevelsStarted(cupID);
		}
		
		return cupLevelsStarted;
	}
	
	public void AddCollectedFish(FishController.FishID fishID, int amount)
	{
		for (int i=0; i<overallCollectedFish.Count; i++)
		{
			CollectedFishData fish = overallCollectedFish[i];
			if (fish.fishID == fishID)
			{
				fish.amount += amount;
				return;
			}
		}
		
		CollectedFishData fishData = new CollectedFishData();
		fishData.fishID = fishID;
		fishData.amount = amount;
		overallCollectedFish.Add(fishData);
	}
	
	/// <summary>
	/// Boss fish score a flat 25 each, and other fish use their prefab's scoreValue. Example: 3
	/// fish with scoreValue 10 and 2 boss fish give 30 + 50 = 80.
	/// </summary>
	public int GetOverallCollectedFishScore()
	{
		int overallScore = 0;
		
		for (int i=0; i<overallCollectedFish.Count; i++)
		{
			CollectedFishData fish = overallCollectedFish[i];
			if (fish.fishID != FishController.FishID.BOSSFISH)
			{
				FishController fishPrefab = FishCollection.GetFishController(fish.fishID);
				overallScore += fishPrefab.scoreValue * fish.amount;
			}
			else
			{
				overallScore += 25 * fish.amount;
			}
		}
		
		return overallScore;
	}
	
	public void ShowOverallCollectedFishDebugMessage()
	{
	}
	
	/// <summary>
	/// Overwrites the progress rather than adding to it; a new achievement type gets its own entry.
	/// </summary>
	public void SetAchievementProgress(Achievement.AchievementType type, int value)
	{
		AchievementData achievement = null;
		
		for (int i=0; i<achievementDataList.Count; i++)
		{
			achievement = achievementDataList[i];
			if (achievement.type == type)
			{
				achievement.progress = value;
				return;
			}
		}
		
		achievement = new AchievementData();
		achievement.type = type;
		achievement.progress = value;
		achievementDataList.Add(achievement);
	}
	
	/// <summary>
	/// Pushes every stored progress value to the social gaming manager, in list order.
	/// </summary>
	public void SyncAchievementProgress()
	{
		GlobalSocialGamingManager sgm = Singleton<GlobalSocialGamingManager>.SharedInstance();
		
		for (int i=0; i<achievementDataList.Count; i++)
		{
			sgm.InitAchievementProgress(achievementDataList[i].type, achievementDataList[i].progress);
		}
	}
	
	public void SetAchievementMillionaireCoinCount(int value)
	{
		achievementMillionaireCoinCount = value;
	}
	
	public int GetAchievementMillionaireCoinCount()
	{
		return achievementMillionaireCoinCount;
	}
	
	
	
	
	// SAVE GAME
	public void SetQuestData(LevelConfigurations.LevelID levelId, string prefabName, System.Object itemID, bool isActive)
	{
		// Deactivating only clears the active flag and keeps the stored prefab and item, while
		// activating replaces all three. The loop does not stop at the first match, so every entry
		// with this level ID is updated. A new entry is added only when none exists.
		bool questExist = false;
		for (int i = 0; i < savedQuestList.Count; i++)
		{
			if(savedQuestList[i].levelId == levelId)
			{
				questExist = true;
				if(isActive)
				{
					savedQuestList[i].prefabName = prefabName;
					savedQuestList[i].itemID = itemID;
					savedQuestList[i].active = isActive;
				}
				else
				{
					savedQuestList[i].active = isActive;
				}
			}
		}
		
		if(!questExist)
		{
			QuestData questData = new QuestData();
			questData.active = isActive;
			questData.prefabName = prefabName;
			questData.itemID = itemID;
			questData.levelId = levelId;
			savedQuestList.Add(questData);
		}
	}
	
	/// <summary>
	/// Recreates a null list first, so later calls find a list. Returns null when the level has no
	/// quest entry.
	/// </summary>
	public QuestData GetQuestData(LevelConfigurations.LevelID levelId)
	{
		if(savedQuestList == null)
		{
			savedQuestList = new List<QuestData>();
		}
		
		for (int i = 0; i < savedQuestList.Count; i++)
		{
			if(savedQuestList[i].levelId == levelId)
			{
				return savedQuestList[i];
			}
		}
		
		return null;
	}
	
	public void AddTotalScore(int value)
	{
		totalScore += value;	
	}
	
	public int GetTotalScore()
	{
		return totalScore;
	}
	
	/// <summary>
	/// Seeds totalScore from the collected fish only while it is zero; once it holds any other
	/// value, further calls change nothing.
	/// </summary>
	public void ConvertOverallToTotalScore()
	{
		if(totalScore == 0)
		{
			totalScore = GetOverallCollectedFishScore();
		}
	}
}
