/*
 * Drives a popup for a tracking crystal item, where the item's parameter string decides between
 * two states. In the input state the player types a target name and uses the item. In the tracked
 * state the view shows the target's map, coordinates and use count. Awake wires the buttons and
 * subscribes two logic events, and both those events and OnEnter funnel into RefreshUI, which
 * parses the string and toggles the input and button groups. From the tracked state the target can
 * be re-queried with a two second button cooldown, shared to team or guild chat, or reached by
 * auto pathing.
 */
using System;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TeldeRia.Client.Goods;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using JalraNia.TeldeRiaEngine;

public class MagicCrystalView : BaseView
{
    /// <summary>
    /// Item being used; set in OnEnter and passed back to Goods.Instance.ToUseGoods by both the
    /// track and refresh buttons.
    /// </summary>
    GoodsData goodsData;
    /// <summary>
    /// Reused across FindCallBack calls; each call overwrites its map, point, label and action type
    /// before handing it to auto pathing.
    /// </summary>
    TaskManager.TaskInfo taskInfo = new TaskManager.TaskInfo();
    private int TargetMapCode;
    private string TargetMapName;
    private int PointX;
    private int PointY;
    /// <summary>
    /// Built from PointX and PointY with Y stored in z, so the shared chat text and the pathing
    /// request both read x and z.
    /// </summary>
    private Vector3 TargetPoint;
    private string TargetName;//使用时输入的玩家名字
    private string PositionDes;//预期目标出现地点的字符串   显示坐标的
    private string useNum;//水晶的使用次数
    private string PositionInfo;//发出去的聊天信息
    private string PositiongData;//接收到服务器传来的数据

    private Button CancelBtn;//取消按钮
    private Button TrackBtn;//追踪按钮


    private Text Title;
    private Text targetName;//预计出现的目标名字显示
    private Text CurrentProgress;//次数显示
    private Text TargetPosition;//预计出现的目标地点显示
    private Button RefreshBtn;//刷新按钮
    private Button BackBtn;//返回按钮
    private Button ShareBtn;//分享按钮
    private Button shareMask;//分享时生成的遮罩层  会关闭上一个界面
    private Button FindBtn;//一键寻路按钮
    private Button ShareTeamBtn;//分享至队伍
    private Button ShareGuildBtn;//分享至公会

    private Button BtnClose;//界面关闭

    private Transform TargetInput;//未追踪时玩家目标输入位置
    private Transform TargetRefresh;//已经追踪时刷新玩家目标的位置

    private Transform setTarget;//没有追踪时的按钮组
    private Transform RefreshPos;//已经追踪时按钮组

    private Transform SharePanel;//分享选择层


    private string ViewName;//界面名称

    /// <summary>
    /// Subscribes both the crystal reply and the soul hunting event to RefreshUI, so either one can
    /// switch the view state while the object exists. ViewName comes from a fixed goods ID and is
    /// only used in the remaining-uses hint.
    /// </summary>
    void Awake()
    {
        initObj();
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(4500023);//获取道具名称
        ViewName = GameGlobal.GetLang(goodNode.Title);    
        MonoEventManager.Subscribe<string>(this.gameObject, LogicEventName.EVE_MagicCrystalReply, LogicEventName.EVE_HuntingSoul, (s) => {
            RefreshUI(s);
        });
    }

    public override void OnEnter(BaseContext context)
    {
        MagicCrystalContext magicCrystalContext = context as MagicCrystalContext;
        base.OnEnter(context);
        CloseSharePanel();//界面打开时不需要分享菜单
        goodsData = magicCrystalContext.goodsData;

        //界面显示名称
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);//获取道具名称
        // When the ID is missing from the goods table, Title keeps whatever text it had before.
        if(goodNode != null)//首先判断道具是否已经配置到配置表中了
        {
            Title.text = GameGlobal.GetLang(goodNode.Title);
        }

