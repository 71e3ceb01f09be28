/*
 * Edge-scrolls the camera: a cursor within the outer one percent of the screen on any side pans
 * that way, unless the base class's Hit check for that side returns true. Up and down move along
 * world up, while left and right move along the camera's local axes. CheckIfMoveFaster sets the
 * speed from GetMoveSpeed, with LeftShift choosing the faster value.
 */
using UnityEngine;

public class CameraControllerMouse : CameraMovementController
{
    /// <summary>
    /// Stays 0 until CheckIfMoveFaster first assigns it.
    /// </summary>
    private float cameraMoveSpeed;

    private float mousePositionMultiplierUpRight = 0.99f;
    private float mousePositionMultiplierDownLeft = 0.01f;
    [SerializeField] private bool windowModeMouse = true;

    protected override void MoveCamera()
    {
        // On a 1920 by 1080 screen the bands are x below 19.2, x above 1900.8, y below 10.8 and y
        // above 1069.2.
        if (Input.mousePosition.y > Screen.height * mousePositionMultiplierUpRight)
        {
            if (windowModeMouse)
            {
                // With windowModeMouse set, a cursor outside the window returns from the whole
                // method, so no other direction is checked that frame either.
                if (Input.mousePosition.y > Screen.height)
                {
                    return;
                }
            }
            if (!HitUp())
            {
                transform.Translate(Vector3.up * Time.deltaTime * cameraMoveSpeed, Space.World);
            }
        }
        if (Input.mousePosition.y < Screen.height * mousePositionMultiplierDownLeft)
        {
            if (windowModeMouse)
            {
                if (Input.mousePosition.y < 0)
                {
                    return;
                }
            }
            if (!HitDown())
            {
                transform.Translate(-Vector3.up * Time.deltaTime * cameraMoveSpeed, Space.World);
            }
        }
        if (Input.mousePosition.x < Screen.width * mousePositionMultiplierDownLeft)
        {
            if(windowModeMouse)
            {
                if(Input.mousePosition.x < 0)
                {
                    return;
                }
            }
            if (!HitLeft())
            {
                transform.Translate(Vector3.left * Time.deltaTime * cameraMoveSpeed);
            }
        }
        if (Input.mousePosition.x > Screen.width * mousePositionMultiplierUpRight)
        {
            if (windowModeMouse)
            {
                if (Input.mousePosition.x > Screen.width)
                {
                    return;
                }
            }
            if (!HitRight())
            {
                transform.Translate(Vector3.right * Time.deltaTime * cameraMoveSpeed);
            }
        }
    }

    protected override void CheckIfMoveFaster()
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            cameraMoveSpeed = GetMoveSpeed(true);
        }
        else
        {
            cameraMoveSpeed = GetMoveSpeed(false);
        }
    }
}
