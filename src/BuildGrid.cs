/*
 * Spawns a sizeX by sizeY grid of gridObject copies once in Start, then shows or hides them when
 * three events fire. The cells lie in a plane of constant x, with rows stepping along y and
 * columns along z, all parented under gridParent. The drive event deactivates every child of
 * gridParent, and the build and play-again events reactivate them; listeners are added in OnEnable
 * and removed in OnDisable.
 */
using UnityEngine;

public class BuildGrid : MonoBehaviour
{
    [SerializeField] private GameObject gridBackground;
    [SerializeField] private GameObject gridObject;
    [SerializeField] private GameObject gridParent;

    [SerializeField] private EventObject buttonDriveEvent;
    [SerializeField] private EventObject buttonBuildEvent;
    [SerializeField] private EventObject buttonPlayAgainEvent;

    [SerializeField] private int sizeX = 10;
    [SerializeField] private int sizeY = 5;
    [SerializeField] private float gridInterval = 0.5f;

    private void OnEnable()
    {
        buttonPlayAgainEvent.AddListener(ShowGrid);
        buttonDriveEvent.AddListener(HideGrid);
        buttonBuildEvent.AddListener(ShowGrid);
    }
    private void OnDisable()
    {
        buttonDriveEvent.RemoveListener(HideGrid);
        buttonBuildEvent.RemoveListener(ShowGrid);
        buttonPlayAgainEvent.RemoveListener(ShowGrid);
    }

    private void Start()
    {
        BuildNormalGrid();
    }

    /// <summary>
    /// Returns this component's own position, which is where cell (0, 0) is placed.
    /// </summary>
    public Vector3 GetGridPosition()
    {
        return transform.position;
    }

    private void BuildNormalGrid()
    {
        if (gridObject == null)
        {
            Debug.LogError("GridObject is not set, please set it in the inspector");
            return;
        }
        for (int x = 0; x < sizeX; x++)
        {
            for (int y = 0; y < sizeY; y++)
            {
                // With the defaults of 10 by 5 cells and 0.5 spacing this makes 50 cells, with z
                // running from the origin to origin + 4.5 and y to origin + 2.
                Instantiate(gridObject, new Vector3(transform.position.x ,y * gridInterval + transform.position.y, x * gridInterval + transform.position.z),
                    Quaternion.identity, gridParent.transform);
            }
        }
    }

    public void ShowGrid()
    {
        foreach (Transform child in gridParent.transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    public void HideGrid()
    {
        foreach (Transform child in gridParent.transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
