/*
 * Base for a camera moved by derived classes. Update lets the subclass check a speed-up input,
 * LateUpdate lets it move, and the helpers cast rays against terrain and double the move speed on
 * request.
 */
using UnityEngine;

public abstract class CameraMovementController : MonoBehaviour
{
    [SerializeField] float distance = 1f;
    [SerializeField] protected float moveSpeed = 30f;
    [SerializeField] LayerMask terrainMask;

    // Use this for initialization
    void Start()
    {
        // Cached for derived classes to move the camera. It stays null if there is no Rigidbody.
        rigidbody = GetComponent<Rigidbody>();
    }

    //Update
    protected void Update()
    {
        CheckIfMoveFaster();
    }

    protected void LateUpdate()
    {
        MoveCamera();
        HitLeft();
    }

    /// <summary>
    /// Each Hit method casts one ray from the camera along a local axis. It is true only when
    /// terrain is within distance: with distance 1, terrain 1.2 units away gives false.
    /// </summary>
    protected bool HitLeft()
    {
        if (Physics.Raycast(transform.position, -transform.right, distance, terrainMask))
        {
            return true;
        }
        return false;
    }

    protected bool HitRight()
    {
        if (Physics.Raycast(transform.position, transform.right, distance, terrainMask))
        {
            return true;
        }
        return false;
    }

    protected bool HitDown()
    {
        if (Physics.Raycast(transform.position, -transform.up, distance, terrainMask))
        {
            return true;
        }
        return false;
    }

    protected bool HitUp()
    {
        if (Physics.Raycast(transform.position, transform.up, distance, terrainMask))
        {
            return true;
        }
        return false;
    }

    protected float GetMoveSpeed(bool faster)
    {
        if (faster)
        {
            // With the default moveSpeed of 30 this returns 60.
            return moveSpeed * 2;
        }

        return moveSpeed;
    }

    protected Rigidbody rigidbody;

    protected abstract void MoveCamera();
    protected abstract void CheckIfMoveFaster();
}
