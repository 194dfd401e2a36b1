// Stand-in for the DordevelAds component of the ad SDK, a service that is not rebuilt here: each event
// it is sent writes one line to the log.
using UnityEngine;

public class DordevelAds : MonoBehaviour
{
    public void SendEvent(params string[] values)
    {
        Debug.Log("DordevelAds.SendEvent: " + string.Join(", ", values));
    }
}
