/*
 * Egg-hatching screen where the player picks one of two pets offered for an egg item. The context
 * passes the item id and a close-button flag. OnPreEnter maps the item to two pet ids, starts
 * loading two egg models and plays the intro animation. Update then reveals and spins the eggs and
 * shows the choose buttons. A click sends the choice to the server, and the EVE_PetChoose reply
 * stores the gained pet, announces the chosen side and closes the screen.
 */
using EvnetSystem = TeldeRia.Common.EvnetSystem;
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using TeldeRia.Common.Resource;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Network.Core;

/// <summary>
/// 宠物孵化界面
/// </summary>
public class PetChooseContext : BaseContext
{
    /// <summary>
    /// Egg item id; the view maps it to two pet ids and sends it along with the choice.
    /// </summary>
    public int ItemId;

    public bool IsShowBtnClose;

    /// <summary>
    /// 功能：启动宠物选择界面
    /// 参数2：
    ///     新手引导的时候无法关闭界面
    /// </summary>
    /// <param name="id"></param>
    public PetChooseContext(int id, bool isShowBtnClose = true) : base(UIType.PetChooseView)
    {
        this.ItemId = id;
        this.IsShowBtnClose = isShowBtnClose;
    }
}

#pragma warning disable 0649
public class PetChooseView : BaseView
{
    /// <summary>
    /// Index 0 is the left drag area and index 1 the right; each egg model is parented under one of
    /// them.
    /// </summary>
    private List<Transform> _petModelParentList = new List<Transform>();

    private Button _btnDragAreaLeft;

    private Button _btnDragAreaRight;

    private Text _leftPetLevel;

    private Text _rightPetLevel;

    private Text _leftPetName;

    private Text _rightPetName;

    private Transform _tips;

    private Button _btnClose;

    //选择
    private Button _btnChooseLeft;

    private Button _btnChooseRight;

    private Transform _mask;

    private int _itemId = -1;//道具ID

    private int _leftPetId = -1;//左边灵兽ID

    private int _rightPetId = -1;//右边灵兽ID

    private bool _isShowBtnClose = true;

    /// <summary>
    /// _waitEggs, _waitChooseBtns and _isRotating are the stages Update steps through: wait for
    /// both eggs, wait 0.3 s, then show the buttons while the eggs keep spinning.
    /// </summary>
    private bool _waitEggs = false; //等待宠物蛋	

    private bool _waitChooseBtns = false; // 等待选择按钮

    private float _waitChooseBtnsTime = 0; // 等待选择按钮			

    private SkeletonGraphic _skeleGraphic;

    private GameObject _leftEgg;//左宠物蛋

    private GameObject _rightEgg;//右宠物蛋

    /// <summary>
    /// Degrees per second about local Y; the left egg turns one way and the right egg the other.
    /// </summary>
    private float _rotateSpeed = 20.0f;//宠物蛋转动速度

    bool _isRotating = false; //宠物蛋旋转中

    /// <summary>
    /// Published with EVE_InitFirstPet once the server confirms the choice.
    /// </summary>
    int _curSelectPetIndex = 0; //当前选中的灵兽 0:left 1:right

    List<UiItemControl> _dragAreaList = new List<UiItemControl>();

    /// <summary>
    /// Kept so OnDestroy can drop the load requests registered in InitEggs.
    /// </summary>
    private string ABpatchLeftResName = string.Empty;

    private string ABpatchRightResName = string.Empty;

    void Awake()
    {
        _petModelParentList.Add(transform.Find("BackGround/LeftPanel/DragArea"));
        _petModelParentList.Add(transform.Find("BackGround/RightPanel/DragArea"));

        _btnDragAreaLeft = transform.Find("BackGround/LeftPanel/DragArea").GetComponent<Button>();
        _btnDragAreaRight = transform.Find("BackGround/RightPanel/DragArea").GetComponent<Button>();
        _leftPetLevel = transform.Find("BackGround/LeftPanel/Title/Level").GetComponent<Text>();
        _rightPetLevel = transform.Find("BackGround/RightPanel/Title/Level").GetComponent<Text>();
        _leftPetName = transform.Find("BackGround/LeftPanel/Title/Name").GetComponent<Text>();
        _rightPetName = transform.Find("BackGround/RightPanel/Title/Name").GetComponent<Text>();
        _btnClose = transform.Find("Button_Close").GetComponent<Button>();
        _btnChooseLeft = transform.Find("BackGround/LeftPanel/BtnChoose").GetComponent<Button>();
        _btnChooseRight = transform.Find("BackGround/RightPanel/BtnChoose").GetComponent<Button>();
        _skeleGraphic = transform.Find("BackGround").GetComponent<SkeletonGraphic>();
        _tips = transform.Find("BackGround/Tips");
        _mask = transform.Find("BackGround/Mask");
    }

