/*
 * Pans the camera from the Vertical and Horizontal input axes, using the limits and speeds of the
 * CameraMovementController base. Vertical input moves along world up and horizontal input along
 * the camera's own left-right axis, and each direction is skipped while its Hit check returns
 * true. CheckIfMoveFaster switches cameraMoveSpeed between the two GetMoveSpeed values depending
 * on LeftShift.
 */
using UnityEngine;

public class CameraControllerKeyboard : CameraMovementController
{
    private const string VERTICAL = "Vertical";
    private const string HORIZONTAL = "Horizontal";
    private float cameraMoveSpeed = 20f;

    protected override void MoveCamera()
    {
        if (!HitUp())
        {
            if (Input.GetAxis(VERTICAL) > 0)
            {
                transform.Translate(Vector3.up * Time.deltaTime * Input.GetAxis(VERTICAL) * cameraMoveSpeed, Space.World);
            }
        }
        if (!HitDown())
        {
            if (Input.GetAxis(VERTICAL) < 0)
            {
                transform.Translate(Vector3.up * Time.deltaTime * Input.GetAxis(VERTICAL) * cameraMoveSpeed, Space.World);
            }
        }
        if (!HitLeft())
        {
            if (Input.GetAxis(HORIZONTAL) < 0)
            {
                // Negating the axis against Vector3.left turns an axis of -1 into leftward motion
                // and +1 into rightward; without a Space argument, Translate works in local space.
                transform.Translate(Vector3.left * Time.deltaTime * -Input.GetAxis(HORIZONTAL) * cameraMoveSpeed);
            }
        }
        if (!HitRight())
        {
            if (Input.GetAxis(HORIZONTAL) > 0)
            {
                transform.Translate(Vector3.left * Time.deltaTime * -Input.GetAxis(HORIZONTAL) * cameraMoveSpeed);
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
