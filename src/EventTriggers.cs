/*
 * Holds a serialized reference to a level-reset event object.
 */
using UnityEngine;

public class EventTriggers : MonoBehaviour
{
    [SerializeField]
    private EventObject levelResetEvent;

    void Start()
    {

    }

    void Update()
    {

    }
}
