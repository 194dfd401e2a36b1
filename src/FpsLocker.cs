using UnityEngine;

/// <summary>
/// Applies the desired frame cap when it wakes.
/// </summary>
public class FpsLocker : MonoBehaviour
{
    [Header("General settings")]
    [SerializeField]
    private int targetValue = 30;

    void Awake()
    {
        Application.targetFrameRate = targetValue;
    }
}
