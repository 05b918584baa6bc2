using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One puzzle piece of PintuView: the player drags it, and dropped near its finish spot (or
/// placed by the view's idle hint) it snaps in, stops its hand hint and counts as finished.
/// </summary>
public class ptBlock : MonoBehaviour, IDragHandler, IEndDragHandler
{
    private const float snapDistance = 50f;

    public PintuView parentView;
    public Vector3 finishPos;
    private Sequence handSeq;
    private Image hand;

    public bool IsFinish { get; private set; }

    public void Init(Sequence seq, Image handObj)
    {
        handSeq = seq;
        hand = handObj;
        IsFinish = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IsFinish)
        {
            return;
        }
        parentView.LastOperationTime = 0;
        transform.localPosition += (Vector3)eventData.delta;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsFinish && Vector3.Distance(transform.localPosition, finishPos) <= snapDistance)
        {
            OnFinish();
        }
    }

    public void OnFinish()
    {
        if (IsFinish)
        {
            return;
        }
        IsFinish = true;
        transform.localPosition = finishPos;
        if (handSeq != null)
        {
            handSeq.Kill();
        }
        if (hand != null)
        {
            hand.gameObject.SetActive(false);
        }
        parentView.finishNums++;
    }
}
