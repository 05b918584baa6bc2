/*
 * Virtualized list inside a ScrollRect that gives a control only to items whose bounds overlap the
 * visible window. Each item's data, measured size, layout bound and bound control sit in four
 * index-aligned lists. Inserting or deleting measures, recomputes all bounds, resizes the content
 * and rebinds the visible run; scrolling and viewport resizes redo the last steps. Controls are
 * recycled from inactive children or taken from items outside the run before a new clone is made.
 * Init belongs before the first insert, since sizes are measured only at insertion.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ListView : UIBehaviour
{
    /// <summary>
    /// Picks the main axis and the end of the content where item 0 lands: top, bottom, left or
    /// right.
    /// </summary>
    public enum Direction
    {
        TopToBottom, //from top to bottom
        BottomToTop, //from bottom to top
        LeftToRight, //from left to right
        RightToLeft  //from right to left
    }

    public RectTransform prefab = null;

    /// <summary>
    /// Gap placed only between neighbouring items, never before the first or after the last.
    /// </summary>
    public float spacing = 0f;

    [SerializeField]
    private Direction direction;

    private RectTransform mRectTransform;
    private ScrollRect view;
    private Mask viewport;

    private Vector2 ViewSize;

    /// <summary>
    /// These four lists share indices and length; bounds are in content-local space with the origin
    /// at the content's bottom-left corner, and a null control means the item currently has none.
    /// </summary>
    private readonly List<object> itemsSource = new List<object>();
    private readonly List<float> itemsSpace = new List<float>();
    private readonly List<Rect> itemsBound = new List<Rect>();
    private readonly List<RectTransform> itemsControl = new List<RectTransform>();

    public RectOffset padding = new RectOffset();

    public Vector2 ViewportSize { get { return viewport.rectTransform.rect.size; } }
    public float ItemFixedHeight { get { return ViewportSize.y - padding.vertical; } }
    public float ItemFixedWidth { get { return ViewportSize.x - padding.horizontal; } }

    public bool IsDirectionVertical { get { return (direction == Direction.BottomToTop) || (direction == Direction.TopToBottom); } }
    public bool IsDirectionHorizontal { get { return (direction == Direction.LeftToRight) || (direction == Direction.RightToLeft); } }

    /// <summary>
    /// Optional callbacks from Init; when null, the prefab's ListViewItem script measures and binds
    /// instead.
    /// </summary>
    System.Func<ListView, object, float> itemSizeFitter = null;
    System.Action<RectTransform, object> itemBinding = null;

    /// <summary>
    /// Needs a ScrollRect above and a Mask on the direct parent; otherwise the lookups return null
    /// and the next call on them throws.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        InitComponent();
        InitDirection();
    }

    private void InitComponent()
    {
        mRectTransform = transform as RectTransform;
        view = GetComponentInParent<ScrollRect>();
        view.onValueChanged.AddListener(RefreshView);
        viewport = mRectTransform.parent.GetComponent<Mask>();
        // The added ListViewPort calls RefreshItemsLayout whenever the viewport's rect changes
        // size.
        viewport.gameObject.AddComponent<ListViewPort>();
    }

    /// <summary>
    /// Anchors the content to one edge and puts the pivot there, so resizing it along the main axis
    /// keeps that edge fixed; scrolling is limited to the main axis.
    /// </summary>
    private void InitDirection()
    {
        mRectTransform.anchoredPosition = Vector2.zero;
        switch (direction)
        {
            case Direction.TopToBottom:
                mRectTransform.anchorMin = new Vector2(0, 0);
                mRectTransform.anchorMax = new Vector2(1, 0);
                mRectTransform.pivot = new Vector2(0, 0);
                view.horizontal = false;
                view.vertical = true;
                break;
            case Direction.BottomToTop:
                mRectTransform.anchorMin = new Vector2(0, 1);
                mRectTransform.anchorMax = new Vector2(1, 1);
                mRectTransform.pivot = new Vector2(0, 1);
                view.horizontal = false;
                view.vertical = true;
                break;
            case Direction.LeftToRight:
                mRectTransform.anchorMin = new Vector2(1, 0);
                mRectTransform.anchorMax = new Vector2(1, 1);
                mRectTransform.pivot = new Vector2(1, 1);
                view.horizontal = true;
                view.vertical = false;
                break;
            case Direction.RightToLeft:
                mRectTransform.anchorMin = new Vector2(0, 0);
                mRectTransform.anchorMax = new Vector2(0, 1);
                mRectTransform.pivot = new Vector2(0, 1);
                view.horizontal = true;
                view.vertical = false;
                break;
        }
    }

    /// <summary>
    /// Set these before adding items: sizes are computed at insertion only, so items added earlier
    /// keep their old sizes.
    /// </summary>
    public void Init(System.Func<ListView, object, float> sizeFitter, System.Action<RectTransform, object> binding)
    {
        itemSizeFitter = sizeFitter;
        itemBinding = binding;
    }

    /// <summary>
    /// Size along the main axis, tried in order: the fitter, the prefab's ListViewItem given the
    /// cross-axis size, then the prefab's own height or width.
    /// </summary>
    private float GetItemSpace(object itemSource)
    {
        if (itemSizeFitter != null)
        {
            return itemSizeFitter(this, itemSource);
        }
        else
        {
            var itemScript = prefab.GetComponent<ListViewItem>();

            if (itemScript != null)
            {
                return IsDirectionVertical ?
                    itemScript.GetPreferredHeight(itemSource, ItemFixedWidth) :
                    itemScript.GetPreferredWidth(itemSource, ItemFixedHeight);
            }
            else
            {
                var rect = prefab.rect;
                return IsDirectionVertical ?
                rect.height :
                rect.width;
            }
        }
    }

    /// <summary>
    /// Valid indices run 0..Count; the control slot starts null and the bound is filled by the
    /// layout pass right after.
    /// </summary>
    public void InsertItem(int index, object itemSource)
    {
        itemsSource.Insert(index, itemSource);
        itemsSpace.Insert(index, GetItemSpace(itemSource));
        itemsBound.Insert(index, Rect.zero);
        itemsControl.Insert(index, null);

        RefreshItemsSourceBound();
        RefreshView(view.normalizedPosition);
    }

    public void AddItem(object data)
    {
        InsertItem(itemsSource.Count, data);
    }

    public void DeleteItem(int index)
    {
        // An index outside 0..Count-1 throws from the first RemoveAt before any list changes.
        itemsSource.RemoveAt(index);
        itemsSpace.RemoveAt(index);
        itemsBound.RemoveAt(index);
        if(itemsControl[index] != null)
        {
            // Deactivation hands the control back to GetFreeItemControl for the next item needing
            // one.
            itemsControl[index].gameObject.SetActive(false);
        }
        itemsControl.RemoveAt(index);

        RefreshItemsSourceBound();
        RefreshView(view.normalizedPosition);
    }

    public bool DeleteItem(object data)
    {
        var index = FindItemIndex(data);
        if (index != -1)
        {
            DeleteItem(index);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares references, not values, so a boxed number or an equal but separate string is not
    /// found; with duplicates the last index wins because the scan runs backward.
    /// </summary>
    public int FindItemIndex(object itemSource)
    {
        for (int i = itemsSource.Count - 1; i >= 0; i--)
        {
            if (itemsSource[i] == itemSource)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Lays items out from padding.bottom or padding.left. Example, BottomToTop with bottom and top
    /// padding 5, spacing 2 and sizes 30 and 40: item 0 gets y 5, item 1 gets y 37, and the content
    /// height becomes 82.
    /// </summary>
    private void RefreshItemsSourceBound()
    {
        var vSize = ViewportSize;
        float offset;
        float fWidth;
        Rect bound = Rect.zero;

        switch (direction)
        {
            case Direction.TopToBottom://最顶部的列表项与Point.Y重叠

                fWidth = vSize.x - padding.left - padding.right;
                offset = padding.bottom;
                // Walks from the last item so item 0 gets the highest y; the same sizes give item
                // 1 y 5 and item 0 y 47. RightToLeft below is reversed the same way.
                for (int i = itemsSource.Count - 1; i >= 0; i--)
                {
                    bound.x = padding.left;
                    bound.y = offset;
                    bound.width = fWidth;
                    bound.height = itemsSpace[i];
                    itemsBound[i] = bound;

                    offset += itemsSpace[i];
                    if (i != 0 && spacing != 0)
                    {
                        offset += spacing;
                    }
                }

                offset += padding.top;
                ViewSize = new Vector2(ViewportSize.x, offset);
                break;

            case Direction.BottomToTop://最底部的列表项与Point.Y重叠
                fWidth = vSize.x - padding.left - padding.right;
                offset = padding.bottom;
                for (int i = 0; i < itemsSource.Count; i++)
                {
                    if (i != 0 && spacing != 0)
                    {
                        offset += spacing;
                    }

                    bound.x = padding.left;
                    bound.y = offset;
                    bound.width = fWidth;
                    bound.height = itemsSpace[i];
                    itemsBound[i] = bound;

                    offset += itemsSpace[i];
                }

                offset += padding.top;
                ViewSize = new Vector2(ViewportSize.x, offset);

                break;
            case Direction.LeftToRight://最左边的列表项与Point.X重叠
                fWidth = vSize.y - padding.top - padding.bottom;
                offset = padding.left;

                for (int i = 0; i < itemsSource.Count; i++)
                {
                    if (i != 0 && spacing != 0)
                    {
                        offset += spacing;
                    }

                    bound.x = offset;
                    bound.y = padding.bottom; ;
                    bound.width = itemsSpace[i];
                    bound.height = fWidth;
                    itemsBound[i] = bound;

                    offset += itemsSpace[i];
                }

                offset += padding.right;
                ViewSize = new Vector2(offset, ViewportSize.y);
                break;

            case Direction.RightToLeft://最右边的列表项与Point.X重叠
                fWidth = vSize.y - padding.top - padding.bottom;
                offset = padding.left;

                for (int i = itemsSource.Count - 1; i >= 0; i--)
                {
                    bound.x = offset;
                    bound.y = padding.bottom;
                    bound.width = itemsSpace[i];
                    bound.height = fWidth;
                    itemsBound[i] = bound;

                    offset += itemsSpace[i];
                    if (i != 0 && spacing != 0)
                    {
                        offset += spacing;
                    }
                }

                offset += padding.right;
                ViewSize = new Vector2(offset, ViewportSize.y);
                break;
        }
    }

    /// <summary>
    /// Positions the control from its bound, then binds data unless the control already serves this
    /// index. Example: content 400x1000 and bound (10, 20, 380, 50) give center (200, 45) and
    /// anchored position (0, -455), since controls are anchored at the content center.
    /// </summary>
    void BindItemControl(RectTransform ic, int itemIndex, bool bForceBindingData = false)
    {
        var itemSource = itemsSource[itemIndex];
        var bound = itemsBound[itemIndex];

        Vector2 position = bound.center - mRectTransform.rect.size * 0.5f;
        if (ic.anchoredPosition != position)
            ic.anchoredPosition = position;
        if (ic.sizeDelta != bound.size)
            ic.sizeDelta = bound.size;

        // A control already holding this index keeps its data; passing true runs the binding
        // anyway.
        if (!bForceBindingData && (itemsControl[itemIndex] == ic))
            return;
        itemsControl[itemIndex] = ic;

        if (itemBinding == null)
        {
            var itemScript = ic.GetComponent<ListViewItem>();
            if (itemScript != null)
            {
                itemScript.BindingData(itemSource);
            }
        }
        else
        {
            itemBinding(ic, itemSource);
        }
    }

    public RectTransform GetItemControl(int itemIndex)
    {
        return itemsControl[itemIndex];
    }

    /// <summary>
    /// Clones are centered on the content so BindItemControl's center-relative positions hold.
    /// </summary>
    RectTransform CreatNewItemControl()
    {
        var item = Object.Instantiate(prefab, mRectTransform, false);
        item.pivot = new Vector2(0.5f, 0.5f);
        item.anchorMin = new Vector2(0.5f, 0.5f);
        item.anchorMax = new Vector2(0.5f, 0.5f);
        return item;
    }

    /// <summary>
    /// Deactivates active children that no item references, making them available to
    /// GetFreeItemControl.
    /// </summary>
    public void CollectFreeItemControl()
    {
        for (int i = mRectTransform.childCount - 1; i >= 0; i--)
        {
            var rt = mRectTransform.GetChild(i) as RectTransform;
            if (rt.gameObject.activeSelf && !itemsControl.Contains(rt))
            {
                rt.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reactivates and returns the last inactive child; null when every child is active.
    /// </summary>
    RectTransform GetFreeItemControl()
    {
        for (int i = mRectTransform.childCount - 1; i >= 0; i--)
        {
            var rt = mRectTransform.GetChild(i);
            if (!rt.gameObject.activeSelf)
            {
                rt.gameObject.SetActive(true);
                return rt as RectTransform;
            }
        }
        return null;
    }

    /// <summary>
    /// 从begin起的count个索引中摘取一个控件
    /// </summary>
    RectTransform PickItemControl(int begin, int count)
    {
        // Scans count slots from begin, wrapping past the end, clears the first slot holding a
        // control and returns that control.
        int max = itemsSource.Count;

        for (int i = 0; i < count; i++)
        {
            int index = begin + i;
            if (index >= max)
            {
                index = index - max;
            }
            var ic = itemsControl[index];
            if (ic != null)
            {
                itemsControl[index] = null;
                return ic;
            }
        }
        return null;
    }

    void ShowAllItems()
    {
        for (int i = 0; i < itemsControl.Count; i++)
        {
            var ic = itemsControl[i];
            if (ic == null)
            {
                ic = GetFreeItemControl();
            }

            if (ic == null)
            {
                ic = CreatNewItemControl();
            }
            BindItemControl(ic, i);
        }
    }

    /// <summary>
    /// Each visible item keeps its own control, or else takes an inactive child, then one taken
    /// from an item outside the run, then a new clone. Controls of items outside the run stay where
    /// they are unless taken.
    /// </summary>
    void ShowAreaItems(int begin, int count)
    {
        RangeInt area = new RangeInt(begin, count);
        int end = begin + count; //区域是[begin,end)
        // Example: 10 items with begin 3 and count 4 give end 7 and freePick 6, so PickItemControl
        // checks indices 7, 8, 9, 0, 1, 2, every index outside the run.
        int freePick = itemsSource.Count - count; //其余区域的缓存大小

        for (int i = 0; i < count; i++)
        {
            int index = begin + i;
            var ic = itemsControl[index];

            if (ic == null)
            {
                ic = GetFreeItemControl();
            }

            if (ic == null)
            {
                ic = PickItemControl(end, freePick);
            }

            if (ic == null)
            {
                ic = CreatNewItemControl();
            }

            BindItemControl(ic, index);
        }
    }

    /// <summary>
    /// Resizes the content to ViewSize, turns the scroll position into a window in content space
    /// and shows the first run of items overlapping it.
    /// </summary>
    void RefreshView(Vector2 p)
    {
        var rect = this.mRectTransform.rect;

        var curSize = rect.size;

        if (curSize.x != ViewSize.x)
        {
            this.mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ViewSize.x);
        }

        if (curSize.y != ViewSize.y)
        {
            this.mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ViewSize.y);
        }

        var viewsize = ViewportSize;
        // Example: content height 1000, viewport 300 and p.y 0.5 give scroll room 700, offset 350
        // and a window from y 350 to 650; content smaller than the viewport gives offset 0.
        var viewSpace = Vector2.Max(Vector2.zero, ViewSize - viewsize);
        Vector2 currentOffset = new Vector2(viewSpace.x * Mathf.Clamp01(p.x), viewSpace.y * Mathf.Clamp01(p.y));

        var currentBound = new Rect(currentOffset, viewsize);

        int start = -1;
        int count = 0;

        // Bounds follow index order along the axis, so overlapping items form one run and the scan
        // stops at the first miss after it; edges that only touch do not count as overlapping.
        for (int i = 0; i < itemsSource.Count; i++)
        {
            if (itemsBound[i].Overlaps(currentBound))
            {
                if (start == -1)
                    start = i;
                count++;
            }
            else if (start != -1)
            {
                break;
            }
        }

        // With nothing overlapping, start stays -1 and count 0, and no item is bound.
        ShowAreaItems(start, count);
    }

    /// <summary>
    /// Repositions every item that has a control using the current bounds; data is not rebound
    /// because each control already serves its index.
    /// </summary>
    public void RebindItemsControl()
    {
        for (int index = itemsSource.Count - 1; index >= 0; index--)
        {
            if (itemsControl[index] != null)
            {
                BindItemControl(itemsControl[index], index);
            }
        }
    }

    /// <summary>
    /// Recomputes bounds from the stored sizes and redraws at the current scroll position; items
    /// are not re-measured.
    /// </summary>
    public void RefreshItemsLayout()
    {
        RefreshItemsSourceBound();
        RefreshView(view.normalizedPosition);
    }
}
