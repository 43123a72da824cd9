using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the level and preset configs, the running level and the per-level start and exit steps; it
/// reads save data cached once in Init.
/// </summary>
public class LevelManager : Singleton<LevelManager>
{
	[HideInInspector]	public bool isInLevel = false;	// true when the app is in a level. This is set to false by the LevelLoader

	private List<LevelConfig>	levelConfigs = null;

	private List<LevelPreset>	levelPresets = null;

	private LevelConfig tutorialLevel = null;

	private LevelConfig currentLevelConfig = null;

	private SaveDataContainer sdc = null;

	[HideInInspector]	public LevelConfigurations.LevelID levelToLoad = LevelConfigurations.LevelID._UNKOWN;			// the level to be loaded after returning to MainMenu
	public int levelsStartedThisSession { get; private set; }

	private LevelConfigurations.LevelID		runningLevel = LevelConfigurations.LevelID._UNKOWN; // the runing level, used by LevelManager legacy functions


	/// <summary>
	/// Uionity live cycle method
	/// </summary>
	void Awake()
	{
		this.Init();
	}

	/// <summary>
	/// Init this LevelManager.
	/// </summary>
	public void Init ()
	{
		isInLevel = false;
		this.levelsStartedThisSession = 0;

		levelConfigs = LevelConfigurations.CreateLevelConfigs ();

		this.tutorialLevel = LevelConfigurations.CreateTutorialLevelConfig ();
		// Index 0 throws if the tutorial config has no presets.
		this.tutorialLevel.currentPreset = this.tutorialLevel.presets[0];//at the moment there is only one preset for the tutorial, and this is used as 'current'

		this.levelPresets = PresetConfigurations.CreatePresets ();

		// Save data is cached here, so a later swap of the save container is not seen by the cup
		// helpers that use sdc.
		sdc = Singleton<UserProfile>.SharedInstance().GetSaveData();
	}

	/// <summary>
	/// Sets the random presets for all levels. Call this on session start from within a game level environment
	/// </summary>
	public void SetRandomPresetsForAllLevels()
	{
		foreach (LevelConfig lconf in levelConfigs) 
		{
			SetRandomPreset(lconf.levelID);
		}
	}

	/// <summary>
	/// Sets the random preset for the level with the passed ID
	/// </summary>
	/// <param name="levelID">Level I.</param>
	public void SetRandomPreset(LevelConfigurations.LevelID levelID)
	{
		LevelConfig lconf = this.GetLevelConfig(levelID);

		// Random.Range with ints excludes the maximum, so this spans indices 0 to Count-1; an
		// empty preset list throws, and an unknown ID gives a null config and throws.
		lconf.currentPreset = lconf.presets[Random.Range(0, lconf.presets.Count)];
	}

	/// <summary>
	/// Gets the current preset.
	/// </summary>
	/// <returns>The current preset.</returns>
	/// <param name="levelID">Level I.</param>
	public LevelPreset GetCurrentPreset(LevelConfigurations.LevelID levelID)
	{
		// The tutorial is checked first because it lives outside levelConfigs.
		if(this.GetIsTutorialLevel(levelID))
			return this.GetPreset(this.tutorialLevel.currentPreset);

		return this.GetPreset(this.GetLevelConfig(levelID).currentPreset);
	}

	/// <summary>
	/// Gets the running level. only used by LevelManager.
	/// </summary>
	/// <returns>The running level.</returns>
	public LevelConfigurations.LevelID GetRunningLevel()
	{
		return this.runningLevel;
	}

	/// <summary>
	/// Sets the running level. only used by LevelManager
	/// </summary>
	/// <param name="levelID">Level I.</param>
	public void SetRunningLevel(LevelConfigurations.LevelID levelID)
	{
		this.runningLevel = levelID;
	}

	/// <summary>
	/// Gets the level config.
	/// </summary>
	/// <returns>The level config.</returns>
	/// <param name="levelID">Level I.</param>
	public LevelConfig GetLevelConfig(LevelConfigurations.LevelID levelID)
	{
		if(this.GetIsTutorialLevel(levelID))
			return this.tutorialLevel;


		// Shortcut for the level just loaded; every other ID falls back to a linear search.
		if(this.currentLevelConfig != null && this.currentLevelConfig.levelID == levelID)
		{
			return this.currentLevelConfig;
		}
		else
		{
			foreach (LevelConfig lconf in this.levelConfigs)
			{
				if(lconf.levelID == levelID)
				{
					return lconf;
				}
			}
		}

		Debug.LogWarning("Level not found : " + levelID);

		// Callers such as LoadLevel dereference the result without a null check.
		return null;
	}

