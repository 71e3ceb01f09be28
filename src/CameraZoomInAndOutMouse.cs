/*
 * Zooms by moving the main camera along x: the scroll wheel changes a target distance clamped to
 * 5..30, the camera eases toward it, and the distance is sent on cameraZoomEvent every frame.
 */
using UnityEngine;

public class CameraZoomInAndOutMouse : MonoBehaviour
{
    private float startDistance;

    [SerializeField] private EventObjectFloat cameraZoomEvent;
    [SerializeField] protected float minFov = 30f;
    [SerializeField] protected float maxFov = 90f;
    [SerializeField] private float sensitivity = 10;
    private float minDistance = 5;
    private float maxDistance = 30;


    private void Start()
    {
        startDistance = transform.position.x;
    }
    private void Update()
    {
        ZoomCamera();
    }

    private void ZoomCamera()
    {
        var pos = transform.position;
        // Scrolling up lowers the distance; a scroll of 0.1 with sensitivity 10 moves it by 1.
        startDistance -= Input.GetAxis("Mouse ScrollWheel") * sensitivity;
        startDistance = Mathf.Clamp(startDistance, minDistance, maxDistance);
        Camera.main.transform.position = Vector3.Lerp(pos, new Vector3(startDistance, pos.y, pos.z), Time.deltaTime * 7);
        cameraZoomEvent.Invoke(startDistance);
    }
}
