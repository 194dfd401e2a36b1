/*
 * Moves a ScrollRect's content to a position computed from the viewport's and a child's local
 * positions, to bring that child into view.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ScrollRectExtensions
{
    public static Vector2 GetSnapToPositionToBringChildIntoView(this ScrollRect instance, RectTransform child)
    {
        RectTransform viewRect = (RectTransform) instance.transform;
        // Layout is rebuilt first so the local positions read below are current.
        Canvas.ForceUpdateCanvases();
        Vector2 viewLocalPosition = instance.viewport.localPosition;
        Vector2 childLocalPosition = child.localPosition;
        // Example: viewport at (0,0) and child at (0,-300) give (0,300), shifting the content up
        // by 300.
        Vector2 result = new Vector2(
            0 - (viewLocalPosition.x + childLocalPosition.x),
            0 - (viewLocalPosition.y + childLocalPosition.y)
        );
        return result;
    }

    public static void SetItemAsActive(this ScrollRect instance, RectTransform itemRect)
    {
        instance.content.localPosition = GetSnapToPositionToBringChildIntoView(instance, itemRect);
    }
}
