/*
 * Moves its object toward a tagged target, held at a configurable offset, once per frame in
 * whichever of Update, FixedUpdate or LateUpdate is selected. The offset is a main part plus an
 * additional part that can be accumulated and is cleared whenever the main part changes. The move
 * is a frame-rate scaled lerp, a direct placement, or, when the object is too far away, a jump.
 * Chosen axes are then held fixed, and the result goes through the kinematic Rigidbody or, without
 * one, the transform.
 */
using UnityEngine;
using Dordevel.Utility;

namespace Dordevel
{
    [RequireComponent(typeof(Rigidbody))]
    public class TargetFollower : MonoBehaviour
    {
        [Header("General settings")]
        [SerializeField, TagSelector]
        private string targetTag = "Player";

        [SerializeField]
        private Transform targetToFollow;

        [SerializeField]
        private EUpdateFunction updateFuction;

        [Header("Axis settings")]
        [SerializeField]
        private bool followByX = true;
        [SerializeField]
        private bool followByY = false;
        [SerializeField]
        private bool followByZ = true;

        [Header("Following settings")]
        [SerializeField]
        private Vector3 mainOffsetValue = new Vector3(-15, 30, 10);
        [SerializeField]
        private Vector3 additionalOffsetValue = Vector3.zero;

        [Space]
        [SerializeField]
        private bool smoothFollowing = true;
        [SerializeField]
        private float speedMovement = 3;

        [Space]
        [SerializeField]
        private bool fastTransformEnabled = true;

        /// <summary>
        /// Beyond this world distance from its place at the offset the follower skips smoothing and
        /// jumps in one step when fastTransformEnabled is set.
        /// </summary>
        [SerializeField]
        private float maxDistance = 20;

        private Quaternion newRotation;
        private Quaternion targetRotation;

        private Vector3 newPosition;

        private Rigidbody rigidbody;

        public Quaternion RotationPreset { get; private set; }
        
        public Vector3 MainPositionOffset => mainOffsetValue;
        private Vector3 PositionOffset => mainOffsetValue + additionalOffsetValue;

        public Transform TargetToFollow { get => targetToFollow; private set => targetToFollow = value; }

        //Setup
        private void Awake()
        {
            // The rotation at wake-up is only stored and exposed; this class never rotates the
            // object.
            RotationPreset = transform.rotation;

            // A tagged object found here replaces any target assigned in the Inspector; if none is
            // found, the assigned one is kept.
            GameObject target = GameObject.FindGameObjectWithTag(targetTag);
            if (target != null)
            {
                targetToFollow = target.transform;
            }

            rigidbody = GetComponent<Rigidbody>();
            if(rigidbody != null)
            {
                // Kinematic and free of gravity so physics never pushes the follower; MovePosition
                // then moves it.
                rigidbody.isKinematic = true;
                rigidbody.useGravity = false;
            }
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

        public void UpdateMainOffset(Vector3 newValue)
        {
            mainOffsetValue = newValue;
            // Setting a new main offset discards whatever AddToOffset has accumulated.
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

            Move();
        }

        private bool IsTooFar()
        {
            return Vector3.Distance(transform.position, targetToFollow.position + PositionOffset) > maxDistance;
        }

        private void Move()
        {
            newPosition = targetToFollow.transform.position + PositionOffset;

            if (fastTransformEnabled && IsTooFar())
            {
                // A jump uses twice the combined offset: with an offset of (-15, 30, 10), the
                // follower lands at the target plus (-30, 60, 20).
                newPosition = targetToFollow.transform.position + PositionOffset * 2;
            }
            else
            {
                if (smoothFollowing)
                {
                    // With speedMovement 3 and a 0.02 s frame, t is 0.06, so each call covers 6%
                    // of the remaining gap. t is not clamped here, but Vector3.Lerp clamps it to
                    // 1.
                    newPosition = Vector3.Lerp(transform.position, newPosition, Time.deltaTime * speedMovement);
                }
            }

            // The axis locks run after both branches, so jumps also keep the locked coordinates.
            if (!followByX)
            {
                newPosition.x = transform.position.x;
            }

            if (!followByY)
            {
                newPosition.y = transform.position.y;
            }

            if (!followByZ)
            {
                newPosition.z = transform.position.z;
            }

            if (rigidbody != null)
            {
                rigidbody.MovePosition(newPosition);
            }
            else
            {
                transform.position = newPosition;
            }
        }
    }
}
