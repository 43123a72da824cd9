using UnityEngine;

/// <summary>
/// A very condensed LevelPreset
/// All data (like filenames, prefabName, etc.) of Time, Cloud, Stars, WaveType and Precipitation will be handled by the inner classes
/// </summary>
public class LevelPreset
{

	public PresetConfigurations.PresetID presetID = PresetConfigurations.PresetID._UNKOWN;

	public enum DayTime
	{
		DAY,
		NIGHT
	}

	public enum CloudType
	{
		DAY_1,
		DAY_2,
		SUNSET,
		VENICE,
		ARCTIC,
		JAPAN,
		MAX
	}

	public enum StarsType
	{
		NONE,
		DEFAULT,
		WITH_CONSTELLATIONS,
		MAX
	}

	public enum WaveType
	{
		FLAT,
		PEAK,
		/// <summary>
		/// Unlike FLAT and PEAK, NONE gives no waves at all.
		/// </summary>
		NONE	//No Waves at all not even gave it proper RM or SM waves
	}

	public enum PrecipitationType
	{
		NONE,
		RAIN_MODERATE,
		RAIN_HEAVY,
		RAIN_HEAVY_WITH_FORCE,
		SNOW,
		SNOW_STORM,
		SPRINGLEAFS,
		MAX
	}

	public enum SeaMotionFGType
	{
		LAKE_STILL,
		LAKE_MODERATE,
		LAKE_STORM,
		RIVER_STILL,
		RIVER_MODERATE,
		RIVER_TORRENTIAL,
		SEA_STILL,
		SEA_MODERATE,
		SEA_STORM,
		ICE_WATER,
		MAX
	}

	public enum SeaMotionBGType
	{
		LAKE_STILL,
		LAKE_MODERATE,
		LAKE_STORM,
		RIVER_STILL,
		RIVER_MODERATE,
		RIVER_TORRENTIAL,
		SEA_STILL,
		SEA_MODERATE,
		SEA_STORM,
		ICE_WATER,
		MAX
	}

	public enum LuminaryType
	{
		NONE,
		LOW_SUN,
		HIGH_SUN,
		CRESCENT_MOON,
		FULL_MOON,
		VERY_LOW_SUN,
		MAX
	}


	public SeaMotionFGType seaMotionFGType = SeaMotionFGType.RIVER_MODERATE;
	/// <summary>
	/// Magenta is the default, so a preset that never sets this stands out on screen.
	/// </summary>
	public Color32 waterSplashColor = Color.magenta;



	public SeaMotionBGType seaMotionBGType = SeaMotionBGType.RIVER_MODERATE;


	public DayTime dayTime;


	public CloudType cloudType;
	public float cloudsFGFrequency = 0.4f;
	public float cloudsBGFrequency = 0.5f;
	public StarsType stars;
	public LuminaryType luminary = LuminaryType.HIGH_SUN; 
	public float wavesBGFrequency = 1;
	public WaveType waveTypes;

	/// <summary>
	/// Defaults to true, so a preset that leaves it out still shows reflections.
	/// </summary>
	public bool waterReflection = true; //default to true .. errors in config will not cause issue

	public bool underwaterBubbles = true;
	public bool underwaterLightrays = true;

	public PrecipitationType precipitation;
	public Color precipitationColor = Color.white;
	public Color rainOnWaterColor = Color.white;

	public bool thunder;
	/// <summary>
	/// The minimum has to stay at or below the maximum if the two bound a random delay.
	/// </summary>
	public float thunderDelayMin = 1f;
	public float thunderDelayMax = 5f;
	public int thunderAmountMax = 3;

}
