/*
 * Builds the fixed set of cups, each with its ID, a localized name fetched through Language.Get
 * and five level IDs. The cups are appended in CupID order, so a cup's index in the returned list
 * equals its ID value, from CANYON at 0 to JAPAN at 4. Each call creates new CupConfig objects and
 * reads the names again, so names follow the language active at the time of the call.
 */
using System.Collections.Generic;
using galrerel;

public class CupConfigurations {

    public static List<CupConfig> CreateCupConfigs(){

        List<CupConfig> cupConfigs = new List<CupConfig>();
        // One variable is reused for every cup; each block must begin with new CupConfig(), or the
        // previous cup would be overwritten and added twice.
        CupConfig cc;

        // Canyon
        cc = new CupConfig();
        cc.cupID = CupConfig.CupID.CANYON;
        cc.cupName = Language.Get ("T_SCENARIONAME_CRAZYCANYON");
        // Level order within cupLevels is the order of these Add calls.
        cc.cupLevels.Add(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        cc.cupLevels.Add(LevelConfigurations.LevelID.CANYON_LEVEL_02);
        cc.cupLevels.Add(LevelConfigurations.LevelID.CANYON_LEVEL_03);
        cc.cupLevels.Add(LevelConfigurations.LevelID.CANYON_LEVEL_04);
        cc.cupLevels.Add(LevelConfigurations.LevelID.CANYON_LEVEL_05);
        cupConfigs.Add(cc);

        // Jungle
        cc = new CupConfig();
        cc.cupID = CupConfig.CupID.JUNGLE;
        cc.cupName = Language.Get ("T_SCENARIONAME_JIGGYJUNGLE");
        cc.cupLevels.Add(LevelConfigurations.LevelID.JUNGLE_LEVEL_01);
        cc.cupLevels.Add(LevelConfigurations.LevelID.JUNGLE_LEVEL_02);
        cc.cupLevels.Add(LevelConfigurations.LevelID.JUNGLE_LEVEL_03);
        cc.cupLevels.Add(LevelConfigurations.LevelID.JUNGLE_LEVEL_04);
        cc.cupLevels.Add(LevelConfigurations.LevelID.JUNGLE_LEVEL_05);
        cupConfigs.Add(cc);

        // Venice
        cc = new CupConfig();
        cc.cupID = CupConfig.CupID.VENICE;
        cc.cupName = Language.Get ("T_SCENARIONAME_BELLAVENETIA");
        cc.cupLevels.Add(LevelConfigurations.LevelID.VENICE_LEVEL_01);
        cc.cupLevels.Add(LevelConfigurations.LevelID.VENICE_LEVEL_02);
        cc.cupLevels.Add(LevelConfigurations.LevelID.VENICE_LEVEL_03);
        cc.cupLevels.Add(LevelConfigurations.LevelID.VENICE_LEVEL_04);
        cc.cupLevels.Add(LevelConfigurations.LevelID.VENICE_LEVEL_05);
        cupConfigs.Add(cc);

        // Arctic
        cc = new CupConfig();
        cc.cupID = CupConfig.CupID.ANTARCTICA;
        cc.cupName = Language.Get ("T_SCENARIONAME_FROZENFRENZY");
        cc.cupLevels.Add(LevelConfigurations.LevelID.ARCTIC_LEVEL_01);
        cc.cupLevels.Add(LevelConfigurations.LevelID.ARCTIC_LEVEL_02);
        cc.cupLevels.Add(LevelConfigurations.LevelID.ARCTIC_LEVEL_03);
        cc.cupLevels.Add(LevelConfigurations.LevelID.ARCTIC_LEVEL_04);
        cc.cupLevels.Add(LevelConfigurations.LevelID.ARCTIC_LEVEL_05);
        cupConfigs.Add(cc);

        // Japan
        cc = new CupConfig();
        cc.cupID = CupConfig.CupID.JAPAN;
        cc.cupName = Language.Get ("T_SCENARIONAME_JAPAN");
        cc.cupLevels.Add(LevelConfigurations.LevelID.JAPAN_LEVEL_01);
        cc.cupLevels.Add(LevelConfigurations.LevelID.JAPAN_LEVEL_02);
        cc.cupLevels.Add(LevelConfigurations.LevelID.JAPAN_LEVEL_03);
        cc.cupLevels.Add(LevelConfigurations.LevelID.JAPAN_LEVEL_04);
        cc.cupLevels.Add(LevelConfigurations.LevelID.JAPAN_LEVEL_05);
        cupConfigs.Add(cc);

        // Each call returns a new list, so changes to it don't affect later calls.
        return cupConfigs;
    }

}