        // An empty jail_param shows the input state; any other value is parsed as a tracked
        // result.
        RefreshUI(goodsData.jail_param);//刷新UI


    }
    /// <summary>
    /// 组件初始化
    /// </summary>
    private void initObj()
    {
        Title = transform.Find("Bg/Title").GetComponent<Text>();

        CancelBtn = transform.Find("Bg/BtnGroup/setTarget/CancelBtn").GetComponent<Button>();
        // Cancel, close and back all play the same sound and pop this view.
        CancelBtn.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.MagicCrystalView);
        });
        TrackBtn = transform.Find("Bg/BtnGroup/setTarget/TrackBtn").GetComponent<Button>();
        TrackBtn.onClick.AddListener(TrackCallBack);

        targetName = transform.Find("Bg/targetName").GetComponent<Text>();
        CurrentProgress = transform.Find("Bg/CurrentProgress").GetComponent<Text>();
        TargetPosition = transform.Find("Bg/InputBg/TargetRefresh/TargetPosition").GetComponent<Text>();
        RefreshBtn = transform.Find("Bg/InputBg/TargetRefresh/RefreshBtn").GetComponent<Button>();
        RefreshBtn.onClick.AddListener(RefreshCallBack);

        BtnClose = transform.Find("Bg/BtnClose").GetComponent<Button>();
        BtnClose.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.MagicCrystalView);
        });

        BackBtn = transform.Find("Bg/BtnGroup/RefreshPos/BackBtn").GetComponent<Button>();
        BackBtn.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.MagicCrystalView);
        });
        ShareBtn = transform.Find("Bg/BtnGroup/RefreshPos/ShareBtn").GetComponent<Button>();
        ShareBtn.onClick.AddListener(ShowSharePanel);
        shareMask = transform.Find("Bg/BtnGroup/RefreshPos/SharePanel/shareMask").GetComponent<Button>();
        shareMask.onClick.AddListener(CloseSharePanel);
            FindBtn = transform.Find("Bg/BtnGroup/RefreshPos/FindBtn").GetComponent<Button>();
        FindBtn.onClick.AddListener(FindCallBack);


        TargetInput = transform.Find("Bg/InputBg/TargetInput").GetComponent<Transform>();
        TargetRefresh = transform.Find("Bg/InputBg/TargetRefresh").GetComponent<Transform>();

        setTarget = transform.Find("Bg/BtnGroup/setTarget").GetComponent<Transform>();
        RefreshPos = transform.Find("Bg/BtnGroup/RefreshPos").GetComponent<Transform>();

        SharePanel = transform.Find("Bg/BtnGroup/RefreshPos/SharePanel").GetComponent<Transform>();

        ShareTeamBtn = transform.Find("Bg/BtnGroup/RefreshPos/SharePanel/ShareTeamBtn").GetComponent<Button>();
        // Sends name|mapCode|x|z. For example, a target at (12,4) on map 5 gives Name|5|12|4,
        // since the coordinates were already divided by 1000 in InitData.
        ShareTeamBtn.onClick.AddListener(delegate ()
        {
            string logStr = TargetName;//TargetName是目标的名字
            logStr += "|" + TargetMapCode;//TargetMapCode是目标的地图
            logStr += "|" + TargetPoint.x + "|" + TargetPoint.z + "";//目标的坐标点

            GlobalMethod.SendMsgTeamInfo(logStr, null,
                                JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.PositionInfo);
            CloseSharePanel();
        });

        ShareGuildBtn = transform.Find("Bg/BtnGroup/RefreshPos/SharePanel/ShareGuildBtn").GetComponent<Button>();
        ShareGuildBtn.onClick.AddListener(delegate ()
        {

            string logStr = TargetName;//TargetName是目标的名字
            logStr += "|" + TargetMapCode;//TargetMapCode是目标的地图
            logStr += "|" + TargetPoint.x + "|" + TargetPoint.z + "";//目标的坐标点

            GlobalMethod.SendMsgGuildInfo(logStr, null,
              JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.PositionInfo);
            CloseSharePanel();
        });

    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    /// <param name="jail_param"></param>
    private void RefreshUI(String jail_param)
    {
        NKDebugTool.Log("使用水晶消息回来了" + jail_param);
        PositiongData = jail_param;
        // Only an exact empty string selects the input state; any other text must follow the
        // underscore format that InitData parses.
        if (PositiongData == string.Empty)
        {
            SetTargetUI();
        }
        else
        {
            RefreshPositionUI();
        }

    }

    /// <summary>
    /// 设置目标状态 显示UI
    /// </summary>
    private void SetTargetUI()
    {
        targetName.text = GameGlobal.GetLang("追踪玩家");
        TargetInput.GetComponent<InputField>().text = string.Empty;
        // Resets the counter so the input state always shows 0/10.
        useNum = "0";
        CurrentProgress.text = string.Format(GameGlobal.GetLang("已使用{0}/10"), useNum);
        SetType(false);
    }

    /// <summary>
    /// 刷新位置UI显示
    /// </summary>
    private void RefreshPositionUI()
    {
        InitData();//初始化目标信息相关数据
        // Remaining uses assume a cap of 10; with useNum 3 the hint reports 7.
        HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}还能使用{1}次"), ViewName, 10 - Convert.ToInt32(useNum)));
        targetName.text = TargetName;
        TargetPosition.text = PositionDes;
        CurrentProgress.text = string.Format(GameGlobal.GetLang("已使用{0}/10"), useNum);
        SetType(true);
    }

    /// <summary>
    /// 初始化位置相关数据
    /// </summary>
    private void InitData()
    {
        // Underscore-separated fields are 0 use count, 1 map code, 3 and 4 coordinates scaled by
        // 1000, and 5 target name; field 2 is not read. For 3_5_0_12500_4000_Name, integer
        // division gives point (12, 0, 4) and PositionDes MapName(12.4).
        useNum = PositiongData.Split('_')[0];
        TargetMapCode = Convert.ToInt32(PositiongData.Split('_')[1]);
        PointX = Convert.ToInt32(PositiongData.Split('_')[3]) / 1000;
        PointY = Convert.ToInt32(PositiongData.Split('_')[4]) / 1000;
        TargetPoint = new Vector3(PointX, 0, PointY);
        TargetName = PositiongData.Split('_')[5];

        string mapName = string.Empty;
        SettingNode settingNode = null;

        // Unknown map codes leave TargetMapName empty instead of failing the parse.
        if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(TargetMapCode, out settingNode))
        {
            mapName = settingNode.Name;
        }
        TargetMapName = mapName;

        PositionDes = string.Format("{0}({1}.{2})", GameGlobal.GetLang(TargetMapName), PointX, PointY);
        PositionInfo = string.Format(GameGlobal.GetLang("玩家{0}在{1}出现了！"), TargetName, PositionDes);
    }
    /// <summary>
    /// 设置未追踪和已追踪的按钮状态功能
    /// </summary>
    /// <param name="haveTarget"></param>
    private void SetType(bool haveTarget)
    {
        // The two input areas and the two button groups are always set to opposite states, so
        // exactly one of each pair is visible.
        TargetInput.gameObject.SetActive(!haveTarget);
        TargetRefresh.gameObject.SetActive(haveTarget);
        setTarget.gameObject.SetActive(!haveTarget);
        RefreshPos.gameObject.SetActive(haveTarget);
    }

    /// <summary>
    /// 追踪回调
    /// </summary>
    private void TrackCallBack()
    {
        // An empty name only shows a hint and does not use the item; the view itself changes only
        // when RefreshUI runs again.
        string _str = TargetInput.GetComponent<InputField>().text;
        if (_str != string.Empty)
        {
            Goods.Instance.ToUseGoods(goodsData, 0, _str);
            GlobalMethod.PlayUISound("ui_8", "ui");
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("请输入您要追踪的玩家姓名或ID"));
        }
    }

    /// <summary>
    /// 刷新按钮回调
    /// </summary>
    private void RefreshCallBack()
    {
        // Uses the item again without a name, unlike TrackCallBack, then disables the button so
        // Update can re-enable it two seconds later.
        Goods.Instance.ToUseGoods(goodsData, 0, string.Empty);
        GlobalMethod.PlayUISound("ui_8", "ui");
        RefreshBtn.interactable = false;
        passTime = 0;
    }

    /// <summary>
    /// 刷新按钮在2秒后再次启用
    /// </summary>
    float passTime;
    private void RefreshBtnEnable()
    {
        passTime += Time.deltaTime;
        if(passTime >= 2)
        {
            RefreshBtn.interactable = true;
        }
    }
    /// <summary>
    /// Polls every frame but only accumulates time while RefreshBtn is non-interactable; at 60 fps
    /// about 120 frames pass before it reopens.
    /// </summary>
    private void Update()
    {
        if(RefreshBtn.interactable == false)
        {
            RefreshBtnEnable();
        }
    }

    /// <summary>
    /// 一键寻路回调
    /// </summary>
    void FindCallBack()
    {
        // Only Normal scene classes allow pathing; other scenes show a hint and keep the view
        // open.
        if (GameGlobal.GetMapSceneUIClass(TargetMapCode) == SceneUIClasses.Normal)//判断是否准许寻路
        {
            taskInfo.mapCode = TargetMapCode;
            taskInfo.point = TargetPoint;
            taskInfo.autoFindRoldTargetName = GameGlobal.GetLang("自动寻路中...");
            taskInfo.actionType = TeldeRia.Common.Enum.ExtActionTypes.EXTACTION_NONE;
            TaskManager.AutoFindRoad(taskInfo);
            // Closes every view after starting pathing, not just this one.
            UISystem.PopAllView();
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("目标所在的场景无法寻路前往。"));
        }
    }

    /// <summary>
    /// 打开分享界面
    /// </summary>
    void ShowSharePanel()
    {
        SharePanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭分享界面
    /// </summary>
    void CloseSharePanel()
    {
        // Called on each OnEnter, after either share, and by the mask button, so the panel does
        // not stay open after a share.
        SharePanel.gameObject.SetActive(false);
    }

}
