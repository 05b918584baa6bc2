using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pages a horizontal ScrollRect on the same object one item at a time. The pages are listItem
/// when the owner fills it, else the children of the content.
/// </summary>
public class ScrollRectHelper : MonoBehaviour
{
    public List<GameObject> listItem = new List<GameObject>();
    private int page;

    private int PageCount
    {
        get
        {
            ScrollRect scroll = GetComponent<ScrollRect>();
            return listItem.Count > 0 ? listItem.Count : (scroll.content != null ? scroll.content.childCount : 0);
        }
    }

    public void BtnLeftGo()
    {
        setMiddleContent(page - 1);
    }

    public void BtnRightGo()
    {
        setMiddleContent(page + 1);
    }

    public void reset()
    {
        setMiddleContent(0);
    }

    /// <summary>Scrolls to the page at index, clamped to the pages there are.</summary>
    public void setMiddleContent(int index)
    {
        int count = PageCount;
        page = Mathf.Clamp(index, 0, Mathf.Max(count - 1, 0));
        GetComponent<ScrollRect>().horizontalNormalizedPosition = count > 1 ? (float)page / (count - 1) : 0f;
    }
}
