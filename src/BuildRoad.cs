/*
 * Lets the player place roads between grid cells and remove them by right click, charging
 * moneyResource and passing builds and removals to the CommandInvoker. Update runs its handlers
 * each frame only while building is enabled, the cursor is above the bottom tenth of the screen
 * and escScreen is hidden. A left press on a grid cell stores firstPos; while it is set, a preview
 * road and a cost label are shown. A second click, or a release over another cell, builds if the
 * cost is affordable. The nullable positions, cannotBuild, the selected GridItem and the preview
 * objects form one selection state that ResetActions clears together.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildRoad : MonoBehaviour
{
    [SerializeField] private LayerMask gridMask;
    [SerializeField] private LayerMask roadMask;

    [SerializeField] private GameObject roadToBuild;
    [SerializeField] private GameObject roadToBuildPreview;
    [SerializeField] private GameObject costUI;

    [SerializeField] private Resource moneyResource;

    [SerializeField] private GameObject escScreen;

    [SerializeField] private AudioSource buildSound;
    [SerializeField] private AudioSource cannotBuildSound;

    [SerializeField] private CommandInvoker invoker;

    //EVENTS
    [SerializeField] private EventObject buttonDriveEvent;
    [SerializeField] private EventObject buttonBuildEvent;
    [SerializeField] private EventObject buttonPlayAgainEvent;

    //PRIVATE & HIDDEN VARIABLES
    private GameObject costPreview;
    private GameObject previewRoad;

    //VECTORS
    private Vector3? firstPos;
    /// <summary>
    /// secondPos is set only by a second left click; secondPosTemp is the cell under the cursor,
    /// refreshed each frame while firstPos is set. Null means no grid cell was hit.
    /// </summary>
    private Vector3? secondPos;
    private Vector3? secondPosTemp;

    //SCRIPTS
    private GridItem gridItemScript;

    //BOOLS
    private bool cannotBuild;
    /// <summary>
    /// Cleared by the drive event and set by the build and play-again events; Update does nothing
    /// while it is false.
    /// </summary>
    private bool canBuild = true;

    //FLOATS
    [SerializeField] private float costUIOffSetX = 2.6f;
    [SerializeField] private float costUIOffSetZ = 2f;

    //SOUNDS
    private float lowPitch = 0.85f;
    /// <summary>
    /// Both sounds play at a random pitch within this range.
    /// </summary>
    private float highPitch = 1.15f;

    //LISTS
    private List<Transform> buildedRoads = new List<Transform>();

    private void OnEnable()
    {
        buttonDriveEvent.AddListener(DisableInteraction);
        buttonBuildEvent.AddListener(EnableInteraction);
        buttonPlayAgainEvent.AddListener(EnableInteraction);
    }
    private void OnDisable()
    {
        buttonDriveEvent.RemoveListener(DisableInteraction);
        buttonBuildEvent.RemoveListener(EnableInteraction);
        buttonPlayAgainEvent.RemoveListener(EnableInteraction);
    }

    private void DisableInteraction()
    {
        canBuild = false;
    }

    private void EnableInteraction()
    {
        canBuild = true;
    }

    private void Start()
    {
        if(roadToBuild == null || roadToBuildPreview == null || moneyResource == null || costUI == null)
        {
            Debug.LogWarning("roadToBuild, roadToBuildPreview, moneyResource or costUI is not " +
            "set in the inspector on the " + this.name + " object!!");
        }
    }

    private void PlayBuildSound()
    {
        if (buildSound == null)
        {
            Debug.LogWarning("Cannot play build sound, it is null! Drag it via the inspector");
            return;
        }
        buildSound.pitch = Random.Range(lowPitch, highPitch);
        buildSound.Play();
    }

    private void PlayCannotBuildSound()
    {
        if (cannotBuildSound == null)
        {
            Debug.LogWarning("Cannot play cannot build sound, it is null! Drag it via the inspector");
            return;
        }
        cannotBuildSound.pitch = Random.Range(lowPitch, highPitch);
        cannotBuildSound.Play();
    }

    private void Update()
    {
        if(!canBuild)
        {
            return;
        }
        // Mouse y counts up from the bottom, so on a 1080-pixel-high screen a cursor below y = 108
        // skips all handling.
        if(Input.mousePosition.y < Screen.height * 0.1f)
        {
            return;
        }
        if (escScreen.activeSelf)
        {
            return;
        }
        // The click handler runs first, so a firstPos stored on the press frame is already seen by
        // the preview and release handlers in that same frame.
        ScanForLeftMouseClicks();
        CheckToSpawnPreviewRoad();
        ScanForRightMouseClicks();
        ScanForLeftMouseHold();
        ShowSelector();
    }

    private void ShowSelector()
    {
        if (gridItemScript != null)
        {
            gridItemScript.ShowGridSelector();
        }
    }

    private void ScanForLeftMouseHold()
    {
        if (firstPos != null)
        {
            secondPosTemp = GetPositionOfGridFromMousePosition();
            // Releasing over another affordable cell builds and clears the selection, which gives
            // press-drag-release building; releasing over the start cell builds nothing in this
            // block.
            if (Input.GetMouseButtonUp(mouseButton:0))
            {
                if (!secondPosTemp.HasValue)
                {
                    return;
                }
                if (moneyResource.CanDetractAmount(CalculateCost(firstPos.Value, secondPosTemp.Value))
                    && firstPos.Value != secondPosTemp.Value)
                {
                    BuildRoadAndSetCost(firstPos.Value, secondPosTemp.Value);
                    ResetActions();
                    PlayBuildSound();

                }
            }
            // After a build in the block above, ResetActions has nulled secondPosTemp, so this
            // block returns early. Otherwise an unaffordable cost plays the refusal sound and
            // drops the selection, unless cannotBuild is set.
            if (Input.GetMouseButtonUp(mouseButton:0))
            {
                if(!secondPosTemp.HasValue)
                {
                    return;
                }
                if(!moneyResource.CanDetractAmount(CalculateCost(firstPos.Value, secondPosTemp.Value)))
                {
                    PlayCannotBuildSound();
                    if(cannotBuild)
                    {
                        return;
                    }
                    ResetActions();
                }
            }
        }
    }

    private void CheckToSpawnPreviewRoad()
    {
        if (firstPos != null)
        {
            secondPosTemp = GetPositionOfGridFromMousePosition();

            // A preview is built only when none exists and removed only when the cursor leaves the
            // grid, so it keeps its first end point until then or until ResetActions runs.
            if (!secondPosTemp.HasValue && previewRoad != null && costPreview != null)
            {
                Destroy(previewRoad);
                Destroy(costPreview);
            }

            if (secondPosTemp.HasValue && previewRoad == null && costPreview == null)
            {
                BuildPreviewRoadAndPreviewBuildCost(firstPos.Value, secondPosTemp.Value);
            }
        }
    }

    private void ScanForLeftMouseClicks()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Second click: building also needs secondPosTemp, the cell seen on the previous
            // frame, to differ from firstPos.
            if(secondPos == null)
            {
                if(firstPos != null)
                {
                    secondPos = GetPositionOfGridFromMousePosition();
                    if (firstPos != null)
                    {  
                        if (secondPos != null && !moneyResource.CanDetractAmount(CalculateCost(firstPos.Value, secondPos.Value)))
                        {
                            PlayCannotBuildSound();
                            cannotBuild = true;
                        }
                    }
                    if (secondPos != null && moneyResource.CanDetractAmount(CalculateCost(firstPos.Value, secondPos.Value))
                        && firstPos != null && secondPosTemp != null && firstPos.Value != secondPosTemp.Value)
                    {
                        BuildRoadAndSetCost(firstPos.Value, secondPos.Value);
                        PlayBuildSound();
                    }  
                }
            }
            // First click: a miss on the grid leaves firstPos null, and the GridItem used for the
            // selector highlight is kept only when the hit object has one.
            if(firstPos == null)
            {
                firstPos = GetPositionOfGridFromMousePosition();
                
                if(GetGridObjectFromMousePos() != null && GetGridObjectFromMousePos().GetComponent<GridItem>() != null)
                {
                    if(firstPos != null)
                    {
                        gridItemScript = GetGridObjectFromMousePos().GetComponent<GridItem>();
                    }
                }
            }
            // When cannotBuild is set, the selection is kept and secondPos stays non-null, so
            // later left clicks skip the second-click branch above.
            if(firstPos != null && secondPos != null)
            {
                if(cannotBuild)
                {
                    return;
                }
                ResetActions();
            }
        }  
    }

    private void ResetActions()
    {
        firstPos = null;
        secondPos = null;
        secondPosTemp = null;
        cannotBuild = false;

        if(gridItemScript != null)
        {
            gridItemScript.GetComponent<GridItem>().HideGridSelector();
        }
        gridItemScript = null;

        if (previewRoad != null)
        {
            Destroy(previewRoad);
        }
        if(costPreview != null)
        {
            Destroy(costPreview);
        }
    }

    private void ScanForRightMouseClicks()
    {
        // A right click cancels an active selection. Otherwise it targets a road under the cursor,
        // resetting on a miss and ignoring objects without a RoadCostContainer.
        if (Input.GetMouseButtonDown(1))
        {
            if(firstPos != null)
            {
                ResetActions();
                return;
            }
            var gameObjectReturned = GetRoadObjectFromMousePos();
            if (gameObjectReturned == null)
            {
                ResetActions();
                return;
            }
            if(gameObjectReturned.GetComponent<RoadCostContainer>() == null)
            {
                return;
            }
            // The invoker receives only the hit road's instance ID.
            invoker.RemoveCommand(gameObjectReturned.GetInstanceID());
        }
    }

    private GameObject GetRoadObjectFromMousePos()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, roadMask))
        {
            return hit.transform.gameObject;
        }
        return null;
    }

    private GameObject GetGridObjectFromMousePos()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, Mathf.Infinity, gridMask))
        {
            return hit.transform.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Returns the hit cell's transform position rather than the hit point, so road ends snap to
    /// cells; returns null when no grid-layer collider is under the cursor.
    /// </summary>
    private Vector3? GetPositionOfGridFromMousePosition()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, gridMask))
        {
            return hit.transform.position;
        }
        return null;
    }


    private void BuildRoadAndSetCost(Vector3 firstPos, Vector3 secondPos)
    {  
        // Nothing is spawned or charged here; the end points, cost, prefab and moneyResource all
        // go into an InstantiateRoadCommand handed to the invoker.
        ICommand command = new InstantiateRoadCommand(firstPos, secondPos, CalculateCost(firstPos, secondPos), roadToBuild, moneyResource);
        invoker.AddCommand(command);
    }

    private void BuildPreviewRoadAndPreviewBuildCost(Vector3 firstPos, Vector3 secondPosTemp)
    {
        previewRoad = Instantiate(roadToBuildPreview);
        previewRoad.transform.SetScaleAndLookAt(firstPos, secondPosTemp);

        costPreview = Instantiate(costUI);
        // With the default offsets, a cell at (0, 1, 3) puts the label at (2.6, 1, 5).
        costPreview.transform.position = new Vector3(secondPosTemp.x + costUIOffSetX, 
            secondPosTemp.y, secondPosTemp.z + costUIOffSetZ);
        // The label shows the cost with a dollar sign and is told whether moneyResource can
        // currently cover it.
        costPreview.GetComponent<ResourcePreviewUI>().SetText(CalculateCost(firstPos, secondPosTemp).ToString() + "$", 
            moneyResource.CanDetractAmount(CalculateCost(firstPos, secondPosTemp)));
    }

    private int CalculateCost(Vector3 startPos, Vector3 secondPos)
    {
        // Charges ten per whole tenth of a unit, rounded down: with 0.5 grid spacing a
        // neighbouring cell costs 50, and a diagonal one, about 0.707 away, costs 70.
        return Mathf.FloorToInt(Vector3.Distance(startPos, secondPos) * 10) * 10;
    }
}
