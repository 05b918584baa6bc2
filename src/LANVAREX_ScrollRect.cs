/*
 * Extends ScrollRect with extra events. Every value change is forwarded to onValueChanged2, and
 * OnBeginDragEvent and OnEndDragEvent fire after the base drag handling, always with Vector2.zero.
 * When useScrollBetter is set, child 0 of content is treated as fixed. It is left out of
 * childsCount and of the show/hide loops in addSorting, removeSorting and sorting, which keep only
 * the first maxNum children after it active. When useScrollBetter is off, those three methods do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class LANVAREX_ScrollRect : ScrollRect
{
    public bool useScrollBetter = false;
    private RectTransform contentRect;
    private bool isFlag = false;
    public ScrollRectEvent onValueChanged2 = new ScrollRectEvent();
    /// <summary>
    /// With useScrollBetter on, the fixed child at index 0 is not counted. For example, 8 children
    /// report 7.
    /// </summary>
    public int childsCount
    {
        get
        {
            if (!useScrollBetter)
            {
                return this.content.childCount;
            }
            else
            {
                return this.content.childCount - 1;
            }
        }
    }
    /// <summary>
    /// Number of children after index 0 that addSorting and sorting keep active.
    /// </summary>
    private int maxNum = 6;
    public ScrollRectEvent OnBeginDragEvent = new ScrollRectEvent();
    public ScrollRectEvent OnEndDragEvent = new ScrollRectEvent();

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (OnBeginDragEvent != null)
        {
            OnBeginDragEvent.Invoke(Vector2.zero);
        }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (OnEndDragEvent != null)
        {
            OnEndDragEvent.Invoke(Vector2.zero);
        }
    }
    protected override void Awake()
    {
        // Every value change is forwarded to onValueChanged2, whether or not useScrollBetter is
        // set.
        onValueChanged.AddListener((Vector2 vct) =>
        {
            onValueChanged2.Invoke(vct);
            if (!useScrollBetter)
            {
                return;
            }
        });
    }
    float sumdelta;
    void onScrolling()
    {

    }

    /// <summary>
    /// Moves obj to index 1, just after the fixed child, then keeps indices 1 to 6 active and hides
    /// the rest before scrolling to the top. Example: with 9 children, 1 to 6 are shown and 7 and 8
    /// are hidden.
    /// </summary>
    public void addSorting(GameObject obj)
    {
        if (!useScrollBetter)
        {
            return;
        }
        obj.transform.SetSiblingIndex(1);
        for (int i = 1; i < this.content.childCount; i++)
        {
            GameObject tmp = this.content.transform.GetChild(i).gameObject;
            if (i <= maxNum)
            {
                tmp.SetActive(true);
            }
            else
            {
                tmp.SetActive(false);
            }
        }
        this.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Keeps one more child active than sorting does: indices 1 to 7.
    /// </summary>
    public void removeSorting()
    {
        if (!useScrollBetter)
        {
            return;
        }

        for (int i = 1; i < this.content.childCount; i++)
        {
            GameObject tmp = this.content.transform.GetChild(i).gameObject;

            if (i <= maxNum + 1)
            {
                tmp.SetActive(true);
            }
            else
            {
                tmp.SetActive(false);
            }
        }
    }

    public void sorting()
    {
        if (!useScrollBetter)
        {
            return;
        }

        for (int i = 1; i < this.content.childCount; i++)
        {
            GameObject tmp = this.content.transform.GetChild(i).gameObject;

            if (i <= maxNum)
            {
                tmp.SetActive(true);
            }
            else
            {
                tmp.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Scrolls back to the top first. Destroy takes effect at the end of the frame, so the content
    /// still has its children until then.
    /// </summary>
    public void DestroyChildren()
    {
        this.verticalNormalizedPosition = 1;
        if (useScrollBetter)
        {
            destroyAllChilds(this.content);
        }
        else
        {
            // The children are destroyed at the end of the frame; DetachChildren empties the content now.
            destroyAllChilds(this.content);
            this.content.DetachChildren();
        }
    }
    /// <summary>
    /// The count is read once before the loop. Destroy is deferred, so GetChild(i) still sees the
    /// same order of children during the loop.
    /// </summary>
    void destroyAllChilds(Transform parentTran)
    {
        int count = parentTran.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject.Destroy(parentTran.GetChild(i).gameObject);
        }
    }

}
