/*
 * Tests the rules beneath the jobs: the spawner's weighted roll, phase order, burst delays, repair
 * decay, when a squirt counts, and when a cat is removed off screen. Some tests build their own
 * phases or set prefab movementSpeed to 0, so spawned cats stay put and can be counted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: spawning, mending, squirting and leaving the screen.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void ZeroWeightIsNeverRolled()
    {
        Game();
        var phase = Find<CatSpawner>().catSpawnsData.Last();
        // The first entry is replaced with the same prefab at weight 0. Over 500 rolls it must
        // never come up, and every roll must be one of the phase's prefabs.
        phase.catSpawns[0] = new CatSpawn { catPrefab = phase.catSpawns[0].catPrefab, weight = 0 };
        var rolls = Enumerable.Range(0, 500).Select(_ => phase.RollCatSpawn()).ToList();
        Assert.DoesNotContain(phase.catSpawns[0].catPrefab, rolls);
        Assert.All(rolls, r => Assert.Contains(r, phase.catSpawns.Select(s => s.catPrefab)));
    }

    [Fact]
    public void PhasesAdvanceAndTheLastRepeats()
    {
        Engine.Load(1);
        var phases = new List<CatSpawnData> { OneCatPhase(Prefab<Cat>(), 2.5f), OneCatPhase(Prefab<CoolCat>(), 1) };
        Find<CatSpawner>().catSpawnsData = phases;
        // Phase one lasts 2.5 s with one cat per second, giving Cats at 1 s and 2 s. The last
        // phase then repeats past its own 1 s duration, giving CoolCats at 3, 4, 5 and 6 s.
        Run(6.1f);
        Assert.Equal(new[] { "Cat", "Cat", "CoolCat", "CoolCat", "CoolCat", "CoolCat" },
            All<Cat>().Select(c => c.GetType().Name));
    }

    [Fact]
    public void ExtraCatsDelayTheNextBurst()
    {
        Game(spawner: true);
        var phase = Find<CatSpawner>().catSpawnsData[0];
        phase.catSpawns.ForEach(s => s.catPrefab.GetComponent<Cat>().movementSpeed = 0);
        phase.maxSpawnBurstCats = 3;
        phase.extraTimePerExtraCat = 2;
        Run(phase.spawnBurstRate);
        int cats = All<Cat>().Count;
        // The next burst waits spawnBurstRate plus extraTimePerExtraCat for each cat above the
        // minimum; for example, a minimum of 1 and a burst of 3 adds 4 s.
        Run(phase.spawnBurstRate - 0.2f + (cats - phase.minSpawnBurstCats) * phase.extraTimePerExtraCat);
        Assert.Equal(cats, All<Cat>().Count);
        Run(0.2f);
        Assert.True(All<Cat>().Count > cats);
    }

    [Fact]
    public void RepairDecaysOnReleaseAndStopsOffTheHole()
    {
        Game();
        var hole = SpreadHoles()[0];
        var mend = hole.GetComponent<AudioSource>();
        Equip(ToolType.SewingNeedle);
        Press(hole.transform.position);
        // Released at 60% progress, the repair decays decayMultiplier times faster, so it is back
        // at the first sprite after 0.6 * timeToFullyRepair / decayMultiplier.
        Run(hole.timeToFullyRepair * 0.6f);
        Assert.NotEqual(hole.spriteStates[0], hole.spriteRenderer.sprite);
        Press(hole.transform.position, false);
        Assert.False(mend.isPlaying);
        Run(hole.timeToFullyRepair * 0.6f / hole.decayMultiplier);
        Assert.Equal(hole.spriteStates[0], hole.spriteRenderer.sprite);

        Press(hole.transform.position);
        // Sliding the held press off the hole stops the mend sound and the mending, and the hole
        // survives a full repair time.
        Press(new Vector2(0, 3));
        Assert.False(mend.isPlaying);
        Run(hole.timeToFullyRepair);
        Assert.True(hole);
    }

    [Fact]
    public void SquirtingNeedsTheBottleWaterAndAStayingCat()
    {
        Game();
        var cat = Spawn<Cat>();
        Assert.True(RunUntil(() => Printed("sound purr (Cat(Clone))")));
        Equip(ToolType.SewingNeedle);
        // A needle click uses no water, and a cat already running off ignores the squirt, so the
        // slider stays full.
        Click(cat.transform.position);
        Equip(ToolType.SquirtBottle);
        Assert.True(RunUntil(() => Printed("anim Run (Cat(Clone))")));
        // Its new hole lies on top of it: let the click through to the cat.
        All<Hole>().ForEach(h => h.GetComponent<Collider2D>().enabled = false);
        Click(cat.transform.position);
        Assert.Equal(1, Player.waterSlider.value);

        cat = Spawn<Cat>();
        cat.maxHP = 100;
        Assert.True(RunUntil(() => printed.Count(l => l == "sound purr (Cat(Clone))") == 2));
        for (int i = 0; i <= Player.maxSquirts; i++)
        {
            Click(cat.transform.position);
        }
        // Clicking maxSquirts + 1 times yields exactly maxSquirts squirt sounds, so an empty
        // bottle does not squirt.
        Assert.Equal(Player.maxSquirts, printed.Count(l => l.StartsWith("sound squirt")));
    }

    [Fact]
    public void OnlyAFleeingCatIsRemovedOffScreen()
    {
        Game();
        var cat = Spawn<CoolCat>();
        Assert.True(RunUntil(() => Printed("sound purr (CoolCat(Clone))")));
        // A CoolCat that is still staying survives being moved off screen to x = 20.
        cat.transform.position = new Vector3(20, 0);
        Run(0.1f);
        Assert.True(cat);
    }

    static CatSpawnData OneCatPhase(GameObject cat, float duration)
    {
        // Speed is set on the prefab itself, so every clone of it stands still.
        cat.GetComponent<Cat>().movementSpeed = 0;
        var phase = ScriptableObject.CreateInstance<CatSpawnData>();
        phase.catSpawns = new List<CatSpawn> { new CatSpawn { catPrefab = cat, weight = 1 } };
        phase.spawnBurstRate = 1;
        phase.minSpawnBurstCats = phase.maxSpawnBurstCats = 1;
        phase.duration = duration;
        return phase;
    }
}
