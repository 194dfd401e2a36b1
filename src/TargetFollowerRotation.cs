/*
 * Turns its Rigidbody to face a tagged target, in whichever update method is selected. It then
 * applies an extra Euler rotation made of a main offset and an accumulated offset. The turn is
 * either immediate or capped per call.
 */
using UnityEngine;
using Dordevel.Utility;

public class TargetFollowerRotation : MonoBehaviour
{
    [Header("General settings")]
    [SerializeField, TagSelector]
    private string targetTag = "Player";

    [SerializeField]
    private Transform targetToFollow;

    [SerializeField]
    private EUpdateFunction updateFuction;

    [SerializeField]
    private bool smoothRotation = true;

    [SerializeField]
    private float speedRotation = 1;

    [Header("Rotation settings")]
    [SerializeField]
    private Vector3 mainOffsetValue;

    [Header("Debug info")]
    [SerializeField]
    private Vector3 directionToTarget;

    private Quaternion targetRotation;

    private Rigidbody rigidbody;

    private Vector3 RotationOffset => mainOffsetValue + additionalOffsetValue;

    private Vector3 additionalOffsetValue;

    //Setup
    private void Awake()
    {
        GameObject target = GameObject.FindGameObjectWithTag(targetTag);
        if (target != null)
        {
            targetToFollow = target.transform;
        }

        // Do reads and moves this Rigidbody directly, so the object must carry one.
        rigidbody = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        if (updateFuction == EUpdateFunction.Update)
        {
            Do();
        }
    }

    private void FixedUpdate()
    {
        if (updateFuction == EUpdateFunction.FixedUpdate)
        {
            Do();
        }
    }

    private void LateUpdate()
    {
        if (updateFuction == EUpdateFunction.LateUpdate)
        {
            Do();
        }
    }

    public void UpdateOffset(Vector3 newValue)
    {
        mainOffsetValue = newValue;
        // A new main offset discards any accumulated additions.
        additionalOffsetValue = Vector3.zero;
    }

    public void AddToOffset(Vector3 newValue)
    {
        additionalOffsetValue += newValue;
    }

    private void Do()
    {
        if (targetToFollow == null)
            return;

        directionToTarget = (targetToFollow.position - rigidbody.position).normalized;
        // The offset is multiplied on the right, so it turns about the axes of the look rotation
        // rather than world axes.
        targetRotation =  Quaternion.LookRotation(directionToTarget, Vector3.up) * Quaternion.Euler(RotationOffset);
        
        if (smoothRotation)
        {
            // speedRotation is a maximum in degrees per call and is not scaled by time: 1 degree
            // at 50 fixed updates per second is 50 degrees per second.
            targetRotation = Quaternion.RotateTowards(rigidbody.rotation, targetRotation, speedRotation);
        }
        
        rigidbody.MoveRotation(targetRotation);
    }
}
