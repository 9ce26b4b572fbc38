/*
 * Draws a two-point line from endPointTop to endPointBottom every frame, converting the bottom
 * point's world position into this object's local space. ResetPosition moves the bottom point back
 * to the local position captured in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class ToggleCord : MonoBehaviour
{
    public Transform endPointTop;
    public Transform endPointBottom;
    private Vector3 resetPosition;
    private LineRenderer lineRenderer;

    private void Awake()
    {
        // Awake runs before Start or Update, so the reset pose is the bottom point's placement in
        // the scene.
        resetPosition = endPointBottom.transform.localPosition;
        lineRenderer = GetComponent<LineRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        CreateString(endPointBottom.transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        CreateString(endPointBottom.transform.position);
    }

    public void CreateString(Vector3 endPointMoveable)
    {
        Vector3[] cordPoints = { endPointTop.localPosition, transform.InverseTransformPoint(endPointMoveable.x, endPointMoveable.y, endPointMoveable.z) };
        lineRenderer.positionCount = cordPoints.Length;
        lineRenderer.SetPositions(cordPoints);
    }

    public void ResetPosition()
    {
        endPointBottom.localPosition = resetPosition;
    }
}
