/*
 * Builds the fixed catalogue of level environment presets. Each preset is a LevelPreset object
 * that ties one PresetID to sky, cloud, water, light and weather settings. CreatePresets is the
 * only public entry: it makes an empty list, has AddPresets fill it and returns it. AddPresets
 * builds every preset with an object initializer and hands each one to AddPreset. AddPreset scans
 * the entries already in the list for the same presetID, logs an error on a match and appends the
 * preset either way. Nothing is kept between calls, so every call to CreatePresets yields a fresh
 * list of fresh LevelPreset instances.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Has no instance state; every member is static, so callers use the class name directly and never
/// need an instance.
/// </summary>
public class PresetConfigurations
{
    /// <summary>
    /// Identifies each preset. _UNKOWN is pinned at -1, so the PRESET_ entries take consecutive
    /// values from 0: PRESET_CANYON_SUNNY is 0, PRESET_TUTORIAL_LEVEL is 15 and PRESET_JAPAN_DOJOS
    /// is 24. Inserting an entry in the middle shifts the integer of every later entry, which
    /// matters to any code that stores or compares these values as numbers.
    /// </summary>
    public enum PresetID
    {
        /// <summary>
        /// Sits below the valid range, and AddPresets builds no preset carrying this ID, so it
        /// never matches an entry of the returned list.
        /// </summary>
        _UNKOWN = -1,

        /// <summary>
        /// The canyon group takes values 0 through 4 in the order Sunny, Storm, Nuked, Cave, Mine.
        /// AddPresets adds them in a different order: Sunny, Nuked, Cave, Storm, Mine.
        /// </summary>
        PRESET_CANYON_SUNNY,
        PRESET_CANYON_STORM,
        PRESET_CANYON_NUKED,
        PRESET_CANYON_CAVE,
        PRESET_CANYON_MINE,

        /// <summary>
        /// The jungle group takes values 5 through 9, and AddPresets adds them in this same order.
        /// </summary>
        PRESET_JUNGLE_SUNNY,
        PRESET_JUNGLE_RAINFOREST,
        PRESET_JUNGLE_DARKFOREST,
        PRESET_JUNGLE_DUSK,
        PRESET_JUNGLE_FOGGY,

        /// <summary>
        /// The Venice group takes values 10 through 14, and AddPresets adds them in this same
        /// order.
        /// </summary>
        PRESET_VENICE_SUNNY,
        PRESET_VENICE_AT_NIGHT,
        PRESET_VENICE_SEWERS,
        PRESET_VENICE_FLOOD,
        PRESET_VENICE_EVENING,

        /// <summary>
        /// Has value 15, yet AddPresets adds it first, so it sits at index 0 of the returned list.
        /// A list index therefore does not equal the integer value of the preset's ID.
        /// </summary>
        PRESET_TUTORIAL_LEVEL,

        /// <summary>
        /// The Antarctica group takes values 16 through 20. AddPresets adds Siberia (18) before
        /// Moscow (17), another place where list order departs from ID order.
        /// </summary>
        PRESET_ANTARCTICA_ICYSEA,
        PRESET_ANTARCTICA_MOSCOW,
        PRESET_ANTARCTICA_SIBERIA,
        PRESET_ANTARCTICA_NORTHERNLIGHTS,
        PRESET_ANTARCTICA_SNOWSTORM,


        /// <summary>
        /// The Japan group starts here with values 21 and 22.
        /// </summary>
        PRESET_JAPAN_SPRING,
        PRESET_JAPAN_NIGHT,

        /// <summary>
        /// Values 23 and 24 close the Japan group and the range of real presets.
        /// </summary>
        PRESET_JAPAN_DAY_DEFAULT,
        PRESET_JAPAN_DOJOS,

        /// <summary>
        /// Equals 25, the number of real IDs. AddPresets builds exactly one preset for each value
        /// from 0 to 24, so a loop from 0 up to but not including _MAX visits exactly the IDs that
        /// have a preset.
        /// </summary>
        _MAX
    }

    /// <summary>
    /// Returns a new list of all 25 presets, in the order AddPresets adds them, starting with the
    /// tutorial. The list and every LevelPreset in it are created inside this call, so changing a
    /// preset from one returned list does not alter what a later call returns.
    /// </summary>
    public static List<LevelPreset> CreatePresets()
    {
        // Starts empty, so AddPreset's duplicate scan only ever sees presets created during this
        // call.
        List<LevelPreset> lpResult = new List<LevelPreset>();

        // Fills the list in place; AddPresets returns nothing and works only through this
        // reference.
        AddPresets(lpResult);

        return lpResult;
    }

    /// <summary>
    /// Builds the presets one at a time into lpCurrent and passes each to AddPreset right after
    /// construction. The list keeps a reference to each object, so pointing lpCurrent at the next
    /// preset does not disturb those already added. Any field an initializer leaves out keeps
    /// whatever the LevelPreset constructor or its field initializers give it, because initializer
    /// assignments run after the parameterless constructor.
    /// </summary>
    private static void AddPresets(List<LevelPreset> lpList)
    {
        // Reused for every preset; it only ever holds the one currently being built.
        LevelPreset lpCurrent;

        #region Tutorial
        // The tutorial matches Canyon Sunny except for lower frequencies. Clouds are 0.2 and 0.1
        // instead of 0.25 and 0.15, and background waves are 0.1 instead of 0.25. Its thunder
        // delays and amount are set even though thunder is false.
        lpCurrent = new LevelPreset()
        {
            presetID                = PresetID.PRESET_TUTORIAL_LEVEL,
            dayTime                 = LevelPreset.DayTime.DAY,
            cloudType               = LevelPreset.CloudType.SUNSET,
            cloudsBGFrequency       = 0.2f,
            cloudsFGFrequency       = 0.1f,
            waterSplashColor        = new Color32(9, 137, 244, 76),
            seaMotionBGType         = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType         = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes               = LevelPreset.WaveType.FLAT,
            wavesBGFrequency        = 0.1f,
            luminary                = LevelPreset.LuminaryType.LOW_SUN,
            stars                   = LevelPreset.StarsType.NONE,
            waterReflection         = false,
            underwaterBubbles       = true,
            underwaterLightrays     = true,
            precipitation           = LevelPreset.PrecipitationType.NONE,
            precipitationColor      = new Color32(255, 255, 255, 255),
            thunder                 = false,
            thunderDelayMin         = 1.0f,
            thunderDelayMax         = 5.0f,
            thunderAmountMax        = 3
        };
        // The list is still empty here, so AddPreset's scan runs zero times and this first add
        // cannot log a duplicate.
        AddPreset(lpCurrent, lpList);
        #endregion

        #region Canyon
        #region Canyon Sunny
        // waterSplashColor (9, 137, 244, 76) is the blue splash shared by the tutorial, every
        // canyon preset except Storm, all Antarctica presets and all Japan presets. Color32
        // channels are bytes, so alpha 76 becomes about 0.30 (76 / 255) once Unity converts it to
        // a float Color.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_CANYON_SUNNY,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.SUNSET,
            cloudsBGFrequency           = 0.25f,
            cloudsFGFrequency           = 0.15f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Second add; AddPreset makes a single comparison, against the tutorial.
        AddPreset(lpCurrent, lpList);

        #endregion

        #region Canyon Nuked
        // Differs from Canyon Sunny in cloudType DAY_1 and in heavy rain tinted grey.
        // precipitationColor and rainOnWaterColor are both (128, 128, 128, 255), about 0.5 per
        // colour channel and fully opaque. It is one of only two presets that set
        // rainOnWaterColor; the others leave it at LevelPreset's starting value. thunder stays
        // false despite the heavy rain.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_CANYON_NUKED,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.DAY_1,
            cloudsBGFrequency           = 0.25f,
            cloudsFGFrequency           = 0.15f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.RAIN_HEAVY,
            precipitationColor          = new Color32(128, 128, 128, 255),
            rainOnWaterColor            = new Color32(128, 128, 128, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Third add; the scan compares against the tutorial and Canyon Sunny.
        AddPreset(lpCurrent, lpList);
        #endregion

        #region Canyon Cave
        // Identical to Canyon Sunny except that underwaterLightrays is false.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_CANYON_CAVE,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.SUNSET,
            cloudsBGFrequency           = 0.25f,
            cloudsFGFrequency           = 0.15f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = false,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Adds Cave before Storm, although Storm has the lower enum value (1 against 3).
        AddPreset(lpCurrent, lpList);
        #endregion

        #region Canyon Storm
        // The only canyon preset with dayTime NIGHT. It has sea-storm motion on both layers, PEAK
        // waves at background frequency 1, cloud frequencies doubled to 0.5 and 0.3, a crescent
        // moon, and forced heavy rain with thunder on. The initializer does not set
        // waterSplashColor, so that field keeps LevelPreset's starting value rather than the
        // shared blue splash. Its assignments are listed in a different order from the other
        // presets, but each names a different member.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_CANYON_STORM,
            dayTime                     = LevelPreset.DayTime.NIGHT,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.SEA_STORM,
            seaMotionBGType             = LevelPreset.SeaMotionBGType.SEA_STORM,
            waveTypes                   = LevelPreset.WaveType.PEAK,
            wavesBGFrequency            = 1f,
            cloudType                   = LevelPreset.CloudType.DAY_1,
            cloudsBGFrequency           = 0.5f,
            cloudsFGFrequency           = 0.3f,
            luminary                    = LevelPreset.LuminaryType.CRESCENT_MOON,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = false,
            precipitation               = LevelPreset.PrecipitationType.RAIN_HEAVY_WITH_FORCE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = true,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Text after #endregion is ignored by the compiler; this add runs like the others.
        AddPreset(lpCurrent, lpList);
        #endregion Canyon Storm

        #region Canyon Mine
        // Same as Canyon Cave apart from cloudType DAY_1 and a background wave frequency of 0.1
        // instead of 0.25; lightrays stay off as in Cave.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_CANYON_MINE,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.DAY_1,
            cloudsBGFrequency           = 0.25f,
            cloudsFGFrequency           = 0.15f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.1f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = false,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Completes the five canyon presets; the list now holds six entries counting the tutorial.
        AddPreset(lpCurrent, lpList);
        #endregion
        #endregion

        #region Jungle
        #region Jungle Sunny
        // The jungle presets share cloudType DAY_2. All except Dark Forest use the teal splash
        // (30, 140, 140, 200), whose alpha of 200 is about 0.78, far stronger than the canyon's
        // 0.30. Cloud frequencies of 0.1 and 0.05 put the foreground at half the background.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_JUNGLE_SUNNY,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.DAY_2,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,
            waterSplashColor            = new Color32(30, 140, 140, 200),
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Seventh add; the scan checks the six presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Jungle Rainforest
        // Identical to Jungle Sunny except for precipitation RAIN_MODERATE. precipitationColor
        // stays opaque white and rainOnWaterColor is not set.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_JUNGLE_RAINFOREST,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.DAY_2,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,
            waterSplashColor            = new Color32(30, 140, 140, 200),
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.RAIN_MODERATE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Eighth add; the scan checks the seven presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Jungle Darkforest
        // The jungle's night preset: full moon, lightrays off, background wave frequency 0.05, and
        // a darker, fainter splash (27, 68, 110, 40) whose alpha is about 0.16.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_JUNGLE_DARKFOREST,
            dayTime                     = LevelPreset.DayTime.NIGHT,
            cloudType                   = LevelPreset.CloudType.DAY_2,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,
            waterSplashColor            = new Color32(27, 68, 110, 40),
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.05f,
            luminary                    = LevelPreset.LuminaryType.FULL_MOON,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = false,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Ninth add; the scan checks the eight presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Jungle Dusk
        // Differs from Jungle Sunny only in luminary VERY_LOW_SUN; dayTime stays DAY and no other
        // field changes.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_JUNGLE_DUSK,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.DAY_2,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,

            waterSplashColor            = new Color32(30, 140, 140, 200),
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.VERY_LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Tenth add; the scan checks the nine presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Jungle Foggy
        // Jungle Sunny with cloud frequencies raised fivefold, to 0.5 and 0.25, which keeps the
        // foreground at half the background; no other field differs.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_JUNGLE_FOGGY,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.DAY_2,
            cloudsBGFrequency           = 0.5f,
            cloudsFGFrequency           = 0.25f,
            waterSplashColor            = new Color32(30, 140, 140, 200),
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Completes the jungle group; the list now holds eleven presets.
        AddPreset(lpCurrent, lpList);
        #endregion
        #endregion

        #region Venice
        #region Venice Sunny
        // The Venice presets share cloudType VENICE. Sunny, Sewers, Flood and Evening use the
        // splash (30, 98, 156, 150), whose alpha is about 0.59. Sunny, Sewers and Evening also use
        // HIGH_SUN.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_VENICE_SUNNY,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.VENICE,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,
            waterSplashColor            = new Color32(30, 98, 156, 150),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.HIGH_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Twelfth add; the scan checks the eleven presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Venice At night
        // Night preset with a crescent moon and DEFAULT stars, one of only three presets with
        // stars on. The background cloud frequency drops to 0.05, so both layers share 0.05. The
        // splash becomes a dark blue, (25, 28, 93, 156).
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_VENICE_AT_NIGHT,
            dayTime                     = LevelPreset.DayTime.NIGHT,
            cloudType                   = LevelPreset.CloudType.VENICE,
            cloudsBGFrequency           = 0.05f,
            cloudsFGFrequency           = 0.05f,
            waterSplashColor            = new Color32(25, 28, 93, 156),
            waveTypes                   = LevelPreset.WaveType.FLAT,
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.CRESCENT_MOON,
            stars                       = LevelPreset.StarsType.DEFAULT,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = false,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Thirteenth add; the scan checks the twelve presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Venice Sewers
        // Same as Venice Sunny, but the initializer leaves out wavesBGFrequency, so that value is
        // whatever LevelPreset starts with rather than 0.25.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_VENICE_SEWERS,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.VENICE,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,
            waterSplashColor            = new Color32(30, 98, 156, 150),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            luminary                    = LevelPreset.LuminaryType.HIGH_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Fourteenth add; the scan checks the thirteen presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Venice Flood
        // Apart from Canyon Storm, the only preset with sea-storm motion, PEAK waves and thunder
        // on. Background waves run at 0.75, and the thunder delay range widens to 3 to 8 from the
        // 1 to 5 every other preset carries. dayTime is NIGHT while luminary is LOW_SUN.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_VENICE_FLOOD,
            dayTime                     = LevelPreset.DayTime.NIGHT,
            cloudType                   = LevelPreset.CloudType.VENICE,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,

            waterSplashColor            = new Color32(30, 98, 156, 150),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.SEA_STORM,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.SEA_STORM,
            waveTypes                   = LevelPreset.WaveType.PEAK,
            wavesBGFrequency            = 0.75f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = false,
            precipitation               = LevelPreset.PrecipitationType.RAIN_HEAVY_WITH_FORCE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = true,
            thunderDelayMin             = 3.0f,
            thunderDelayMax             = 8.0f,
            thunderAmountMax            = 3
        };
        // Fifteenth add; the scan checks the fourteen presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Venice Evening
        // Every field value matches Venice Sunny, including HIGH_SUN and the 0.25 background
        // waves, so the two presets differ only in presetID.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_VENICE_EVENING,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.VENICE,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,
            waterSplashColor            = new Color32(30, 98, 156, 150),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.HIGH_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Completes the Venice group; the list now holds sixteen presets.
        AddPreset(lpCurrent, lpList);
        #endregion
        #endregion

        #region Antarctica
        #region Antarctica Icy Sea
        // The Antarctica presets share cloudType ARCTIC and the blue canyon splash, and all but
        // Northern Lights use snow-type precipitation. Icy Sea and Northern Lights use LAKE_STILL
        // motion on both layers; the other three use RIVER_MODERATE.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_ANTARCTICA_ICYSEA,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.ARCTIC,
            cloudsBGFrequency           = 0.2f,
            cloudsFGFrequency           = 0.1f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.LAKE_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.LAKE_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.1f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.SNOW,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Seventeenth add; the scan checks the sixteen presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Antarctica Siberia
        // Identical to Icy Sea except for RIVER_MODERATE motion on both layers. It is added before
        // Moscow although Moscow's enum value is lower.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_ANTARCTICA_SIBERIA,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.ARCTIC,
            cloudsBGFrequency           = 0.2f,
            cloudsFGFrequency           = 0.1f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_MODERATE,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_MODERATE,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.1f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.SNOW,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Eighteenth add; the scan checks the seventeen presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Antarctica Moscow
        // Siberia with HIGH_SUN in place of LOW_SUN; every other field matches.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_ANTARCTICA_MOSCOW,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.ARCTIC,
            cloudsBGFrequency           = 0.2f,
            cloudsFGFrequency           = 0.1f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_MODERATE,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_MODERATE,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.1f,
            luminary                    = LevelPreset.LuminaryType.HIGH_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.SNOW,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Nineteenth add; the scan checks the eighteen presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Antarctica Northern lights
        // Keeps dayTime DAY while showing a crescent moon, has no precipitation, and has the
        // thinnest clouds of its group at 0.05 and 0.025. stars stays NONE.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_ANTARCTICA_NORTHERNLIGHTS,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.ARCTIC,
            cloudsBGFrequency           = 0.05f,
            cloudsFGFrequency           = 0.025f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.LAKE_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.LAKE_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.1f,
            luminary                    = LevelPreset.LuminaryType.CRESCENT_MOON,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Twentieth add; the scan checks the nineteen presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Antarctica Snow Storm
        // Siberia with SNOW_STORM precipitation; thunder stays off and the wave settings are
        // unchanged.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_ANTARCTICA_SNOWSTORM,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.ARCTIC,
            cloudsBGFrequency           = 0.2f,
            cloudsFGFrequency           = 0.1f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_MODERATE,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_MODERATE,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.1f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.SNOW_STORM,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Completes the Antarctica group; the list now holds 21 presets.
        AddPreset(lpCurrent, lpList);
        #endregion
        #endregion

        #region Japan
        #region Japan Spring
        // The Japan presets share cloudType JAPAN and the blue canyon splash. Spring uses
        // SPRINGLEAFS as its precipitation, while precipitationColor stays opaque white.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_JAPAN_SPRING,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.JAPAN,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.SPRINGLEAFS,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Twenty-second add; the scan checks the 21 presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Japan Night
        // Its wavesBGFrequency of 0.01 is the lowest background wave frequency here. It has a full
        // moon with DEFAULT stars, lightrays off, and clouds at 0.05 and 0.025.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_JAPAN_NIGHT,
            dayTime                     = LevelPreset.DayTime.NIGHT,
            cloudType                   = LevelPreset.CloudType.JAPAN,
            cloudsBGFrequency           = 0.05f,
            cloudsFGFrequency           = 0.025f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.01f,
            luminary                    = LevelPreset.LuminaryType.FULL_MOON,
            stars                       = LevelPreset.StarsType.DEFAULT,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = false,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Twenty-third add; the scan checks the 22 presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Japan Day Default
        // Pairs VERY_LOW_SUN with DEFAULT stars and is the only DAY preset with stars on. Its
        // other settings match Japan Spring except that precipitation is NONE.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_JAPAN_DAY_DEFAULT,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.JAPAN,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.25f,
            luminary                    = LevelPreset.LuminaryType.VERY_LOW_SUN,
            stars                       = LevelPreset.StarsType.DEFAULT,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.NONE,
            precipitationColor          = new Color32(255, 255, 255, 255),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // Twenty-fourth add; the scan checks the 23 presets already present.
        AddPreset(lpCurrent, lpList);
        #endregion
        #region Japan Dojos
        // Moderate rain with precipitationColor and rainOnWaterColor both white at alpha 150,
        // about 0.59, so the rain is semi-transparent. Background waves are 0.1 and the luminary
        // is VERY_LOW_SUN.
        lpCurrent = new LevelPreset()
        {
            presetID                    = PresetID.PRESET_JAPAN_DOJOS,
            dayTime                     = LevelPreset.DayTime.DAY,
            cloudType                   = LevelPreset.CloudType.JAPAN,
            cloudsBGFrequency           = 0.1f,
            cloudsFGFrequency           = 0.05f,
            waterSplashColor            = new Color32(9, 137, 244, 76),
            seaMotionBGType             = LevelPreset.SeaMotionBGType.RIVER_STILL,
            seaMotionFGType             = LevelPreset.SeaMotionFGType.RIVER_STILL,
            waveTypes                   = LevelPreset.WaveType.FLAT,
            wavesBGFrequency            = 0.1f,
            luminary                    = LevelPreset.LuminaryType.VERY_LOW_SUN,
            stars                       = LevelPreset.StarsType.NONE,
            waterReflection             = false,
            underwaterBubbles           = true,
            underwaterLightrays         = true,
            precipitation               = LevelPreset.PrecipitationType.RAIN_MODERATE,
            precipitationColor          = new Color32(255, 255, 255, 150),
            rainOnWaterColor            = new Color32(255, 255, 255, 150),
            thunder                     = false,
            thunderDelayMin             = 1.0f,
            thunderDelayMax             = 5.0f,
            thunderAmountMax            = 3
        };
        // The last add checks the 24 presets already present. Across the whole build that is 0 + 1
        // + ... + 24 = 300 ID comparisons.
        AddPreset(lpCurrent, lpList);
        #endregion
        #endregion
    }

    /// <summary>
    /// Appends lp after checking every entry already in lpList for the same presetID. A match only
    /// logs through Debug.LogError, which does not throw, so the preset is still added and the list
    /// then holds two presets with that ID. One log line is written per earlier match. With an
    /// empty list the loop body never runs; with a non-empty list, a null lp throws when
    /// lp.presetID is read.
    /// </summary>
    private static void AddPreset(LevelPreset lp, List<LevelPreset> lpList)
    {
        // A linear scan, so each call costs one comparison per preset already present.
        foreach (LevelPreset lpFound in lpList)
        {
            // Compares only the enum IDs, so two presets with different settings but the same ID
            // still count as duplicates.
            if (lp.presetID == lpFound.presetID)
            {
                // Concatenating the enum uses its name, so the message reads, for example, "Found
                // preset duplicate : PRESET_JAPAN_NIGHT".
                Debug.LogError("Found preset duplicate : " + lp.presetID);
            }
        }
        // Runs after the scan whether or not a duplicate was found. Insertion order is kept, and
        // the scan never compares lp with itself.
        lpList.Add(lp);
    }
}
