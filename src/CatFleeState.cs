using UnityEngine;

/// <summary>
/// Moves in a straight line forever; the cat is removed by OnBecameInvisible once off screen.
/// </summary>
public class CatFleeState : CatState
{
    float deadMoveSpeed;
    Vector2 fleeDir;

    public CatFleeState(Cat cat, float deadMoveSpeed, Vector2 fleeDir) : base(cat)
    {
        this.deadMoveSpeed = deadMoveSpeed;
        this.fleeDir = fleeDir;
    }

    public override void Update()
    {
        var fleePos = fleeDir * deadMoveSpeed * Time.deltaTime;
        // Z is kept so the cat's depth does not change.
        cat.transform.position = new Vector3(cat.transform.position.x + fleePos.x, cat.transform.position.y + fleePos.y, cat.transform.position.z);
    }
}
