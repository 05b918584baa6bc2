/*
 * Runs a four-column slot-style buff picker view. Opening the view loads the zone's reel
 * configuration, fills each column with pooled image objects and pauses auto pathing. The Start
 * button asks LaBaStateManager to start a roll, and the EVE_LabaStartRoll event that follows picks
 * the target entries and gives each column a chain of speed-state nodes, which Update drives until
 * OnColStop gets an index past the last column. After the first roll only columns 2–4 move again;
 * the player can re-roll, claim with Get, or confirm Close, which also claims. Leaving the view
 * returns the images to the pools, resumes auto pathing and marks the popup finished.
 */
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Scene;
using TeldeRia.Common.EvnetSystem;

/// <summary>
/// _curRollNum counts finished rolls in the current opening and is reset in OnPreEnter. A value of
/// 0 decides three things: whether the buff column rolls, which close warning is shown, and which
/// guide step starts.
/// </summary>
public class LabaView : BaseView
{
    //每个items的间距
    int _itemDistance = 75;
    //item的高度
    int _itemHeight = 36;
    //存放所有Num，Col
    List<LabaCol> _listLabaCol = new List<LabaCol>();
    //当前滚动次数
    int _curRollNum;
    //当前滚动状态
    RollState _curRollState;
    //目标物体状态
    Constants.LaPaBuff _targetLabaBuff = new Constants.LaPaBuff();
    //目标物体的拉霸祖
    LaBaData _targetLabaData;
    //目标物体配置
    LaBaResource _targetResConfigCol1;
    LaBaResource _targetResConfigCol2;
    LaBaResource _targetResConfigCol3;
    LaBaResource _targetResConfigCol4;
    //Buff配置
    List<LaBaResource> _listDataCol1;
    /// <summary>
    /// Columns 2–4 hold the entries built in InitConfig from multipleList (resource type 4),
    /// numList (type 3) and timeList (type 2). Column 1 holds the zone's buff IDs (type 1).
    /// SetTarget may overwrite entry 0 of any of these lists.
    /// </summary>
    List<LaBaResource> _listDataCol2;
    List<LaBaResource> _listDataCol3;
    List<LaBaResource> _listDataCol4;
    //关闭按钮
    Button _btnClose;
    //开始、跳过按钮
    Button _btnStart;
    //领取按钮
    Button _btnGet;
    Text _textStart;
    Text _textTryAgain;
    Text _textLastNum;

    //拉霸Trigger
    LaPaTrigger _lapaTrigger;
    //物体pool
    Queue<GameObject> _imgBuffObjPool = new Queue<GameObject>();
    /// <summary>
    /// Both pools are refilled in PreExit and drained by GetImgBuffObj and GetImgNumberObj. Column
    /// 1 always uses the buff pool and the other columns use the number pool, so the two kinds of
    /// object never mix.
    /// </summary>
    Queue<GameObject> _imgNumberObjPool = new Queue<GameObject>();
    //Buff图片预设体
    GameObject _objImgBuff;
    //次数图片预设体
    GameObject _objImgNumber;
    /// <summary>
    /// Parents for the image objects of each column. InitCol destroys their children on every
    /// opening, so only pooled objects that were moved away in PreExit survive.
    /// </summary>
    Transform _rootCol1;
    Transform _rootCol2;
    Transform _rootCol3;
    Transform _rootCol4;
    Text _textBuffName;
    Text _textTips;
    /// <summary>
    /// Set only when this view stopped an active auto-path, so PreExit resumes pathing only in that
    /// case.
    /// </summary>
    bool _autoFindRoadPause;
    //是否正在引导
    bool _guiding;
    //拉霸引导ID
    int _labaGuidID;

    #region 转换policy相关参数
    /// <summary>
    /// With these values, 500 + 2500 × 0.2 = 1000, which equals ConstSpeed1, and 1000 − 2000 × 0.2
    /// = 600, which equals ConstSpeed2. If LabaCol applies acceleration linearly, each phase ends
    /// at the speed the next phase starts from, so keep the values in step when tuning.
    /// </summary>
    float InitSpeed1 = 500;
    float Acceleration1 = 2500;
    float Duration1 = 0.2f;
    float ConstSpeed1 = 1000;
    float DurationConst2 = 0.4f;
    float ConstSpeed2 = 600;
    float Acceleration2 = 2000;
    float Duration2 = 0.2f;
    #endregion


