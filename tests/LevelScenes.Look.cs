using System.Collections.Generic;
using UnityEngine;
using static GameWorld;

/// <summary>
/// The level's look as the scene holds it once the editor's builder has laid it out (LevelBuilderWatersurface.Build is not run in
/// play): one area under LEVEL_Base and LEVEL_Objects with the containers that LevelBuilderWatersurface.Awake fills and colours from
/// the level's preset, the precipitation anchors with their rain (removed where the preset has none), the thunder with the storm
/// lightning (removed where the preset has none), and the parallax cameras tagged as the builder looks their speeds up.
/// </summary>
public static partial class LevelScenes
{
    static readonly Dictionary<string, string> parallaxTags = new Dictionary<string, string> {
        { "ParallaxCloudBack", "CameraCloudsBack" }, { "ParallaxLandscapeFront", "CameraLandscapeFront" }, { "ParallaxUnderWater", "CameraUnderWater" } };

    /// <summary>The look of a level whose water is the one area WATER_Area1; blank art.</summary>
    public static void Look()
    {
        foreach (ParallaxLayer layer in Camera.main.GetComponent<ParallaxCamera>().layers)
            if (parallaxTags.TryGetValue(layer.camera.name.Substring("Camera".Length), out string tag))
                layer.camera.tag = tag;
        AreaData water = GameObject.Find("WATER_Area1").GetComponent<WaterManager>().areaData;

        GameObject area = Add(GameObject.Find("LEVEL_Base"), "Area1");
        for (int i = 0; i < 2; i++)
        {
            GameObject background = new GameObject("WaterBackground");
            background.AddComponent<SpriteRenderer>();
            background.transform.parent = area.transform;
            Add(background, "FX_Waves", typeof(ParticleSystem));
            Add(background, "FX_WaterSurface", typeof(ParticleSystem));
        }
        foreach (string layer in new[] { "1 - 1 - CloudsBack", "1 - 2 - CloudsFront", "5 - 1 - Top" })
            Add(area, layer);
        GameObject precipitation = Add(area, "1 - 3 - Precipitation");
        for (float x = 9f; x < water.size.x + 9f; x += 18f)
        {
            Add(precipitation, "anchorRaining/rain", typeof(ParticleSystem)).transform.parent.position = new Vector3(x, 18f, 0f);
            Add(precipitation, "anchorSurface/rainWaterReaction", typeof(ParticleSystem)).transform.parent.position = new Vector3(x, 9f, 0f);
        }
        Add(GameObject.Find("LEVEL_Base"), "2 - Luminary");
        Add(GameObject.Find("LEVEL_Base"), "1 - Stars");
        GameObject thunder = Add(GameObject.Find("LEVEL_Base"), "3 - Thunder");
        Set(thunder.AddComponent<StormLightningBackground>(), "isIngame", true);
        Set(thunder.AddComponent<ThunderController>(), "thunderBoltSprites", new[] { new Sprite { name = "thunder_bolt_1" } });

        GameObject objects = GameObject.Find("LEVEL_Objects");
        Add(objects, "Underwater/ParallaxGround");
        Add(objects, "Underwater/FX/Bubbles", typeof(ParticleSystem));
        Add(objects, "Landscape/Middle");
        Add(objects, "Landscape/Front");
        Add(objects, "Landscape/FX");
        Add(objects, "Gameplay/Obstacles/Areas/Area1");
        Add(null, "PerformanceController", typeof(PerformanceController));
        Add(null, "LEVEL_Builder_Watersurface", typeof(LevelBuilderWatersurface)).GetComponent<LevelBuilderWatersurface>().areaDataArray = new[] { water };
    }
}
