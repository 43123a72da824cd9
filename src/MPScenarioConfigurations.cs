/*
 * Builds the five multiplayer scenarios, one per cup, each with its cup ID, a name looked up
 * through Language.Get when the method runs, and three levels. Every call returns new instances.
 */
using System.Collections.Generic;

using galrerel;

public class MPScenarioConfigurations {

	public MPScenarioConfigurations() {
	}
	
	public static List<MPScenarioConfig> CreateMPScenarioConfigs() {
		List<MPScenarioConfig> configList = new List<MPScenarioConfig> ();
		
		// Cup: Canyon
		MPScenarioConfig scenarioOne = new MPScenarioConfig();
		scenarioOne.mpScenarioID = MPScenarioConfig.MPScenarioID.MP_CANYON;
		scenarioOne.associatedCupID = CupConfig.CupID.CANYON;
		scenarioOne.mpScenarioName = Language.Get("T_SCENARIONAME_CRAZYCANYON");
		// Each scenario lists levels 01 to 03 of its location, in the order they are added here.
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.CANYON_LEVEL_01);
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.CANYON_LEVEL_02);
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.CANYON_LEVEL_03);
		configList.Add(scenarioOne);
		
		// Cup: Jungle
		scenarioOne = new MPScenarioConfig();
		// The one variable is reassigned to a new MPScenarioConfig before each block, so entries
		// already in the list are not changed.
		scenarioOne.mpScenarioID = MPScenarioConfig.MPScenarioID.MP_JUNGLE;
		scenarioOne.associatedCupID = CupConfig.CupID.JUNGLE;
		scenarioOne.mpScenarioName = Language.Get("T_SCENARIONAME_JIGGYJUNGLE");
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.JUNGLE_LEVEL_01);
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.JUNGLE_LEVEL_02);
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.JUNGLE_LEVEL_03);
		configList.Add(scenarioOne);
		
		// Cup: Venice
		scenarioOne = new MPScenarioConfig();
		scenarioOne.mpScenarioID = MPScenarioConfig.MPScenarioID.MP_VENICE;
		scenarioOne.associatedCupID = CupConfig.CupID.VENICE;
		scenarioOne.mpScenarioName = Language.Get("T_SCENARIONAME_BELLAVENETIA");
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.VENICE_LEVEL_01);
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.VENICE_LEVEL_02);
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.VENICE_LEVEL_03);
		configList.Add(scenarioOne);

		// Cup: Antarctica
		scenarioOne = new MPScenarioConfig();
		scenarioOne.mpScenarioID = MPScenarioConfig.MPScenarioID.MP_ANTARCTICA;
		scenarioOne.associatedCupID = CupConfig.CupID.ANTARCTICA;
		scenarioOne.mpScenarioName = Language.Get("T_SCENARIONAME_FROZENFRENZY");
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.ARCTIC_LEVEL_01);
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.ARCTIC_LEVEL_02);
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.ARCTIC_LEVEL_03);
		configList.Add(scenarioOne);
		
		// Cup: Japan
		scenarioOne = new MPScenarioConfig();
		scenarioOne.mpScenarioID = MPScenarioConfig.MPScenarioID.MP_JAPAN;
		scenarioOne.associatedCupID = CupConfig.CupID.JAPAN;
		// The name is looked up now, so it follows the language active when the list is built.
		scenarioOne.mpScenarioName = Language.Get("T_SCENARIONAME_JAPAN");
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.JAPAN_LEVEL_01);
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.JAPAN_LEVEL_02);
		scenarioOne.mpScenarioLevels.Add(LevelConfigurations.LevelID.JAPAN_LEVEL_03);
		configList.Add(scenarioOne);
		
		return configList;
	}
	
}
