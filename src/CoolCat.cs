/*
 * A cat that, after attacking, walks to a new random blankie point and attacks again instead of
 * fleeing.
 */
using UnityEngine;

public class CoolCat : Cat
{
    protected override void PostAttack()
    {
        anim.Play("BasicWalk");
        SetTargetLocation();
        StartMove();
    }
}
