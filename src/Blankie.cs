/*
 * Spawns initialAttacks copies of attackPrefab at random points inside this object's renderer
 * bounds on Start, and offers the same point picker to cats through a static instance set in
 * Awake.
 */
using UnityEngine;

public class Blankie : MonoBehaviour
{
    public static Blankie instance;
    private Vector3 blankiePosition;
    private Bounds blankieBounds;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        blankiePosition = transform.position;
        blankieBounds = GetComponent<Renderer>().bounds;

        for (int i = 0; i < initialAttacks; i++)
        {
            Instantiate(attackPrefab, GetRandomPositionWithinBlankie(), Quaternion.identity);
        }
    }
    public int initialAttacks = 3;
    public GameObject attackPrefab;

    public Vector3 GetRandomPositionWithinBlankie()
    {
        float basex = blankieBounds.size.x/2f;
        // Each half-extent shrinks by one unit so picked points stay inside the edge; e.g. a width
        // of 10 gives x within the position ±4, and z is always 0.
        basex--;

        float basey = blankieBounds.size.y/2f;
        basey--;
        Vector3 randomLocation = new Vector2(Random.Range(blankiePosition.x- basex, blankiePosition.x + basex), Random.Range(blankiePosition.y- basey, blankiePosition.y + basey));
        return randomLocation;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
