/*
 * Switches a player between controllable physics and a frozen state. Enabling turns on the
 * RigidbodyController and gravity and makes the Rigidbody non-kinematic. Disabling reverses all
 * three and passes true to EnableAlpha.
 */
using UnityEngine;

public class EnableDisableRigidbody : MonoBehaviour
{
    [SerializeField]
    private RigidbodyController rigidbodyController;

    [SerializeField]
    private SetAlphaOfRenderers alphaOfRenders;

    private Rigidbody rigid;

    private void Awake()
    {
        // The Rigidbody comes from the controller's object, not this one; a missing controller
        // leaves rigid null and only logs a warning.
        rigid = rigidbodyController != null ? rigidbodyController.GetComponent<Rigidbody>() : null;
        if (rigidbodyController == null || rigid == null)
        {
            Debug.LogWarning("RigidbodyController is not set in the inspector on the" + name + " object! Or there is sosomething wrong with rigid!");
        }
    }

    public void EnablePlayerControls()
    {
        rigidbodyController.enabled = true;
        rigid.isKinematic = false;

        rigid.useGravity = true;

        alphaOfRenders.EnableAlpha(false);
    }

    public void DisablePlayerControls()
    {
        rigidbodyController.enabled = false;
        rigid.isKinematic = true;

        rigid.useGravity = false;

        alphaOfRenders.EnableAlpha(true);
    }
}
