using UnityEngine;

/// <summary>
///     Plays the engine sound while the car's body moves under control, its pitch rising with the
///     speed.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class EngineRigidbodySoundHandler : MonoBehaviour
{
    [SerializeField] private AudioSource engineSound;
    [SerializeField] private float minPitch = 0.8f;
    [SerializeField] private float pitchPerSpeed = 0.08f;

    private Rigidbody rigid;

    private const float MIN_MOVING_SPEED = 0.1f;

    private void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        if (engineSound == null)
        {
            Debug.LogWarning("engineSound not set in the inspector on the " + name + " object!");
        }
    }

    private void Update()
    {
        // A kinematic body is frozen for building or at the finish, so it is not under control.
        if (rigid.isKinematic || rigid.velocity.magnitude < MIN_MOVING_SPEED)
        {
            TurnOffControlEngineAudio();
            return;
        }
        engineSound.pitch = minPitch + rigid.velocity.magnitude * pitchPerSpeed;
        if (!engineSound.isPlaying)
        {
            engineSound.loop = true;
            engineSound.Play();
        }
    }

    public void TurnOffControlEngineAudio()
    {
        engineSound.Stop();
    }
}
