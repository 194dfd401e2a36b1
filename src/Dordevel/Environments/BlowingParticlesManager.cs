using System.Collections.Generic;
using UnityEngine;
using Dordevel.Utility;

namespace Dordevel.Environments
{
    /// <summary>
    /// Представляет менеджер для управления эффектами, которые запускаются при подборе 
    /// коллектора очков. Нужен для того, чтобы при подборе коллектора(звезды), запускался эффект взрыва блестяшек в том месте, гда подобрали звезду.
    /// </summary>
    [RequireComponent(typeof(ObjectPool))]
    public class BlowingParticlesManager : MonoBehaviour
    {
        private ObjectPool objectPool;

        [Header("Debug info:  ")]
        [SerializeField]
        private List<ParticleSystem> activeParticlesList;

        private ObjectPool ObjectPool
        {
            get
            {
                if (objectPool == null)
                {
                    objectPool = GetComponent<ObjectPool>();
                }

                return objectPool;
            }
        }

        /// <summary>
        /// Метод Инциницализации, который можно запустить до запуска сцены.
        /// </summary>
        public void Init()
        {
            Clear();
        }

        void OnEnable()
        {
            StarCollectible.PickedUpEvent += StarCollectible_PickedUpEvent;
        }

        void OnDisable()
        {
            StarCollectible.PickedUpEvent -= StarCollectible_PickedUpEvent;
        }

        /// <summary>
        /// LateUpdate runs after the pickup handlers in Update and physics, so an effect started
        /// this frame is already playing when it is checked.
        /// </summary>
        void LateUpdate()
        {
            //Прячем эффекты, которые уже сыграли свои партиклы.
            ClearExpired();
        }

        private void StarCollectible_PickedUpEvent(object sender)
        {
            var senderStar = (StarCollectible)sender;
            if(senderStar == null)
            {
                return;
            }

            // The pool may hand back an effect that is already in the list, so one effect can
            // appear there more than once.
            var newGO = ObjectPool.GetNewGameObject();
            var particles = newGO.GetComponent<ParticleSystem>();

            newGO.transform.SetParent(null);
            newGO.transform.position = senderStar.transform.position;
            newGO.transform.rotation = Quaternion.identity;

            //Добавили эффект в список тех, что были в нашей сцене, чтобы потом можно было сбросить их значения.
            activeParticlesList.Add(particles);
            particles.Play();
        }

        /// <summary>
        /// Останавливает и возвращает в пул все эффекты, чтобы они не создавались и удалялись каждый раз, когда игрок подбирает звезду. 
        /// </summary>
        public void Clear()
        {
            if (activeParticlesList == null)
            {
                activeParticlesList = new List<ParticleSystem>();
            } 

            // Hidden effects stay in the list and are stopped and hidden again on every call.
            foreach (var go in activeParticlesList)
            {
                go.Stop();
                ObjectPool.HideGameObject(go.gameObject);
            }
        }

        /// <summary>
        /// Очищает эфекты взрывов, которые уже сыиграли свои партиклы.
        /// </summary>
        private void ClearExpired()
        {
            // Every tracked effect is checked each frame, including ones that were already
            // returned to the pool.
            foreach(var particleSystem in activeParticlesList)
            {
                // A finished effect, or one stopped before it started, goes back to the pool.
                if (particleSystem.isPlaying == false)
                {
                    ObjectPool.HideGameObject(particleSystem.gameObject);
                }
            }
        }
    }
}
