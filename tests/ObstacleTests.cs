using System;
using UnityEngine;
using Xunit;
using static GameWorld;
using static LevelScenes;

/// <summary>The obstacles that a level places besides the floating rocks, met by the boat as the player steers it.</summary>
public class ObstacleTests
{
    /// <summary>The boat's highest speed over a quarter second of steering right, from a tenth of a second on.</summary>
    static float Fastest(Rigidbody2D boat)
    {
        float fastest = 0f;
        Steer(0.1f);
        Steer(0.25f, () => { fastest = Mathf.Max(fastest, boat.velocity.x); return false; });
        return fastest;
    }

    [Fact]
    public void BlockadeBrokenByDynamiteAndTheWatersThatSlowHurtOrTrapTheBoat() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            LevelScenes.Blockade(1f, 2f);
            LevelScenes.BoatAffection(8f, 6f, 10f);
            LevelScenes.Geysir(18f, 5f);
            LevelScenes.Trap(22f, 10f);
        });
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        BoatController boat = level.boatController;
        Rigidbody2D body = boat.GetComponent<Rigidbody2D>();
        GameObject blockade = GameObject.Find("Blockade");

        Throw();
        Wait(2f);
        Assert.Equal("BlockadeCracked", blockade.GetComponent<SpriteRenderer>().sprite.name);   // half its health left
        Steer(1f, () => boat.transform.position.x > 3f);
        Wait(0.3f);
        Assert.True(blockade == null);                 // the boat broke through
        Assert.Equal(99.2f, boat.health, 3);            // 1 less the bathtub's 20 % armor

        Steer(2f, () => boat.transform.position.x > 9f);    // in the slowing, hurting water
        float health = boat.health;
        Steer(0.25f);
        Assert.Equal(1.92f, health - boat.health, 3);   // 10 a second less the armor, for 12 physics steps of 0.02 s
        float slowed = Fastest(body);
        Steer(2f, () => boat.transform.position.x > 14f);
        Assert.Equal(slowed * 2f, Fastest(body), 3);    // out of it, the boat goes twice as fast

        Steer(2f, () => boat.transform.position.x > 16.5f);   // on the geysir: 2 s still, then 1 s erupting
        Wait(3f, () => !GameObject.Find("Geysir").GetComponent<Collider2D>().enabled);
        health = boat.health;
        Wait(3f);
        Assert.Equal(8f, health - boat.health, 0);      // 5 a second less the armor, on the boat and on its character

        Steer(2f, () => boat.transform.position.x > 20.6f);   // under the trap: it drops every 3 s
        health = boat.health;
        Wait(6f);
        Assert.Equal(16f, health - boat.health, 3);     // 10 less the armor once a drop, not every frame it touches
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void RocksStalactitesAndAnAttackerDropOnTheBoatUnderThem() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelScenes.Register("CANYON_Level_01", 2, () =>
        {
            LevelScenes.DroppingRock(6f, 20f);
            LevelScenes.Stalactites(12f, 10f, 16f, 17f);
            LevelScenes.FromTop(24f, 5f);
            LevelScenes.FromTop(34f, 5f, "FromTopAttacker");
        });
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        BoatController boat = level.boatController;
        Func<int> debris = () => Array.FindAll(UnityEngine.Object.FindObjectsOfType<Rigidbody2D>(), r => r.name == "FX_Stalagtit(Clone)" && !r.isKinematic).Length;

        Steer(1f, () => boat.transform.position.x > 4.5f);   // under the rock as it drops
        Wait(2f);
        Assert.Null(GameObject.Find("Rock"));           // broken on the boat
        Assert.Equal(84f, boat.health, 3);              // 20 less the bathtub's 20 % armor
        Assert.Equal(0, debris());

        Steer(2f, () => boat.transform.position.x > 14.5f);   // past the cave's drop trigger, under the first stalactite
        Wait(3f);
        Assert.Equal(76f, boat.health, 3);              // the first one fell on it, the second one floats beside it
        Assert.InRange(debris(), 2, 7);                 // some of the 8 pieces of debris fell while they shook
        Steer(1f, () => GameObject.FindWithTag("DroppingObstacle") == null);
        Assert.Equal(68f, boat.health, 3);

        Steer(2f, () => boat.transform.position.x > 22.5f);   // into the attacker's peek point
        Wait(3f);
        Assert.Equal(64f, boat.health, 3);              // its rock, dropped from the landscape in front, fell on the boat
        Assert.Null(GameObject.Find("FallingRock(Clone)"));

        ObstacleFromTopController attacker = Array.Find(UnityEngine.Object.FindObjectsOfType<ObstacleFromTopController>(), c => c.hasAnimator);
        Steer(2f, () => boat.transform.position.x > 32.5f);   // into the animated attacker's peek point
        Wait(0.5f);                                     // it peeks from the landscape in front
        Assert.Equal(Animator.StringToHash("Peek"), attacker.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).shortNameHash);
        Wait(2.5f);                                     // then it throws its rock in its attack and ends
        Assert.True(attacker == null);
        Assert.NotNull(GameObject.Find("FallingRock(Clone)"));
        Steer(4f, () => GameObject.Find("FallingRock(Clone)") == null);   // into it, floating ahead on the water
        Assert.Equal(60f, boat.health, 3);              // 5 less the armor
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void CrateBlownUpByDynamiteDropsThreeLootsForTheBoat() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelScenes.Register("CANYON_Level_01", 1, () => LevelScenes.CrateWithLoot(-0.2f, "LOOT_SpecialWeapon_Nuke"));
        LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);

        Throw();
        Wait(3f);
        Assert.Null(GameObject.Find("Crate"));
        LootObjectBase[] loot = UnityEngine.Object.FindObjectsOfType<LootObjectBase>();
        Assert.Equal(3, loot.Length);
        Steer(2f);                                      // through the loot floating on the water
        Assert.All(loot, l => Assert.True(l.IsCollectable));
        Assert.Single(loot, l => l.IsCollected);        // the fishing box's one slot is full after the first
        Assert.Equal(WeaponID.NUKE, Player.fishingBox.GetSlotData(0));
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void GroundShooterShootsTheBoatOnceSeenUntilDynamiteBreaksIt() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelScenes.Register("CANYON_Level_01", 1, () => LevelScenes.GroundShooter(20f));
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        BoatController boat = level.boatController;
        Collider2D shooter = GameObject.Find("GroundShooter").GetComponent<Collider2D>();

        Wait(3f);
        Assert.False(shooter.enabled);                  // asleep while off the screen
        Assert.Equal(100f, boat.health);
        Steer(3f, () => boat.transform.position.x > 16.5f);
        Wait(5f, () => boat.health != 100f);
        Assert.True(shooter.enabled);
        Assert.Equal(99.2f, boat.health, 3);            // its ink shot: 1 less the armor

        Wait(1f);                                       // the character's stumble over
        Throw();
        Wait(5f, () => !shooter.enabled);
        Assert.False(shooter.enabled);                  // broken by the blast
        float health = boat.health;
        Wait(4f);
        Assert.Equal(health, boat.health);              // and it shoots no more
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void SpeedChangeSpotBrakesTheBoatInTheAirUntilItLands() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelScenes.Register("CANYON_Level_01", 1, () => LevelScenes.SpeedSpot(8f, 6f, 0.5f));
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        Rigidbody2D boat = level.boatController.GetComponent<Rigidbody2D>();

        Steer(1f, () => boat.position.x > 5f);
        float speed = boat.velocity.x;
        Input.SetKey(KeyCode.W, true);                  // a jump, to meet the spot in the air
        Steer(0.2f, () => !level.boatController.grounded);
        Input.SetKey(KeyCode.W, false);
        float slowest = boat.velocity.x;
        Steer(1f, () => { slowest = Mathf.Min(slowest, boat.velocity.x); return level.boatController.grounded; });
        Assert.True(boat.position.x > 8f);
        // in the air (1.1 times as fast, drag 1) its speed halves each physics step, to half at most
        Assert.Equal(speed * 1.1f / 2f / (1f + Time.fixedDeltaTime), slowest, 3);
        Steer(0.1f);
        Assert.Equal(speed, boat.velocity.x, 3);        // the brake ends where the boat lands
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void WaterThatHidesOnItsTimerGivesTheBoatInItItsSpeedBack() => Run(() =>
    {
        int log = Engine.Log.Count;
        LevelScenes.Register("CANYON_Level_01", 1, () =>
        {
            ObstacleBoatAffectionController water = LevelScenes.BoatAffection(2f, 24f, 10f);
            water.reappearAfterTime = true;
            water.activeTime = 1f;
            water.deactiveTime = 1f;
        });
        LevelController level = LevelScenes.Play(LevelConfigurations.LevelID.CANYON_LEVEL_01);
        Rigidbody2D boat = level.boatController.GetComponent<Rigidbody2D>();
        Collider2D water = GameObject.Find("BoatAffection").GetComponent<Collider2D>();

        Steer(4f, () => water.enabled);
        float slowed = Fastest(boat);
        Steer(3f, () => !water.enabled);                // it shrinks away with the boat in it
        Assert.Equal(slowed * 2f, Fastest(boat), 3);    // full speed, though the boat never left it
        Assert.InRange(boat.position.x, 2f, 26f);
        float health = level.boatController.health;
        Wait(3f, () => water.enabled);
        Assert.Equal(health, level.boatController.health);   // no harm while it is away
        Assert.Equal(slowed, Fastest(boat), 3);         // and slowed again once it is back
        AssertNoFaultsSince(log);
    });
}
