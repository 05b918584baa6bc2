using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 活动界面的子类ScrollView，用于各类事件map
/// </summary>
public class ActivityScheduleScrollView : ScrollRect
{
    /// <summary>
    /// 事件定义
    /// </summary>
    public delegate void OnScrollEvents(PointerEventData eventData);

    /// <summary>
    /// 捕获拖拽开始的事件，用于标签页按钮的显示隐藏
    /// </summary>
    public OnScrollEvents evtOnBeginDrag;

    /// <summary>
    /// 捕获拖拽item的事件，用于计算点击按钮偏移值
    /// </summary>
    public OnScrollEvents evtOnDrag;

    /// <summary>
    /// 捕获拖拽结束的事件，用于标签页按钮的显示隐藏
    /// </summary>
    public OnScrollEvents evtOnEndDrag;

    /// <summary>
    /// 覆写拖拽开始
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        // The base handler runs first so the scroll position is current before listeners see the
        // event.
        base.OnBeginDrag(eventData);
        if (null != this.evtOnBeginDrag)
        {
            this.evtOnBeginDrag(eventData);
        }
    }

    /// <summary>
    /// 覆写拖拽item
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (null != this.evtOnDrag)
        {
            this.evtOnDrag(eventData);
        }
    }

    /// <summary>
    /// 覆写拖拽结束
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (null != this.evtOnEndDrag)
        {
            this.evtOnEndDrag(eventData);
        }
    }
}
