/*
 * Plays the example scene through Program.Run lines and checks each game script by what follows:
 * UI text, positions, velocities, sprites and live clones. The engine's scene and time are static,
 * so tests run one at a time, and Load restores time scale and the playing flag before each scene
 * load. Prefabs are read from script fields, the private ones by reflection, and Spawn clones them
 * into the live scene, where the next frame gives them Awake, Start and contacts. A frame is 0.02
 * s, so n frames stand for n × 0.02 s at scale 1.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's scene and plays it through the program's own input lines.</summary>
public class GameTests
{
    static GameObject Helicopter => GameObject.Find("Helicoptero");

    static MotherShipBehaviour Mothership => GameObject.Find("MotherShip").GetComponent<MotherShipBehaviour>();

    static GameObject Ufo => Field<GameObject>(Mothership, "alien_ship");

    static GameObject Rescue => Field<GameObject>(Mothership, "rescue_thing");

    static GameObject Bullet => Helicopter.GetComponent<PlayerShoot>().mNormalBullet;

    static void Load(int seed = 1)
    {
        Time.timeScale = 1;
        Application.isPlaying = true;
        MainScene.Load(seed);
        // One empty line runs a single frame, so Awake and Start have run and the first wave
        // exists before a test looks.
        Program.Run("");
    }

    /// <summary>
    /// Only NonPublic is asked for, so this reaches private fields only; public ones such as
    /// mNormalBullet are read directly.
    /// </summary>
    static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

    static GameObject Spawn(GameObject prefab, float x, float y) => Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);

    static List<GameObject> Live(string prefab) => Engine.scene.Where(g => g.name == prefab + "(Clone)").ToList();

    static Text Shown(string name) => GameObject.Find(name).GetComponent<Text>();

    static float Distance(GameObject a, Vector3 b) => (float)System.Math.Sqrt((a.transform.position - b).sqrMagnitude);

    [Fact]
    public void PlayerMov_TurnsThrustsAlongItsFacingPausesAndQuits()
    {
        Load();
        Program.Run("10 Horizontal=1");
        Program.Run("10 Vertical=1");
        Vector2 velocity = Helicopter.GetComponent<Rigidbody2D>().velocity;
        // The velocity has length 1 and points 30° right of straight up (sin 30° = 0.5, cos 30° ≈
        // 0.866), so thrust followed the turned facing.
        Assert.Equal(0.5f, velocity.x, 3);
        Assert.Equal(0.866f, velocity.y, 3);
        Assert.True(Helicopter.transform.position.x > 0);

        // Holding p for one frame sets the time scale to 0, and Engine.Step skips FixedUpdate and
        // physics while it is 0, so the helicopter neither moves nor turns.
        Program.Run("p");
        Assert.Equal(0, Time.timeScale);
        Vector3 position = Helicopter.transform.position, up = Helicopter.transform.up;
        Program.Run("10 Vertical=1 Horizontal=1");
        Assert.Equal(position, Helicopter.transform.position);
        Assert.Equal(up, Helicopter.transform.up);
        Program.Run("p");
        Assert.Equal(1, Time.timeScale);
        Program.Run("");
        Assert.NotEqual(position, Helicopter.transform.position);

        Program.Run("escape");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void PlayerShoot_FiresTwoBulletsAlongItsUpThatExpire()
    {
        Load();
        Program.Run("Fire1");
        List<GameObject> bullets = Live("Bullet");
        // The shots still sit at the spawn points (±0.3, 0.8), so no physics pass has moved them
        // yet, and each flies up at 20.
        Assert.Equal(new[] { -0.3f, 0.3f }, bullets.Select(b => (float)System.Math.Round(b.transform.position.x, 3)));
        Assert.All(bullets, b => Assert.Equal(0.8f, b.transform.position.y, 3));
        Assert.All(bullets, b => Assert.Equal(20f, b.GetComponent<Rigidbody2D>().velocity.y, 3));
        // After 95 more frames (1.9 s) both remain; within 10 more (2.1 s) both are gone.
        Program.Run("95");
        Assert.Equal(2, Live("Bullet").Count);
        Program.Run("10");
        Assert.Empty(Live("Bullet"));
    }

    [Fact]
    public void DestroyOnColl_RemovesOnAnotherTagLeavingItsEffect()
    {
        Load();
        GameObject enemyShot = Field<GameObject>(Ufo.GetComponent<UFOBehaviour>(), "bullet");
        // The pairs sit 100 apart so only partners touch: two untagged bullets, a bullet against a
        // non-trigger enemy shot, and a bullet against the trigger UFO.
        GameObject[] sameTag = { Spawn(Bullet, 50, 50), Spawn(Bullet, 50, 50) };
        GameObject[] collision = { Spawn(Bullet, -50, 50), Spawn(enemyShot, -50, 50) };
        GameObject[] trigger = { Spawn(Bullet, 50, -50), Spawn(Ufo, 50, -50) };
        Program.Run("");
        Assert.All(sameTag, b => Assert.True(b));
        Assert.All(collision.Concat(trigger), b => Assert.False(b));
        Assert.Equal(new[] { -50f, 50f }, Live("Explosion").Select(e => e.transform.position.x).OrderBy(x => x));
    }

    [Fact]
    public void Rotation_TurnsItsObjectEachFrame()
    {
        Load();
        Transform winloux = Live("Winloux")[0].transform;
        Quaternion before = winloux.rotation;
        Program.Run("10");
        Vector3 turned = Quaternion.Euler(0, 0, 20) * (before * Vector3.up);
        Assert.Equal(0, (winloux.up - turned).sqrMagnitude, 4);
    }

    [Fact]
    public void Health_EnemyTouchCostsTenAndZeroRestartsTheSceneRunning()
    {
        Load();
        // A UFO on the helicopter takes the shield down to 20; two more in one frame take 10 each,
        // down to 0.
        Spawn(Ufo, 0, 0);
        Program.Run("");
        Assert.Equal("20", Shown("ShieldAmount").text);
        Spawn(Ufo, 0, 0);
        Spawn(Ufo, 0, 0);
        Program.Run("");
        Assert.Equal("0", Shown("ShieldAmount").text);
        Assert.True(Shown("GameOver").enabled);

        // After 290 more frames GameOver still shows; within 15 more the scene has restarted, and
        // Shown finds the new texts by name.
        Program.Run("290");
        Assert.True(Shown("GameOver").enabled);
        Program.Run("15");
        Assert.False(Shown("GameOver").enabled);
        Assert.Equal("30", Shown("ShieldAmount").text);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Money_RescuesAddShotRescuesCostAndTheFifthGainHeals()
    {
        Load();
        Spawn(Ufo, 0, 0);
        Program.Run("");
        // Five rescues add 1 each to the wallet, and this fifth gain puts the shield back from 20
        // to 30.
        for (int i = 0; i < 5; i++)
        {
            Spawn(Rescue, 0, 0);
        }
        Program.Run("");
        Assert.Equal("5", Shown("Wallet").text);
        Assert.Equal("30", Shown("ShieldAmount").text);
        Money money = Helicopter.GetComponent<Money>();
        Assert.True(money.CanPurchase(5));
        Assert.False(money.CanPurchase(6));

        Spawn(Rescue, 50, 50);
        // A bullet on a rescue costs 10: the wallet goes from 5 to −5.
        Spawn(Bullet, 50, 50);
        Program.Run("");
        Assert.Equal("-5", Shown("Wallet").text);
    }

    [Fact]
    public void MotherShipBehaviour_SpawnsAWaveOutsideTheViewARescueAndOneWinloux()
    {
        Load();
        List<GameObject> wave = Live("UFO");
        Assert.Equal(2, wave.Count);
        Assert.All(wave, u => Assert.True(OutsideView(u, Helicopter.transform.position)));
        Assert.Single(Live("Winloux"));
        // After 240 frames (4.8 s) there is no rescue hand yet; 10 more reach time_for_rescue, 5
        // s, and one appears.
        Program.Run("240");
        Assert.Empty(Live("HandWithPen"));
        Program.Run("10");
        Assert.Single(Live("HandWithPen"));

        GameObject winloux = Live("Winloux")[0];
        Object.Destroy(winloux);
        Program.Run("2");
        Assert.NotSame(winloux, Assert.Single(Live("Winloux")));
    }

    [Fact]
    public void MotherShipBehaviour_AwayFromTheCentreKeepsWavesOutOfViewAndRescuesInTheArena()
    {
        Load(2);
        Vector3 corner = new Vector3(19, 14, 0);
        // Starting with everything already in the scene, seen.Add returns true only for a new
        // object, so each UFO and rescue is checked once.
        HashSet<GameObject> seen = new HashSet<GameObject>(Engine.scene);
        int ufos = 0, rescues = 0;
        for (int i = 0; i < 1000; i++)
        {
            // Pinning the helicopter at (19, 14), near a corner of the 40 by 30 arena, for 1000
            // frames (20 s) tests spawns far from the centre.
            Helicopter.transform.position = corner;
            Program.Run("");
            foreach (GameObject ufo in Live("UFO").Where(seen.Add))
            {
                Assert.True(OutsideView(ufo, Helicopter.transform.position));
                ufos++;
            }
            foreach (GameObject rescue in Live("HandWithPen").Where(seen.Add))
            {
                Vector3 p = rescue.transform.position;
                Assert.True(System.Math.Abs(p.x) <= 20 && System.Math.Abs(p.y) <= 15);
                rescues++;
            }
        }
        Assert.True(ufos >= 4 && rescues >= 3);
    }

    /// <summary>
    /// 8 and 5 are half of player_fov_width 16 and player_fov_height 10, and the UFO must be past
    /// both.
    /// </summary>
    static bool OutsideView(GameObject ufo, Vector3 player) =>
        System.Math.Abs(ufo.transform.position.x - player.x) > 8 && System.Math.Abs(ufo.transform.position.y - player.y) > 5;

    [Fact]
    public void UFOBehaviour_SlidesToASnapshotChasesCirclesAndFires()
    {
        Load();
        // Destroy takes effect at the end of the next frame, leaving only the nine UFOs spawned
        // together at (8, 0).
        Live("UFO").ForEach(u => Object.Destroy(u));
        UFOBehaviour kind = Ufo.GetComponent<UFOBehaviour>();
        List<GameObject> ufos = Enumerable.Range(0, 9).Select(i => Spawn(Ufo, 8, 0)).ToList();
        Program.Run("");
        // The sprite a UFO shows after its first frame gives its kind: yellow, red or blue; with
        // seed 1 all three kinds turn up.
        List<GameObject> sliders = ufos.Where(u => u.GetComponent<SpriteRenderer>().sprite == kind.yellow).ToList();
        List<GameObject> chasers = ufos.Where(u => u.GetComponent<SpriteRenderer>().sprite == kind.red).ToList();
        List<GameObject> circlers = ufos.Where(u => u.GetComponent<SpriteRenderer>().sprite == kind.blue).ToList();
        Assert.All(new[] { sliders, chasers, circlers }, Assert.NotEmpty);

        Vector3 player = new Vector3(0, 4, 0);
        Helicopter.transform.position = player;
        // With the player moved to (0, 4) after the spawn, sliders stay on y = 0 while chasers
        // climb past 0.5 toward it.
        Program.Run("50");
        Assert.All(sliders, u => Assert.Equal(0, u.transform.position.y, 3));
        Assert.All(chasers, u => Assert.True(u.transform.position.y > 0.5f));
        Program.Run("190");
        List<Vector3> bearings = circlers.Select(u => (u.transform.position - player).normalized).ToList();
        Program.Run("10");
        // Circlers end between 3 and 5.01 from the player, and a dot product under 0.996 means
        // each bearing turned more than about 5° in those 10 frames.
        Assert.All(circlers, u => Assert.InRange(Distance(u, player), 3, 5.01f));
        Assert.All(circlers, u => Assert.True(Vector3.Dot(bearings[circlers.IndexOf(u)], (u.transform.position - player).normalized) < 0.996f));

        // These 3 frames bring the total to 253 frames (5.06 s) after the spawn, past time_to_shot
        // 5; only sliders and circlers fire, every shot heads toward the player and no UFO is hit.
        Program.Run("3");
        List<GameObject> shots = Live("EnemyBullet");
        Assert.Equal(sliders.Count + circlers.Count, shots.Count);
        Assert.All(shots, s => Assert.True(Vector3.Dot((Vector2)s.GetComponent<Rigidbody2D>().velocity, player - s.transform.position) > 0));
        Assert.All(ufos, u => Assert.True(u));
    }

    [Fact]
    public void UFOBehaviour_TouchedByThePlayerOrABulletLeavesTheMothershipsList()
    {
        Load();
        List<GameObject> wave = Live("UFO");
        wave[0].transform.position = Helicopter.transform.position;
        wave[1].transform.position = Spawn(Bullet, 30, 30).transform.position;
        Program.Run("");
        Assert.All(wave, u => Assert.False(u));
        Assert.Empty(Field<List<GameObject>>(Mothership, "ShipList"));
    }

    [Fact]
    public void RescueLogic_FadesAndGoesWithNoScoreChangeLettingEnemiesThrough()
    {
        Load();
        GameObject rescue = Spawn(Rescue, 50, 50);
        GameObject ufo = Spawn(Ufo, 50, 50);
        // At 100 frames, half of TimeToDissapear 4, alpha is about 0.5, and the UFO on the rescue
        // is still there.
        Program.Run("100");
        Assert.True(ufo);
        Assert.Equal(0.5f, rescue.GetComponent<SpriteRenderer>().color.a, 1);
        // At 195 frames (3.9 s) the rescue remains; by 205 (4.1 s) it is gone, and the wallet
        // stays 0.
        Program.Run("95");
        Assert.True(rescue);
        Program.Run("10");
        Assert.False(rescue);
        Assert.Equal("0", Shown("Wallet").text);
    }

    [Fact]
    public void WinlousLogic_WandersInTheArenaAndItsTouchWipesOutEveryEnemy()
    {
        Load();
        GameObject winloux = Live("Winloux")[0];
        Vector3 start = winloux.transform.position;
        // For 155 frames (3.1 s) Winloux stays inside the arena, ±20 by ±15, and ends more than 1
        // from its start.
        for (int i = 0; i < 155; i++)
        {
            Program.Run("");
            Vector3 p = winloux.transform.position;
            Assert.True(System.Math.Abs(p.x) <= 20 && System.Math.Abs(p.y) <= 15);
        }
        Assert.True(Distance(winloux, start) > 1);
        Assert.True(Live("UFO").Count >= 3);

        winloux.transform.position = Helicopter.transform.position;
        Program.Run("");
        Assert.Empty(Live("UFO"));
    }
}
