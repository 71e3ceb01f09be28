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
		// Fires for any collider entering; the layer mask is not checked.
		events.Invoke();
		if(other.GetComponent<EngineRigidbodySoundHandler>() != null)
			other.GetComponent<EngineRigidbodySoundHandler>().TurnOffControlEngineAudio();

	}

}
