using UnityEngine;
using Dordevel.Utility;

namespace Dordevel.Environments
{
        [RequireComponent(typeof(TargetFollower))]
    /// <summary>
    /// Класс обеспечивает изменение позиции целевого объекта, который указан в компоненте TargetFollower. При первом запуске, камера летит к игровому полю, а после первого запуска, фиксируется в фиксированной позиции и короткое время возвращается в базовую, основную позицию на уровне сложности.
    /// </summary>
    public class DynamicCameraOffset : MonoBehaviour
    {
        [Header("General settings")]
        [SerializeField]
        private TargetFollower targetFollower;
        [SerializeField]
        private TargetFollowerRotation targetFollowerRotation;

        /// <summary>
        /// Subscribing only while enabled means a disabled camera ignores checkpoints.
        /// </summary>
        void OnEnable()
        {
            CheckpointCameraPresets.PassedEvent += CheckpointCameraPresets_PassedEvent;
        }

        void OnDisable()
        {
            CheckpointCameraPresets.PassedEvent -= CheckpointCameraPresets_PassedEvent;
        }

        private void CheckpointCameraPresets_PassedEvent(object aSender)
        {
            // The cast throws for any sender that is not a checkpoint. Only
            // CheckpointCameraPresets raises this event.
            var senderCheckpoint = (CheckpointCameraPresets)aSender;

            if (senderCheckpoint == null)
            {
                return;
            }

            switch (senderCheckpoint.OffsetMode)
            {
                //Режим добавления смещения нужен для создания кратковременных пресетов смещения камеры
                //ИЛИ
                //Для возвращения к первоначальному смещению камеры. Например, после смещения первого раза смещать 
                //камеру дальше, через Update, не имеет смысла, поэтому, мы можем прибавлять смещение, только КОРОКТОЕ ВРЕМЯ, а потом возвращать обратно
                case EOffsetMode.ADD:
                    // Added offsets accumulate. A later checkpoint with the opposite offset
                    // restores the base, for example +2 on Y followed by -2.
                    targetFollower.AddToOffset(senderCheckpoint.Presets.PositionOffset);
                    if (targetFollowerRotation != null)
                    {
                        targetFollowerRotation.AddToOffset(senderCheckpoint.Presets.RotationOffset);
                    }
                    break;

                //Режим замены нужен для создания постоянных пресетов смещения камеры
                case EOffsetMode.REPLACE:
                // Any mode other than ADD is treated as a replacement.
                default:
                    targetFollower.UpdateMainOffset(senderCheckpoint.Presets.PositionOffset);
                    if (targetFollowerRotation != null)
                    {
                        targetFollowerRotation.UpdateOffset(senderCheckpoint.Presets.RotationOffset);
                    }
                    break;
            }
        }
    }
}
