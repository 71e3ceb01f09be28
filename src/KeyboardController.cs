/*
 * Reads keyboard driving input for the RigidbodyController base: A/D or the left/right arrows add
 * torque around the x axis, and W/S or the up/down arrows call Drive with plus or minus
 * maxMotorTorque when CanDrive allows.
 */
using UnityEngine;

public class KeyboardController : RigidbodyController
{
    bool isDrivingForward;
    bool isDrivingBackwards;

    float torqueAmount = 1.5f;

    public override void ControllerInput()
    {
        if(!canControl)
        {
            return;
        }

        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            rigidbody.AddTorque(new Vector3(-torqueAmount, 0, 0) * rotationSpeed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            rigidbody.AddTorque(new Vector3(torqueAmount, 0, 0) * rotationSpeed * Time.deltaTime);
        }

        // Whatever the two flags hold, these two blocks call Drive(0) at least once per frame
        // before any keys are read, so releasing the keys or failing CanDrive leaves the last call
        // at zero.
        if (!isDrivingBackwards)
        {
            Drive(0);
        }
        else
        {
            isDrivingForward = false;
        }

        if (!isDrivingForward)
        {
            Drive(0);
        }
        else
        {
            isDrivingBackwards = false;
        }

        if (!CanDrive(distance, mask))
        {
            return;
        }

        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            Drive(maxMotorTorque);
            isDrivingForward = true;
        }
        // If W and S are both held, this reverse call is the last one made.
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            Drive(-maxMotorTorque);
            isDrivingBackwards = true;
        }
    }

}
