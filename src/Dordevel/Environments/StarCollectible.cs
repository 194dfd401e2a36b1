/*
 * Handles a star pickup when an object with the player tag enters its trigger. The pickup sound
 * plays at the player's position, the mesh is hidden, the attached burst particle starts, and the
 * static PickedUpEvent is raised with this star as sender. The mesh, particle and clip fields are
 * each optional; a null one is skipped.
 */
using UnityEngine;
using Dordevel.Utility;

namespace Dordevel.Environments
{
    /// <summary>
    /// Класс описывает подбор монеток, запускает после подбора монетки эффект взрыва, звук подбора и вызывает ивент подбора монетки.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class StarCollectible : MonoBehaviour
    {
        public static event CollectibleEventHandler PickedUpEvent;

        [Header("General settings")]
        [SerializeField]
        [TagSelector]
        private string playerTag = "Player";
        
        [Header("View settings")]
        [SerializeField]
        private MeshRenderer meshRenderer;
        [SerializeField]
        private ParticleSystem blowingParticle;

        [SerializeField]
        private AudioClip collectingAudioClip;

        void Awake()
        {
            var collider = GetComponent<Collider>();
            if (collider != null)
            {
                // Trigger mode lets the player pass through the star while OnTriggerEnter still
                // reports the contact.
                collider.isTrigger = true;
            }

            if(meshRenderer != null)
            {
                meshRenderer.enabled = true;
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag(playerTag))
            {
                return;
            }

            if (collectingAudioClip != null)
            {
                AudioSource.PlayClipAtPoint(collectingAudioClip, other.transform.position);
            }
            Confirm();
        }

        /// <summary>
        /// Запускает эффект взрыва, вызвает ивент подбора монетки
        /// </summary>
        private void Confirm()
        {
            if(meshRenderer != null)
            {
                meshRenderer.enabled = false;
            }

            if (blowingParticle != null)
            {
                blowingParticle.Play();
            }

            // CollectiblesManager's handler deactivates the star's object, so the mesh and
            // particle work is done before this event is raised.
            PickedUpEvent?.Invoke(this);
        }
    }
}
