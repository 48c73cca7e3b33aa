/*
 * Moves the cat straight toward a fixed point at moveSpeed units per second using MoveTowards,
 * which lands exactly on the point, then calls FinishMovement on arrival.
 */
using UnityEngine;

public class CatTargetMoveState : CatState
{
    float moveSpeed;
    Vector3 targetPos;
    public CatTargetMoveState(Cat cat, float moveSpeed, Vector3 targetPos) : base(cat)
    {
        this.moveSpeed = moveSpeed;
        this.targetPos = targetPos;
    }

    public override void Update()
    {
        cat.transform.position = Vector2.MoveTowards(cat.transform.position, targetPos, moveSpeed * Time.deltaTime);
        if (cat.transform.position == targetPos)
        {
            cat.FinishMovement();
        }
    }
}
