using UnityEngine;
using Dordevel.Utility;
using Dordevel.Environments;

namespace Dordevel.Player
{
    [RequireComponent(typeof(Rigidbody))]
    /// <summary>
    /// Контроллер игрока, который реализует функционал управления и перемещения игрового персонажа по игровой сцене.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// These events are static and shared by every instance, so subscribers must unsubscribe
        /// themselves.
        /// </summary>
        public static event PlayerEventHandler AnyTouchEvent;
        public static event PlayerEventHandler SuccessTouchEvent;
        public static event PlayerCollisionEventHandler OnCollisionEvent;
        [Header("General settings")]
        [SerializeField]
        private float speedMovement = 2f;
        [SerializeField]
        private Animator animator;
        private bool IsAnimatorEnabled => animator != null && animator.enabled;


        [Header("View settings")]
        //Эффект столкновения с препятствием:
        [SerializeField]
        private ParticleSystem collisionParticle;
        [SerializeField]
        private Light gameoverSpotlight;
        [SerializeField]
        private CarSelectionController carSelectionController;
        
        [Header("Audio settings")]
        [SerializeField]
        private AudioSource turningAudioSource;
        
        [Header("Other settings")]
        [SerializeField]
        [TagSelector]
        private string barrierTag;

        private Vector3 direction;
        private Vector3 newEulerRotation;
        private Rigidbody rigidbody;
        private GameState gameState;

        private void Start()
        {
            gameState = Singleton<GameState>.Instance;
        }

        /// <summary>
        /// Вызываем до старта игрового цикла, если его не вызвать, логика прохождения не стратует. Почемуто была рассинхронизация именно в этом классе.
        /// </summary>
        public void Init()
        {
            if (collisionParticle == null)
            {
                collisionParticle = GetComponentInChildren<ParticleSystem>();
            }

            if(carSelectionController == null)
            {
                carSelectionController = GetComponentInChildren<CarSelectionController>();
            }

            if (animator == null)
            {
                animator = GetComponentInChildren<Animator>();
            }

            if (rigidbody == null)
            {
                rigidbody = GetComponent<Rigidbody>();
            }

            // Every run starts heading right, and SwitchDirection only alternates between right
            // and left.
            direction = Vector3.right;

            if (IsAnimatorEnabled)
            {
                TurnWithAnimator(direction);
            }
            else
            {
                TurnWithCode(direction);
            }

            carSelectionController?.SetCurrentCarEnabled(true);
            carSelectionController?.SetTrailRendererEnabled(true);

            if (gameoverSpotlight != null)
            {
                gameoverSpotlight.enabled = false;
            }
            
            if(collisionParticle != null)
            {
                collisionParticle.Clear();
                collisionParticle.Stop();
            }
        }

        private void Update()
        {
            //Если игровой цикл остановлен, запускать кикаие-то события не нужно
            if (!gameState.IsGameCyrcleInProcess || !gameState.IsMusicEnabled)
            {
                return;
            }

            //Если кликнули мышкой, меняем направление и запускаем событие нажатия
            if (Input.GetMouseButtonDown(0))
            {
                SwitchDirection();
                AnyTouchEvent?.Invoke();
            }
        }

        private void FixedUpdate()
        {
            //Если игровой цикл остановлен, нельзя изменять физику ригидбоди, чтоб персонаж по сцене не плавал
            if (!gameState.IsGameCyrcleInProcess)
            {
                // Velocity is zeroed on every physics step while the game is stopped, so the body
                // does not drift.
                rigidbody.velocity = Vector3.zero;
                return;
            }

            // The car always moves diagonally. With speed 2 heading right the velocity is (2, 0,
            // -2), about 2.83 units per second.
            rigidbody.velocity = ((Vector3.back + direction) * speedMovement);
        }

        private void SwitchDirection()
        {
            turningAudioSource?.Play();
            // Only right and left are possible. Any value other than right becomes right.
            direction = direction == Vector3.right ? Vector3.left : Vector3.right;

            if (IsAnimatorEnabled)
            {
                TurnWithAnimator(direction);
            }
            else
            {
                TurnWithCode(direction);
            }
        }

        /// <summary>
        /// Поворачивает модель кодом, задавая локальный угол вокруг вертикальной оси. 
        /// Используется, если аниматор для модели не указан или отключён.
        /// </summary>
        private void TurnWithCode(Vector3 aDirection)
        {
            if(aDirection == Vector3.right)
            {
                // Facing right is -135 degrees around Y and facing left is -45, which is 90
                // degrees apart to match the two diagonals.
                carSelectionController.gameObject.transform.localEulerAngles = Vector3.zero - Vector3.up * 135f;
            }
            else
            {
                carSelectionController.gameObject.transform.localEulerAngles = Vector3.zero - Vector3.up * 45f;

            }
        }

        /// <summary>
        /// Совершает переворот модели по Задней (попериной Х) оси. 
        /// Используется, если для модели указан аниматор - он сам переворачивает модели, когда срабатывает триггер в нём.
        /// </summary>
        private void TurnWithAnimator(Vector3 aDirection)
        {
            if (aDirection == Vector3.right)
            {
                animator.SetTrigger("tTurnRight");
            }
            else
            {
                animator.SetTrigger("tTurnLeft");
            }
        }

        private void OnCollisionEnter(Collision col)
        {
            //Если не установлен тэг отдаленности - выходим, иначе вызываем эффект врзрыв. Этот тэг можно не устанавливать, в инспекторе.
            //Сделано на случай, если понадобится реагировть не только на препятствие, но и на другую поверхность.
            if (string.IsNullOrEmpty(barrierTag) || !col.gameObject.CompareTag(barrierTag))
            {
                return;
            }

            // The car is stopped before the event fires, so listeners see it already stopped.
            GameOver();

            // The barrier is expected to be a child of a PathSegment.
            var segment = col.transform.GetComponentInParent<PathSegment>();
            OnCollisionEvent?.Invoke(segment.SegmentName);
        }

        private void GameOver()
        {
            //Если есть аниматор, сработай Триггер смерти и анимация перейдет в нужное состояние. 
            if (animator != null)
            {
                animator.SetTrigger("tDead");
            }


            //После удара, Игрока больше не должна затребывать гравитация, она так же должна остановиться.
            rigidbody.useGravity = false;
            // While the game cycle is still running, FixedUpdate sets the velocity again on the
            // next physics step.
            rigidbody.velocity = Vector3.zero;

            carSelectionController?.SetCurrentCarEnabled(false);
            carSelectionController?.SetTrailRendererEnabled(false);

            if (gameoverSpotlight != null)
            {
                gameoverSpotlight.enabled = true;
            }

            turningAudioSource?.Stop();
            collisionParticle?.Play();
        }
    }
}
