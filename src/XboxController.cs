using UnityEngine;

/// <summary>
/// Gamepad input: the XboxVertical axis adds tilt torque, and the triggers drive.
/// </summary>
public class XboxController : RigidbodyController
{
    public override void ControllerInput()
    {
        rigidbody.AddTorque(new Vector3(Input.GetAxis("XboxVertical"), 0, 0) * Time.deltaTime * rotationSpeed);

        if (!CanDrive(distance, mask))
        {
            return;
        }
        float drive = Input.GetAxis("XboxRT");
        float reverseDrive = Input.GetAxis("XboxLT");
        // One Drive call with the right trigger less the left, so the left backs the car.
        Drive(maxMotorTorque * (drive - reverseDrive));
    }
}
