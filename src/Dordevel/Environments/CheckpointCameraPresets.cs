using System;
using UnityEngine;
using Dordevel.Utility;

namespace Dordevel.Environments
{
    /// <summary>
    /// Serializable so the offsets can be set in the inspector on each checkpoint.
    /// </summary>
    [Serializable]
    /// <summary>
    /// Класс хранит информацию об информации для смещения камеры. позиционной и угловой информации
    /// </summary>
    public class CameraPresets
    {
        [SerializeField]
        private Vector3 positionOffset;
        public Vector3 PositionOffset => positionOffset;

        [SerializeField]
        private Vector3 rotationOffset;
        public Vector3 RotationOffset => rotationOffset;
    }

    /// <summary>
    /// Представляет коллайдер, проходя который камера фиксирется в определённой позиции и/или вращении. Используется для эффектов, когда при первом запуске, камера летит к игровому полю, а после первого запуска, фиксируется в фиксированной позиции и короткое время возвращается в базовую, основную позицию на уровне сложности.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class CheckpointCameraPresets : MonoBehaviour
    {
        /// <summary>
        /// Static event. The sender is the checkpoint itself, and listeners decide how to apply its
        /// presets.
        /// </summary>
        public static event CheckpointCameraPresetsEventHandler PassedEvent;

        [Header("General settings")]
        [SerializeField]
        [TagSelector]
        private string playerTag = "Player";

        /// <summary>
        /// ADD stacks the offsets onto the current values, while REPLACE sets a new base offset.
        /// </summary>
        [SerializeField]
        private EOffsetMode offsetMode;

        /// <summary>
        /// Настройки, которые будут применены, если игрок проейдёт через этот коллайдер.
        /// </summary>
        [SerializeField]
        private CameraPresets cameraPresets;
        public CameraPresets Presets => cameraPresets;
        public EOffsetMode OffsetMode => offsetMode;

        private Collider collider;

        void Awake()
        {
            // The collider becomes a trigger so the player passes through it and only
            // OnTriggerEnter fires.
            collider = GetComponent<Collider>();
            if (collider != null)
            {
                //Отключаем взаимодействие обычного физического коллайдера (который мешает перемещению игрока) и включаем мод Триггер
                collider.isTrigger = true;
            }
        }

        /// <summary>
        /// Если вошёл Игрок, вызываем ивент, а класс, который слушает этот ивент, должен сам взаимодействовать с камерой
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag(playerTag))
            {
                return;
            }

            PassedEvent?.Invoke(this);
        }

        /// <summary>
        /// Replaces the presets at runtime. The offset mode stays as set in the inspector.
        /// </summary>
        public void Init(CameraPresets newPresets)
        {
            cameraPresets = newPresets;
        }
    }
}
