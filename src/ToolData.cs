/*
 * Defines the two tool kinds, and an asset tying each tool to its world prefab and cursor sprite.
 */
using UnityEngine;

public enum ToolType
{
    SewingNeedle = 0,
    SquirtBottle = 1
}

[CreateAssetMenu(menuName = "Tool")]
public class ToolData : ScriptableObject
{
    public ToolType toolType;
    public GameObject worldTool;
    public Sprite toolTexture;
}
