/*
 * Runs a popup view with two Spine panels, a rotatable 3D mount model and a row of reward icons,
 * offering either a button that opens the shop's recharge tab or a button that claims a reward.
 * OnEnter reads the state passed in through the UI data and loads the model, then picks which
 * button to show and fills the reward list once from an XML file. The icons are pinned to bones of
 * the right-hand skeleton. StartEx wires the buttons and an external event that can switch the
 * buttons later. On close the view can queue a countdown popup, and a flag carried in the enter
 * context decides whether it does.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using Spine.Unity;
using System.Xml.Linq;
using TeldeRia;
using TeldeRia.Common.Manager;
using UIFramework;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Client.Module.GUI;

public class ShouChongFirstView : BaseView
{
    /// <summary>
    /// State read from UItype.Data in OnEnter. SetUIView only acts on NoRecharge and
    /// RechargeNoLingqv, so NONE leaves the buttons as they were and skips the reward list.
    /// </summary>
    private FirstRechargeType shouchongType = FirstRechargeType.NONE;

    // ui
    private Button CloseBtn;
    private Transform content;
    private Button GotoRecharge;
    private Button GotoLingqu;
    [HideInInspector]
    public Image m_SprYiJingLingQv;

    /// <summary>
    /// Copied from the enter context on each OnEnter and cleared in PreExit. While it is true,
    /// closing the view queues the countdown popup.
    /// </summary>
    public bool backToCountDown = false;

    private Transform modelPoint;
    private Transform listObj;
    /// <summary>
    /// Pool of reward items, reused in order by addGoodsIconList. Surplus entries are hidden rather
    /// than destroyed.
    /// </summary>
    private List<ShouChongFirstItem> ShouChongItemList = new List<ShouChongFirstItem>();

    GameObject ActivityTipIcon;


    void Awake()
    {
        CloseBtn = transform.Find("RightPanel/Btn_Close").GetComponent<Button>();
        content = transform.Find("RightPanel/Content");

        GotoRecharge = transform.Find("RightPanel/Content/GotoRecharge").GetComponent<Button>();
        GotoLingqu = transform.Find("RightPanel/Content/GotoLingqu").GetComponent<Button>();
        ActivityTipIcon = transform.Find("RightPanel/Content/GotoLingqu/ActivityTipIcon").gameObject;

        rightSkel = transform.Find("RightPanel").GetComponent<SkeletonGraphic>();
        leftSkel = transform.Find("LeftPanel").GetComponent<SkeletonGraphic>();

        LanguagesManager.Instance.OnLoadSpineTexture(rightSkel, "SpineTexture", "shouchong");
        LanguagesManager.Instance.OnLoadSpineTexture(leftSkel, "SpineTexture", "qipao");
        leftDiamond = transform.Find("spineDiamond").GetComponent<SkeletonGraphic>();

        modelPoint = transform.Find("RightPanel/Model/zuoqipos");

        listObj = transform.Find("RightPanel/Content/ListObj");

        _dragArea = transform.Find("RightPanel/Model/DragArea").GetComponent<UiItemControl>();
        _dragArea.ItemDragBegin += new DragBeginItemEventHandler(DragModelBegin);
        _dragArea.ItemDrag += new DragtemEventHandler(DragModel);

        LanguagesManager.Instance.OnLoadSprite(GotoRecharge.GetComponent<Image>(), "chongzhi", "btn_recharge");
        LanguagesManager.Instance.OnLoadSprite(GotoLingqu.GetComponent<Image>(), "chongzhi", "btn_lingqu");
    }

    private UiItemControl _dragArea;
    private Vector2 _dragStartPos;
    private SkeletonGraphic rightSkel;
    private SkeletonGraphic leftSkel;
    private SkeletonGraphic leftDiamond;
    /// <summary>
    /// Seconds since the left skeleton last restarted. Once it reaches durationTime, the left
    /// animation replays, so it loops every 4 seconds.
    /// </summary>
    private float startTime = 0;
    private float durationTime = 4f;

    void Update()
    {
        // The frame that resets the timer adds no deltaTime, so each cycle lasts at least 4
        // seconds plus one frame.
        if (startTime < durationTime)
        {
            startTime += Time.deltaTime;
        }
        else
        {
            startTime = 0;
            leftSkel.ResetSpine();
            leftSkel.Play("animation", false);
        }
    }

    private GameObject oldRole;
    /// <summary>
    /// The loader object becomes a child of modelPoint, and the model it loads is positioned in
    /// loadModel3dComplete. The model's position and rotation are captured in the callback closure,
    /// so each load carries its own values.
    /// </summary>
    private void loadModel3d()
    {
        // Clears the previous loader and model, so repeated OnEnter calls never stack mounts.
        UIUtility.DestroyAllChild(modelPoint);

        string path = "gamemodels/roleparts/mount_02.unity3d";

        int zoomLevel = 1;
        Vector3 modelPos = new Vector3(0f, 0f, 0f);
        Vector3 modelRotate = new Vector3(0, -74f, 0);

        string bundleName = path;
        // Normalizes path separators to forward slashes before the value is used as the bundle
        // name.
        bundleName = bundleName.Replace("\\", "/");
        GameObject abLoader = GameUtility.GetEmptyLoader(string.Empty, bundleName, false, true, null, null, -1, delegate (ABLoaderData ab, GameObject go)
        {
            loadModel3dComplete(ab, go, modelPos, modelRotate);
        }, -1, 1f, true, false, 1f, true, false);
        abLoader.name = "MonsterNpcLoader";
        abLoader.transform.localPosition = Vector3.zero;
        abLoader.transform.localScale = zoomLevel * Vector3.one;
        GameUtility.AddChild(modelPoint.gameObject, abLoader, true);
    }

    /// <summary>
    /// Keeps the loaded object in oldRole so that dragging can rotate it. It gets a UIEffectOrder
    /// component if it lacks one, and it receives the pose passed in from loadModel3d, which is no
    /// offset and -74 degrees of yaw.
    /// </summary>
    private void loadModel3dComplete(ABLoaderData ab, GameObject go, Vector3 modelPos, Vector3 modelRotate)
    {
        if (modelPoint == null)
        {
            Destroy(go);
        }

        oldRole = go;

        if (go.GetComponent<UIEffectOrder>() == null)
        {
            go.AddComponent<UIEffectOrder>();
        }
        go.transform.localPosition = modelPos;
        go.transform.localRotation = Quaternion.Euler(modelRotate);
        // Moves the whole model hierarchy onto the "UI" layer, matching the rest of this view.
        GameUtility.ReplaceLayerInChildren(go, LayerMask.NameToLayer("UI"));
    }

    /// <summary>
    /// Rotation is incremental. The start position is replaced on every drag event, so each event
    /// only turns the model by the movement since the last one.
    /// </summary>
    private void DragModel(PointerEventData eventdata)
    {
        Vector2 dir = new Vector2((eventdata.position.x - _dragStartPos.x),
            eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;

        if (oldRole != null)
        {
            // -0.5f * 2 makes the yaw exactly -dir.x degrees. For example, a 30 px drag to the
            // right turns the model -30 degrees about Y. Multiplying on the left applies the turn
            // in the parent's space.
            oldRole.transform.localRotation = Quaternion.Euler(0, -0.5f * dir.x * 2, 0) * oldRole.transform.localRotation;
        }
    }

    private void DragModelBegin(PointerEventData eventdata)
    {
        _dragStartPos = eventdata.position;
    }


    /// <summary>
    /// Registers the tip callback for activity id 21005, which toggles the red-dot icon on the
    /// claim button. Also subscribes the "FirstRecharge"/"ShouChong" event to ReSetUIByCommd, so
    /// the server can switch the buttons while the view is open.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        GameActivityTipsManager.RegActivityTipItem(21005, delegate (int s, TeldeRia.Common.ActivityTipItem e)
        {
            if (ActivityTipIcon != null)
            {
                ActivityTipIcon.gameObject.SetActive(e.IsActive);
            }
        }, true, false);
        MonoEventManager.Subscribe<string>(gameObject, "FirstRecharge", "ShouChong", new TeldeRia.Common.EvnetSystem.LogicEvnetSystem.MyAction<string>(ReSetUIByCommd));
        CloseBtn.onClick.AddListener(CloseBtnCallBack);
        GotoRecharge.onClick.AddListener(GotoRechargeCallBack);
        GotoLingqu.onClick.AddListener(GotoLingquCallBack);
        EventTriggerListener.Get(CloseBtn.gameObject, null).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
    }

    /// <summary>
    /// The context must be a ShouChongFirstContent, or the cast throws. The model load starts
    /// first, then the buttons and reward list are set, then the Spine entry animations play.
    /// </summary>
    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);

        // The content panel is re-shown here because CloseBtnCallBack hides it.
        backToCountDown = ((ShouChongFirstContent)context).backToCountDown;

        content.gameObject.SetActive(true);
        this.shouchongType = (FirstRechargeType)UItype.Data;
        loadModel3d();

        this.SetUIView();

        SetEnterViewAnima();
    }

    private void SetEnterViewAnima()
    {
        rightSkel.Play("animation", false);
        leftSkel.Play("animation", false);
        leftDiamond.Play(true);
    }

    /// <summary>
    /// Resets all three skeletons so the next OnEnter plays the entry animations from the start.
    /// </summary>
    public override void PreExit()
    {
        base.PreExit();
        backToCountDown = false;
        rightSkel.ResetSpine();
        leftSkel.ResetSpine();
        leftDiamond.ResetSpine();
    }

    /// <summary>
    /// Both handled states fill the reward list. Only the visible button differs: recharge for
    /// NoRecharge, claim for RechargeNoLingqv.
    /// </summary>
    private void SetUIView()
    {
        switch (this.shouchongType)
        {
            case FirstRechargeType.NoRecharge:
                this.InitPartData();
                GotoRecharge.gameObject.SetActive(true);
                GotoLingqu.gameObject.SetActive(false);
                break;
            case FirstRechargeType.RechargeNoLingqv:
                this.InitPartData();
                GotoRecharge.gameObject.SetActive(false);
                GotoLingqu.gameObject.SetActive(true);
                break;
        }
    }


    /// <summary>
    /// Hides the content and, if backToCountDown is set, queues the countdown popup before popping
    /// this view. The view pops either way.
    /// </summary>
    public void CloseBtnCallBack()
    {
        content.gameObject.SetActive(false);
        if (backToCountDown)
        {
            PopupCommonCountDownUIViewArg popEnterContext = new PopupCommonCountDownUIViewArg();
            var mConstext = (ShouChongFirstContent)enterContext;
            // The flag is cleared on the shared context object, so any later OnEnter that receives
            // this context reads false and will not queue another countdown.
            mConstext.backToCountDown = false;
            popEnterContext.enterContext = mConstext;
            UIPopupQueueManager.UIPopupQueue popupQueue = new UIPopupQueueManager.UIPopupQueue(PopupUIType.CommonCountDownUIView, UIPopupQueueManager.UIPopupStateEnum.None, popEnterContext, PopupCommonCountDownUIViewCallBack);
            UIPopupQueueManager.Instance.AddPopup(popupQueue, false, true);
        }
        UISystem.Pop(UIFramework.UIType.ShouChongFirstView, true);
    }

    public class PopupCommonCountDownUIViewArg : EventArgs
    {
        public UIFramework.BaseContext enterContext;
    }


    /// <summary>
    /// Invoked by the popup queue with the argument built in CloseBtnCallBack. It pushes the
    /// countdown view with this view's enter context and fixed title and message text.
    /// </summary>
    private void PopupCommonCountDownUIViewCallBack(EventArgs args)
    {
        PopupCommonCountDownUIViewArg pcArg = args as PopupCommonCountDownUIViewArg;
        var arg = pcArg.enterContext;
        CommonCountDownArg cArg = new CommonCountDownArg(arg, "新人福利", "这么便宜的事情，你真的要错过吗？本皇再给你一次考虑的机会。这次可要想好咯……", 0);
        UISystem.Push(new CommonCountDownUIContext(cArg), false);
    }

    public void GotoRechargeCallBack()
    {
        GlobalMethod.PlayUISound("ui_3");
        // Clears the queue manager's pause flag before leaving for the shop.
        if (UIPopupQueueManager.Instance.autoFindRoadPause)
        {
            UIPopupQueueManager.Instance.autoFindRoadPause = false;
        }
        UISystem.Pop(UIFramework.UIType.ShouChongFirstView, true);
        UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi), false);
    }

    /// <summary>
    /// The tip is hidden both on screen and in the shared tip dictionary, so it stays off
    /// elsewhere. The claim is only sent when the FirstChargeGrid parameter is set and enough bag
    /// slots are free. For example, with a demand of 3 and 2 free slots, a hint shows the number 3.
    /// With 5 free slots, the claim request is sent and the view closes. If the parameter is empty,
    /// nothing beyond the sound and the tip change happens.
    /// </summary>
    public void GotoLingquCallBack()
    {
        GameNetworkManager.OpenFiveStarView(1, 0);
        if (ActivityTipIcon.activeSelf)
        {
            ActivityTipIcon.SetActive(false);
            GameActivityTipsManager.ActivityTipItemDict[21005].IsActive = false;
        }
        GlobalMethod.PlayUISound("ui_3");
        int bagRemainCount = GlobalMethod.GetBackRemainPack();
        if (!string.IsNullOrEmpty(TeldeRia.Common.Manager.DataTableManager.Get<ConfigSystemParams>().Dict["FirstChargeGrid"].Value))
        {
            int demand = int.Parse(TeldeRia.Common.Manager.DataTableManager.Get<ConfigSystemParams>().Dict["FirstChargeGrid"].Value);
            if (bagRemainCount >= demand)
            {
                GameNetworkManager.GetChongZhiJiangLi(GameGlobal.Data.roleData.RoleID, 1, 1);
                UISystem.Pop(UIFramework.UIType.ShouChongFirstView, true);
            }
            else
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("至少有{0}背包空格才可以领取"), demand));
            }
        }
    }


    /// <summary>
    /// 后台命令重新调整状态
    /// </summary>
    /// <param name="state"></param>
    public void ReSetUIByCommd(string state)
    {
        int state2 = Convert.ToInt32(state);
        if (state2 == 0)
        {
            GotoLingqu.gameObject.SetActive(false);
            GotoRecharge.gameObject.SetActive(true);
        }
        if (state2 == 1)
        {
            GotoLingqu.gameObject.SetActive(true);
            GotoRecharge.gameObject.SetActive(false);
        }
        if (state2 == 2)
        {
            GotoRecharge.gameObject.SetActive(false);
            GotoLingqu.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Set only after a successful load, so a failed read is retried on the next entry. Once set,
    /// the reward list is never rebuilt.
    /// </summary>
    bool isInit = false;
    //初始化部分数据
    public void InitPartData()
    {
        if (isInit)
            return;
        string path = "Config/Gifts/FirstCharge.xml";
        XElement xe = GameGlobal.GetGameIsoXml(path);
        if (xe == null)
            return;
        // The GiftList element only needs to exist. The Award list is read from the root element,
        // and only the first Award's GoodsOne attribute is used.
        XElement partNode = GameGlobal.GetXElement(xe, "GiftList");
        if (partNode == null)
            return;
        List<XElement> awardXmlArray = GameGlobal.GetXElementList(xe, "Award");
        partNode = awardXmlArray[0];
        if (partNode == null)
            return;
        string str = GameGlobal.GetXElementAttributeStr(partNode, "GoodsOne");
        addGoodsIconList(str);
        isInit = true;
    }

    //添加列表
    private void addGoodsIconList(string goodsStr)
    {
        string[] goodStrArr = goodsStr.Split(new char[] { '|' });
        string[] oneGoodInfoArr = null;
        GoodsData goodsData = null;
        //首先物品都设置不可见
        foreach (ShouChongFirstItem item in ShouChongItemList)
        {
            item.gameObject.SetActive(false);
        }
        int index = 0;
        for (int i = 0; i < goodStrArr.Length; i++)
        {
            oneGoodInfoArr = goodStrArr[i].Split(new char[] { ',' });
            if (oneGoodInfoArr.Length != 11)
                return;
            // Convert.ToBoolean accepts only "true" or "false", case-insensitively. Other text
            // throws.
            if (!Convert.ToBoolean(oneGoodInfoArr[9]))
                continue;
            // The string fields are passed in a reordered sequence, so any change to the config
            // layout must be matched by these indices.
            goodsData = GlobalMethod.GetDummyGoodsDataMu(Convert.ToInt32(oneGoodInfoArr[0]), Convert.ToInt32(oneGoodInfoArr[3]),
                        Convert.ToInt32(oneGoodInfoArr[4]), Convert.ToInt32(oneGoodInfoArr[6]), Convert.ToInt32(oneGoodInfoArr[5]), Convert.ToInt32(oneGoodInfoArr[2]),
                        Convert.ToInt32(oneGoodInfoArr[1]), Convert.ToInt32(oneGoodInfoArr[7]), null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0);
            goodsData.Quality = Convert.ToInt32(oneGoodInfoArr[8]);
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);

            // Items whose goods id has no config node are skipped without using up an index, so
            // the bone numbering stays contiguous.
            if (goodNode != null)
            {
                ShouChongFirstItem d = null;
                if (index < ShouChongItemList.Count)
                {
                    d = ShouChongItemList[index];
                }
                else
                {
                    d = GlobalMethod.NEW<ShouChongFirstItem>(null);
                    ShouChongItemList.Add(d);
                }
                d.transform.SetParent(listObj);
                d.transform.localPosition = Vector3.zero;
                d.transform.localScale = Vector3.one;
                // The follower is added once per pooled item and retargeted each time. The item
                // tracks bone "txk" + index on the right skeleton, so that skeleton must have a
                // bone for every shown reward.
                var follower = d.GetComponent<BoneFollowerGraphic>();
                if (follower == null)
                {
                    follower = d.gameObject.AddComponent<BoneFollowerGraphic>();
                    follower.followBoneRotation = false;
                }
                follower.boneName = "txk" + index;
                follower.skeletonGraphic = rightSkel;
                d.SetItemInfo(goodsData);
                // The extra effect appears only when ChangeLifeLevForEquip equals 1.
                d.specialEffect.gameObject.SetActive(goodsData.ChangeLifeLevForEquip == 1 ? true : false);
                index++;
                d.gameObject.SetActive(true);
            }
        }
    }
    //判断当前职业是否可以使用物品
    private bool IsGoodsToOccupation(int nGoodsID)
    {
        if (0 >= nGoodsID)
        {
            return false;
        }
        GoodNode good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(nGoodsID);
        int nOccupation = good.ToOccupation;
        if (nOccupation == -1)
        {
            return true;
        }
        else if (GameGlobal.CalcOriginalOccupationID(GameGlobal.Data.roleData.Occupation) == nOccupation)
        {
            return true;
        }
        return false;
    }
}
