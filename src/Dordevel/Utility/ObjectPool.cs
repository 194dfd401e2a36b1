using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Dordevel.Utility
{
    /// <summary>
    /// Предоставляет возможность работать с пулом объектов. Подробнее: https://ru.wikipedia.org/wiki/%D0%9F%D1%83%D0%BB_%D0%BE%D0%B1%D1%8A%D0%B5%D0%BA%D1%82%D0%BE%D0%B2
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        [Tooltip("Первоначальный размер пула, создаваемого до запуска сцены")]
        [Header("General settings")]
        [SerializeField]
        private int poolSize = 10;
        [SerializeField]
        private GameObject prefabGameObject;
        [SerializeField]
        private Transform containerTransform;
        [Header("List")]
        [SerializeField]
        private List<GameObject> poolList;

        /// <summary>
        /// Awake falls back to this object's transform as the container before it builds the pool.
        /// </summary>
        void Awake()
        {
            if (containerTransform == null)
            {
                containerTransform = transform;
            }
            Init();
        }

        /// <summary>
        /// Virtual so a subclass can fill the pool differently. Calling it again replaces the list,
        /// and objects from the old list are no longer tracked.
        /// </summary>
        protected virtual void Init()
        {
            poolList = CreatePool(prefabGameObject, poolSize);
        }

        /// <summary>
        /// Создает список игровых объектов, размером poolSize, спавнит этот игровой объект до запуска сцены
        /// </summary>
        protected List<GameObject> CreatePool(GameObject prefab, int count)
        {
            List<GameObject> pool = new List<GameObject>();
            // A count of zero or less gives an empty list, and GetNewGameObject then creates
            // objects one at a time on demand.
            for (int i = 0; i < count; i++)
            {
                GameObject newGameObject = Object.Instantiate(prefab);
                newGameObject.SetActive(false);
                newGameObject.transform.SetParent(containerTransform);
                pool.Add(newGameObject);
            }

            return pool;
        }

        private GameObject GetActiveGameObject(List<GameObject> fromList, GameObject prefab)
        {
            // The first inactive object counts as free, so an object deactivated by any other code
            // is handed out again.
            GameObject result = fromList.FirstOrDefault(x => x.activeSelf == false);

            //если нужного объекта не было в пуле, создадим его и добавим в пул.
            if (result == default)
            {
                // The pool grows without limit: each request made while every object is active
                // adds one more object.
                result = Instantiate(prefab);
                fromList.Add(result);
            }

            result.SetActive(true);
            // Detached from the container so the object moves in world space. HideGameObject
            // parents it back when it is returned.
            result.transform.SetParent(null);

            return result;
        }

        /// <summary>
        /// Деактивирует выбранный игровой объект.
        /// </summary>
        /// <param name="goToHide"></param>
        public void HideGameObject(GameObject goToHide)
        {
            // Null is ignored, so returning an object twice or passing nothing has no effect.
            if (goToHide == null)
            {
                return;
            }

            goToHide.SetActive(false);
            goToHide.transform.SetParent(containerTransform);
        }

        /// <summary>
        /// Выдает игровой объект, из пула свободных(неактивных) объектов
        /// </summary>
        public GameObject GetNewGameObject()
        {
            // The pool is built lazily here in case a request arrives before this component's
            // Awake has run.
            if (poolList == null)
            {
                Init();
            }

            return GetActiveGameObject(poolList, prefabGameObject);
        }
    }
}
