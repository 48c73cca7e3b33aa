/*
 * Waits attackTime seconds, then asks the cat to launch its attack; every PostAttack shown then
 * replaces this state.
 */
using UnityEngine;

public class CatAttackState : CatState
{
    float attackTime;

    public CatAttackState(Cat cat, float attackTime) : base(cat)
    {
        this.attackTime = attackTime;
    }

    public override void Update()
    {
        attackTime -= Time.deltaTime;
        if (attackTime <= 0)
        {
            cat.LaunchAttack();
        }
    }
}
