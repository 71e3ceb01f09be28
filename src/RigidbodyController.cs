/*
 * Base for a wheeled car driven by physics and switched between build and drive modes by event
 * objects. OnEnable subscribes the mode handlers and OnDisable removes the same set. Awake caches
 * components and the starting pose, then Start sets up the Rigidbody and leaves control off until
 * a drive event. FixedUpdate calls the derived ControllerInput each physics step, and Drive
 * applies wheel torque and force while forward speed is within maxSpeed.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SetAlphaOfRenderers))]
public abstract class RigidbodyController : MonoBehaviour
{
    [SerializeField] protected float maxMotorTorque = 500.0f;
    [SerializeField] protected float speed = 300000.0f;
    [SerializeField] protected float rotationSpeed = 400000.0f;
    [SerializeField] protected WheelCollider leftFrontWheel;
    [SerializeField] protected WheelCollider leftBackWheel;
    [SerializeField] protected WheelCollider rightFrontWheel;
    [SerializeField] protected WheelCollider rightBackWheel;
    [HideInInspector]
    [SerializeField] public float distance = 1.7f;
    [HideInInspector]
    [SerializeField] public LayerMask mask;

    [SerializeField] float rigidBodyMass = 800;
    [SerializeField] float maxSpeed = 15;
    [SerializeField] float drag = 0.005f;
    float sizeOfCarToRayCast = 1.4f;

    [SerializeField] EventObject levelResetEvent;
    [SerializeField] EventObject finishEvent;
    [SerializeField] EventObject buttonDriveEvent;
    [SerializeField] EventObject buttonBuildEvent;
    [SerializeField] EventObject buttonPlayAgainEvent;

    protected bool canControl = true;
    protected Rigidbody rigidbody;

    Vector3 playerStartPos;
    Quaternion playerStartRot;

    SetAlphaOfRenderers alpha;
    /// <summary>
    /// Freezing X position and Y/Z rotation keeps the car in the Y-Z plane, so it can only pitch
    /// about X.
    /// </summary>
    RigidbodyConstraints constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY |
      RigidbodyConstraints.FreezePositionX;

    void OnEnable()
    {
        // Drive restores control and resets the car, build freezes it and clears its velocity, and
        // play again resets it without control.
        finishEvent.AddListener(DisablePlayerControlls);
        buttonDriveEvent.AddListener(EnablePlayerControlls);
        buttonDriveEvent.AddListener(ResetPosition);
        buttonBuildEvent.AddListener(DisablePlayerControlls);
        buttonBuildEvent.AddListener(ResetVelocity);
        buttonPlayAgainEvent.AddListener(ResetPosition);
        buttonPlayAgainEvent.AddListener(DisablePlayerControlls);
    }

    void OnDisable()
    {
        finishEvent.RemoveListener(DisablePlayerControlls);
        buttonDriveEvent.RemoveListener(EnablePlayerControlls);
        buttonDriveEvent.RemoveListener(ResetPosition);
        buttonBuildEvent.RemoveListener(DisablePlayerControlls);
        buttonBuildEvent.RemoveListener(ResetVelocity);
        buttonPlayAgainEvent.RemoveListener(ResetPosition);
        buttonPlayAgainEvent.RemoveListener(DisablePlayerControlls);
    }

    void DisablePlayerControlls()
    {
        // A kinematic body with gravity off stays where it is while roads are built.
        canControl = false;
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
        alpha.EnableAlpha(true);
    }

    void EnablePlayerControlls()
    {
        canControl = true;
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
        alpha.EnableAlpha(false);
    }

    void Awake()
    {
        alpha = GetComponent<SetAlphaOfRenderers>();
        rigidbody = GetComponent<Rigidbody>();

        // The scene placement is recorded here, and ResetPosition returns the car to it.
        playerStartPos = transform.position;
        playerStartRot = transform.rotation;
    }

    protected virtual void Start()
    {
        //Setup rigidbody.
        rigidbody.mass = rigidBodyMass;
        rigidbody.constraints = constraints;
        // ResetPosition and ResetVelocity set these same values again after every reset.
        rigidbody.centerOfMass = Vector3.zero;
        rigidbody.inertiaTensorRotation = Quaternion.identity;
        rigidbody.drag = drag;
        canControl = false;
    }

    void FirstTimeInit()
    {
        canControl = false;
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
    }

    void FixedUpdate()
    {
        ControllerInput();
    }

    protected void Drive(float torque)
    {
        if (!canControl) { return; }

        // Tests world Z velocity. With maxSpeed 15, velocity.z of 10 passes, while 16 or -16 goes
        // to the else branch.
        if ((rigidbody.velocity.z < maxSpeed) && (rigidbody.velocity.z > -maxSpeed))
        {
            leftBackWheel.motorTorque = torque;
            leftFrontWheel.motorTorque = torque;
            rightBackWheel.motorTorque = torque;
            rightFrontWheel.motorTorque = torque;

            if (torque > 0)
            {
                // Drive runs from FixedUpdate, where Time.deltaTime is the physics step. At 0.02 s
                // this adds 300000 × 0.02 = 6000 along forward per step.
                rigidbody.AddForce(transform.forward * Time.deltaTime * speed);
            }
            else if (torque < 0)
            {
                rigidbody.AddForce(-transform.forward * Time.deltaTime * speed);
            }
        }
        else
        {
            // Past the forward limit, negative input still pushes backward. Otherwise all wheel
            // torque is cut, so reverse speed stays within the limit too.
            if (torque < 0 && rigidbody.velocity.z > 0)
            {
                rigidbody.AddForce(-transform.forward * Time.deltaTime * speed);
            }
            else
            {
                leftBackWheel.motorTorque = 0;
                leftFrontWheel.motorTorque = 0;
                rightBackWheel.motorTorque = 0;
                rightFrontWheel.motorTorque = 0;
            }
        }
    }

    public bool CanDrive(float distance, LayerMask mask)
    {
        // The rays start 1.4 units ahead of and behind the center and point down. The result is
        // true if either end has the mask within distance.
        if (Physics.Raycast(transform.position + transform.forward * sizeOfCarToRayCast, -transform.up, distance, mask)
          || Physics.Raycast(transform.position - transform.forward * sizeOfCarToRayCast, -transform.up, distance, mask))
        {
            return true;
        }
        return false;
    }

    public void ResetPosition()
    {
        transform.position = playerStartPos;
        transform.rotation = playerStartRot;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        rigidbody.centerOfMass = Vector3.zero;
        rigidbody.inertiaTensorRotation = Quaternion.identity;
        // Drive(0) zeroes the wheel torque only while canControl is true. With control off it
        // returns before touching the wheels.
        Drive(0);
    }

    public void ResetVelocity()
    {
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        rigidbody.centerOfMass = Vector3.zero;
        rigidbody.inertiaTensorRotation = Quaternion.identity;
        Drive(0);
    }

    public Rigidbody GetRigidBody()
    {
        return rigidbody;
    }

    /// <summary>
    /// Runs each physics step from FixedUpdate and can call Drive with the player's torque.
    /// </summary>
    public abstract void ControllerInput();
}
