/*
 * Runs a shop and recharge window with three tab toggles. The two shop tabs share one lazily
 * loaded ShopPanel, which is reparented under ShopLingyu or ShopYuanbao. The recharge tab loads a
 * separate RechargePanel under RechargeRoot. OnEnter picks a tab through SetShowByTabType, which
 * sets a toggle so that its onValueChanged listener loads or reuses the panel, and SetTabPanel
 * then shows only the matching root. Server replies registered in Awake update global data and
 * refresh the loaded panel, and OnlyID and TabeID carry the requested selection into the shop
 * panel each time it is placed.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using UIFramework.Core;

public class ShopRechargeView : BaseView
{
    /// <summary>
    /// Parent for the coin spine that Awake creates asynchronously.
    /// </summary>
    private Transform CoinPoint;
    private Button btn_close;
    private Toggle tgl_zhuanshiShop;
    private Toggle tgl_shuijingShop;
    [HideInInspector]
    public Toggle tgl_chongzhi;
    private Transform ShopLingyu;
    private Transform ShopYuanbao;
    private Transform RechargeRoot;
    /// <summary>
    /// One instance serves both shop tabs. It stays null until a load callback assigns it, so this
    /// null check decides between loading and reusing.
    /// </summary>
    private GameObject shopPanelView;
    private GameObject rechargePanelView;

    private GameObject rechargeTipIcon;

    private ShopPanel shopPanel;
    private RechargePanel rechargePanel;
    private SkeletonGraphic skeGraphic;

    /// <summary>
    /// shopTabType is the tab requested through UItype.Data, and currentShopTabType is the last tab
    /// whose callback ran with isOn true. btnChongZhiCallBack compares against currentShopTabType
    /// to skip repeat work.
    /// </summary>
    private ShopTabType shopTabType = ShopTabType.diamond;
    private ShopTabType currentShopTabType = ShopTabType.diamond;

    /// <summary>
    /// Copied into shopPanel each time it is placed. OnExit resets OnlyID to 0 but leaves TabeID as
    /// it is.
    /// </summary>
    private int OnlyID;
    private int TabeID;

    private CoinViewControl coinViewControl;

    /// <summary>
    /// Passed to the coin spine as its close action. CancelInvoke before Invoke means several
    /// clicks within 0.1 seconds still schedule only one Close.
    /// </summary>
    void btnCloseCallBack()
    {
        CancelInvoke("Close");
        Invoke("Close",0.1f);
        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("SpaceView_leave_msg", "RefreshGiftGold");
    }

    public override void PreExit()
    {
        base.PreExit();
        // Resets the tab spine on the way out; OnEnter plays it again.
        PlayAni(true);
    }

    void Close()
    {
        UISystem.Pop(UIType.ShopRechargeView);
    }

    private void Awake()
    {

        // Bound to gameObject in Awake, before any panel exists, so the handlers below check
        // shopPanel for null before using it.
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_MALLZHENQIBUY, new System.Action<NetworkEventArgs>(Response_ShopYuanbaoBuy));
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_LIMITBUYNUM, new System.Action<NetworkEventArgs>(Request_ShopLimitBuyNum));
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_GIVENUMBER, new System.Action<NetworkEventArgs>(Response_ShopRemainPresentNum));
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_ROLEGIVE, new System.Action<NetworkEventArgs>(Response_ShopPresentGift));
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_GETVIPINFO, new System.Action<NetworkEventArgs>(Response_GiveVIPInfo));
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_VIPLEVELUP, new System.Action<NetworkEventArgs>(Response_VipLevelUP));

        CoinPoint = transform.Find("UIBody/CoinPoint");
        btn_close = transform.Find("UIBody/bg/btn_close").GetComponent<Button>();
        btn_close.gameObject.SetActive(false);

        tgl_zhuanshiShop = transform.Find("UIBody/ShopRechargeTab/Btn_lingyu").GetComponent<Toggle>();
        tgl_shuijingShop = transform.Find("UIBody/ShopRechargeTab/Btn_yuanbao").GetComponent<Toggle>();
        tgl_chongzhi = transform.Find("UIBody/ShopRechargeTab/Btn_chongzhi").GetComponent<Toggle>();

        ShopLingyu = transform.Find("UIBody/ShopLingyu");
        ShopYuanbao = transform.Find("UIBody/ShopYuanbao");
        RechargeRoot = transform.Find("UIBody/RechargeRoot");

        skeGraphic = transform.Find("UIBody/ShopRechargeTab").GetComponent<SkeletonGraphic>();

        // Cleared before StartEx attaches the onValueChanged listeners, so these assignments
        // trigger no panel loading.
        tgl_zhuanshiShop.isOn = false;
        tgl_shuijingShop.isOn = false;
        tgl_chongzhi.isOn = false;

        rechargeTipIcon = transform.Find("UIBody/ShopRechargeTab/Btn_chongzhi/ActivityTipIcon").gameObject;

        // The coin spine arrives through a callback, which sets its localized title and wires the
        // close button to btnCloseCallBack.
        UIUtility.AysnAddCoinSpine(CoinPoint, delegate (CoinSpine coinSpine)
        {
            coinSpine.SetMoneys(false, GameGlobal.GetLang("商店"), btnCloseCallBack);
        });
        LanguagesManager.Instance.SetTextsInChildren(transform);

    }

    public override void StartEx()
    {
        base.StartEx();

        tgl_zhuanshiShop.onValueChanged.AddListener(btnZhuanshiCallBack);
        tgl_shuijingShop.onValueChanged.AddListener(btnShuijingCallBack);
        tgl_chongzhi.onValueChanged.AddListener(btnChongZhiCallBack);

        // Lets other views switch this window to the recharge tab or refresh crystal counts in the
        // shop panel.
        MonoEventManager.Subscribe(gameObject, "ShopRecharge", "chongzhi", ChongzhiUI);
        MonoEventManager.Subscribe(gameObject, "ShopUIExchange", "RefreshCrystal", RefreshShuijing);
        PlayAni(true);

        // Shows or hides the tip icon on the recharge tab from e.IsActive.
        GameActivityTipsManager.RegActivityTipItem(ActivityTabType.RechargeTab, (s, e) =>
        {
            if (rechargeTipIcon != null)
                rechargeTipIcon.gameObject.SetActive(e.IsActive);
        },true);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SetSpineEnterState();
        // The context must be a ShopRechargeContext, or the cast throws InvalidCastException. The
        // tab itself comes from UItype.Data, not from the context.
        OnlyID = ((ShopRechargeContext)context).OnlyID;
        this.shopTabType = (ShopTabType)UItype.Data;
        TabeID = ((ShopRechargeContext)context).TabeID;
        SetShowByTabType(this.shopTabType, OnlyID, TabeID);
     
		GameNetworkManager.GetProcessRealityData(49);
    }

    void SetSpineEnterState()
    {
        PlayAni(false);
       
    }

    /// <summary>
    /// When isClose is true, the tab spine is reset; otherwise "animation" is played. Nothing
    /// happens if the tab has no SkeletonGraphic.
    /// </summary>
    void PlayAni(bool isClose = false)
    {
        if (null != skeGraphic)
        {
            if (isClose)
            {
                skeGraphic.ResetSpine();
            }
            else
            {
                skeGraphic.Play("animation", false, false);
            }
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

        // Turning toggles off calls the listeners with false, which do nothing, so the next
        // OnEnter sees each toggle change from off to on and runs its listener.
        tgl_zhuanshiShop.isOn = false;
        tgl_shuijingShop.isOn = false;
        tgl_chongzhi.isOn = false;
        OnlyID = 0;
    }

    /// <summary>
    /// A Unity Toggle raises onValueChanged only when isOn changes. When the toggle is already on,
    /// the else branches call the callback directly so the new IDs still reach the panel. For
    /// example, a diamond request with onlyID 5 while the diamond tab is already on calls
    /// btnZhuanshiCallBack(true), and SetZhuanShiPanel passes 5 to shopPanel.
    /// </summary>
    public void SetShowByTabType(ShopTabType tabType, int onlyID = 0, int tabeID =-1 )
    {

        switch (tabType)
        {
            case ShopTabType.diamond:
                {
                    OnlyID = onlyID;
                    TabeID = tabeID;
                    if (tgl_zhuanshiShop.isOn == false)
                    {
                        tgl_zhuanshiShop.isOn = true;
                    }
                    else
                    {
                        btnZhuanshiCallBack(true);
                    }
                }
                break;
            case ShopTabType.crystal:
                {
                    OnlyID = onlyID;
                    TabeID = tabeID;
                    if (tgl_shuijingShop.isOn == false)
                    {
                        tgl_shuijingShop.isOn = true;
                    }
                    else
                    {
                        btnShuijingCallBack(true);
                    }
                }
                break;
            case ShopTabType.chongzhi:
                {
                    // This branch leaves OnlyID and TabeID unchanged. If the toggle is already on,
                    // nothing runs.
                    tgl_chongzhi.isOn = true;
                }
                break;
            default:
                {
                    NKDebugTool.Log("未知的商品类型");
                }
                break;
        }
    }





    /// <summary>
    /// 点击钻石商城按钮
    /// </summary>
    public void btnZhuanshiCallBack(bool isOn)
    {
        if (isOn)
        {
            currentShopTabType = ShopTabType.diamond;
            // Both shop tabs share shopPanelView, so the first load from either tab serves both.
            if (shopPanelView == null)
            {
                MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("View/ShopPanel", LoadDoneZhanShiPanel_callback, null,null,null,false);
            }
            else
            {
                SetZhuanShiPanel();
            }
        }
    }

    void SetZhuanShiPanel()
    {
        // The scale and position are reset after reparenting so the shared panel sits at the new
        // parent's origin whichever tab held it before. The value passed to SetLeftToggle differs
        // by tab: 1 here, 2 for the crystal tab.
        shopPanelView.transform.SetParent(ShopLingyu);
        shopPanelView.transform.localScale = Vector3.one;
        shopPanelView.transform.localPosition = Vector3.zero;
        shopPanel = shopPanelView.GetComponent<ShopPanel>();
        shopPanel.shopRechargeView = gameObject.GetComponent<ShopRechargeView>();
        SetTabPanel(ShopLingyu);
        shopPanel.onlyID = OnlyID;
        shopPanel.TabeID = TabeID;
        shopPanel.SetLeftToggle(1);
    }

    public void LoadDoneZhanShiPanel_callback(MeltaZoLoadAysnReq req)
    {
        // With useAB set, the loaded object is used as the panel itself; otherwise it is treated
        // as a prefab and cloned with Instantiate.
        if (UIManager.Instance.useAB)
        {
            shopPanelView = req.m_loadObj as GameObject;
            SetZhuanShiPanel();
        }
        else
        {
            GameObject go = req.m_loadObj as GameObject;
            shopPanelView = GameObject.Instantiate(go);
            SetZhuanShiPanel();
        }
    }

    /// <summary>
    /// 点击水晶点击按钮
    /// </summary>
    public void btnShuijingCallBack(bool isOn)
    {
        if (isOn)
        {
            currentShopTabType = ShopTabType.crystal;
            if (shopPanelView == null)
            {
                MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("View/ShopPanel", LoadDoneShuiJingPanel_callback, null, null, null, false);
            }
            else
            {
                SetShuijingPanel();
            }
        }
    }

    void SetShuijingPanel()
    {
        shopPanelView.transform.SetParent(ShopYuanbao);
        shopPanelView.transform.localScale = Vector3.one;
        shopPanelView.transform.localPosition = Vector3.zero;
        shopPanel = shopPanelView.GetComponent<ShopPanel>();
        shopPanel.shopRechargeView = gameObject.GetComponent<ShopRechargeView>();
        SetTabPanel(ShopYuanbao);
        shopPanel.onlyID = OnlyID;
        shopPanel.TabeID = TabeID;
        shopPanel.SetLeftToggle(2);
    }

    public void LoadDoneShuiJingPanel_callback(MeltaZoLoadAysnReq req)
    {
        if (UIManager.Instance.useAB)
        {
            shopPanelView = req.m_loadObj as GameObject;
            SetShuijingPanel();
        }
        else
        {
            GameObject go = req.m_loadObj as GameObject;
            shopPanelView = GameObject.Instantiate(go);
            SetShuijingPanel();
        }
    }

    /// <summary>
    /// 点击充值按钮
    /// </summary>
    public void btnChongZhiCallBack(bool isOn)
    {   
        // Skips all work when the recharge tab is already current, so reselecting it neither
        // reloads nor refreshes the items.
        if (isOn&&currentShopTabType!= ShopTabType.chongzhi)
        {
            currentShopTabType = ShopTabType.chongzhi;

            // Clears the icon and also the shared tip state, so other listeners see the tip as
            // read.
            if (rechargeTipIcon.activeSelf)
            {
                rechargeTipIcon.SetActive(false);
                GameActivityTipsManager.ActivityTipItemDict[ActivityTabType.RechargeTab].IsActive = false;
            }

            if (rechargePanelView == null)
            {
                MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("View/RechargePanel", LoadDoneRechargePanel_callback, null, null, null, false);
            }
            else
            {
                SetRechargePanel();
            }
        }
    }

    /// <summary>
    /// Item infos are refreshed on every selection. The recharge panel is parented only once, in
    /// the load callback, while the shop panel is reparented on every selection.
    /// </summary>
    void SetRechargePanel()
    {
        rechargePanel = rechargePanelView.GetComponent<RechargePanel>();
        rechargePanel.SetRechargeItemInfos();
        SetTabPanel(RechargeRoot);
    }

    void LoadDoneRechargePanel_callback(MeltaZoLoadAysnReq req)
    {
        if (UIManager.Instance.useAB)
        {
            rechargePanelView = req.m_loadObj as GameObject;
            rechargePanelView.transform.SetParent(RechargeRoot);
            rechargePanelView.transform.localScale = Vector3.one;
            rechargePanelView.transform.localPosition = Vector3.zero;
            SetRechargePanel();
        }
        else
        {
            GameObject go = req.m_loadObj as GameObject;
            rechargePanelView = GameObject.Instantiate(go);
            rechargePanelView.transform.SetParent(RechargeRoot);
            rechargePanelView.transform.localScale = Vector3.one;
            rechargePanelView.transform.localPosition = Vector3.zero;
             SetRechargePanel();
        }
    }

    /// <summary>
    /// 设置面板显示
    /// </summary>
    public void SetTabPanel(Transform transPanel)
    {
        // Matches by GameObject name rather than by reference. A transform whose name matches none
        // of the three roots leaves every root's visibility unchanged.
        if (transPanel.name == "ShopLingyu")
        {
            ShopLingyu.gameObject.SetActive(true);
            ShopYuanbao.gameObject.SetActive(false);
            RechargeRoot.gameObject.SetActive(false);
        }
        if (transPanel.name == "ShopYuanbao")
        {
            ShopYuanbao.gameObject.SetActive(true);
            ShopLingyu.gameObject.SetActive(false);
            RechargeRoot.gameObject.SetActive(false);
        }
        if (transPanel.name == "RechargeRoot")
        {
            RechargeRoot.gameObject.SetActive(true);
            ShopLingyu.gameObject.SetActive(false);
            ShopYuanbao.gameObject.SetActive(false);
        }
    }

    void ChongzhiUI()
    {
        // The tab callback runs only if this toggle was off.
        tgl_chongzhi.isOn = true;
    }

    void RefreshShuijing()
    {
        if (shopPanel != null)
        {
            shopPanel.RefreshShuijing();
        }
    }


    //购买商品
    public void Response_ShopYuanbaoBuy(NetworkEventArgs e)
    {
        // fields[0] holds the result code, and 0 means success. Convert.ToInt32 throws if the
        // field is not numeric.
        int result = Convert.ToInt32(e.fields[0]);
        if (result == 0) GlobalMethod.PlayUISound("ui_9", "ui");
        else GlobalMethod.PlayUISound("error", "ui");

        string hintStr = string.Empty;
        switch (result)
        {
            case 0:
                hintStr = string.Empty;
                // 重新请求购买次数
                GameNetworkManager.Request_ShopLimitBuyNum();
                LogicEvnetSystem.Publish("QuickPurchaseView", "RefreshQuato");
                break;
            case -1:
                hintStr = "购买的物品已经从商城中下架了";
                break;
            case -2:
                hintStr = "背包中阵旗数量不足，无法购买物品";
                break;
            case -3:
                hintStr = "背包空间不足，请清理背包";
                break;
            case -102:
                hintStr = "今日此物品的阵旗购买的数量已满";
                break;
            case -1000:
                hintStr = "今日已达购买上限";
                break;
            case -1001:
                hintStr = "选择的数量超出限购上限";
                break;
            case -1002:
                hintStr = "不能用水晶购买";
                break;
            // This code opens a message box instead of a hint, so hintStr stays empty. The dialog
            // callback pushes the exchange view when it receives 2 and does nothing when it
            // receives 1.
            case -30001:
                {
                    string[] btnMsg = new string[] { GameGlobal.GetLang("取消"),  GameGlobal.GetLang("确定") };
                    HintMsgView.ShowMessageBox("提示", "您的水晶不足，是否前往兑换", btnMsg, delegate (int i)
                    {
                        switch (i)
                        {
                            case 1:
                                break;
                            case 2:
                                UISystem.Push(new ShopUIExchangeContent());
                                break;
                        }
                    });
                
                }
                break;
            default:
                {
                    NKDebugTool.LogErrorFormat("未知错误: {0}", result);
                }
                break;
        }
        // Only codes that set text show a hint, and the text is localized when it is shown.
        if (hintStr != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(hintStr));
        }
    }

    //// <summary>
    /// 商店限购次数
    /// </summary>
    public void Request_ShopLimitBuyNum(NetworkEventArgs e)
    {
        // If protoObj is not a MallLimitBuyNumListData, result becomes 1 and the case logs an
        // error instead of storing data. Any Sign other than 1 is logged as an unknown error.
        MallLimitBuyNumListData mallLimitBuyNumListData = e.protoObj as MallLimitBuyNumListData;
        int result = mallLimitBuyNumListData == null ? 1 : mallLimitBuyNumListData.Sign;
        string hintStr = string.Empty;
        switch (result)
        {
            case 1:
                {
                    if (mallLimitBuyNumListData == null)
                    {
                        NKDebugTool.LogError(" MallLimitBuyNumListData == null");
                    }
                    else
                    {
                        // Stored globally so that the panel refresh below reads the new limits.
                        GameGlobal.Data.mallLimitBuyNumListData = mallLimitBuyNumListData;
                        if (shopPanel != null)
                        {
                            shopPanel.RefreshLimitNum();
                            shopPanel.RefreshQuotaInfo();
                        }
                        // 通知其它商城，商品已经购买了，需要重新请求次数并且刷新界面
                        LogicEvnetSystem.Publish("QuickPurchaseView", "RefreshQuato");
                    }
                    break;
                }
            default:
                {
                    NKDebugTool.LogErrorFormat("未知错误: {0}", result);
                }
                break;
        }
        if (hintStr != string.Empty)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang(hintStr)));
        }
    }

    public void Response_ShopRemainPresentNum(NetworkEventArgs e)
    {
        try
        {
            // If fields[0] is missing or not an integer, the exception is caught and logged, and
            // mallSurplusNum keeps its old value.
            int result = int.Parse(e.fields[0]);
            GameGlobal.Data.mallSurplusNum = result;
            if (shopPanel != null)
            {
                shopPanel.ShowHint();
            }
        }
        catch (Exception ex)
        {
            NKDebugTool.LogError("CMD_SPR_GIVENUMBER 返回值有误！！！");
            NKDebugTool.LogError(ex.Message);
        }
    }

    /// <summary>
    /// 商品赠送回传
    /// </summary>
    public void Response_ShopPresentGift(NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[0]);
        string hintStr = string.Empty;

        switch (result)
        {
            // Here success is 1, whereas a purchase reply uses 0. showHIntSwitch is set before the
            // remaining-count request, whose reply reaches Response_ShopRemainPresentNum and calls
            // ShowHint.
            case 1:
                if (shopPanel != null)
                {
                    shopPanel.showHIntSwitch = true;
                }
                if (shopPanel != null && shopPanel.shopPresentView != null)
                {
                    shopPanel.shopPresentView.RefreshSurplusNum();
                }
                GameNetworkManager.Request_ShopRemainPresentNum();
                break;

            case -1:
                hintStr = "未找到出售的商品";
                break;

            case -2:
                hintStr = "赠送达到上线";
                break;

            case -3:
                hintStr = "不可赠送";
                break;

            case -4:
                hintStr = "配置的价格出错";
                break;

            case -5:
                hintStr = "钻石不足";
                break;

            case -6:
                hintStr = "扣除钻石失败";
                break;

            case -7:
                hintStr = "当前玩家不在线";
                break;

            case -8:
                hintStr = "对方不是您的好友";
                break;

            case -9:
                hintStr = "对方未添加您为好友";
                break;

            default:
                {
                    NKDebugTool.LogErrorFormat("未知错误: {0}", result);
                }
                break;
        }

        if (hintStr != string.Empty)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang(hintStr)));
        }
       
    }

    /// <summary>
    /// 回复充值点击的VIP信息
    /// </summary>

    public void Response_GiveVIPInfo(NetworkEventArgs e)
    {
        // Handling stops unless exactly two fields arrive: fields[0] is the current VIP level and
        // fields[1] the maximum, both passed to rechargePanel.
        if (!GameGlobal.AssertException(e.fields.Length == 2, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
            return;
        int currentVIPLevel = Convert.ToInt32(e.fields[0]);
        int maxLevel = Convert.ToInt32(e.fields[1]);
        rechargePanel.SetVipInfo(currentVIPLevel,maxLevel);

    }

    /// <summary>
    /// GM升级VIP，回复VIP等级
    /// </summary>
    public void Response_VipLevelUP(NetworkEventArgs e)
    {
        // Needs exactly two fields and writes fields[1] into the role's VIPLevel.
        if (!GameGlobal.AssertException(e.fields.Length == 2, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
            return;
        GameGlobal.Data.roleData.VIPLevel = Convert.ToInt32(e.fields[1]);
    }
}
