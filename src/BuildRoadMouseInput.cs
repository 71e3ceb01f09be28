using UnityEngine;

/// <summary>
/// Still abstract: a subclass must supply the three lookups from BuildRoadTEST.
/// </summary>
public abstract class BuildRoadMouseInput : BuildRoadTEST
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
