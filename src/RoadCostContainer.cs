/*
 * Stores one integer cost, set by SetCost and read by GetRoadCost.
 */
using UnityEngine;

public class RoadCostContainer : MonoBehaviour
{
    private int cost;

    public void SetCost(int amount)
    {
        cost = amount;
    }

    public int GetRoadCost()
    {
        return cost;
    }
}
