/*
 * Scrolls this object's main texture horizontally each frame at a steady rate.
 */
using UnityEngine;

public class TextureScroll : MonoBehaviour
{
    private Renderer rend;
    [SerializeField] private float scrollSpeed = 0.25f;

    private void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    private void Update()
    {
        // The offset is absolute rather than added per frame, so 10 s at 0.25 gives 2.5.
        float offset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
