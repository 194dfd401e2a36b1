using UnityEngine;

/// <summary>
/// Holds the desired frame cap; nothing in this class applies it.
/// </summary>
public class FpsLocker : MonoBehaviour
{
    [Header("General settings")]
    [SerializeField]
    private int targetValue = 30;
}
