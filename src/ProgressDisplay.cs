/*
 * Shows level progress as a whole percentage on a TextMeshPro, read from GameState each
 * LateUpdate. A value of 42.6 shows as 43%, and the text stays at 0% while no GameState instance
 * exists.
 */
using TMPro;
using UnityEngine;
using Dordevel;

[RequireComponent(typeof(TextMeshPro))]
public class ProgressDisplay : MonoBehaviour
{
    private TextMeshPro textMesh;

    private void Awake()
    {
        textMesh = GetComponent<TextMeshPro>();
        textMesh.text = "0%";
    }

    private void LateUpdate()
    {
        if (Singleton<GameState>.Instance == null)
            return;

        textMesh.text = string.Format("{0}%", Mathf.RoundToInt(Singleton<GameState>.Instance.LevelProgressInPercentage));
    }
}
