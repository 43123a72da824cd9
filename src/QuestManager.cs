/*
 * Chooses, prepares and tracks one quest per level. SelectNewQuest either resumes the quest prefab
 * and reward stored in the player's save data or draws a random prefab from pools built per
 * difficulty. It then instantiates an inactive copy, scales its targets to the current difficulty
 * and saves the pick. OnLevelStart must follow, since it reads selectedQuest to set the per-zone
 * quest fish cap and hands this manager to the HUD. OnQuestStart marks the quest active and clears
 * the saved pick; CountQuest, ResetQuestCounter, StartKillAtOnceTimer and AchieveQuest then move
 * the count until the reward is granted, and OnLevelEnd resets everything for the next selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class QuestManager : MonoBehaviour 
{
	/// <summary>
	/// Difficulty pools, appended to by each SelectNewQuest that does not resume a stored quest and
	/// emptied in OnLevelEnd; a prefab listed in two pool objects appears twice in a list.
	/// </summary>
	private List<GameObject> easyQuests;
	private List<GameObject> mediumQuests;
	private List<GameObject> hardQuests;

	[Tooltip("Currently used quest gameobject, if empty then auto generated from quest pool on runtime")]
	[SerializeField]
	private GameObject selectedQuestGo = null;
	/// <summary>
	/// The Quest component on the instantiated copy, so difficulty scaling and counting change the
	/// copy's values and not the prefab's.
	/// </summary>
	public Quest selectedQuest { get; private set; }

	[SerializeField]
	private QuestPoolObject[] levelQuests;

	public bool isQuestActive { get; private set; }

	private HUDQuestInfoDisplay hudQuestInfo;

	[SerializeField]
	private LevelConfigurations.LevelID levelID;
	/// <summary>
	/// Stored by item ID in the save data together with the quest prefab's name.
	/// </summary>
	public ItemConfig rewardItemConfig { get; private set; }

	private int levelSpawner;
	/// <summary>
	/// Zone count from LevelController, used as the divisor in OnLevelStart.
	/// </summary>
	private int zoneManagers;
	private int totalMaxSpawnLimit;
	/// <summary>
	/// Assigned in OnLevelStart only for the quest types listed there and only when not every fish
	/// counts as a quest fish; otherwise it keeps its earlier value, which is 0 before any
	/// assignment.
	/// </summary>
	private int questFishMaxPerZone;

	[SerializeField]
	private DifficultyPathManager.Difficulty selectedDifficulty = DifficultyPathManager.Difficulty.NONE;
	[SerializeField]
	private bool useDifficultyPath = true;

	/// <summary>
	/// Guards SelectNewQuest and tells OnDestroy whether the item-unlock handler may still be
	/// attached; only OnLevelEnd clears it.
	/// </summary>
	public bool isNewQuestSelected { get; private set; }


	public bool useQuests = true;
	private int defaultZoneAmount = 3;


	/// <summary>
	/// Kill-at-once window state: whether ResetTimer is looping, its next wait in seconds, and the
	/// level time of the latest kill.
	/// </summary>
	private bool resetTimeRunning = false;
	private float questResetTimer = 0;
	private float lastQuestTime = 0;


	public LevelConfigurations.LevelID GetLevelID()
	{
		return levelID;
	}


	private void Awake()
	{
		easyQuests = new List<GameObject>();
		mediumQuests = new List<GameObject>();
		hardQuests = new List<GameObject>();
	}


	/// <summary>
	/// Attached from SelectNewQuest until the quest starts. If the player unlocks the offered
	/// reward item in that time, a new reward is drawn and saved under the same prefab name, so the
	/// saved quest points to the new reward instead of the unlocked item.
	/// </summary>
	private void HandleEventOnItemUnlocked(ItemConfig itemConfig)
	{
		if (itemConfig == rewardItemConfig)
		{
			//Select new reward item when requested item was bought
			rewardItemConfig = ItemManager.SharedInstance().AssembleReward(
				ItemConfigurations.RewardState.QUEST, false);

			//Save item id for this quest
			UserProfile.SharedInstance().GetSaveData().playerSaveData.SetQuestData(
				levelID, selectedQuestGo.name, rewardItemConfig.itemID, true);
		}
	}


	/// <summary>
	/// This is a "helper" function for fish spawners to get how many quest fish are maximal in the active zone.
	/// Call this before you call SpawnFish().
	/// </summary>
	/// <returns></returns>
	public int GetQuestFishMaxPerZone()
	{
		// Stays 0 until OnLevelStart has assigned a value.
		return questFishMaxPerZone;
	}
	

	/// <summary>
	/// Turns a fractional spawn value into a whole fish count, using a random chance for the part
	/// above fishCount, and then takes the count out of the remaining budget. Example: maxFishValue
	/// 5, fishCount 2, spawnValue 2.5 leaves 0.5, so about half the time fishCount becomes 3 and
	/// maxFishValue 2; otherwise fishCount stays 2 and maxFishValue becomes 3.
	/// </summary>
	private void CalculateSpawnValue(ref int maxFishValue, ref int fishCount, float spawnValue)
	{
		if (fishCount < maxFishValue)
		{
			spawnValue -= fishCount;
			// Random.value lies in [0, 1], so a remainder of 1 or more always adds a fish.
			if (Random.value <= spawnValue)
			{
				fishCount++;
			}
			maxFishValue -= fishCount;
		}
		else
		{
			// Once the count reaches the budget, the count is clamped to it and the budget is used
			// up.
			fishCount = maxFishValue;
			maxFishValue = 0;
		}
	}


	public void SelectNewQuest()
	{
		// Only one selection per level cycle, because only OnLevelEnd clears isNewQuestSelected.
		if (isNewQuestSelected)
		{
			return;
		}
		else if (!useQuests)
		{
			return;
		}

		isNewQuestSelected = true;
		// Removed again in OnQuestStart, OnLevelEnd and OnDestroy; removing a handler that is no
		// longer attached does nothing.
		ItemManager.EventOnItemUnlocked += HandleEventOnItemUnlocked;
		bool isQuestAlreadyStored = false;
		bool isQuestAlreadySelected = false;		
		
		PlayerSaveData.QuestData storedQuest = UserProfile.SharedInstance().GetSaveData().playerSaveData.GetQuestData(levelID);

		// An active stored entry is a pick saved by an earlier selection that was never started,
		// because OnQuestStart overwrites it with an inactive, empty entry.
		if (storedQuest != null && storedQuest.active)
		{
			isQuestAlreadyStored = true;
			
			// The stored reward is kept only while it is still locked; isRequested marks it as the
			// item this quest offers, and OnQuestStart clears the flag.
			if (!ItemManager.SharedInstance().GetItemUnlocked(storedQuest.itemID))
			{
				rewardItemConfig = ItemManager.SharedInstance().GetItemConfig(storedQuest.itemID);
				rewardItemConfig.isRequested = true;
			}
			else
			{
				rewardItemConfig = ItemManager.SharedInstance().AssembleReward(
					ItemConfigurations.RewardState.QUEST, false);
			}
		}
		else
		{
			rewardItemConfig = ItemManager.SharedInstance().AssembleReward(
				ItemConfigurations.RewardState.QUEST, false);
		}

		selectedDifficulty = DifficultyPathManager.SharedInstance().GetDifficulty();		

		// Resuming searches every pool regardless of difficulty and matches by prefab name. If no
		// prefab matches, isQuestAlreadySelected stays false, so a fresh random quest is drawn and
		// saved over the stored one.
		if (isQuestAlreadyStored && selectedQuestGo == null)
		{
			for (int i = 0; i < levelQuests.Length; i++)
			{
				for (int j = 0; j < levelQuests[i].questPoolQuests.Length; j++)
				{
					if (levelQuests[i].questPoolQuests[j].name.Equals(storedQuest.prefabName))
					{
						selectedQuestGo = levelQuests[i].questPoolQuests[j];
						isQuestAlreadySelected = true;
						break;
					}
				}

				if (isQuestAlreadySelected)
				{
					break;
				}
			}
		}
		
		// A pool object flagged useForAllDifficulties joins all three lists; one with difficulty
		// NONE and the flag off joins none.
		if (!isQuestAlreadySelected)
		{
			for (int i = 0; i < levelQuests.Length; i++)
			{
				if (levelQuests[i].difficulty == DifficultyPathManager.Difficulty.EASY || levelQuests[i].useForAllDifficulties)
				{
					for (int j = 0; j < levelQuests[i].questPoolQuests.Length; j++)
					{
						easyQuests.Add(levelQuests[i].questPoolQuests[j]);
					}
				}
				if (levelQuests[i].difficulty == DifficultyPathManager.Difficulty.MEDIUM || levelQuests[i].useForAllDifficulties)
				{
					for (int j = 0; j < levelQuests[i].questPoolQuests.Length; j++)
					{
						mediumQuests.Add(levelQuests[i].questPoolQuests[j]);
					}
				}
				if (levelQuests[i].difficulty == DifficultyPathManager.Difficulty.HARD || levelQuests[i].useForAllDifficulties)
				{
					for (int j = 0; j < levelQuests[i].questPoolQuests.Length; j++)
					{
						hardQuests.Add(levelQuests[i].questPoolQuests[j]);
					}
				}
			}
		}
		
				
		// Random.Range with int bounds excludes the upper bound, so every index of the list can be
		// picked. With difficulty NONE or an empty list nothing is picked and no quest is
		// instantiated.
		if (selectedQuestGo == null)
		{
			switch(selectedDifficulty)
			{
			case DifficultyPathManager.Difficulty.EASY:
				if (easyQuests.Count > 0)
				{
					selectedQuestGo = easyQuests[Random.Range(0, easyQuests.Count)];
				}
				break;
				
			case DifficultyPathManager.Difficulty.MEDIUM:
				if (mediumQuests.Count > 0)
				{
					selectedQuestGo = mediumQuests[Random.Range(0, mediumQuests.Count)];
				}
				break;
				
			case DifficultyPathManager.Difficulty.HARD:
				if (hardQuests.Count > 0)
				{
					selectedQuestGo = hardQuests[Random.Range(0, hardQuests.Count)];
				}
				break;
			}
		}
		
		if (selectedQuestGo)
		{
			// The copy is parented under this manager and left inactive. Scaling runs here, before
			// OnLevelStart reads maxSpawns and maxComboSpawns.
			GameObject go = GameObject.Instantiate(selectedQuestGo) as GameObject;
			go.transform.parent = transform;
			selectedQuest = go.GetComponent<Quest>();
			ChangeValuesByDifficulty(selectedQuest);
			go.SetActive(false);

			// A resumed quest is already in the save data, so only new picks are written here.
			if (!isQuestAlreadySelected)
			{
				UserProfile.SharedInstance().GetSaveData().playerSaveData.SetQuestData(
					levelID, selectedQuestGo.name, rewardItemConfig.itemID, true);
			}
		}
	}


	public void OnLevelStart()
	{
		zoneManagers = LevelController.instance.GetZoneManagerCount();;

		// selectedQuest must already exist here; QuestSystem.OnLevelStart ensures this by calling
		// SelectNewQuest first.
		if (useQuests)
		{
			switch (selectedQuest.type)
			{
			// Combo quests cap each zone at maxComboSpawns directly, without dividing by the zone
			// count.
			case Quest.QuestType.KILL_WITH_COMBO:
				if (!selectedQuest.allFishAsQuestFish)
				{
					questFishMaxPerZone = selectedQuest.maxComboSpawns;
				}
				break;
			case Quest.QuestType.COLLECT_AMOUNT:
			case Quest.QuestType.KILL_WITH_SPECIAL_WEAPON:
			case Quest.QuestType.KILL_WITH_SUPERPOWER:
			case Quest.QuestType.KILL_AMOUNT:
				if (!selectedQuest.allFishAsQuestFish)
				{
					// Spreads the quest's spawns over the zones with 25% headroom, rounded up; the
					// float cast avoids integer division. Example: maxSpawns 10 over 3 zones gives
					// 10 / 3 * 1.25 = 4.17, so 5 per zone.
					questFishMaxPerZone = Mathf.CeilToInt(((float)selectedQuest.maxSpawns / zoneManagers) * 1.25f);
				}
				break;
			default:
				break;
			}
			
			// The HUD is looked up in the scene again on each level start.
			hudQuestInfo = FindObjectOfType(typeof(HUDQuestInfoDisplay)) as HUDQuestInfoDisplay;
			hudQuestInfo.InitQuest(this);
		}
	}


	public void OnLevelEnd()
	{
		isQuestActive = false;

		// The pools are rebuilt on every selection, so clearing them here keeps prefabs from
		// piling up across levels.
		easyQuests.Clear();
		mediumQuests.Clear();
		hardQuests.Clear();

		// Resetting the flag and the prefab lets the next SelectNewQuest resume or draw again.
		isNewQuestSelected = false;
		selectedQuestGo = null;
		Destroy(selectedQuest);
		ItemManager.EventOnItemUnlocked -= HandleEventOnItemUnlocked;
	}


	public void OnQuestStart()
	{
		if (!useQuests)
		{
			return;
		}
		else if (!isQuestActive)
		{
			if (selectedQuest)
			{
				hudQuestInfo.StartQuest();
			}
			// Set even when no quest was instantiated.
			isQuestActive = true;

			//Reset quest save data when quest is running
			UserProfile.SharedInstance().GetSaveData().playerSaveData.SetQuestData(
				levelID, string.Empty, null, false);

			// From here on the reward stays fixed: the requested flag is cleared and the unlock
			// handler is detached, so buying the item during the quest no longer swaps it.
			rewardItemConfig.isRequested = false;
			ItemManager.EventOnItemUnlocked -= HandleEventOnItemUnlocked;
		}
	}


	private void OnQuestSuccessfullyFinished()
	{
		// questAchieved makes the reward, sound and achievement happen once, even if both
		// CountQuest and AchieveQuest reach maxAmount.
		if (!selectedQuest.questAchieved)
		{
			selectedQuest.questAchieved = true;
			
			ItemManager.SharedInstance().OnItemWon(rewardItemConfig, ItemConfigurations.RewardState.QUEST);
			
			// Clearing isQuestActive stops CountQuest and ResetQuestCounter from changing the
			// count, and ends the kill-at-once loop at its next wake.
			isQuestActive = false;

			DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupIngameSFX", Camera.main.transform.position, 1, null, 0, "SFX_Quest_Solved");
			
			//Social Gaming / HO-03-10 / Achievement / ACHIEVEMENT_WORKAHOLIC
			GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_WORKAHOLIC, 1);	
		}
	}

	
	
	public void CountQuest()
	{
		// Counts only between OnQuestStart and success.
		if (isQuestActive)
		{
			selectedQuest.currentQuestCount++;
			hudQuestInfo.UpdateQuestCountDisplay();
			if (selectedQuest.currentQuestCount >= selectedQuest.maxAmount)
			{
				OnQuestSuccessfullyFinished();
			}
		}
	}
	
	
	public void ResetQuestCounter()
	{
		// Called by the kill-at-once timer when no kill came within the window.
		if (isQuestActive)
		{
			selectedQuest.currentQuestCount = 0;
			hudQuestInfo.UpdateQuestCountDisplay();
		}
	}


	public void StartKillAtOnceTimer()
	{
		// Every call moves the window's reference time to this kill; a coroutine that is already
		// running picks up the new time at its next wake, so no second coroutine is started.
		lastQuestTime = Time.timeSinceLevelLoad;

		if (!resetTimeRunning)
		{
			questResetTimer = selectedQuest.killAtOnceResetTime;
			StartCoroutine(ResetTimer());
		}
	}


	/// <summary>
	/// Waits out a window and resets the count when no kill arrived in it. Example with
	/// killAtOnceResetTime 2: a first kill at 10 s waits until 12 s. A kill at 11.5 s raises the
	/// count, so the next wait is 2 - (12 - 11.5) = 1.5 s and ends at 13.5 s, two seconds after the
	/// latest kill.
	/// </summary>
	private IEnumerator ResetTimer()
	{
		resetTimeRunning = true;
		int lastQuestCount = 0;

		while (resetTimeRunning)
		{
			// Snapshot compared after the wait to tell whether any kill was counted.
			lastQuestCount = selectedQuest.currentQuestCount;

			yield return new WaitForSeconds(questResetTimer);

			if (isQuestActive)
			{
				if (selectedQuest.currentQuestCount <= lastQuestCount)
				{
					ResetQuestCounter();
					resetTimeRunning = false;
				}
				else
				{
					// Remaining time of the window measured from the latest kill; 0 or less means
					// the window has already passed.
					questResetTimer = selectedQuest.killAtOnceResetTime - (Time.timeSinceLevelLoad - lastQuestTime);
					if (questResetTimer <= 0)
					{
						ResetQuestCounter();
						resetTimeRunning = false;
					}
				}
			}
			else
			{
				// An inactive quest ends the loop without resetting the count.
				resetTimeRunning = false;
			}
		}
	}


	public void AchieveQuest()
	{
		// Unlike CountQuest, this does not check isQuestActive; the questAchieved flag still
		// limits the reward to once.
		selectedQuest.SetQuestToMaxCount();
		hudQuestInfo.UpdateQuestCountDisplay();

		if (selectedQuest.currentQuestCount >= selectedQuest.maxAmount)
		{
			OnQuestSuccessfullyFinished();
		}
	}

	/// <summary>
	/// Changes the amount of quest value (Quest.maxAmount) and variables as quest spawns and HP with NPFC
	/// </summary>
	private void ChangeValuesByDifficulty(Quest quest)
	{
		// Spawn numbers are authored for quest.difficulty; for another selected difficulty they
		// are scaled by the ratio of the target maxAmount to the authored one and rounded up.
		// Example: authored MEDIUM with maxSpawns 20, maxAmountMedium 10 and maxAmountEasy 6,
		// played on EASY, gives 20 * 6 / 10 = 12. A matching or NONE authored difficulty leaves
		// spawns unchanged, and with NONE selected only the description is refreshed.
		switch (selectedDifficulty)
		{
		case DifficultyPathManager.Difficulty.EASY:
			if (quest.difficulty == DifficultyPathManager.Difficulty.MEDIUM)
			{
				quest.maxSpawns = Mathf.CeilToInt((float)quest.maxSpawns * (float)quest.maxAmountEasy / (float)quest.maxAmountMedium);
				quest.maxComboSpawns = Mathf.CeilToInt((float)quest.maxComboSpawns * (float)quest.maxAmountEasy / (float)quest.maxAmountMedium);
				quest.maxActiveAtOnce = Mathf.CeilToInt((float)quest.maxActiveAtOnce * (float)quest.maxAmountEasy / (float)quest.maxAmountMedium);
			}
			else if (quest.difficulty == DifficultyPathManager.Difficulty.HARD)
			{
				quest.maxSpawns = Mathf.CeilToInt((float)quest.maxSpawns * (float)quest.maxAmountEasy / (float)quest.maxAmountHard);
				quest.maxComboSpawns = Mathf.CeilToInt((float)quest.maxComboSpawns * (float)quest.maxAmountEasy / (float)quest.maxAmountHard);
				quest.maxActiveAtOnce = Mathf.CeilToInt((float)quest.maxActiveAtOnce * (float)quest.maxAmountEasy / (float)quest.maxAmountHard);
			}
			quest.maxAmount = quest.maxAmountEasy;
			quest.questFishHPModifier = quest.questFishHpModEasy;
			break;
		case DifficultyPathManager.Difficulty.MEDIUM:
			if (quest.difficulty == DifficultyPathManager.Difficulty.EASY)
			{
				quest.maxSpawns = Mathf.CeilToInt((float)quest.maxSpawns * (float)quest.maxAmountMedium / (float)quest.maxAmountEasy);
				quest.maxComboSpawns = Mathf.CeilToInt((float)quest.maxComboSpawns * (float)quest.maxAmountMedium / (float)quest.maxAmountEasy);
				quest.maxActiveAtOnce = Mathf.CeilToInt((float)quest.maxActiveAtOnce * (float)quest.maxAmountMedium / (float)quest.maxAmountEasy);
			}
			else if (quest.difficulty == DifficultyPathManager.Difficulty.HARD)
			{
				quest.maxSpawns = Mathf.CeilToInt((float)quest.maxSpawns * (float)quest.maxAmountMedium / (float)quest.maxAmountHard);
				quest.maxComboSpawns = Mathf.CeilToInt((float)quest.maxComboSpawns * (float)quest.maxAmountMedium / (float)quest.maxAmountHard);
				quest.maxActiveAtOnce = Mathf.CeilToInt((float)quest.maxActiveAtOnce * (float)quest.maxAmountMedium / (float)quest.maxAmountHard);
			}
			quest.maxAmount = quest.maxAmountMedium;
			quest.questFishHPModifier = quest.questFishHpModMedium;
			break;
		case DifficultyPathManager.Difficulty.HARD:
			if (quest.difficulty == DifficultyPathManager.Difficulty.EASY)
			{
				quest.maxSpawns = Mathf.CeilToInt((float)quest.maxSpawns * (float)quest.maxAmountHard / (float)quest.maxAmountEasy);
				quest.maxComboSpawns = Mathf.CeilToInt((float)quest.maxComboSpawns * (float)quest.maxAmountHard / (float)quest.maxAmountEasy);
				quest.maxActiveAtOnce = Mathf.CeilToInt((float)quest.maxActiveAtOnce * (float)quest.maxAmountHard / (float)quest.maxAmountEasy);
			}
			else if (quest.difficulty == DifficultyPathManager.Difficulty.MEDIUM)
			{
				quest.maxSpawns = Mathf.CeilToInt((float)quest.maxSpawns * (float)quest.maxAmountHard / (float)quest.maxAmountMedium);
				quest.maxComboSpawns = Mathf.CeilToInt((float)quest.maxComboSpawns * (float)quest.maxAmountHard / (float)quest.maxAmountMedium);
				quest.maxActiveAtOnce = Mathf.CeilToInt((float)quest.maxActiveAtOnce * (float)quest.maxAmountHard / (float)quest.maxAmountMedium);
			}
			quest.maxAmount = quest.maxAmountHard;
			quest.questFishHPModifier = quest.questFishHpModHard;
			break;
		}
		quest.UpdateDescriptionText();
	}



	public GameObject GetQuestFishPrefab(int index)
	{
		GameObject go = null;

        // An empty questFishId means a plain fish looked up by fishId. Otherwise the entry's
        // special prefab is tried first, falling back to fishId when none is found. index must lie
        // within questFishAttributeArray.
        if (selectedQuest.questFishId == null || selectedQuest.questFishId.Equals(string.Empty))
        {
            go = FishCollection.GetFishObject(selectedQuest.questFishAttributeArray[index].fishId);
        }
        else
        {
            go = FishCollection.GetSpecialFishObject(selectedQuest.questFishAttributeArray[index].prefabName);
            if (go == null)
            {
                go = FishCollection.GetFishObject(selectedQuest.questFishAttributeArray[index].fishId);
            }
        }

        return go;
	}

	[System.Serializable]
	public class QuestPoolObject
	{
		/// <summary>
		/// SelectNewQuest matches a stored quest against these prefabs' names.
		/// </summary>
		public GameObject[] questPoolQuests;
		public DifficultyPathManager.Difficulty difficulty = DifficultyPathManager.Difficulty.NONE;
		/// <summary>
		/// On by default, which adds this pool to every difficulty list regardless of its
		/// difficulty.
		/// </summary>
		public bool useForAllDifficulties = true;
	}

	void OnDestroy()
	{
		// The event belongs to the ItemManager type, so a handler left attached would keep calling
		// into this destroyed manager.
		if (isNewQuestSelected)
		{
			ItemManager.EventOnItemUnlocked -= HandleEventOnItemUnlocked;
		}
	}
}
