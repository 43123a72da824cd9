using System;
using System.Collections.Generic;
using System.Linq;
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
        Steer(LevelScenes.FirstZoneX + 4f, 5f, Throw);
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
        Steer(LevelScenes.FirstZoneX + 6f, 12f, frame =>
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
}
