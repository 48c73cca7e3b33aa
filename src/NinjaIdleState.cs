/*
 * Counts down a wait for a ninja cat, then calls FinishIdle after an entry wait or FinishExit
 * after an exit wait, as bStart selects.
 */
using UnityEngine;

public class NinjaIdleState : CatState
{
    NinjaCat ninjaCat;
    float remainingTime;
    bool bStart;
    public NinjaIdleState(NinjaCat ninjaCat, float time, bool bStart) : base(ninjaCat)
    {
        this.ninjaCat = ninjaCat;
        this.remainingTime = time;
        this.bStart = bStart;
    }

    public override void Update()
    {
        remainingTime -= Time.deltaTime;
        
        // Both callbacks replace this state, so the countdown fires only once.
        if (remainingTime <=0)
        {
            //The state changing is solely handled by the ninja cat.
            if (bStart)
            {
                ninjaCat.FinishIdle();
            }
            else
            {
                ninjaCat.FinishExit();
            }
        }
    }
}
