/*
 * Shows a popup with the amount just grabbed, read from the static cost_value, and plays a sound
 * on entry. AddRawImage renders a given object into a RawImage through a camera placed far from
 * the origin. It creates that world root and camera on first use and reuses them on later calls.
 */
using DG.Tweening;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class RedPacketTipsContext : BaseContext
{
    public RedPacketTipsContext() : base(UIType.RedPacketTips)
    {

    }
}
/// <summary>
/// 提示界面
/// </summary>
public class RedPacketTips : BaseView
{
    /// <summary>
    /// Amount shown in the popup; set before the view is entered.
    /// </summary>
    public static int cost_value;
    private Text lab_get;

    private GameObject World;
    Camera camera;
    private void Awake()
    {
        transform.Find("btn_close").GetComponent<Button>().onClick.AddListener
            (() =>
            {
                UISystem.Pop();
            });
        EventTriggerListener.Get(transform.Find("btn_close").gameObject).onDown = o =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        lab_get = transform.Find("lab_get").GetComponent<Text>();
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        RefreshTipsData();
        GlobalMethod.PlayUISound("effect_06", "effect");
    }
    private void RefreshTipsData()
    {
        lab_get.text = TeldeRia.Common.Data.GameGlobal.GetLang("恭喜您抢到") + string.Format(":{0} ", cost_value);
    }

    public void AddRawImage(RawImage image, GameObject obj, float size, int setting = 0)
    {
        // Root for this offscreen rendering at (1000, 1000, 1000), created once and shared by
        // later calls.
        if (World == null)
        {
            World = new GameObject("world");
            World.transform.position = new Vector3(1000, 1000, 1000);
        }

        if (camera == null)
        {
            GameObject cam = new GameObject("RawCamera");
            cam.transform.SetParent(World.transform);
            Camera temp = cam.AddComponent<Camera>();
            temp.clearFlags = CameraClearFlags.SolidColor;
            temp.orthographic = true;
            // size is applied only when the camera is first created; later calls keep the first
            // value.
            temp.orthographicSize = size;
            // A zero colour gives a transparent background, so only the object shows in the image.
            temp.backgroundColor = Vector4.zero;
            cam.transform.localPosition = new Vector3(0, 1000, 0);
            camera = temp;
        }
        RectTransform rect = image.GetComponent<RectTransform>();
        // Each call makes a new texture sized to the image's rect, truncated to whole pixels; e.g.
        // a 200.7 by 100 rect gives 200 by 100.
        camera.targetTexture = new RenderTexture((int)rect.rect.width, (int)rect.rect.height, 1, RenderTextureFormat.ARGB32);
        obj.transform.SetParent(camera.transform);
        obj.transform.localScale = Vector3.one;
        // Places the object 50 units along the camera's local forward axis, in front of the lens.
        obj.transform.localPosition = Vector3.forward * 50;

        image.texture = camera.targetTexture;
    }
}
