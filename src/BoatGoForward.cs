/*
 * Moves the object along its local forward axis at speed units per second every frame.
 */
using UnityEngine;

public class BoatGoForward : MonoBehaviour
{
    [SerializeField]
    private float speed = 10f;

    private void Update()
    {
        GoForward();
    }

    private void GoForward()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
    }
}
