/*
 * Turns the ring when the pointer circles the screen centre, summing the turn in angle and
 * mirroring it in the radial fill of the light character. If the 15-tick countdown started by
 * OnStart runs out first, a second timer turns the ring 5 degrees per tick instead. Either path
 * sets dragEnd once |angle| reaches 360, calls view.OnFinish and stamps waitTime. Update then
 * spins the ring one more turn, plays the Spine animation and, 5 seconds later, reports the task
 * and closes the view.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using UIFramework;

public class EightDiagramsViewOnDrag : MonoBehaviour, IBeginDragHandler,IDragHandler,IEndDragHandler
{
	public EightDiagramsView view;

    private RectTransform dragRect;

	public float angle;

    private bool dragEnd = false;//拖动是否已完成。

    private bool finishRatoEnd = false;//圆转动是否完成。

    private float finishRatoAngle =0;//圆盘转动角度。

    private int finishDir = 1;//圆盘转动方向。

    private float waitTime = 0;//围绕之间圆转动完成后等待。

    /// <summary>
    /// Resets every rotation and the fill so a reopened view starts from zero, then starts the
    /// countdown; called by the view's OnEnter after view is set.
    /// </summary>
    public void OnStart()
    {
        dragRect = transform.GetComponent<RectTransform>();
        angle = 0;
        view.eightDiagrams_Cicle.localEulerAngles = Vector3.zero;
            dragEnd = false;
        finishRatoEnd = false;
        finishRatoAngle = 0;
        finishDir = 1;
        view.eightDiagrams_Cicle.transform.localEulerAngles = Vector3.zero;
        view.lightZi.transform.localEulerAngles = Vector3.zero;
        view.lightZi.fillAmount = 0;
        SetAutoRotaTimer();
    }

    private void SetAutoRotaTimer()
    {
        autoRota = new NKTimer("EightDiagramsAutoRota");
        autoRota.Interval = TimeSpan.FromSeconds(1);
        autoRota.Times = 15;
        autoRota.Tick = AutoRotaTick;
        autoRota.Start();
    }

    private void AutoRotaTick(object sender,EventArgs a)
    {
        NKTimer timer = sender as NKTimer;
        // Once the countdown is used up, the hints are hidden and a fast timer takes over the
        // turning.
        if(timer.CurrentTimes >=timer.Times)
        {
            if (view != null && view.hand != null)
                view.hand.gameObject.SetActive(false);
            if (view != null && view.tip != null)
                view.tip.SetActive(false);
            if(view!=null&& view.countDown != null)
            {
                view.countDown.gameObject.SetActive(false);
            }
            if(view!=null&& view.countDownT != null)
            {
                view.countDownT.SetActive(false);
            }
            DragAniArgs dragArgs = new DragAniArgs();
            // Dragging only lowers angle, so unless it is positive the automatic turn continues in
            // the drag's direction, -forward.
            if (angle > 0)
            {
                dragArgs.crossDir = Vector3.forward;
            }
            else
            {
                dragArgs.crossDir = -Vector3.forward;
            }
            dragArgs.speed = 10.0f;

            if(view != null)
            {
                view.OnDragStart();
            }
            if (view != null && view.eff != null)
            {
                view.eff.SetActive(false);
            }

            NKTimer dragAni = new NKTimer("baguamen");
            dragAni.Times = 0;
            dragAni.Args = dragArgs;
            // The tick interval is a quarter of the frame time at this moment; each tick calls
            // DragAni until dragEnd makes the timer dispose itself.
            dragAni.Interval = TimeSpan.FromSeconds(Time.deltaTime / 4);
            dragAni.Tick = DragAni;
            dragAni.Start();
        }
        if(view!=null&& view.countDown != null)
        {
            // Shows the ticks left, e.g. 15 - 3 = 12 after the third tick.
            view.countDown.text = String.Format(GameGlobal.GetLang("{0}"),(timer.Times - timer.CurrentTimes));
        }
    }

    /// <summary>
    /// 开始拖动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        view.OnDragStart();
    }

    /// <summary>
    /// 拖动中
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (dragRect == null || dragEnd)
            return;

        // Vector from the pointer to the screen centre; the z of its cross product with the
        // pointer delta is delta.x*dir.y - delta.y*dir.x, which is negative when the pointer moves
        // clockwise around the centre.
        Vector3 dir = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f) - eventData.position;
        Vector3 crossDir = Vector3.Cross(eventData.delta, dir);//一个向量是先前的坐标下的向量，另一个则是指向屏幕中心的向量的相反向量，求两者叉乘向量。
        // The turn step is the pointer movement in pixels times dragSpeed, e.g. a 10-pixel delta
        // at the default 0.2 gives 2 degrees. Only clockwise motion (negative z) turns the ring,
        // so angle never rises during a drag.
        float dist = eventData.delta.magnitude  * view.dragSpeed;//则前一次滑动的向量的大小乘以speed。

        //angle过大表示界面旋转过多。
        if (crossDir.z < 0)
        {
            if (eventData.delta.magnitude > 2)
            {
                GlobalMethod.PlayUISound("bagua_chilun", "ui");
            }
            // Clamps the visible turn so the ring stops at exactly one full turn: at angle -355
            // and dist 8 it rotates by 5, while angle still drops to -363 and triggers the finish
            // below.
            if (angle - dist <= -360)
            {
                view.eightDiagrams_Cicle.Rotate(-Vector3.forward, 360 + angle);//当前圆转动不会超过360度，当超过360维持在360度状态

                view.lightZi.transform.Rotate(-Vector3.forward, 360 + angle);
            }
            else
            {
                view.eightDiagrams_Cicle.Rotate(-Vector3.forward, dist);
                view.lightZi.transform.Rotate(-Vector3.forward, dist);
            }
            angle -= dist;
        }

        // Fill direction follows the sign of angle and fillAmount its size; angle -90 gives a
        // counter-clockwise fill of 0.25.
        if (angle <= 0)
        {
            view.lightZi.fillClockwise = false;
        }else
        {
            view.lightZi.fillClockwise = true;
        }
        view.lightZi.fillAmount = Mathf.Abs(angle) / 360;

        // A full turn in either direction ends the gesture; later OnDrag and DragAni calls return
        // early on dragEnd.
        if (Mathf.Abs(angle) >= 360)
        {
            dragEnd = true;
            if (angle < 0)
            {
                // finishDir 1 makes Update's closing spin turn about +forward, opposite to the
                // -forward turn that produced a negative angle.
                finishDir = 1;
            }
            else
            {
                finishDir = -1;
            }
            view.OnFinish();
            GlobalMethod.ShakeMainUI(0.6f);

			waitTime = Time.time;
        }     
    }
    /// <summary>
    /// 结束拖动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
		DragAniArgs dragArgs = new DragAniArgs ();
        //坐标系不同会导致方向不一致。
		Vector3 dir = dragRect.rect.size * 0.5f - eventData.position;
		Vector3 crossDir = Vector3.Cross(eventData.delta, dir);
		float dist = eventData.delta.magnitude * view.dragSpeed;
		
        // Releasing the pointer hides the dust effect and stamps the release time in the view.
        view.eff.SetActive(false);
        view.OnDragEnd();


    }

	//拖动动画
	private void DragAni(object sender,EventArgs args)
    {
        NKTimer timer = sender as NKTimer;
		if (dragEnd)
        {
            // The timer stops itself on the first tick after a full turn, whether that turn came
            // from dragging or from the ticks.
            timer.Dispose();
            timer = null;
		}
        else
        {
            DragAni(args);
        }
    }

    public void DragAni(EventArgs args)
    {
        if (dragRect == null || dragEnd)
            return;
        GlobalMethod.PlayUISound("bagua_chilun", "ui");
        DragAniArgs dragArgs = args as DragAniArgs;

        Vector3 crossDir = dragArgs.crossDir;
        // Fixed 5 degrees per tick; from angle 0 in the -forward direction, 72 ticks reach -360.
        float dist = 5.0f;
        // +forward gives z 1 and raises angle, -forward gives z -1 and lowers it, with the same
        // one-turn clamp as OnDrag.
        if (crossDir.z > 0)
        {
            if (angle + dist >= 360)
            {
                view.eightDiagrams_Cicle.Rotate(Vector3.forward, 360 - angle);
                view.lightZi.transform.Rotate(Vector3.forward, 360 - angle);
            }
            else
            {
                view.eightDiagrams_Cicle.Rotate(Vector3.forward, dist);
                view.lightZi.transform.Rotate(Vector3.forward, dist);
            }
            angle += dist;
        }
        if (crossDir.z < 0)
        {
            if (angle - dist <= -360)
            {
                view.eightDiagrams_Cicle.Rotate(-Vector3.forward, 360 + angle);
                view.lightZi.transform.Rotate(-Vector3.forward, 360 + angle);
            }
            else
            {
                view.eightDiagrams_Cicle.Rotate(-Vector3.forward, dist);
                view.lightZi.transform.Rotate(-Vector3.forward, dist);
            }
            angle -=dist;
        }

        if (angle <= 0)
        {
            view.lightZi.fillClockwise = false;
        }else
        {
            view.lightZi.fillClockwise = true;
        }
        view.lightZi.fillAmount = Mathf.Abs(angle) / 360;
        if (Mathf.Abs(angle) >= 360)
        {
            dragEnd = true;
            if (angle <0)
            {
                finishDir = 1;
            }
            else
            {
                finishDir = -1;
            }
            view.OnFinish();
            GlobalMethod.ShakeMainUI(0.6f);
            waitTime = Time.time;
        }
    }
		
    private void Update()
    {
        // Closing spin: it starts 0.6 s after the finish stamp and turns 5 degrees per frame, so
        // 72 frames make the full extra turn.
        if (waitTime + 0.6f < Time.time && dragEnd && !finishRatoEnd)
        {
            GlobalMethod.PlayUISound("bagua_chilun", "ui");
            view.eightDiagrams_Cicle.Rotate(Vector3.forward *finishDir, 5);
            view.lightZi.transform.Rotate(Vector3.forward * finishDir, 5);
            finishRatoAngle += 5;

            if (finishRatoAngle >= 360)
            {
                GlobalMethod.PlayUISound("bagua_open", "ui");
                finishRatoEnd = true;
                view.spineSkeleton.enabled = true;
                view.spineSkeleton.Play("animation", false, false);
                // Restamped so the close below waits 5 s after the animation starts.
                waitTime = Time.time;
                view.eightDiagrams_Left.gameObject.SetActive(false);
                view.eightDiagrams_Right.gameObject.SetActive(false);
            }
        }

        // Sends the task id through GameNetworkManager and closes the view once 5 s have passed
        // since the opening animation began.
        if (finishRatoEnd && waitTime + 5 < Time.time)
        {
            GameNetworkManager.EIGHTDIAGRAMS_TASK(view.taskId);
            UISystem.CloseView(UIType.EightDiagramsView, false);
        }
    }

    NKTimer autoRota;

    /// <summary>
    /// Timer payload passed as NKTimer.Args and handed back to DragAni on each tick.
    /// </summary>
    private class DragAniArgs : EventArgs
    {
        /// <summary>
        /// 自动转动的方向向量，只有z分量
        /// </summary>
        public Vector3 crossDir;
        public float speed;
    }
}
