using System.Linq;
using UnityEngine;
using static GameWorld;

/// <summary>
/// The fish's parts that a level places as scene data: a boss zone and fish situations, made by a test's extra action (see
/// Register) with what their code looks up.
/// </summary>
public static partial class LevelScenes
{
    /// <summary>
    /// A boss zone at x: BossZone with its spawn container (its editor sprite), zone start and end, the boss (one of FishCollection's
    /// fish), its skills and one loot pool; a BossZoneSpot trigger at the zone's x that the camera's CamCollider meets; the HUD's
    /// BossFishName banner with its label.
    /// </summary>
    public static BossZone Boss(float x, string fish, string name, string loot, params BossZone.BossAbility[] skills)
    {
        GameObject banner = Add(GameObject.Find("HUDLayer"), "BossFishName", typeof(UISprite));
        Add(banner, "Label", typeof(UILabel));
        GameObject zone = Add(null, "BossZone");
        zone.transform.position = new Vector3(x, 2f, 0f);
        BossZone boss = zone.AddComponent<BossZone>();
        boss.spawnContainer = Add(zone, "SpawnContainer", typeof(SpriteRenderer)).transform;
        boss.spawnContainer.localPosition = Vector3.zero;
        boss.zoneStart = Add(zone, "ZoneStart").transform;
        boss.zoneStart.localPosition = Vector3.zero;
        boss.zoneEnd = Add(zone, "ZoneEnd").transform;
        boss.zoneEnd.localPosition = new Vector3(ZoneWidth, 0f, 0f);
        boss.bossName = name;
        boss.bossFish = Resources.Load<GameObject>("Prefabs/Fish/DefaultFish/" + fish);
        boss.bossSkills = skills.Select(s => new BossZone.BossAbilityData { bossAbility = s, attackSounds = new string[0], damageSounds = new string[0] }).ToArray();
        boss.bossShotPrefab = Resources.Load<GameObject>("Prefabs/Fish/Shots/SHOT_Ink");
        boss.lootPool = new[] { new BossZone.BossLootPool { bossLoot = new[] { new BossZone.BossLootData { bossLootObject = Resources.Load<GameObject>("Prefabs/LootObjects/" + loot) } } } };
        GameObject spot = Add(zone, "BossZoneSpot");
        spot.transform.localPosition = Vector3.zero;
        spot.AddComponent<BoxCollider2D>().isTrigger = true;
        spot.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 40f);
        spot.AddComponent<BossZoneSpot>();
        return boss;
    }

    /// <summary>
    /// A fish situation in a zone at its local x under the water (the zone's spawner counts its fish): a FishSituationController over
    /// its scenario, whose FishSituations puts the given fish on its ScenarioObject spots (each stepping through the animations), a
    /// ScenarioItem, its base object (a BBQ fire whose glow flickers, FishSituationBBQ, or a totem, FishSituationTotem, whose glow and
    /// hearts emit in turn on its 10 s cycle: glow from 0 to 5 s, hearts from 2 to 7 s), a dancing spot and a situation sound
    /// (FishSituationHandleSound).
    /// </summary>
    public static FishSituations Situation(GameObject zone, float x, ScenarioSpot.availableAnimations[] animations, bool totem, params string[] fish)
    {
        GameObject situation = Add(zone, totem ? "FishSituationTotem" : "FishSituationBBQ");
        situation.transform.localPosition = new Vector3(x, 2f, 0f);
        GameObject scenario = Add(situation, "Scenario");
        scenario.transform.localPosition = Vector3.zero;
        for (int i = 0; i < fish.Length; i++)
        {
            GameObject spot = new GameObject("ScenarioObject");
            spot.AddComponent<SpriteRenderer>();
            spot.transform.parent = scenario.transform;
            spot.transform.localPosition = new Vector3(i * 2f - fish.Length + 1f, 0f, 0f);
            ScenarioSpot scenarioSpot = spot.AddComponent<ScenarioSpot>();
            scenarioSpot.lookDirection = i % 2 == 0 ? FishMovement.FishDirection.RIGHT : FishMovement.FishDirection.LEFT;
            scenarioSpot.animations = animations;
        }
        scenario.transform.GetChild(0).gameObject.AddComponent<FishSituationDancing>();
        Add(scenario, "ScenarioItem", typeof(SpriteRenderer)).transform.localPosition = new Vector3(0f, -1f, 0f);
        FishSituationBase baseObject = totem ? scenario.AddComponent<FishSituationTotem>() : scenario.AddComponent<FishSituationBBQ>();
        if (totem)
            foreach ((string part, float start, float stop, int intensity) in new[] { ("glow", 0f, 5f, 10), ("hearts", 2f, 7f, 5) })
            {
                Set(baseObject, part, Add(scenario, "Totem_" + part, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
                Set(baseObject, part + "Start", start);
                Set(baseObject, part + "Stop", stop);
                Set(baseObject, part + "Intensity", intensity);
            }
        else
            Set(baseObject, "fireGlow", Add(scenario, "FireGlow", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
        GameObject sound = Add(scenario, "GroupSituationSFX/SFX_BBQ", typeof(AudioSource));
        Set(scenario.AddComponent<FishSituationHandleSound>(), "clip", sound.GetComponent<AudioSource>());
        FishSituations situations = scenario.AddComponent<FishSituations>();
        situations.instantiateFish = fish.Select(f => Resources.Load<GameObject>("Prefabs/Fish/DefaultFish/" + f)).ToArray();
        Set(situations, "baseObjectScript", baseObject);
        Set(situations, "loopScenario", true);
        Set(situation.AddComponent<FishSituationController>(), "scenario", scenario);
        return situations;
    }
}

