using UnityEngine;

/// <summary>
///     This script is attached to the UIManager, so it only checks if a button at startScreen is clicked.
/// </summary>
public class CameraSwitchController : MonoBehaviour
{
    // References
    [SerializeField] private CameraMovementController cameraMovementController;
    [SerializeField] private CameraFollowSmooth cameraFollowSmooth;
    [SerializeField] private CameraControllerMouse cameraControllerMouse;
    [SerializeField] private Transform cameraTransform;
    [SerializeField] private EventObject buttonDriveEvent;
    [SerializeField] private EventObject buttonBuildEvent;
    [SerializeField] private EventObject buttonPlayAgainEvent;
    [SerializeField] private EventObjectFloat cameraZoomEvent;

    // Stores the original Position and Rotation the camera has when this script is loaded.
    private Vector3 cameraStartPos;
    private Quaternion cameraStartRot;

    private bool clickedButton;

    private void OnEnable()
    {
        // Each listener added here is removed in OnDisable with the same method, so re-enabling
        // never registers a handler twice.
        buttonDriveEvent.AddListener(SetCameraToFollowTarget);
        buttonBuildEvent.AddListener(SetCameraToControlByPlayer);
        buttonPlayAgainEvent.AddListener(SetCameraToControlByPlayer);
        cameraZoomEvent.AddListener(OnCameraZoomChange);
    }

    private void OnDisable()
    {
        buttonDriveEvent.RemoveListener(SetCameraToFollowTarget);
        buttonBuildEvent.RemoveListener(SetCameraToControlByPlayer);
        buttonPlayAgainEvent.RemoveListener(SetCameraToControlByPlayer);
        cameraZoomEvent.RemoveListener(OnCameraZoomChange);
    }

    /// <summary>
    ///     This method listens for a event, when it happens it updates the relative position to the target.
    /// </summary>
    /// <param name="newValue">Listens to a float with the new value</param>
    private void OnCameraZoomChange(float newValue)
    {
        // Only the x component follows the zoom value; y, z and the saved rotation stay as
        // captured, so the next return to player control lands at the new zoom.
        cameraStartPos = new Vector3(newValue, cameraStartPos.y, cameraStartPos.z);
    }

    private void Awake()
    {
        if (cameraMovementController == null || cameraFollowSmooth == null || cameraTransform == null ||
            cameraControllerMouse == null)
        {
            Debug.LogWarning("cameraMovementController, cameraFollowSmooth, cameraControllerMouse" +
                             " or cameraTransform not set in the inspector on the " + name + "object!");
        }

        // Get the original Position and Rotation of the camera
        cameraStartPos = cameraTransform.position;
        cameraStartRot = cameraTransform.rotation;
    }

    /// <summary>
    ///     Turns the controlled camera object off and the independently moving camera on.
    /// </summary>
    public void SetCameraToFollowTarget()
    {
        cameraFollowSmooth.enabled = true;
        cameraControllerMouse.enabled = false;
        cameraMovementController.enabled = false;

        // Only the first drive press after returning to player control records the pose; further
        // presses while following keep that first pose instead of a mid-follow one.
        if (!clickedButton)
        {
            // Update the cameraStartPos if is beneficial for the user and if is closer to the target
            cameraStartPos = cameraTransform.position;
            clickedButton = true;
        }
    }

    /// <summary>
    ///     Turns the independently moving camera off and the controlled camera object on.
    /// </summary>
    public void SetCameraToControlByPlayer()
    {
        // Position and rotation are restored before the player controllers are enabled, so they
        // start from the saved pose rather than where the follow camera left off.
        cameraTransform.position = cameraStartPos;
        cameraTransform.rotation = cameraStartRot;
        cameraFollowSmooth.enabled = false;
        cameraMovementController.enabled = true;
        cameraControllerMouse.enabled = true;
        // Re-arms the one-time capture in SetCameraToFollowTarget.
        clickedButton = false;
    }
}
