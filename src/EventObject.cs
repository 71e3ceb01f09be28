using UnityEngine;
using UnityEngine.Events;

/// <summary>
///     An event asset: buttons and triggers raise it, scripts listen to it.
/// </summary>
public class EventObject : ScriptableObject
{
    private UnityEvent unityEvent = new UnityEvent();

    public void AddListener(UnityAction listener)
    {
        unityEvent.AddListener(listener);
    }

    public void RemoveListener(UnityAction listener)
    {
        unityEvent.RemoveListener(listener);
    }

    public void Invoke()
    {
        unityEvent.Invoke();
    }
}
