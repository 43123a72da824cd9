using System.Linq;
using UnityEngine;
using static GameWorld;

/// <summary>
/// The level's parts that a level places as scene data: obstacles on the water, chests, coins and loot. Each is made
/// by a test's extra action (see Register) with what the part's code looks up.
/// </summary>
public static partial class LevelScenes
{
    /// <summary>The main camera's parallax cameras: a child camera that draws one parallax layer each, moving at that layer's speed.</summary>
    static void ParallaxCameras(GameObject camera)
    {
        ParallaxCamera parallax = camera.GetComponent<ParallaxCamera>() ?? camera.AddComponent<ParallaxCamera>();
        parallax.layers = new[] { "ParallaxSky", "ParallaxCloudBack", "ParallaxLandscapeFront", "ParallaxUnderWater" }.Select((layer, i) =>
        {
            Camera child = Add(camera, "Camera" + layer, typeof(Camera)).GetComponent<Camera>();
            child.cullingMask = 1 << LayerMask.NameToLayer(layer);
            if (layer == "ParallaxLandscapeFront")
                child.tag = "CameraLandscapeFront";
            return new ParallaxLayer { camera = child, speed = Vector3.one * (0.2f + 0.2f * i) };
        }).ToArray();
    }

    /// <summary>A rock floating on the water at x that damages the boat it meets and breaks.</summary>
    public static ObstacleSurfaceController Rock(float x, float damage)
    {
        GameObject rock = Add(null, "Rock", typeof(Rigidbody2D), typeof(WaterFloatingObject));
        rock.transform.position = new Vector3(x, 6f, 0f);
        rock.AddComponent<BoxCollider2D>().isTrigger = true;
        ObstacleSurfaceController obstacle = rock.AddComponent<ObstacleSurfaceController>();
        obstacle.obstacleDamage = damage;
        return obstacle;
    }

    /// <summary>Shallow water: the ground a sinking boat comes to rest on raised close under the surface.</summary>
    public static void Shallow() => GameObject.FindWithTag("WaterGround").transform.position = new Vector3(0f, 1f, 0f);

    /// <summary>The level's chest filler given its good loot, and a chest at (x, y) with the tag it is filled by (Chest, or GoldenChest holding the catch of fame).</summary>
    public static void FillChestsWith(params string[] loot) =>
        Set(GameObject.Find("LevelController").GetComponent<LevelFillChests>(), "goodItems", loot.Select(l => Resources.Load<GameObject>("Prefabs/LootObjects/" + l)).ToList());

    public static DestroyableObject Chest(float x, float y, string tag = "Chest")
    {
        GameObject chest = Add(null, tag, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D));
        chest.tag = tag;
        chest.layer = LayerMask.NameToLayer("DamagableObjects");
        chest.transform.position = new Vector3(x, y, 0f);
        chest.GetComponent<Rigidbody2D>().isKinematic = true;
        DestroyableObject destroyable = chest.AddComponent<DestroyableObject>();
        Set(destroyable, "isGoldenChest", tag == "GoldenChest");
        if (tag == "GoldenChest")
            Set(destroyable, "lootObject", Resources.Load<GameObject>("Prefabs/LootObjects/LOOT_CatchOfFame"));
        return destroyable;
    }

    /// <summary>A coin over the water at x, as the level places them, with its sounds (none: the array left empty).</summary>
    public static void Coin(float x, params string[] sounds)
    {
        GameObject coin = Add(null, "Coin", typeof(SpriteRenderer));
        coin.transform.position = new Vector3(x, 6f, 0f);
        coin.AddComponent<CircleCollider2D>().isTrigger = true;
        CollectibleCoin collectible = coin.AddComponent<CollectibleCoin>();
        collectible.coinCollectFx = Template("FX_CoinCollect", typeof(ParticleSystem));
        Add(collectible.coinCollectFx, "InfoText", typeof(ExplosionInfoText));
        collectible.coinSounds = sounds;
    }

    /// <summary>A gravity change spot at x: a tall trigger over the water that the boat passes.</summary>
    public static GravityChangeSpot GravitySpot(float x)
    {
        GameObject spot = Add(null, "GravityChangeSpot");
        spot.transform.position = new Vector3(x, 6f, 0f);
        spot.AddComponent<BoxCollider2D>().size = new Vector2(1f, 10f);
        spot.GetComponent<BoxCollider2D>().isTrigger = true;
        return spot.AddComponent<GravityChangeSpot>();
    }
}
