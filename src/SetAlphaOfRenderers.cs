using UnityEngine;

/// <summary>
///     Draws every renderer under this object see-through or opaque.
/// </summary>
public class SetAlphaOfRenderers : MonoBehaviour
{
    [SerializeField] private float transparentAlpha = 0.3f;

    private const float OPAQUE_ALPHA = 1f;

    public void EnableAlpha(bool enable)
    {
        foreach (Renderer rend in GetComponentsInChildren<Renderer>(true))
        {
            Color color = rend.material.color;
            color.a = enable ? transparentAlpha : OPAQUE_ALPHA;
            rend.material.color = color;
        }
    }
}
