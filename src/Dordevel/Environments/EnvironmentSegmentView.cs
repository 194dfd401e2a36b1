using System.Collections;
using UnityEngine;
using Dordevel.UserInterface;

namespace Dordevel.Environments
{
    /// <summary>
    /// Представляет возможность перемещения уровней земли. Когда игрока нет и необходимо только демонстрировать главный экран игры, то движется UV земли, а когда играет пользователь, идёт обычный спавн сегментов.
    /// </summary>
    public class EnvironmentSegmentView : MonoBehaviour
    {
        [Header("View settings")]
        [SerializeField]
        private MeshRenderer meshRenderer;
        [SerializeField]
        private bool movementImitationInProccess;

        private Material targetMaterial;
        private Coroutine changingMaterialOffsetCoroutine;

        void Awake()
        {
            if (meshRenderer == null)
            {
                meshRenderer = GetComponentInChildren<MeshRenderer>();
            }

            // Accessing .material creates a per-renderer copy, so the offset changes only this
            // ground object.
            targetMaterial = meshRenderer.material;
        }

        void OnEnable()
        {
            MainUiController.OnShowMainMenuEvent += BeginMovingOffsetEventHandle;
            MainUiController.OnShowResultMenuEvent += BeginMovingOffsetSuccessResultEventHandle;
            GameState.RestartGameProccessEvent += StopMovingOffsetEventHandle;

            // The state is read on enable, so the ground scrolls if the object is enabled while no
            // run is in progress.
            if (!Singleton<GameState>.Instance.IsGameCyrcleInProcess)
            {
                BeginMovingOffset();
            }
            else
            {
                StopMovingOffset();
            }
        }

        void OnDisable()
        {
            MainUiController.OnShowMainMenuEvent -= BeginMovingOffsetEventHandle;
            MainUiController.OnShowResultMenuEvent -= BeginMovingOffsetSuccessResultEventHandle;
            GameState.RestartGameProccessEvent -= StopMovingOffsetEventHandle;
        }

        private void BeginMovingOffset()
        {
            //Если корутина есть, остановить, чтобы не было дубликатов
            StopMovingOffset();
            // Comparing with default checks whether this Unity object has been destroyed.
            if (this != default)
            {
                changingMaterialOffsetCoroutine = StartCoroutine(MovingOffsetRoutine()); //Вращаем uv материала 
            }
        }

        private void StopMovingOffset()
        {
            //Передаём false в корутину, она прекратит свою работу
            movementImitationInProccess = false;

            //Сбрасваем uv материала в начальное состояние
            targetMaterial.mainTextureOffset = Vector2.zero;

            //останавливаем корутину
            if (changingMaterialOffsetCoroutine != null && this != default)
            {
                StopCoroutine(changingMaterialOffsetCoroutine);
            }
        }

        /// <summary>
        /// Обработчик Ивента на отображение главного меню
        /// </summary>
        private void BeginMovingOffsetEventHandle(object aSender)
        {
            BeginMovingOffset();
        }

        /// <summary>
        /// Обработчик: если игрок выиграл, после показа резалт скрина, начать вращать материал для опустошения экрана
        /// </summary>
        private void BeginMovingOffsetSuccessResultEventHandle(object aSender)
        {
            // The scroll restarts on the result screen only when the player has won.
            if (Singleton<GameState>.Instance == default || !Singleton<GameState>.Instance.IsPlayerWon)
            {
                return;
            }

            BeginMovingOffset();
        }

        private void StopMovingOffsetEventHandle(object aSender)
        {
            StopMovingOffset();
        }

        /// <summary>
        /// Корутина совершает полный кадр вращения локального смещения uv материала
        /// </summary>
        private IEnumerator MovingOffsetRoutine()
        {
            movementImitationInProccess = true;
            float newOffsetValue = 0f;

            while (movementImitationInProccess)
            {
                // The offset moves 10 units per fixed step. With the default fixed step of 0.02 s
                // that is 0.2 per step, or 10 per second. Since the texture repeats every 1.0, it
                // cycles five times per second.
                newOffsetValue -= 10f * Time.fixedDeltaTime;
                targetMaterial.mainTextureOffset = Vector2.right * newOffsetValue;

                // Waiting for the fixed update ties the speed to the physics rate instead of the
                // frame rate.
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