    /// <summary>
    /// The close, start and get buttons, plus the LastNum and TryAgain texts, are found here once
    /// per instance. A roll begins only when EVE_LabaStartRoll arrives; pressing Start does not
    /// begin one directly.
    /// </summary>
    void Awake()
    {
        _btnClose = transform.Find("UIRoot/BtnClose").GetComponent<Button>();
        _btnStart = transform.Find("UIRoot/Start").GetComponent<Button>();
        _btnGet = transform.Find("UIRoot/Get").GetComponent<Button>();
        _textStart = _btnStart.transform.Find("TextStart").GetComponent<Text>();
        _textTryAgain = _btnStart.transform.Find("TextAgain").GetComponent<Text>();
        _textLastNum = _btnStart.transform.Find("TextLastNum").GetComponent<Text>();

        _rootCol1 = transform.Find("UIRoot/Body/Center/Col1");
        _rootCol2 = transform.Find("UIRoot/Body/Center/Col2");
        _rootCol3 = transform.Find("UIRoot/Body/Center/Col3");
        _rootCol4 = transform.Find("UIRoot/Body/Center/Col4");

        _objImgBuff = transform.Find("ImageBuff").gameObject;
        _objImgNumber = transform.Find("ImageNumber").gameObject;

        _textBuffName = transform.Find("UIRoot/Title/BuffName").GetComponent<Text>();
        _textTips = transform.Find("UIRoot/Title/Tips").GetComponent<Text>();

        _btnClose.onClick.AddListener(OnClickClose);
        _btnStart.onClick.AddListener(OnClickStart);
        _btnGet.onClick.AddListener(OnClickGet);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_LabaStartRoll, OnStartRoll);
    }

    public override void StartEx()
    {

    }

    //每帧滚动所有Col的list
    void Update()
    {
        // Columns advance only while a roll is running. Each LabaCol.Update steps through its own
        // state-node chain.
        if (_curRollState == RollState.Roll)
        {
            if (_curRollNum == 0)
            {
                for (int i = 0; i < _listLabaCol.Count; i++)
                {
                    _listLabaCol[i].Update();
                }
            }
            else
            {
                // After the first roll, column 1 (the buff) stays on its result and only the other
                // three columns move.
                for (int i = 1; i < _listLabaCol.Count; i++)
                {
                    _listLabaCol[i].Update();
                }
            }
        }
    }

    /// <summary>
    /// 显示拉霸
    /// </summary>
    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        LabaContext labaContext = context as LabaContext;
        _lapaTrigger = labaContext.m_Trigger;
        // InitConfig has to run before InitUI, which builds the columns from its lists, and before
        // CheckCanGuide, which reads _labaGuidID.
        InitConfig();
        InitUI();
        _curRollNum = 0;
        // Reset so that the first ShowTips of this opening draws a fresh base ratio in
        // GetRandomRatio.
        _curRatio = -1;
        CheckCanGuide();
        
        //自动寻路时，暂定自动寻路
        if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
        {
            _autoFindRoadPause = true;
            WorldSystem.Instance.StopAutoFindRoad(true);
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Runs after OnPreEnter has set _guiding, so the first guide step can start as soon as the
        // view is shown.
        DoLabaGuide();
    }

    /// <summary>
    /// 关闭拉霸
    /// </summary>
    public override void PreExit()
    {
        base.PreExit();

        // Each column drops its state chain and gives its image objects back to the pool matching
        // the prefab InitCol took them from.
        for (int i = 0; i < _listLabaCol.Count; i++)
        {
            _listLabaCol[i].m_CurStateNode = null;
            for (int j = _listLabaCol[i].m_ListImgObj.Count - 1; j >= 0; j--)
            {
                _listLabaCol[i].m_ListImgObj[j].gameObject.SetActive(false);
                if (i == 0)
                {
                    // Moving the objects out from under the column root keeps them alive when
                    // InitCol calls DestroyChildren on the next opening.
                    _listLabaCol[i].m_ListImgObj[j].transform.SetParent(WorldSystem.Instance.DataObjRoot.transform);
                    _imgBuffObjPool.Enqueue(_listLabaCol[i].m_ListImgObj[j]);
                }
                else
                {
                    _listLabaCol[i].m_ListImgObj[j].transform.SetParent(WorldSystem.Instance.DataObjRoot.transform);
                    _imgNumberObjPool.Enqueue(_listLabaCol[i].m_ListImgObj[j]);
                }
            }
            _listLabaCol[i].m_ListImgObj.Clear();
        }
        //恢复自动寻路
        if (_autoFindRoadPause)
        {
            _autoFindRoadPause = false;
            GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
            // Pathing is switched back on only because this view paused it.
            TaskManager.AutoFindRoad(null, 2000);
        }

        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.LabaPopView);
    }

    /// <summary>
    /// 当前拉霸配置
    /// </summary>
    void InitConfig()
    {
        List<int> lapaBuffIDlist = null;
        // If the zone has no buff IDs, or no data is found for the first one, the method returns
        // before the column lists are refreshed.
        lapaBuffIDlist = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaDataBuffID(_lapaTrigger.ZoneID);
        if (lapaBuffIDlist == null || lapaBuffIDlist.Count <= 0)
        {
            return;
        }
        LaBaData laBaData = null;
        laBaData = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaDataByBuffID(lapaBuffIDlist[0], _lapaTrigger.ZoneID);
        if (laBaData == null)
        {
            return;
        }
        List<int> multipleList = new List<int>();
        List<int> timeList = new List<int>();
        List<int> numList = new List<int>();
        // Each list is cut to the number of buff IDs and to its own array length. For example,
        // with 3 buff IDs and Multiple of length 5, only the first 3 multiples are kept.
        for (int i = 0; i < lapaBuffIDlist.Count; i++)
        {
            if (i < laBaData.Multiple.Length)
            {
                multipleList.Add(laBaData.Multiple[i]);
            }
            if (i < laBaData.time.Length)
            {
                timeList.Add(laBaData.time[i]);
            }
            if (i < laBaData.Num.Length)
            {
                numList.Add(laBaData.Num[i]);
            }
        }
        _listDataCol1 = DataTableManager.Get<ConfigOneArmBandit>().GetReelResourceData(1, lapaBuffIDlist, -1);
        _listDataCol2 = DataTableManager.Get<ConfigOneArmBandit>().GetReelResourceData(4, multipleList, laBaData.MultipleType);
        _listDataCol3 = DataTableManager.Get<ConfigOneArmBandit>().GetReelResourceData(3, numList, -1);
        _listDataCol4 = DataTableManager.Get<ConfigOneArmBandit>().GetReelResourceData(2, timeList, laBaData.timeType);
        // The guide ID is read from a system parameter; _labaGuidID keeps its earlier value when
        // the parameter is empty.
        string guideID = GameGlobal.GetSystemParamByName("LaBaGuideID");
        if (!string.IsNullOrEmpty(guideID))
        {
            _labaGuidID = int.Parse(guideID);
        }
    }

    /// <summary>
    /// 初始化界面显示
    /// </summary>
    void InitUI()
    {
        // Cleared before the rebuild so that indices 0–3 always map to columns 1–4, which
        // OnStartRoll and PreExit depend on.
        _listLabaCol.Clear();
        InitCol(_rootCol1, _listDataCol1, 1);
        InitCol(_rootCol2, _listDataCol2, 2);
        InitCol(_rootCol3, _listDataCol3, 3);
        InitCol(_rootCol4, _listDataCol4, 4);

        NKBaseSDK.StartHitPoint("Laba", "OpenLaba", "弹出拉霸");
        ShowTextBtnStart(true, GameGlobal.GetLang("开始"));
        _textTryAgain.gameObject.SetActive(false);
        _textLastNum.gameObject.SetActive(false);
        _btnGet.interactable = false;

        _textBuffName.text = string.Empty;
        _textTips.text = string.Empty;
    }

    /// <summary>
    /// 生成一排Items
    /// </summary>
    void InitCol(Transform colRoot, List<LaBaResource> listImgConfig, int index)
    {
        // Old children are removed so that a column never shows leftovers from a previous opening.
        colRoot.DestroyChildren();

        LabaCol col = new LabaCol(_itemHeight, _itemDistance);
        for (int i = 0; i < listImgConfig.Count; i++)
        {
            GameObject imgObj;
            if (index == 1)
            {
                imgObj = GetImgBuffObj();
                LabaColImgBuff imgBuff = imgObj.GetComponent<LabaColImgBuff>();
                if (imgBuff == null)
                {
                    imgBuff = imgObj.AddComponent<LabaColImgBuff>();
                }
                imgBuff.SetValue(listImgConfig[i]);
            }
            else
            {
                imgObj = GetImgNumberObj();
                LabaColImgNum imgNum = imgObj.GetComponent<LabaColImgNum>();
                if (imgNum == null)
                {
                    imgNum = imgObj.AddComponent<LabaColImgNum>();
                }
                imgNum.SetValue(listImgConfig[i]);
            }
            imgObj.transform.SetParent(colRoot);
            imgObj.transform.localScale = Vector3.one;
            // Items are stacked downward from the top, 75 units apart. With 5 entries, 5/2 = 2, so
            // item 0 sits at y 150, item 2 at 0 and item 4 at −150. With 4 entries the positions
            // are 150, 75, 0 and −75.
            imgObj.transform.localPosition = new Vector3(0, (listImgConfig.Count / 2 - i) * _itemDistance, 0);
            imgObj.gameObject.SetActive(true);
            col.m_ListImgObj.Add(imgObj);
            // The item at y 0 is the visible centre, which is always index Count/2.
            if (imgObj.transform.localPosition.y == 0)
            {
                col.m_CurSelectObjIndex = i;
            }
        }
        col.m_index = index;
        _listLabaCol.Add(col);
    }

    /// <summary>
    /// Reuses a pooled object when one is available, otherwise clones the prefab. A pooled object
    /// is still inactive until InitCol activates it.
    /// </summary>
    GameObject GetImgBuffObj()
    {
        if (_imgBuffObjPool.Count > 0)
        {
            return _imgBuffObjPool.Dequeue();

        }
        else
        {
            return GameObject.Instantiate(_objImgBuff);
        }
    }

    GameObject GetImgNumberObj()
    {
        if (_imgNumberObjPool.Count > 0)
        {
            return _imgNumberObjPool.Dequeue();
        }
        else
        {
            return GameObject.Instantiate(_objImgNumber);
        }
    }

    /// <summary>
    /// 开始抽取，跳过
    /// </summary>
    void OnClickStart()
    {
        GlobalMethod.PlayUISound("comon_click", "ui");

        // While a roll is running the same button acts as skip; in any other state it requests a
        // new roll.
        switch (_curRollState)
        {
            case RollState.None:
                LaBaStateManager.RequestStartLaba();
                break;
            case RollState.Roll:
                SkipToTarget();
                break;
        }
    }

    /// <summary>
    /// 显示开始按钮
    /// </summary>
    void ShowTextBtnStart(bool isShow, string text = "")
    {
        _textStart.gameObject.SetActive(isShow);
        _textStart.text = text;
    }

    /// <summary>
    /// 开始转动
    /// </summary>
    void OnStartRoll(LogicEventType e, object[] t)
    {
        
        // The event's first argument is the server-chosen result. It is looked up by ID and turned
        // into one target resource per column.
        _targetLabaBuff = t[0] as Constants.LaPaBuff;
        if (_targetLabaBuff == null)
        {
            return;
        }
        _targetLabaData = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaDataByID(_targetLabaBuff.ID);
        if (_targetLabaData == null)
        {
            return;
        }
        //目标转动物体的配置
        _targetResConfigCol1 = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaResource(1, _targetLabaData.BuffID, -1);
        // Kept in a field so that the close callback can report the same buff later.
        laBaResource = _targetResConfigCol1;
        _targetResConfigCol2 = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaResource(4, _targetLabaBuff.multiple, _targetLabaData.MultipleType);
        _targetResConfigCol3 = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaResource(3, _targetLabaBuff.num, -1);
        _targetResConfigCol4 = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaResource(2, _targetLabaBuff.time, _targetLabaData.timeType);
        // Must run before the node chains start, so that each column knows which indices it may
        // stop on.
        SetTarget(_targetResConfigCol1, _listDataCol1, _listLabaCol[0]);
        SetTarget(_targetResConfigCol2, _listDataCol2, _listLabaCol[1]);
        SetTarget(_targetResConfigCol3, _listDataCol3, _listLabaCol[2]);
        SetTarget(_targetResConfigCol4, _listDataCol4, _listLabaCol[3]);
        //上报埋点开始拉霸
        if (_targetResConfigCol1 != null)
        {
            NKBaseSDK.StartHitPoint("Laba", "StartLaba", string.Format("点击拉霸BuffID={0}Buff内容###BuffName={1}", laBaResource.TypeValue, laBaResource.Name));
        }
        //刷新policy
        if (_curRollNum == 0)
        {
            // On the first roll all four columns get chains. Column 1 goes accelerate, const,
            // decelerate, const-end; each other column gets an extra const node with duration 0
            // ahead of its timed const.
            for (int i = 0; i < _listLabaCol.Count; i++)
            {
                LabaColStateNode Accelerate = new LabaColStateNode(RollColState.Accelerate, InitSpeed1, Acceleration1, Duration1);
                if (i == 0)
                {
                    LabaColStateNode Const1 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed1, 0, DurationConst2);
                    LabaColStateNode Decelerate1 = new LabaColStateNode(RollColState.Decelerate, ConstSpeed1, Acceleration2, Duration2);
                    LabaColStateNode ConstEnd = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed2, 0, 0);

                    Accelerate.m_NextNode = Const1;
                    Const1.m_NextNode = Decelerate1;
                    Decelerate1.m_NextNode = ConstEnd;

                    Const1.OnStart += _listLabaCol[i].SwitchToBlur;
                    Const1.OnEnd += _listLabaCol[i].SwitchToNormal;
                    Decelerate1.OnEnd += _listLabaCol[i].RollToTarget;
                    ConstEnd.OnEnd += OnColStop;
                }
                else
                {
                    // The zero-length const node sits between the acceleration and the timed
                    // const. If OnColStop is given the stopping column's m_index (1–4), each stop
                    // calls SwitchToNextNode on the following column, which staggers the stops.
                    LabaColStateNode Const1 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed1, 0, 0);
                    LabaColStateNode Const2 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed1, 0, DurationConst2);
                    LabaColStateNode Decelerate1 = new LabaColStateNode(RollColState.Decelerate, ConstSpeed1, Acceleration2, Duration2);
                    LabaColStateNode ConstEnd = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed2, 0, 0);

                    Accelerate.m_NextNode = Const1;
                    Const1.m_NextNode = Const2;
                    Const2.m_NextNode = Decelerate1;
                    Decelerate1.m_NextNode = ConstEnd;

                    Const1.OnStart += _listLabaCol[i].SwitchToBlur;
                    Const2.OnEnd += _listLabaCol[i].SwitchToNormal;
                    Decelerate1.OnEnd += _listLabaCol[i].RollToTarget;
                    ConstEnd.OnEnd += OnColStop;
                }
                // Every rolling column restarts at InitSpeed1 with target motion cleared, whatever
                // speed it held at the end of the last roll.
                _listLabaCol[i].m_RollSpeed = InitSpeed1;
                _listLabaCol[i].m_CurStateNode = Accelerate;
                _listLabaCol[i].m_MovingToTarget = false;
            }
        }
        else
        {
            // On later rolls column 1 is skipped, and column 2 takes the simple chain because it
            // is now the first column to move.
            for (int i = 1; i < _listLabaCol.Count; i++)
            {
                LabaColStateNode Accelerate = new LabaColStateNode(RollColState.Accelerate, InitSpeed1, Acceleration1, Duration1);
                if (i == 1)
                {
                    LabaColStateNode Const1 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed1, 0, DurationConst2);
                    LabaColStateNode Decelerate1 = new LabaColStateNode(RollColState.Decelerate, ConstSpeed1, Acceleration2, Duration2);
                    LabaColStateNode ConstEnd = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed2, 0, 0);

                    Accelerate.m_NextNode = Const1;
                    Const1.m_NextNode = Decelerate1;
                    Decelerate1.m_NextNode = ConstEnd;

                    Const1.OnStart += _listLabaCol[i].SwitchToBlur;
                    Const1.OnEnd += _listLabaCol[i].SwitchToNormal;
                    Decelerate1.OnEnd += _listLabaCol[i].RollToTarget;
                    ConstEnd.OnEnd += OnColStop;
                }
                else
                {
                    LabaColStateNode Const1 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed1, 0, 0);
                    LabaColStateNode Const2 = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed1, 0, DurationConst2);
                    LabaColStateNode Decelerate1 = new LabaColStateNode(RollColState.Decelerate, ConstSpeed1, Acceleration2, Duration2);
                    LabaColStateNode ConstEnd = new LabaColStateNode(RollColState.ConstSpeed, ConstSpeed2, 0, 0);

                    Accelerate.m_NextNode = Const1;
                    Const1.m_NextNode = Const2;
                    Const2.m_NextNode = Decelerate1;
                    Decelerate1.m_NextNode = ConstEnd;

                    Const1.OnStart += _listLabaCol[i].SwitchToBlur;
                    Const2.OnEnd += _listLabaCol[i].SwitchToNormal;
                    Decelerate1.OnEnd += _listLabaCol[i].RollToTarget;
                    ConstEnd.OnEnd += OnColStop;
                }
                _listLabaCol[i].m_RollSpeed = InitSpeed1;
                _listLabaCol[i].m_CurStateNode = Accelerate;
                _listLabaCol[i].m_MovingToTarget = false;
            }
        }
        // The start label becomes the skip label, and Get stays disabled until OnStopRoll.
        _curRollState = RollState.Roll;
        ShowTextBtnStart(true, GameGlobal.GetLang("跳过"));
        _textTryAgain.gameObject.SetActive(false);
        _textLastNum.gameObject.SetActive(false);
        _btnGet.interactable = false;
        GlobalMethod.PlayUISound("neon_reel_start", "effect");
    }

    /// <summary>
    /// Collects every index whose TypeValue matches the target. For example, TypeValues [3, 7, 3,
    /// 9] with target 3 give [0, 2].
    /// </summary>
    void SetTarget(LaBaResource target, List<LaBaResource> listData, LabaCol col)
    {
        //改变centerImg为target
        List<int> indexList = new List<int>();
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].TypeValue == target.TypeValue)
            {
                indexList.Add(i);
            }
        }
        // If no entry matches, the first image and listData[0] are replaced by the target, so
        // index 0 becomes the only valid stop.
        if (indexList.Count == 0)
        {
            LabaColImg img = col.m_ListImgObj[0].GetComponent<LabaColImg>();
            img.SetValue(target);
            indexList.Add(0);
            listData[0] = target;
        }
        col.m_ListTargetIndex = indexList;
    }

    /// <summary>
    /// 跳过转动
    /// </summary>
    void SkipToTarget()
    {
        // Each column jumps to its target before the roll is finished at once through OnStopRoll.
        for (int i = 0; i < _listLabaCol.Count; i++)
        {
            _listLabaCol[i].SkipToTarget();
        }
        OnStopRoll();
    }

    /// <summary>
    /// 一列转动结束
    /// </summary>
    void OnColStop(int index)
    {
        // An index below the column count advances that column's state chain and plays a stop
        // sound. Any other index ends the whole roll.
        if (index < _listLabaCol.Count)
        {
            _listLabaCol[index].SwitchToNextNode();
            GlobalMethod.PlayUISound("neon_reel_stop", "effect");
        }
        else
        {
            OnStopRoll();
        }
    }

    /// <summary>
    /// 全部转动结束
    /// </summary>
    void OnStopRoll()
    {
        GlobalMethod.PlayUISound("slot_comon_applause", "effect");
        // Incremented here, including after a skip, so that the next roll leaves column 1 alone
        // and the close warning changes.
        _curRollNum++;
        _curRollState = RollState.None;
        ShowTextBtnStart(false);
        _textTryAgain.gameObject.SetActive(true);
        _textLastNum.gameObject.SetActive(true);
        string target = string.Empty;
        // The remaining-change text is set only for m_HuanType 2 or 3; for other values it keeps
        // whatever it last held.
        if (LaBaStateManager.Instance.m_HuanType == 2)
        {
            target = "免费换剩{0}次";
            _textLastNum.text = string.Format(GameGlobal.GetLang(target), LaBaStateManager.Instance.m_changeNum);
        }
        else if(LaBaStateManager.Instance.m_HuanType == 3)
        {
            target = "棒棒糖换剩{0}次";
            _textLastNum.text = string.Format(GameGlobal.GetLang(target), LaBaStateManager.Instance.m_changeNum);
        }
        _btnGet.interactable = true;
        ShowBuffName();
        ShowTips();
        DoLabaGuide();
    }

    void ShowBuffName()
    {
        // The localized NameShow format of the column-1 target is filled with the rolled multiple
        // and num.
        _textBuffName.text = string.Format(GameGlobal.GetLang(_targetResConfigCol1.NameShow), _targetLabaBuff.multiple, _targetLabaBuff.num);
    }

    void ShowTips()
    {
        // A percentage is shown only for buff IDs listed in the ChongZhiBuff parameter; otherwise
        // the tip is cleared.
        if (GetBuffIDList().Contains(_targetLabaData.BuffID))
        {
            _textTips.text = string.Format(GameGlobal.GetLang("当前有<color=#F77676FF>{0}%</color>的玩家通过此buff充值<color=#F77676FF>648</color>"), GetRandomRatio().ToString("F2"));
        }
        else
        {
            _textTips.text = string.Empty;
        }
    }

    /// <summary>
    /// 领取奖励buff
    /// </summary>
    void OnClickGet()
    {
        GlobalMethod.PlayUISound("comon_click", "ui");
        // Claiming is ignored while the reels are moving.
        switch (_curRollState)
        {
            case RollState.None:
                LaBaStateManager.RequestGetLaba();
                break;
            case RollState.Roll:
                break;
        }
    }

    /// <summary>
    /// 关闭拉霸界面
    /// </summary>
    void OnClickClose()
    {
        GlobalMethod.PlayUISound("comon_click", "ui");
        string[] msgBtnNames = new string[] { GameGlobal.GetLang("确定"), GameGlobal.GetLang("取消") };
        string msg = string.Empty;
        // Before any finished roll the first warning is shown; after one, the second warning is
        // shown.
        if (_curRollNum <= 0)
        {
            msg = GameGlobal.GetLang("您尚未开始天机符令玩法，关闭界面后将随机触发一条buff，且无法更换，您确认关闭界面么？");
        }
        else
        {
            msg = GameGlobal.GetLang("您尚未领取buff，点击换一下按钮后可更换新的buff，关闭界面后则直接领取当前buff，您确认关闭界面么？");
        }
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msg, msgBtnNames, BtnCloseMsgBoxCallBack);
    }

    LaBaResource laBaResource;
    void BtnCloseMsgBoxCallBack(int i)
    {
        // Only a callback value of 1 proceeds; any other value keeps the view open.
        if (i != 1) { return; }
        if (_curRollState == RollState.Roll)
        {
            SkipToTarget();
        }

        //点击关闭界面时，领取buff
        LaBaStateManager.RequestGetLaba();
        // laBaResource was set in OnStartRoll, so this guard relies on it matching
        // _targetResConfigCol1.
        if (_targetResConfigCol1 != null)
        {
            NKBaseSDK.StartHitPoint("Laba", "CloseLaba", string.Format("关闭拉霸BuffID={0}Buff内容###BuffName={1}", laBaResource.TypeValue, laBaResource.Name));
        }
        UISystem.Pop(UIType.LabaView);
    }


    //本次buff的充值比率，-1表示尚未产生随机值
    float _curRatio = -1;
    //buff充值比率区间最小值
    float minRatio = -1;
    //机率随机区间最大值
    float maxRatio = -1;
    /// <summary>
    /// The bounds of the per-call increase, read from ChongZhiAddQuJian, are cached like minRatio
    /// and maxRatio.
    /// </summary>
    float minAddRation = -1;
    float maxAddRation = -1;

    /// <summary>
    /// The first call in an opening draws a base value, and later calls add a small random step to
    /// it. For example, with a range of "10,20" and a step of "0.1,0.5", a draw of 14.3 followed by
    /// a step of 0.27 gives 14.57.
    /// </summary>
    float GetRandomRatio()
    {
        if (_curRatio != -1)
        {
            if (minAddRation==-1 || maxAddRation == -1)
            {
                string addRatio = DataTableManager.Get<ConfigSystemParams>().GetValueByName("ChongZhiAddQuJian");
                if (addRatio != string.Empty)
                {
                    string[] strs = addRatio.Split(',');
                    if (strs.Length == 2)
                    {
                        minAddRation = float.Parse(strs[0]);
                        maxAddRation = float.Parse(strs[1]);
                    }
                }
            }
            // The step range is parsed once from "min,max". If it cannot be parsed, both bounds
            // stay at −1 and each step adds −1.
            _curRatio += UnityEngine.Random.Range(minAddRation, maxAddRation);
            return _curRatio;
        }

        // The bounds are parsed lazily from "min,max"; any other shape leaves them at −1.
        if (minRatio == -1 || maxRatio == -1)
        {
            string ratio = DataTableManager.Get<ConfigSystemParams>().GetValueByName("ChongZhiQuJian");
            if (ratio != string.Empty)
            {
                string[] strs = ratio.Split(',');
                if (strs.Length ==2)
                {
                    minRatio = float.Parse(strs[0]);
                    maxRatio = float.Parse(strs[1]);
                }
            }
        }
        // If the bounds stay at −1 the draw returns −1, which is also the "not drawn" marker, so
        // the next call draws again.
        _curRatio = UnityEngine.Random.Range(minRatio, maxRatio);
        return _curRatio;
    }

    List<int> buffIDList = new List<int>();
    /// <summary>
    /// Parsed once from a comma list and cached. If the parameter is empty, the list stays empty
    /// and is read again on each call.
    /// </summary>
    List<int> GetBuffIDList()
    {
        if (buffIDList.Count <=0)
        {
            string idStrs = DataTableManager.Get<ConfigSystemParams>().GetValueByName("ChongZhiBuff");
            if (idStrs != string.Empty)
            {
                string[] ids = idStrs.Split(',');
                for (int i = 0; i < ids.Length; i++)
                {
                    buffIDList.Add(int.Parse(ids[i]));
                }
            }
        }
        return buffIDList;
    }

    /// <summary>
    /// 检查是否需要拉霸引导
    /// </summary>
    void CheckCanGuide()
    {
        // Guide progress is stored per group, and the group is _labaGuidID / 100; for example,
        // 12301 gives 123. Until that group is complete, the close button stays hidden.
        var guideList = GameGlobal.Data.roleData.newPlayerGuide;
        if (guideList == null || !guideList.Contains(_labaGuidID / 100))
        {
            _guiding = true;
            _btnClose.gameObject.SetActive(false);
        }
        else
        {
            _guiding = false;
            _btnClose.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 执行拉霸引导
    /// </summary>
    void DoLabaGuide()
    {
        // Runs on enter and after each roll; it does nothing once _guiding has been cleared.
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
        {
            return;
        }
        if (!_guiding)
        {
            return;
        }
        var guideList = GameGlobal.Data.roleData.newPlayerGuide;
        // Stops guiding once the group is marked complete and gives the close button back.
        if (guideList != null && guideList.Contains(_labaGuidID / 100))
        {
            _guiding = false;
            _btnClose.gameObject.SetActive(true);
            return;
        }
        // The first opening uses the base guide step. Later steps are offset by the remaining
        // change count: 2 gives +1 and 1 gives +2.
        if (_curRollNum == 0)
        {
            UISystem.guideManager.StartAGuide(_labaGuidID);
        }
        else
        {
            if (LaBaStateManager.Instance.m_changeNum == 2)
            {
                UISystem.guideManager.StartAGuide(_labaGuidID + 1);
            }
            else if (LaBaStateManager.Instance.m_changeNum == 1)
            {
                UISystem.guideManager.StartAGuide(_labaGuidID + 2);
            }
            // For m_HuanType 3, step +3 starts and the base guide is skipped.
            if (LaBaStateManager.Instance.m_HuanType == 3)
            {
                UISystem.guideManager.StartAGuide(_labaGuidID + 3);
                UISystem.guideManager.GuideSkip(_labaGuidID);
            }
        }
    }
}

/// <summary>
/// A LayoutElement that limits its preferred height after the base vertical calculation.
/// </summary>
public class LayoutElementC : LayoutElement
{
    public float maxHeight;

    public override void CalculateLayoutInputVertical()
    {
        base.CalculateLayoutInputVertical();
        RectTransform rt = GetComponent<RectTransform>();
        // When the RectTransform's sizeDelta height is above flexibleHeight, preferredHeight is
        // set to flexibleHeight. For example, a height of 420 with flexibleHeight 300 gives a
        // preferredHeight of 300.
        if (rt.sizeDelta.y > flexibleHeight)
        {
            preferredHeight = flexibleHeight;
        }
    }
}
