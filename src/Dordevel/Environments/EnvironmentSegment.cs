using UnityEngine;
using Dordevel.Utility;

namespace Dordevel.Environments
{
    /// <summary>
    /// Описывает сегмент поля, по которому перекатывается наш игровой персонаж. По концу сегмента, вызывается событие.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class EnvironmentSegment : MonoBehaviour
    {
        /// <summary>
        /// Instance event. Each segment reports itself when the player leaves its trigger.
        /// </summary>
        public event ObjectPassedEventHandler PassedEvent;

        [Header("General settings")]
        [SerializeField]
        [TagSelector]
        private string playerTag = "Player";

        private BoxCollider collider;
        public BoxCollider Collider
        {
            get
            {
                if(collider == null)
                {
                    collider = GetComponent<BoxCollider>();
                }

                return collider;
            }
        }

        /// <summary>
        /// World-space size of the collider, which includes the object's scale.
        /// </summary>
        public Vector3 BoundsSize => Collider.bounds.size;

        void Awake()
        {
            collider = GetComponent<BoxCollider>();
            if (collider != null)
            {
                //Отключаем взаимодействие обычного физического коллайдера (который мешает перемещению игрока) и включаем мод Триггер
                collider.isTrigger = true;
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag(playerTag))
            {
                return;
            }

            // Raised on exit rather than on entry, so the segment counts as passed only once the
            // player has fully left it.
            PassedEvent?.Invoke(this);
        }
    }
}
