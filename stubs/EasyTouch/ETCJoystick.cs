// Stand-in for EasyTouch Controls' joystick: dragging moves the thumb within the joystick's radius and reports the axis;
// the arrow keys held push it as its axes' keys do.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ETCJoystick : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IPointerUpHandler
{
    [System.Serializable] public class OnMoveStartHandler : UnityEvent { }
    [System.Serializable] public class OnMoveHandler : UnityEvent<Vector2> { }
    [System.Serializable] public class OnMoveEndHandler : UnityEvent { }

    public RectTransform thumb;
    public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();
    Vector2 pressedAt;
    bool moving, keyed;

    public void OnPointerDown(PointerEventData eventData) { pressedAt = eventData.position; }

    public void OnBeginDrag(PointerEventData eventData)
    {
        moving = true;
        onMoveStart.Invoke();
    }

    // The axis is the thumb's offset over the radius (half the joystick's width), each part in -1..1.
    public void OnDrag(PointerEventData eventData)
    {
        var rt = transform as RectTransform;
        float radius = Mathf.Max(rt != null ? rt.sizeDelta.x / 2f : 0f, 1f);
        Vector2 offset = Vector2.ClampMagnitude(eventData.position - pressedAt, radius);
        if (thumb != null) thumb.anchoredPosition = offset;
        onMove.Invoke(offset / radius);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (thumb != null) thumb.anchoredPosition = Vector2.zero;
        if (!moving) return;
        moving = false;
        onMoveEnd.Invoke();
    }

    // Held arrow keys start the move, report the axis each frame and end it on release.
    void Update()
    {
        Vector2 keys = new Vector2((Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f),
            (Input.GetKey(KeyCode.UpArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.DownArrow) ? 1f : 0f));
        if (keys != Vector2.zero)
        {
            if (!moving)
            {
                moving = keyed = true;
                onMoveStart.Invoke();
            }
            onMove.Invoke(keys.normalized);
        }
        else if (keyed)
        {
            moving = keyed = false;
            onMoveEnd.Invoke();
        }
    }
}
