/*
 * Keeps the camera above the target's x and z; scroll changes the height, clamped between minY and
 * maxY, which takes effect on the next frame.
 */
using UnityEngine;

public class TopViewCamera : MonoBehaviour
{
    public Transform target;
    public float zoomSpeed = 5f;
    public float minY = 1f;
    public float maxY = 10f;

    private float currentZoom;

    void Update()
    {
        transform.position = new Vector3(target.position.x, currentZoom, target.position.z);
        currentZoom -= Input.mouseScrollDelta.y * zoomSpeed;
        currentZoom = Mathf.Clamp(currentZoom, minY, maxY);
    }
}
