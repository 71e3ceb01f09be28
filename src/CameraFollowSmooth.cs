/*
 * Smoothly follows a target in LateUpdate, moving toward the target position plus offset and then
 * facing the target; the zoom event sets the offset's x. The enable and disable methods toggle the
 * component, which starts or stops the following.
 */
using UnityEngine;

public class CameraFollowSmooth : MonoBehaviour
{

    [SerializeField] private Transform target;

    [SerializeField] private EventObjectFloat cameraZoomEvent;

    [SerializeField] private float smoothSpeed = 8;

    private Vector3 startPos;

    private Vector3 offset = new Vector3(17.5f, 5, 0);
    private float yOffset = 5;

    private void OnEnable()
    {
        cameraZoomEvent.AddListener(OnZoomValueChange);
    }

    private void OnDisable()
    {
        cameraZoomEvent.RemoveListener(OnZoomValueChange);
    }

    private void Start()
    {
        if (target == null)
        {
            Debug.LogWarning("Target not set in the inspector!!");
        }
    }

    private void OnZoomValueChange(float newValue)
    {
        offset = new Vector3(newValue, yOffset, 0);
    }


    private void LateUpdate()
    {
        // Each frame covers smoothSpeed times deltaTime of the remaining gap, about 13 percent at
        // 60 fps with the default of 8.
        var newPos = Vector3.Lerp(transform.position, target.position + offset, smoothSpeed * Time.deltaTime);
        transform.position = newPos;
        transform.LookAt(target);
    }

    public void EnableFollowTarget()
    {
        enabled = true;
    }

    public void DisableFollowTarget()
    {
        enabled = false;
    }
}
