/*
 * Steps through a list of spawn phases in order, spawning bursts of cats on one timer and moving
 * to the next phase on another after each phase's duration. Once the last phase is reached, it
 * stays active.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatSpawner : MonoBehaviour
{
    private int spawnIndex;
    private float spawnTimer;
    private float dataTimer;
    private CatSpawnData currentSpawnData;

    public List<CatSpawnData> catSpawnsData;

    // Start is called before the first frame update
    void Start()
    {
        spawnIndex = 0;
        SetCatSpawnData();
    }

    void SetCatSpawnData()
    {
        if (spawnIndex < catSpawnsData.Count)
        {
            currentSpawnData = catSpawnsData[spawnIndex];
        }
    }

    // Update is called once per frame
    void Update()
    {
        dataTimer += Time.deltaTime;
        spawnTimer += Time.deltaTime;

        if (spawnTimer > currentSpawnData.spawnBurstRate)
        {
            // Subtracting instead of zeroing keeps the leftover time, so burst spacing doesn't
            // drift with frame length.
            spawnTimer -= currentSpawnData.spawnBurstRate;
            SpawnCats();
        }

        if (dataTimer > currentSpawnData.duration)
        {
            dataTimer -= currentSpawnData.duration;
            // The index is clamped to the last entry so the final phase repeats instead of running
            // off the list.
            spawnIndex = Mathf.Min(spawnIndex + 1, catSpawnsData.Count-1);
            SetCatSpawnData();
        }
    }

    void SpawnCats()
    {
        int num = Random.Range(currentSpawnData.minSpawnBurstCats, currentSpawnData.maxSpawnBurstCats + 1);
        // The int Range excludes its max, hence the +1. Each cat above the minimum delays the next
        // burst; e.g. min 2, a roll of 4 and 1.5 per cat push the timer back 3 seconds.
        float extraTime = (num - currentSpawnData.minSpawnBurstCats) * currentSpawnData.extraTimePerExtraCat;
        spawnTimer -= extraTime;

        for (int i = 0; i < num; i++)
        {
            Instantiate(currentSpawnData.RollCatSpawn());
        }
    }
}
