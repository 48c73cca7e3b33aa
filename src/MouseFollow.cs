/*
 * Keeps this object under the mouse pointer and shows the held tool's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseFollow : MonoBehaviour
{
    public Image toolImage;
    Camera mainCam;
    void Start()
    {
        mainCam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = mainCam.ScreenToWorldPoint(Input.mousePosition);
        // z is forced to 1 because the pointer's zero depth makes ScreenToWorldPoint return the
        // camera's own z.
        transform.position = new Vector3(transform.position.x, transform.position.y, 1);
    }

    public void SetNewTool(ToolData data)
    {
        toolImage.sprite = data.toolTexture;
    }
}
