/*
 * Runs the ring-turning screen: an animated hand hint, a tap tip and a countdown stay up until the
 * ring has been turned a full circle. Awake finds the children by path. OnEnter stores the task id
 * and hands this view to the drag component on the "Image" child. That component then calls
 * OnDragStart, OnDragEnd and OnFinish as the turn goes on. OnFinish hides the hints, which ends
 * the hand loop in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TeldeRia;
using TeldeRia.Util;
using UIFramework;
using TeldeRia.Common.Resource;
using Spine.Unity;

public class EightDiagramsView : BaseView
{
	public float dragSpeed = 0.2f;

	public Transform eightDiagrams_Left;

	public Transform eightDiagrams_Right;

	public RectTransform eightDiagrams_Cicle;

    private Vector3 handStartPos = new Vector3(270, -163, 0);//开始的手的位置。

    private Vector3 handEndPos = new Vector3(162, -282, 0);//手移动的终点。

    public Transform hand;//手随圆移动的位置。

    public GameObject tip;//点击屏幕提示。

    private Image img_Tip;

    private Image img_CountDownT;

    public Image lightZi;//点击屏幕其实是一个光字，出现动效后转动。
    
    public float handMoveSpeed =1;//手的移动速度。

    private Vector3 handMoveDir;//手运动的方向。

    public GameObject eff;//转动圆上的粉尘。

    public SkeletonGraphic spineSkeleton;//转动完成后播放的动画
    
    public Text countDown;//倒计时。

    public GameObject countDownT;//倒计时底图。

    bool isFinish = false;

    private float currentTime;//记录当前时间。

    /// <summary>
    /// Held at float.MaxValue while a drag or the automatic turn runs, and set to the real-time
    /// clock when the finger lifts.
    /// </summary>
    private float revordTime;//记录转动后的先前时间。

    private float interval = 5;//安全区间。

    public int taskId;

    void Awake()
	{
        eff = transform.Find("bagua_dust").gameObject;
        // Unit vector from start to end: (162-270, -282+163) = (-108, -119), length about 160.7,
        // so roughly (-0.67, -0.74, 0); Update scales it by handMoveSpeed each frame.
        handMoveDir = (handEndPos - handStartPos).normalized;
        eightDiagrams_Left = transform.Find("EightDiagrams/Left");
        eightDiagrams_Right = transform.Find("EightDiagrams/Right");
        eightDiagrams_Cicle = transform.Find("Imagecicle").GetComponent<RectTransform>();
        hand = transform.Find("Hand");
        tip = transform.Find("Tip").gameObject;
        img_Tip = transform.Find("Tip").GetComponent<Image>();
        img_CountDownT = transform.Find("CountDownT").GetComponent<Image>();
        lightZi = transform.Find("Imageciclezi").GetComponent<Image>();
        spineSkeleton = transform.Find("EightDiagrams").GetComponent<SkeletonGraphic>();
        countDown = transform.Find("CountDown").GetComponent<Text>();
        countDownT = transform.Find("CountDownT").gameObject;
        LanguagesManager.Instance.OnLoadSprite(img_Tip, "eightDiagrams", "bgyx-zi", false, false);
        LanguagesManager.Instance.OnLoadSprite(img_CountDownT, "eightDiagrams", "BG-DJS", false, false);
    }

    /// <summary>
    /// 拖拽完成处理
    /// </summary>
    public void OnFinish()
    {
        hand.gameObject.SetActive(false);
        tip.SetActive(false);
        countDown.gameObject.SetActive(false);
        countDownT.SetActive(false);
        isFinish = true;
    }

    /// <summary>
    /// 当拖拽时
    /// </summary>
    public void OnDragStart()
    {
        revordTime = float.MaxValue;
    }

    /// <summary>
    /// 当拖拽放手时
    /// </summary>
    public void OnDragEnd()
    {
        // Both fields take the same real-time stamp, so the time elapsed between them starts at
        // zero on each release.
        revordTime =Time.realtimeSinceStartup;
        currentTime = revordTime;
    }

    // Update is called once per frame
    void Update ()
	{
        if (hand.gameObject.activeInHierarchy)
        {
            hand.Translate(handMoveDir * handMoveSpeed);//手移动。
            // The 3-unit tolerance catches the end point, since fixed steps rarely land on it
            // exactly; the hand then jumps back to handStartPos and the loop repeats.
            if (Vector3.Distance(hand.localPosition, handEndPos) < 3.0f)
            {
                hand.localPosition = handStartPos;//如果手到达终点，回到原点。
            }
        }
    }

    public override void OnEnter(BaseContext context)
	{
        base.OnEnter(context);
        // The context must be an EightDiagramsContext; the as-cast yields null otherwise and
        // reading taskId throws.
        taskId = (context as EightDiagramsContext).taskId;
        isFinish = false;
        currentTime = 0;
        // view must be assigned before OnStart, which reads the ring, the light character and
        // their rotations through it.
        EightDiagramsViewOnDrag eight = transform.Find("Image").GetComponent<EightDiagramsViewOnDrag>();
        eight.view = this;
        eight.OnStart();
    }

    private void SceneObjLoadComplete(NKAssetBundleLoadRequest req)
    {
        UnityEngine.GameObject prefabGO = req.m_loadObj as UnityEngine.GameObject;

        List<MapObjData> objDatas = req.m_sysUser as List<MapObjData>;

        // Loader callback: the loaded object is taken as a GameObject prefab, instantiated under
        // the name TaiJiDoor at a fixed world pose and scale, and given a TaiJiDoorTrigger.
        GameObject go = GameObject.Instantiate(prefabGO);
        go.name = "TaiJiDoor";
        go.transform.position = new Vector3(134.91f, 45.16f, 39.82f);
        go.transform.rotation = Quaternion.Euler(new Vector3(0, 34.69f, 0));
        go.transform.localScale = new Vector3(15,2,15);
        go.AddComponent<TaiJiDoorTrigger>();
    }
}
