using UnityEngine;

/// <summary>
///     This scriptcontains the commands for the invoker to execute, making it possible to undo
/// </summary>
public class InstantiateRoadCommand : ICommand
{
    private Vector3 fromPos;
    private Vector3 toPos;
    private int roadCost;
    private GameObject roadPrefab;

    private Resource resource;

    // Constructor
    public InstantiateRoadCommand(Vector3 fromPos, Vector3 toPos, int roadCost, GameObject roadPrefab, Resource resource)
    {
        this.fromPos = fromPos;
        this.toPos = toPos;
        this.roadCost = roadCost;
        this.roadPrefab = roadPrefab;
        this.resource = resource;
    }

    /// <summary>
    ///    Instantiate a road from the prefab and detract resource from user.
    /// </summary>
    public void Execute()
    {
        // The prefab reference is used once here and then replaced by the spawned road below.
        GameObject road = Object.Instantiate(roadPrefab).transform.SetScaleAndLookAt(fromPos, toPos);

        road.GetComponent<RoadCostContainer>().SetCost(roadCost);
        // The cost is stored on the road before the resource is charged.
        resource.DetractResource(roadCost);

        // Save the version in the game as lastly instantiated to use as instanceID so we can find
        // it in the List and remove regardless of its actual transform and pos
        roadPrefab = road;
    }

    /// <summary>
    /// Before Execute this is the prefab's ID; after it, the spawned road's, which is what
    /// RemoveCommand searches for.
    /// </summary>
    public int GetInstanceID()
    {
        return roadPrefab.GetInstanceID();
    }

    public void Undo()
    {
        // Refunds exactly the amount charged in Execute, then destroys the spawned road rather
        // than the prefab.
        resource.AddResource(roadCost);
        Object.Destroy(roadPrefab);
    }
}