	public void LoadMultiplayerLevel(LevelConfigurations.LevelID levelID)
	{
		this.LoadLevel (levelID);
	}

	/// <summary>
	/// Loads the level via the LevelLoader.
	/// </summary>
	/// <param name="levelID">Level I.</param>
	public void LoadLevel(LevelConfigurations.LevelID levelID)
	{
		// The config is stored before the scene change so OnLevelLoading and OnExitLevel can read
		// it after the load.
		this.currentLevelConfig = GetLevelConfig (levelID);
		this.runningLevel = this.currentLevelConfig.levelID;

		this.levelToLoad = this.currentLevelConfig.levelID;
		// Set to true before the scene loads; OnExitLevel sets it back to false.
		this.isInLevel = true;//will be set to false by the LevelLoader
		this.levelsStartedThisSession ++;

		// Cleared for every new level so extra time never carries over from the previous one.
		FishingZoneManager.extraTimeActive = false;
		
		Application.LoadLevel("LevelloadingScene");
	}

	/// <summary>
	/// Expects LoadLevel to have run first, since it reads currentLevelConfig.levelID.
	/// </summary>
	public void OnLevelLoading()
	{
		UserProfile			up	= 	Singleton<UserProfile>.SharedInstance();
		LeagueManager		lm	=	Singleton<LeagueManager>.SharedInstance();
		
		// Per-level state is reset before any analytics or saving, so the new level starts clean.
		WaterManager.resetWaterManagers();
		up.ResetPersistantLevelData ();
		lm.ResetPersistantLevelData ();
		Singleton<PopupManager>.SharedInstance().Reset();
		lm.leagueMatchDataUpdated = false;
		

		lm.SetRandomNPCCharacterIDs(up.GetSaveData().playerSaveData.leaguePlayerConfig.charID);

		
		// Tutorial runs log no cup, character or boat choices.
		if( ! this.GetIsTutorialLevel(this.currentLevelConfig.levelID) )
		{
			miberen
			.AbstractManager< galrerel.AnalyticsManager, miberen.AnalyticsConnector, System.Object >
			.Instance.LogEventWithParameters("USER CHOICE", "Cups Chosen", lm.GetSelectedCup().ToString(), "mnAnalytics0");

			miberen
			.AbstractManager< galrerel.AnalyticsManager, miberen.AnalyticsConnector, System.Object >
			.Instance.LogEventWithParameters("USER CHOICE", "Characters Used", this.sdc.playerSaveData.selectedCharacterID.ToString(), "mnAnalytics0");
			
			miberen
			.AbstractManager< galrerel.AnalyticsManager, miberen.AnalyticsConnector, System.Object >
			.Instance.LogEventWithParameters("USER CHOICE", "Boats Used", this.sdc.playerSaveData.selectedBoatID.ToString(), "mnAnalytics0");
		}


		miberen.
		AbstractManager< galrerel.AnalyticsManager, miberen.AnalyticsConnector, System.Object >
		.Instance.EnterView("Level", "mnAnalytics0");


		// Save happens after the resets, so the saved data reflects the fresh level state.
		up.GetSaveData().Save();

		// These collections are cleared last, after the save.
		CharacterCollection.Clear();
		BoatCollection.Clear();
		FishCollection.Clear();
	}

	/// <summary>
	/// Calls by LevelLoader
	/// </summary>
	public void OnExitLevel()
	{
		// Reads runningLevel rather than currentLevelConfig.
		if(this.GetIsTutorialLevel(this.runningLevel))
			Singleton<UserProfile>.SharedInstance().GetSaveData().tutorialSaveData.tutorialLevelFinished = true;

		Singleton<LeagueManager>.SharedInstance().InitLevelFishDataEnd(1);

		Singleton<LeagueManager> .SharedInstance().leagueMatchDataUpdated = false;

		// Destroys every pooled fish and weapon and empties the weapon prefab map, so
		// LevelPoolManager.Init must run again before the next level.
		Singleton<LevelPoolManager>.SharedInstance().Reset();
		
		this.isInLevel = false;
	}

