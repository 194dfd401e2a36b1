/*
 * Places one collectible from a prefab under a chosen transform when the spawner wakes, and
 * replaces it on each game restart. collectibleGameObject holds only the latest instance, and that
 * is the object the restart handler destroys before it spawns a new one.
 */
using UnityEngine;
using Dordevel.Utility;

namespace Dordevel.Environments
{
    /// <summary>
    /// Описывает спавнер Фиксированных коллекторов (Обычные звезды)
    /// </summary>
    [RequireComponent(typeof(PathSegment))]
    public class CollectibleSpawner : MonoBehaviour
    {
        [Header("General settings")]
        [SerializeField]
        private Transform collectibleTransform;

        [Header("Collectible settings")]
        [SerializeField]
        private GameObject prefabGO;

        [Header("Debug info: ")]
        [SerializeField]
        private GameObject collectibleGameObject;

        void Awake()
        {
            TryToSpawn();
            // Subscribes to a static event in Awake and unsubscribes in OnDestroy, so a destroyed
            // spawner no longer handles restarts.
            GameState.RestartGameProccessEvent += GameState_RestartGameProccessEvent;
        }

        void OnDestroy()
        {
            GameState.RestartGameProccessEvent -= GameState_RestartGameProccessEvent;
        }

        /// <summary>
        /// Removal has to come before spawning, because TryToSpawn overwrites collectibleGameObject
        /// and the old instance would then no longer be reachable for destruction.
        /// </summary>
        private void GameState_RestartGameProccessEvent(object aSender)
        {
            RemovePrevious();
            TryToSpawn();
        }

        public void TryToSpawn()
        {
            collectibleGameObject = Instantiate(prefabGO);
            collectibleGameObject.transform.SetParent(collectibleTransform);

            // These local values are set after parenting, so the collectible sits exactly on
            // collectibleTransform with its rotation and unit scale, whatever the prefab's own
            // transform held.
            collectibleGameObject.transform.localPosition = Vector3.zero;
            collectibleGameObject.transform.localRotation = Quaternion.identity;
            collectibleGameObject.transform.localScale = Vector3.one;
        }

        private void RemovePrevious()
        {
            if (collectibleGameObject != null)
            {
                Destroy(collectibleGameObject);
            }
        }
    }
}
