/*
 * Base for placing a road between two points and charging money for it. Derived classes implement
 * the preview and the two screen-position lookups, and keep the nullable endpoints that this class
 * clears. BuildRoadAndSetCost spawns the road, deducts its length-based cost and records that cost
 * on the road. ResetInputValues clears the endpoints and destroys any preview road or cost label.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BuildRoadTEST : MonoBehaviour
{
    [SerializeField] LayerMask gridMask;
    [SerializeField] LayerMask roadMask;
    [SerializeField] GameObject roadToBuild;
    [SerializeField] GameObject roadToBuildPreview;
    [SerializeField] GameObject costUI;
    [SerializeField] float costUIOffSetX = 1;
    [SerializeField] float costUIOffSetZ = 2;
    [SerializeField] Resource moneyResource;

    GameObject costPreview;
    GameObject previewRoad;

    /// <summary>
    /// A null endpoint means that point has not been chosen yet.
    /// </summary>
    Vector3? firstPos;
    Vector3? secondPos;
    Vector3? secondPosTemp;

    void Start()
    {
        // Only logs a warning, so a missing reference still fails later when it is used.
        if (roadToBuild == null || roadToBuildPreview == null || moneyResource == null || costUI == null)
        {
            Debug.LogWarning("roadToBuild, roadToBuildPreview, moneyResource or costUI is not set in the inspector on the " + this.name + "object!!");
        }
    }

    public abstract bool BuildPreview();
    public abstract GameObject GetRoadObjectFromScreenPosition();
    public abstract Vector3? GetPositionOfGridObjectFromScreenPosition();

    protected void BuildRoadAndSetCost(Vector3 firstPos, Vector3 secondPos)
    {
        // One computed cost is both deducted and stored on the road, so the two always agree.
        int buildCost = CalculateBuildCost(firstPos, secondPos);

        moneyResource.DetractResource(buildCost);

        GameObject newRoad = Instantiate(roadToBuild).transform.SetScaleAndLookAt(firstPos, secondPos);
        // The roadToBuild prefab needs a RoadCostContainer, or GetComponent returns null and this
        // line throws.
        newRoad.GetComponent<RoadCostContainer>().SetCost(buildCost);
    }

    protected void BuildPreviewRoadAndPreviewCost()
    {

    }

    int CalculateBuildCost(Vector3 startPos, Vector3 endPos)
    {
        float floatDistance = Vector3.Distance(startPos, endPos);

        // Charges 10 per tenth of a unit, rounded down: a distance of 3.47 gives 34.7, floored to
        // 34, so the cost is 340.
        return Mathf.FloorToInt(floatDistance * 10) * 10;
    }

    protected void ResetInputValues()
    {
        firstPos = null;
        secondPos = null;
        secondPosTemp = null;

        if (previewRoad != null) { Destroy(previewRoad); }
        if (costPreview != null) { Destroy(costPreview); }
    }
}
