/*
 * The base for per-frame cat behaviours. It holds the cat being driven, and Cat.Update calls
 * Update on the current state once per frame.
 */
using UnityEngine;

public abstract class CatState
{
    protected Cat cat;
    public CatState(Cat cat)
    {
        this.cat = cat;
    }

    public abstract void Update();
}
