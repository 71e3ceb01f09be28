/*
 * Each frame, spins the four wheel meshes about their local X axis to match their WheelColliders.
 */
using UnityEngine;

public class WheelRotationController : MonoBehaviour 
{
	[SerializeField]
	private GameObject FL, FR, RL, RR;
	[SerializeField]
	private WheelCollider FLWheelCollider, FRWheelCollider, RLWheelCollider, RRWheelCollider;

	private void Update()
	{
		// rpm / 60 gives turns per second and × 360 gives degrees, so 120 rpm over a 0.02 s frame
		// rotates 14.4°.
		FL.transform.Rotate(FLWheelCollider.rpm/ 60 *  360 * Time.deltaTime, 0, 0);
		FR.transform.Rotate(FRWheelCollider.rpm/ 60 *  360 * Time.deltaTime, 0, 0);
		RL.transform.Rotate(RLWheelCollider.rpm/ 60 *  360 * Time.deltaTime, 0, 0);
		RR.transform.Rotate(RRWheelCollider.rpm/ 60 *  360 * Time.deltaTime, 0, 0);

	}
}
