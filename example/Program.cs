using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the game's scripts: loads the "Main" scene, runs frames from the lines typed on
/// standard input and prints what the screen would show after each line.
/// </summary>
public static class Program
{
    static readonly string[] Counted = { "UFO", "HandWithPen", "Winloux", "Bullet", "EnemyBullet", "Explosion" };

    public static void Main(string[] args)
    {
        MainScene.Load(args.Length > 0 ? int.Parse(args[0]) : System.Environment.TickCount);
        string line;
        while (Application.isPlaying && (line = System.Console.ReadLine()) != null)
        {
            Run(line);
            System.Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// Holds the line's axes (Horizontal=x, Vertical=y) and keys or buttons (Fire1, p, escape) for its
    /// leading frame count, one frame when it has none.
    /// </summary>
    public static void Run(string line)
    {
        string[] tokens = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        int frames;
        if (tokens.Length > 0 && int.TryParse(tokens[0], out frames))
        {
            tokens = tokens.Skip(1).ToArray();
        }
        else
        {
            frames = 1;
        }
        Dictionary<string, float> axes = new Dictionary<string, float>();
        HashSet<string> held = new HashSet<string>();
        foreach (string token in tokens)
        {
            string[] pair = token.Split('=');
            if (pair.Length == 2)
            {
                axes[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
            }
            else
            {
                held.Add(token);
            }
        }
        for (int i = 0; i < frames && Application.isPlaying; i++)
        {
            Input.Feed(axes, held);
            Engine.Step();
        }
    }

    public static string Screen()
    {
        Transform helicopter = GameObject.Find("Helicoptero").transform;
        Vector3 position = helicopter.position, up = helicopter.up;
        Vector2 velocity = helicopter.GetComponent<Rigidbody2D>().velocity;
        string counts = string.Join(" ", Counted.Select(n => n + "=" + Engine.scene.Count(g => g.name == n + "(Clone)")));
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:0.00} scale={1} pos=({2:0.00},{3:0.00}) rot={4:0} vel=({5:0.00},{6:0.00}) shield={7} wallet={8} gameover={9} {10}",
            Time.time, Time.timeScale, position.x, position.y, System.Math.Atan2(0 - up.x, up.y) * 180 / System.Math.PI, velocity.x, velocity.y,
            GameObject.Find("ShieldAmount").GetComponent<Text>().text, GameObject.Find("Wallet").GetComponent<Text>().text,
            GameObject.Find("GameOver").GetComponent<Text>().enabled ? "shown" : "hidden", counts);
    }
}