	/// <summary>
	/// Gets the preset.
	/// </summary>
	/// <returns>The preset.</returns>
	/// <param name="presetID">Preset I.</param>
	private LevelPreset GetPreset(PresetConfigurations.PresetID presetID)
	{
		foreach (LevelPreset lpreset in this.levelPresets)
		{
			if(lpreset.presetID == presetID)
			{
				return lpreset;
			}
		}
		
		Debug.LogError("LevelManager::GetPreset() : Preset not found : " + presetID);

		return null;
	}

	/// <summary>
	/// Gets the level I dby level filename.
	/// </summary>
	/// <returns>The level I dby level filename.</returns>
	/// <param name="levelFilename">Level filename.</param>
	public LevelConfigurations.LevelID GetLevelIDByLevelFilename(string levelFilename)
	{
		// The tutorial file name is checked first because the tutorial is not in levelConfigs.
		if(this.tutorialLevel.levelFilename.Equals(levelFilename))
			return this.tutorialLevel.levelID;

		foreach(LevelConfig lconf in this.levelConfigs)
		{
			if(lconf.levelFilename.Equals(levelFilename))
				return lconf.levelID;
		}

		// An unmatched name gives _UNKOWN rather than null.
		return LevelConfigurations.LevelID._UNKOWN;
	}

	/// <summary>
	/// Gets the cup I.
	/// Returns the first cup whose levels contain the passed level.
	/// </summary>
	/// <returns>The cup I.</returns>
	/// <param name="levelID">Level I.</param>
	public CupConfig.CupID GetCupID(LevelConfigurations.LevelID levelID)
	{

		// Scans cup IDs 0 to 4 in order, so a level listed in several cups maps to the lowest ID.
		for(int i = 0; i < 5; i ++)//just to set a limit
		{
			CupConfig.CupID cid = (CupConfig.CupID)i;

			List<LevelConfigurations.LevelID> levelsIDs = Singleton<LeagueManager>.SharedInstance().GetCupConfig(cid).cupLevels;

			for(int j = 0; j < levelsIDs.Count; j ++)
			{
				if(levelsIDs[j] == levelID)
					return cid;
			}
		}

		return CupConfig.CupID._UNKOWN;
	}

