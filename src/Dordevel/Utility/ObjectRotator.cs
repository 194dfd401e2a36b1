/*
 * Spins its object each frame by rotationSpeed degrees about every enabled axis, in local space
 * and without time scaling, so the actual speed depends on the frame rate.
 */
using UnityEngine;

namespace Dordevel.Utility
{
    /// <summary>
    /// Предоставляет возможность вращать объект вокруг выбранных осей.
    /// </summary>
    public class ObjectRotator : MonoBehaviour
    {
        [Header("General settings")]
        [SerializeField]
        private float rotationSpeed = 1.5f;
        
        [Header("Rotation axis")]
        [SerializeField]
        private bool axisX = true;
        [SerializeField]
        private bool axisY = false;
        [SerializeField]
        private bool axisZ = false;

        private Vector3 newEulerValue;

        void Update()
        {
            Rotate();
        }

        private void Rotate()
        {
            // Example: with speed 1.5 and only axisX and axisZ set, the vector becomes (1.5, 0,
            // 1.5).
            newEulerValue = Vector3.one * rotationSpeed;
            if (!axisX)
            {
                newEulerValue.x = 0f;
            }

            if (!axisY)
            {
                newEulerValue.y = 0f;
            }

            if (!axisZ)
            {
                newEulerValue.z = 0f;
            }

            transform.Rotate(newEulerValue);
        }
    }
}
