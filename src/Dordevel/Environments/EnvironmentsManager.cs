/*
 * Builds a row of environment segments from a start point and recycles them as the player passes
 * them. Init runs each time the main menu is shown: it removes the previous segments, then
 * instantiates totalCount copies of the prefab, each one segment depth further along -Z, and
 * subscribes to each one's PassedEvent. ReplaceObject queues the segments that report a pass; once
 * respawnAfterCount are waiting, it moves the oldest to nextSpawnPosition, so the row keeps
 * growing forward. nextSpawnPosition and spawnStep are shared by both methods, so Init has to run
 * before any replacement.
 */
using System.Collections.Generic;
using UnityEngine;
using Dordevel.UserInterface;
using Dordevel.Utility;

namespace Dordevel.Environments
{
    [RequireComponent(typeof(Object))]
    public class EnvironmentsManager : MonoBehaviour
    {
        [Header("Generator settings")]
        [SerializeField]
        private Transform startTransform;

        [Header("General settings")]
        [SerializeField] private int respawnAfterCount = 5;
        [SerializeField] private int totalCount = 10;

        [Header("Prefab settings")]
        [SerializeField]
        private GameObject planePrefab;

        [Header("Debug")]
        [SerializeField]
        private List<EnvironmentSegment> environmentsList;

        private Vector3 spawnStep;
        /// <summary>
        /// Position for the next created or recycled segment; each placement advances it by that
        /// segment's BoundsSize.z along Vector3.back.
        /// </summary>
        private Vector3 nextSpawnPosition;
        /// <summary>
        /// Passed segments waiting to be moved forward, oldest first.
        /// </summary>
        private Queue<EnvironmentSegment> replaceQueue;

        private ObjectPool objectPool;

        private void Awake()
        {
            replaceQueue = new Queue<EnvironmentSegment>();
        }

        private void OnEnable()
        {
            MainUiController.OnShowMainMenuEvent += MainUiController_OnShowMainMenuEvent;
        }

        private void OnDisable()
        {
            MainUiController.OnShowMainMenuEvent -= MainUiController_OnShowMainMenuEvent;
        }

        private void MainUiController_OnShowMainMenuEvent(object aSender)
        {
            Init();
        }

        public void Init()
        {
            // In the editor, children are found in the hierarchy and destroyed at once; at
            // runtime, the tracked list is destroyed with Destroy.
            if (Application.isEditor)
            {
                ClearInEditor();
            }
            else
            {
                Clear();
            }

            nextSpawnPosition = startTransform.position;

            for (int x = 0; x < totalCount; x++)
            {
                GameObject planeObject = Instantiate(planePrefab);
                planeObject.SetActive(true);

                planeObject.transform.SetParent(transform);
                planeObject.transform.position = nextSpawnPosition;
                planeObject.transform.rotation = Quaternion.identity;

                var segment = planeObject.GetComponent<EnvironmentSegment>();
                segment.PassedEvent += ReplaceObject;

                spawnStep = segment.BoundsSize;
                // With BoundsSize.z of 20 and a start at z = 0, segments land at z = 0, -20, -40
                // and so on.
                nextSpawnPosition = (planeObject.transform.position + Vector3.back * spawnStep.z);

                environmentsList.Add(segment);
            }
        }

        public void ReplaceObject(object aSender)
        {
            var participant = (EnvironmentSegment)aSender;

            // A segment already waiting is ignored, so repeated triggers can't queue it twice.
            if (participant == null || replaceQueue.Contains(participant))
                return;

            replaceQueue.Enqueue(participant);

            // Only one segment leaves per call, so after the first move the queue keeps
            // respawnAfterCount - 1 segments waiting.
            if (replaceQueue.Count >= respawnAfterCount)
            {
                var replacedObject = replaceQueue.Dequeue();
                spawnStep = replacedObject.BoundsSize;
                replacedObject.transform.position = nextSpawnPosition;
                // Uses the moved segment's own depth, so segments of different sizes still line up
                // end to end.
                nextSpawnPosition += Vector3.back * spawnStep.z;
            }
        }

        private void Clear()
        {
            if (environmentsList == null)
            {
                environmentsList = new List<EnvironmentSegment>();
            }

            if (replaceQueue == null)
            {
                replaceQueue = new Queue<EnvironmentSegment>();
            }

            foreach (var segment in environmentsList)
            {
                Destroy(segment.gameObject);
            }

            replaceQueue.Clear();
            environmentsList.Clear();
        }

        private void ClearInEditor()
        {
            var segments = GetComponentsInChildren<EnvironmentSegment>();

            foreach (var segment in segments)
            {
                DestroyImmediate(segment.gameObject);
            }

            replaceQueue?.Clear();

            if (environmentsList == null)
            {
                environmentsList = new List<EnvironmentSegment>();
            }
            else
            {
                environmentsList.Clear();
            }
        }
    }
}
