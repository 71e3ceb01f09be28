/*
 * Wraps a UnityEvent<float> behind add, remove and invoke methods, so every listener receives the
 * float that the caller passes to Invoke.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
///     An event asset that carries a float.
/// </summary>
public class EventObjectFloat : ScriptableObject
{
    private UnityEvent<float> unityEvent = new UnityEvent<float>();

    public void AddListener(UnityAction<float> listener)
    {
        unityEvent.AddListener(listener);
    }

    public void RemoveListener(UnityAction<float> listener)
    {
        unityEvent.RemoveListener(listener);
    }

    public void Invoke(float value)
    {
        unityEvent.Invoke(value);
    }
}
