/*
 * Drives a horizontal carousel of cards spaced m_Width apart inside a ScrollRect. During a drag,
 * UpdateScale resizes and shifts each visible card by its distance from the viewport centre. On
 * release, getTargetPosX picks a snap index, and Update glides the content there at a speed that
 * grows with the drag length. Cards near full scale get their Body canvas drawn above
 * defaultSortingOrder, and cards off screen have Body hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TeldeRia.Common.Manager;
using UnityEngine.EventSystems;

public class FubenScrollHelper : MonoBehaviour ,IDragHandler, IBeginDragHandler, IEndDragHandler {
    private float _startDragPos;
    private bool _isMove;
    private bool _gotoLeft;
    private float _targetX;
    private float _scaleFactor;

	private ScrollRect _scrollRect;
	/// <summary>
	/// Vertical shift of a card's first child at full closeness to the centre; with -174, the
	/// centred card's child moves to y = -174.
	/// </summary>
	private float _fHigh = -174;

	public float m_moveSpeed = 400;
	public float m_halfView = 445;
	public float m_Width = 246;
	public float m_maxScale = 1.0f;
	public float m_minScale = 0.8f;

    public float m_sensitivity = 1f;
    public float _dragLength;

    private List<Transform> _childs;

	private int defaultSortingOrder;

	private bool isOverrideSortingEnable = true;

    void Awake () 
    {
		if (null == _scrollRect)
		{
			_scrollRect = transform.GetComponent<ScrollRect>();
		}

        _scaleFactor = m_maxScale - m_minScale;

        float viewWidth = MainGame.currentMainGame.UICamera.rectTransform().rect.width;
        // The inspector value is replaced by half the free width minus a 5-unit margin. A
        // 1136-wide view with 246-wide cards gives 440, and 55 more come off when the IsIphoneX
        // flag is set.
        m_halfView = (viewWidth - m_Width) * 0.5f - 5.0f;

		if(MainGame.IsIphoneX)
		{
			m_halfView -= 55;
		}

    }

    public void OnDrag(PointerEventData eventData)
    {
        UpdateScale();
        // Dragging stops any running glide in Update.
        _isMove = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _startDragPos = _scrollRect.content.localPosition.x;
        _isMove = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _isMove = true;
        // _gotoLeft is true when the content's x grew during the drag, that is, when the content
        // moved right.
        _gotoLeft = _startDragPos < _scrollRect.content.localPosition.x;
        _dragLength = System.Math.Abs(_startDragPos - _scrollRect.content.localPosition.x);
        _targetX = getTargetPosX();
    }

    void Update () {
        if (!_isMove) { return; }

        Vector3 tmp = _scrollRect.content.localPosition;
        float cur = tmp.x;

        if (cur == _targetX)
        {
            _isMove = false;
            return;
        }
        float targetX;
        if (cur > _targetX)
        {
            // Speed scales with drag length: on 246-wide cards, a 246-unit drag glides at 400
            // units/s and a 492-unit drag at 800. The step is clamped so it never passes _targetX.
            cur -= m_moveSpeed * (_dragLength / m_Width) * Time.deltaTime;
            targetX = cur > _targetX ? cur : _targetX;
        }
        else
        {
            cur += m_moveSpeed * (_dragLength / m_Width) * Time.deltaTime;
            targetX = cur < _targetX ? cur : _targetX;
        }

        _scrollRect.content.localPosition = new Vector3(targetX, 0, 0);
        UpdateScale();
    }

    public void UpdateScale()
    {
        if (_scrollRect == null)
        {
            return;
        }

        GetInViewPortChilds(ref _childs);
        setInViewPortScales(_childs);
    }

    public void SetTargetPosByIndex(int index)
    {
        index = Mathf.Clamp(index, 0, DataTableManager.Get<ConfigFuBen>().hero_count - 1);
        // The snap x for a card is m_halfView - index * m_Width; with 440 and 246, index 2 gives
        // -52.
        float targetX = -(index * m_Width - m_halfView);
        _targetX = targetX;
        // With no drag yet and none set by the caller, the distance sets the glide speed.
        if (_dragLength == 0)
            _dragLength = Mathf.Abs(_scrollRect.content.localPosition.x - targetX);
        _isMove = true;
    }

    public void SetInitPosByIndex(int index)
    {
        index = Mathf.Clamp(index, 0, DataTableManager.Get<ConfigFuBen>().hero_count - 1);
        float targetX = -(index * m_Width - m_halfView);
        // Jumps straight there with no glide; _isMove is left as it was.
        _scrollRect.content.localPosition = new Vector3(targetX, 0, 0);

        UpdateScale();

        _targetX = targetX;
    }

    private float getTargetPosX()
    {
        float index = 0;
        float localX = _scrollRect.content.localPosition.x;
        if (localX < 0)
        {
            localX -= m_halfView;
        }
        else if (localX > m_halfView)
        {
            localX = 0;
        }
        else
        {
            localX = m_halfView - localX;
        }

        localX = Mathf.Abs(localX);
        // Every branch gives m_halfView - x, or 0 once x passes m_halfView, so index is the card
        // whose snap x is the nearest one at or above the current x.
        index = (int)(localX / m_Width);
        // Each full card width dragged adds one card, times m_sensitivity, in the drag's
        // direction. For example, ending at x = -100 after a 100-unit leftward drag gives index 2,
        // plus 1, plus 0, which is 3, and a target of -298.
        if (_gotoLeft)
        {
            index -= (int)(_dragLength / m_Width) * m_sensitivity;
        }
        else
        {
            index += 1;
            index += (int)(_dragLength / m_Width) * m_sensitivity;
        }

        index = Mathf.Clamp(index, 0, DataTableManager.Get<ConfigFuBen>().hero_count - 1);
        return -(index * m_Width - m_halfView);
    }

    private void setInViewPortScales(List<Transform> childs)
    {
        if (childs == null || childs.Count == 0)
        {
            return;
        }

        for (int i = 0; i < childs.Count; i++)
        {
            RectTransform childRectTrans = childs[i] as RectTransform;
            float scale = getChildScale(_scrollRect.viewport, childRectTrans);

			childRectTrans.GetChild(0).localScale = Vector3.one * scale;
			childRectTrans.GetChild(0).localPosition = getChildHight(_scrollRect.viewport, childRectTrans);

			if (isOverrideSortingEnable)
			{
				// Cards within 0.05 of m_maxScale (0.95 and up with the defaults) draw their Body
				// canvas one order above defaultSortingOrder; the rest drop the override.
				if (scale >= m_maxScale - 0.05)
				{
					childRectTrans.Find("Body").GetComponent<Canvas>().overrideSorting = true;
					childRectTrans.Find("Body").GetComponent<Canvas>().sortingOrder = defaultSortingOrder+1;

				}
				else
				{
					childRectTrans.Find("Body").GetComponent<Canvas>().overrideSorting = false;
				}
			}
        }
    }

    public void SetItemScale(Transform item)
    {
        if (item == null) { return; }
        float scale = getChildScale(_scrollRect.viewport, item as RectTransform);
		item.GetChild(0).localScale = Vector3.one * scale;
    }

    public void GetInViewPortChilds(ref List<Transform> childs)
    {
        if (childs == null)
        {
            childs = new List<Transform>();
        }
        else
        {
            childs.Clear();
        }

        if (_scrollRect.content == null || _scrollRect.content.childCount == 0)
        {
            return;
        }

        for (int i = 0; i < _scrollRect.content.childCount; i++)
        {
            RectTransform item = _scrollRect.content.GetChild(i) as RectTransform;
            Transform Body = item.Find("Body");
			// Off-screen cards have Body deactivated and are left out of the list, so they are
			// neither drawn nor scaled.
			if (checkInViewPort(_scrollRect.viewport, item))
			{
				childs.Add(item);
				if (Body != null)
				{
					Body.gameObject.SetActive(true);
				}
				continue;
			}
			if (Body != null)
			{
				Body.gameObject.SetActive(false);
			}
        }
    }

    private bool checkInViewPort(RectTransform viewPort, RectTransform target)
    {
        if (viewPort == null || target == null)
        {
            return false;
        }

        float diff = getDiff(target);
        bool res = false;
        // A card is visible while its x relative to the viewport lies within half a card of the
        // edges: with a 1136-wide viewport and 246-wide cards, -123 < diff < 1259.
        res = (diff + m_Width * 0.5f) > 0 && diff < (viewPort.rect.width + m_Width * 0.5f);
        return res;
    }
				
    private float getDiff(RectTransform target)
    {
        if (target == null)
        {
            return -1000;
        }

        float res = 0;
        res = target.localPosition.x + _scrollRect.content.localPosition.x;
        return res;
    }

    private float getChildScale(RectTransform viewPort, RectTransform target)
    {
        float diff = getDiff(target);
        float maxDiff = viewPort.rect.width * 0.5f;
        // Closeness is 1 at the viewport centre, falls to 0 at either edge and goes negative
        // beyond them. With half-width 568, a diff of 284 gives 0.5, which is scale 0.9 on the 0.8
        // to 1.0 defaults.
        float lerp = 1 - Mathf.Abs(maxDiff - diff) / maxDiff;
        lerp = m_minScale + _scaleFactor * lerp;
        lerp = Mathf.Clamp(lerp, m_minScale, m_maxScale);
        return lerp;
    }

    private Vector3 getChildHight(RectTransform viewPort, RectTransform target)
    {
        float diff = getDiff(target);
        float maxDiff;
        maxDiff = viewPort.rect.width * 0.5f;

        float lerp = 1 - Mathf.Abs(maxDiff - diff) / maxDiff;
        // Uses the same closeness times _fHigh, clamped between 0 and _fHigh: a diff of 284 out of
        // 568 gives -87.
        lerp = _fHigh * lerp;
        if (_fHigh > 0)
        {
            lerp = Mathf.Clamp(lerp, 0, _fHigh);
        }
        else
        {
            lerp = Mathf.Clamp(lerp, _fHigh, 0);
        }

        Vector3 vtr3New = new Vector3(0, lerp, 0);

		return vtr3New;
    }

	public void SetDefaultSortingOrder(int order)
	{
		defaultSortingOrder = order;
		isOverrideSortingEnable = true;
		UpdateScale();
	}

	public void EnableOverrideSorting()
	{
		isOverrideSortingEnable = true;
		// Works on _childs from the last UpdateScale and judges each card by its current child
		// scale instead of recomputing it.
		for (int i = 0; i < _childs.Count; ++i)
		{
			if (_childs[i].GetChild(0).localScale.x >= m_maxScale - 0.05)
			{
				_childs[i].Find("Body").GetComponent<Canvas>().overrideSorting = true;
				_childs[i].Find("Body").GetComponent<Canvas>().sortingOrder = defaultSortingOrder+1;

			}
			else
			{
				_childs[i].Find("Body").GetComponent<Canvas>().overrideSorting = false;
			}
		}
	}

	public void DisableOverrideSorting()
	{
		isOverrideSortingEnable = false;
		for( int i=0; i<_childs.Count; ++i)
		{
			_childs[i].Find("Body").GetComponent<Canvas>().overrideSorting = false;
		}
	}
}
