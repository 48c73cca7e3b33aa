/*
 * Builds the game's three scenes in code and registers each builder with the engine under its
 * build index. The engine runs a builder when its scene loads and sends Awake only after it
 * returns, so every field set here is in place before any script wakes. Small helpers make
 * positioned, scaled objects and named sprites and clips. Objects passed to Engine.Prefab leave
 * the scene and serve only as templates to clone. The game scene wires these into one another: the
 * sparkle into the hole, the hole into the blanket and every cat, and the cats into three spawn
 * phases.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes that a designer lays out in the editor, made in code by build index: 0 title, 1 game,
/// 2 game over. Art and sounds are blank placeholders: named sprites and clips.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Registering an index again replaces its builder, since the engine keeps one per index.
    /// </summary>
    public static void Register()
    {
        Engine.Register(0, Title);
        Engine.Register(1, Game);
        Engine.Register(2, GameOver);
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static List<AudioClip> Sounds(params string[] names) => names.Select(n => new AudioClip { name = n }).ToList();

    /// <summary>
    /// Width and height go into localScale, which the engine also uses as the size of renderers and
    /// colliders in world units; a 0.8 hole covers 0.4 either side of its centre.
    /// </summary>
    static GameObject Make(string name, float x, float y, float width = 1, float height = 1)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        go.transform.localScale = new Vector3(width, height, 1);
        return go;
    }

    static void Title()
    {
        // The menu has no collider, so the mouse never reaches it; the host's play and quit
        // commands call it directly.
        Make("Menu", 0, 0).AddComponent<SceneManagerScript>();
        var go = Make("TitleCat", 0, 2);
        go.AddComponent<AudioSource>();
        var cat = go.AddComponent<TitleCat>();
        cat.happyImage = Art("cat_happy");
        cat.angryImage = Art("cat_angry");
        cat.happySound = Sounds("happy_meow")[0];
        cat.angrySound = Sounds("angry_hiss")[0];
        // The title image starts on the happy sprite.
        go.AddComponent<Image>().sprite = cat.happyImage;
    }

    static void Game()
    {
        // The camera sits at the origin, pulled back to z -10. At the engine's 108 pixels per unit
        // it shows x from about -8.89 to 8.89 and y from -5 to 5, which decides when renderers get
        // visibility messages.
        Make("Main Camera", 0, 0).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

        var music = Make("Music", 0, 0).AddComponent<MusicController>();
        music.chill = Make("ChillMusic", 0, 0).AddComponent<AudioSource>();
        music.chill.clip = Sounds("chill")[0];
        music.aggro = Make("AggroMusic", 0, 0).AddComponent<AudioSource>();
        music.aggro.clip = Sounds("aggro")[0];
        // Chill starts during the build, so it is already playing when the scene's scripts wake.
        music.chill.Play();

        // The sparkle is made first so the hole prefab below can hold it as postFX.
        var sparkle = Engine.Prefab(Make("Sparkle", 0, 0));
        sparkle.AddComponent<AudioSource>();
        sparkle.AddComponent<Sparkle>().repairSounds = Sounds("repair1", "repair2");

        var hole = Engine.Prefab(Make("Hole", 0, 0, 0.8f, 0.8f));
        // Four sprites, hole0 to hole3, with the first shown at the start.
        var holeArt = Enumerable.Range(0, 4).Select(i => Art("hole" + i)).ToList();
        hole.AddComponent<SpriteRenderer>().sprite = holeArt[0];
        hole.AddComponent<Collider2D>();
        hole.AddComponent<AudioSource>().clip = Sounds("mend")[0];
        var holeScript = hole.AddComponent<Hole>();
        holeScript.spriteStates = holeArt;
        holeScript.timeToFullyRepair = 3;
        holeScript.decayMultiplier = 0.5f;
        holeScript.postFX = sparkle;

        // The 9 by 5 blanket centred at (0, -0.5) spans x from -4.5 to 4.5 and y from -3 to 2.
        var blanket = Make("Blanket", 0, -0.5f, 9, 5);
        blanket.AddComponent<SpriteRenderer>().sprite = Art("blanket");
        var blankie = blanket.AddComponent<Blankie>();
        blankie.initialAttacks = 3;
        blankie.attackPrefab = hole;

        var healthYarn = Make("HealthYarn", -5, 4.5f);
        // Look reports this sizeDelta x, 530, as the yarn's width.
        healthYarn.AddComponent<RectTransform>().sizeDelta = new Vector2(530, 75);
        var cursor = Make("ToolCursor", 0, 0).AddComponent<MouseFollow>();
        cursor.toolImage = cursor.gameObject.AddComponent<Image>();
        var player = Make("Player", 0, 0);
        player.AddComponent<AudioSource>();
        var pc = player.AddComponent<PlayerController>();
        pc.maxHP = 10;
        pc.healthYarn = healthYarn;
        pc.waterSlider = Make("WaterSlider", 5, 4.5f).AddComponent<Slider>();
        pc.mouseFollowCursor = cursor;
        pc.maxSquirts = 5;
        pc.squirtRechargeTime = 0.5f;
        pc.squirts = Sounds("squirt1", "squirt2");
        pc.BubbbleFill = Sounds("bubble_fill")[0];
        pc.BubbleMax = Sounds("bubble_full")[0];

        var station = Make("WaterStation", 7, -2, 1.5f, 1.5f);
        station.AddComponent<SpriteRenderer>().sprite = Art("water_station");
        station.AddComponent<Collider2D>();
        // The attach point is a separate object, 1.5 units above the station's centre.
        station.AddComponent<WaterStation>().waterAttachPoint = Make("WaterAttachPoint", 7, -0.5f).transform;

        Tool("Needle", ToolType.SewingNeedle, -7, 2);
        Tool("Bottle", ToolType.SquirtBottle, -7, -1);

        // CatPrefab returns the script, but the spawn table needs the game objects.
        var cat = CatPrefab<Cat>("Cat", 2, 10, hole).gameObject;
        var coolCat = CatPrefab<CoolCat>("CoolCat", 3, 20, hole).gameObject;
        var tubbyCat = CatPrefab<TubbyCat>("TubbyCat", 4, 30, hole).gameObject;
        // The ninja is kept as its own type so its two extra timings can be set.
        var ninja = CatPrefab<NinjaCat>("NinjaCat", 2, 40, hole);
        ninja.ninjaEnterTime = 1;
        ninja.ninjaLogTime = 2;
        // The phases are listed in order. Burst rate falls from 5 to 3 and the largest burst grows
        // from 1 to 3 cats, while cool and tubby cats join in the second phase and the ninja in
        // the third.
        Make("CatSpawner", 0, 0).AddComponent<CatSpawner>().catSpawnsData = new List<CatSpawnData>
        {
            Phase(5, 1, 1, 0, 30, (cat, 1)),
            Phase(4, 1, 2, 1, 40, (cat, 3), (coolCat, 1), (tubbyCat, 1)),
            Phase(3, 1, 3, 0.5f, 60, (cat, 3), (coolCat, 2), (tubbyCat, 1), (ninja.gameObject, 1)),
        };
    }

    /// <summary>
    /// A tool lying in the scene, and its data asset, whose prefab is dropped when the tool is swapped.
    /// </summary>
    static void Tool(string name, ToolType type, float x, float y)
    {
        // The first WorldTool becomes the prefab stored in the data, and the second stays in the
        // scene at the same spot. Both share one data asset, whose texture is the lowercased name,
        // such as "needle".
        var data = ScriptableObject.CreateInstance<ToolData>();
        data.name = name;
        data.toolType = type;
        data.toolTexture = Art(name.ToLower());
        data.worldTool = Engine.Prefab(WorldTool(data, x, y));
        WorldTool(data, x, y);
    }

    static GameObject WorldTool(ToolData data, float x, float y)
    {
        var go = Make(data.name, x, y);
        go.AddComponent<SpriteRenderer>().sprite = data.toolTexture;
        go.AddComponent<Collider2D>();
        go.AddComponent<WorldTool>().toolData = data;
        return go;
    }

    /// <summary>
    /// Every cat kind gets the same speeds, death spin ranges, attack time, colours and sounds.
    /// Only type, HP and score differ: 2 HP and 10 points for the plain cat, 3 and 20, 4 and 30,
    /// and 2 and 40 for the ninja.
    /// </summary>
    static T CatPrefab<T>(string name, int hp, int score, GameObject hole) where T : Cat, new()
    {
        var go = Engine.Prefab(Make(name, 0, 0));
        go.AddComponent<SpriteRenderer>().sprite = Art(name.ToLower());
        go.AddComponent<Collider2D>();
        go.AddComponent<AudioSource>();
        go.AddComponent<Animator>();
        var cat = go.AddComponent<T>();
        cat.movementSpeed = 2;
        cat.fleeSpeed = 4;
        cat.deadMinMoveSpeed = 6;
        cat.deadMaxMoveSpeed = 9;
        cat.deadMinRotation = 360;
        cat.deadMaxRotation = 720;
        cat.attackTime = 2;
        cat.attackPrefab = hole;
        cat.maxHP = hp;
        cat.scoreValue = score;
        cat.colorPallete = new List<Color> { new Color(1, 0.6f, 0.2f), new Color(0.5f, 0.5f, 0.5f), new Color(0.2f, 0.2f, 0.2f) };
        cat.meows = Sounds("meow1", "meow2");
        cat.purrs = Sounds("purr");
        return cat;
    }

    static CatSpawnData Phase(float burstRate, int min, int max, float extraTime, float duration, params (GameObject cat, int weight)[] cats)
    {
        var data = ScriptableObject.CreateInstance<CatSpawnData>();
        // Each (cat, weight) pair becomes a CatSpawn in the order given, and the other arguments
        // fill the phase's fields one to one.
        data.catSpawns = cats.Select(c => new CatSpawn { catPrefab = c.cat, weight = c.weight }).ToList();
        data.spawnBurstRate = burstRate;
        data.minSpawnBurstCats = min;
        data.maxSpawnBurstCats = max;
        data.extraTimePerExtraCat = extraTime;
        data.duration = duration;
        return data;
    }

    static void GameOver()
    {
        var score = Make("ScoreText", 0, 1).AddComponent<Text>();
        Make("GameOver", 0, 0).AddComponent<GameOverSceneManager>().scoreText = score;
        // The credits start 600 units below the centre.
        Make("Credits", 0, -600).AddComponent<creditscript>();
    }
}
