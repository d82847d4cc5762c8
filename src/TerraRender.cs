/*
 * Each frame draws a two-point line from this renderer's own position to the terra body's
 * position, on the Foreground sorting layer.
 */
using UnityEngine;

public class TerraRender : MonoBehaviour
{
    public LineRenderer lineRender;
    public Rigidbody2D terra;

    // Update is called once per frame
    void Update()
    {
        lineRender.SetPosition(0, lineRender.transform.position);
        lineRender.SetPosition(1, terra.position);
        lineRender.sortingLayerName = "Foreground";
        lineRender.sortingOrder = 1;
    }
}
