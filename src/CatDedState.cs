/*
 * Moves the cat in a straight line like a flee while also spinning it by rotation degrees per
 * second about Z.
 */
using UnityEngine;

public class CatDedState : CatFleeState
{
    float rotation;
    public CatDedState(Cat cat, float deadMoveSpeed, Vector2 deadDir, float rotation) : base(cat, deadMoveSpeed, deadDir)
    {
        this.rotation = rotation;
    }

    public override void Update()
    {
        base.Update();
        cat.transform.Rotate(new Vector3(0, 0, rotation) * Time.deltaTime);
    }
}
