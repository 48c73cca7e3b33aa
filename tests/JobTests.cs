/*
 * Checks the game by driving whole scenes through the GameTest helpers and asserting on the scene
 * number, positions, sprites, player state and the lines the engine prints. Most tests call
 * Game(), spawn one cat by hand and step frames with Run or RunUntil. Timing checks bracket a
 * threshold, asserting 0.1 s before it and again 0.1 s after it. Printed lines read "sound name
 * (Object)" or "anim State (Object)", so several asserts match exact strings, including the
 * clone's name.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the player or the game does.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void PlayStartsTheGame()
    {
        Engine.Load(0);
        Find<SceneManagerScript>().BeginGame();
        Engine.Frame();
        // Scene 1 is the scene that Game() loads; one frame after BeginGame must be enough both to
        // switch scenes and to create a PlayerController.
        Assert.Equal(1, Engine.Scene);
        Assert.True(Find<PlayerController>());
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Engine.Load(0);
        Find<SceneManagerScript>().QuitGame();
        Assert.True(Engine.QuitRequested);
        // The quit request must be the last thing printed, since the check looks only at the final
        // line.
        Assert.Equal("quit", printed.Last());
    }

    [Fact]
    public void TitleCatReactsToTheButtons()
    {
        Engine.Load(0);
        var cat = Find<TitleCat>();
        var image = cat.GetComponent<Image>();
        cat.SetAngry();
        // Each tuple checks the sprite and the sound in one assert, so a mood must both swap the
        // Image sprite and play its sound.
        Assert.Equal((cat.angryImage, "sound angry_hiss (TitleCat)"), (image.sprite, printed.Last()));
        cat.SetHappy();
        Assert.Equal((cat.happyImage, "sound happy_meow (TitleCat)"), (image.sprite, printed.Last()));
        cat.SetAngry();
        // The line count is taken before SetNeutral; after it the count must be unchanged, so
        // neutral shows the happy sprite but plays no sound.
        int lines = printed.Count;
        cat.SetNeutral();
        Assert.Equal((cat.happyImage, lines), (image.sprite, printed.Count));
    }

    [Fact]
    public void BlanketIsSeededWithHoles()
    {
        Game();
        var holes = All<Hole>();
        var blanket = Find<Blankie>().GetComponent<Renderer>().bounds;
        Assert.Equal(Find<Blankie>().initialAttacks, holes.Count);
        // Each seeded hole must lie at least one unit inside the blanket's renderer bounds on both
        // axes; for example, a blanket 10 units wide centred on 0 allows x from -4 to 4.
        Assert.All(holes, h => Assert.True(Math.Abs(h.transform.position.x - blanket.center.x) <= blanket.size.x / 2 - 1
            && Math.Abs(h.transform.position.y - blanket.center.y) <= blanket.size.y / 2 - 1));
        Assert.Equal(Player.maxHP - holes.Count, Player.currentHP);
        // The yarn bar starts at 530 wide and loses 53 per hole, one per lost HP; with 3 holes it
        // is 530 - 159 = 371.
        Assert.Equal(530 - holes.Count * 53, Player.healthYarn.GetComponent<RectTransform>().sizeDelta.x);
    }

    [Fact]
    public void CatsArriveInBursts()
    {
        Game(spawner: true);
        var phase = Find<CatSpawner>().catSpawnsData[0];
        // No cat exists 0.2 s before spawnBurstRate. The next 0.2 s crosses the threshold, and the
        // burst size must then fall between the phase's min and max.
        Run(phase.spawnBurstRate - 0.2f);
        Assert.Empty(All<Cat>());
        Run(0.2f);
        Assert.InRange(All<Cat>().Count, phase.minSpawnBurstCats, phase.maxSpawnBurstCats);
    }

    [Fact]
    public void PlainCatScratchesAHoleAndRunsBack()
    {
        Game();
        int holes = All<Hole>().Count;
        var cat = Spawn<Cat>();
        Engine.Frame();
        var start = cat.transform.position;
        // The plain cat starts outside the box |x| <= 9, |y| <= 5.5.
        Assert.True(Math.Abs(start.x) > 9 || Math.Abs(start.y) > 5.5f);
        Assert.True(RunUntil(() => Printed("anim Scratch (Cat(Clone))")));
        var spot = cat.transform.position;
        // Until attackTime has passed the hole count is unchanged. Just after it, the newest hole
        // sits exactly where the Scratch animation began.
        Run(cat.attackTime - 0.1f);
        Assert.Equal(holes, All<Hole>().Count);
        Run(0.2f);
        Assert.Equal(spot, All<Hole>().Last().transform.position);
        Run(0.5f);
        // Half a second later the cat is moving back toward where it started; the two unit
        // directions must match within 0.01.
        Assert.True(Vector3.Distance((cat.transform.position - spot).normalized, (start - spot).normalized) < 0.01f);
        Assert.True(RunUntil(() => !cat));
        // The cat destroys itself in the end. Its printed lines must come in exactly this order:
        // meow, purr, scratch, run.
        Assert.Collection(printed.Where(l => l.EndsWith("(Cat(Clone))")),
            l => Assert.StartsWith("sound meow", l),
            l => Assert.Equal("sound purr (Cat(Clone))", l),
            l => Assert.Equal("anim Scratch (Cat(Clone))", l),
            l => Assert.Equal("anim Run (Cat(Clone))", l));
    }

    [Fact]
    public void CoolCatKeepsScratching()
    {
        Game();
        int holes = All<Hole>().Count;
        var cat = Spawn<CoolCat>();
        // A CoolCat is not gone after a scratch; it walks on and scratches again, so two new holes
        // appear, with 40 s allowed.
        Assert.True(RunUntil(() => All<Hole>().Count == holes + 2, 40));
        Assert.True(cat);
        // Every anim line is collected here, not only the CoolCat's, so no other object may print
        // an animation during the test.
        Assert.Equal(new[] { "Scratch", "BasicWalk", "Scratch", "BasicWalk" },
            printed.Where(l => l.StartsWith("anim")).Select(l => l.Split(' ')[1]));
        // Indexing the new holes at holes and holes + 1 relies on All listing newer objects after
        // older ones.
        Assert.NotEqual(All<Hole>()[holes].transform.position, All<Hole>()[holes + 1].transform.position);
    }

    [Fact]
    public void NinjaCatBlinks()
    {
        Game();
        var ninja = Spawn<NinjaCat>();
        var collider = ninja.GetComponent<Collider2D>();
        Engine.Frame();
        var blanket = Find<Blankie>().GetComponent<Renderer>().bounds;
        var spot = ninja.transform.position;
        // Unlike the plain cat, the ninja appears strictly inside the blanket bounds after a
        // single frame.
        Assert.True(Math.Abs(spot.x - blanket.center.x) < blanket.size.x / 2 && Math.Abs(spot.y - blanket.center.y) < blanket.size.y / 2);
        Run(ninja.ninjaEnterTime - 0.1f);
        // The collider stays off until ninjaEnterTime, is on while scratching, and goes off again
        // attackTime later when it smokes out and leaves a hole on its spot.
        Assert.False(collider.enabled);
        Run(0.2f);
        Assert.True(collider.enabled && Printed("anim Scratch (NinjaCat(Clone))"));
        Run(ninja.attackTime);
        Assert.True(!collider.enabled && Printed("anim SmokeExit (NinjaCat(Clone))"));
        Assert.Equal(spot, All<Hole>().Last().transform.position);
        Run(ninja.ninjaLogTime);
        Assert.True(Printed("anim SmokeEnter (NinjaCat(Clone))"));
        // After ninjaLogTime it smokes back in somewhere other than its first spot.
        Assert.NotEqual(spot, ninja.transform.position);
    }

    [Fact]
    public void TubbyCatSitsOnTheNearestHole()
    {
        Game();
        var holes = SpreadHoles();
        Equip(ToolType.SewingNeedle);
        var tubby = Spawn<TubbyCat>();
        Engine.Frame();
        // The nearest hole is computed after one frame, once the cat has its spawn position.
        var nearest = holes.OrderBy(h => Vector3.Distance(h.transform.position, tubby.transform.position)).First();
        Assert.True(RunUntil(() => Printed("anim FatSit (TubbyCat(Clone))")));
        Assert.True(Printed("sound purr (TubbyCat(Clone))"));
        Assert.Equal(nearest.transform.position, tubby.transform.position);

        // Let the needle reach the hole beneath the cat.
        tubby.GetComponent<Collider2D>().enabled = false;
        // Holding the needle on the hole must mend it within 4 s. After the release, a second
        // FatSit shows the cat settling on another remaining hole.
        Press(nearest.transform.position);
        Assert.True(RunUntil(() => !nearest, 4));
        Press(nearest.transform.position, false);
        Assert.True(RunUntil(() => printed.Count(l => l == "anim FatSit (TubbyCat(Clone))") == 2));
        Assert.Contains(tubby.transform.position, All<Hole>().Select(h => h.transform.position));
    }

    [Fact]
    public void ToolsArePickedUpAndSwapped()
    {
        Game();
        var cursor = Player.mouseFollowCursor;
        // With no tool held, the tool cursor is hidden and the system cursor shows; equipping a
        // tool swaps both.
        Assert.True(!cursor.gameObject.activeSelf && Cursor.visible);
        var bottle = All<WorldTool>().First(t => t.toolData.toolType == ToolType.SquirtBottle).transform.position;
        Equip(ToolType.SewingNeedle);
        Assert.Equal(ToolType.SewingNeedle, Player.currentTool.toolType);
        Assert.True(cursor.gameObject.activeSelf && !Cursor.visible);
        Assert.Equal(Player.currentTool.toolTexture, cursor.toolImage.sprite);
        Press(new Vector2(1, 2), false);
        // The tool cursor follows the mouse at z = 1.
        Assert.Equal(new Vector3(1, 2, 1), cursor.transform.position);

        // Picking up another tool drops the held one where the new one lay, so exactly one
        // WorldTool remains in the world.
        Click(bottle);
        Assert.Equal(ToolType.SquirtBottle, Player.currentTool.toolType);
        var lying = Assert.Single(All<WorldTool>());
        Assert.Equal((ToolType.SewingNeedle, bottle), (lying.toolData.toolType, lying.transform.position));

        // Clicking the water station with the bottle leaves the player holding nothing and
        // restores the system cursor.
        Click(Find<WaterStation>().transform.position);
        Assert.False(Player.currentTool);
        Assert.True(!cursor.gameObject.activeSelf && Cursor.visible);
    }

    [Fact]
    public void SquirtingShoosACat()
    {
        Game();
        Equip(ToolType.SquirtBottle);
        var cat = Spawn<Cat>();
        Assert.True(RunUntil(() => Printed("sound purr (Cat(Clone))")));
        var material = cat.GetComponent<Renderer>().material;
        var colour = material.color;
        Click(cat.transform.position);
        // One squirt takes 1/maxSquirts off the water slider; with maxSquirts 5 it leaves 0.8.
        Assert.Equal((float)(Player.maxSquirts - 1) / Player.maxSquirts, Player.waterSlider.value);
        Assert.Contains(printed, l => l.StartsWith("sound squirt"));
        // A hit tints the cat red, and the tint lasts under 9 frames.
        Assert.Equal(Color.red, material.color);
        Run(9 / 60f);
        Assert.Equal(colour, material.color);

        Click(cat.transform.position);
        // The second hit shoos it. The score then equals scoreValue, so it was 0 at the start.
        Assert.Equal(cat.scoreValue, PlayerController.score);
        var turn = cat.transform.rotation.eulerAngles.z;
        Engine.Frame();
        // A shooed cat spins, so its z angle changes between frames.
        Assert.NotEqual(turn, cat.transform.rotation.eulerAngles.z);
        Assert.True(RunUntil(() => !cat, 5));
    }

    [Fact]
    public void StationRefillsTheBottle()
    {
        Game();
        Equip(ToolType.SquirtBottle);
        var cat = Spawn<Cat>();
        // Raising maxHP keeps the cat alive through both squirts so it stays a target.
        cat.maxHP = 100;
        Assert.True(RunUntil(() => Printed("sound purr (Cat(Clone))")));
        Click(cat.transform.position);
        Click(cat.transform.position);
        // Clicking the station parks the bottle at waterAttachPoint and plays bubble_fill.
        Click(Find<WaterStation>().transform.position);
        var attachPoint = Find<WaterStation>().waterAttachPoint.position;
        Assert.Single(All<WorldTool>(), t => t.toolData.toolType == ToolType.SquirtBottle && t.transform.position == attachPoint);
        Assert.Equal("sound bubble_fill (Player)", printed.Last());
        // With two squirts used, the asserts expect the slider to reach 0.8 after one recharge
        // period and 1 after two, ending with bubble_full.
        Run(Player.squirtRechargeTime);
        Assert.Equal(0.8f, Player.waterSlider.value);
        Run(Player.squirtRechargeTime);
        Assert.Equal(1, Player.waterSlider.value);
        Assert.Equal("sound bubble_full (Player)", printed.Last());

        // Taking the bottle off right after docking stops the refill: after one squirt the slider
        // stays at 0.8 through two recharge periods.
        Click(attachPoint);
        Click(cat.transform.position);
        Click(Find<WaterStation>().transform.position);
        Click(attachPoint);
        Run(Player.squirtRechargeTime * 2);
        Assert.Equal(0.8f, Player.waterSlider.value);
    }

    [Fact]
    public void NeedleMendsAHole()
    {
        Game();
        var hole = SpreadHoles()[0];
        var stages = hole.spriteStates;
        Equip(ToolType.SewingNeedle);
        int hp = Player.currentHP;
        float width = Player.healthYarn.GetComponent<RectTransform>().sizeDelta.x;
        Press(hole.transform.position);
        Assert.Equal("sound mend (Hole(Clone))", printed.Last());
        // The sprite advances evenly through spriteStates, so after timeToFullyRepair / count
        // seconds it shows stage 1.
        Run(hole.timeToFullyRepair / stages.Count);
        Assert.Equal(stages[1], hole.spriteRenderer.sprite);
        Assert.True(RunUntil(() => !hole, hole.timeToFullyRepair));
        // A mended hole gives back one HP and 53 units of yarn width.
        Assert.Equal((hp + 1, width + 53), (Player.currentHP, Player.healthYarn.GetComponent<RectTransform>().sizeDelta.x));
        var sparkle = Find<Sparkle>();
        // The Sparkle lasts between 0.4 and 0.5 s and plays a repair sound.
        Run(0.4f);
        Assert.True(sparkle);
        Assert.StartsWith("sound repair", printed.Last());
        Run(0.1f);
        Assert.False(sparkle);
    }

    [Fact]
    public void MusicFollowsHealth()
    {
        Game();
        var music = MusicController.instance;
        // HP is set to 4 by adding the difference from the current value.
        Player.ChangePlayerHP(4 - Player.currentHP);
        Run(1);
        Assert.True(music.chill.isPlaying);
        float time = music.chill.time;
        // Dropping to 3 HP switches to the aggro track at the same playback time.
        Player.ChangePlayerHP(-1);
        Assert.True(music.aggro.isPlaying && !music.chill.isPlaying);
        Assert.Equal(time, music.aggro.time);
        Run(1);
        Player.ChangePlayerHP(1);
        // Back at 4 HP the aggro track still plays. Only 5 HP brings back chill, again at the same
        // time.
        Assert.True(music.aggro.isPlaying);
        time = music.aggro.time;
        Player.ChangePlayerHP(1);
        Assert.True(music.chill.isPlaying && !music.aggro.isPlaying);
        Assert.Equal(time, music.chill.time);
    }

    [Fact]
    public void GameOverShowsTheScoreAndRestarts()
    {
        Game();
        PlayerController.score = 40;
        Player.ChangePlayerHP(-Player.currentHP);
        Engine.Frame();
        Engine.Frame();
        // At zero HP, two frames are enough to reach scene 2, and the score text shows the static
        // score.
        Assert.Equal(2, Engine.Scene);
        Assert.Equal("SCORE: 40", Find<GameOverSceneManager>().scoreText.text);
        Engine.Frame();
        Assert.Equal(2, Engine.Scene);
        Engine.Key(KeyCode.R);
        Engine.Frame();
        Assert.Equal(1, Engine.Scene);
        // Scene 2 stays until R is pressed. The restart resets the score to 0 and HP to maxHP.
        Assert.Equal((0, Player.maxHP), (PlayerController.score, Player.currentHP));
    }

    [Fact]
    public void CreditsScrollUp()
    {
        Engine.Load(2);
        var credits = Find<creditscript>().transform;
        float y = credits.position.y;
        Run(2 / 60f);
        // The credits climb half a unit per frame, so one unit over two frames.
        Assert.Equal(y + 1, credits.position.y);
    }
}
