/*
 * Destroys any object on the chosen layers that fires OnTriggerEnter here, first refunding the
 * cost in its RoadCostContainer to moneyResource. Start makes the required Rigidbody kinematic
 * with no gravity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class RemoveGridItemOnCollision : MonoBehaviour
{
    //Private rigidbody to prevent it from being changed while playing
    private new Rigidbody rigidbody;

    [SerializeField] private Resource moneyResource;
    [SerializeField] private LayerMask removeOnCollisionWithLayer;

    private void Start()
    {
        if (moneyResource == null)
        {
            Debug.LogWarning("moneyResource is not set in the inspector on the " + this.name + "object!!");
        }
        rigidbody = GetComponent<Rigidbody>();
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
    }

    private void OnTriggerEnter(Collider coll)
    {
        // Layer 8 maps to bit 1 << 8 = 256, so an object counts only if that bit is set in the
        // mask.
        if (((removeOnCollisionWithLayer.value & (1 << coll.gameObject.layer)) != 0))
        {
            if (coll.GetComponent<RoadCostContainer>() != null)
            {
                moneyResource.AddResource(coll.GetComponent<RoadCostContainer>().GetRoadCost());
            }
            Destroy(coll.gameObject);
        }
    }
}
