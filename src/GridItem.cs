/*
 * Lets a grid cell remove its background object for good and show or hide its selector object,
 * both assigned in the inspector.
 */
using UnityEngine;

public class GridItem : MonoBehaviour
{
    [SerializeField]
    private GameObject gridBackground;

    [SerializeField]
    private GameObject gridSelector;

    public void DestoryGridBackground()
    {
        Destroy(gridBackground);
    }

    public void ShowGridSelector()
    {
        gridSelector.SetActive(true);
    }

    public void HideGridSelector()
    {
        gridSelector.SetActive(false);
    }
}
