using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level config.
/// </summary>
public class LevelConfig
{
	// -----------------------
	public LevelConfigurations.LevelID levelID = LevelConfigurations.LevelID._UNKOWN;
	public LevelConfigurations.LevelType levelType = LevelConfigurations.LevelType._UNKOWN;
	public LevelConfigurations.LevelScenery levelScenery = LevelConfigurations.LevelScenery._UNKOWN;

	/// <summary>
	/// Must match a level file name exactly, because GetLevelIDByLevelFilename compares it with
	/// Equals.
	/// </summary>
	public string	levelFilename = string.Empty;	// the level file WithOut paths AND WithOut '.txt' extension, like "RockiesCanada_Tutorial01"
	public string	levelName = string.Empty;	// will be used via StringTableManager oder directly as string

	public string	levelPreviewGFX = string.Empty;	// like "Textures/Levels/Level_01"

	/// <summary>
	/// Created empty in the constructor; SetRandomPreset and the tutorial setup index into it, so a
	/// level used with them needs at least one preset.
	/// </summary>
	public List<PresetConfigurations.PresetID> 	presets; // available presets for this level

	/// <summary>
	/// Picked from presets by LevelManager and resolved to a LevelPreset by ID when the level runs.
	/// </summary>
	public PresetConfigurations.PresetID currentPreset = PresetConfigurations.PresetID._UNKOWN;	//the current preset for this level

	/// <summary>
	/// Initializes a new instance of the <see cref="LevelConfig"/> class.
	/// </summary>
	public LevelConfig()
	{
		this.presets = new List<PresetConfigurations.PresetID>();
	}
}
