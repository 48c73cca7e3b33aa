/*
 * A cat that ignores the blankie and walks to the nearest open hole, then sits there without
 * attacking. Each frame it searches PlayerController's hole list until it has a target, then
 * starts a move toward that hole.
 */
using UnityEngine;

public class TubbyCat : Cat
{
    Hole targetHole;
    PlayerController pc;
    protected override void Start()
    {
        pc = PlayerController.instance;
        // base.Start runs the overridden SetTargetLocation, which does nothing while targetHole is
        // null. Until a hole is found, the cat therefore moves toward targetLocation's default
        // zero vector.
        base.Start();
    }
    private void FindAHole()
    {
        // Searching happens only while no target is held. The scan keeps the hole closest to the
        // cat, and ties keep the earlier one. If the target is repaired and destroyed, Unity's
        // null check makes it compare null, and a new search starts.
        if (targetHole == null && pc.activeHoles.Count > 0)
        {
            var bestHole = pc.activeHoles[0];
            var bestDistance = Vector3.Distance(bestHole.transform.position, transform.position);
            for (var i = 1; i < pc.activeHoles.Count; i++)
            {
                var currentHole = pc.activeHoles[i];
                var currentDistance = Vector3.Distance(currentHole.transform.position, transform.position);
                if(currentDistance < bestDistance)
                {
                    bestDistance = currentDistance;
                    bestHole = currentHole;
                }
            }

            targetHole = bestHole;
            SetTargetLocation();
            StartMove();
        }
    }

    protected override void SetTargetLocation()
    {
        if(targetHole != null)
        {
            targetLocation = targetHole.transform.position;
            var dir = targetLocation - transform.position;
            SetDirection(dir);
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        FindAHole();
        base.Update();
    }

    public override void FinishMovement()
    {
        SetandPlayRandomPurr();
        // Arrival ends in a sit state that does nothing, so this cat never attacks or flees by
        // itself.
        BigSit();
    }

    void BigSit()
    {
        catState = new CatBigSitState(this);
        anim.Play("FatSit");
    }
}
