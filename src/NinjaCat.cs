/*
 * A cat that appears inside the blankie with its collider off and waits ninjaEnterTime. It then
 * becomes clickable and attacks, vanishes for ninjaLogTime, and reappears at a new random point to
 * repeat.
 */
using UnityEngine;

public class NinjaCat : Cat
{
    [Header("Ninja movement")]
    public float ninjaEnterTime;
    public float ninjaLogTime;


    public override void SetStartPos()
    {
        transform.position = blankie.GetRandomPositionWithinBlankie();
        // The disabled collider keeps the cat from being clicked while it is entering or gone.
        col.enabled = false;
    }

    protected override void StartMove()
    {
        catState = new NinjaIdleState(this, ninjaEnterTime, true);
    }

    public void FinishIdle()
    {
        col.enabled = true;
        StartAttack();
    }

    public void FinishExit()
    {
        anim.Play("SmokeEnter");
        SetStartPos();
        StartMove();
    }

    protected override void PostAttack()
    {
        anim.Play("SmokeExit");
        col.enabled = false;
        catState = new NinjaIdleState(this, ninjaLogTime, false);
    }
}
