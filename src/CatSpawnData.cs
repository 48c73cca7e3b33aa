/*
 * An asset describing one spawning phase: which cat prefabs may appear and with what integer
 * weights, how often bursts come, how large they are, and how long the phase lasts.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct CatSpawn
{
    public GameObject catPrefab;
    public int weight;
}

[CreateAssetMenu(menuName = "SpawnData")]
public class CatSpawnData : ScriptableObject
{
    public List<CatSpawn> catSpawns;
    public float spawnBurstRate;
    public int minSpawnBurstCats;
    public int maxSpawnBurstCats;
    public float extraTimePerExtraCat;
    public float duration;

    public GameObject RollCatSpawn()
    {
        // Each prefab is repeated weight times and one entry is picked uniformly; e.g. weights 3
        // and 1 give 3-in-4 and 1-in-4 chances. Weights of zero or less add nothing, and an empty
        // list throws on the index.
        List<GameObject> weightedSpawn = new List<GameObject>();
        foreach (CatSpawn spawn in catSpawns)
        {
            for (int i = 0; i < spawn.weight; i++)
            {
                weightedSpawn.Add(spawn.catPrefab);
            }
        }

        return weightedSpawn[Random.Range(0, weightedSpawn.Count)];
    }
}
