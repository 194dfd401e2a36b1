/*
 * Builds a zigzag track from beat times. Init takes an array of time spikes and a BPM, clears the
 * old pieces, places one turn piece per spike, and then adds straight pieces that join each turn
 * to the point before it. Turns alternate between the back-right and back-left diagonals; each
 * sits after the previous one by a distance of the time gap times beats per second times
 * scaleMultiply. pathList collects every spawned piece so the next Init can destroy it.
 * SpawnStraightLinePrefabs needs the conjunctionsList filled by SpawnConjunctionPrefabs, and IDs
 * keep counting through both passes via lastSegmentID.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dordevel;

[System.Serializable]
public class TrackManager : MonoBehaviour
{
    private const float SLOT_STEP = 0.70710678118f; // 45 degree

    [Header("General settings")]
    [SerializeField]
    private Transform startTransform;
    [SerializeField]
    private Transform finishTransform;
    [SerializeField]
    private float scaleMultiply = 10.0f;
    [SerializeField]
    private int conjunctionsCount = 50;
    [SerializeField]
    private int trackBpm = 120;
    [SerializeField]
    private float longStraightSegmentLenght = 100.0f;

    [Header("Prefab settings")]
    [SerializeField]
    private GameObject turnLeftPrefab;
    [SerializeField]
    private GameObject turnRightPrefab;
    [SerializeField]
    private GameObject straightPrefab;

    [Header("Debug")]
    [SerializeField]
    private List<PathSegment> pathList;
    [SerializeField]
    private float[] timeSpikes;

    private Vector3 nextSpawnPosition;
    private Vector3 currentSpawnDirection;
    private int lastSegmentID;

    private List<PathSegment> conjunctionsList;
    private List<PathSegment> straightLinesList;

    public float[] TimeSpikes { get { return timeSpikes; } }

    public int SegmentsCount { get { return pathList.Count; } }

    /// <summary>
    /// 120 BPM gives 2 beats per second.
    /// </summary>
    private float BeatPerSeconds { get { return trackBpm / 60.0f; } }

    private void Awake()
    {
        // Pieces already under this object are adopted so Clear can remove them later.
        if ((pathList == null) || (pathList.Count == 0))
        {
            pathList = this.GetComponentsInChildren<PathSegment>().ToList();
        }
    }

    public void Init(float[] aArrayWithSpikes, int aBpmValue)
    {
        lastSegmentID = 0;

        timeSpikes = aArrayWithSpikes;
        trackBpm = aBpmValue;
        // One turn is made per spike, which replaces the serialized count.
        conjunctionsCount = aArrayWithSpikes.Length;

        if (Application.isEditor)
        {
            ClearInEditor();
        }
        else
        {
            Clear();
        }

        SpawnConjunctionPrefabs(aArrayWithSpikes);
        SpawnStraightLinePrefabs(conjunctionsList);
    }

    private void SpawnConjunctionPrefabs(float[] aTimeSpikes)
    {
        conjunctionsList = new List<PathSegment>();

        // The diagonal (1, 0, -1) has length √2, so actual distances are about 1.41 times the
        // computed scalar.
        currentSpawnDirection = Vector3.back + Vector3.right;
        var spawnStartPosition = startTransform.position;
        spawnStartPosition.y = 0.1f;
        // With a first spike at 1.5 s, 120 BPM and scaleMultiply 10, the first turn sits at 1.5 *
        // 2 * 10 = 30 times (1, 0, -1) from the start, at height 0.1.
        nextSpawnPosition = spawnStartPosition + currentSpawnDirection * aTimeSpikes[0] * BeatPerSeconds * scaleMultiply;

        for (int x = 1; x <= conjunctionsCount; x++)
        {
            // The prefab is chosen from the direction that arrives at this turn, before the
            // direction flips.
            var prefabCopy = GetConjunctionPrefab(currentSpawnDirection);
            var segment = prefabCopy.GetComponent<PathSegment>();
            segment.Init();
            segment.ID = lastSegmentID;

            prefabCopy.SetActive(true);

            prefabCopy.transform.SetParent(transform);
            prefabCopy.transform.position = nextSpawnPosition;

            conjunctionsList.Add(segment);

            currentSpawnDirection = GetNewDirection(currentSpawnDirection);
            // The last turn has no next spike, so nextSpawnPosition is left unchanged.
            if (x < conjunctionsCount)
            {
                // Spikes at 1.5 s and 2.0 s at 120 BPM and scale 10 put the next turn 0.5 * 2 * 10
                // = 10 times the new diagonal away.
                nextSpawnPosition = prefabCopy.transform.position + currentSpawnDirection * (aTimeSpikes[x] - aTimeSpikes[x - 1]) * BeatPerSeconds * scaleMultiply;
            }
            lastSegmentID++;
        }
    }

    private void SpawnStraightLinePrefabs(List<PathSegment> aConjunctionsList)
    {
        straightLinesList = new List<PathSegment>();

        var currentDirection = Vector3.zero;
        var currentPosition = startTransform.position;
        float length = 0;

        // When a GameState with a player start exists, the first straight begins
        // longStraightSegmentLenght diagonals behind that start; otherwise it begins at
        // startTransform.
        if (Singleton<GameState>.Instance != null && Singleton<GameState>.Instance.PlayerStartPosition != null)
        {
            currentPosition = Singleton<GameState>.Instance.PlayerStartPosition.position - (Vector3.back + Vector3.right) * longStraightSegmentLenght;
        }

        for (int x = 0; x < conjunctionsCount; x++)
        {
            // This vector points from the current turn back to the previous point; the piece is
            // placed at its midpoint.
            currentDirection = currentPosition - aConjunctionsList[x].transform.position;
            // Length is in prefab units, with one unit dropped when it is over 1. A gap of 30 *
            // (1, 0, -1) is 42.4 world units, which is 4.24 at scale 10 and 3.24 after the cut.
            length = currentDirection.magnitude / scaleMultiply;
            if (length > 1)
            {
                length -= 1;
            }

            var instance = Instantiate(straightPrefab);
            instance.SetActive(true);

            instance.transform.SetParent(transform);
            instance.transform.position = aConjunctionsList[x].transform.position + (currentDirection / 2);
            instance.transform.rotation = Quaternion.LookRotation((currentDirection).normalized);
            // The extra -90° yaw lines up the prefab's X axis, the one localScale stretches, with
            // the gap.
            instance.transform.eulerAngles = instance.transform.eulerAngles - Vector3.up * 90;
            instance.transform.localScale = (Vector3.right * length) + Vector3.up + Vector3.forward;

            var segment = instance.GetComponent<PathSegment>();
            segment.Init();
            segment.ID = lastSegmentID;
            straightLinesList.Add(segment);

            lastSegmentID++;
            currentPosition = aConjunctionsList[x].transform.position;
        }

        // Both lists go into pathList so the next Clear destroys turns and straights alike.
        pathList.AddRange(conjunctionsList);
        pathList.AddRange(straightLinesList);

        if (finishTransform == null)
            return;

        // The final straight continues from the last turn along a diagonal picked from that turn's
        // SegmentName: back-right if it contains "R", back-left otherwise.
        var lastConjunction = aConjunctionsList.Last();
        currentPosition = lastConjunction.gameObject.transform.position;
        if (lastConjunction.SegmentName.Contains("R"))
        {
            currentDirection = Vector3.back + Vector3.right;
        }
        else
        {
            currentDirection = Vector3.back + Vector3.left;
        }
        currentDirection *= longStraightSegmentLenght;

        length = currentDirection.magnitude / scaleMultiply;
        if (length > 1)
        {
            length -= 1;
        }

        var lastInstance = Instantiate(straightPrefab);
        lastInstance.SetActive(true);

        lastInstance.transform.SetParent(transform);
        lastInstance.transform.position = currentPosition + (currentDirection / 2);
        lastInstance.transform.rotation = Quaternion.LookRotation((currentDirection).normalized);
        lastInstance.transform.eulerAngles = lastInstance.transform.eulerAngles - Vector3.up * 90;
        lastInstance.transform.localScale = (Vector3.right * length) + Vector3.up + Vector3.forward;

        // The finish is placed at the middle of the last straight and given its rotation.
        finishTransform.transform.position = lastInstance.transform.position;
        finishTransform.transform.rotation = lastInstance.transform.rotation;

        // Only the helper lists are emptied; the pieces remain tracked in pathList.
        conjunctionsList.Clear();
        straightLinesList.Clear();
    }

    private void Clear()
    {
        if (pathList == null )
        {
            pathList = new List<PathSegment>();
        }

        foreach (var segment in pathList)
        {
            // Entries can already be destroyed, and Unity reports those as null, so they are
            // skipped.
            if (segment != null)
            {
                Destroy(segment.gameObject);
            }
        }

        pathList.Clear();
    }

    private void ClearInEditor()
    {
        var segments = GetComponentsInChildren<PathSegment>();

        foreach (var segment in segments)
        {
            DestroyImmediate(segment.gameObject);
        }

        if (pathList == null)
        {
            pathList = new List<PathSegment>();
        }
        else
        {
            pathList.Clear();
        }
    }

    /// <summary>
    /// Flips the sign of X on each call: a negative X gives back-right, and a positive or zero X
    /// gives back-left, with Z always -1.
    /// </summary>
    private Vector3 GetNewDirection(Vector3 aPreviousDirection)
    {
        var newDirection = Vector3.back;

        if (aPreviousDirection.x < 0)
        {
            newDirection = newDirection + Vector3.right;
        }
        else
        {
            newDirection = newDirection + Vector3.left;
        }

        return newDirection;
    }

    private GameObject GetConjunctionPrefab(Vector3 aCurrentDirection)
    {
        GameObject resultGameobject = null;
        // A turn reached while moving toward -X uses turnRightPrefab; any other direction uses
        // turnLeftPrefab.
        if (aCurrentDirection.x < 0)
        {
            resultGameobject = Instantiate(turnRightPrefab);
        }
        else
        {
            resultGameobject = Instantiate(turnLeftPrefab);
        }

        return resultGameobject;
    }
}
