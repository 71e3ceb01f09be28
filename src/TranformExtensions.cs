/*
 * Places an object at the midpoint of two points, facing lookAtPos, with its local z scale set to
 * their distance; for example, points 4 apart give a z scale of 4. Points that coincide scale it
 * to zero.
 */
using UnityEngine;

public static class TranformExtensions
{
    public static GameObject SetScaleAndLookAt(this Transform objectToTransform, Vector3 pos, Vector3 lookAtPos)
    {
        objectToTransform.position = Vector3.Lerp(pos, lookAtPos, 0.5f);
        objectToTransform.LookAt(lookAtPos);

        if (Mathf.Approximately(Vector3.Distance(pos, lookAtPos), 0f))
        {
            objectToTransform.localScale = Vector3.zero;
        }

        else
        {
            objectToTransform.localScale = new Vector3(objectToTransform.localScale.x, objectToTransform.localScale.y, Vector3.Distance(pos, lookAtPos));
        }

        return objectToTransform.gameObject;
    }
}
