/*
 * Builds the fixed catalogue of stages as LevelConfig records. Each record ties a LevelID to a
 * scenery, a level type, a scene file name, a localized title, a start-screen sprite name and one
 * preset. CreateLevelConfigs assembles a new list on every call and appends each record through
 * AddLevelConfig, which logs an error when the LevelID is already present.
 * CreateTutorialLevelConfig builds the tutorial record on its own, so that record never enters the
 * list or its duplicate check. No state is kept between calls; every call allocates fresh records
 * and looks their titles up again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds no instance data. What callers use are the three enums and the static factory methods.
/// </summary>
public class LevelConfigurations
{
	/// <summary>
	/// The constructor is empty, and no member reads instance state, so creating an object gives
	/// nothing beyond the static members.
	/// </summary>
	public LevelConfigurations()
	{
	}

	/// <summary>
	/// Scenery groups. Values count up from 0 after the -1 sentinel, so CANYON is 0 and JAPAN is 4.
	/// The blocks in CreateLevelConfigs follow the same order.
	/// </summary>
	public enum LevelScenery : int
	{
		/// <summary>
		/// A sentinel outside the valid range. No config built here is given this value.
		/// </summary>
		_UNKOWN = -1,

		CANYON,
		JUNGLE,
		VENICE,
		ANTARCTICA,
		JAPAN,

		/// <summary>
		/// One past the last real member, so it equals the member count, which is 5 here.
		/// </summary>
		_MAX
	}

	/// <summary>
	/// How a stage is played. Every config built in this file uses WATERSURFACE; UNDERWATER and
	/// SPACE are declared but never assigned here.
	/// </summary>
	public enum LevelType : int
	{
		_UNKOWN = -1,

		WATERSURFACE,
		UNDERWATER,
		SPACE,

		/// <summary>
		/// Implicitly 3, the count of real members.
		/// </summary>
		_MAX
	}

	/// <summary>
	/// Explicit values keep each number fixed even if members are reordered. The five-per-scenery
	/// blocks follow a pattern: ID = 1 + 5 × scenery index + (level number − 1). For VENICE (index
	/// 2), level 3 gives 1 + 10 + 2 = 13, which matches VENICE_LEVEL_03. For ARCTIC, paired with
	/// ANTARCTICA (index 3), level 1 gives 1 + 15 + 0 = 16.
	/// </summary>
	public enum LevelID : int
	{
		_UNKOWN = -1,

		/// <summary>
		/// Zero belongs to the tutorial. CreateLevelConfigs never adds the tutorial, so the list it
		/// returns starts at ID 1.
		/// </summary>
		TUTORIAL_LEVEL		= 0,

		CANYON_LEVEL_01		= 1,
		CANYON_LEVEL_02		= 2,
		CANYON_LEVEL_03		= 3,
		CANYON_LEVEL_04		= 4,
		CANYON_LEVEL_05		= 5,

		JUNGLE_LEVEL_01		= 6,
		JUNGLE_LEVEL_02		= 7,
		JUNGLE_LEVEL_03		= 8,
		JUNGLE_LEVEL_04		= 9,
		JUNGLE_LEVEL_05		= 10,

		VENICE_LEVEL_01		= 11,
		VENICE_LEVEL_02		= 12,
		VENICE_LEVEL_03		= 13,
		VENICE_LEVEL_04		= 14,
		VENICE_LEVEL_05		= 15,

		ARCTIC_LEVEL_01		= 16,
		ARCTIC_LEVEL_02		= 17,
		ARCTIC_LEVEL_03		= 18,
		ARCTIC_LEVEL_04		= 19,
		ARCTIC_LEVEL_05		= 20,

		JAPAN_LEVEL_01		= 21,
		JAPAN_LEVEL_02		= 22,
		JAPAN_LEVEL_03		= 23,
		JAPAN_LEVEL_04		= 24,
		JAPAN_LEVEL_05		= 25,

		/// <summary>
		/// Demo IDs continue after the five scenery blocks and do not fit the per-scenery formula.
		/// Their configs reuse Canyon content.
		/// </summary>
		DEMO_LEVEL_01		= 26,
		DEMO_LEVEL_02		= 27,
		DEMO_LEVEL_03		= 28,
		DEMO_LEVEL_04		= 29,
		DEMO_LEVEL_05		= 30,

		/// <summary>
		/// At 31, this is the highest explicit ID.
		/// </summary>
		BOSS_LEVEL			= 31,

		/// <summary>
		/// Implicitly 32, one more than BOSS_LEVEL, so it counts every member from TUTORIAL_LEVEL
		/// through BOSS_LEVEL.
		/// </summary>
		_MAX
	}



	/// <summary>
	/// Returns a new tutorial config on each call. It does not go through AddLevelConfig, so no
	/// duplicate check applies, and the list from CreateLevelConfigs is never consulted.
	/// </summary>
	public static LevelConfig CreateTutorialLevelConfig()
	{
		LevelConfig config = new LevelConfig();
		config.levelID			= LevelID.TUTORIAL_LEVEL;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		// The tutorial shares CANYON scenery and WATERSURFACE type with CANYON_LEVEL_01 but loads
		// its own scene file.
		config.levelFilename	= "TUTORIAL_Level";
		// The title is resolved through galrerel.Language at the moment the config is built. A
		// language switch afterwards does not change levelName unless the config is created again.
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_TUTORIAL" );
		config.levelPreviewGFX	= "menu_level_canyon_tutorial"; // atlas sprite name used for startscreen
		// Every config built in this file gets exactly one preset, although presets is a
		// collection.
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_TUTORIAL_LEVEL );
		return config;
	}


	/// <summary>
	/// Builds and returns 31 configs in a new list: 25 scenery stages, five demo stages and the
	/// boss stage. Entries are appended in ascending LevelID order from 1 to 31, so index i holds
	/// ID i + 1. For example, index 10 holds VENICE_LEVEL_01 (11). A new stage needs both a new
	/// LevelID member and a block here, and that index relation holds only while blocks stay in ID
	/// order.
	/// </summary>
	public static List<LevelConfig> CreateLevelConfigs()
	{
		// The list is allocated on each call, so every caller gets its own list and its own
		// records.
		List<LevelConfig> levelConfigs = new List<LevelConfig>();
		// Canyon
		LevelConfig config = new LevelConfig();
		// Every block sets the same six fields in the same order and then calls AddLevelConfig.
		// The ID is the only field the duplicate check compares.
		config.levelID			= LevelID.CANYON_LEVEL_01;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		// File names use an upper-case scenery prefix and a two-digit level number.
		config.levelFilename	= "CANYON_Level_01";
		// Titles are looked up on every call. One call to CreateLevelConfigs makes 30 Language.Get
		// lookups, one for each entry except the boss.
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_WETWATERS" );
		config.levelPreviewGFX	= "menu_level_canyon01"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_SUNNY );
		// The duplicate check reads levelID at the moment of this call, so the ID has to be set
		// before it.
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.CANYON_LEVEL_02;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "CANYON_Level_02";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_NUKETEST" );
		config.levelPreviewGFX	= "menu_level_canyon02"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_NUKED );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.CANYON_LEVEL_03;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "CANYON_Level_03";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_CANYONCAVE" );
		config.levelPreviewGFX	= "menu_level_canyon03"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_CAVE );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.CANYON_LEVEL_04;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "CANYON_Level_04";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_CANYONSTORM" );
		config.levelPreviewGFX	= "menu_level_canyon04"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_STORM );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.CANYON_LEVEL_05;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "CANYON_Level_05";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_MINECRAFT" );
		config.levelPreviewGFX	= "menu_level_canyon05"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_MINE );
		AddLevelConfig(config, levelConfigs);




		// Jungle
		config = new LevelConfig();
		config.levelID			= LevelID.JUNGLE_LEVEL_01;
		config.levelScenery		= LevelScenery.JUNGLE;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "JUNGLE_Level_01";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_GREENINFERNO" );
		config.levelPreviewGFX	= "menu_level_jungle01"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_JUNGLE_SUNNY );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.JUNGLE_LEVEL_02;
		config.levelScenery		= LevelScenery.JUNGLE;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "JUNGLE_Level_02";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_RAINYFOREST" );
		config.levelPreviewGFX	= "menu_level_jungle02"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_JUNGLE_RAINFOREST );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.JUNGLE_LEVEL_03;
		config.levelScenery		= LevelScenery.JUNGLE;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "JUNGLE_Level_03";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_DARKJUNGLE" );
		config.levelPreviewGFX	= "menu_level_jungle03"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_JUNGLE_DARKFOREST );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.JUNGLE_LEVEL_04;
		config.levelScenery		= LevelScenery.JUNGLE;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "JUNGLE_Level_04";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_JUNGLETEMPLE" );
		config.levelPreviewGFX	= "menu_level_jungle04"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_JUNGLE_DUSK );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.JUNGLE_LEVEL_05;
		config.levelScenery		= LevelScenery.JUNGLE;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "JUNGLE_Level_05";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_FOGGYDUSK" );
		config.levelPreviewGFX	= "menu_level_jungle05"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_JUNGLE_FOGGY );
		AddLevelConfig(config, levelConfigs);


		// Venice
		config = new LevelConfig();
		config.levelID			= LevelID.VENICE_LEVEL_01;
		config.levelScenery		= LevelScenery.VENICE;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "VENICE_Level_01";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_AQUAFROMAGGI" );
		config.levelPreviewGFX	= "menu_level_venice01"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_VENICE_SUNNY );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.VENICE_LEVEL_02;
		config.levelScenery		= LevelScenery.VENICE;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "VENICE_Level_02";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_VENICESEWERS" );
		config.levelPreviewGFX	= "menu_level_venice02"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_VENICE_SEWERS );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.VENICE_LEVEL_03;
		config.levelScenery		= LevelScenery.VENICE;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "VENICE_Level_03";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_VENICENIGHT" );
		config.levelPreviewGFX	= "menu_level_venice03"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_VENICE_AT_NIGHT );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.VENICE_LEVEL_04;
		config.levelScenery		= LevelScenery.VENICE;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "VENICE_Level_04";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_VENICERAIN" );
		config.levelPreviewGFX	= "menu_level_venice04"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_VENICE_FLOOD );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.VENICE_LEVEL_05;
		config.levelScenery		= LevelScenery.VENICE;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "VENICE_Level_05";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_VENICEBRIDGES" );
		config.levelPreviewGFX	= "menu_level_venice05"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_VENICE_EVENING );
		AddLevelConfig(config, levelConfigs);



		// Arctic
		config = new LevelConfig();
		// The ARCTIC IDs pair with scenery ANTARCTICA, and their file names use an ICE prefix
		// rather than ARCTIC.
		config.levelID			= LevelID.ARCTIC_LEVEL_01;
		config.levelScenery		= LevelScenery.ANTARCTICA;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "ICE_Level_01";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_ICYSEA" );
		config.levelPreviewGFX	= "menu_level_arctic01"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_ANTARCTICA_ICYSEA );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.ARCTIC_LEVEL_02;
		config.levelScenery		= LevelScenery.ANTARCTICA;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "ICE_Level_02";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_SIBERIA" );
		config.levelPreviewGFX	= "menu_level_arctic02"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_ANTARCTICA_SIBERIA );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.ARCTIC_LEVEL_03;
		config.levelScenery		= LevelScenery.ANTARCTICA;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "ICE_Level_03";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_MOSCOW" );
		config.levelPreviewGFX	= "menu_level_arctic03"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_ANTARCTICA_MOSCOW );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.ARCTIC_LEVEL_04;
		config.levelScenery		= LevelScenery.ANTARCTICA;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "ICE_Level_04";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_NORTHERLIGHTS" );
		config.levelPreviewGFX	= "menu_level_arctic04"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_ANTARCTICA_NORTHERNLIGHTS );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.ARCTIC_LEVEL_05;
		config.levelScenery		= LevelScenery.ANTARCTICA;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "ICE_Level_05";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_SNOWSTORM" );
		config.levelPreviewGFX	= "menu_level_arctic05"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_ANTARCTICA_SNOWSTORM );
		AddLevelConfig(config, levelConfigs);



		// Japan
		config = new LevelConfig();
		config.levelID			= LevelID.JAPAN_LEVEL_01;
		config.levelScenery		= LevelScenery.JAPAN;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "JAPAN_Level_01";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_GARDENS" );
		config.levelPreviewGFX	= "menu_level_japan01"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_JAPAN_SPRING );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.JAPAN_LEVEL_02;
		config.levelScenery		= LevelScenery.JAPAN;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "JAPAN_Level_02";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_TOKYO" );
		config.levelPreviewGFX	= "menu_level_japan02"; // atlas sprite name used for startscreen
		// PRESET_JAPAN_NIGHT is shared by JAPAN_LEVEL_02, 03 and 04. Only the first and last Japan
		// stages have presets of their own.
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_JAPAN_NIGHT );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.JAPAN_LEVEL_03;
		config.levelScenery		= LevelScenery.JAPAN;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "JAPAN_Level_03";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_GHOSTTOWN" );
		config.levelPreviewGFX	= "menu_level_japan03"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_JAPAN_NIGHT );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.JAPAN_LEVEL_04;
		config.levelScenery		= LevelScenery.JAPAN;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "JAPAN_Level_04";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_ARCADE" );
		config.levelPreviewGFX	= "menu_level_japan04"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_JAPAN_NIGHT );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.JAPAN_LEVEL_05;
		config.levelScenery		= LevelScenery.JAPAN;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "JAPAN_Level_05";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_DOJO" );
		config.levelPreviewGFX	= "menu_level_japan05"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_JAPAN_DOJOS );
		AddLevelConfig(config, levelConfigs);

		// DEMO levels
		config = new LevelConfig();
		// The five demo stages mirror CANYON_LEVEL_01 to 05 one to one. Each has the same title
		// key, preview sprite and preset as its counterpart, but its own ID and a DEMO_-prefixed
		// file name. As a result, pairs of list entries carry the same title.
		config.levelID			= LevelID.DEMO_LEVEL_01;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "DEMO_CANYON_Level_01";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_WETWATERS" );
		config.levelPreviewGFX	= "menu_level_canyon01"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_SUNNY );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.DEMO_LEVEL_02;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "DEMO_CANYON_Level_02";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_NUKETEST" );
		config.levelPreviewGFX	= "menu_level_canyon02"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_NUKED );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.DEMO_LEVEL_03;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "DEMO_CANYON_Level_03";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_CANYONCAVE" );
		config.levelPreviewGFX	= "menu_level_canyon03"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_CAVE );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.DEMO_LEVEL_04;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "DEMO_CANYON_Level_04";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_CANYONSTORM" );
		config.levelPreviewGFX	= "menu_level_canyon04"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_STORM );
		AddLevelConfig(config, levelConfigs);

		config = new LevelConfig();
		config.levelID			= LevelID.DEMO_LEVEL_05;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "DEMO_CANYON_Level_05";
		config.levelName			= galrerel.Language.Get( "T_LEVELNAME_MINECRAFT" );
		config.levelPreviewGFX	= "menu_level_canyon05"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_MINE );
		AddLevelConfig(config, levelConfigs);


		// BOSS level
		config = new LevelConfig();
		// The boss stage borrows Canyon content: CANYON scenery, the preview sprite of
		// CANYON_LEVEL_05 and PRESET_CANYON_MINE.
		config.levelID			= LevelID.BOSS_LEVEL;
		config.levelScenery		= LevelScenery.CANYON;
		config.levelType		= LevelType.WATERSURFACE;
		config.levelFilename	= "BOSS_Level";
		// Unlike every other stage, this title is a literal and is not looked up through
		// galrerel.Language, so it is not translated.
		config.levelName			= "SPECIAL BOSS LEVEL FOR TESTING";
		config.levelPreviewGFX	= "menu_level_canyon05"; // atlas sprite name used for startscreen
		config.presets.Add		( PresetConfigurations.PresetID.PRESET_CANYON_MINE );
		AddLevelConfig(config, levelConfigs);


		// Holds 31 entries. A repeated LevelID would not reduce that count, because AddLevelConfig
		// appends the entry either way.
		return levelConfigs;
	}

	/// <summary>
	/// Appends lc to lcList after scanning the whole list for an entry with the same levelID. The
	/// scan is linear, so building 31 entries costs 0 + 1 + … + 30 = 465 comparisons. Only levelID
	/// is compared; repeated file names, titles or presets pass without notice. A null lcList
	/// throws at the foreach.
	/// </summary>
	private static void AddLevelConfig( LevelConfig lc, List<LevelConfig> lcList )
	{
		// The loop continues after a match, so each earlier entry with the same ID produces its
		// own log line.
		foreach (LevelConfig cfg in lcList)
		{ 
			if ( lc.levelID == cfg.levelID )
			{
				// Unity's error log only reports the problem. It neither throws nor returns, so
				// execution falls through to the Add below.
				Debug.LogError("Found level duplicate : "+lc.levelID);
			}
		}

		// Runs on every call, whether or not a duplicate was found, so the list can end up with
		// two configs for one LevelID.
		lcList.Add(lc);
	}
}
