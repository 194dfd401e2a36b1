/*
 * Marks a track piece whose BoxCollider is a trigger and raises the static PassedEvent when a
 * playerTag object leaves it. Init runs from Awake and again from TrackManager after spawning; it
 * sets the trigger and fires the per-instance InitEvent. SegmentName joins segmentID and numberID,
 * so "A" and 3 give "A3".
 */
using UnityEngine;
using Dordevel.Utility;

[RequireComponent(typeof(BoxCollider))]
public class PathSegment : MonoBehaviour
{
    [Header("General settings")]
    [SerializeField]
    [TagSelector]
    private string playerTag = "Player";

    [Header("ID settings")]
    [SerializeField]
    private string segmentID;
    [SerializeField]
    private int numberID;

    BoxCollider collider;

    public static event SegmentEventHandler PassedEvent;
    public event SegmentEventHandler InitEvent;

    public int ID { get { return numberID; } set { numberID = value; } }
    public string SegmentName { get { return segmentID + numberID; } }

    private void Awake()
    {
        Init();
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag(playerTag))
            return;

        PassedEvent?.Invoke(this);
    }

    public void Init()
    {
        collider = GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.isTrigger = true;
        }

        InitEvent?.Invoke(this);
    }
}
