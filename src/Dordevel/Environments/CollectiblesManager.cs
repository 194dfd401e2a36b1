using System.Collections.Generic;
using UnityEngine;
using Dordevel.Utility;

namespace Dordevel.Environments
{
    /// <summary>
    /// Представляет Менеджер для управления коллекторами очков, поскольку их количество ограниченно, чтобы не создавать лишний GarbageCollector, после прохождения еогового сегмента, его коллекторы мы переносит в пул объектов и затем, по желанию, перемещаем в следующие сегменты .
    /// </summary>
    [RequireComponent(typeof(ObjectPool))]
    public class CollectiblesManager : MonoBehaviour
    {
        [Header("Debug info")]
        [SerializeField]
        private List<GameObject> spawnedCollectiblesList;

        private ObjectPool objectPool;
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
        /// The list is created before Init, because Clear iterates over it.
        /// </summary>
        void Awake()
        {
            spawnedCollectiblesList = new List<GameObject>();
            Init();
        }

        /// <summary>
        /// Метод нужен для инициализации до сборки всей сцены, чтобы убрать все лишние объекты, которые могли остаться в спавне.
        /// </summary>
        public void Init()
        {
            Clear();
        }

        void OnEnable()
        {
            // Every star pickup is routed here, including stars this manager never spawned.
            StarCollectible.PickedUpEvent += MarkAsCollected;
        }

        void OnDisable()
        {
            StarCollectible.PickedUpEvent -= MarkAsCollected;
        }

        /// <summary>
        /// Возвращает игровой объект новый (не является дубликатом)
        /// </summary>
        /// <returns>Игровой объект</returns>
        public GameObject GetCollectibleObject()
        {
            var newObj = ObjectPool.GetNewGameObject();
            // The pool reuses objects, so this check keeps a reused object from being tracked
            // twice.
            if (!spawnedCollectiblesList.Contains(newObj))
            {
                spawnedCollectiblesList.Add(newObj);
            }

            return newObj;
        }

        /// <summary>
        /// Перемещает коллектор в пул объектов, в случае, если это коллектор, которым управляет этот менеджер, и если он был ранее добавлен в наш пул 
        /// </summary>
        /// <param name="anObject">Коллектор очков</param>
        public void MarkAsCollected(object anObject)
        {
            var newCollector = (StarCollectible)anObject;
            // A sender of another type makes the cast throw before this check is reached.
            if (anObject == null)
            {
                return;
            }

            if (spawnedCollectiblesList.Contains(newCollector.gameObject))
            {
                spawnedCollectiblesList.Remove(newCollector.gameObject);
            }

            // The star is returned to the pool even when it was not tracked by this manager.
            ObjectPool.HideGameObject(newCollector.gameObject);
        }

        /// <summary>
        /// Убирает с поля видимости все коллекторы. Можно использовать для Рестарта или связывать какими-то механиками
        /// </summary>
        private void Clear()
        {
            // Tracked items are hidden but stay in the list, so the same items are hidden again on
            // the next Clear.
            foreach (var item in spawnedCollectiblesList)
            {
                ObjectPool.HideGameObject(item);
            }
        }
    }
}
