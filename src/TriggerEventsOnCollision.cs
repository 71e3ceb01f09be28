/*
 * When a collider on one of the masked layers enters this trigger, it invokes the configured
 * events and then switches off engine audio on that object if it has the handler.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class TriggerEventsOnCollision : MonoBehaviour {

	[SerializeField]
	private UnityEvent events = new UnityEvent();
	[SerializeField]
	private LayerMask mask = new LayerMask();

	private void OnTriggerEnter(Collider other) 
	{ 
		// Fires only for colliders on the mask's layers.
		if ((mask & (1 << other.gameObject.layer)) == 0) return;
		events.Invoke();
		if(other.GetComponent<EngineRigidbodySoundHandler>() != null)
			other.GetComponent<EngineRigidbodySoundHandler>().TurnOffControlEngineAudio();

	}

}
