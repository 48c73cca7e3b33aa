/*
 * A tool lying in the world; clicking it hands it to PlayerController to equip.
 */
using UnityEngine;

public class WorldTool : MonoBehaviour
{
    public ToolData toolData;

    public void OnMouseDown()
    {
        PlayerController.instance.EquipWorldTool(this);
    }
}
