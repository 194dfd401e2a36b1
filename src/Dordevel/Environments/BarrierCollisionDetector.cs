using UnityEngine;
using Dordevel.Utility;

namespace Dordevel.Environments
{
    /// <summary>
    /// Вызывает звук столкновения при ударе о препятствия игрока.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class BarrierCollisionDetector : MonoBehaviour
    {
        [Header("General settings")]
        [SerializeField]
        [TagSelector]
        private string targetTag = "Player";

        [SerializeField]
        private AudioClip thumbingAudioClip;

        private Collider collider;

        void Awake()
        {
            collider = GetComponent<Collider>();
            if (collider != null)
            {
                //Оставляем обычный физический коллайдер (не триггер), чтобы регистрировать столкновения с игроком
                collider.isTrigger = false;
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            // Only the tagged object triggers the sound. Other collisions are ignored.
            if (!collision.transform.CompareTag(targetTag))
            {
                return;
            }

            // PlayClipAtPoint creates a temporary source at the player's position, so the sound
            // keeps playing even if this barrier is removed.
            AudioSource.PlayClipAtPoint(thumbingAudioClip, collision.transform.position);
        }
    }
}
