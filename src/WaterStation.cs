/*
 * Clicking the station while holding the squirt bottle places the bottle at the attach point and
 * starts its refill.
 */
using UnityEngine;

public class WaterStation : MonoBehaviour
{
    public Transform waterAttachPoint;

    PlayerController pc;

    void Start()
    {
        pc = PlayerController.instance;
    }

    public void OnMouseDown()
    {
        if (pc.HasToolType(ToolType.SquirtBottle))
        {
            pc.bSquirtRecharging = true;
            pc.DropCurrentTool(waterAttachPoint.position);
        }
    }
}
