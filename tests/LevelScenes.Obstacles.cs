using UnityEngine;
using static GameWorld;

/// <summary>
/// The obstacles that a level places as scene data besides the floating rocks: blockades, zones that slow or hurt the boat,
/// geysirs, traps, objects dropping from above, ground shooters, attackers from the landscape in front, speed spots.
/// </summary>
public static partial class LevelScenes
{
    /// <summary>A trigger box of the given size on an object named name at (x, y).</summary>
    static GameObject Trigger(string name, float x, float y, float width, float height, GameObject parent = null)
    {
        GameObject go = Add(parent, name);
        go.transform.position = new Vector3(x, y, 0f);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        return go;
    }

    /// <summary>A blockade of the given health standing in the water at x, broken by weapons and by the boat running into it; it shows its damage in two sprites.</summary>
    public static void Blockade(float x, float health)
    {
        GameObject blockade = Trigger("Blockade", x, 6f, 1.5f, 6f);
        blockade.layer = LayerMask.NameToLayer("Obstacles");
        blockade.AddComponent<SpriteRenderer>();
        ObstacleBlockadeController controller = blockade.AddComponent<ObstacleBlockadeController>();
        controller.obstacleHealth = health;
        Set(controller, "damageSprites", new[] { new Sprite { name = "Blockade" }, new Sprite { name = "BlockadeCracked" } });
    }

    /// <summary>A stretch of water from x of the given width that slows and hurts the boat in it (its look a child).</summary>
    public static ObstacleBoatAffectionController BoatAffection(float x, float width, float damagePerSecond)
    {
        GameObject zone = Trigger("BoatAffection", x + width / 2f, 6f, width, 2f);
        Add(zone, "Look", typeof(SpriteRenderer));
        ObstacleBoatAffectionController affection = zone.AddComponent<ObstacleBoatAffectionController>();
        affection.slowDownPlayer = true;
        affection.damagePlayer = true;
        affection.damagePerSecond = damagePerSecond;
        return affection;
    }

    /// <summary>A geysir at x that erupts through the water's surface every 2 s for its particles' duration.</summary>
    public static void Geysir(float x, float damagePerSecond)
    {
        GameObject geysir = Trigger("Geysir", x, 6f, 2f, 6f);
        Add(geysir, "Eruption", typeof(ParticleSystem)).GetComponent<ParticleSystem>().duration = 1f;
        ObstacleGeysir obstacle = geysir.AddComponent<ObstacleGeysir>();
        obstacle.damagePerSecond = damagePerSecond;
    }

    /// <summary>A trap over the water at x that drops on the water and rises again: its look and the collider that hits at its bottom.</summary>
    public static void Trap(float x, float damage)
    {
        GameObject trap = Add(null, "Trap");
        trap.transform.position = new Vector3(x, 6f, 0f);
        Add(trap, "Trap_FromTop", typeof(SpriteRenderer)).transform.localPosition = Vector3.zero;
        Trigger("Trap_Collider", x, 6f, 2f, 2f, trap).AddComponent<TrapCollisionHandler>();
        ObstacleTrapController controller = trap.AddComponent<ObstacleTrapController>();
        controller.trapDamage = damage;
    }

    /// <summary>A rock hanging over x that drops when the boat passes x - 2 and hurts what it falls on; it would blow up 3 s after it dropped.</summary>
    public static void DroppingRock(float x, float damage)
    {
        GameObject dropper = Trigger("DroppingObject", x - 2f, 8f, 1f, 20f);
        GameObject rock = Add(dropper, "Rock", typeof(Animator), typeof(SpriteRenderer), typeof(WaterFloatingObject));
        rock.tag = "DroppingObstacle";
        rock.transform.position = new Vector3(x, 14f, 0f);
        rock.AddComponent<Rigidbody2D>().isKinematic = true;
        rock.AddComponent<BoxCollider2D>().isTrigger = true;
        ObstacleSurfaceController obstacle = rock.AddComponent<ObstacleSurfaceController>();
        obstacle.obstacleDamage = damage;
        obstacle.alwaysDealsDamage = true;
        obstacle.canDamageFromBeginning = true;
        Set(obstacle, "explosionCountdown", 3f);
        Set(obstacle, "damageRadius", 2f);
        dropper.AddComponent<ObstacleDroppingObject>();
    }

