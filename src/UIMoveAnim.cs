/*
 * Plays a staggered entrance for one child among its siblings. SetOrderAndTypeThenPlay hides the
 * item through a CanvasGroup and starts PlayAnim. After two frames, PlayAnim hands off to
 * LateUpdate, which records the laid-out position, takes the item out of layout and shifts it away
 * by its width (or offs) plus 20. The coroutine then tweens the item back with an order-based
 * delay while fading it in. Items whose order is above the static maxOrder skip the animation. The
 * item at the last index refreshes the parent's fitter, ends every sibling and invokes the
 * callback.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class UIMoveAnim : MonoBehaviour
{
    public delegate void delegateOnAnimDone();
    /// <summary>
    /// Shared by every instance. A value of -1 turns the animation off entirely.
    /// </summary>
    public static int maxOrder = 10;

    private bool bStart = false;
    private int order;
    private float delay = 0;
    private UIMoveType moveTpye;
    private Vector3 vOriginAndDestination = Vector3.zero;
    private CanvasGroup canvasG;

    /// <summary>
    /// Invoked through DynamicInvoke with no arguments, so the delegate must take no parameters.
    /// </summary>
    private Delegate onAnimDone;
    private int offset;
    private float calcTime = 0;

    private bool bHasCanvasGroup = false;
    private bool bHasLayoutElement = false;

    /// <summary>
    /// od packs two values: 3.25 gives order 3 and a delay of 0.25 × 10 = 2.5 seconds.
    /// </summary>
    public void SetOrderAndTypeThenPlay(float od, UIMoveType umt, Delegate onDone = null, int offs = 0)
    {
        // Stopping by name only affects coroutines started by name, which is how PlayAnim is
        // started below.
        StopCoroutine("PlayAnim");
        this.bStart = false;
        LeanTween.cancel(this.gameObject);

        delay = od - (int)od;
        delay *= 10;
        order = (int)od;
        moveTpye = umt;
        offset = offs;
        onAnimDone = onDone;

        // Clears the layout ignore flag and the alpha left by an earlier run before hiding the
        // item again.
        SelfEnd(true);

        // AnimEnd runs at once. Because maxOrder is -1, it invokes the callback, provided the item
        // has a parent.
        if (maxOrder == -1)
        {
            AnimEnd();
            return;
        }

        hideFirst();
        if (this.gameObject.activeInHierarchy)
        {
            this.StartCoroutine("PlayAnim");
        }
    }
    void OnDisable()
    {
        SelfEnd();
    }

    void hideFirst()
    {
        if (order > maxOrder)
        {
            return;
        }
        canvasG = this.GetComponent<CanvasGroup>();
        if (null == canvasG)
        {
            canvasG = this.gameObject.AddComponent<CanvasGroup>();
        }
        else
        {
            bHasCanvasGroup = true;
        }
        canvasG.alpha = 0;
    }
    //延时播放
    IEnumerator PlayAnim()
    {
        WaitForSeconds waitSec001 = new WaitForSeconds(0.01f);
        WaitForSeconds waitSec002 = new WaitForSeconds(0.02f * order);

        // Two frames pass before the handoff, so the position LateUpdate records comes after those
        // frames' layout.
        yield return null;
        yield return null;

        // LateUpdate clears bStart after offsetting the item, which releases this loop.
        bStart = true;
        while (bStart)
        {
            yield return null;
        }

        //超出最大排序，不做动画，但立即显示；
        if (order > maxOrder)
        {
            switch (moveTpye)
            {
                case UIMoveType.leftToRight:
                case UIMoveType.rightToLeft:
                case UIMoveType.upToDown:
                case UIMoveType.downToUp:
                    yield return new WaitForSeconds(0.3f);
                    break;
                default:
                    break;
            }
            AnimEnd();
            yield break;
        }
        switch (moveTpye)
        {
            case UIMoveType.leftToRight:
            case UIMoveType.rightToLeft:
            case UIMoveType.upToDown:
            case UIMoveType.downToUp:
                {
                    // Geometric series 0.1 × (1 − 0.8^order) / 0.2: order 0 gives 0, order 1 gives
                    // 0.1 and order 2 gives 0.18. Large orders approach 0.5, so later items start
                    // closer together.
                    float currentDelay = 0.1f * (float)(1d - System.Math.Pow(0.8, order)) / (1 - 0.8f);

                    // The tween and the fade wait for the same start delay. Estimated time ignores
                    // Time.timeScale.
                    LeanTween.moveLocal(this.gameObject, vOriginAndDestination, calcTime)
                        .setUseEstimatedTime(true)
                        .setEase(LeanTweenType.easeInOutSine)
                        .setDelay(currentDelay + 0.1f + delay);

                    yield return new WaitForSeconds(currentDelay + 0.1f + delay);

                    // Fades in 11 steps from 0.0 to 1.0 with at least 0.01 s, and at least one
                    // frame, per step.
                    for (int i01 = 0; i01 <= 10; ++i01)
                    {
                        canvasG.alpha = (float)i01 / 10;
                        yield return waitSec001;
                    }

                    // Waits out the rest of the move before AnimEnd. calcTime is at least 0.2, so
                    // this wait is at least 0.1 s.
                    yield return new WaitForSeconds(calcTime - 0.1f);
                }
                break;
            case UIMoveType.mainSkill:
                // Lasts 0.2 + 0.1 × order, so order 3 gives 0.5 s. Each fade step waits 0.02 ×
                // order seconds.
                LeanTween.moveLocalX(this.gameObject, vOriginAndDestination.x, 0.2f + 0.05f * order * 2)
                    .setUseEstimatedTime(true)
                    .setEase(LeanTweenType.easeInOutBack);
                for (int i02 = 0; i02 <= 10; ++i02)
                {
                    canvasG.alpha = (float)i02 / 10;
                    yield return waitSec002;
                }
                yield return new WaitForSeconds(0.4f);
                break;
            default:
                break;
        }

        AnimEnd();
    }

    void LateUpdate()
    {
        if (bStart)
        {
            bStart = false;

            // The position after layout becomes the tween destination.
            vOriginAndDestination = this.transform.localPosition;

            LayoutElement le = this.GetComponent<LayoutElement>();
            if (null == le)
            {
                le = this.gameObject.AddComponent<LayoutElement>();
            }
            else
            {
                bHasLayoutElement = true;
            }
            // Keeps the layout group from snapping the item back while it is offset. SelfEnd turns
            // this off again.
            le.ignoreLayout = true;

            if (order > maxOrder)
            {
                return;
            }

            // An offs of 0 means use the item's rect width.
            float f_offset = offset;
            if (f_offset == 0)
            {
                f_offset = this.GetComponent<RectTransform>().rect.width;
            }
            switch (moveTpye)
            {
                case UIMoveType.leftToRight:
                    this.transform.localPosition -= new Vector3(f_offset + 20, 0, 0);
                    break;
                case UIMoveType.rightToLeft:
                    this.transform.localPosition += new Vector3(f_offset + 20, 0, 0);
                    break;
                case UIMoveType.upToDown:
                    this.transform.localPosition += new Vector3(0, f_offset + 20, 0);
                    break;
                case UIMoveType.downToUp:
                    this.transform.localPosition -= new Vector3(0, f_offset + 20, 0);
                    break;
                case UIMoveType.mainSkill:
                    this.transform.localPosition += new Vector3(f_offset + 20, 0, 0);
                    break;
            }

            // A width of 380 gives (400 / 200) × 0.1 = 0.2 s, and a width of 780 gives 0.4 s. The
            // minimum is 0.2 s.
            calcTime = System.Math.Max(0.2f, ((f_offset + 20) / 200) * 0.1f);
        }
    }

    void AnimEnd()
    {
        if (null != this.transform.parent)
        {
            // With 5 children and maxOrder 10, the last index is 4. With 30 children it is 10, so
            // the item of order 10 finishes the group.
            int lastterIndex = Mathf.Min(maxOrder, this.transform.parent.childCount - 1);
            if (order == lastterIndex)
            {
                var contentSizeFitter = this.transform.parent.GetComponent<ContentSizeFitter>();
                if(null != contentSizeFitter)
                {
                    // Disabling and re-enabling the fitter makes it recompute the parent's size.
                    contentSizeFitter.enabled = false;
                    contentSizeFitter.enabled = true;
                }
                for (int i = 0; i < this.transform.parent.childCount; ++i)
                {
                    Transform t = this.transform.parent.GetChild(i);
                    UIMoveAnim uma = t.GetComponent<UIMoveAnim>();
                    if (null != uma)
                    {
                        uma.SelfEnd();
                    }
                }
            }

            // Only the finishing item fires the callback, or any item when maxOrder is -1. An item
            // without a parent never fires it.
            if ((maxOrder == -1 || order == lastterIndex) && onAnimDone != null)
            {
                onAnimDone.DynamicInvoke();
            }
        }
    }

    /// <summary>
    /// Also runs on disable, so an interrupted item rejoins layout and becomes fully visible again.
    /// </summary>
    void SelfEnd(bool binit = false)
    {
        LayoutElement le = this.GetComponent<LayoutElement>();
        if (null != le)
        {
            le.ignoreLayout = false;
        }
        if (canvasG != null)
        {
            canvasG.alpha = 1;
        }
    }
}
