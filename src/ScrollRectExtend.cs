/*
 * Extends ScrollRect with its own mouse-driven vertical scrolling and a coast that slows down
 * after release, both run from Update whenever the built-in drag is not active. A left press that
 * lands inside the content, after OnPointerDown, starts tracking. Each frame the mouse's vertical
 * movement becomes a change of verticalNormalizedPosition. On release, the last step's movement
 * keeps scrolling with a linearly shrinking factor. OnBeginDrag and OnEndDrag clear all tracking
 * and coasting flags, so the two mechanisms never run together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectExtend : ScrollRect, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Coast duration in seconds; Awake overwrites any inspector value with 0.5.
    /// </summary>
    public float dalte = 0.5f;
    public bool isDrog = false;
    bool isDropIn = false;
    bool isScrollUp = false;
    bool isScrollDown = false;
    Vector2 startPos;
    Vector2 endPos;
    Vector2 speed;
    public float time;
    private float positionTemp;
    Canvas canvas;

    /// <summary>
    /// 损耗时间
    /// </summary>
    float dalteTemp;
    /// <summary>
    /// 边界做标
    /// </summary>
    Vector2 mousePos;//鼠标点位置
    Vector2 [] conners=new Vector2[4];  // 0:左上 1:右上 2:左下 3:右下 
    Rect rect;//矩形边界
    /// <summary>
    /// 判断鼠标键是否按下
    /// </summary>
    private bool isClickDown = false;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        isDrog = true;
        isDropIn = false;
        isScrollDown = false;
        isScrollUp = false;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        isDrog = false;
        isDropIn = false;
        isScrollDown = false;
        isScrollUp = false;
    }

    protected override void Awake()
    {
        dalte = 0.5f;

        // The canvas is looked up by the object name UIRoot. If none is found, isInUIRect returns
        // false and mouse scrolling never starts.
        GameObject g = GameObject.Find("UIRoot");
        if (null != g)
        {
            canvas = g.GetComponent<Canvas>();
        }

    }
    private void Update()
    {

        //执行检测
        updataCheck();
    }


    /// <summary>
    /// 执行检测
    /// </summary>
    private void updataCheck()
    {
        // While the ScrollRect's own drag runs, the whole check is skipped, coasting included.
        if (isDrog)
        {
            return;
        }
        //滚动控制
        if (Input.GetMouseButtonDown(0))
        {
            if (!isInUIRect(content))
            {
                return;
            }
            // 判断鼠标按下键是否在scrollRect中
            if (!isClickDown)
            {
                return;
            }
            //获取到当前点击位置
            startPos = Input.mousePosition;
            isDropIn = true;
        }
        //鼠标点击抬起
        if (Input.GetMouseButtonUp(0))
        {
            if (isDropIn)
            {
                endPos = Input.mousePosition;

                // startPos is refreshed on each tracking step, so speed is the movement since the
                // last step. That movement is what the coast carries on.
                speed = endPos - startPos;

                float dis = Vector2.Distance(startPos, endPos);

                //获取值判断为是否向上或向下移动
                positionTemp = this.verticalNormalizedPosition;
                dalteTemp = dalte;

                if (speed.y > 0)
                {
                    isScrollUp = true;
                    isScrollDown = false;
                }

                if (speed.y < 0)
                {
                    isScrollDown = true;
                    isScrollUp = false;
                    
                }

                startPos = Input.mousePosition;
            }


            isDropIn = false;
        }

        // In the frame of a press, this first step is zero; a release in the same frame has
        // already cleared isDropIn.
        if (isDropIn)
        {
            if (isInUIRect(content))
            {

                endPos = Input.mousePosition;

                speed = endPos - startPos;

                float dis = Vector2.Distance(startPos, endPos);

                /// <summary>
                /// 判断scrollrect的位置，疑似出现跳来跳去的情况，故保留范围外的数据，使其稳定
                /// </summary>
                if ((verticalNormalizedPosition - (speed.y * 0.000001f) >= 0) && (verticalNormalizedPosition - (speed.y * 0.000001f) <= 1))
                {
                    verticalNormalizedPosition = verticalNormalizedPosition - speed.y / (content.sizeDelta.y);
                }

                startPos = Input.mousePosition;
            }
        }
        


        //惯性控制
        if (!isDrog)
        {
            slideUp();
            slideDown();
        }


    }
    /// <summary>
    /// 向上
    /// </summary>
    private void slideUp()
    {
        if (isScrollUp)
        {
            // Each frame dalteTemp loses deltaTime and scales the step. With dalte 0.5, speed.y 20
            // and height 1000, the first step at 60 frames per second is about 0.02 * 0.483 =
            // 0.0097. The steps shrink to nothing after about 30 frames, or stop earlier at the
            // edge.
            if (speed.y > 0 && verticalNormalizedPosition > 0 && dalteTemp > 0)
            {
                dalteTemp -= Time.deltaTime;
                positionTemp = 1 / positionTemp;
                verticalNormalizedPosition = verticalNormalizedPosition - speed.y / (content.sizeDelta.y) * dalteTemp;
            }
            else
            {
                speed = Vector2.zero;
                isScrollUp = false;
            }
        }
    }
    /// <summary>
    /// 向下
    /// </summary>
    private void slideDown()
    {
        if (isScrollDown)
        {
            // Mirrors slideUp for downward mouse movement and stops at position 1.
            if (speed.y < 0 && verticalNormalizedPosition < 1 && dalteTemp > 0)
            {
                positionTemp = 1 / positionTemp;
                dalteTemp -= Time.deltaTime;
                verticalNormalizedPosition = verticalNormalizedPosition - speed.y / (content.sizeDelta.y) * dalteTemp;
            }
            else
            {
                speed = Vector2.zero;
                isScrollDown = false;
            }
        }
    }
    /// <summary>
    /// 判断鼠标是否在scrollrect的范围内
    /// </summary>
    /// <param name="rectTrans"></param>
    /// <returns></returns>
    private bool isInUIRect(RectTransform rectTrans)
    {
        if (null == canvas)
        {
            return false;
        }
        // In overlay mode the screen point is tested directly. Otherwise it is converted into the
        // rect's local space using the canvas's worldCamera.
        if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            //判断鼠标点是否在UI上
            return RectTransformUtility.RectangleContainsScreenPoint(rectTrans, Input.mousePosition);
        }

        rect = rectTrans.rect;
        conners[0].Set(rect.xMin, rect.yMax);
        conners[1].Set(rect.xMax, rect.yMax);
        conners[2].Set(rect.xMin, rect.yMin);
        conners[3].Set(rect.xMax, rect.yMin);

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTrans, Input.mousePosition, canvas.worldCamera, out mousePos);
        // The bounds are strict, so a point exactly on an edge counts as outside.
        if (mousePos.x > conners[0].x && mousePos.x < conners[3].x && mousePos.y < conners[0].y && mousePos.y > conners[3].y)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isClickDown = true;
        isContent();
    }

    private void isContent()
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // This only clears the flag; active tracking ends at the mouse-up check in updataCheck.
        isClickDown = false;
    }


}