    /// <summary>Stalactites at the xs under a cave's roof, released by the boat passing a drop trigger at dropX; each hurts the boat it falls on.</summary>
    public static void Stalactites(float dropX, float damage, params float[] xs)
    {
        foreach (float x in xs)
        {
            GameObject stalactite = Add(null, "Stalactite", typeof(SpriteRenderer), typeof(WaterFloatingObject));
            stalactite.tag = "DroppingObstacle";
            stalactite.transform.position = new Vector3(x, 13f, 0f);
            Add(stalactite, "Debris", typeof(ParticleSystem));
            stalactite.AddComponent<Rigidbody2D>().gravityScale = 0f;
            stalactite.AddComponent<BoxCollider2D>().isTrigger = true;
            stalactite.AddComponent<StalagtitScript>();
            stalactite.AddComponent<DroppingObstacle>();
            ObstacleSurfaceController obstacle = stalactite.AddComponent<ObstacleSurfaceController>();
            obstacle.obstacleDamage = damage;
            obstacle.alwaysDealsDamage = true;
            obstacle.canDamageFromBeginning = true;
        }
        Set(Trigger("DropObstacles", dropX, 8f, 1f, 20f).AddComponent<DropObstacles>(), "dropArea", 20f);
    }

    /// <summary>A shooter on the ground at x that wakes once it is seen and shoots the squid's ink at the boat.</summary>
    public static void GroundShooter(float x)
    {
        GameObject shooter = Add(null, "GroundShooter", typeof(SpriteRenderer));
        shooter.transform.position = new Vector3(x, -2f, 0f);
        shooter.layer = LayerMask.NameToLayer("DamagableObjects");
        shooter.AddComponent<BoxCollider2D>().isTrigger = true;
        ObstacleGroundController controller = shooter.AddComponent<ObstacleGroundController>();
        Set(controller, "obstacleShotPrefab", Resources.Load<GameObject>("Prefabs/Fish/Shots/SHOT_Ink"));
        Set(controller, "shotRatio", 1f);
    }

    /// <summary>
    /// An attacker over x in the landscape in front (its anchor shifted by that layer's camera) that drops a rock (a prefab of the
    /// scene, out of play) into the world when the boat enters its peek point at x - 2; given its prefab (under Prefabs/Obstacles),
    /// the attacker peeks first and throws the rock in its attack's animation, then it ends.
    /// </summary>
    public static void FromTop(float x, float damage, string attackerPrefab = null)
    {
        GameObject attacker = Add(null, "FromTop");
        attacker.transform.position = new Vector3(x, 14f, 0f);
        ObstacleFromTopController controller = attacker.AddComponent<ObstacleFromTopController>();
        controller.obstacleAnchor = Add(attacker, "Anchor", typeof(SpriteRenderer));
        controller.obstacleAnchor.transform.localPosition = Vector3.zero;
        controller.hasAnimator = attackerPrefab != null;
        controller.hasPeekAnimation = attackerPrefab != null;
        controller.hasOnlyDropWeapon = attackerPrefab == null;
        if (attackerPrefab != null)
            controller.obstaclePrefab = Resources.Load<GameObject>("Prefabs/Obstacles/" + attackerPrefab);
        GameObject prefabs = GameObject.Find("Prefabs") ?? Add(null, "Prefabs");
        prefabs.SetActive(false);
        GameObject rock = Add(prefabs, "FallingRock", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(WaterFloatingObject));
        rock.AddComponent<BoxCollider2D>().isTrigger = true;
        ObstacleSurfaceController obstacle = rock.AddComponent<ObstacleSurfaceController>();
        obstacle.alwaysDealsDamage = true;
        obstacle.canDamageFromBeginning = true;
        obstacle.obstacleDamage = damage;
        controller.weaponPrefab = rock;
        Trigger("PeekPoint", x - 2f, 8f, 1f, 20f, attacker).AddComponent<PeekAndAttackPoint>();
    }

    /// <summary>A speed change spot at (x, y): a trigger that brakes the boat flying through it.</summary>
    public static void SpeedSpot(float x, float y, float speedModifier) => Trigger("SpeedChangeSpot", x, y, 1f, 2f).AddComponent<SpeedChangeSpot>().speedModifier = speedModifier;

    /// <summary>A crate floating at x that blows up when a weapon hits it (its ObstacleWeapon a child) and drops three of the loot.</summary>
    public static void CrateWithLoot(float x, string loot)
    {
        GameObject crate = Add(null, "Crate", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(WaterFloatingObject));
        crate.transform.position = new Vector3(x, 6f, 0f);
        crate.AddComponent<BoxCollider2D>().isTrigger = true;
        crate.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        ObstacleSurfaceController obstacle = crate.AddComponent<ObstacleSurfaceController>();
        obstacle.isDestroyableByWeapon = true;
        GameObject explosive = Add(crate, "Explosive", typeof(Rigidbody2D));
        explosive.transform.localPosition = Vector3.zero;
        explosive.GetComponent<Rigidbody2D>().isKinematic = true;
        explosive.AddComponent<ObstacleWeapon>().lootObject = Resources.Load<GameObject>("Prefabs/LootObjects/" + loot);
    }
}
