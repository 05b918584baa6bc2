/*
 * Routes uGUI pointer, selection and drag events on one GameObject to delegate fields that callers
 * set. Get fetches or adds the component and can store a Cache array. For most events, a cached
 * variant that receives that array takes precedence over the plain delegate when both Cache and
 * that variant are set. Each click feeds both a single-click dispatch and a time-based
 * double-click check, which share firstClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TeldeRia.Util;

/// <summary>
/// 用于监听ugui事件
/// </summary>
public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public delegate void VoidDelegateCache(GameObject go, object[] cache);
    public VoidDelegateCache onClickCa;

    public VoidDelegate onDoubleClick;
    public delegate void DragDelegate(GameObject go, PointerEventData ed);

    public VoidDelegateCache onDoubleClickCa;
    public VoidDelegate onDown;
    public VoidDelegateCache onDownCa;
    public VoidDelegate onEnter;
    public VoidDelegateCache onEnterCa;
    public VoidDelegate onExit;
    public VoidDelegateCache onExitCa;
    public VoidDelegate onUp;
    public VoidDelegateCache onUpCa;
    public DragDelegate onUpExt;

    public VoidDelegate onSelect;
    public VoidDelegateCache onSelectCa;

    public VoidDelegate onUpdateSelect;
    public VoidDelegateCache onUpdateSelectCa;

    public DragDelegate onBeginDrag;
    public DragDelegate onDrag;
    public DragDelegate onEndDrag;

    public DragDelegate onDownExt;

    /// <summary>
    /// Passed to every ...Ca callback and set through Get.
    /// </summary>
    [HideInInspector]
    public object[] Cache;

    long firstClick = 0;
    /// <summary>
    /// The longest gap between two clicks, in GetCorrectLocalTimeTick units, that still counts as a
    /// double click.
    /// </summary>
    long clickBuffer = 1 * 1000;

    /// <summary>
    /// Reuses an existing listener, so repeated calls share the same delegates; a null caches
    /// leaves any earlier Cache in place.
    /// </summary>
    static public EventTriggerListener Get(GameObject go, object[] caches = null)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }

        if (caches != null)
        {
            listener.Cache = caches;
        }

        return listener;
    }

    /// <summary>
    /// These overrides skip the base EventTrigger calls, so entries in its Inspector triggers list
    /// do not run for these events.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        SingleClick();
        DoubleClick();
    }

    void SingleClick()
    {
        // The cached callback needs both Cache and onClickCa; otherwise the plain onClick runs if
        // it is set.
        if (Cache != null && onClickCa != null)
        {
            onClickCa(gameObject, Cache);
        }
        else if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    void DoubleClick()
    {
        long temp = TimeManager.GetCorrectLocalTimeTick();

        if (Cache != null && onDoubleClickCa != null)
        {
            // Example: firstClick starts at 0. A click at tick 5000 gives 5000 > 1000, so it only
            // records 5000. A click at 5600 gives a gap of 600, within the buffer, so it fires the
            // callback.
            if (temp - firstClick > clickBuffer)
            {
                firstClick = temp;
            }
            else
            {
                onDoubleClickCa(gameObject, Cache);
            }
        }
        else if (onDoubleClick != null)
        {
            if (temp - firstClick > clickBuffer)
            {
                firstClick = temp;
            }
            else
            {
                onDoubleClick(gameObject);
            }
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (Cache != null && onDownCa != null)
        {
            onDownCa(gameObject, Cache);
            // Returning here means onDownExt does not run when the cached down callback handled
            // the event; onDownExt runs after onDown, or when neither down callback is set.
            return;
        }
        else if (onDown != null)
        {
            onDown(gameObject);
        }

        if (onDownExt != null)
        {
            onDownExt(gameObject, eventData);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (Cache != null && onEnterCa != null)
        {
            onEnterCa(gameObject, Cache);
        }
        else if (onEnter != null)
        {
            onEnter(gameObject);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (Cache != null && onExitCa != null)
        {
            onExitCa(gameObject, Cache);
        }
        else if (onExit != null)
        {
            onExit(gameObject);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (Cache != null && onUpCa != null)
        {
            onUpCa(gameObject, Cache);
            // As in OnPointerDown, onUpExt is skipped once onUpCa has run.
            return;
        }
        else if (onUp != null)
        {
            onUp(gameObject);
        }

        if (onUpExt != null)
        {
            onUpExt(gameObject, eventData);
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (Cache != null && onSelectCa != null)
        {
            onSelectCa(gameObject, Cache);
        }
        else if (onSelect != null)
        {
            onSelect(gameObject);
        }
    }

    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (Cache != null && onUpdateSelectCa != null)
        {
            onUpdateSelectCa(gameObject, Cache);
        }
        else if (onUpdateSelect != null)
        {
            onUpdateSelect(gameObject);
        }
    }

    /// <summary>
    /// Drag callbacks take the raw event data and ignore Cache.
    /// </summary>
    public override void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag(gameObject, eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null) onBeginDrag(gameObject, eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null) onEndDrag(gameObject, eventData);
    }
}
