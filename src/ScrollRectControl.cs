using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Picker wheel on a vertical ScrollRect of equal cells, the first at the top. InitCells scrolls
/// to a cell and reports it; when a drag ends the wheel settles on the nearest cell and reports
/// that one.
/// </summary>
public class ScrollRectControl : MonoBehaviour, IEndDragHandler
{
    private Action<int> onCell;
    private int cellCount;

    public void InitCells(Action<int> callBack, int count, int startIndex = 0)
    {
        onCell = callBack;
        cellCount = count;
        ShowCell(startIndex);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ShowCell(Mathf.RoundToInt((1f - GetComponent<ScrollRect>().verticalNormalizedPosition) * (cellCount - 1)));
    }

    private void ShowCell(int index)
    {
        index = Mathf.Clamp(index, 0, Mathf.Max(cellCount - 1, 0));
        GetComponent<ScrollRect>().verticalNormalizedPosition = cellCount > 1 ? 1f - (float)index / (cellCount - 1) : 1f;
        if (onCell != null)
        {
            onCell(index);
        }
    }
}
