/*
 * Turns pointer events on a UI object into click, double-click and long-press callbacks through a
 * small state machine. OnPointerDown enters POINTER_DOWN and records the time. Update, using real
 * time that ignores timeScale, promotes a held press to LONG_PRESSING and then fires repeats at a
 * fixed interval. OnPointerUp ends in a click or a long-press end depending on the state reached.
 * Get returns the object's existing listener or adds one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIEventListener : EventTrigger {

    public enum StateType
    {
        NONE,
        POINTER_DOWN,
        CLICK,
        LONG_PRESSING,
        LONG_PRESSING_END,
    }

    private StateType m_State;

    /// <summary>
    /// When false, a press never leaves POINTER_DOWN, so any release produces a click however long
    /// the press was held.
    /// </summary>
    public bool m_EnableLongPress = false;
    public float m_LongPressBeginTime = 0.5f;
    public float m_LongPressingTime = 0.1f;

    private float m_DoubleClickBeginTime = 0f;
    public float DoubleClickInterval = 0.1f;

    public float m_OnClickTime = -1f;

    private float m_PointerDownTime = 0f;
    private float m_PointerPressingTime = 0f;


    public delegate void VoidDelegate(GameObject obj);

    public VoidDelegate OnLongPressBegin = null;
    public VoidDelegate OnLongPressing = null;
    public VoidDelegate OnLongPressEnd = null;

    public VoidDelegate DoubleClick = null;
    public VoidDelegate OnClick = null;

    public VoidDelegate OnDown = null;

    public static UIEventListener Get(GameObject obj)
    {
        if (null == obj)
        {
            return null;
        }
        UIEventListener lis = obj.GetComponent<UIEventListener>();
        if (null == lis)
        {
            lis = obj.AddComponent<UIEventListener>();
        }
        return lis;
    }

    void Awake()
    {
        m_OnClickTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        switch (m_State)
        {
            case StateType.POINTER_DOWN:
            {
                if (m_EnableLongPress)
                {
                    // With the default 0.5, a press held longer than half a second fires
                    // OnLongPressBegin once; the repeats come from the next case.
                    if ((Time.realtimeSinceStartup - m_PointerDownTime) > m_LongPressBeginTime)
                    {
                        m_State = StateType.LONG_PRESSING;
                        if (null != OnLongPressBegin)
                        {
                            OnLongPressBegin(gameObject);
                        }
                    }
                }
                break;
            }
            case StateType.LONG_PRESSING:
            {
                // m_PointerPressingTime is not set on entering LONG_PRESSING. The first repeat
                // therefore fires as soon as the time kept from the last repeat is older than
                // m_LongPressingTime.
                if (m_EnableLongPress)
                {
                    // This compares against m_PointerPressingTime, which EmitOnLongPressing sets
                    // each time the interval elapses.
                    if ((Time.realtimeSinceStartup - m_PointerPressingTime) > m_LongPressingTime)
                    {
                        EmitOnLongPressing(gameObject);
                    }
                }
                break;
            }
            default:
            {
                break;
            }
        }
    }


    public override void OnPointerDown(PointerEventData eventData)
    {
        m_State = StateType.POINTER_DOWN;
        m_PointerDownTime = Time.realtimeSinceStartup;
        if (null != OnDown)
        {
            OnDown(gameObject);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // Once DoubleClick has a subscriber, it takes over every release: OnClick and
        // OnLongPressEnd are never raised, and the state resets to NONE.
        if (null != DoubleClick)
        {
            m_State = StateType.NONE;
            TryTriggerDoubleClick();
            return;
        }

        switch (m_State)
        {
            case StateType.POINTER_DOWN:
            {
                // A press released after long pressing ends in the next case instead, so a long
                // press never also counts as a click.
                m_State = StateType.CLICK;
                EmitOnClick();
                break;
            }
            case StateType.LONG_PRESSING:
            {
                m_State = StateType.LONG_PRESSING_END;
                if (null != OnLongPressEnd)
                {
                    OnLongPressEnd(gameObject);
                }
                break;
            }
        }
    }

    private void TryTriggerDoubleClick()
    {
        // Two releases less than DoubleClickInterval apart fire DoubleClick. A release at 10.00
        // stores the time, and one at 10.05 fires because 0.05 < 0.1.
        if (Time.realtimeSinceStartup - m_DoubleClickBeginTime < DoubleClickInterval)
        {
            EmitOnDoubleClick(gameObject);
        }
        else
        {
            m_DoubleClickBeginTime = Time.realtimeSinceStartup;
        }
    }

    private void EmitOnDoubleClick(GameObject obj)
    {
        // Clearing the stored time makes the next release start a new pair instead of pairing with
        // this one.
        m_DoubleClickBeginTime = 0f;
        if (null != DoubleClick)
        {
            DoubleClick(obj);
        }
    }

    private void EmitOnClick()
    {
        if (null != OnClick)
        {
            OnClick(gameObject);
        }
    }

    private void EmitOnLongPressing(GameObject obj)
    {
        // Stores the current time in m_PointerPressingTime, from which Update counts the next
        // interval.
        m_PointerPressingTime = Time.realtimeSinceStartup;
        if (null != OnLongPressing)
        {
            OnLongPressing(obj);
        }
    }
}
