/*
 * Implements a scratch-off panel where a foreground image is masked by a texture whose pixels
 * start opaque and have their alpha set to zero wherever the pointer drags. OnPreEnter loads the
 * foreground and background sprites for the task carried in the context and computes UI-to-pixel
 * scales. StartEx builds the mask at the foreground texture's size and makes it fully opaque. Each
 * frame while a button or touch is held, Update clears brush squares along the segment from the
 * previous pointer point. Once more than 75 percent of pixels are cleared, it hides the
 * foreground, reports the erase and closes after a timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using UnityEngine.EventSystems;
using TeldeRia.Common.Data;
using UIFramework.Core;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;

/// <summary>
/// Carries the task into the view: OnPreEnter casts ViewType.Data back to TaskNode, so the data
/// must be one.
/// </summary>
public class ErasViewContext : UIFramework.BaseContext
{
    public ErasViewContext(TaskNode task) : base(UIFramework.UIType.EraseView)
    {
        ViewType.Data = task;
    }
}

/// <summary>
/// 刮刮乐
/// </summary>
public class EraseView : BaseView, IPointerDownHandler, IPointerUpHandler
{
    private Transform frt;
    private Transform bg;

    /// <summary>
    /// Pixel count of the mask, and how many of those pixels have been cleared; Draw increments
    /// transCount only when a pixel's alpha was still nonzero, so each pixel counts once.
    /// </summary>
    private int totalCount;
    private int transCount;

    private Image img;
    private Texture2D t2d;

    private int brushSize;

    /// <summary>
    /// UI units per mask pixel along each axis, used to map frame-local positions to pixel
    /// coordinates.
    /// </summary>
    private float scaleW;
    private float scaleH;

    private TaskNode task;

    private bool bFinish;
    /// <summary>
    /// Last converted pointer point; Vector2.zero means there is no previous point, so a press
    /// landing exactly on the frame's local origin also starts a fresh stroke.
    /// </summary>
    private Vector2 start = Vector2.zero;
    private Vector2 end = Vector2.zero;

    private RectTransform mRectTransform;

    private TeldeRia.Util.NKTimer timer;

    private void Awake()
    {
        frt = this.transform.Find("frt").transform;
        bg = this.transform.Find("bg").transform;
        img = frt.Find("Image").transform.GetComponent<Image>();
        brushSize = 15;
        bFinish = false;
        mRectTransform = GetComponent<RectTransform>();
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    private void Update()
    {

        if (bFinish == false)
        {

            // Checked before drawing, so the finish triggers on the frame after the threshold is
            // crossed. Example: a 200x100 mask has 20000 pixels and finishes once 15001 are
            // cleared. Setting bFinish stops all further drawing and sending.
            if (transCount > totalCount * 0.75)
            {
                bFinish = true;
                frt.gameObject.SetActive(false);
                // The timer's end callback pops this view; the interval is two seconds.
                timer = new NKTimer("DiceCloseTime");
                timer.Interval = TimeSpan.FromSeconds(2);
                timer.Times = -1;
                timer.EndCallBack = new DispatcherTimerEventHandler(CloseViewCallback);
                timer.Start();
                GameNetworkManager.SendErase(task.ID.ToString());
            }
            else
            {
                // Polled every frame rather than driven by drag events; OnPointerDown only
                // supplies the starting point.
                if (Input.GetMouseButton(0) || Input.touchCount > 0)
                {
                    OnMouseMove(Input.mousePosition);
                }
            }
        }
    }

    public override void StartEx()
    {
        base.StartEx();
        // The mask is sized from img.mainTexture, the same texture OnPreEnter uses for scaleW and
        // scaleH, so the pixel mapping and the mask dimensions agree.
        t2d = new Texture2D(img.mainTexture.width, img.mainTexture.height, TextureFormat.ARGB32, true);
        totalCount = t2d.width * t2d.height;
        transCount = 0;
        Reset();
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        task = (TaskNode)context.ViewType.Data;

        //设置前景图
        var configPintu = DataTableManager.Get<ConfigPintu>();

        string fenfgjingPath = configPintu.GetEraseValueById(task.FallPercent2, PintuType.Pictuer);
        var t2dfrt = UIManager.Instance.LoadTexture2D(gameObject, string.Format("texture/{0}", fenfgjingPath));
        img.sprite = Sprite.Create(t2dfrt, new Rect(0, 0, t2dfrt.width, t2dfrt.height), new Vector2(0.5f, 0.5f));

        //设置背景图
        string beijingPath = configPintu.GetEraseValueById(task.FallPercent2, PintuType.Piece);
        Image bgImage = bg.GetComponent<Image>();
        var t2dbg = UIManager.Instance.LoadTexture2D(gameObject, string.Format("texture/{0}", beijingPath));
        bgImage.sprite = Sprite.Create(t2dbg, new Rect(0, 0, t2dbg.width, t2dbg.height), new Vector2(0.5f, 0.5f));
        // Example: a 400-unit-wide frame over a 200-pixel texture gives scaleW 2, so local x -100
        // maps to pixel -100/2 + 200/2 = 50.
        scaleW = frt.rectTransform().rect.width / img.mainTexture.width;
        scaleH = (frt.rectTransform().rect.height) / img.mainTexture.height;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }


    /// <summary>
    /// Screen position goes to world space through the UI camera, then into frt's local space,
    /// whose origin the pixel mapping treats as the texture center.
    /// </summary>
    private Vector2 ConvertSceneToUI(Vector3 posi)
    {
        Vector3 worldPos = GameGlobal.UICamera.ScreenToWorldPoint(posi);
        Vector3 res = this.frt.gameObject.transform.InverseTransformPoint(worldPos);
        return res;
    }

    private void OnMouseMove(Vector2 position)
    {
        end = ConvertSceneToUI(position);
        // The current point is always stamped; the interpolation below runs only when a previous
        // point exists. t2d.width / 2 is integer division.
        Draw(new Rect(end.x / scaleW + t2d.width / 2, end.y / scaleH + t2d.height / 2, brushSize, brushSize));
        if (start.Equals(Vector2.zero))
        {
            return;
        }
        // A horizontal move steps x across its range; otherwise there is one stamp per row between
        // the two y values, with x following the slope, so fast vertical drags leave no gaps.
        if (end.y == start.y)
        {
            //求X出来        
            int xmin = (int)start.x;
            int xmax = (int)end.x;
            if (xmin > xmax)
            {
                xmin = (int)end.x;
                xmax = (int)start.x;
            }
            for (int x1 = xmin; x1 <= xmax; x1++)
            {
                Draw(new Rect(x1 / scaleW + t2d.width / 2, start.y / scaleH + t2d.height / 2, brushSize, brushSize));
                NKDebugTool.Log("x1=" + x1 + ";y1=" + start.y);
            }
        }
        else
        {
            //高宽比例            
            float scale_xy = (end.x - start.x) / (end.y - start.y);
            //求Y出来            
            int minY = (int)start.y;
            int minX = (int)start.x;
            int maxY = (int)end.y;
            if (minY > maxY)
            {
                minY = (int)end.y;
                minX = (int)end.x;
                maxY = (int)start.y;
            }
            for (int i = 0; i <= maxY - minY; i++)
            {
                float res = i * scale_xy;
                NKDebugTool.Log("maxY=" + maxY + ";minY=" + minY);
                NKDebugTool.Log("i=" + i + ";res=" + res + ";scale_xy=" + scale_xy);
                int x2 = (int)(res + minX);
                if (res - Mathf.Floor(res) >= 0.5f)
                {
                    x2++;
                }
                else if (res - Mathf.Floor(res) >= -0.5f && res - Mathf.Floor(res) < 0)
                {
                    x2++;
                }
                Draw(new Rect(x2 / scaleW + t2d.width / 2, (i + minY) / scaleH + t2d.height / 2, brushSize, brushSize));
                NKDebugTool.Log("x2=" + x2 + ";y2=" + (i + minY));
            }
        }
        // Saved only after stamping, so the next frame's segment begins where this one ended.
        start = end;

    }

    public void OnPointerDown(PointerEventData data)
    {
        start = ConvertSceneToUI(data.position);
    }

    public void OnPointerUp(PointerEventData data)
    {
        // Stamps the release point and connects it to the last point, then clears start so the
        // next press begins a new stroke instead of joining this one.
        OnMouseMove(data.position);

        start = Vector2.zero;
    }

    /// <summary>
    /// Forces alpha 1 on every pixel while keeping its colour, so the mask starts fully covered and
    /// every later clear counts toward transCount.
    /// </summary>
    private void Reset()
    {
        bFinish = false;
        for (int i = 0; i < t2d.width; i++)
        {
            for (int j = 0; j < t2d.height; j++)
            {
                Color color = t2d.GetPixel(i, j);
                color.a = 1;
                t2d.SetPixel(i, j, color);
            }
        }

        t2d.Apply();
        img.material.SetTexture("_RendTex", t2d);
    }

    private void Draw(Rect rect)
    {
        // Rect bounds are inclusive, so a brushSize of 15 touches a 16x16 block; pixels outside
        // the texture are skipped, which lets stamps near an edge work.
        for (int i = (int)(rect.xMin); i <= (int)(rect.xMax); i++)
        {
            for (int j = (int)(rect.yMin); j <= (int)(rect.yMax); j++)
            {
                if (i < 0 || i >= t2d.width || j < 0 || j >= t2d.height)
                    continue;
                Color color = t2d.GetPixel(i, j);
                if (color.a != 0)
                {
                    transCount++;
                }
                color.a = 0;
                t2d.SetPixel(i, j, color);
            }
        }
        // Applied and rebound after each stamp so the material shows every cleared square.
        t2d.Apply();
        img.material.SetTexture("_RendTex", t2d);
    }

    void CloseViewCallback(System.Object sender, EventArgs arg)
    {
        UISystem.Pop(UIType.EraseView, false);
    }
}
