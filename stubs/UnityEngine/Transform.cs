// Stand-in for UnityEngine.Transform: local position, rotation and scale under a parent, read and
// written in world space as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => parentTransform;

        /// <summary>
        /// Scales multiply axis by axis here with no regard to rotation, unlike Unity, whose
        /// lossyScale accounts for a rotated child: under a parent scaled (2, 1, 1), a child turned
        /// 90 degrees about y gets (2, 1, 1) here, where Unity gives about (1, 1, 2).
        /// </summary>
        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>
        /// Keeps the world position, rotation and scale unless told otherwise; a destroyed parent
        /// counts as none.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == null)
            {
                newParent = null;
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;

            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            parentTransform?.children.Add(this);

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }

            EngineLoop.ActiveChanged(gameObject, wasActive);
        }

        internal Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        /// <summary>
        /// Points forward at the target with world up.
        /// </summary>
        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
        }

        /// <summary>
        /// Turns by Euler angles in local space.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
            parentTransform = other.parentTransform;
            parentTransform?.children.Remove(other);
            parentTransform?.children.Add(this);
            children.AddRange(other.children);
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
        }
    }
}