	/// <summary>
	/// Gets a value indicating whether this instance is new cup level available.
	/// </summary>
	/// <value><c>true</c> if this instance is new cup level available; otherwise, <c>false</c>.</value>
	public bool GetIsNewCupLevelAvailable(CupConfig.CupID cupID)
	{
		PlayerSaveData.CupLevelData cupLevelData = this.sdc.playerSaveData.GetCupLevelData(cupID);

		if(cupLevelData != null)
		{
			return cupLevelData.isNew;
		}

		return false;
	}
	public bool GetIsNewCupLevelAvailable()
	{
		for(int i = 0; i < 5; i ++)//just to set a limit
		{
			CupConfig.CupID cid = (CupConfig.CupID)i;
			if(this.GetIsNewCupLevelAvailable(cid))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Gets the last cup level.
	/// </summary>
	/// <returns>The last cup level. When there was no cup level played return <c> LevelConfigurations.LevelID._UNKOWN</c></returns>
	public LevelConfigurations.LevelID GetLastCupLevel(CupConfig.CupID cupID)
	{
		PlayerSaveData.CupLevelData cupLevelData = this.sdc.playerSaveData.GetCupLevelData(cupID);

		List<LevelConfigurations.LevelID> levelIDs = Singleton<LeagueManager>.SharedInstance().GetCupConfig(cupID).cupLevels;

		if(cupLevelData != null)
		{
			// lastCupLevelIndex is used unchecked and has to be a valid index into this cup's
			// level list.
			return levelIDs [cupLevelData.lastCupLevelIndex];
		}


		return LevelConfigurations.LevelID._UNKOWN;

	}

	/// <summary>
	/// Gets the current cup level.
	/// </summary>
	/// <returns>The current cup level.</returns>
	public LevelConfigurations.LevelID GetCurrentCupLevel(CupConfig.CupID cupID)
	{
		PlayerSaveData.CupLevelData cupLevelData = this.sdc.playerSaveData.GetCupLevelData(cupID);

		if(cupLevelData != null)
		{
			// For example, with last index 2 in a 4-level cup this returns level 3; with last
			// index 3 it wraps to level 0.
			return this.GetNextCupLevel(cupID, cupLevelData.lastCupLevelIndex );// last + 1 would be the next correct cup level
		}

		// -1 means no cup level played yet, which gives the first level of the cup.
		return this.GetNextCupLevel(cupID, -1 );
	}

	/// <summary>
	/// Gets the index of the cup level.
	/// </summary>
	/// <returns>The cup level index.</returns>
	public int GetCupLevelIndex(CupConfig.CupID cupID, LevelConfigurations.LevelID levelID)
	{
		List<LevelConfigurations.LevelID> levels = Singleton<LeagueManager>.SharedInstance().GetCupConfig(cupID).cupLevels;

		for(int i = 0; i < levels.Count; i ++)
		{
			if(levels[i] == levelID)
				return i;
		}

		Debug.LogError("LevelManager::GetCupLevelIndex() : cupID=" + cupID + ", levelID=" + levelID + " : level not in cup?!");

		// -1 doubles as the "nothing played" value that GetNextCupLevel accepts.
		return -1;
	}

	/// <summary>
	/// Gets the next cup level.
	/// </summary>
	/// <returns>The next cup level.</returns>
	public LevelConfigurations.LevelID GetNextCupLevel(CupConfig.CupID cupID, int lastCupLevelIndex)
	{
		List<LevelConfigurations.LevelID> levels = Singleton<LeagueManager>.SharedInstance().GetCupConfig(cupID).cupLevels;

		// A cup with no levels throws here or on either wrap below.
		if(lastCupLevelIndex == -1)
		{
			return levels [0];
		}

		lastCupLevelIndex ++;

		// Past the end wraps to the start, so the cup cycles endlessly.
		if(lastCupLevelIndex >= levels.Count)
		{
			return levels [0];
		}
		else
		{
			return levels [lastCupLevelIndex];
		}
	}



	/// <summary>
	/// Gets the played cup matches count.
	/// </summary>
	/// <returns>The played cup matches count.</returns>
	/// <param name="cupID">Cup I.</param>
	public int GetPlayedCupMatchesCount(CupConfig.CupID cupID)
	{
		LeagueSaveData ls = Singleton<UserProfile>.SharedInstance().GetSaveData().leagueSaveData;
		
		int count = 0;
		
		// Counts saved matches for this cup, independent of cupLevels.Count.
		for(int i = 0; i < ls.matchesList.Count; i ++)
		{
			if(ls.matchesList[i].cupID == cupID)
			{
				count ++;
			}
		}

		return count;
	}

	/// <summary>
	/// Gets the cup levels max.
	/// </summary>
	/// <returns>The cup levels max.</returns>
	/// <param name="cupID">Cup I.</param>
	public int GetCupLevelsMax(CupConfig.CupID cupID)
	{
		return Singleton<LeagueManager>.SharedInstance().GetCupConfig(cupID).cupLevels.Count;
	}

	/// <summary>
	/// Gets a value indicating whether the running level is tutorial level.
	/// </summary>
	/// <value><c>true</c> if this instance's running level is tutorial level; otherwise, <c>false</c>.</value>
	public bool IsRunningLevelTutorialLevel()
	{
		return this.GetIsTutorialLevel(this.runningLevel);
	}

	/// <summary>
	/// Gets a value indicating whether the level is tutorial level.
	/// </summary>
	/// <value><c>true</c> if this instance is tutorial level; otherwise, <c>false</c>.</value>
	public bool GetIsTutorialLevel(LevelConfigurations.LevelID levelID)
	{
		// The tutorial is identified only by enum value 0, so no other level may take that value.
		if( (int)levelID == 0)
			return true;

		return false;
	}


	/// <summary>
	/// Gets a value indicating whether the running level is test level.
	/// </summary>
	/// <value><c>true</c> if this instance's running level is test level; otherwise, <c>false</c>.</value>
	public bool IsRunningLevelTestLevel()
	{
		return this.GetIsTestLevel(this.runningLevel);
	}

	/// <summary>
	/// Gets a value indicating whether the level is test level.
	/// </summary>
	/// <value><c>true</c> if this instance is test level; otherwise, <c>false</c>.</value>
	public bool GetIsTestLevel(LevelConfigurations.LevelID levelID)
	{
		// Only BOSS_LEVEL counts as a test level.
		if(levelID == LevelConfigurations.LevelID.BOSS_LEVEL)
		{
			return true;
		}

		return false;
	}
}
