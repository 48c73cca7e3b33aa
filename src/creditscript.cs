using UnityEngine;

public class creditscript : MonoBehaviour
{
    Transform creditTransform;
    Vector3 target;

    private void Awake()
    {
        creditTransform = GetComponent<Transform>();
        // Scroll target straight up at y 2000, keeping its x.
        target = new Vector3(creditTransform.transform.position.x, 2000);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves 0.5 units per frame, so the scroll speed depends on frame rate.
        creditTransform.transform.position = Vector3.MoveTowards(creditTransform.transform.position, target, .5f);
    }
}
