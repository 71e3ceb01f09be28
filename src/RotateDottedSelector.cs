/*
 * Spins the object around the world z axis at 30 degrees per second.
 */
using UnityEngine;

public class RotateDottedSelector : MonoBehaviour
{

    void Update()
    {
        transform.Rotate(0f, 0f, 30f * Time.deltaTime, Space.World);
    }
}
