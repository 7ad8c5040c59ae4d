/*
 * Builds the playable "Main" scene in code for a given random seed. Load seeds UnityEngine.Random
 * and hands Build to SceneManager under the scene's name. Build first makes the prefabs outside
 * the scene: the explosion, both kinds of bullet, the UFO, the rescue hand and Winloux. It then
 * makes the helicopter, the UI texts and the mothership, which holds the prefabs it spawns. Every
 * script field is filled through Add, which looks the field up by reflection and converts the
 * value to the field's type.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The "Main" scene as the engine would load it, built in code: each [SerializeField] field is set by its
/// name, as Unity's serializer would. Art is left blank.
/// </summary>
public static class MainScene
{
    public static void Load(int seed)
    {
        Random.InitState(seed);
        SceneManager.AddScene("Main", Build);
        SceneManager.LoadScene("Main");
    }

    static void Build()
    {
        // The explosion has no components of its own; only the player bullet and the UFO refer to
        // it.
        GameObject explosion = new GameObject("Explosion", false);

        GameObject bullet = new GameObject("Bullet", false);
        Add<Rigidbody2D>(bullet);
        Add<Collider2D>(bullet, "radius", 0.1f);
        Add<DestroyOnColl>(bullet, "SpawnOnCollision", true, "mToSpawnOnCollision", explosion);

        // As in the layer collision matrix, the UFOs (layer 8) pass through their own shots (layer 9).
        Physics2D.IgnoreLayerCollision(8, 9);
        // Tagged Enemy like the UFO, while the player's bullet keeps the default tag Untagged.
        GameObject enemyBullet = new GameObject("EnemyBullet", false) { tag = "Enemy", layer = 9 };
        Add<Rigidbody2D>(enemyBullet);
        Add<Collider2D>(enemyBullet, "radius", 0.1f);
        Add<DestroyOnColl>(enemyBullet);

        GameObject ufo = new GameObject("UFO", false) { tag = "Enemy", layer = 8 };
        Add<SpriteRenderer>(ufo);
        Add<Collider2D>(ufo, "isTrigger", true);
        // Whole numbers such as 2 or 60 go through Convert.ChangeType, so they fit a float field
        // as well as an int one.
        Add<UFOBehaviour>(ufo, "slider_speed", 2, "chaser_speed", 1.5f, "circler_speed", 2, "inner_circle", 3, "outer_circle", 2,
            "angular_velocity_objective", 60, "angular_velocity_margin", 90, "bullet", enemyBullet, "explosion", explosion, "time_to_shot", 5,
            "red", new Sprite(), "blue", new Sprite(), "yellow", new Sprite());

        GameObject hand = new GameObject("HandWithPen", false);
        Add<SpriteRenderer>(hand);
        Add<Collider2D>(hand, "isTrigger", true);
        Add<RescueLogic>(hand, "initialColor", new Color(1, 1, 1, 1), "finalColor", new Color(1, 1, 1, 0), "TimeToDissapear", 4);

        GameObject winloux = new GameObject("Winloux", false);
        Add<Collider2D>(winloux, "isTrigger", true);
        Add<WinlousLogic>(winloux, "speed", 2);
        Add<Rotation>(winloux);

        GameObject helicopter = new GameObject("Helicoptero") { tag = "Player" };
        Add<Rigidbody2D>(helicopter);
        Add<Collider2D>(helicopter, "isTrigger", true);
        Add<PlayerMov>(helicopter, "m_MaxSpeed", 0.1f, "mRotSpeed", 3);
        Add<PlayerShoot>(helicopter, "mNormalBullet", bullet, "mSpawn1", Spawn(helicopter, -0.3f), "mSpawn2", Spawn(helicopter, 0.3f));
        // GameOver starts hidden while Wallet and ShieldAmount show; ShieldAmount gets no script
        // here and is reached only by its name.
        Add<Health>(helicopter, "text", Text("GameOver", false));
        Add<Money>(helicopter, "Money_text", Text("Wallet", true));
        Text("ShieldAmount", true);

        Add<MotherShipBehaviour>(new GameObject("MotherShip"), "alien_ship", ufo, "rescue_thing", hand, "win_thing", winloux,
            "arena_width", 40, "arena_height", 30, "player_fov_width", 16, "player_fov_height", 10,
            "num_fast_spawning_ships", 3, "time_fast_spawning_ships", 20, "num_concurrent_spawning_ships", 2,
            "time_concurrent_spawning_ships", 15, "fast_spawning_time", 3, "slow_spawning_time", 8, "time_for_rescue", 5);
    }

    /// <summary>Adds a component and sets its fields from name and value pairs.</summary>
    static T Add<T>(GameObject owner, params object[] fields) where T : Component, new()
    {
        T component = owner.AddComponent<T>();
        // Fields come as name and value pairs, so an odd count makes fields[i + 1] run past the
        // end and throw.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // NonPublic lets private [SerializeField] fields be set, but only where T itself
            // declares them; an unknown name gives null, and SetValue then throws.
            FieldInfo field = typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Convert.ChangeType returns a value already of the field's type as it is, which is
            // how GameObject and Sprite values pass without being convertible.
            field.SetValue(component, System.Convert.ChangeType(fields[i + 1], field.FieldType));
        }
        return component;
    }

    /// <summary>A bullet spawn point ahead of the nose, beyond the reach of the helicopter's own collider.</summary>
    static Transform Spawn(GameObject helicopter, float x)
    {
        Transform point = new GameObject("BulletSpawn").transform;
        point.parent = helicopter.transform;
        // The bullet's radius 0.1 plus the helicopter's default 0.5 reach 0.6, and each point lies
        // sqrt(0.3² + 0.8²) ≈ 0.85 away, so a new shot does not touch its own helicopter.
        point.localPosition = new Vector3(x, 0.8f, 0);
        return point;
    }

    static GameObject Text(string name, bool enabled)
    {
        GameObject text = new GameObject(name);
        text.AddComponent<Text>().enabled = enabled;
        return text;
    }
}
