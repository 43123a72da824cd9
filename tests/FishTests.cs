using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameWorld;

/// <summary>
/// The fish in a built level (LevelScenes): a zone's fish spawned, killed by the player's dynamite, floating up and collected by
/// the boat for their score; what the fish's behaviours do to the boat and the character; the boss zone; the fish situations.
/// </summary>
public class FishTests
{
    const LevelConfigurations.LevelID Canyon01 = LevelConfigurations.LevelID.CANYON_LEVEL_01;

    /// <summary>Runs frames while steering the boat towards x (keys as DFLInputWrapper reads them); act runs before each frame.</summary>
    static void Steer(float x, float seconds, Action<int> act = null)
    {
        Transform boat = LevelController.instance.boatController.transform;
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Input.SetKey(KeyCode.RightArrow, boat.position.x < x - 0.5f);
            Input.SetKey(KeyCode.LeftArrow, boat.position.x > x + 0.5f);
            act?.Invoke(frame);
            Engine.Frame();
        }
        Input.SetKey(KeyCode.RightArrow, false);
        Input.SetKey(KeyCode.LeftArrow, false);
    }

    /// <summary>The boss's hint marked as seen, the boat steered on until the camera meets the boss's spot and the boss comes out.</summary>
    static FishController MeetBoss()
    {
        FishController boss = UnityEngine.Object.FindObjectOfType<BossZone>().GetFishController();
        UserProfile.SharedInstance().GetSaveData().tutorialSaveData.SetHintFinished(TutorialHint.HintID.POPUP_BOSSFISH);
        for (int i = 0; i < 60 && !boss.gameObject.activeInHierarchy; i++)
            Steer(34f, 0.5f);
        return boss;
    }

    /// <summary>The HUD's weapon button pressed and let go, as NGUI sends it: the character throws a dynamite.</summary>
    static void Throw(int frame)
    {
        if (frame % 90 == 0 || frame % 90 == 5)
            GameObject.Find("ButtonWeapon").SendMessage("OnPress", frame % 90 == 0, SendMessageOptions.RequireReceiver);
    }

    [Fact]
    public void ZoneFishAreKilledFloatUpAndAreCollectedForTheirScore() => Run(() =>
    {
        LevelController level = LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        FishSpawnerZone zone = UnityEngine.Object.FindObjectOfType<FishSpawnerZone>();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<FishController>().Where(f => f.GetFishState() == FishController.State.DEAD));

        // At the zone the player throws until fish die; the dead ones float up to the surface.
        Transform boat = level.boatController.transform;
        LevelScenes.Steer(5f, () => boat.position.x > LevelScenes.FirstZoneX);   // it slides on about 2, still facing right
        int frames = 0;
        LevelScenes.Wait(3f, () => { Throw(frames++); return false; });   // two throws
        LevelScenes.Wait(3f);                                              // their blasts, and the dead float up
        List<FishController> dead = UnityEngine.Object.FindObjectsOfType<FishController>().Where(f => f.GetFishState() == FishController.State.DEAD && !f.isCollected).ToList();
        Assert.NotEmpty(dead);
        Assert.All(dead, f => Assert.InRange(f.transform.position.y, 4.5f, 6f));
        Assert.All(dead, f => Assert.Equal(zone.transform.Find("FishSpawnContainer"), f.transform.parent));

        // The boat sails over them: each is collected once, for its kind's score, on the HUD and in the collect quest.
        var collected = new HashSet<FishController>();
        int score = 0;
        Steer(LevelScenes.FirstZoneX + LevelScenes.ZoneWidth - 1f, 4f, frame =>
        {
            foreach (FishController fish in UnityEngine.Object.FindObjectsOfType<FishController>().Where(f => f.isCollected && collected.Add(f)))
                score += fish.scoreValue;
        });
        Assert.Subset(dead.ToHashSet(), collected);
        UserProfile profile = Singleton<UserProfile>.SharedInstance();
        Assert.Equal(score, profile.GetCurrentLevelScore());
        Assert.Equal(collected.GroupBy(f => f.fishID).ToDictionary(g => g.Key, g => g.Count()), profile.collectedLevelFish);
        Assert.Equal(score.ToString(), GameObject.Find("WeightDisplay").GetComponent<UILabel>().text);
        Quest quest = QuestSystem.SharedInstance().GetQuestManger(Canyon01).selectedQuest;
        Assert.Equal(Quest.QuestType.COLLECT_AMOUNT, quest.type);
        Assert.Equal(collected.Count, quest.currentQuestCount);
        Assert.All(collected, f => Assert.True(f.transform.position.y < -100f));
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// Fish at the boat that stays in their zone: the shark rams the boat (health lost as it hits), the squid's ink blackens the
    /// character, a piranha jumps on the character and clings to it, so that the character cannot throw.
    /// </summary>
    [Fact]
    public void BehavioursActOnTheBoatAndTheCharacter() => Run(() =>
    {
        // Nine fish on screen, so that the zone holds each of the three kinds.
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            foreach (string count in new[] { "minFishOnScreen", "maxFishOnScreen" })
                Set(UnityEngine.Object.FindObjectOfType<FishSpawnerZone>(), count, 9);
        },
            FishController.FishID.PIRANHA, FishController.FishID.SHARK, FishController.FishID.SQUID);
        LevelController level = LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        BoatController boat = level.boatController;
        CharController character = level.charController;
        SpriteRenderer look = character.GetComponentInChildren<SpriteRenderer>();
        float health = boat.health, rammed = 0f;
        bool inked = false, clinging = false;
        Steer(LevelScenes.FirstZoneX + 7f, 12f, frame =>
        {
            FishController[] fish = UnityEngine.Object.FindObjectsOfType<FishController>();
            bool ramming = fish.Any(f => f.CurrentFishBehaviour is FishAvengerBehaviour && Vector2.Distance(f.transform.position, boat.transform.position) < 2.5f);
            if (ramming && boat.health < health)
                rammed += health - boat.health;
            health = boat.health;
            inked |= look.color == Color.black;
            clinging |= fish.Any(f => f.fishID == FishController.FishID.PIRANHA && f.GetComponentInParent<CharController>() == character) && !character.CanThrow();
        });
        Assert.True(rammed > 0f);
        Assert.True(inked);
        Assert.True(clinging);
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// A boss zone past the fishing zone, its goal beyond the boss's screen: the camera meets the zone's spot and holds, the boss
    /// swims in with its name on the banner and its clock running, charges and shoots (its prefab's own behaviour dropped), and the
    /// player's dynamite kills it; it drops its loot, which the boat collects, the kill counts for the achievement and the camera
    /// lets the boat go on to the goal.
    /// </summary>
    [Fact]
    public void ABossSpawnedByItsSpotActsAndDiesForItsLootAndTheLevelGoesOn() => Run(() =>
    {
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            BossZone b = LevelScenes.Boss(32f, "FISH_SharkFish", "T_BOSS_NAME_DEFAULT_SHARK", "LOOT_RepairKit", BossZone.BossAbility.CHARGER, BossZone.BossAbility.SHOOT);
            (b.bossHealth, b.firstAttackDelay, b.bossAttackRatio, b.shootingAmount, b.hasTimer, b.maxTime) = (10f, 1f, 1f, 1f, true, 20f);
            GameObject.Find("GAME_GoalMarker").transform.position = new Vector3(52f, 8f, 0f);
        });
        LevelController level = LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        FishController boss = UnityEngine.Object.FindObjectOfType<BossZone>().GetFishController();
        Transform camera = Camera.main.transform;
        Assert.False(boss.gameObject.activeInHierarchy);

        // Past the zone the camera meets the boss's spot and holds; the boss's tutorial hint is closed as the player closes it.
        for (int i = 0; i < 60 && !boss.gameObject.activeInHierarchy; i++)
            Steer(34f, 0.5f, frame =>
            {
                if (UnityEngine.Object.FindObjectOfType<TutorialPopup>() is TutorialPopup hint && frame == 0)
                    Click(Child(hint, "ButtonClose"));
            });
        Assert.True(boss.gameObject.activeInHierarchy);
        Assert.Equal(galrerel.Language.Get("T_BOSS_NAME_DEFAULT_SHARK"), level.GetBossNameLabel().text);
        float held = camera.position.x;

        // The player waits out its charge and its shot (the clock counts its time down), then throws until it dies.
        var acted = new HashSet<Type>();
        bool timed = false;
        float health = level.boatController.health, hurt = 0f;
        for (int i = 0; i < 60 && boss.GetFishState() != FishController.State.DEAD; i++)
            Steer(Mathf.Min(boss.transform.position.x - 2f, 37f), 0.5f, frame =>
            {
                if (boss.CurrentFishBehaviour != null)
                    acted.Add(boss.CurrentFishBehaviour.GetType());
                hurt += Mathf.Max(0f, health - level.boatController.health);
                health = level.boatController.health;
                timed |= GameObject.Find("ZoneTime").GetComponent<UILabel>().text == "00:20";
                if (acted.Count == 2)
                    Throw(frame);
            });
        Assert.Equal(FishController.State.DEAD, boss.GetFishState());
        Assert.Equal(held, camera.position.x);
        Assert.Equal(new HashSet<Type> { typeof(FishAvengerBehaviour), typeof(FishShootBehaviour) }, acted);
        Assert.Single(boss.GetComponents<FishAvengerBehaviour>());
        Assert.True(hurt > 0f);
        Assert.True(timed);
        Assert.Equal(1, GlobalSocialGamingManager.SharedInstance().GetCurrentProgress(Achievement.AchievementType.ACHIEVEMENT_KILL_THE_BOSS));

        // Its loot floats up and the boat takes it (a repair kit mends the boat); then the camera lets go and the boat reaches the goal.
        RepairKitLoot loot = UnityEngine.Object.FindObjectOfType<RepairKitLoot>();
        Assert.NotNull(loot);
        health = level.boatController.health;
        for (int i = 0; i < 16 && loot != null; i++)
            Steer(loot.transform.position.x, 0.5f);
        Assert.True(loot == null);
        Assert.True(level.boatController.health > health);
        Steer(56f, 10f);
        Assert.True(camera.position.x > held);
        Assert.True(level.playerReachedGoal);
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// The boss's other abilities, taken in their order: it blows up and hits the boat, charges with its special charge, brawls with the
    /// boat, each hurting it, then puts on its armor and grabs the boat, hurting it by its damage a second held (times the boss's damage
    /// modifier, less the boat's health skill), until the player's dynamite breaks the armor, no error.
    /// </summary>
    [Fact]
    public void TheBossBlowsUpChargesBrawlsAndGrabsTheBoat() => Run(() =>
    {
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            BossZone b = LevelScenes.Boss(32f, "FISH_SharkFish", "T_BOSS_NAME_DEFAULT_SHARK", "LOOT_RepairKit", BossZone.BossAbility.BLOWUPANDHIT,
                BossZone.BossAbility.SPECIALCHARGE, BossZone.BossAbility.BRAWL, BossZone.BossAbility.GRAB);
            (b.bossHealth, b.firstAttackDelay, b.bossAttackRatio, b.useBehaviourOrder, b.bossChargesUpArmor, b.armorMaximum) = (1000f, 1f, 1f, true, true, 4f);
            b.bossSkills[3].damageSounds = new[] { "SFX_Boss_Grab" };
        });
        LevelController level = LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        FishController boss = MeetBoss();
        Assert.True(boss.gameObject.activeInHierarchy);

        var hurtBy = new Dictionary<Type, float>();
        float health = level.boatController.health;
        Type last = null;
        // A hit lands as its ability ends, so it counts for the ability that acted last.
        Action<int> watch = frame =>
        {
            last = boss.CurrentFishBehaviour?.GetType() ?? last;
            if (last != null)
                hurtBy[last] = hurtBy.GetValueOrDefault(last) + Mathf.Max(0f, health - level.boatController.health);
            health = level.boatController.health;
        };
        for (int i = 0; i < 80 && !level.boatController.GetIsGrabbed(); i++)
            Steer(34f, 0.5f, watch);
        Assert.True(hurtBy[typeof(FishBlowupAndHitBehaviour)] > 0f);
        Assert.True(hurtBy[typeof(FishAvengerBehaviour)] > 0f);
        Assert.True(hurtBy[typeof(FishBrawlBehaviour)] > 0f);
        Assert.True(level.boatController.GetIsGrabbed());
        FishArmorAndGrabBehaviour grab = Assert.IsType<FishArmorAndGrabBehaviour>(boss.CurrentFishBehaviour);
        Assert.True(boss.GetArmorIsActive());

        // The player's dynamite wears the armor down until it breaks: the boss lets go and the boat moves again.
        var ticks = new List<float>();
        for (int i = 0; i < 40 && level.boatController.GetIsGrabbed(); i++)
            Steer(34f, 0.5f, frame => { Throw(frame); float last = health; watch(frame); if (health < last) ticks.Add(last - health); });
        // Each physics step in the grab takes its damage for that step (at most one step a frame).
        float modifier = (float)typeof(FishAttackBoatBehaviour).GetField("bossDamageMod", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grab);
        float perSecond = UnityEngine.Object.FindObjectOfType<BossZone>().bossSkills[3].abilityDamage * modifier
            * (1f - level.boatController.GetComponent<BoatConfig>().GetCurrentSkillValue(BoatSkill.SkillID.BOAT_HEALTH));
        Assert.NotEmpty(ticks);
        Assert.All(ticks, tick => Assert.Equal(perSecond * Time.fixedDeltaTime, tick, 3));
        Assert.True(boss.GetArmorHasBeenDestroyed());
        Assert.False(level.boatController.GetIsGrabbed());
        float x = level.boatController.transform.position.x;
        Steer(28f, 1f);
        Assert.True(level.boatController.transform.position.x < x - 1f);
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// A boss whose clock runs out while it lives: it stops acting, escapes off the screen's left edge and is gone, no loot and no
    /// achievement; the camera lets go and the boat reaches the goal. A second boss zone, rejected by its spawn roll as it wakes after
    /// the first, leaves the first the level's boss zone.
    /// </summary>
    [Fact]
    public void ABossWhoseTimeRunsOutEscapesAndTheLevelGoesOn() => Run(() =>
    {
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            BossZone b = LevelScenes.Boss(32f, "FISH_SharkFish", "T_BOSS_NAME_DEFAULT_SHARK", "LOOT_RepairKit", BossZone.BossAbility.CHARGER);
            (b.bossHealth, b.firstAttackDelay, b.hasTimer, b.maxTime) = (1000f, 30f, true, 2f);
            GameObject.Find("GAME_GoalMarker").transform.position = new Vector3(52f, 8f, 0f);
            LevelScenes.Boss(100f, "FISH_SharkFish", "T_BOSS_NAME_DEFAULT_SHARK", "LOOT_RepairKit", BossZone.BossAbility.CHARGER).spawnChance = 0f;
        });
        LevelController level = LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        FishController boss = UnityEngine.Object.FindObjectOfType<BossZone>().GetFishController();
        Assert.Same(UnityEngine.Object.FindObjectOfType<BossZone>(), level.GetBossZone());
        Transform camera = Camera.main.transform;
        for (int i = 0; i < 60 && !boss.gameObject.activeInHierarchy; i++)
            Steer(34f, 0.5f, frame =>
            {
                if (UnityEngine.Object.FindObjectOfType<TutorialPopup>() is TutorialPopup hint && frame == 0)
                    Click(Child(hint, "ButtonClose"));
            });
        Assert.True(boss.gameObject.activeInHierarchy);
        float held = camera.position.x;

        // The clock runs out: the boss turns and swims off the left edge, and it is removed alive.
        bool escaped = false;
        for (int i = 0; i < 30 && boss != null && boss.gameObject.activeInHierarchy; i++)
            Steer(34f, 1f, frame => escaped |= boss != null && boss.transform.position.x < ScreenInfo.cameraLeft);
        Assert.True(escaped);
        Assert.True(boss == null || !boss.gameObject.activeInHierarchy);
        Assert.Null(UnityEngine.Object.FindObjectOfType<RepairKitLoot>());
        Assert.Equal(0, GlobalSocialGamingManager.SharedInstance().GetCurrentProgress(Achievement.AchievementType.ACHIEVEMENT_KILL_THE_BOSS));
        Steer(56f, 10f);
        Assert.True(camera.position.x > held);
        Assert.True(level.playerReachedGoal);
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// A boss that spawns items: it swims to its three spots in turn and drops an item at each, which lasts its lifetime and is gone; the
    /// player's dynamite breaks an item, which is then gone before its time; when the boss's clock runs out the items left fade away.
    /// </summary>
    [Fact]
    public void TheBossDropsItemsThatLastTheirLifetimeUnlessThePlayerBlowsThemUp() => Run(() =>
    {
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            BossZone b = LevelScenes.Boss(32f, "FISH_SharkFish", "T_BOSS_NAME_DEFAULT_SHARK", "LOOT_RepairKit", BossZone.BossAbility.SPAWNER);
            (b.bossHealth, b.firstAttackDelay, b.hasTimer, b.maxTime) = (1000f, 1f, true, 27f);
            (b.spawnerDroppedByFish, b.spawnItemHealth, b.spawnItemLifetime) = (true, 3f, 12f);
            b.spawnItemObject = Resources.Load<GameObject>("Prefabs/Fish/SpawnItems/SPAWNITEM_Default");
        });
        LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        BossZone zone = UnityEngine.Object.FindObjectOfType<BossZone>();
        FishController boss = MeetBoss();
        LifetimeObject[] items = zone.GetComponentsInChildren<LifetimeObject>(true);
        Assert.Equal(3, items.Length);
        Assert.All(items, item => Assert.False(item.gameObject.activeInHierarchy));

        // Each item shows as the boss reaches its spot; the player throws at the middle one while it is there.
        float[] shown = new float[3], gone = new float[3];
        float reach = 0f;
        bool broken = false;
        Steer(items[1].transform.position.x - 2.6f, 24f, frame =>
        {
            for (int i = 0; i < 3; i++)
            {
                if (shown[i] == 0f && items[i].gameObject.activeInHierarchy)
                {
                    shown[i] = Time.time;
                    reach = Mathf.Max(reach, Mathf.Abs(boss.transform.position.x - items[i].transform.position.x));
                }
                if (shown[i] > 0f && gone[i] == 0f && !items[i].gameObject.activeInHierarchy)
                    gone[i] = Time.time;
            }
            if (shown[1] > 0f && gone[1] == 0f)
                Throw(frame);
            broken |= gone[1] == 0f && items[1].GetComponentsInChildren<DestroyableObject>(true)[0].GetIsDestroyed();
        });
        Assert.True(shown[0] < shown[1] && shown[1] < shown[2]);
        Assert.True(reach < 1.5f);
        Assert.InRange(gone[0] - shown[0], 11.9f, 12.1f);
        Assert.InRange(gone[2] - shown[2], 11.9f, 12.1f);
        Assert.True(broken);
        Assert.True(gone[1] - shown[1] < 11f);

        // The clock runs out while the next round's items are out: they fade away at once, long before their lifetime ends.
        for (int i = 0; i < 60 && !zone.GetBossZoneOver(); i++)
            Steer(34f, 0.25f);
        Assert.True(items.Count(item => item.gameObject.activeInHierarchy) >= 2);
        Steer(34f, 1.5f);
        Assert.All(items, item => Assert.False(item.gameObject.activeInHierarchy));
        AssertNoFaultsSince(log);
    });

    /// <summary>A boss that spawns its items in place (not dropped on its way): all three items show at their spots; no error.</summary>
    [Fact]
    public void ABossSpawningInPlaceShowsAllItsItems() => Run(() =>
    {
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            BossZone b = LevelScenes.Boss(32f, "FISH_SharkFish", "T_BOSS_NAME_DEFAULT_SHARK", "LOOT_RepairKit", BossZone.BossAbility.SPAWNER);
            (b.bossHealth, b.firstAttackDelay) = (1000f, 1f);
            b.spawnItemObject = Resources.Load<GameObject>("Prefabs/Fish/SpawnItems/SPAWNITEM_Default");
        });
        LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        MeetBoss();
        LifetimeObject[] items = UnityEngine.Object.FindObjectOfType<BossZone>().GetComponentsInChildren<LifetimeObject>(true);
        bool[] shown = new bool[3];
        Steer(34f, 5f, frame =>
        {
            for (int i = 0; i < 3; i++)
                shown[i] |= items[i].gameObject.activeInHierarchy;
        });
        Assert.Equal(new[] { true, true, true }, shown);
        AssertNoFaultsSince(log);
    });

    /// <summary>A boss whose spawn skill is set to no items shows none; no error.</summary>
    [Fact]
    public void ABossSpawningNoItemsShowsNone() => Run(() =>
    {
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            BossZone b = LevelScenes.Boss(32f, "FISH_SharkFish", "T_BOSS_NAME_DEFAULT_SHARK", "LOOT_RepairKit", BossZone.BossAbility.SPAWNER);
            (b.bossHealth, b.firstAttackDelay, b.spawnItemAmount) = (1000f, 1f, 0);
            b.spawnItemObject = Resources.Load<GameObject>("Prefabs/Fish/SpawnItems/SPAWNITEM_Default");
        });
        LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        MeetBoss();
        Steer(34f, 5f);
        Assert.Empty(UnityEngine.Object.FindObjectOfType<BossZone>().GetComponentsInChildren<LifetimeObject>(true));
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// A boss that heals at its item: hurt by the player's dynamite, it shows its item on the far side of the screen, swims there slowly
    /// and, beside it, heals a quarter of its health back, as its health bar shows; no error.
    /// </summary>
    [Fact]
    public void AHurtBossSwimsToItsItemAndHeals() => Run(() =>
    {
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            BossZone b = LevelScenes.Boss(32f, "FISH_SharkFish", "T_BOSS_NAME_DEFAULT_SHARK", "LOOT_RepairKit", BossZone.BossAbility.SPAWNER);
            (b.bossHealth, b.firstAttackDelay, b.spawnerUsedForHeal, b.spawnItemAmount) = (30f, 1f, true, 1);
            b.spawnItemObject = Resources.Load<GameObject>("Prefabs/Fish/SpawnItems/SPAWNITEM_Default");
        });
        LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        BossZone zone = UnityEngine.Object.FindObjectOfType<BossZone>();
        FishController boss = MeetBoss();
        Transform item = zone.GetComponentsInChildren<LifetimeObject>(true).Single().transform, bar = Child(boss, "Bar").transform;
        float low = bar.localScale.x, healed = 0f, at = 0f;
        bool shown = false;
        Steer(34f, 24f, frame =>
        {
            if (frame < 15 * 60)
                Throw(frame);
            shown |= item.gameObject.activeInHierarchy;
            if (bar.localScale.x > low + 0.01f && healed == 0f)
                (healed, at) = (bar.localScale.x - low, boss.transform.position.x);
            low = Mathf.Min(low, bar.localScale.x);
        });
        Assert.True(shown);
        Assert.True(low < 0.75f);
        Assert.Equal(0.25f, healed, 2);
        Assert.InRange(at - item.position.x, 0.5f, 1.5f);
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// Two fish situations in the zone, a BBQ (two fish on their spots, one dancing, an item, the fire's glow) and a totem whose glow and
    /// hearts emit in turn: the fish keep to their spots while the scenes step on; the player's dynamite bursting nearby scares them,
    /// the situations end, their fish flee and their items sink away.
    /// </summary>
    [Fact]
    public void ASituationIsScaredByABlastNearby() => Run(() =>
    {
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            var animations = new[] { ScenarioSpot.availableAnimations.TALKING, ScenarioSpot.availableAnimations.LOVE };
            LevelScenes.Situation(GameObject.Find("FishingZone1"), 4f, animations, false, "FISH_BassFish", "FISH_Catfish");
            LevelScenes.Situation(GameObject.Find("FishingZone1"), 9f, animations, true, "FISH_Koifish", "FISH_SalmonFish");
        });
        LevelController level = LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        FishSituations[] situations = GameObject.Find("FishingZone1").GetComponentsInChildren<FishSituations>(true);
        FishController[] fish = situations.SelectMany(s => s.GetComponentsInChildren<FishController>()).ToArray();
        Transform[] spots = situations.SelectMany(s => s.GetComponentsInChildren<ScenarioSpot>()).Select(s => s.transform).ToArray();
        SpriteRenderer glow = situations[0].transform.Find("FireGlow").GetComponent<SpriteRenderer>();
        ParticleSystem[] totem = { Child(situations[1], "Totem_glow").GetComponent<ParticleSystem>(), Child(situations[1], "Totem_hearts").GetComponent<ParticleSystem>() };
        Assert.Equal(4, fish.Length);

        // The boat comes close: the fish stay at their spots, the fire glows on, the totem's glow and hearts go on and off.
        var glowing = new HashSet<float>();
        var emitting = new HashSet<(int, float)>();
        Steer(LevelScenes.FirstZoneX + 2f, 6f, frame =>
        {
            Assert.All(fish.Zip(spots), p => Assert.InRange(p.First.transform.position.x - p.Second.position.x, -2f, 2f));
            Assert.All(fish, f => Assert.Equal(FishController.State.SITUATION, f.GetFishState()));
            glowing.Add(glow.color.a);
            emitting.Add((0, totem[0].emissionRate));
            emitting.Add((1, totem[1].emissionRate));
        });
        Assert.All(situations, s => Assert.True(s.GetScenarioIsPlaying()));
        Assert.True(glowing.Count > 1 && glowing.All(a => a >= 0.6f && a <= 1f));
        Assert.Equal(new HashSet<(int, float)> { (0, 0f), (0, 10f), (1, 0f), (1, 5f) }, emitting);

        // The player throws: a blast nearby scares the fish, the situations end and their items sink away.
        for (int i = 0; i < 20 && situations.Any(s => s.GetScenarioIsPlaying()); i++)
            Steer(LevelScenes.FirstZoneX + 6f, 0.5f, Throw);
        Assert.All(situations, s => Assert.False(s.GetScenarioIsPlaying()));
        Assert.All(fish, f => Assert.Contains(f.GetFishState(), new[] { FishController.State.FEAR, FishController.State.DEAD }));
        Steer(LevelScenes.FirstZoneX + 4f, 3f);
        Assert.Null(GameObject.Find("ScenarioItem"));
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// The other kinds that FishCollection names, each in its own zone of a level: each swims, dies by the player's dynamite, floats
    /// up and is collected by the boat for its own kind's score, no error.
    /// </summary>
    [Fact]
    public void EveryOtherKindInItsZoneSwimsDiesAndIsCollectedForItsScore() => Run(() =>
    {
        FishController.FishID[] kinds = { FishController.FishID.BIG_BAD, FishController.FishID.NICE_GUY, FishController.FishID.ORANGE,
            FishController.FishID.RAINBOWFISH, FishController.FishID.SALMON, FishController.FishID.JELLYFISH, FishController.FishID.SWORD,
            FishController.FishID.SCULPINS, FishController.FishID.KOI, FishController.FishID.BLOWFISH };
        LevelScenes.Register("CANYON_Level_01", kinds.Length, () =>
        {
            // Closer than the builder's zones, so that a zone's fish are in reach while the zone before holds the camera.
            for (int i = 0; i < kinds.Length; i++)
            {
                GameObject zone = GameObject.Find("FishingZone" + (i + 1));
                zone.transform.position = new Vector3(LevelScenes.FirstZoneX + 14f * i, 0f, 0f);
                foreach (string count in new[] { "fishSpawnLimit", "minFishOnScreen", "maxFishOnScreen" })
                    Set(zone.GetComponent<FishSpawnerZone>(), count, 2);
                Set(zone.GetComponent<FishSpawnerZone>(), "defaultFishes", new[] { new FishSpawnerBase.FishSpawnData { fishPrefab = FishCollection.GetFishObject(kinds[i]) } });
            }
        });
        LevelController level = LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        UserProfile profile = Singleton<UserProfile>.SharedInstance();
        var swum = new HashSet<FishController.FishID>();
        var start = new Dictionary<FishController, float>();
        Transform[] containers = kinds.Select((k, i) => GameObject.Find("FishingZone" + (i + 1)).transform.Find("FishSpawnContainer")).ToArray();
        for (int i = 0; i < kinds.Length; i++)
        {
            // The player throws at the zone (held back until the previous zone lets the camera go) until a fish of it dies.
            Transform container = containers[i];
            FishController dead = null;
            for (int t = 0; t < 120 && dead == null; t++)
            {
                FishController weakest = container.GetComponentsInChildren<FishController>().OrderBy(f => f.GetCurrentHealth()).FirstOrDefault();
                Steer((weakest != null ? weakest.transform.position.x : container.position.x) - 2.5f, 0.5f, frame =>
                {
                    Throw(frame == 0 || frame == 5 ? frame : 1);
                    foreach (FishController f in containers.SelectMany(c => c.GetComponentsInChildren<FishController>()))
                        if (f.GetFishState() == FishController.State.DEAD)
                            start.Remove(f);
                        else if (!start.TryAdd(f, f.transform.position.x) && Mathf.Abs(f.transform.position.x - start[f]) > 0.25f)
                            swum.Add(f.fishID);
                });
                dead = container.GetComponentsInChildren<FishController>().FirstOrDefault(f => f.GetFishState() == FishController.State.DEAD);
            }
            Assert.True(dead != null, kinds[i].ToString());
            // It floats up where it died and the boat takes it.
            float x = dead.transform.position.x;
            for (int t = 0; t < 30 && !profile.collectedLevelFish.ContainsKey(kinds[i]); t++)
                Steer(x, 0.5f);
            Assert.Contains(kinds[i], profile.collectedLevelFish.Keys);
        }
        Assert.Empty(kinds.Except(swum));
        Assert.Equal(kinds.ToHashSet(), profile.collectedLevelFish.Keys.ToHashSet());
        Assert.Equal(profile.collectedLevelFish.Sum(p => p.Value * FishCollection.GetFishObject(p.Key).GetComponent<FishController>().scoreValue), profile.GetCurrentLevelScore());
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// The blowfish, near the boat, blows itself up (FishBlowUpBehaviour): puffed up behind its armor, the player's blasts wear the
    /// armor and not its health; when its time is up it shrinks back, armor gone, and the blasts hurt it again.
    /// </summary>
    [Fact]
    public void TheBlowfishBlowsUpNearTheBoatBehindItsArmorUntilItsTimeIsUp() => Run(() =>
    {
        LevelScenes.Register("CANYON_Level_01", 1, null, FishController.FishID.BLOWFISH);
        LevelController level = LevelScenes.Play(Canyon01);
        int log = Engine.Log.Count;
        FishController[] fish = GameObject.Find("FishSpawnContainer").GetComponentsInChildren<FishController>();
        FishController blown = null;
        float health = 0f;
        bool wasPuffed = false, full = false, worn = false, shrunk = false, hurt = false;
        for (int i = 0; i < 40 && !hurt; i++)
            Steer(blown == null ? LevelScenes.FirstZoneX + 4f : blown.transform.position.x - 2f, 0.5f, frame =>
            {
                Throw(frame == 0 || frame == 5 ? frame : 1);
                blown ??= fish.FirstOrDefault(f => f.CurrentFishBehaviour is FishBlowUpBehaviour);
                bool puffed = blown?.CurrentFishBehaviour is FishBlowUpBehaviour;
                if (puffed && !wasPuffed)
                {
                    health = blown.GetCurrentHealth();
                    Assert.InRange(Vector2.Distance(blown.transform.position, level.boatController.transform.position), 0f, 10f);
                }
                if (puffed || wasPuffed)
                    Assert.Equal(puffed, blown.GetArmorIsActive() && blown.transform.Find("BlowUpMaskObj").gameObject.activeSelf);
                if (puffed)
                    Assert.Equal(health, blown.GetCurrentHealth());
                // Its armor fills in a second (hits then are lost), then blasts wear it.
                full |= puffed && blown.transform.Find("ArmorBar/Bar").localScale.x >= 1f;
                worn |= full && puffed && blown.transform.Find("ArmorBar/Bar").localScale.x < 1f;
                shrunk |= wasPuffed && !puffed;
                hurt |= shrunk && !puffed && blown.GetCurrentHealth() < health;
                wasPuffed = puffed;
            });
        Assert.True(worn);
        Assert.True(hurt);
        AssertNoFaultsSince(log);
    });
}
