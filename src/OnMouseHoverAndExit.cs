/*
 * Uses EventSystem pointer callbacks to swap a mesh to the selected material when the pointer
 * enters, and back to unselected when it leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnMouseHoverAndExit : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private MeshRenderer renderer;

    [SerializeField]
    private Material unselected;

    [SerializeField]
    private Material selected;

    public void OnPointerEnter(PointerEventData eventData)
    {
        renderer.material = selected;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        renderer.material = unselected;
    }

}
