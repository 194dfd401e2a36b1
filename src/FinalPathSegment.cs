/*
 * Makes its collider a trigger and raises the static PassedEvent, with itself as sender, when an
 * object tagged playerTag enters. Because the event is static, subscribers hear every instance
 * without holding a reference.
 */
using UnityEngine;
using Dordevel.Utility;

[RequireComponent(typeof(Collider))]
public class FinalPathSegment : MonoBehaviour
{
    [Header("General settings")]
    [SerializeField]
    [TagSelector]
    private string playerTag = "Player";

    private Collider collider;

    public static event SegmentEventHandler PassedEvent;

    private void Awake()
    {
        collider = GetComponent<Collider>();
        if (collider != null)
        {
            collider.isTrigger = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag(playerTag))
            return;

        PassedEvent?.Invoke(this);
    }
}
