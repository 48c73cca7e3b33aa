/*
 * Moves the cat at a constant speed along a fixed direction each frame, keeping its z. The state
 * never ends by itself, so the cat must be destroyed or given a new state.
 */
using UnityEngine;

public class CatFleeState : CatState
{
    float moveSpeed;
    Vector2 fleeDir;

    public CatFleeState(Cat cat, float moveSpeed, Vector2 fleeDir) : base(cat)
    {
        this.moveSpeed = moveSpeed;
        this.fleeDir = fleeDir;
    }

    public override void Update()
    {
        var fleePos = fleeDir * moveSpeed * Time.deltaTime;
        cat.transform.position = new Vector3(cat.transform.position.x + fleePos.x, cat.transform.position.y + fleePos.y, cat.transform.position.z);
    }
}
