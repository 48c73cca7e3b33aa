using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the scenes that the host builds, runs their frames and keeps what the engine prints.
/// </summary>
public abstract class GameTest
{
    protected readonly List<string> printed = new List<string>();

    protected GameTest()
    {
        Scenes.Register();
        Engine.Print = printed.Add;
        Engine.Mouse(new Vector2(100, 100), false);
    }

    protected static PlayerController Player => PlayerController.instance;

    /// <summary>
    /// The game scene once its blanket is seeded, with the spawner off unless a test needs it.
    /// </summary>
    protected static void Game(bool spawner = false)
    {
        Engine.Load(1);
        Find<CatSpawner>().enabled = spawner;
        Run(2 / 60f);
    }

    /// <summary>
    /// Moves the seeded holes apart, so that pressing one cannot reach another.
    /// </summary>
    protected static List<Hole> SpreadHoles()
    {
        var holes = All<Hole>();
        for (int i = 0; i < holes.Count; i++)
        {
            holes[i].transform.position = new Vector3(3 * i - 3, -1);
        }
        return holes;
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame();
        }
    }

    protected static bool RunUntil(Func<bool> done, float seconds = 30)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Engine.Frame();
        }
        return done();
    }

    protected static void Press(Vector2 at, bool held = true)
    {
        Engine.Mouse(at, held);
        Engine.Frame();
    }

    protected static void Click(Vector2 at)
    {
        Press(at);
        Press(at, false);
    }

    protected static void Equip(ToolType type) =>
        Click(All<WorldTool>().First(t => t.toolData.toolType == type).transform.position);

    protected static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

    protected static List<T> All<T>() where T : Component =>
        Engine.Objects.Select(o => o.GetComponent<T>()).Where(c => c).ToList();

    /// <summary>
    /// A cat of exactly this kind from the spawner's prefabs; it always meows on coming into view.
    /// </summary>
    protected static T Spawn<T>() where T : Cat
    {
        var prefab = Prefab<T>();
        var cat = UnityEngine.Object.Instantiate(prefab).GetComponent<T>();
        cat.meowPercent = 100;
        return cat;
    }

    protected static GameObject Prefab<T>() where T : Cat =>
        Find<CatSpawner>().catSpawnsData.SelectMany(d => d.catSpawns).First(s => s.catPrefab.GetComponent<Cat>().GetType() == typeof(T)).catPrefab;

    protected bool Printed(string line) => printed.Contains(line);
}
