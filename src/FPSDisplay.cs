using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only holds settings and fields; no drawing or timing code is in this class.
/// </summary>
public class FPSDisplay : MonoBehaviour
{
    [SerializeField]
    private Color textColor = Color.green;

    string _text;
    Stopwatch _stopwatch;
    float _delta;
}
