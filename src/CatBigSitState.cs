/*
 * A do-nothing state that leaves the cat parked where it is.
 */
using UnityEngine;

public class CatBigSitState : CatState
{
    public CatBigSitState(Cat cat) : base(cat)
    {
    }

    public override void Update()
    {
    }
}
