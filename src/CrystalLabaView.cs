/*
 * Runs a five-column icon roll whose cost is checked against PlayerInfo Money3; the server decides
 * how many columns land on the CrystalName entry. On entry each column's config list is shuffled
 * and laid out as pooled icon objects, and the start button stays disabled until the
 * EVE_RefrshCrystalLabaData event brings the cost. Pressing start sends a request. The
 * EVE_CrystalLabaStartRoll event then picks which columns must show the crystal and gives each
 * column a chain of speed state nodes, and Update drives the columns while rolling. The roll ends
 * either through OnColStop or by skipping, and both paths request the reward and the cost again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;

public class CrystalLabaView : BaseView
{
    private int _curRollNum = 0;
    /// <summary>
    /// None or Roll. Update moves the columns, and start acts as skip, only while it is Roll.
    /// </summary>
    private RollState _curRollState;
    /// <summary>
    /// Cost of the next roll from the server; -1 marks that everything is won. It is reset to 0 on
    /// entry, so the owned amount is not shown in the warning color before the cost is known.
    /// </summary>
    private int _costNum = 0;
    /// <summary>
    /// Vertical spacing between icons in a column; InitCol places icons at multiples of it.
    /// </summary>
    private int _itemDistance = 75;
    private int _itemHeight = 76;
    private Button _btnClose;
    private Button _btnStart;
    private Text _textStart;
    private Text _textHaveNum;
    private Text _textCostNum;
    private Text _tips;
    private GameObject _objIcon;
    private Transform _rootCol1;
    private Transform _rootCol2;
    private Transform _rootCol3;
    private Transform _rootCol4;
    private Transform _rootCol5;
    private List<LaBaGiftResource> _listDataCol1;
    private List<LaBaGiftResource> _listDataCol2;
    private List<LaBaGiftResource> _listDataCol3;
    private List<LaBaGiftResource> _listDataCol4;
    private List<LaBaGiftResource> _listDataCol5;
    private List<LabaCol> _listLabaCol = new List<LabaCol>();
    /// <summary>
    /// Icons returned by PreExit, which GetIconObj reuses on the next entry instead of creating new
    /// instances.
    /// </summary>
    private Queue<GameObject> _iconObjPool = new Queue<GameObject>();
    /// <summary>
    /// Set when the server reports a cost of -1; start then only shows a message that closes the
    /// view.
    /// </summary>
    private bool _isGameOver;
    /// <summary>
    /// Time of the last start request or roll start; clicks within one second of it are ignored.
    /// </summary>
    private float _startRollTime;
    
    #region animation parama
    /// <summary>
    /// Speed phases per column: acceleration from InitSpeed1 for Duration1, a timed run at
    /// ConstSpeed1, then deceleration for Duration2 to ConstSpeed2. The numbers chain: 500 + 1000 ×
    /// 0.5 = 1000 matches ConstSpeed1, and 1000 − 1000 × 0.5 = 500 matches ConstSpeed2.
    /// </summary>
    private float InitSpeed1 = 500;
    private float Acceleration1 = 1000;
    private float Duration1 = 0.5f;
    private float ConstSpeed1 = 1000;
    private float DurationConst2 = 1f;
    private float ConstSpeed2 = 500;
    private float Acceleration2 = 1000;
    private float Duration2 = 0.5f;
    /// <summary>
    /// Name of the config entry that counts as the crystal; SetTarget compares each entry's Name
    /// with it.
    /// </summary>
    private string CrystalName = "7";
    #endregion

    void Awake()
    {
        _btnClose = transform.Find("UIRoot/BtnClose").GetComponent<Button>();
        _btnStart = transform.Find("UIRoot/Start").GetComponent<Button>();
        _textStart = _btnStart.transform.Find("TextStart").GetComponent<Text>();
        _rootCol1 = transform.Find("UIRoot/Body/Center/Col1");
        _rootCol2 = transform.Find("UIRoot/Body/Center/Col2");
        _rootCol3 = transform.Find("UIRoot/Body/Center/Col3");
        _rootCol4 = transform.Find("UIRoot/Body/Center/Col4");
        _rootCol5 = transform.Find("UIRoot/Body/Center/Col5");
        _objIcon = transform.Find("Icon").gameObject;
        _textHaveNum = transform.Find("UIRoot/CrystalNum/Have/Num").GetComponent<Text>();
        _textCostNum = transform.Find("UIRoot/CrystalNum/Cost/Num").GetComponent<Text>();
        _tips = transform.Find("UIRoot/Title/Tips").GetComponent<Text>();
        _btnClose.onClick.AddListener(OnClickClose);
        _btnStart.onClick.AddListener(OnClickStart);
        // One server event starts the roll and the other brings the cost and tips; coin changes
        // refresh the owned amount and are unhooked in OnDestroy.
        MonoEventManager.Subscribe(gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_CrystalLabaStartRoll, OnStartRoll);
        MonoEventManager.Subscribe(gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_RefrshCrystalLabaData, OnRefreshData);
        PlayerInfo.coinChange += RefreshCoin;
    }

    public override void StartEx()
    {}

    void Update()
    {
        // Columns advance only while rolling; the state node chains set in OnStartRoll do the
        // rest.
        if(_curRollState == RollState.Roll)
        {
            for (int i = 0; i < _listLabaCol.Count; i++)
                _listLabaCol[i].Update();
        }
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        // Requests the cost first; the start button stays disabled until OnRefreshData runs.
        LaBaStateManager.RequestRewardSpend();
        LaBaStateManager.firstOpened = true;
        LaBaStateManager.UnAliveTip();
        _costNum = 0;
        // InitConfig must run before InitUI, which lays out icons from the shuffled lists.
        InitConfig();
        InitUI();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    public override void PreExit()
    {
        base.PreExit();
        // Returns every icon to the pool hidden and drops each column's state node, so the next
        // entry starts with empty columns.
        for (int i = 0; i < _listLabaCol.Count; i++)
        {
            _listLabaCol[i].m_CurStateNode = null;
            for (int j = _listLabaCol[i].m_ListImgObj.Count - 1; j >= 0; j--)
            {
                _listLabaCol[i].m_ListImgObj[j].gameObject.SetActive(false);
                _iconObjPool.Enqueue(_listLabaCol[i].m_ListImgObj[j]);
            }
            _listLabaCol[i].m_ListImgObj.Clear();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        PlayerInfo.coinChange -= RefreshCoin;
    }

    /// <summary>
    /// 初始化图标顺序
    /// </summary>
    private void InitConfig()
    {
        // Each column gets its own config set, shuffled in place. A list position later serves as
        // both the icon position and the target index.
        _listDataCol1 = RandomList(DataTableManager.Get<ConfigOneArmBandit>().GetLaBaBigGiftResourceData(1));
        _listDataCol2 = RandomList(DataTableManager.Get<ConfigOneArmBandit>().GetLaBaBigGiftResourceData(2));
        _listDataCol3 = RandomList(DataTableManager.Get<ConfigOneArmBandit>().GetLaBaBigGiftResourceData(3));
        _listDataCol4 = RandomList(DataTableManager.Get<ConfigOneArmBandit>().GetLaBaBigGiftResourceData(4));
        _listDataCol5 = RandomList(DataTableManager.Get<ConfigOneArmBandit>().GetLaBaBigGiftResourceData(5));
    }

    /// <summary>
    /// 乱序
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private List<LaBaGiftResource> RandomList(List<LaBaGiftResource> list)
    {
        // Swaps each position with a random one across the whole list, so the same list instance
        // comes back reordered; an empty list comes back unchanged.
        LaBaGiftResource temp;
        int index = 0;
        for (int i = 0; i < list.Count; i++)
        {
            index = UnityEngine.Random.Range(0, list.Count);
            if(index != i)
            {
                temp = list[i];
                list[i] = list[index];
                list[index] = temp;
            }
        }
        return list;
    }

    /// <summary>
    /// 刷新剩余水晶数量
    /// </summary>
    /// <param name="index"></param>
    private void RefreshCoin(int index)
    {
        // Ignores every coinChange index other than 3.
        if(index == 3)
            RefreshCrystalNum();
    }

    private void RefreshCrystalNum()
    {
        int curNum = PlayerInfo.GetInt(PlayerInfo.Type.Money3);
        // The owned amount gets the normal number color when it covers the cost and a rich-text
        // color tag otherwise. For example, a cost of 10 with 8 owned uses the tag.
        _textHaveNum.text = _costNum <= curNum ? GlobalMethod.ChangeNumColor(curNum) : string.Format("<color=#ed4343>{0}</color>",curNum);
    }


    /// <summary>
    /// 显示滚动条
    /// </summary>
    private void InitUI()
    {
        // Clearing first keeps exactly five columns after re-entry, since InitCol appends. List
        // indices 0 to 4 map to Col1 to Col5.
        _listLabaCol.Clear();
        InitCol(_rootCol1, _listDataCol1, 1);
        InitCol(_rootCol2, _listDataCol2, 2);
        InitCol(_rootCol3, _listDataCol3, 3);
        InitCol(_rootCol4, _listDataCol4, 4);
        InitCol(_rootCol5, _listDataCol5, 5);
        _textStart.text = GameGlobal.GetLang("开始");
        _tips.text = string.Empty;
        // Disabled until OnRefreshData delivers the cost.
        _btnStart.interactable = false;
        RefreshCrystalNum();
    }

    /// <summary>
    /// 显示一列图片 计算出目标图片的index
    /// </summary>
    /// <param name="colRoot"></param>
    /// <param name="listImgConfig"></param>
    /// <param name="index"></param>
    private void InitCol(Transform colRoot, List<LaBaGiftResource> listImgConfig, int index)
    {
        LabaCol createCol = new LabaCol(_itemHeight, _itemDistance);
        GameObject partentObj = null;
        for (int i = 0; i < listImgConfig.Count; i++)
        {
            partentObj = GetIconObj();
            Image icon = partentObj.GetComponent<Image>();
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(icon, "laba/crystalLaba", listImgConfig[i].Resources);
            partentObj.transform.SetParent(colRoot);
            partentObj.transform.localScale = Vector3.one;
            // Integer division centers the column. With 7 icons, Count/2 is 3, so y runs 225, 150,
            // 75, 0, -75, -150, -225 and icon 3 sits at 0. With 6 icons, y runs from 225 down to
            // -150.
            partentObj.transform.localPosition = new Vector3(0, (listImgConfig.Count / 2 - i) * _itemDistance, 0);         
            partentObj.gameObject.SetActive(true);
            createCol.m_ListImgObj.Add(partentObj);
            // The icon at y 0 is recorded as the column's current selection.
            if (partentObj.transform.localPosition.y == 0)
                createCol.m_CurSelectObjIndex = i;
        }
        // m_index is 1-based, with Col1 getting 1.
        createCol.m_index = index;
        _listLabaCol.Add(createCol);
    }

    private GameObject GetIconObj()
    {
        if (_iconObjPool.Count > 0)
            return _iconObjPool.Dequeue();
        return Instantiate(_objIcon);
    }

    /// <summary>
    /// 点击开始按钮
    /// </summary>
    private void OnClickStart()
    {
        GlobalMethod.PlayUISound("comon_click", "ui");
        // Clicks within one second of the last request or roll start are dropped, which also
        // limits repeated requests while waiting for the server.
        if (Time.time - _startRollTime <= 1)
            return;
        // Once everything is won, start only shows a message whose button closes the view.
        if (_isGameOver)
        {
            string[] btn = { GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("您已经获得了所有奖品，去看看其他内容吧，有不一样的精彩哟！"), btn, (p) =>
            {
                if (UISystem.IsUIOpen(UIType.CrystalLabaView))
                    UISystem.Pop(UIType.CrystalLabaView);
            });
            return;
        }
        switch (_curRollState)
        {
            case RollState.None:
                //先发送服务器请求  请求到消息才开始滚动动画，否则消息发出并且未收到回复时 不允许进行下一次操作
                LaBaStateManager.RequestRewardInfo();
                // Starts the debounce; the roll itself begins from the EVE_CrystalLabaStartRoll
                // event.
                _startRollTime = Time.time;
                break;
            case RollState.Roll:
                // A second press while rolling jumps every column to its target and ends the roll
                // at once.
                SkipToTarget();
                break;
        }
    }

    /// <summary>
    /// 设置滚动需要的参数  服务器的回调
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="t"></param>
    private void OnRefreshData(LogicEventType eventType, object[] t)
    {
        // t[0] is the next cost, and t[1] is the roll count used to pick a tip.
        _costNum = (int)t[0];
        int curRoll = (int)t[1];
        _btnStart.interactable = true;
        // A cost of -1 means everything is won; the cost text keeps its old value.
        if (_costNum == -1)
        {
            _isGameOver = true;
            _tips.text = string.Empty;
        }
        else
        {
            _textCostNum.text = _costNum.ToString();
            string tips = string.Empty;
            string tipsConfig = GameGlobal.GetLang(DataTableManager.Get<ConfigOneArmBandit>().GetParamValueByName("RewardDesc"));
            string[] temp = tipsConfig.Split('|');
            // Example: RewardDesc "a|b|c" with curRoll 1 gives "b"; curRoll 3 or -1 gives no tip.
            if (temp.Length > curRoll && curRoll >= 0)
                tips = temp[curRoll];
            _tips.text = tips;
        }
        RefreshCrystalNum();
    }

    /// <summary>
    /// 滚动拉霸
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="t"></param>
    private void OnStartRoll(LogicEventType eventType, object[] t)
    {
        // t[0] is how many columns must land on the crystal.
        int colNum = (int)t[0];
        SetTargets(colNum);
        for (var i = 0; i < _listLabaCol.Count; i++)
        {
            LabaColStateNode stateNode = new LabaColStateNode(RollColState.Accelerate, InitSpeed1, Acceleration1, Duration1);
            // The first column's chain is: accelerate, run DurationConst2 at ConstSpeed1,
            // decelerate, then a final ConstSpeed2 node whose end calls OnColStop. RollToTarget is
            // hooked to the end of the deceleration.
            if (i == 0)
            {
                LabaColStateNode stateNode2 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed1, 0, DurationConst2);
                LabaColStateNode stateNode3 = new LabaColStateNode(RollColState.Decelerate, ConstSpeed1, Acceleration2, Duration2);
                LabaColStateNode stateNode4 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed2, 0, 0);
                stateNode.m_NextNode = stateNode2;
                stateNode2.m_NextNode = stateNode3;
                stateNode3.m_NextNode = stateNode4;
                stateNode3.OnEnd += _listLabaCol[i].RollToTarget;
                stateNode4.OnEnd += OnColStop;
            }
            else
            {
                // Later columns get an extra zero-duration ConstSpeed1 node after acceleration,
                // making five nodes instead of four; the hooks match the first column's.
                LabaColStateNode stateNode22 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed1, 0, 0);
                LabaColStateNode stateNode32 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed1, 0, DurationConst2);
                LabaColStateNode stateNode42 = new LabaColStateNode(RollColState.Decelerate, ConstSpeed1, Acceleration2, Duration2);
                LabaColStateNode stateNode52 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed2, 0, 0);
                stateNode.m_NextNode = stateNode22;
                stateNode22.m_NextNode = stateNode32;
                stateNode32.m_NextNode = stateNode42;
                stateNode42.m_NextNode = stateNode52;
                stateNode42.OnEnd += _listLabaCol[i].RollToTarget;
                stateNode52.OnEnd += OnColStop;
            }
            // Every column starts at InitSpeed1 on its first node, not yet moving to its target.
            _listLabaCol[i].m_RollSpeed = InitSpeed1;
            _listLabaCol[i].m_CurStateNode = stateNode;
            _listLabaCol[i].m_MovingToTarget = false;
        }

        _curRollState = RollState.Roll;
        // Restarts the one-second debounce, so a skip press can't follow the start at once.
        _startRollTime = Time.time;
        _textStart.text = GameGlobal.GetLang("跳过");
        GlobalMethod.PlayUISound("neon_reel_start", "effect");
    }

    /// <summary>
    /// 设置滚动列表目标 number：返回中奖列数（水晶图）
    /// </summary>
    /// <param name="num"></param>
    private void SetTargets(int num)
    {
        // Clamped to 1 through 5, so every roll shows at least one crystal column.
        if (num < 1)
            num = 1;
        if (num > 5)
            num = 5;
        List<int> terget = new List<int>();
        while (terget.Count < num)
        {
            // Random.Range with ints excludes 6, giving columns 1 to 5. Duplicates are redrawn
            // until num distinct columns are picked; for example, num 2 might give {4, 1}.
            int targetCol = UnityEngine.Random.Range(1, 6);
            if (!terget.Contains(targetCol))
                terget.Add(targetCol);
        }
        // The picked columns are 1-based, while _listLabaCol is 0-based.
        SetTarget(_listDataCol1, _listLabaCol[0], terget.Contains(1));
        SetTarget(_listDataCol2, _listLabaCol[1], terget.Contains(2));
        SetTarget(_listDataCol3, _listLabaCol[2], terget.Contains(3));
        SetTarget(_listDataCol4, _listLabaCol[3], terget.Contains(4));
        SetTarget(_listDataCol5, _listLabaCol[4], terget.Contains(5));
    }
    
    /// <summary>
    /// 设置滚动列表目标
    /// </summary>
    /// <param name="listData">图片列表</param>
    /// <param name="col"></param>
    /// <param name="showCrystal">显示水晶图</param>
    private void SetTarget(List<LaBaGiftResource> listData, LabaCol col, bool showCrystal)
    {
        List<int> target = new List<int>();
        for (int i = 0; i < listData.Count; i++)
        {
            // Crystal columns collect every index whose Name equals CrystalName, and the other
            // columns every index whose Name differs. Indices follow the shuffled list, which
            // matches the icon order built by InitCol.
            if (CrystalName.Equals(listData[i].Name) == showCrystal) target.Add(i);
        }
        // The list is empty when no entry matches.
        col.m_ListTargetIndex = target;
    }

    /// <summary>
    /// 跳转到目标
    /// </summary>
    private void SkipToTarget()
    {
        for (var i = 0; i < _listLabaCol.Count; i++)
        {
            // Each column is asked to jump, and the roll then ends directly without waiting for
            // OnColStop.
            _listLabaCol[i].SkipToTarget();
        }
        OnStopRoll();
    }

    /// <summary>
    /// 列滚动完毕回调
    /// </summary>
    /// <param name="index"></param>
    private void OnColStop(int index)
    {
        // An index inside the list advances that column to its next state; an index at or past the
        // count ends the roll.
        if (index < _listLabaCol.Count)
        {
            _listLabaCol[index].SwitchToNextNode();
            GlobalMethod.PlayUISound("neon_reel_stop", "effect");
        }
        else
            OnStopRoll();
    }

    /// <summary>
    /// 拉霸滚动结束
    /// </summary>
    private void OnStopRoll()
    {
        GlobalMethod.PlayUISound("slot_comon_applause", "effect");
        // Ends the roll by claiming the reward and requesting the cost again, as on entry.
        LaBaStateManager.RequestGetReward();//领取服务器中奖物品
        LaBaStateManager.RequestRewardSpend();
        _curRollState = RollState.None;
        _textStart.text = GameGlobal.GetLang("开始");
    }

    /// <summary>
    /// 关闭界面按钮响应
    /// </summary>
    private void OnClickClose()
    {
        GlobalMethod.PlayUISound("comon_click", "ui");
        // Closing mid-roll asks for confirmation first.
        if (_curRollState == RollState.Roll)
        {
            string[] btn = { GameGlobal.GetLang("确定"), GameGlobal.GetLang("取消") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("您正在进行拉霸，关闭界面后将随机发放水晶，您确认关闭界面么？"), btn, BtnCloseMsgBoxCallBack);
        }
        else
        {
            UISystem.Pop(UIType.CrystalLabaView);
            // A normal close replaces this view with the welfare view in SignInEach mode.
            UISystem.Push(new WelfareContext(new WelfareData(WelfareMode.SignInEach)));
        }
    }

    private void BtnCloseMsgBoxCallBack(int i)
    {
        // Acts only on button index 1 from the box; any other index keeps the view open.
        if (i != 1)
            return;
        // Skips first, so the roll still ends with the reward request. This path pops the view
        // without pushing the welfare view.
        if (_curRollState == RollState.Roll)
            SkipToTarget();
        UISystem.Pop(UIType.CrystalLabaView);
    }
}
