using System;
using UnityEngine;
using Xunit;
using static GameWorld;

/// <summary>The level's look: LevelBuilderWatersurface.Awake with the scenario's sky and weather.</summary>
public class LevelLookTests
{
    /// <summary>A level of each cup, each in its own world (the level passed in LOOK_LEVEL): its look built, no error logged.</summary>
    [Fact]
    public void ALevelOfEachScenarioBuildsItsLook()
    {
        foreach (string level in new[] { "CANYON_LEVEL_02", "JUNGLE_LEVEL_03", "VENICE_LEVEL_04", "ARCTIC_LEVEL_02", "JAPAN_LEVEL_02" })
        {
            Environment.SetEnvironmentVariable("LOOK_LEVEL", level);
            Run(() =>
            {
                var id = Enum.Parse<LevelConfigurations.LevelID>(Environment.GetEnvironmentVariable("LOOK_LEVEL"));
                LevelScenes.Register(LevelManager.SharedInstance().GetLevelConfig(id).levelFilename, 1, LevelScenes.Look);
                int log = Engine.Log.Count;
                LevelScenes.Play(id);
                Engine.Run(3f);

                // the scenario's clouds, its sun or moon and stars, its rain or snow and thunder, as the level's preset sets them
                LevelPreset preset = LevelManager.SharedInstance().GetCurrentPreset(id);
                Assert.True(GameObject.Find("1 - 1 - CloudsBack").transform.childCount > 0);
                Assert.True(GameObject.Find("1 - 2 - CloudsFront").transform.childCount > 0);
                Assert.Equal(preset.luminary != LevelPreset.LuminaryType.NONE, GameObject.Find("luminary") != null);
                Assert.Equal(preset.stars != LevelPreset.StarsType.NONE, GameObject.Find("starry_sky") != null);
                Assert.Equal(preset.precipitation != LevelPreset.PrecipitationType.NONE, GameObject.Find("rain") != null);
                Assert.Equal(preset.thunder, UnityEngine.Object.FindObjectOfType<ThunderController>() != null);
                Assert.Null(GameObject.Find("LEVEL_Color_Tester"));
                AssertNoFaultsSince(log);
            });
        }
    }
}