    public override void StartEx()
    {
        _btnClose.onClick.AddListener(OnClickClose);
        _btnChooseLeft.onClick.AddListener(OnChooseLeft);
        _btnChooseRight.onClick.AddListener(OnChooseRight);
        _btnDragAreaLeft.onClick.AddListener(OnChooseLeft);
        _btnDragAreaRight.onClick.AddListener(OnChooseRight);
        EventTriggerListener.Get(_btnClose.gameObject).onDown = o =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };

        MonoEventManager.Subscribe(this.gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_PetChoose, OnChooseCallBack);
    }

    void Update()
    {
        if (_waitEggs == true)
        {
            // The two egg loads finish asynchronously and in either order, so this checks every
            // frame until both exist.
            if (_leftEgg != null && _rightEgg != null)
            {
                _leftEgg.SetActive(true);
                _rightEgg.SetActive(true);
                _waitChooseBtns = true;
                _waitEggs = false;
                _isRotating = true;
            }
        }

        if (_waitChooseBtns == true)
        {
            _waitChooseBtnsTime += Time.deltaTime;
            // Accumulates frame time; at 60 fps (about 0.0167 s a frame) the buttons appear after
            // roughly 18 frames.
            if (_waitChooseBtnsTime >= 0.3f)
            {
                ShowChooseBtns();
                _waitChooseBtns = false;
                _waitChooseBtnsTime = 0;
            }
        }

        if (_isRotating == true)
        {
            // Multiplying the step on the left applies the turn in the parent's frame; deltaTime *
            // 20 keeps the speed at 20 degrees per second at any frame rate.
            _leftEgg.transform.localRotation = Quaternion.Euler(0, Time.deltaTime * _rotateSpeed, 0) * _leftEgg.transform.localRotation;
            _rightEgg.transform.localRotation = Quaternion.Euler(0, -Time.deltaTime * _rotateSpeed, 0) * _rightEgg.transform.localRotation;
        }

    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        PetChooseContext ctx = context as PetChooseContext;
        _itemId = ctx.ItemId;
        _isShowBtnClose = ctx.IsShowBtnClose;

        // Egg loading starts before the intro animation; Update later waits for both loads to
        // finish.
        InitEggs();
        InitPetId();

        //播放开启音效
        GlobalMethod.PlayUISound("xuanchongwudan", "ui");

        // Chains three clips through Complete callbacks: animation once, then animation2 while
        // ShowPetsInfo reveals the panels, then animation3 looped.
        if (_skeleGraphic != null)
        {
            _skeleGraphic.ResetSpine();
            var te = _skeleGraphic.Play("animation", false);
            te.Complete += (a) =>
            {
                var te2 = _skeleGraphic.Play("animation2", false);
                ShowPetsInfo();
                te2.Complete += (b) =>
                {
                    _skeleGraphic.Play("animation3", true);
                };
            };
        }
    }

    /// <summary>
    /// 功能：根据道具ID匹配对应的左右灵兽ID和对应的动画操作
    /// </summary>
    void InitPetId()
    {
        string chongwudanXuanze = TeldeRia.Common.Manager.DataTableManager.Get<ConfigSystemParams>().GetValueByName("ChongwudanXuanze");
        // Entries are split by '|', each as 'item,left,right'; "100,1,2|200,3,4" with item 200
        // gives left 3 and right 4. With no match the ids keep their earlier values, -1 at first.
        string[] subStr1 = chongwudanXuanze.Split('|');
        for (int i = 0; i < subStr1.Length; i++)
        {
            string[] subStr2 = subStr1[i].Split(',');
            if (int.Parse(subStr2[0]) == _itemId)
            {
                _leftPetId = int.Parse(subStr2[1]);
                _rightPetId = int.Parse(subStr2[2]);
                break;
            }
        }
    }

    /// <summary>
    /// 功能：展示灵兽显示信息
    /// </summary>
    void ShowPetsInfo()
    {
        // Close button visibility comes from the context flag.
        _btnClose.gameObject.SetActive(_isShowBtnClose);
        _btnDragAreaLeft.gameObject.SetActive(true);
        _btnDragAreaRight.gameObject.SetActive(true);
        _mask.gameObject.SetActive(true);
        _tips.gameObject.SetActive(true);

        // Hands off to Update, which reveals the eggs once both have loaded.
        _waitEggs = true;
    }

    /// <summary>
    /// 功能：展示灵兽选择按钮
    /// </summary>
    void ShowChooseBtns()
    {
        // Uses DOTween to grow the buttons over 0.3 s from the zero scale set by ResetUI to full
        // size.
        _btnChooseLeft.transform.DOScale(1f, 0.3f);
        _btnChooseRight.transform.DOScale(1f, 0.3f);
    }

    void InitEggs()
    {
        ABpatchLeftResName = "Monster/chongwudan_1.unity3d";
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack(ABpatchLeftResName, obj =>
        {
            GameObject prefab = obj.m_loadObj as GameObject;
            // The egg is placed at its drag area's origin, tipped -90° on X, scaled 350 times and
            // kept hidden until Update reveals it.
            _leftEgg = Instantiate(prefab);
            _leftEgg.transform.SetParent(_petModelParentList[0]);
            _leftEgg.transform.localPosition = Vector3.zero;
            _leftEgg.transform.localEulerAngles = new Vector3(-90, 0, 0);
            _leftEgg.transform.localScale = Vector3.one * 350;
            _leftEgg.SetActive(false);
        });

        ABpatchRightResName = "Monster/chongwudan_2.unity3d";
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack(ABpatchRightResName, obj =>
        {
            GameObject prefab = obj.m_loadObj as GameObject;
            _rightEgg = Instantiate(prefab);
            _rightEgg.transform.SetParent(_petModelParentList[1]);
            _rightEgg.transform.localPosition = Vector3.zero;
            _rightEgg.transform.localEulerAngles = new Vector3(-90, 0, 0);
            _rightEgg.transform.localScale = Vector3.one * 350;
            _rightEgg.SetActive(false);
        });
    }

    void OnChooseLeft()
    {
        // Clicks do nothing until both eggs have loaded.
        if (_leftEgg == null || _rightEgg == null)
        {
            return;
        }
        GlobalMethod.PlayUISound("ui_5", "ui");
        _curSelectPetIndex = 0;
        HintMsgView.ShowNetWaiting(30f, 1.0f);
        // Request body is 'itemId:petId', such as '200:3'; the reply arrives as EVE_PetChoose and
        // is handled in OnChooseCallBack.
        string reqData2 = string.Format("{0}:{1}", _itemId, _leftPetId);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, reqData2, (int)TCPServerCmds.CMD_SPR_PET_CHOOSE_PET));
    }

    void OnChooseRight()
    {
        if (_leftEgg == null || _rightEgg == null)
        {
            return;
        }
        GlobalMethod.PlayUISound("ui_5", "ui");
        _curSelectPetIndex = 1;
        HintMsgView.ShowNetWaiting(30f, 1.0f);
        string reqData2 = string.Format("{0}:{1}", _itemId, _rightPetId);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, reqData2, (int)TCPServerCmds.CMD_SPR_PET_CHOOSE_PET));
    }

    void OnChooseCallBack(TeldeRia.Common.EvnetSystem.LogicEventType e, params object[] t)
    {
        // t[0] is the result code, and 0 means success; t[1] is the gained pet id (int) and t[2]
        // its ticks (long), each unboxed by its exact type. Any other code leaves the screen open.
        int isSuccess = (int)t[0];
        if (isSuccess == 0)
        {
            TeldeRia.Common.Data.GameGlobal.Data.roleData.GainPetID = (int)t[1];
            TeldeRia.Common.Data.GameGlobal.Data.roleData.GainPetTicks = (long)t[2];

            //抛出事件通知ui加载
            TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.EVE_InitFirstPet, _curSelectPetIndex);

            OnClickClose();
        }
    }

    void OnClickClose()
    {
        // Besides closing the view, clears TaskManager.isWaiting and reports the popup finished to
        // the popup queue.
        ResetUI();

        if (_leftEgg != null)
        {
            Destroy(_leftEgg);
            _leftEgg = null;
        }

        if (_rightEgg != null)
        {
            Destroy(_rightEgg);
            _rightEgg = null;
        }
        TaskManager.isWaiting = false;
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.PetChooseView);
        UISystem.CloseView(UIType.PetChooseView);
    }

    void ResetUI()
    {
        _leftPetLevel.text = string.Empty;
        _rightPetLevel.text = string.Empty;
        _leftPetName.text = string.Empty;
        _rightPetName.text = string.Empty;
        _btnClose.gameObject.SetActive(false);
        _btnDragAreaLeft.gameObject.SetActive(false);
        _btnDragAreaRight.gameObject.SetActive(false);
        // Zero scale keeps the choose buttons hidden until ShowChooseBtns scales them up.
        _btnChooseLeft.transform.localScale = Vector3.zero;
        _btnChooseRight.transform.localScale = Vector3.zero;
        _mask.gameObject.SetActive(false);
        _tips.gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the egg load requests registered in InitEggs when the view is destroyed.
        if (!string.IsNullOrEmpty(ABpatchLeftResName))
        {
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpatchLeftResName);
        }
        if (!string.IsNullOrEmpty(ABpatchRightResName))
        {
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpatchRightResName);
        }
    }
}
#pragma warning restore 0649
