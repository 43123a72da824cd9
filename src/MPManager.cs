/*
 * Singleton that holds the local two-player match setup. This covers the selected level and
 * scenario, the scenario list built once in Awake, and two player configs with local IDs 0 and 1.
 * Lookups scan those lists in order. On a miss they log an error and return null, so callers have
 * to check the result.
 */
using UnityEngine;
using System.Collections.Generic;
using static LevelConfigurations;

public class MPManager : Singleton<MPManager>
{
    private List<MPScenarioConfig> mpScenarioConfigs = default(List<MPScenarioConfig>);
    private List<MPPlayerConfig> mpPlayerConfigs = default(List<MPPlayerConfig>);

    public LevelID selectedMPLevel { get; set; }
    public MPScenarioConfig.MPScenarioID selectedMPScenario { get; set; }

    void Awake()
    {
        // Both selections start as _UNKOWN; only the public setters change them afterwards.
        selectedMPLevel = LevelID._UNKOWN;
        selectedMPScenario = MPScenarioConfig.MPScenarioID._UNKOWN;

        mpScenarioConfigs = MPScenarioConfigurations.CreateMPScenarioConfigs();
        mpPlayerConfigs = new List<MPPlayerConfig>();

        MPPlayerConfig p1 = new MPPlayerConfig();
        p1.playerID = PlayerID.CreateLocalID(0);
        // Each player's display name comes from a language key, so it follows the current language
        // at the time Awake runs.
        p1.playerName = galrerel.Language.Get("T_PLAYER_1");
        mpPlayerConfigs.Add(p1);

        MPPlayerConfig p2 = new MPPlayerConfig();
        p2.playerID = PlayerID.CreateLocalID(1);
        p2.playerName = galrerel.Language.Get("T_PLAYER_2");
        mpPlayerConfigs.Add(p2);
    }


    public MPScenarioConfig GetMPScenarioConfig(MPScenarioConfig.MPScenarioID mpScenarioID)
    {
        for (int i = 0; i < mpScenarioConfigs.Count; i++)
        {
            MPScenarioConfig mpScenarioConfig = mpScenarioConfigs[i];
            if (mpScenarioConfig.mpScenarioID == mpScenarioID)
            {
                return mpScenarioConfig;
            }
        }

        Debug.LogError("MPManager::GetMPScenarioConfig() : MPScenarioID not found : " + mpScenarioID);

        return null;
    }

    public int GetMultiplayerCount()
    {
        // Fixed at 2, matching the two player configs created in Awake.
        return 2;
    }

    public MPPlayerConfig GetMPPlayerConfig(int mpPlayerIndex)
    {
        for (int i = 0; i < mpPlayerConfigs.Count; i++)
        {
            // Matches through each player's ID, not through the position in the list.
            if (mpPlayerConfigs[i].playerID.IsEqualToLocalPlayer(mpPlayerIndex))
            {
                return mpPlayerConfigs[i];
            }
        }

        Debug.LogError("MPManager::GetMPPlayerConfig() : mpPlayerIndex not found : " + mpPlayerIndex);
        return null;
    }
}
