/*
 * Holds the plain data for a multiplayer scenario: its ID, the cup that
 * LeagueManager.GetSelectedCup returns in multiplayer, a display name and the level list, created
 * empty so builders can add to it.
 */
using System.Collections.Generic;

public class MPScenarioConfig {

	public enum MPScenarioID {
		_UNKOWN = -1,
		MP_CANYON = 0,
		MP_JUNGLE,
		MP_VENICE,
		MP_ANTARCTICA,
		MP_JAPAN,
		_MAX
	}

	public MPScenarioID mpScenarioID;
	public CupConfig.CupID associatedCupID;
	public string mpScenarioName;
	public List<LevelConfigurations.LevelID> mpScenarioLevels;
	
	public MPScenarioConfig() {
		mpScenarioLevels = new List<LevelConfigurations.LevelID>();
	}

}
