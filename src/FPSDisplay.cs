using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the frames per second on the UI Text of its object.
/// </summary>
public class FPSDisplay : MonoBehaviour
{
    [SerializeField]
    private Color textColor = Color.green;

    string _text;
    Stopwatch _stopwatch;
    float _delta;

    private Text label;

    void Awake()
    {
        label = GetComponent<Text>();
        _stopwatch = Stopwatch.StartNew();
    }

    void Update()
    {
        // Each frame moves the smoothed frame time a tenth of the way toward the last one.
        float frameTime = (float)_stopwatch.Elapsed.TotalSeconds;
        _stopwatch.Restart();
        _delta += (frameTime - _delta) * 0.1f;

        _text = string.Format("{0:0.} fps", 1.0f / _delta);
        label.text = _text;
        label.color = textColor;
    }
}
