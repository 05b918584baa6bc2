/*
 * Shows m_Arrow while the vertical ScrollRect on the same object has not reached its bottom. It
 * hides the arrow at the bottom, and also when the content is shorter than the viewport. A drag
 * end or Refresh sets hasDrag, and LateUpdate re-evaluates once the scroll velocity has dropped to
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectDragArrowHelper : MonoBehaviour,IEndDragHandler
{
    public Transform m_Arrow;
    private ScrollRect _scroll;
    private bool hasDrag;
    private float m_minVertical = 0.01f;

    void Start()
    {
        _scroll = transform.GetComponent<ScrollRect>();
    }

    public void Refresh()
    {
        hasDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        hasDrag = true;
        refreshState();
    }

    void LateUpdate()
    {
        Rect contentRect = _scroll.content.rect;

        if (contentRect.height < _scroll.viewport.rect.height)
        {
            if (m_Arrow.gameObject.activeInHierarchy)
            {
                m_Arrow.gameObject.SetActive(false);
            }
            return;
        }
        if (hasDrag && _scroll.velocity == Vector2.zero)
        {
            refreshState();
            hasDrag = false;
        }
    }
    
    private void refreshState()
    {
        // A verticalNormalizedPosition of 0 is the bottom, so the arrow hides within 1% of it.
        if (_scroll.verticalNormalizedPosition <= m_minVertical)
        {
            m_Arrow.gameObject.SetActive(false);
        }
        else
        {
            m_Arrow.gameObject.SetActive(true);
        }
    }
}
