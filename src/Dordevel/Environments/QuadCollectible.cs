/*
 * Turns a tap into a pickup only while the player stands inside this trigger. Trigger enter and
 * exit keep the isPayerInside flag, and each touch event from PlayerController is checked against
 * it. When the flag is set, Confirm shows the mesh, fires the animator's tPlay trigger and raises
 * the static PickedUpEvent with this instance as sender. The mesh is shown or hidden according to
 * isVisible when the object wakes and again on every enable.
 */
using UnityEngine;
using Dordevel.Player;
using Dordevel.Utility;

namespace Dordevel.Environments
{
    /// <summary>
    /// Коллектор для считывания первого касания мыши, да и вообще, любого касания, чтобы начать игру
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class QuadCollectible : MonoBehaviour
    {
        public static event CollectibleEventHandler PickedUpEvent;

        [Header("General settings")]
        [SerializeField]
        [TagSelector]
        private string playerTag = "Player";
        
        [Header("View settings")]
        [SerializeField]
        private bool isVisible = true;

        [SerializeField]
        private AudioClip collectingAudioClip;
        [SerializeField]
        private MeshRenderer meshRenderer;
        [SerializeField]
        private Animator animatorController;

        private bool isPayerInside;

        void Awake()
        {
            var collider = GetComponent<Collider>();
            if (collider != null)
            {
                collider.isTrigger = true;
            }

            if(animatorController == null)
            {
                animatorController = GetComponentInChildren<Animator>();
            }

            if(meshRenderer == null)
            {
                meshRenderer = GetComponentInChildren<MeshRenderer>();
            }

            // The flag starts out false, so a tap before any trigger entry does nothing.
            isPayerInside = false;
            meshRenderer.enabled = isVisible;
        }

        void OnEnable()
        {
            meshRenderer.enabled = isVisible;
            // The handler is added on enable and removed on disable, so a disabled quad ignores
            // taps even if the flag was left true.
            PlayerController.AnyTouchEvent += PlayerController_AnyTouchEvent;
        }

        void OnDisable()
        {
            PlayerController.AnyTouchEvent -= PlayerController_AnyTouchEvent;
        }

        void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag(playerTag))
            {
                return;
            }

            isPayerInside = true;
        }

        void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag(playerTag))
            {
                return;
            }

            isPayerInside = false;
        }

        private void PlayerController_AnyTouchEvent()
        {
            if (!isPayerInside)
            {
                return;
            }

            Confirm();
        }

        /// <summary>
        /// Показывает коллектор, запускает его анимацию, вызвает ивент подбора
        /// </summary>
        private void Confirm()
        {
            // The mesh is switched on here regardless of isVisible, so a hidden quad shows itself
            // once it is confirmed.
            meshRenderer.enabled = true;
            if (animatorController != null)
            {
                animatorController.SetTrigger("tPlay");
            }

            PickedUpEvent?.Invoke(this);
        }
    }
}
