using UnityEngine;

/// <summary>
/// Sizes a scroll view's content to hold a number of rows (or columns, when not vertical) of the
/// size set on the prefab, so the list scrolls exactly over its items.
/// </summary>
public class ContentComponent : MonoBehaviour
{
    public float cellSize = 100f;
    public float spacing;
    public bool vertical = true;

    public void UpdateWidthOrHeightAccordingNum(int num)
    {
        RectTransform rect = (RectTransform)transform;
        float size = num > 0 ? num * cellSize + (num - 1) * spacing : 0f;
        rect.sizeDelta = vertical ? new Vector2(rect.sizeDelta.x, size) : new Vector2(size, rect.sizeDelta.y);
    }
}
