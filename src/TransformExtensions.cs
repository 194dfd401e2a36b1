/*
 * Tells whether a target lies behind a transform, meaning the direction to it points against the
 * transform's forward.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static bool IsTargetTransformBehind(this Transform instance, Transform targetTransform)
    {
        Vector3 heading = targetTransform.position - instance.position;
        return (Vector3.Dot(heading.normalized, instance.forward) < 0);
    }
}
