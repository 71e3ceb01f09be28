using UnityEngine;

public class SimpleCarController : MonoBehaviour
{
	public float maxMotorTorque; // maximum torque the motor can apply to wheel
	public float maxSteeringAngle;	// maximum steer angle the wheel can have

	[SerializeField]
	private WheelCollider leftFrontWheel;
	[SerializeField]
	private WheelCollider leftBackWheel;
	[SerializeField]
	private WheelCollider rightFrontWheel;
	[SerializeField]
	private WheelCollider rightBackWheel;

	public void FixedUpdate()
	{
		// The axis lies in -1 to 1, so negative input reverses the torque; steering is never
		// applied here.
		float motor = maxMotorTorque *  Input.GetAxis("Vertical");
		
		leftBackWheel.motorTorque = motor;
		leftFrontWheel.motorTorque = motor;
		rightBackWheel.motorTorque = motor;
		rightFrontWheel.motorTorque = motor;
	}
}
