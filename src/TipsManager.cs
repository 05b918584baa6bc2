/*
 * Shows the tooltip view for goods, equipment and fabao items, and carries out the actions offered
 * on its buttons. Awake finds every panel and button by hierarchy path, stores them in static
 * fields and wires the click handlers. OnEnter takes the TipsData from the context, hides all
 * panels and calls ShowTips. ShowTips stores the item in _GoodsSelected and the sender in TipType,
 * hides every button, then lets a per-sender method place _content and switch on the panels and
 * buttons that apply. Each handler reads _GoodsSelected, may ask for confirmation through
 * HintMsgView, then sends a GameNetworkManager request or pushes another UI context, and HidTips
 * pops the view. Awake must run before any static show method, OnEnter must set _CurTipsData
 * before ShowTips reads it, and Update closes the view on a tap or click outside it.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Tool;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Opened and closed as UIType.TipsView through UISystem. The widget references are static so the
/// static show methods below can reach them. If a second instance woke, its Awake would overwrite
/// the references taken by the first, and every static method would act on the widgets of whichever
/// instance woke last.
/// </summary>
public class TipsManager : BaseView
{
    #region 优化前的内容
    /// <summary>
    /// Parent of all visible content. ShowTips, ShowBaseDesInfo and ShowGiveDesInfo switch it on;
    /// HidTips switches it off before popping the view.
    /// </summary>
    static GameObject _body;

    /// <summary>
    /// Three main panels: _goodTips for items whose config category is above 25, _equipTips for
    /// categories 25 and below, and _fabaoTips for fabao items (categories 31 to 38 in the category
    /// checks). _compareFabao shows one worn fabao beside a pack fabao.
    /// </summary>
    static GoodsTips _goodTips;
    static EquipTipsView _equipTips;
    static FabaoTipsView _fabaoTips;
    static FabaoTipsView _compareFabao;
    /// <summary>
    /// Side panels for up to two worn items of the same category as the shown equipment; the pack,
    /// trade bank and other-body paths fill them from the first two matching worn items only.
    /// </summary>
    static EquipTipsView _comparison1;
    static EquipTipsView _comparison2;

    /// <summary>
    /// Base attribute panel toggled by ShowBaseAtt; both CloseAllBtn overloads hide it and HidTips
    /// resets its content.
    /// </summary>
    static BaseAttTip _BaseAttTip;
    /// <summary>
    /// Split window: _splitInput holds the amount as text, _minus and _plus step it, _sendSplit
    /// sends it, and CheckValue keeps the step buttons' visibility in line with the amount.
    /// </summary>
    static Transform _splitWin;
    static Button _cancelSplit;
    static Button _sendSplit;
    static Button _minus;
    static Button _plus;
    static Text _numText;
    static Text _splitInput;

    static Button _close;
    static RectTransform _root;
    static Transform _content;
    /// <summary>
    /// Horizontal offsets for _content, set in Awake: _leftPos (-300) when the tips stand alone on
    /// the left, _rightPos (175) for worn or chat items, and _doublePos (-50) when comparison
    /// panels sit beside the main one.
    /// </summary>
    static Vector3 _leftPos;
    static Vector3 _rightPos;
    static Vector3 _doublePos;
    /// <summary>
    /// Sender of the tips now shown, written by ShowTips and ShowOtherRoleTips. BtnTakeOutCallBack
    /// and SendWarehouseMsg branch on it, and RfreshTips reuses it.
    /// </summary>
    public static TipsSender TipType;

    /// <summary>
    /// Button column on the equipment panel (TipRight). OnEnter re-enables the group; the trade
    /// bank, base description and other-body paths hide it.
    /// </summary>
    static Transform btn_Group;
    static Button btn_Discharge;
    static Button btn_Wear;
    static Button btn_Use;

    static Button btn_Cast;
    static Button btn_Resolve;
    static Button btn_Repair;
    static Button btn_Sell;
    static Button btn_AutoUse;

    static Button btn_Binding;
    static Button btn_Split;
    static Button btn_Recycle;
    static Button btn_Save;
    static Button btn_Get;

    static Button btn_Auto;
    static Button btn_Merge;
    static Button btn_TakeOut;
    static Button btn_AkeyToReceive;
    static Button Btn_LostSoulRepair;

    static Button btn_Empty;
    static Button btn_Bg;

    /// <summary>
    /// Button column on the goods panel (Tipgoods). The fields ending in 2 below are its buttons
    /// and mirror the equipment ones by role.
    /// </summary>
    static Transform btn_GroupGood;
    static Button btn_Discharge2;
    static Button btn_Wear2;
    static Button btn_Use2;

    static Button btn_Cast2;
    static Button btn_Resolve2;
    static Button btn_Repair2;
    static Button btn_Sell2;

    static Button btn_Binding2;
    static Button btn_Split2;
    static Button btn_Recycle2;
    static Button btn_Save2;
    static Button btn_Get2;

    static Button btn_Auto2;
    static Button btn_Merge2;
    static Button btn_AkeyToReceive2;
    static Button btn_Add2;
    static Button btn_TakeOut2;

    static Button btn_GemUp2;
    static Button btn_GemUnLoad;
    static Button btn_InlayGem2;
    static Button btn_GemGetWay2;

    static Button Btn_Select;

    static Button btn_Empty2;
    static Button btn_Bg2;

    #region fabao
    /// <summary>
    /// Fabao panel buttons. The CloseAllBtn overload taking GoodsData hides all of them before each
    /// show, and the fabao branches switch on the subset that applies.
    /// </summary>
    static Button _btnDischargeFabao;
    static Button _btnWearFabao;
    static Button _btnSellFabao;
    static Button _btnBindingFabao;
    static Button _btnRecycleFabao;
    static Button _btnResolveFabao;
    static Button _btnCastFabao;
    static Button _btnUpgradeFabao;
    static Button _btnShowAttFabao;
    static Button _btnSelectFabao;
    static Button _btnSaveFabao;
    static Button _btnGetFabao;
    #endregion

    /// <summary>
    /// Equipment-panel buttons, keyed 0 to 15 by SetButtonPool. ResetAllToggleState indexes it with
    /// a config sort value minus one. Keys 14 and 15 are the empty filler and the background, which
    /// SetBgContentSize leaves out of its height sum.
    /// </summary>
    static readonly Dictionary<int, Button> ButtonPool = new Dictionary<int, Button>();

    /// <summary>
    /// Goods-panel counterpart of ButtonPool, with the same key layout plus key 16 for the auto-use
    /// button.
    /// </summary>
    static readonly Dictionary<int, Button> ButtonPool2 = new Dictionary<int, Button>();

    #endregion
    /// <summary>
    /// Refilled from GetComponentsInChildren on every isPointHitView call.
    /// </summary>
    Transform[] allChild;
    /// <summary>
    /// Item shown in the tips; every button handler and several static show methods read it.
    /// HidTips does not clear it, so confirmation callbacks that run after the view has been popped
    /// still act on this item.
    /// </summary>
    static GoodsData _GoodsSelected;

    /// <summary>
    /// Number keyboard, created on the first CallKeyBoard and reused afterwards.
    /// </summary>
    NumberKeyboardUI _keyBoard;
    GameObject closeObj;
    Text maxText;
    static Button btn_showAtt_1;

    /// <summary>
    /// TipsData taken from the context in OnEnter. ShowTips reads its m_OverridePos and
    /// SellSelectedItem reads its sender, so both depend on OnEnter having run first.
    /// </summary>
    TipsData _CurTipsData;
    /// <summary>
    /// Label on the goods panel icon, reused for sign-in days and gem inlay state. Both CloseAllBtn
    /// overloads and BodyTipsShow hide it; only the welfare and gem state paths show it.
    /// </summary>
    static Text welfareDay;
    UICoverEffectOrder _orderCavas;
    Canvas _splitCanvas;
    bool IsAnyKeyToClose;

    /// <summary>
    /// Sell thresholds by quality, filled by CanSell on its first call while the dictionary is
    /// empty. Qualities from cansale map to the citiao attribute of their equippedquality entry;
    /// qualities from cansale1 map to 0, so any count of online entries passes for them. An entry 4
    /// → 3 means a quality 4 item needs at least three EpicPro.online entries.
    /// </summary>
    Dictionary<int, int> xmlDict = new Dictionary<int, int>();
    /// <summary>
    /// Quality prefixes indexed by _GoodsSelected.Quality in SendResolve; the six entries cover
    /// qualities 0 to 5.
    /// </summary>
    readonly string[] EquipHeadNames = { "普通的", "高级的", "稀有的", "英雄的", "传说的", "(神)" };

    /// <summary>
    /// Runs once when the view object wakes. Every Find path must exist in the prefab: a missing
    /// child makes GetComponent on null throw and leaves the later fields unset. SetButtonPool runs
    /// only after all button fields are assigned, because the pools store those references.
    /// </summary>
    void Awake()
    {
        // Fixed x offsets for _content used by the show methods; y and z stay 0.
        _doublePos = new Vector3(-50, 0, 0);
        _leftPos = new Vector3(-300, 0, 0);
        _rightPos = new Vector3(175, 0, 0);

        _root = GetComponent<RectTransform>();
        _body = transform.Find("body").gameObject;

        // _splitCanvas lets ShowSplitWin raise the split window's sorting order above the content;
        // maxText shows the largest amount that may be split off.
        _splitWin = transform.Find("body/SplitWin");
        _splitCanvas = _splitWin.GetComponent<Canvas>();
        maxText = _splitWin.Find("MaxText").GetComponent<Text>();
        _splitInput = _splitWin.Find("InputNum/Text").GetComponent<Text>();
        Button btnInputNum = _splitWin.Find("InputNum").GetComponent<Button>();
        _minus = _splitWin.Find("Minus").GetComponent<Button>();
        _plus = _splitWin.Find("Plus").GetComponent<Button>();
        _cancelSplit = _splitWin.Find("Cancel").GetComponent<Button>();
        _sendSplit = _splitWin.Find("SendSplit").GetComponent<Button>();
        _content = transform.Find("body/Content");
        _orderCavas = _content.GetComponent<UICoverEffectOrder>();

        _goodTips = transform.Find("body/Content/Tipgoods").GetComponent<GoodsTips>();
        _equipTips = transform.Find("body/Content/TipRight").GetComponent<EquipTipsView>();
        _fabaoTips = transform.Find("body/Content/TipFabao").GetComponent<FabaoTipsView>();
        _compareFabao = transform.Find("body/Content/CompareFabao").GetComponent<FabaoTipsView>();
        _comparison1 = transform.Find("body/Content/Comparison1").GetComponent<EquipTipsView>();
        _comparison2 = transform.Find("body/Content/Comparison2").GetComponent<EquipTipsView>();
        _BaseAttTip = transform.Find("body/Content/BaseAttTip").GetComponent<BaseAttTip>();

        _close = transform.Find("body/Close").GetComponent<Button>();

        // The base attribute toggle on the equipment panel. The fabao panel has its own toggle,
        // bound to the same ShowBaseAtt handler further down.
        btn_showAtt_1 = transform.Find("body/Content/TipRight/Mid/Viewport/Content/EquipScore/ShowBase").GetComponent<Button>();
        _close.onClick.AddListener(HidTips);
        btn_showAtt_1.onClick.AddListener(ShowBaseAtt);
        btn_Group = transform.Find("body/Content/TipRight/Top/Btn_Group");
        btn_Discharge = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Discharge").GetComponent<Button>();
        btn_Wear = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Wear").GetComponent<Button>();
        btn_Use = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Use").GetComponent<Button>();
        btn_Cast = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Cast").GetComponent<Button>();
        btn_Resolve = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Resolve").GetComponent<Button>();
        btn_Repair = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Repair").GetComponent<Button>();
        btn_Sell = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Sell").GetComponent<Button>();
        btn_Binding = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Binding").GetComponent<Button>();
        btn_Split = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Split").GetComponent<Button>();
        btn_Recycle = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Recycle").GetComponent<Button>();
        btn_Save = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Save").GetComponent<Button>();
        btn_Get = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Get").GetComponent<Button>();
        btn_Auto = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Auto").GetComponent<Button>();
        btn_Merge = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Merge").GetComponent<Button>();
        btn_TakeOut = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_TaskOut").GetComponent<Button>();
        btn_AkeyToReceive = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_AkeyToReceive").GetComponent<Button>();
        Btn_LostSoulRepair = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_LostSoulRepair").GetComponent<Button>();

        btn_Empty = transform.Find("body/Content/TipRight/Top/Btn_Group/Btn_Empty").GetComponent<Button>();
        btn_Bg = transform.Find("body/Content/TipRight/Top/BtnBG").GetComponent<Button>();
        btn_GroupGood = transform.Find("body/Content/Tipgoods/Top/Btn_Group");
        btn_Discharge2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Discharge").GetComponent<Button>();
        btn_Wear2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Wear").GetComponent<Button>();
        btn_Use2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Use").GetComponent<Button>();
        btn_AkeyToReceive2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_AkeyToReceive").GetComponent<Button>();

        btn_Cast2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Cast").GetComponent<Button>();
        btn_Resolve2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Resolve").GetComponent<Button>();
        btn_Repair2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Repair").GetComponent<Button>();
        btn_Sell2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Sell").GetComponent<Button>();

        btn_AutoUse = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_AutoUse").GetComponent<Button>();
        btn_Binding2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Binding").GetComponent<Button>();
        btn_Split2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Split").GetComponent<Button>();
        btn_Recycle2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Recycle").GetComponent<Button>();
        btn_Save2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Save").GetComponent<Button>();
        btn_Get2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Get").GetComponent<Button>();

        btn_Auto2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Auto").GetComponent<Button>();
        btn_Merge2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Merge").GetComponent<Button>();
        btn_TakeOut2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_TaskOut").GetComponent<Button>();
        Btn_Select = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Select").GetComponent<Button>();

        btn_Add2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Add").GetComponent<Button>();

        btn_InlayGem2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_InlayGem").GetComponent<Button>();
        btn_GemUp2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_GemUp").GetComponent<Button>();
        btn_GemUnLoad = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_GemUnLoad").GetComponent<Button>();
        btn_GemGetWay2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_GetWay").GetComponent<Button>();

        btn_Empty2 = transform.Find("body/Content/Tipgoods/Top/Btn_Group/Btn_Empty").GetComponent<Button>();
        btn_Bg2 = transform.Find("body/Content/Tipgoods/Top/BtnBG").GetComponent<Button>();
        welfareDay = transform.Find("body/Content/Tipgoods/Top/TipIcon/WelfareDay").GetComponent<Text>();

        closeObj = transform.Find("body/Close").gameObject;

        #region fabao
        _btnDischargeFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Discharge").GetComponent<Button>();
        _btnWearFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Wear").GetComponent<Button>();
        _btnSellFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Sell").GetComponent<Button>();
        _btnBindingFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Binding").GetComponent<Button>();
        _btnRecycleFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Recycle").GetComponent<Button>();
        _btnResolveFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Resolve").GetComponent<Button>();
        _btnCastFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Cast").GetComponent<Button>();
        _btnUpgradeFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Upgrade").GetComponent<Button>();
        _btnShowAttFabao = transform.Find("body/Content/TipFabao/Mid/Viewport/Content/EquipScore/ShowBase").GetComponent<Button>();
        _btnSelectFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Select").GetComponent<Button>();
        _btnSaveFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Save").GetComponent<Button>();
        _btnGetFabao = transform.Find("body/Content/TipFabao/Top/Btn_Group/Btn_Get").GetComponent<Button>();
        #endregion

        // Tapping the amount field opens the number keyboard instead of text input.
        btnInputNum.onClick.AddListener(CallKeyBoard);
        //buttons listener
        btn_Wear.onClick.AddListener(SendEquipLoadWithComfirm);
        // The goods panel's wear button is bound to SetQuickCure, so on goods it sets a quick-use
        // item rather than equipping.
        btn_Wear2.onClick.AddListener(SetQuickCure);
        _btnWearFabao.onClick.AddListener(SendEquipLoadWithComfirm);

        btn_Discharge.onClick.AddListener(SendEquipUnLoad);
        _btnDischargeFabao.onClick.AddListener(SendEquipUnLoad);

        btn_Split2.onClick.AddListener(ShowSplitWin);
        _cancelSplit.onClick.AddListener(HideSplitWin);
        _sendSplit.onClick.AddListener(SendSplitMsg);
        // The lambdas pass the pressed button's GameObject because ChangeSplitValue decides the
        // direction by its name, Minus or Plus.
        _minus.onClick.AddListener(() => ChangeSplitValue(_minus.gameObject));
        _plus.onClick.AddListener(() => ChangeSplitValue(_plus.gameObject));

        //保存Save
        btn_Save.onClick.AddListener(() => { SendWarehouseMsg(btn_Save.gameObject); });
        btn_Save2.onClick.AddListener(() => { SendWarehouseMsg(btn_Save.gameObject); });
        _btnSaveFabao.onClick.AddListener(() => { SendWarehouseMsg(_btnSaveFabao.gameObject); });

        //领取Get
        btn_Get.onClick.AddListener(() => { SendWarehouseMsg(btn_Get.gameObject); });
        // SendWarehouseMsg decides by the GameObject's name, Btn_Save or Btn_Get. The equipment,
        // goods and fabao buttons share those names under their own groups, so any of them reaches
        // the same branch.
        btn_Get2.onClick.AddListener(() => { SendWarehouseMsg(btn_Get2.gameObject); });
        _btnGetFabao.onClick.AddListener(() => { SendWarehouseMsg(_btnGetFabao.gameObject); });

        btn_Add2.onClick.AddListener(() => BtnAddCallBack());
        btn_Use2.onClick.AddListener(() => UseGoods());
        btn_Sell.onClick.AddListener(() => SellSelectedItem());
        btn_Sell2.onClick.AddListener(() => SellSelectedItem());
        _btnSellFabao.onClick.AddListener(() => SellSelectedItem());

        btn_Binding.onClick.AddListener(() => bindingDrugAndEquip());
        btn_Binding2.onClick.AddListener(() => bindingDrugAndEquip());
        _btnBindingFabao.onClick.AddListener(() => bindingDrugAndEquip());

        btn_Resolve2.onClick.AddListener(SendResolve);
        btn_Resolve.onClick.AddListener(SendResolve);
        _btnResolveFabao.onClick.AddListener(SendResolve);


        btn_TakeOut.onClick.AddListener(() => BtnTakeOutCallBack());
        btn_TakeOut2.onClick.AddListener(() => BtnTakeOutCallBack());

        btn_Repair.onClick.AddListener(() => SendRepair());
        Btn_LostSoulRepair.onClick.AddListener(() => SendLostSoulRepair());
        btn_Cast.onClick.AddListener(() => GoToZhuZao());
        btn_Recycle.onClick.AddListener(ClickRecycle);
        btn_Recycle2.onClick.AddListener(ClickRecycle);
        _btnRecycleFabao.onClick.AddListener(ClickRecycle);

        btn_InlayGem2.onClick.AddListener(() => ClickInlayGem());
        btn_GemUp2.onClick.AddListener(() => ClickGemUp());
        btn_GemUnLoad.onClick.AddListener(() => ClickGemUnLoad());
        btn_GemGetWay2.onClick.AddListener(() => ClickGetWay());

        btn_Merge.onClick.AddListener(() => ClickMerge());
        btn_Merge2.onClick.AddListener(() => ClickMerge());
        btn_Auto.onClick.AddListener(() => ClickAuto());
        btn_Auto2.onClick.AddListener(() => ClickAuto());
        btn_AutoUse.onClick.AddListener(() => ClickAutoUse());

        btn_AkeyToReceive2.onClick.AddListener(() => ClickAkeyToReceive());

        // Must follow the assignments above; the pools keep the references as they stand at this
        // point.
        SetButtonPool();

        _btnCastFabao.onClick.AddListener(ShowFabaoCast);
        _btnUpgradeFabao.onClick.AddListener(ShowFabaoUpgrade);
        _btnShowAttFabao.onClick.AddListener(ShowBaseAtt);
        _btnSelectFabao.onClick.AddListener(SelectUpgradeCost);

        Btn_Select.onClick.AddListener(() => SendGiveItemRepair());
        
        // Other views can close these tips, or redraw them for the current item and sender, by
        // publishing these UI events; the subscription is tied to this GameObject.
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_CloseTips, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction(HidTips));
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RefreshTips, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction(RfreshTips));
    }

    /// <summary>
    /// Moves a clothes item into the closet. The unlock level is checked first: an item above the
    /// role level only shows the hint and the tips stay open. An item with no clothes config entry
    /// does nothing beyond the sound.
    /// </summary>
    private void BtnAddCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
        if (gn.UnLockLevel > GameGlobal.Data.roleData.Level)
        {
            string diyigeZong = string.Format(GameGlobal.GetLang("{0}级才可以使用该时装"), gn.UnLockLevel);
            HintMsgView.Hint(diyigeZong);
            return;
        }
        ConfigClothes cf = DataTableManager.Get<ConfigClothes>();
        if (cf.GetClothesXmlNodeByGoodsID(_GoodsSelected.GoodsID) != null)
        {
            GameNetworkManager.TranformClothesToCloset(_GoodsSelected);
            GameGlobal.AddDressByByBag = false;
            UISystem.guideManager.IsInShizhuangGuide();
            HidTips();
            return;
        }
    }

    /// <summary>
    /// Takes an item out of a container. From the small book box it sends a single book-case
    /// operation with OpearType 2 for the item's db id and closes the tips. From any other sender
    /// it hands the item to PackView.SendTakeOut and leaves the tips open.
    /// </summary>
    private void BtnTakeOutCallBack()
    {
        if (TipType == TipsSender.SmallBookBox)
        {
            BookCaseSingOpearData p = new BookCaseSingOpearData();
            p.RoleID = GameGlobal.Data.CurrentSession.roleData.RoleID;
            p.OpearType = 2;
            p.dbId = _GoodsSelected.Id;
            GameNetworkManager.SendOperationBookSingleCase(p);
            HidTips();
        }
        else
        {
            PackView.SendTakeOut(_GoodsSelected);
        }
    }

    /// <summary>
    /// Sends the selected goods id as the role's quick-use item, then closes the tips; bound to the
    /// goods panel's wear button.
    /// </summary>
    void SetQuickCure()
    {
        GlobalMethod.PlayUISound("open", "ui");
        GameNetworkManager.SendQuickItemID(GameGlobal.Data.roleData.RoleID, _GoodsSelected.GoodsID);
        HidTips();
    }
    /// <summary>
    /// 打开装备属性界面
    /// </summary>
    void ShowBaseAtt()
    {
        // Toggles the base attribute panel. Opening hides the comparison panels, centres _content
        // and fills the panel from the TipsData on UItype. Closing rebuilds the normal layout by
        // running ShowTips again with the same item and sender, which brings back any comparison
        // panels.
        GlobalMethod.PlayUISound("ui_6", "ui");
        TipsData data = (TipsData)UItype.Data;
        if (!_BaseAttTip.gameObject.activeSelf)
        {
            _compareFabao.gameObject.SetActive(false);
           _comparison1.gameObject.SetActive(false);
            _comparison2.gameObject.SetActive(false);
            _content.localPosition = Vector3.zero;
            _BaseAttTip.gameObject.SetActive(true);
            _BaseAttTip.SetAttributes(data.goodData);
        }
        else
        {
            _BaseAttTip.gameObject.SetActive(false);
            ShowTips(data.goodData, data.sender);
        }
    }

    /// <summary>
    /// Decides how a recycle click is confirmed. Items without a config entry, or with CanRecycle
    /// other than 1, are ignored. The rest are checked in order: goods id 45000001 with books still
    /// in BookPackList gets a single-button notice and stops; category 1035 asks to destroy the
    /// item; otherwise GetGoodsValueType chooses the path.
    /// </summary>
    void ClickRecycle()
    {
        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
        if (gn == null || gn.CanRecycle != 1)
        {
            return;
        }

        //回收藏书箱提示去掉取消
        if (_GoodsSelected.GoodsID == 45000001)
        {
            // Only a non-empty book list blocks; an empty or missing list lets this item go on to
            // the checks below.
            if (GameGlobal.Data.CurrentSession.roleData.BookPackList != null && GameGlobal.Data.CurrentSession.roleData.BookPackList.Count > 0)
            {
                string[] diyigeJigeZikuai = { GameGlobal.GetLang("确定") };
                GlobalMethod.PlayUISound("tankuang", "ui");
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("藏书箱中装有书籍无法回收"), diyigeJigeZikuai, HuiShouCallBack2);
                return;
            }
            GlobalMethod.PlayUISound("ui_9", "ui");
        }

        // Confirming this box calls HuiShouCallBack1, which destroys the item through
        // SendDestroyItem instead of selling it to recycling.
        if (gn != null && gn.Categoriy == 1035)
        {
            string[] diyigeJigeZikuai = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            int[] intTest = new[] { 0, 0 };
            GlobalMethod.PlayUISound("tankuang", "ui");
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), string.Format(GameGlobal.GetLang("回收{0}会使道具消失，无法回购，确定要回收吗？"), GameGlobal.GetLang(gn.Title)), diyigeJigeZikuai,
                HuiShouCallBack1, "default", false, 0, 0, true, true, intTest);

            return;
        }

        string msg = string.Empty;

        // rare, the gem values, forged and enhanced share one warning, and bind has another; both
        // are confirmed through HuiShouCallBack. none sells one unit at once without asking.
        // special asks through ShowSpecialGoodsSaleOut.
        GoodsValue value = GlobalMethod.GetGoodsValueType(_GoodsSelected);
        switch (value)
        {
            case GoodsValue.rare:
            case GoodsValue.rareGem:
            case GoodsValue.gem:
            case GoodsValue.hasGem:
            case GoodsValue.forged:
            case GoodsValue.enhanced:
                msg = GameGlobal.GetLang("此物品比较贵重，回收后上下线即会销毁，回购需要付出更多的货币，确认回收？");
                break;
            case GoodsValue.bind:
                msg = GameGlobal.GetLang("此物品已经绑定，回收后上下线即会销毁，回购需要付出更多的货币，确认回收？");
                break;
            case GoodsValue.none:
                GlobalMethod.PlayUISound("ui_5", "ui");
                // The count argument is 1 and the db id is passed as text.
                GameNetworkManager.SpriteOneKeyQuickSaleOut(1, _GoodsSelected.Id.ToString());
                HidTips();
                return;
            case GoodsValue.special:
                string goodName = string.Empty;
                GoodNode goodNode = null;
                // goodName stays empty when the item or its config entry is missing, and the
                // prompt then names nothing.
                if (_GoodsSelected != null && DataTableManager.Get<ConfigGoods>().GoodsXmlNodeDict.TryGetValue(_GoodsSelected.GoodsID, out goodNode) && goodNode != null)
                {
                    goodName = GlobalMethod.ChangeStrColor(GameGlobal.GetLang(goodNode.Title), goodNode.GoodsColor);
                }
                ShowSpecialGoodsSaleOut(string.Format(GameGlobal.GetLang("确定要将{0}放进回收站吗？\n注：回收站的物品在角色下线后清空。"), goodName));
                return;
        }

        string[] diyige = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        int[] btnColors = new[] { 0, 0 };
        GlobalMethod.PlayUISound("tankuang", "ui");
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msg, diyige, HuiShouCallBack, "default", false, 0, 0, true, true, btnColors);
    }
    /// <summary>
    /// Callback for the single-button notice; pressing the button only closes the box.
    /// </summary>
    private void HuiShouCallBack2(int i)
    {}
    /// <summary>
    /// Message box callbacks receive the pressed button's 1-based position in the labels array.
    /// With { cancel, confirm } labels, 1 does nothing and 2 carries out the action.
    /// </summary>
    private void HuiShouCallBack1(int i)
    {
        switch (i)
        {
            case 1:
                break;
            case 2:
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.SendDestroyItem(_GoodsSelected.Id);
                HidTips();
                break;
        }
    }
    /// <summary>
    /// Confirmed recycle: sells one unit by db id and closes the tips.
    /// </summary>
    private void HuiShouCallBack(int i)
    {
        switch (i)
        {
            case 1:
                break;
            case 2:
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.SpriteOneKeyQuickSaleOut(1, _GoodsSelected.Id.ToString());
                HidTips();
                break;
        }
    }
    /// <summary>
    /// 回收特殊物品，取出弹提示框确认
    /// </summary>
    /// <param name="msg"></param>
    void ShowSpecialGoodsSaleOut(string msg)
    {
        // Asks before recycling a special item. The confirm branch of
        // ShowSpecialGoodsSaleOutCallback sends the same one-unit sale as HuiShouCallBack.
        GlobalMethod.PlayUISound("tankuang", "ui");
        string[] diyigeJigeZikuai = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msg, diyigeJigeZikuai, ShowSpecialGoodsSaleOutCallback);
    }
    /// <summary>
    /// 回收特殊物品回调
    /// </summary>
    /// <param name="i"></param>
    void ShowSpecialGoodsSaleOutCallback(int i)
    {
        switch (i)
        {
            case 1:
                break;
            case 2:
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.SpriteOneKeyQuickSaleOut(1, _GoodsSelected.Id.ToString());
                HidTips();
                break;
        }
    }

    /// <summary>
    /// 卸载宝石
    /// </summary>
    void ClickGemUnLoad()
    {
        // Unloads the selected gem from the equipment chosen in SmithyView_StoneSmurfs; the hole
        // is the first whose StoneId matches the gem's goods id. For a gem with a
        // ConfigGemattribute entry, RemoveReturn[0] is the goods id returned and RemoveReturn[1]
        // its count. Both are shown in a confirmation priced at SmithyView_InlayGem.RemoveGemCost
        // in Money3.
        List<HoleState> holelist = SmithyView_StoneSmurfs.selectedGood.HoleStates;
        HoleState hole = holelist.Find(delegate(HoleState q)
        {
            return q.StoneId == _GoodsSelected.GoodsID;
        });
        if (SmithyView_StoneSmurfs.selectedGood == null || SmithyView_StoneSmurfs.selectedGood.HoleStates == null && SmithyView_StoneSmurfs.selectedGood.HoleStates.Count == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("卸下失败"));
            return;
        }
        GemattributeNode node = null;
        if (DataTableManager.Get<ConfigGemattribute>().GoodIdGemattribute.TryGetValue(_GoodsSelected.GoodsID, out node))
        {
            GoodNode gemNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(node.RemoveReturn[0]);

            string goodName = "<color=#" + gemNode.GoodsColor + ">" + GameGlobal.GetLang(gemNode.Title) + "</color>";
            string removeContent = string.Format(GameGlobal.GetLang("卸下此宝石将拆解分成{0}个{1}"), node.RemoveReturn[1], goodName);

            //拆解金钱
            PlayerInfo.Type type = PlayerInfo.Type.Money3;
            string[] diyigeJigeZikuai = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
            GlobalMethod.PlayUISound("tankuang", "ui");

            // The confirm delegate captures hole and reads selectedGood only when pressed, so the
            // unload request uses the equipment selected at that moment.
            HintMsgView.ShowNeedCoinMessageBox(type, SmithyView_InlayGem.RemoveGemCost, string.Empty, removeContent, diyigeJigeZikuai,
                delegate(int i)
                {
                    switch (i)
                    {
                        case 1:
                            break;
                        case 2:
                            GameNetworkManager.Sprite_UnLoadStone(SmithyView_StoneSmurfs.selectedGood.Id, hole.HoleId);
                            break;
                    }
                });
        }
        else
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        }
        // Runs as soon as the box is shown, so the tips close without waiting for the answer.
        HidTips();
    }
    /// <summary>
    /// Closes the tips and opens the gem upgrade view for the equipment selected in the smithy, not
    /// for the gem itself.
    /// </summary>
    void ClickGemUp() {
        GlobalMethod.PlayUISound("ui_5", "ui");
        HidTips();
        UISystem.Push(new SmithyGemUpContext(SmithyView_StoneSmurfs.selectedGood));
    }
    /// <summary>
    /// 是否宝石升级
    /// </summary>
    /// <param name="gemId"></param>
    /// <returns></returns>
    bool GetGemUpState(ref int gemId) {
        // Finds the gem one step above the selected one in its subtype list. It locates the entry
        // with the same Level, and the entry after it in list order supplies gemId. With levels 1,
        // 2, 3 and a level 2 gem, index is 1 and gemId becomes list[2].GoodsID. A level 3 gem is
        // last, so the result is false and gemId is left unchanged.
        GlobalMethod.PlayUISound("ui_5", "ui");
        bool canGemup = false;
        GemattributeNode node = null;
        if (DataTableManager.Get<ConfigGemattribute>().GoodIdGemattribute.TryGetValue(_GoodsSelected.GoodsID, out node))
        {
            List<GemattributeNode> list = null;
            if (DataTableManager.Get<ConfigGemattribute>().subTypeDic.TryGetValue(node.SubType, out list))
            {
                GemattributeNode bNode = list.Find(delegate(GemattributeNode q)
                {
                    return node.Level  == q.Level ;
                });
                if (bNode == null)
                {
                    canGemup = false;
                }
                else
                {
                    // IndexOf returns the first position of bNode, which is the entry Find
                    // returned.
                    int index = list.IndexOf(bNode);
                    if (index == list.Count - 1)
                        canGemup = false;
                    else
                    {
                        canGemup = true;
                        gemId = list[index + 1].GoodsID;
                    }
                }
            }
        }
        return canGemup;
    }
    /// <summary>
    /// 镶嵌宝石
    /// </summary>
    void ClickInlayGem()
    {
        // Inlays the selected gem into the first hole of the smithy equipment whose State is 0 or
        // lower. Equipment already holding the same gem is refused with a hint. With no free hole
        // nothing is sent; the tips close either way.
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (GlobalMethod.JuageSameAsStone(SmithyView_StoneSmurfs.selectedGood, _GoodsSelected.GoodsID))
        {
            HintMsgView.Hint(GameGlobal.GetLang("装备上只能镶嵌一颗同种宝石"));
            HidTips();
            return;
        }
        List<HoleState> holelist = SmithyView_StoneSmurfs.selectedGood.HoleStates;
        HoleState hole = holelist.Find(delegate(HoleState q)
        {
            return q.State <= 0;
        });
        if (hole != null)
        {
            // A bound stack is preferred: when any bound copy exists and currentGood's count is
            // above zero, the first bound copy's db id is sent instead of currentGood's.
            GoodsData currentGood = GameGlobal.GetGoodsDataByID(_GoodsSelected.GoodsID);
            List<GoodsData> currentBindGoods = GlobalMethod.GetGoodsDataListBingByGoodID(_GoodsSelected.GoodsID);

            long currentGoodsDataByDBID = currentGood.Id;

            if (currentBindGoods.Count > 0 && currentGood.GCount>0)
            {
                currentGoodsDataByDBID = currentBindGoods[0].Id;
            }

            GameNetworkManager.Sprite_InlayBurToEquip(SmithyView_StoneSmurfs.selectedGood.Id, currentGoodsDataByDBID, hole.HoleId);
        }
        HidTips();
    }

    /// <summary>
    /// 获得途径跳转
    /// </summary>
    void ClickGetWay()
    {
        // Closes the tips first, then opens the acquisition guide for the item's goods id.
        HidTips();
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (_GoodsSelected != null)
        {
            UISystem.Push(new GonglueGuideUIViewContent(_GoodsSelected.GoodsID));
        }
    }

    /// <summary>
    /// 合并Merge
    /// </summary>
    void ClickMerge()
    {
        // Opens the smithy merge page; the jump page comes from the GoodsTypeinto entry for the
        // item's config category.
        HidTips();
        GlobalMethod.PlayUISound("ui_5", "ui");
        GoodsTypeintoNode gtin = DataTableManager.Get<ConfigGoodsTypeinto>().GetGoodsTypeintoByCategoriy(DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID).Categoriy);
        UISystem.Push(new SmithyContext(_GoodsSelected, smithyType.merge, gtin.jumppage));
    }
    /// <summary>
    /// Sends book-case operation 1 for the whole case; the tips stay open.
    /// </summary>
    void ClickAkeyToReceive()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        GameNetworkManager.SendOperationBookCase(1);
        
    }


    /// <summary>
    /// 自动消耗
    /// </summary>
    void ClickAutoUse()
    {
        // Pops the tips by type before pushing the auto-use settings view.
        GlobalMethod.PlayUISound("ui_3", "ui");

        //关闭当前的tipsUI
        UISystem.Pop(UIType.TipsView);

        UISystem.Push(new AutoUserDrugsUIViewContext());
    }

    /// <summary>
    /// 点击自动战斗按钮
    /// </summary>
    void ClickAuto()
    {
        // Toggles auto fight. A non-leader who is following the team only sets
        // bAutoFightOperationFlag and sees a hint; auto fight is left unchanged. The two scene
        // classes checked below refuse with a hint. Otherwise isSelfControlAutoFight records
        // whether this click stops auto fight (true) or starts it (false), and StartAutoFight gets
        // the negation of the current state.
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (!TeamManager.MyIsLeader() && TeamManager.GetMyFollowState() == 1)
        {
            GameGlobalData.bAutoFightOperationFlag = true;
            HintMsgView.Hint(GameGlobal.GetLang("停止组队跟随后,开始自动战斗"));
            return;
        }

        //不允许自动战斗的场景
        SceneUIClasses currentClass = GameGlobal.GetMapSceneUIClass(-1);
        if (currentClass == SceneUIClasses.AncientBattle || currentClass == SceneUIClasses.JingJiChang)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该场景禁止自动战斗，请手动操作"));
            return;
        }

        // Read before StartAutoFight, so IsAutoFighting still reports the state before the toggle.
        if (GameGlobal.IsAutoFighting())
        {
            GameGlobal.Data.isSelfControlAutoFight = true;
            GameGlobalData.bAutoFightOperationFlag = false;
        }
        else
        {
            GameGlobal.Data.isSelfControlAutoFight = false;
        }

        GlobalMethod.StartAutoFight(!GameGlobal.IsAutoFighting());

        HidTips();

    }

    /// <summary>
    /// 铸造
    /// </summary>
    void GoToZhuZao()
    {
        // Opens the smithy for the item once system 5 in ConfigSystemBegin is unlocked. Below its
        // NeedLevel only a hint is shown. If the table has no entry 5, nothing happens after the
        // sound.
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (DataTableManager.Get<ConfigSystemBegin>().systemDict.ContainsKey(5))
        {
            int level = DataTableManager.Get<ConfigSystemBegin>().systemDict[5].NeedLevel;
            if (GameGlobal.Data.roleData.Level < level)
            {
                string oriStr = GameGlobal.GetLang("等级达到{0}级,开启铸造系统！");
                HintMsgView.Hint(string.Format(oriStr, level));
            }
            else
            {
                if (UISystem.IsUIOpen(UIType.TipsView))
                {
                    UISystem.Pop(UIType.TipsView);
                }
                UISystem.Push(new SmithyContext(_GoodsSelected));
            }
        }
    }

    /// <summary>
    /// 打开拆分键盘
    /// </summary>
    void CallKeyBoard()
    {
        // Resets the amount to 1 and opens the keyboard with a range of 0 to GCount - 1, so at
        // least one item stays in the original stack; for a stack of 5 the largest amount is 4.
        // NumValue receives the result.
        _splitInput.text = "1";
        if (_keyBoard == null)
        {
            _keyBoard = UIUtility.AddNumberKeyboard(_splitWin.Find("KeyBoardPoint"));
        }
        _keyBoard.OpenKeyboardUI(0, _GoodsSelected.GCount - 1, NumValue, _splitInput);
    }
    /// <summary>
    /// 键盘反馈结果
    /// </summary>
    public void NumValue(int value)
    {
        // Keyboard result: -1 resets the amount to 1. Any other value is capped at GCount - 1, so
        // 9 on a stack of 5 becomes 4; values below the cap, including 0, pass unchanged.
        // CheckValue then refreshes the step buttons.
        if (value != -1)
        {
            _splitInput.text = value.ToString();
            _splitInput.text = int.Parse(_splitInput.text) <= _GoodsSelected.GCount - 1 ? _splitInput.text : (_GoodsSelected.GCount - 1).ToString();
            CheckValue();
        }
        else
        {
            _splitInput.text = "1";
        }
        CheckValue();
    }

    /// <summary>
    /// Repairs the selected equipment by db id. An item with EpicPro for which JuabeSpecialPro
    /// reports special property 45 as non-zero is refused with a hint, and the tips stay open.
    /// </summary>
    void SendRepair()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");

        if (_GoodsSelected.EpicPro!=null)
        {
            if (GlobalMethod.JuabeSpecialPro(_GoodsSelected, 45) != 0)
            {
                string words = GameGlobal.GetLang("拥有磐石词条属性的装备无法修理");
                HintMsgView.Hint(words);
                return;
            }
        }
        
        GameNetworkManager.SpriteMendEquipment(_GoodsSelected.Id);
        HidTips();
    }

    /// <summary>
    /// 发送器灵复修请求
    /// </summary>
    void SendLostSoulRepair()
    {
        // Repairs an item through its soul item or, lacking one, with currency. The soul item is
        // the inventory entry whose jail_goods_dbid equals the selected db id; if several match,
        // the last one in GoodsDataList wins.
        long lost_soul_id = 0;

        //先查器之魂的dbid
        foreach (GoodsData gd in GameGlobal.Data.roleData.GoodsDataList)
        {
            if (gd.jail_goods_dbid == _GoodsSelected.Id)
            {
                lost_soul_id = gd.Id;
            }
        }
        long clearTime = _GoodsSelected.jail_end_time * 10000000L;
        DateTime time = new DateTime(clearTime);
        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
        int numTemp = Convert.ToInt32(GameGlobal.GetSystemParamByName("Burdenrateforequipmentrepair"));
        int var = gn.RepairPrice;

        // Days left are rounded down, then one is added. jail_end_time and the corrected local
        // time divided by 1000 are both compared as seconds here, so 1.5 days (129600 s) gives
        // 129600 / 86400 = 1, plus 1 = 2.
        int spareTime = (int)(_GoodsSelected.jail_end_time - (TimeManager.GetCorrectLocalTimeTick() / 1000)) / (24 * 3600) + 1;

        // Price is the system parameter times the config RepairPrice times the days left; with
        // parameter 3, RepairPrice 100 and 2 days, price is 600.
        int price = numTemp * var * spareTime;
        // With no soul item found, the id stays 0 and the player is asked to pay. Otherwise the
        // repair request goes out at once and the tips are popped.
        if (lost_soul_id == 0)
        {
            ShowPayBox(price, lost_soul_id);
        }
        else
        {
            GameNetworkManager.Request_LostSoulRepair(_GoodsSelected.Id, lost_soul_id, price);
            UISystem.Pop(UIType.TipsView);
        }

    }



    /// <summary>
    /// Sends a deal-item refresh request for the selected db id; the tips stay open.
    /// </summary>
    void SendGiveItemRepair()
    {
        GameNetworkManager.Request_RefreshDealItem(_GoodsSelected.Id);
    }

    /// <summary>
    /// Asks the player to pay price in Money1. On confirm, enough Money1 sends the repair at once.
    /// Otherwise the shortfall is offered for Money2 through showGoldContinueToBuy when Money2
    /// covers it, and a hint is shown when it does not. For price 600 and Money1 450, needGold is
    /// 150.
    /// </summary>
    void ShowPayBox(int price, long soulId)
    {
        string msgTemp = string.Format(GameGlobal.GetLang("缺少器之魂修复，需要花费{0}绑金修复"), price);
        string[] diyigeJigeZikuai = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        GlobalMethod.PlayUISound("ui_5", "ui");
        HintMsgView.ShowNeedCoinMessageBox(PlayerInfo.Type.Money1, price, GameGlobal.GetLang("提示"), msgTemp, diyigeJigeZikuai,
            delegate(int j)
            {
                switch (j)
                {
                    case 1:
                        break;
                    case 2:
                        if (price <= PlayerInfo.GetLong(PlayerInfo.Type.Money1))
                        {
                            GameNetworkManager.Request_LostSoulRepair(_GoodsSelected.Id, soulId, price);
                        }
                        else
                        {
                            long needGold = price - PlayerInfo.GetLong(PlayerInfo.Type.Money1);
                            if (PlayerInfo.GetLong(PlayerInfo.Type.Money2) >= needGold)
                            {
                                GlobalMethod.showGoldContinueToBuy(needGold, delegate { GameNetworkManager.Request_LostSoulRepair(_GoodsSelected.Id, soulId, price); }
                            );
                            }
                            else
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
                            }
                        }
                        break;
                }
            }
            );
    }

    /// <summary>
    /// Decomposes the selected item after a confirmation. Forged, enhanced and gem-holding items
    /// are refused with a hint. Fabao items use ConfigFabaoDecompose and the fabao callback. Other
    /// items look up ConfigDisintegrateEquip by quality and config needLevel and use
    /// ResolveNomalItemMsgBoxCallBack.
    /// </summary>
    void SendResolve()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");

        GoodsValue value = GlobalMethod.GetGoodsValueType(_GoodsSelected);
        switch (value)
        {
            case GoodsValue.forged:
                HintMsgView.Hint(GameGlobal.GetLang("无法分解强化过的装备，请在转移强化等级后重试"));
                return;
            case GoodsValue.enhanced:
                HintMsgView.Hint(GameGlobal.GetLang("无法分解附魔过的装备，请在转移附魔属性后重试"));
                return;
            case GoodsValue.hasGem:
                HintMsgView.Hint(GameGlobal.GetLang("该装备镶嵌有贵重的宝石，请您在镶嵌界面中先卸下宝石，再进行分解"));
                return;
        }
        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);

        if (MagicWeaponManager.Instance.IsMagicWeapon(_GoodsSelected.GoodsID))
        {
            FabaoDecomposeDataItem fabaoDecomposeData = DataTableManager.Get<ConfigFabaoDecompose>().GetFabaoSetDataItemById(_GoodsSelected.GoodsID);
            if (fabaoDecomposeData == null)
            {
                NKDebugTool.LogError("表里没配!!!");
                return;
            }
            string[] diyigeJigeZikuai = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
            // EquipHeadNames is indexed by Quality, so this line expects a quality from 0 to 5.
            string goodName = "<color=#" + gn.GoodsColor + ">" + GameGlobal.GetLang(EquipHeadNames[_GoodsSelected.Quality]) + GameGlobal.GetLang(gn.Title) + "</color>";
            string goldStr = fabaoDecomposeData.CostGold.ToString() + GameGlobal.GetLang("金币");
            // CoreOutput[0] is the goods id given, [1] the count and [2] the chance. The chance is
            // shown after integer division by 100, so 2550 shows as 25.
            string chance = (fabaoDecomposeData.CoreOutput[2] / 100).ToString();
            GoodNode gundam = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(fabaoDecomposeData.CoreOutput[0]);
            string msg = string.Format(GameGlobal.GetLang("分解{0}需花费{1}，拆解后将有{2}%的概率获得{3}个{4}，确定要拆解吗？"),
                goodName, goldStr, chance, fabaoDecomposeData.CoreOutput[1], GameGlobal.GetLang(gundam.Title));
            // The tips close before the box opens; the callback still finds the item in
            // _GoodsSelected.
            HidTips();
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msg, diyigeJigeZikuai, ResolveFabaoMsgBoxCallBack);
            return;
        }


        DisintegrateEquipNode den = DataTableManager.Get<ConfigDisintegrateEquip>().GetDisintegrateNode(_GoodsSelected.Quality, int.Parse(gn.needLevel));

        string[] diyige = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
        string msgTemp = string.Empty;

        string goodNameCol = "<color=#" + gn.GoodsColor + ">" + GameGlobal.GetLang(gn.Title) + "</color>";

        // ConsumeMoney[0] is the money type, turned into its label, and ConsumeMoney[1] the
        // amount. DistintegrateItem[0] is the goods id returned and DistintegrateItem[1] its
        // count.
        string cost = den.ConsumeMoney[1] + GlobalMethod.GetMoneyStringKeyByType(den.ConsumeMoney[0].ToString());
        GoodNode glGood = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(den.DistintegrateItem[0]);
        GoodNode Gamma = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(DataTableManager.Get<ConfigDisintegrateEquip>().baseGoodsId);
        string fewohl = string.Empty;
        // Extra text is added only for quality 4 or higher with at least one hole. The
        // OpenholeNode matching the item's level and hole count supplies Disintegraterough[0] as
        // goods id and [1] as count.
        if (_GoodsSelected.HoleStates != null && _GoodsSelected.HoleStates.Count > 0 && _GoodsSelected.Quality >= 4)
        {
            OpenholeNode o = GetSuitOpenholeNodeById(_GoodsSelected,_GoodsSelected.HoleStates.Count);
            GoodNode commonGd = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(o.Disintegraterough[0]);
            fewohl = string.Format("，可获得{0}个{1}", o.Disintegraterough[1], GameGlobal.GetLang(commonGd.Title));
        }

        // When the returned goods id has no config entry, the prompt leaves out the fixed item and
        // mentions only the refund based on integrals.
        if (glGood!=null)
        {
            string goodName = "<color=#" + glGood.GoodsColor + ">" + GameGlobal.GetLang(glGood.Title) + "*" + den.DistintegrateItem[1] + "</color>";

            msgTemp = string.Format(GameGlobal.GetLang("分解{0}将花费{1}，分解后获得{2}，此外会根据当前词条洗炼积分(当前{3})随机返还{4}{5}，确定要分解吗？"), goodNameCol, cost, goodName, 
                _GoodsSelected.integrals, GameGlobal.GetLang(Gamma.Title), fewohl);
        }
        else
        {
            msgTemp = string.Format(GameGlobal.GetLang("分解{0}将花费{1}，分解后根据当前词条洗炼积分(当前{2})随机返还{3}{4}，确定要分解吗？"), 
                goodNameCol, cost, _GoodsSelected.integrals, GameGlobal.GetLang(Gamma.Title), fewohl);
        }
        int[] btnColors = new[] { 0, 0 };
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msgTemp, diyige, ResolveNomalItemMsgBoxCallBack,
            "default", false, 0, 0, true, true, btnColors);
    }

    /// <summary>
    /// Button 2 sends the disintegrate request and closes the tips; button 1 only plays the sound.
    /// </summary>
    private void ResolveNomalItemMsgBoxCallBack(int i)
    {
        switch (i)
        {
            case 1:
                GlobalMethod.PlayUISound("ui_5", "ui");
                break;
            case 2:
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.EquipDisintegrate(_GoodsSelected.Id);
                HidTips();
                break;
        }
    }

    /// <summary>
    /// Sends the fabao decompose packet straight through tcpClient with command 2464, filled with
    /// the role id and the item's db id. Any button other than 2 does nothing.
    /// </summary>
    private void ResolveFabaoMsgBoxCallBack(int i)
    {
        if (i != 2)
        {
            return;
        }
        FabaoDecomposeData fabaoDecomposeData = new FabaoDecomposeData();
        fabaoDecomposeData.RoleId = GameGlobal.Data.roleData.RoleID;
        fabaoDecomposeData.OriginItemId = _GoodsSelected.Id;
        GameNetworkManager.tcpClient.SendData(DataHelper.ObjectToTCPOutPacket(fabaoDecomposeData, GameNetworkManager.tcpClient.OutPacketPool, 2464));
    }

    /// <summary>
    /// 出售
    /// </summary>
    void SellSelectedItem()
    {
        // Sends the player to the trade market to sell the item. Items still in their protection
        // period are refused with the minutes left. Items with a GoodsType entry go to the gold
        // player shop after the shop and sellability checks; all others go to the diamond market.
        GlobalMethod.PlayUISound("ui_3", "ui");
        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
        long currentTime = TimeManager.GetCorrectLocalTimeTick() / 1000;
        if (currentTime < _GoodsSelected.availableTime)
        {
            // availableTime and currentTime are compared in seconds; 150 seconds left shows as 2
            // minutes, since the division truncates.
            int leftTime = (int)(_GoodsSelected.availableTime - currentTime) / 60;
            HintMsgView.Hint(GameGlobal.GetLang("当前物品处于保护期，需要再等待") + leftTime + GameGlobal.GetLang("分钟之后才能再次出售"));
            return;
        }
        XElement goodsTempXml = GameGlobal.GetGameResXml("GoodsType");
        if (goodsTempXml == null)
        {
            return;
        }

        XElement goodsXml = GameGlobal.GetXElement(goodsTempXml, "type", "GoodsID", _GoodsSelected.GoodsID.ToString());
        // The tips close here, before the checks below, so later hints appear with the tips
        // already gone.
        HidTips();
        if (goodsXml != null)
        {
            GameGlobal.Data.LANVAREX_macketIndex = 1;
            XElement fromXml = GameGlobal.GetGameResXml("GoldShopParam");
            XElement paramsXML = GameGlobal.GetXElement(fromXml, "Param", "Name", "openshoptittle");
            // openshoptittle in GoldShopParam gives the minimum role level for selling.
            int level = GameGlobal.GetXElementAttributeInt(paramsXML, "Value", -1);

            if (GameGlobal.Data.roleData.Level < level)
            {
                HintMsgView.Hint(GameGlobal.GetLang("40级开店后，才可以进行道具出售"));
                return;
            }
            else if (GameGlobal.Data.roleData.Level >= level && GameGlobal.Data.roleData.GoldMarket == null)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您还没有开启店铺，无法出售道具"));
                return;
            }

            // When CanSell refuses, the hint depends on whether the quality has a threshold and
            // the item has online entries. Without them it names the quality as unsellable; with
            // them it quotes the threshold from xmlDict.
            if (!CanSell(_GoodsSelected))
            {
                if (!xmlDict.ContainsKey(_GoodsSelected.Quality) || _GoodsSelected.EpicPro == null || _GoodsSelected.EpicPro.online == null)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("该品质装备不可在交易行中出售"));
                }
                else
                {
                    //出售门槛判断
                    HintMsgView.Hint(GameGlobal.GetLang("该装备词条数不足") + xmlDict[_GoodsSelected.Quality] + GameGlobal.GetLang("条，不可出售"));
                }
                return;
            }
            // From the small book box the current top UI is kept; from any other sender it is
            // popped before the market opens.
            if (_CurTipsData.sender != TipsSender.SmallBookBox)
            {
                UISystem.Pop(null, true);
            }


            GameGlobal.Data.LANVAREX_macketSellId = _GoodsSelected.GoodsID;
            GlobalMethod.SetTradeBankMode(false, _GoodsSelected.GoodsID, "0_0_1_0");
            UISystem.Push(new JiaoYiSuoContext(-1, JiaoyisuoType.JinbiPlayerShop, JiaoyisuoType.Sell));
        }
        else
        {
            // The diamond market path pops the top UI whatever the sender and passes the goods id
            // through JiaoYi_Id.diamondSelectId.
            UISystem.Pop(null, true);
            GameGlobal.Data.LANVAREX_macketIndex = 0;
            JiaoYi_Id.diamondSelectId = _GoodsSelected.GoodsID;
            GlobalMethod.SetTradeBankMode(false, _GoodsSelected.GoodsID, "0_1_1_0");
            UISystem.Push(new JiaoYiSuoContext(-1, JiaoyisuoType.DimmondMarket, JiaoyisuoType.Sell));
        }
    }


    /// <summary>
    /// 绑定==锁定
    /// </summary>
    void bindingDrugAndEquip()
    {
        // Asks before binding the item; the callback binds only on confirm.
        GlobalMethod.PlayUISound("ui_3", "ui");
        string[] diyigeJigeZikuai = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };

        string msg = GameGlobal.GetLang("绑定后不可交易，不可出售，确定将此物品绑定？");


        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), msg, diyigeJigeZikuai, bindingDrugAndEquipMsgBoxCallBack);
    }
    void bindingDrugAndEquipMsgBoxCallBack(int i)
    {
        // Binding is checked again at confirm time, so for an item already bound nothing happens
        // and the tips stay open.
        if(i==2 && _GoodsSelected.Binding == 0)
        {
            HidTips();
            GameNetworkManager.SendPackBinding(_GoodsSelected.Id);
        }
    }
    /// <summary> 交易所出售判断 </summary>
    private bool CanSell(GoodsData goodsData)
    {
        // Decides whether the gold market accepts the item. Fabao items, and items whose trade
        // data PropTab1 is not 1, always pass. The rest need EpicPro.online and a quality present
        // in xmlDict. They pass when the online count reaches that quality's threshold or the item
        // is valuable. Quality 3 with threshold 4 and three entries fails unless IsValuable is
        // true.
        if (MagicWeaponManager.Instance.IsMagicWeapon(goodsData.GoodsID))
        {
            return true;
        }
        int propType = DataTableManager.Get<ConfigTradeGoodsData>().FindTradeGoodsDataById(goodsData.GoodsID).PropTab1;
        if (propType != 1)
        {
            return true;
        }
        bool canSell = false;

        if (goodsData.EpicPro == null || goodsData.EpicPro.online == null)
        {
            return false;
        }

        // Loaded once; later calls reuse xmlDict. Quality ids must not repeat across cansale1 and
        // cansale, since Dictionary.Add throws on a duplicate key.
        if (xmlDict.Count <= 0)
        {
            XElement fromXml = GameGlobal.GetGameResXml("GoldShopParam");
            XElement paramsXML = GameGlobal.GetXElement(fromXml, "Param", "Name", "cansale");
            XElement paramsXML1 = GameGlobal.GetXElement(fromXml, "Param", "Name", "cansale1");

            int[] tenmp = GameGlobal.GetXElementAttributeIntArray(paramsXML, "Value");

            if (paramsXML1 != null)
            {
                int[] tempArr = GameGlobal.GetXElementAttributeIntArray(paramsXML1, "Value");
                for (int i = 0; i < tempArr.Length; i++)
                {
                    xmlDict.Add(tempArr[i], 0);
                }
            }

            XElement fromXml1 = GameGlobal.GetGameResXml("equippedquality");
            for (int i = 0; i < tenmp.Length; i++)
            {
                XElement paramXML1 = GameGlobal.GetXElement(fromXml1, "qualitycolor", "id", tenmp[i].ToString());
                int tiaoshu = GameGlobal.GetXElementAttributeInt(paramXML1, "citiao", -1);
                xmlDict.Add(tenmp[i], tiaoshu);
            }
        }

        if (!xmlDict.ContainsKey(goodsData.Quality))
        {
            return canSell;
        }
        else if (goodsData.EpicPro.online.Count >= xmlDict[goodsData.Quality] || GlobalMethod.IsValuable(goodsData))
        {
            return true;
        }
        return canSell;
    }

    /// <summary>
    /// 屏幕任意点击隐藏
    /// </summary>
    public void Update()
    {
        // Closes the tips on a new touch or left click outside them; nothing closes while a guide
        // is playing. Only the first touch, in its Began phase, counts; without touches the mouse
        // button is checked. The tips stay open only when the pointer is over UI and the
        // EventSystem's selected object lies inside this view.
        if (GuideManager.IsPlaying())
            return;

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                if (EventSystem.current.IsPointerOverGameObject(touch.fingerId) && isPointHitView(EventSystem.current.currentSelectedGameObject))
                {
                    return;
                }
                HidTips();
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject() && isPointHitView(EventSystem.current.currentSelectedGameObject))
            {
                return;
            }
            HidTips();
        }
    }

    /// <summary>
    /// Tells whether obj is this view or one of its active descendants; GetComponentsInChildren
    /// without arguments skips inactive ones. Null counts as outside. An object under a BaseView of
    /// type HintMsg also counts as outside, so taps there close the tips.
    /// </summary>
    bool isPointHitView(GameObject obj)
    {
        if (obj == null)
            return false;

        if (null != obj)
        {
            UIFramework.BaseView baseView = obj.GetComponentInParent<BaseView>();
            if (null != baseView && baseView.UItype == UIType.HintMsg)
            {
                return false;
            }
        }

        allChild = GetComponentsInChildren<Transform>();

        foreach (Transform tr in allChild)
        {

            if (tr.gameObject == obj)
            {

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    void UseGoods()
    {
        // Uses the selected item, trying special cases in order before the general use path.
        // CanUse guards potions; a refusal plays an error sound and closes the tips. Clothes,
        // categories 1035, 819, 820 and 848, and goods id 60238002 each open their own view or
        // send their own request, then return. Items that pass IsCanUseGoodsByGongnengID go
        // through ToUseGoods, and categories 885 to 888 then request the seven-day data.
        if (_GoodsSelected != null)
        {
            GoodNode good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
            if (!CanUse(good, _GoodsSelected.GoodsID))
            {
                GlobalMethod.PlayUISound("error", "ui");
                HidTips();
                return;
            }
            else
            {
                // Categories 180 and 181 get the potion sound effect; other usable items get the
                // generic UI sound.
                if (good.Categoriy == 180 || good.Categoriy == 181)
                {
                    GlobalMethod.PlayUISound("effect_yaoshui", "effect");
                }
                else
                {
                    GlobalMethod.PlayUISound("ui_6", "ui");
                }
            }
            if (DataTableManager.Get<ConfigClothes>().IsClothFormGood(_GoodsSelected.GoodsID))
            {
                GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
                if (gn.UnLockLevel > GameGlobal.Data.roleData.Level)
                {
                    string diyigeZong = string.Format(GameGlobal.GetLang("{0}级才可以使用该时装"), gn.UnLockLevel);
                    HintMsgView.Hint(diyigeZong);
                }
                else
                {
                    GameNetworkManager.TranformClothesToCloset(_GoodsSelected);
                }
                HidTips();
                return;
            }
            if (good != null && good.Categoriy == 1035)
            {
                HidTips();
                GoodNode gd = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
                // needLevel is a config string and must parse as an integer.
                if (int.Parse(gd.needLevel) > GameGlobal.Data.roleData.Level)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("等级到达{0}级才能使用"), gd.needLevel));
                }
                else
                {
                    Singleton<GameNetworkManager>.Instance.SendDiamondPrizeInfoReqData(_GoodsSelected.Id);
                }
                return;
            }


            if (good != null && good.Categoriy == 819)
            {
                HidTips();
                UISystem.Push(new GiftMessageContext(_GoodsSelected));
                return;
            }

            if (good != null && good.Categoriy == 820)
            {
                // The pack opens only while the leader's open count is below
                // LeaderOpenSoloAwardMaxTime; the tips close either way.
                if (DataTableManager.Get<ConfigSoloAward>().LeaderOpenSoloAwardMaxTime - GameGlobal.GetLeaderOpenSoloAwardTimes() > 0)
                {
                    GameNetworkManager.SendLeaderOpenSoloAwardPack(_GoodsSelected.Id);
                }
                HidTips();
                return;
            }
            if (good != null && good.Categoriy == 848)
            {
                HidTips();
                SmallBookBoxContent contbook = new SmallBookBoxContent();
                UISystem.Push(contbook);
                return;
            }

            if (good != null&& good.ID == 60238002)
            {
                HidTips();
                DecorateView.IsSetInclosetScrollBottom = true;
                UISystem.Push(new DecorateContext(DecorateState.FashionDress));

                return;
            }

            if (GlobalMethod.IsCanUseGoodsByGongnengID(_GoodsSelected.GoodsID))
            {
                // The tips close only when ContinueUseGood returns true; the use request is sent
                // either way.
                if (GlobalMethod.ContinueUseGood(_GoodsSelected))
                {
                    HidTips();
                }
                GoodNode gd = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
                // Batch use is on unless PiLiangUse is the string 0.
                bool isAuto = gd.PiLiangUse == "0" ? false : true;
                GlobalMethod.ToUseGoods(_GoodsSelected, true, isAuto);
                SystemHelpManager.OnAction(UIObjIDs.UseGoodsBtn, HelpStateEvents.Clicked);
            }

            // The general path above does not return, so an item in categories 885 to 888 that
            // also passed it runs both.
            if (good!=null)
            {
                if (good.Categoriy == 885 || good.Categoriy == 886 || good.Categoriy == 887 || good.Categoriy == 888)
                {
                    GlobalMethod.isopenWallet = true;
                    GameNetworkManager.GetSevenData();
                    HidTips();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Refuses potion use when it would restore nothing. For categories 180 and 181, ExecMagic tags
    /// decide which pools a potion restores. A life-and-magic pair requires at least one pool below
    /// max, a life-only tag requires life below max, and a magic-only tag requires magic below max.
    /// The auto-add life and magic id lists are then checked for every category.
    /// </summary>
    bool CanUse(GoodNode goodVO, int goodsID)
    {
        if (goodVO.Categoriy == 180 || goodVO.Categoriy == 181)
        {
            // A potion takes the combined branch when it carries one life tag and one magic tag,
            // either instant or over time.
            if (goodVO.ExecMagic.Contains("DB_TIME_LIFE_NOSHOW") && goodVO.ExecMagic.Contains("DB_TIME_MAGIC_NOSHOW") || goodVO.ExecMagic.Contains("DB_TIME_LIFE_NOSHOW") && goodVO.ExecMagic.Contains("INSTANT_ADDMAGIC1")
                || goodVO.ExecMagic.Contains("INSTANT_ADDLIFE1") && goodVO.ExecMagic.Contains("INSTANT_ADDMAGIC1") || goodVO.ExecMagic.Contains("INSTANT_ADDLIFE1") && goodVO.ExecMagic.Contains("DB_TIME_MAGIC_NOSHOW")
                )
            {
                if (GameGlobal.Data.roleData.LifeV >= GameGlobal.Data.roleData.MaxLifeV && GameGlobal.Data.roleData.MagicV >= GameGlobal.Data.roleData.MaxMagicV)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("当前满血满蓝状态，无需使用药品"));
                    return false;
                }
            }
            else if (goodVO.ExecMagic.Contains("INSTANT_ADDLIFE1") || goodVO.ExecMagic.Contains("DB_TIME_LIFE_NOSHOW"))
            {
                if (GameGlobal.Data.roleData.LifeV >= GameGlobal.Data.roleData.MaxLifeV)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("当前满血状态，无需使用药品"));
                    return false;
                }
            }
            else if (goodVO.ExecMagic.Contains("DB_TIME_MAGIC_NOSHOW") || goodVO.ExecMagic.Contains("INSTANT_ADDMAGIC1"))
            {
                if (GameGlobal.Data.roleData.MagicV >= GameGlobal.Data.roleData.MaxMagicV)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("当前满蓝状态，无需使用药品"));
                    return false;
                }
            }
        }
        List<int> autoAddLifePropGroup = DataTableManager.Get<ConfigSystemParams>().GetAllAutoAddLifeVGoodsIDs();
        if (autoAddLifePropGroup.Contains(goodsID))
        {
            // An auto life potion is also refused when LifeV is 0 or less.
            if (GameGlobal.Data.roleData.LifeV >= GameGlobal.Data.roleData.MaxLifeV || GameGlobal.Data.roleData.LifeV <= 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您当前的状态无需使用生命药品"));
                return false;
            }
        }

        List<int> autoAddMagicPropGroup = DataTableManager.Get<ConfigSystemParams>().GetAutoAddMagicVGoodsIDs();
        if (autoAddMagicPropGroup.Contains(goodsID))
        {
            // The magic-potion check also tests LifeV at 0 or less, as the life one does.
            if (GameGlobal.Data.roleData.MagicV >= GameGlobal.Data.roleData.MaxMagicV || GameGlobal.Data.roleData.LifeV <= 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您当前的状态无需使用魔法药品"));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 发送出入出信息
    /// </summary>
    void SendWarehouseMsg(GameObject o)
    {
        // Moves the item in or out of storage. From the small book box's right side it stores the
        // item with OpearType 1 and closes. Otherwise a button named Btn_Save publishes the
        // warehouse input event. A button named Btn_Get shows the network waiting indicator, then
        // publishes the output event.
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (TipType == TipsSender.SmallBookBoxRight)
        {
            BookCaseSingOpearData p = new BookCaseSingOpearData();
            p.RoleID = GameGlobal.Data.CurrentSession.roleData.RoleID;
            p.OpearType = 1;
            p.dbId = _GoodsSelected.Id;
            GameNetworkManager.SendOperationBookSingleCase(p);
            HidTips();
            return;
        }
        if (o.name == "Btn_Save")
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_WareHouseInputGROUP_UI, new object[] { _GoodsSelected });
        }
        else if (o.name == "Btn_Get")
        {
            HintMsgView.ShowNetWaiting(10.0f, 2.0f);
            LogicEvnetSystem.Publish(LogicEventType.EVE_WareHouseOutputGROUP_UI, new object[] { _GoodsSelected });
        }
        HidTips();
    }

    /// <summary>
    /// arg0 must be an integer string; int.Parse throws on anything else.
    /// </summary>
    void InputEnd(string arg0)
    {
        _splitInput.text = int.Parse(arg0) >= 1 ? arg0 : 1.ToString();
        _splitInput.text = int.Parse(arg0) <= _GoodsSelected.GCount ? arg0 : _GoodsSelected.GCount.ToString();
        CheckValue();
    }

    /// <summary>
    /// Steps the split amount by one. Minus stops at 1, and Plus caps at GCount, though CheckValue
    /// hides Plus once the amount reaches GCount - 1. The text in _splitInput must already parse as
    /// an integer.
    /// </summary>
    void ChangeSplitValue(GameObject sender)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (sender.name == "Minus")
        {
            _splitInput.text = (int.Parse(_splitInput.text) - 1).ToString();
            _splitInput.text = int.Parse(_splitInput.text) >= 1 ? _splitInput.text : 1.ToString();
        }
        else if (sender.name == "Plus")
        {
            _splitInput.text = (int.Parse(_splitInput.text) + 1).ToString();
            _splitInput.text = int.Parse(_splitInput.text) <= _GoodsSelected.GCount ? _splitInput.text : _GoodsSelected.GCount.ToString();
        }
        CheckValue();
    }

    /// <summary>
    /// Sends the split with the db id, bag site, goods id and typed amount. Only the split window
    /// closes; the tips stay open.
    /// </summary>
    void SendSplitMsg()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        GameNetworkManager.SpriteSplitGoods(_GoodsSelected.Id, _GoodsSelected.Site, _GoodsSelected.GoodsID, int.Parse(_splitInput.text));
        HideSplitWin();
    }

    void HideSplitWin()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        _splitWin.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills both pools with a fixed key per action: 0 discharge, 1 wear, 2 use, 3 cast, 4 resolve,
    /// 5 repair, 6 sell, 7 binding, 8 split, 9 recycle, 10 auto, 11 merge, 12 AkeyToReceive, 13
    /// LostSoulRepair, 14 empty, 15 background. The keys must match the config sort values minus
    /// one that ResetAllToggleState uses. Clearing first lets a repeated call refill the pools
    /// without Add throwing on existing keys.
    /// </summary>
    void SetButtonPool()
    {
        ButtonPool.Clear();
        ButtonPool.Add(0, btn_Discharge);
        ButtonPool.Add(1, btn_Wear);
        ButtonPool.Add(2, btn_Use);
        ButtonPool.Add(3, btn_Cast);
        //Strengthen强化：没有强化界面，锁死无此按钮
        ButtonPool.Add(4, btn_Resolve);
        ButtonPool.Add(5, btn_Repair);
        ButtonPool.Add(6, btn_Sell);
        ButtonPool.Add(7, btn_Binding);
        ButtonPool.Add(8, btn_Split);
        ButtonPool.Add(9, btn_Recycle);
        ButtonPool.Add(10, btn_Auto);
        ButtonPool.Add(11, btn_Merge);
        ButtonPool.Add(12, btn_AkeyToReceive);
        ButtonPool.Add(13, Btn_LostSoulRepair);

        ButtonPool.Add(14, btn_Empty);
        ButtonPool.Add(15, btn_Bg);

        ButtonPool2.Clear();
        ButtonPool2.Add(0, btn_Discharge2);
        ButtonPool2.Add(1, btn_Wear2);
        ButtonPool2.Add(2, btn_Use2);
        ButtonPool2.Add(3, btn_Cast2);
        //Strengthen强化：没有强化界面，锁死无此按钮
        ButtonPool2.Add(4, btn_Resolve2);
        ButtonPool2.Add(5, btn_Repair2);
        ButtonPool2.Add(6, btn_Sell2);
        ButtonPool2.Add(7, btn_Binding2);
        ButtonPool2.Add(8, btn_Split2);
        ButtonPool2.Add(9, btn_Recycle2);
        ButtonPool2.Add(10, btn_Auto2);
        ButtonPool2.Add(11, btn_Merge2);
        ButtonPool2.Add(12, btn_AkeyToReceive2);
        ButtonPool2.Add(13, Btn_LostSoulRepair);

        ButtonPool2.Add(14, btn_Empty2);
        ButtonPool2.Add(15, btn_Bg2);

        // Only the goods pool has the auto-use button.
        ButtonPool2.Add(16, btn_AutoUse);
    }

    /// <summary>
    /// Closes the tips when TipsView is open. It hides the body, the split window and every panel,
    /// moves the root to the first sibling, resets the base attribute panel, then pops the view.
    /// </summary>
    void HidTips()
    {
        if (UISystem.IsUIOpen(UIType.TipsView))
        {
            _body.SetActive(false);
            _splitWin.gameObject.SetActive(false);

            _goodTips.gameObject.SetActive(false);
            _equipTips.gameObject.SetActive(false);
            _fabaoTips.gameObject.SetActive(false);
            _compareFabao.gameObject.SetActive(false);
            _comparison1.gameObject.SetActive(false);
            _comparison2.gameObject.SetActive(false);
            // Moving the root to the first sibling puts it behind its siblings; ShowBaseDesInfo
            // and ShowGiveDesInfo move it back to the end.
            _root.SetAsFirstSibling();
            _BaseAttTip.ResetInfo();
            UISystem.Pop(UIType.TipsView);
        }
    }


    /// <summary>
    /// Sets up the tips for a new context. Every panel is hidden, and both button groups are
    /// re-enabled with their backgrounds off, before the sender's show method runs. A context with
    /// otherRoleData takes the other-role path. Otherwise an exception from ShowTips is logged and
    /// does not reach the caller of OnEnter.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        GlobalMethod.PlayUISound("browse", "ui");

        // The view must draw on the UI layer; a mismatch is reported with a hint and corrected on
        // all children.
        if(this.gameObject.layer != LayerMask.NameToLayer("UI"))
        {
            HintMsgView.Hint("goodsTips error show");
            GameUtility.ReplaceLayerInChildren(this.gameObject, LayerMask.NameToLayer("UI"));
        }

        // A null context still gets the sound and the layer check, but the previous contents stay
        // as they were.
        if (context == null)
            return;

        _content.localPosition = Vector3.zero;
        _CurTipsData = (TipsData)context.ViewType.Data;
        _splitWin.gameObject.SetActive(false);

        _goodTips.gameObject.SetActive(false);
        _equipTips.gameObject.SetActive(false);
        _fabaoTips.gameObject.SetActive(false);
        _compareFabao.gameObject.SetActive(false);
        _comparison1.gameObject.SetActive(false);
        _comparison2.gameObject.SetActive(false);

        btn_Group.gameObject.SetActive(true);
        btn_GroupGood.gameObject.SetActive(true);
        btn_Bg2.gameObject.SetActive(false);
        btn_Bg.gameObject.SetActive(false);

        if(_CurTipsData.otherRoleData != null)
        {
            ShowOtherRoleTips(_CurTipsData.goodData, _CurTipsData.sender, _CurTipsData.otherRoleData);
        }
        else
        {
            try
            {
                ShowTips(_CurTipsData.goodData, _CurTipsData.sender);
            }
            catch (Exception e)
            {
                NKDebugTool.LogError("DataError:" + e);
            }
        }
    }

    /// <summary>
    /// Resets EquipScoreMgr.Share.otherOccupation to -1 when the tips leave.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        EquipScoreMgr.Share.otherOccupation = -1;
    }

    /// <summary>
    /// Handler for the refresh event: rebuilds the tips for the current item and sender.
    /// </summary>
    void RfreshTips(){
        ShowTips(_GoodsSelected,TipType);
    }
    /// <summary>
    /// Builds a text dump of the active state of the body, split window and panels, plus canvas and
    /// layer details. It then turns on file logging and writes the dump under GoodsTipsError.
    /// </summary>
    void LogToLoacal()
    {
        string str = "\n++++++++++++++++++++++++++++++++TipsManager active begin++++++++++++++++++++++++++++++++";
        str += "_body active:" + _body.activeSelf + " activeInHierarchy:" + _body.activeInHierarchy;
        str += "_splitWin active:" + _splitWin.gameObject.activeSelf + " activeInHierarchy:" + _splitWin.gameObject.activeInHierarchy;

        str += "_body active:" + _goodTips.gameObject.activeSelf + " activeInHierarchy:" + _goodTips.gameObject.activeInHierarchy;
        str += "_body active:" + _equipTips.gameObject.activeSelf + " activeInHierarchy:" + _equipTips.gameObject.activeInHierarchy;
        str += "_body active:" + _fabaoTips.gameObject.activeSelf + " activeInHierarchy:" + _fabaoTips.gameObject.activeInHierarchy;

        str += "_body active:" + _comparison1.gameObject.activeSelf + " activeInHierarchy:" + _comparison1.gameObject.activeInHierarchy;
        str += "_body active:" + _comparison2.gameObject.activeSelf + " activeInHierarchy:" + _comparison2.gameObject.activeInHierarchy;
        str += GetCanvasInfo();
        str += GetLayerInfo();
        str += "\n++++++++++++++++++++++++++++++++TipsManager active end++++++++++++++++++++++++++++++++";

        MimeRio.Utility.FileUtility.IsOpenWriteLog = true;
        MimeRio.Utility.FileUtility.LogToLocal("GoodsTipsError", str, false);
    }
    // The canvas the tips draw on, for the error log.
    string GetCanvasInfo()
    {
        Canvas canvas = GetComponentInParent<Canvas>();
        return canvas == null ? "_canvas:none" : "_canvas:" + canvas.name + " enabled:" + canvas.enabled + " sortingOrder:" + canvas.sortingOrder;
    }

    // The layer and sibling place of the tips, for the error log.
    string GetLayerInfo()
    {
        return "_layer:" + LayerMask.LayerToName(gameObject.layer) + " sibling:" + transform.GetSiblingIndex();
    }
    #region 属性随机范围值的显示
    /// <summary>
    /// Lays out the tips for one item. TipType and _GoodsSelected are set first because the show
    /// methods read the static item. Every button is hidden, and _equipTips is set to InWarehouse,
    /// before the per-sender branch; BodyTipsShow switches it to OnBody. Each branch places
    /// _content and turns on its own panels and buttons, then TryOverridePos replaces the position
    /// when m_OverridePos is non-zero. Senders without a case use CommonNoBtnShow.
    /// </summary>
    void ShowTips(GoodsData data, TipsSender sender)
    {
        TipType = sender;
        _GoodsSelected = data;

        if (_body != null)
        {
            _body.SetActive(true);
        }

        if (closeObj != null)
        {
            closeObj.SetActive(false);
        }

        //Repair Levelup Hide
        if (btn_Add2 != null)
            btn_Add2.gameObject.SetActive(false);

        // The GoodsData overload hides every button of all three panels, so each branch below
        // starts with none shown.
        CloseAllBtn(data);

        if (_equipTips != null)
        {
            _equipTips.m_PackItemType = PackItemType.InWarehouse;
        }


        switch (sender)
        {
            case TipsSender.Pack:
                
                // Pack mode 0 lets the config decide the buttons; SetBgContentSize then sizes the
                // background to fit them.
                PackTipsShow(data, 0);
                SetBgContentSize(_GoodsSelected);
                break;
            case TipsSender.GetMoreClothes:
                
                GetMoreTipsShow(data);
                break;
            case TipsSender.Body:
                
                BodyTipsShow(data);
                break;
            case TipsSender.LeftWarehouse:
                
                WareHouseTipsShow(data, sender, false);
                break;
            case TipsSender.RightWarehouse:
                WareHouseTipsShow(data, sender, true);
                break;
            case TipsSender.SysGifts:
                
                SysGiftsTipsShow(data, sender);
                break;
            case TipsSender.TradeBank:
                
                TradeBankItemShow(data, sender);
                if (btn_Group != null)
                    btn_Group.gameObject.SetActive(false);
                if (btn_GroupGood != null)
                    btn_GroupGood.gameObject.SetActive(false);
                break;
            case TipsSender.ShouChong:
                
                ShouChongShow(data);
                break;
            case TipsSender.QuickEquip:
                
                CommonNoBtnShow(data);
                if (closeObj != null)
                {
                    closeObj.SetActive(true);
                }
                break;
            case TipsSender.ShowWelfare:

                if (welfareDay != null)
                {
                    welfareDay.gameObject.SetActive(true);
                }
                ShouWelfare(data);
                break;
            case TipsSender.Engaged:
                
                ShouEngage(data);
                break;
            case TipsSender.Submit:
                
                SubmitItemShow(data);
                break;
            case TipsSender.ChatDisplay:
                
                ChatDisplayShow(data);
                break;
            case TipsSender.OtherBody:
                
                OtherBodyTipsShow(data);
                break;
            case TipsSender.SoloAward:
                break;
            case TipsSender.GemValue:
                // The gem value view uses SmithyView_InlayGem.secGoodsData and passes false, so
                // the gem upgrade and unload buttons stay hidden.
                SmithyGemUp(data, SmithyView_InlayGem.secGoodsData.GoodsID, false);
                break;
            case TipsSender.SmithyGemState:
                SmithyGemStateShow(data);
                break;
            case TipsSender.SmithyGemUp:
                SmithyGemUp(data, SmithyView_StoneSmurfs.selectedGood.GoodsID);
                break;
            case TipsSender.Lucky:
                CommonNoBtnShow(data);
                // Lucky items sit 325 units to the right.
                _content.localPosition = Vector3.right * 325;
                break;
            case TipsSender.BaseDes:
                _content.localPosition = Vector3.zero;
                ShowBaseDesInfo(data);
                if (btn_Group != null)
                    btn_Group.gameObject.SetActive(false);
                if (btn_GroupGood != null)
                    btn_GroupGood.gameObject.SetActive(false);
                break;
            case TipsSender.Pet:
                
                PetTipsShow(data);
                SetBgContentSize(_GoodsSelected);
                break;
            case TipsSender.Recycle:
                RecycleTipsShow(data);
                break;
            case TipsSender.SmallBookBox:
                SmallBookBoxTipsShow(data);
                break;
            case TipsSender.SmallBookBoxRight:
                SmallBookBoxRightTipsShow(data);
                break;
            case TipsSender.DealSelect:
                ShowGiveDesInfo(data);
                break;

            case TipsSender.FabaoNoButton:
                _content.localPosition = Vector3.zero;
                ShowFabaoNoButtonTips(data);
                break;
            case TipsSender.FabaoUpgradeCost:
                // With the override cleared to zero, TryOverridePos leaves _content at its current
                // position, since the fabao cost branch does not move it.
                _CurTipsData.m_OverridePos = new Vector3(0, 0, 0);
                ShowFabaoUpgradeCostTips(data);
                break;
            default:
                CommonNoBtnShow(data);
                break;
        }

        TryOverridePos(_CurTipsData.m_OverridePos); 
    }

    /// <summary>
    /// A zero vector means no override, so an override cannot place _content exactly at the origin.
    /// </summary>
    void TryOverridePos(Vector3 pos) {
        if (Vector3.zero != pos)
        {
            _content.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Other-role variant: sets the shared item and sender and hides all buttons. Only
    /// FabaoNoButton fills a panel, passing the other role's data along. Other senders leave the
    /// body shown with no panel, and no position override is applied.
    /// </summary>
    void ShowOtherRoleTips(GoodsData data, TipsSender sender, RoleDataSelect otherRoleData)
    {

        TipType = sender;
        _GoodsSelected = data;

        _body.SetActive(true);

        closeObj.SetActive(false);

        btn_Add2.gameObject.SetActive(false);

        CloseAllBtn(data);

        if (sender == TipsSender.FabaoNoButton)
        {
            ShowFabaoNoButtonTips(data, otherRoleData);
        }
    }

    /// <summary>
    /// Welfare reward tips. While signInDayCount is above 0, the label shows in red the sign-in
    /// days still needed; otherwise it shows in green that the reward is claimed.
    /// </summary>
    static void ShouWelfare(GoodsData data)
    {
        _content.localPosition = new Vector3(-260, 0, 0);

        int day = WelfareView.signInDayCount;
        string msg;
        if (day > 0)
        {
            msg = string.Format(GameGlobal.GetLang("<color=#{0}>还需累计签到{1}天</color>"), GameGlobal.COLOR_RED, day);
        }
        else
        {
            msg = string.Format(GameGlobal.GetLang("<color=#{0}>已领取</color>"), GameGlobal.COLOR_GREEN);
        }

        welfareDay.text = msg;
        // Category 25 or below picks the equipment panel and anything higher the goods panel; the
        // same split recurs in the show methods below.
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            _equipTips.SetAttributes(data);
        }
        else
        {
            _goodTips.SetAttributes(data);
        }
    }

    /// <summary>
    /// The engaged, first-charge and submit tips differ from each other only in the x offset of
    /// _content: -260, 0 and 236.
    /// </summary>
    static void ShouEngage(GoodsData data)
    {
        _content.localPosition = new Vector3(-260, 0, 0);
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            _equipTips.SetAttributes(data);
        }
        else
        {
            _goodTips.SetAttributes(data);
        }
    }
    static void ShouChongShow(GoodsData data)
    {
        _content.localPosition = new Vector3(0, 0, 0);
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            _equipTips.SetAttributes(data);
        }
        else
        {
            _goodTips.SetAttributes(data);
        }
    }

    static void SubmitItemShow(GoodsData data)
    {
        _content.localPosition = new Vector3(236, 0, 0);
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            _equipTips.SetAttributes(data);
        }
        else
        {
            _goodTips.SetAttributes(data);
        }
    }

    /// <summary>
    /// Shows the gem's inlay state for the smithy equipment. With at least one gem owned,
    /// JuageInlayGem state 1 gets the green label, and state 0 gets the orange one plus the inlay
    /// button. An unowned gem gets the red label. An owned gem with state -1 hides the label. The
    /// get-way button is always shown.
    /// </summary>
    static void SmithyGemStateShow(GoodsData data)
    {
        int gemCount = GameGlobal.GetTotalGoodsCountByID(_GoodsSelected.GoodsID);
        int state = GlobalMethod.JuageInlayGem(SmithyView_StoneSmurfs.selectedGood, _GoodsSelected.GoodsID);
        welfareDay.gameObject.SetActive(true);
        if (gemCount > 0 && state != -1)
        {
            welfareDay.text = state == 1 ? string.Format("<color=#{0}>{1}</color>", GameGlobal.COLOR_GREEN, GameGlobal.GetLang("已镶嵌"))
                                         : string.Format("<color=#{0}>{1}</color>", GameGlobal.COLOR_ORANGE, GameGlobal.GetLang("可镶嵌"));
            btn_InlayGem2.gameObject.SetActive(state == 0);
        }
        else if (gemCount == 0)
        {
            welfareDay.text = string.Format("<color=#{0}>{1}</color>", GameGlobal.COLOR_RED, GameGlobal.GetLang("未获得"));
        }
        else
        {
            welfareDay.gameObject.SetActive(false);
        }
        btn_GemGetWay2.gameObject.SetActive(true);
        _content.localPosition = new Vector3(-260, 0, 0);
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            _equipTips.SetAttributes(data);
        }
        else
        {
            _goodTips.SetAttributes(data);
        }
    }
    /// <summary>
    /// 宝石升级和卸载宝石
    /// </summary>
    /// <param name="data"></param>
    /// <param name="lightBtnGemUp"></param>
    /// <param name="equipId"></param>
    static void SmithyGemUp(GoodsData data, int equipId, bool lightBtnGemUp = true)
    {
        // The upgrade and unload buttons appear only when lightBtnGemUp is true and the smithy
        // equipment has a hole holding this gem; the goods panel also receives equipId.
        if (lightBtnGemUp && SmithyView_StoneSmurfs.selectedGood != null && SmithyView_StoneSmurfs.selectedGood.HoleStates != null && SmithyView_StoneSmurfs.selectedGood.HoleStates.Count != 0
           && SmithyView_StoneSmurfs.selectedGood.HoleStates.Exists(q => q.StoneId == data.GoodsID)
            )
        {
            btn_GemUp2.gameObject.SetActive(true);
            btn_GemUnLoad.gameObject.SetActive(true);
        }

        _content.localPosition = new Vector3(-260, 0, 0);
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            _equipTips.SetAttributes(data);
        }
        else
        {
            _goodTips.SetAttributes(data, equipId);
        }
    }

    /// <summary>
    /// Gift tips: picks the panel without moving _content or showing any button.
    /// </summary>
    static void SysGiftsTipsShow(GoodsData data, TipsSender sender)
    {
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            _equipTips.SetAttributes(data);
        }
        else
        {
            _goodTips.SetAttributes(data);
        }
    }

    /// <summary>
    /// Trade bank tips; ShowTips hides both button groups afterwards. Equipment is compared against
    /// worn items (Using above 0) of the same config category. No match gives a single panel, one
    /// fills comparison1, and two or more fill both comparison panels from the first two matches.
    /// For equipment with no GoodsDataList at all, nothing is shown.
    /// </summary>
    static void TradeBankItemShow(GoodsData data, TipsSender sender)
    {
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            List<GoodsData> list = new List<GoodsData>();
            if (GameGlobal.Data.CurrentSession.roleData.GoodsDataList == null || GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Count <= 0)
                return;
            foreach (GoodsData gd in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
            {
                if (gd.Using > 0)
                {
                    GoodNode g = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
                    if (g.Categoriy == DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy)
                        list.Add(gd);
                }
            }
            if (list.Count <= 0)
            {
                _equipTips.hasCiTiao = false;
                _equipTips.SetAttributes(data, null);
            }
            else
            {
                _content.localPosition = _doublePos;
                if (list.Count == 1)
                {
                    _equipTips.hasCiTiao = false;
                    _equipTips.SetAttributes(data, list[0]);
                    _comparison1.SetAttributes(list[0], data);
                    _comparison1.gameObject.SetActive(true);
                }
                else
                {
                    _equipTips.hasCiTiao = false;
                    // The main panel compares against the lower-scoring of the first two worn
                    // items, the first one on a tie; scores 120 and 90 pick list[1].
                    _equipTips.SetAttributes(data, EquipScoreMgr.Share.GetEquipScore(list[0]) <= EquipScoreMgr.Share.GetEquipScore(list[1]) ? list[0] : list[1]);
                    _comparison1.SetAttributes(list[0], data);
                    _comparison1.gameObject.SetActive(true);
                    _comparison2.SetAttributes(list[1], data);
                    _comparison2.gameObject.SetActive(true);
                }
            }
        }
        else if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy >= 31 && DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 38)
        {
            // Fabao categories 31 to 38 show on the left with every fabao action button hidden.
            _content.localPosition = _leftPos;

            _btnWearFabao.gameObject.SetActive(false);
            _btnDischargeFabao.gameObject.SetActive(false);
            _btnRecycleFabao.gameObject.SetActive(false);
            _btnSellFabao.gameObject.SetActive(false);
            _btnResolveFabao.gameObject.SetActive(false);
            _btnUpgradeFabao.gameObject.SetActive(false);
            _btnCastFabao.gameObject.SetActive(false);
            _btnSelectFabao.gameObject.SetActive(false);
            _btnGetFabao.gameObject.SetActive(false);
            _btnSaveFabao.gameObject.SetActive(false);

            _fabaoTips.SetAttributes(data, null);
        }
        else
        {
            // Pet eggs (category 833 or 834 with petEggInfo) open the separate pet tips view with
            // mode 0; other goods use the goods panel.
            if ((DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy == 833 || DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy == 834)
                && data.petEggInfo != null)
            {
                UISystem.Push(new PetTipsContext(data, 0, true));
            }
            else
            {
                _goodTips.SetAttributes(data);
            }           
        }
    }


    /// <summary>
    /// Shows a goods description with no buttons. The caller's GoodsData gets its Quality
    /// overwritten with the config QualityID, negatives becoming 0. The root moves to the last
    /// sibling so it draws above its siblings.
    /// </summary>
    void ShowBaseDesInfo(GoodsData data)
    {
        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
        int qualityId = (gn.QualityID <= 0) ? 0 : gn.QualityID;
        data.Quality = qualityId;

        _body.SetActive(true);
        _goodTips.SetAttributes(data);
        _root.SetAsLastSibling();
    }

    /// <summary>
    /// Same as ShowBaseDesInfo, plus the select button, which sends SendGiveItemRepair.
    /// </summary>
    void ShowGiveDesInfo(GoodsData data)
    {
        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
        int qualityId = (gn.QualityID <= 0) ? 0 : gn.QualityID;
        data.Quality = qualityId;

        _body.SetActive(true);
        _goodTips.SetAttributes(data);
        _root.SetAsLastSibling();

        Btn_Select.gameObject.SetActive(true);
    }
    /// <summary>
    /// Default layout: centred, no buttons, panel chosen by category.
    /// </summary>
    static void CommonNoBtnShow(GoodsData data)
    {
        _content.localPosition = new Vector3(0, 0, 0);
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            _equipTips.SetAttributes(data);
        }
        else
        {
            _goodTips.SetAttributes(data);
        }
    }

    /// <summary>
    /// Chat display. Equipment hides the panel's Down part, fabao sits at _rightPos with every
    /// fabao button ending inactive, and other goods use the goods panel.
    /// </summary>
    static void ChatDisplayShow(GoodsData data)
    {
        _content.localPosition = new Vector3(0, 0, 0);
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            _equipTips.SetAttributes(data);
            _equipTips.Down.gameObject.SetActive(false);
        }
        else if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy >= 31 && DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 38)
        {
            _content.localPosition = _rightPos;
            _btnWearFabao.gameObject.SetActive(false);
            _btnDischargeFabao.gameObject.SetActive(true);
            _btnRecycleFabao.gameObject.SetActive(false);
            _btnResolveFabao.gameObject.SetActive(false);
            _btnSellFabao.gameObject.SetActive(false);
            _btnBindingFabao.gameObject.SetActive(false);
            _btnDischargeFabao.gameObject.SetActive(false);
            _btnUpgradeFabao.gameObject.SetActive(false);
            _btnCastFabao.gameObject.SetActive(false);
            _btnSelectFabao.gameObject.SetActive(false);
            _btnGetFabao.gameObject.SetActive(false);
            _btnSaveFabao.gameObject.SetActive(false);
            _fabaoTips.SetAttributes(data, null);
        }
        else
        {
            _goodTips.SetAttributes(data);
        }
    }

    /// <summary>
    /// 仓库物品提示
    /// </summary>
    static void WareHouseTipsShow(GoodsData data, TipsSender sender, bool bleft)
    {
        // bleft is true only for RightWarehouse, which ShowTips therefore places at _leftPos,
        // while LeftWarehouse goes to _rightPos. On whichever panel shows the item, LeftWarehouse
        // offers the get button and RightWarehouse offers the save button when the config CanStore
        // is non-zero.
        if (bleft)
            _content.localPosition = _leftPos;
        else
            _content.localPosition = _rightPos;

        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            _equipTips.SetAttributes(data);
            if (sender == TipsSender.LeftWarehouse)
            {
                btn_Get.gameObject.SetActive(true);
            }
            else if (sender == TipsSender.RightWarehouse && DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).CanStore != 0)
                btn_Save.gameObject.SetActive(true);
        }
        else if (MagicWeaponManager.Instance.IsMagicWeapon(data.GoodsID))
        {
            _fabaoTips.SetAttributes(data, null);

            if (sender == TipsSender.LeftWarehouse)
            {
                _btnGetFabao.gameObject.SetActive(true);
            }
            else if (sender == TipsSender.RightWarehouse && DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).CanStore != 0)
                _btnSaveFabao.gameObject.SetActive(true);
        }
        else
        {
            if ((DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy == 833 || DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy == 834)
                && data.petEggInfo != null)
            {
                // Pet eggs open the pet tips view with mode 3 from the right warehouse and mode 4
                // from the left.
                int diyiJiGeKongGe = (sender == TipsSender.RightWarehouse)?3:4;
                UISystem.Push(new PetTipsContext(data, diyiJiGeKongGe, true));                   
            }
            else
            {
                _goodTips.SetAttributes(data);

                if (sender == TipsSender.LeftWarehouse)
                {
                    btn_Get2.gameObject.SetActive(true);
                }
                else if (sender == TipsSender.RightWarehouse && DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).CanStore != 0)
                    btn_Save2.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// GetMoreClothes tips: the goods panel at x 150 with the add button, which moves clothes to
    /// the closet.
    /// </summary>
    static void GetMoreTipsShow(GoodsData data)
    {
        _content.localPosition = new Vector3(150, 0, 0);
        btn_Add2.gameObject.SetActive(true);
        _goodTips.SetAttributes(data);
    }

    /// <summary>
    /// Recycle bin tips: the take-out button on whichever panel shows the item.
    /// </summary>
    static void RecycleTipsShow(GoodsData data)
    {
        _content.localPosition = new Vector3(0, 0, 0);
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            btn_TakeOut.gameObject.SetActive(true);
            _equipTips.SetAttributes(data);
        }
        else
        {
            btn_TakeOut2.gameObject.SetActive(true);  // 赎回
            _goodTips.SetAttributes(data);
        }
    }

    /// <summary>
    /// Small book box: take-out and sell on the goods panel, placed right. The box's right side
    /// instead offers save, placed left.
    /// </summary>
    static void SmallBookBoxTipsShow(GoodsData data)
    {
        _content.localPosition = _rightPos;
        btn_TakeOut2.gameObject.SetActive(true);  // 赎回
        btn_Sell2.gameObject.SetActive(true);  // 出售
        _goodTips.SetAttributes(data);
    }

    static void SmallBookBoxRightTipsShow(GoodsData data)
    {
        _content.localPosition = _leftPos;
        btn_Save2.gameObject.SetActive(true);    // 存放
        _goodTips.SetAttributes(data);
    }

    /// <summary>
    /// Fabao tips without actions. otherRoleData, when given, is passed to the panel so it shows
    /// another role's item.
    /// </summary>
    static void ShowFabaoNoButtonTips(GoodsData data, RoleDataSelect otherRoleData = null)
    {
        _btnWearFabao.gameObject.SetActive(false);
        _btnDischargeFabao.gameObject.SetActive(false);
        _btnRecycleFabao.gameObject.SetActive(false);
        _btnResolveFabao.gameObject.SetActive(false);
        _btnSellFabao.gameObject.SetActive(false);
        _btnBindingFabao.gameObject.SetActive(false);
        _btnResolveFabao.gameObject.SetActive(false);
        _btnCastFabao.gameObject.SetActive(false);
        _btnUpgradeFabao.gameObject.SetActive(false);
        _btnSelectFabao.gameObject.SetActive(false);
        _btnGetFabao.gameObject.SetActive(false);
        _btnSaveFabao.gameObject.SetActive(false);
        _fabaoTips.SetAttributes(data, null, otherRoleData);
    }

    /// <summary>
    /// 法宝升级选择消耗物时的tips
    /// </summary>
    static void ShowFabaoUpgradeCostTips(GoodsData data)
    {
        // Fabao tips while choosing upgrade material: only the select button shows, which
        // publishes the item and closes the tips.
        _btnWearFabao.gameObject.SetActive(false);
        _btnDischargeFabao.gameObject.SetActive(false);
        _btnRecycleFabao.gameObject.SetActive(false);
        _btnResolveFabao.gameObject.SetActive(false);
        _btnSellFabao.gameObject.SetActive(false);
        _btnBindingFabao.gameObject.SetActive(false);
        _btnResolveFabao.gameObject.SetActive(false);
        _btnCastFabao.gameObject.SetActive(false);
        _btnUpgradeFabao.gameObject.SetActive(false);
        _btnSelectFabao.gameObject.SetActive(true);
        _btnGetFabao.gameObject.SetActive(false);
        _btnSaveFabao.gameObject.SetActive(false);
        _fabaoTips.SetAttributes(data, null);
    }
    /// <summary>
    /// 背包物品提示
    /// </summary>
    static void PackTipsShow(GoodsData data, int number)
    {

        // Pack tips. number selects the button mode: 0 config buttons, 1 none, 2 config buttons
        // without sell and recycle; ShowTips passes 0. Equipment, fabao (categories 31 to 38) and
        // other goods each take their own branch.
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            if (number == 0) SetButtonsState(data);
            else if (number == 1) CloseAllBtn(data);
            else if (number == 2)
            {
                SetButtonsState(data); btn_Sell.gameObject.SetActive(false); btn_Recycle.gameObject.SetActive(false);
            }
            // Repair hides once Strong reaches the config MaxStrong.
            if (data.Strong >= DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).MaxStrong) btn_Repair.gameObject.SetActive(false);

            //器之魂失效后隐藏复修按钮
            if (data.jail_end_time == 0 || (data.jail_end_time < TimeManager.GetCorrectLocalTimeTick() / 1000))
            {
                // A jail_end_time of 0 or in the past hides soul repair; a future one shows it.
                Btn_LostSoulRepair.gameObject.SetActive(false);
            }
            else
            {
                Btn_LostSoulRepair.gameObject.SetActive(true);
            }


            // Sell needs a GoodsType entry or a diamond market entry, and an unbound item.
            if ((DataTableManager.Get<ConfigGoodsType>().GetNodeByGoodsID(data.GoodsID) == null
                && !DataTableManager.Get<ConfigTradeGoodsData>().diamondMarketDict.ContainsKey(data.GoodsID))
                ||
                data.Binding > 0) btn_Sell.gameObject.SetActive(false);

            if ((DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).CanStore == 0)) btn_Save.gameObject.SetActive(false);

            //Dispose用处多样化后修改按钮的显隐
            btn_Resolve.gameObject.SetActive(false);

            // Resolve shows for items with integrals above 0, or whose disintegrate node yields a
            // positive goods id.
            if (data.integrals > 0)
            {
                btn_Resolve.gameObject.SetActive(true);               
            }
            else
            {
                GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
                DisintegrateEquipNode den = DataTableManager.Get<ConfigDisintegrateEquip>().GetDisintegrateNode(data.Quality, int.Parse(gn.needLevel));            
                
                if (den != null && den.DistintegrateItem.Length > 0 && den.DistintegrateItem[0] > 0) 
                    btn_Resolve.gameObject.SetActive(true);
            }
 

            // A pack item is not worn, so discharge never shows in this branch.
            btn_Discharge.gameObject.SetActive(false);

            List<GoodsData> list = new List<GoodsData>();

            foreach (GoodsData gd in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
            {
                if (gd.Using > 0)
                {
                    GoodNode g = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
                    if (g.Categoriy == DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy)
                        list.Add(gd);
                }
            }
            // With no worn match the method returns here, so the auto-use toggle at the end is
            // skipped and stays hidden from CloseAllBtn.
            if (list.Count <= 0)
            {
                _equipTips.SetAttributes(data, null);
                _content.localPosition = _leftPos;
                return;
            }
            else
            {
                _content.localPosition = _doublePos;
                if (list.Count == 1)
                {
                    _equipTips.SetAttributes(data, list[0]);
                    _comparison1.gameObject.SetActive(true);
                    _comparison1.SetAttributes(list[0], data);
                }
                else
                {
                    _comparison1.gameObject.SetActive(true);
                    _comparison2.gameObject.SetActive(true);
                    _equipTips.SetAttributes(data, EquipScoreMgr.Share.GetEquipScore(list[0]) <= EquipScoreMgr.Share.GetEquipScore(list[1]) ? list[0] : list[1]);
                    _comparison1.SetAttributes(list[0], data);
                    _comparison2.SetAttributes(list[1], data);
                }
            }
        }
        else if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy >= 31 && DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 38)
        {
            // Upgrade and cast follow MagicWeaponManager for the goods id; select, get and save
            // never show from the pack.
            _btnUpgradeFabao.gameObject.SetActive(MagicWeaponManager.Instance.CanUpgrade(_GoodsSelected.GoodsID));
            _btnCastFabao.gameObject.SetActive(MagicWeaponManager.Instance.CanCast(_GoodsSelected.GoodsID));
            _btnSelectFabao.gameObject.SetActive(false);
            _btnGetFabao.gameObject.SetActive(false);
            _btnSaveFabao.gameObject.SetActive(false);

            // A worn fabao shows on the right with only discharge. An unworn one shows on the left
            // with wear, recycle, resolve when allowed, and bind and sell unless Binding is 1.
            if (data.Using > 0)
            {
                _content.localPosition = _rightPos;
                _btnWearFabao.gameObject.SetActive(false);
                _btnDischargeFabao.gameObject.SetActive(true);
                _btnRecycleFabao.gameObject.SetActive(false);
                _btnResolveFabao.gameObject.SetActive(false);
                _btnSellFabao.gameObject.SetActive(false);
                _btnBindingFabao.gameObject.SetActive(false);
                _fabaoTips.SetAttributes(data, null);
            }
            else
            {
                _content.localPosition = _leftPos;
                _btnWearFabao.gameObject.SetActive(true);
                _btnDischargeFabao.gameObject.SetActive(false);
                _btnRecycleFabao.gameObject.SetActive(true);
                _btnResolveFabao.gameObject.SetActive(MagicWeaponManager.Instance.CanResolve(_GoodsSelected.GoodsID));

                if (data.Binding == 1)
                {
                    _btnBindingFabao.gameObject.SetActive(false);
                    _btnSellFabao.gameObject.SetActive(false);
                }
                else
                {
                    _btnBindingFabao.gameObject.SetActive(true);
                    _btnSellFabao.gameObject.SetActive(true);
                }

                List<GoodsData> list = new List<GoodsData>();
                if (GameGlobal.Data.CurrentSession.roleData.GoodsDataList == null || GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Count <= 0)
                    return;
                foreach (GoodsData gd in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
                {
                    if (gd.Using > 0)
                    {
                        GoodNode g = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
                        // Only worn fabao of the same category in the selected slot
                        // (CurrentSelectFabaoLanIndex) count. Exactly one match opens the
                        // comparison panel at _doublePos; two or more leave the single panel at
                        // _leftPos.
                        if (g.Categoriy == DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy && gd.FabaoIndex == MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex)
                            list.Add(gd);
                    }
                }
                if (list.Count <= 0)
                {
                    _content.localPosition = _leftPos;
                    _fabaoTips.SetAttributes(data, null);
                    return;
                }
                else
                {
                    if (list.Count == 1)
                    {
                        _content.localPosition = _doublePos;
                        _fabaoTips.SetAttributes(data, null);
                        _compareFabao.SetAttributes(list[0], null);
                        _compareFabao.gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            if ((DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy == 833 || DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy == 834)
                && data.petEggInfo != null)
            {
                // Pet eggs open the pet tips view with mode 1 instead of the goods panel.
                UISystem.Push(new PetTipsContext(data, 1, true));
            }
            else
            {
                _content.localPosition = _leftPos;
                SetButtonsState(data);

                // Bound goods hide bind, sell and split.
                if (data.Binding == 1)
                {
                    btn_Binding2.gameObject.SetActive(false);
                    btn_Sell2.gameObject.SetActive(false);
                    btn_Split2.gameObject.SetActive(false);
                }

                if ((DataTableManager.Get<ConfigGoodsType>().GetNodeByGoodsID(data.GoodsID) == null && !DataTableManager.Get<ConfigTradeGoodsData>().diamondMarketDict.ContainsKey(data.GoodsID)))
                {
                    btn_Sell.gameObject.SetActive(false);

                }

                if ((DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).CanStore == 0))
                    btn_Save.gameObject.SetActive(false);

                // A stack of one cannot be split.
                if (data.GCount <= 1)
                {
                    btn_Split2.gameObject.SetActive(false);
                }
                _goodTips.SetAttributes(data);
            }
        }


        // Mode 2 hides sell and recycle again after the branches.
        if (number == 2)
        {
            btn_Sell.gameObject.SetActive(false);
            btn_Recycle.gameObject.SetActive(false);
        }

        // Auto-use shows only for category 180.
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy == 180)
        {
            btn_AutoUse.gameObject.SetActive(true);
        }
        else
        {
            btn_AutoUse.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Sets the goods-panel bind button from config slot 7 of buttoncontrol, which needs at least
    /// eight entries. With slot 7 on, an unbound item shows bind, while a bound one hides bind,
    /// sell and split.
    /// </summary>
    static void isBtnBinding(GoodsData goodData)
    {
        GoodsTypeintoNode node = DataTableManager.Get<ConfigGoodsTypeinto>().GetGoodsTypeintoByCategoriy(DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodData.GoodsID).Categoriy);
        if (node != null && node.buttoncontrol != null && node.buttoncontrol.Length >= 8)
        {
            //绑定按钮相应
            if (node.buttoncontrol[7] == 1)
            {
                if (goodData.Binding == 0)
                {
                    btn_Binding2.gameObject.SetActive(true);
                }
                else
                {
                    btn_Binding2.gameObject.SetActive(false);
                    btn_Sell2.gameObject.SetActive(false);
                    btn_Split2.gameObject.SetActive(false);
                }
            }
            else
            {
                btn_Binding2.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示宠物Tip
    /// </summary>
    /// <param name="data"></param>
    static void PetTipsShow(GoodsData data)
    {
        // Pet tips: the config buttons minus sell, recycle, bind, split and save, with _content at
        // x 100 and z -1000.
        SetButtonsState(data);
        btn_Sell.gameObject.SetActive(false);
        btn_Recycle.gameObject.SetActive(false);

        _content.localPosition = new Vector3(100, 0, -1000);

        btn_Binding2.gameObject.SetActive(false);      // 绑定
        btn_Sell2.gameObject.SetActive(false);       // 出售

        btn_Sell.gameObject.SetActive(false);
        btn_Save.gameObject.SetActive(false);

        btn_Recycle2.gameObject.SetActive(false);    // 回收
        btn_Split2.gameObject.SetActive(false);    // 拆分
        _goodTips.SetAttributes(data);

    }

    /// <summary>
    /// Worn equipment: placed right with the OnBody pack type, showing the config buttons minus
    /// recycle, resolve, wear and sell. Soul repair follows jail_end_time as in the pack path.
    /// </summary>
    static void BodyTipsShow(GoodsData data)
    {
        _content.localPosition = _rightPos;
        _equipTips.m_PackItemType = PackItemType.OnBody;
        _equipTips.SetAttributes(data);
        SetButtonsState(data);

        //器之魂失效后隐藏复修按钮
        if (data.jail_end_time == 0 || (data.jail_end_time < TimeManager.GetCorrectLocalTimeTick() / 1000))
        {
            Btn_LostSoulRepair.gameObject.SetActive(false);
        }
        else
        {
            Btn_LostSoulRepair.gameObject.SetActive(true);
        }

        btn_Recycle.gameObject.SetActive(false);
        btn_Resolve.gameObject.SetActive(false);
        btn_Wear.gameObject.SetActive(false);
        btn_Sell.gameObject.SetActive(false);
        welfareDay.gameObject.SetActive(false);
    }

    /// <summary>
    /// Another player's worn item, compared with the local role's worn items of the same category;
    /// the button group is hidden. Only equipment categories are shown, so higher categories leave
    /// every panel hidden. With no match the panel sits at x -30.
    /// </summary>
    static void OtherBodyTipsShow(GoodsData data)
    {

        
        if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy <= 25)
        {
            btn_Group.gameObject.SetActive(false);
            List<GoodsData> list = new List<GoodsData>();
            foreach (GoodsData gd in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
            {
                if (gd.Using > 0)
                {
                    GoodNode g = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
                    if (g.Categoriy == DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID).Categoriy)
                        list.Add(gd);
                }
            }
            if (list.Count <= 0)
            {
                _equipTips.SetAttributes(data);
                _content.localPosition = new Vector3(-30, 0, 0);
            }
            else
            {
                _content.localPosition = _doublePos;
                if (list.Count == 1)
                {
                    _equipTips.SetAttributes(data, list[0]);
                    _comparison1.SetAttributes(list[0], data);
                    _comparison1.gameObject.SetActive(true);
                }
                else
                {
                    _equipTips.SetAttributes(data, EquipScoreMgr.Share.GetEquipScore(list[0]) <= EquipScoreMgr.Share.GetEquipScore(list[1]) ? list[0] : list[1]);
                    _comparison1.SetAttributes(list[0], data);
                    _comparison1.gameObject.SetActive(true);
                    _comparison2.SetAttributes(list[1], data);
                    _comparison2.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Entry point for the wear buttons. Without a role the tips just close. When
    /// GetShortGoodDataByCategoriy finds an item for the category, at least one free bag slot is
    /// required. A valuable unbound item needs confirmation first, since wearing binds it; the int
    /// overload receives the answer.
    /// </summary>
    void SendEquipLoadWithComfirm()
    {
        if (!GameGlobal.IsRoleExist())
        {
            HidTips();
            return;
        }

        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
        if (node != null)
        {
            int categoriy = node.Categoriy;
            GoodsData sameCateGoodsData = GlobalMethod.GetShortGoodDataByCategoriy(categoriy);
            if (sameCateGoodsData != null)
            {
                // A remaining count of 0 or less means no free slot.
                int remainBack = GlobalMethod.GetBackRemainPack();
                if (remainBack <= 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请整理背包"));
                    HidTips();
                    return;
                }
            }
        }
        
       
        

        if (_GoodsSelected == null)
        {
            return;
        }

        if (GlobalMethod.IsValuable(_GoodsSelected) && _GoodsSelected.Binding <= 0)
        {
            string[] diyigeJigeZikuai = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("珍品装备穿戴后，将会被绑定，无法出售。是否确定装备?"), diyigeJigeZikuai, SendEquipLoadWithComfirm);
        }
        else
        {
            trySendEquipLoad();
        }
    }

    /// <summary>
    /// Button 2 of the confirmation goes on to trySendEquipLoad.
    /// </summary>
    private void SendEquipLoadWithComfirm(int i)
    {
        switch (i)
        {
            case 1:
                break;
            case 2:
                trySendEquipLoad();
                break;
        }
    }

    /// <summary>
    /// Checks occupation (-1 allows any) and the item's current level, sends the wear request, then
    /// may offer a forge exchange. A wrong occupation keeps the tips open; too low a level closes
    /// them.
    /// </summary>
    void trySendEquipLoad()
    {
        if (_GoodsSelected == null)
        {
            return;
        }

        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
        if (node.ToOccupation != -1 && node.ToOccupation != GameGlobal.Data.CurrentSession.roleData.Occupation)
        {
            HintMsgView.Hint(GameGlobal.GetLang("佩戴失败，玩家职业不符"));
            return;
        }

        if (EquipTipsView.GetGoodCurLevel(_GoodsSelected, node) > GameGlobal.Data.CurrentSession.roleData.Level)
        {
            HintMsgView.Hint(GameGlobal.GetLang("佩戴失败，玩家等级不足"));
            HidTips();
            return;
        }

        // toUsedGoods is passed by ref because SendEquipLoad may replace it with the item it
        // actually unloads when two are worn.
        GoodsData toUsedGoods = GlobalMethod.GetShortGoodDataByCategoriy(node.Categoriy);
        if (toUsedGoods == null || (toUsedGoods.Forge_level <= 0 && toUsedGoods.AppendPropLev <= 0))
        {
            SendEquipLoad(ref toUsedGoods);
        }
        else
        {
            SendEquipLoad(ref toUsedGoods);

            // Offers the exchange when the replaced item is forged and the new one is unforged or
            // forged lower: worn +5 with new +3 offers it, new +6 does not. A replaced item with
            // only an enchant level offers it when the new item is unforged and has a lower
            // enchant level.
            if (toUsedGoods.Forge_level > 0)
            {
                if (_GoodsSelected.Forge_level > 0)
                {
                    if (toUsedGoods.Forge_level > _GoodsSelected.Forge_level)
                        SetSmithyExchange(_GoodsSelected, toUsedGoods);
                }
                else
                    SetSmithyExchange(_GoodsSelected, toUsedGoods);
            }
            else if (toUsedGoods.AppendPropLev > 0) //附魔
            {
                if (_GoodsSelected.Forge_level <= 0) //需要穿戴的装备未强化
                {
                    if (toUsedGoods.AppendPropLev > _GoodsSelected.AppendPropLev)
                        SetSmithyExchange(_GoodsSelected, toUsedGoods);
                }
            }
        }
    }

    /// <summary>
    /// The parameter _GoodsSelected hides the static field. The lambda captures both parameters, so
    /// confirming later opens the smithy for these two items.
    /// </summary>
    void SetSmithyExchange(GoodsData _GoodsSelected, GoodsData usingGoods)
    {
        string[] diyigeJigeZikuai = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("当前部位的装备已有强化或附魔，您是否要进行铸造互换，将当前部位强化附魔的效果转移到新的装备上？")
            , diyigeJigeZikuai, i =>
                                {
                                    switch (i)
                                    {
                                        case 1: break;
                                        case 2:
                                            UISystem.Push(new SmithyContext(_GoodsSelected, usingGoods));
                                            break;
                                    }
                                });
    }
    /// <summary>
    /// Sends the wear request and closes the tips through SetTipsGoodsSound. Fabao opens the magic
    /// weapon view if needed, then either fills the selected slot with operation 10 or replaces the
    /// fabao already in it. Other equipment counts the worn items it would replace, refuses when
    /// the bag cannot take them, and sends operation 1 or a replace request.
    /// </summary>
    void SendEquipLoad(ref GoodsData usingGoods)
    {
        if (MagicWeaponManager.Instance.IsMagicWeapon(_GoodsSelected.GoodsID))
        {
            EquipScoreMgr.Share.SaveCurrentProdata();

            // The view is pushed only when not already open, and the tips close here in that case;
            // otherwise they close in SetTipsGoodsSound.
            if (!UISystem.IsUIOpen(UIType.MagicWeaponView))
            {
                HidTips();
                UISystem.Push(new MagicWeaponContext(MagicWeaponViewState.Wear, MagicWeaponViewSubState.ChongZhu));
            }
            GoodsData replaceGoodsData = null;
            foreach (GoodsData gd in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
            {
                if (MagicWeaponManager.Instance.IsMagicWeapon(gd.GoodsID)
                    && gd.Using > 0
                    && DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID).Categoriy == DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID).Categoriy
                    && gd.FabaoIndex == MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex
                    )
                {
                    replaceGoodsData = gd;
                }
            }
            if (replaceGoodsData == null)
            {
                // FabaoIndex is set locally to the selected slot before the request is sent.
                _GoodsSelected.FabaoIndex = MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex;
                GameNetworkManager.GoodsOperation(10,
                    _GoodsSelected.Id,
                    _GoodsSelected.GoodsID,
                    1,
                    _GoodsSelected.Site,
                    _GoodsSelected.GCount,
                    _GoodsSelected.BagIndex,
                    string.Empty,
                    MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex);
                
               
            }
            else
            {
                GameNetworkManager.Request_ReplaceFaBao(replaceGoodsData.Id, _GoodsSelected.Id);
            }
            
        }
        else
        {
            List<GoodsData> list = new List<GoodsData>();
            foreach (GoodsData gd in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
            {
                if (gd.Using > 0)
                {
                    GoodNode g = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
                    GoodNode gt = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
                    // When both items fall in categories 11 to 21, every worn item in that range
                    // counts, not only those of the same category.
                    if (gt.Categoriy >= 11 && gt.Categoriy < 22 && g.Categoriy >= 11 && g.Categoriy < 22)//若是武器都添加
                    {
                        list.Add(gd);
                    }
                    else if (g.Categoriy == DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID).Categoriy)
                    {
                        list.Add(gd);
                    }
                }
            }
        	
	        // Returns without closing the tips or playing the sound.
	        if (GetBackIsFull(list))
        	{
        		HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
        		return;
        	}

        	
            // SaveCurrentProdata runs before any wear or replace request goes out.
            EquipScoreMgr.Share.SaveCurrentProdata();

            if (list.Count == 0)
            {
                GameNetworkManager.GoodsOperation(1,
                    _GoodsSelected.Id,
                    _GoodsSelected.GoodsID,
                    1,
                    _GoodsSelected.Site,
                    _GoodsSelected.GCount,
                    _GoodsSelected.BagIndex,
                    string.Empty);
             
            }
            if (list.Count == 1)
            {
                // With one worn item of category 6, the plain wear operation 1 is sent instead of
                // a replace request.
                if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(list[0].GoodsID).Categoriy == 6)
                {
                    GameNetworkManager.GoodsOperation(1,
                    _GoodsSelected.Id,
                    _GoodsSelected.GoodsID,
                    1,
                    _GoodsSelected.Site,
                    _GoodsSelected.GCount,
                    _GoodsSelected.BagIndex,
                    string.Empty);
                }
                else
                {
                    // usingGoods here is the item GetShortGoodDataByCategoriy returned in
                    // trySendEquipLoad.
                    GameNetworkManager.Request_ReplaceEquip(usingGoods.Id, _GoodsSelected.Id);
                }
            }
            else if (list.Count > 1)
            {
                // With two or more, _getUnLoadGoodsData picks the item to replace, and the ref
                // write lets trySendEquipLoad compare against that item.
                GoodsData tempData = _getUnLoadGoodsData(list);
                usingGoods = tempData;
                GameNetworkManager.Request_ReplaceEquip(usingGoods.Id, _GoodsSelected.Id);
            }
        }
        SetTipsGoodsSound(_GoodsSelected);
    }


    /// <summary>
    /// Plays the wear sound for the category range (11 to 21, 23, or other), then closes the tips.
    /// </summary>
    private void SetTipsGoodsSound(GoodsData _GoodsSelected)
    {
        string taskSoundName = string.Empty;
        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
        if (node.Categoriy >= 11 && node.Categoriy <= 21)
        {
            taskSoundName = "wq_2";
        }
        else if (node.Categoriy == 23)
        {
            taskSoundName = "sp_2";
        }
        else
        {
            taskSoundName = "kj_2";
        }
        GlobalMethod.PlayUISound(taskSoundName, "ui");
        HidTips();
    }

    /// <summary>
    /// Chooses which of several worn items to replace; fewer than two gives null. When equipLoadId
    /// is set, the last entry whose Id differs from it is chosen. Otherwise the lower-scoring of
    /// the first two is chosen, the second one on a tie, so scores 80 and 80 pick tempList[1].
    /// </summary>
    GoodsData _getUnLoadGoodsData(List<GoodsData> tempList)
    {
        if(tempList == null || tempList.Count < 2)
        {
            return null;
        }
        GoodsData unLoadData = null;

        if(GameGlobal.Data.equipLoadId > 0)
        {
           for (int i = 0; i < tempList.Count; i++)
            {
                GoodsData tempGoodsData = tempList[i];
                if(tempGoodsData == null)
                {
                    continue;
                }
                if (tempGoodsData.Id != GameGlobal.Data.equipLoadId)
                {
                    unLoadData = tempGoodsData;
                }
            }
        }
        if(unLoadData == null)
        {
            int seNumOne = EquipScoreMgr.Share.GetEquipScore(tempList[0]);
            int seNumTwo = EquipScoreMgr.Share.GetEquipScore(tempList[1]);
            unLoadData = seNumOne >= seNumTwo ? tempList[1] : tempList[0];
        }
        return unLoadData;
    }

    /// <summary>
    /// 右键点卸下装备
    /// </summary>
    void SendEquipUnLoad()
    {
        // Unequips the item only when the bag has a free slot: fabao uses operation 11 with its
        // FabaoIndex, other equipment operation 2. The sound follows the same category ranges as
        // SetTipsGoodsSound.
        if (GlobalMethod.GetBackRemainPack() == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
            HidTips();
            return;
        }
        if (MagicWeaponManager.Instance.IsMagicWeapon(_GoodsSelected.GoodsID))
        {
            GameNetworkManager.GoodsOperation(11,
                    _GoodsSelected.Id,
                    _GoodsSelected.GoodsID,
                    0,
                    _GoodsSelected.Site,
                    _GoodsSelected.GCount,
                    _GoodsSelected.BagIndex,
                    string.Empty,
                    _GoodsSelected.FabaoIndex);
        }
        else
        {
            GameNetworkManager.GoodsOperation(2,
                     _GoodsSelected.Id,
                     _GoodsSelected.GoodsID,
                     0,
                     _GoodsSelected.Site,
                     _GoodsSelected.GCount,
                     _GoodsSelected.BagIndex,
                     string.Empty);
        }
        string taskSoundName = string.Empty;
        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
        if (node.Categoriy >= 11 && node.Categoriy <= 21)
        {
            taskSoundName = "wq_1";
        }
        else if (node.Categoriy == 23)
        {
            taskSoundName = "sp_1";
        }
        else
        {
            taskSoundName = "kj_1";
        }
        GlobalMethod.PlayUISound(taskSoundName, "ui");
        HidTips();
    }
    /// <summary>
    /// 法宝铸造
    /// </summary>
    void ShowFabaoCast()
    {
        // Stores the item's db id in MagicWeaponManager before pushing the cast view, then pops
        // the tips by type.
        GlobalMethod.PlayUISound("ui_5", "ui");
        MagicWeaponManager.Instance.CurrentSelectItemDbId = _GoodsSelected.Id;
        UISystem.Push(new MagicWeaponContext(MagicWeaponViewState.Cast, MagicWeaponViewSubState.ChongZhu));
        UISystem.Pop(UIType.TipsView);
    }
    /// <summary>
    /// 法宝升级
    /// </summary>
    void ShowFabaoUpgrade()
    {
        // Same as ShowFabaoCast, but opens the upgrade state.
        GlobalMethod.PlayUISound("ui_5", "ui");
        MagicWeaponManager.Instance.CurrentSelectItemDbId = _GoodsSelected.Id;
        UISystem.Push(new MagicWeaponContext(MagicWeaponViewState.Upgrade, MagicWeaponViewSubState.ChongZhu));
        UISystem.Pop(UIType.TipsView);
    }
    /// <summary>
    /// 法宝升级选择消耗物
    /// </summary>
    void SelectUpgradeCost()
    {
        // Publishes the item as the chosen upgrade material and pops the tips.
        GlobalMethod.PlayUISound("ui_5", "ui");
        LogicEvnetSystem.Publish(LogicEventType.EVE_SelectFabaoUpgradeCostItem, new object[] { _GoodsSelected });
        UISystem.Pop(UIType.TipsView);
    }

    /// <summary>
    /// Reports a full bag only when no slot is free and the worn items would need one: one worn
    /// item not of category 6, or exactly two. With no free slot and one category 6 item the answer
    /// is false, and with any free slot it is always false.
    /// </summary>
    public static bool GetBackIsFull(List<GoodsData> list)
    {
        bool falg = false;

        if (GlobalMethod.GetBackRemainPack() <= 0)
        {
            if (list.Count == 1)
            {
                GoodNode goodHas = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(list[0].GoodsID);

                if (goodHas.Categoriy != 6)
                {
                    falg = true;
                }
            }
            else if (list.Count == 2)
            {
                falg = true;
            }
        }

        return falg;
    }
    #endregion
    /// <summary>
    /// Sets the config-driven buttons on the panel for the item's category and hides save and get,
    /// which only the warehouse paths show. Recycle hides when CanRecycle is 0; for category 848 it
    /// depends on whether BookPackList holds any books.
    /// </summary>
    static void SetButtonsState(GoodsData gd)
    {
        bool isEquipState = (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID).Categoriy <= 25);

        GoodsTypeintoNode node = DataTableManager.Get<ConfigGoodsTypeinto>().GetGoodsTypeintoByCategoriy(DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID).Categoriy);
        GoodNode good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);

        //对packTips 界面进行按键判断的初始化
        if (isEquipState)
        {
            ResetAllToggleState(ButtonPool, node);

            btn_Save.gameObject.SetActive(false);
            btn_Get.gameObject.SetActive(false);
            if (good.CanRecycle == 0) btn_Recycle.gameObject.SetActive(false);
        }
        //对goodsTips 界面进行按键判断的初始化
        else
        {
            ResetAllToggleState(ButtonPool2, node);

            btn_Save2.gameObject.SetActive(false);
            btn_Get2.gameObject.SetActive(false);
            if (good.CanRecycle == 0) btn_Recycle2.gameObject.SetActive(false);

            if (good.Categoriy == 848 && (GameGlobal.Data.roleData.BookPackList != null && GameGlobal.Data.roleData.BookPackList.Count > 0))
            {
                btn_Recycle2.gameObject.SetActive(false);
            }
            else if (good.Categoriy == 848)
            {
                btn_Recycle2.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// True only for an unbound item that IsValuable reports as valuable.
    /// </summary>
    public static bool IsShowPrice(GoodsData data)
    {
        bool falg = true;

        if (data.Binding == 1 || !GlobalMethod.IsValuable(data))
            falg = false;

        return falg;
    }

    /// <summary>
    /// Shows buttons from the GoodsTypeinto entry; sort needs at least as many entries as
    /// buttoncontrol. For each position, sort value minus one is both the pool key and the
    /// buttoncontrol slot. Sort 6 (repair) also needs non-zero Strong, sort 12 the 铸造 system open,
    /// sort 8 an unbound item, and key 6 (sell) market listing. Visible buttons move to the end in
    /// loop order, so sort {2, 7, 1} shows wear, sell, discharge.
    /// </summary>
    static void ResetAllToggleState(Dictionary<int, Button> dic, GoodsTypeintoNode node)
    {
        for (int i = 0; i < node.buttoncontrol.Length; i++)
        {
            int j = node.sort[i] - 1;

            if (node.sort[i] == 6)
                dic[j].gameObject.SetActive(node.buttoncontrol[j] != 0 && _GoodsSelected != null && _GoodsSelected.Strong != 0);
            else if (node.sort[i] == 12)
            {
                dic[j].gameObject.SetActive(node.buttoncontrol[j] != 0 && DataTableManager.Get<ConfigSystemBegin>().IsOpenSystemByName("铸造"));
            }
            else if (node.sort[i] == 8)
                dic[j].gameObject.SetActive(node.buttoncontrol[j] != 0 && _GoodsSelected != null && _GoodsSelected.Binding != 1);
            else if (j == 6)
            {
                // For quality 2 equipment, sell follows IsValuable; for anything else it requires
                // buttoncontrol to be exactly 1.
                bool equipGood = GlobalMethod.IsEquipGood(_GoodsSelected.GoodsID);
                if (_GoodsSelected.Quality == 2 && equipGood != false)
                {
                    dic[j].gameObject.SetActive(GlobalMethod.IsValuable(_GoodsSelected));
                }
                else
                {
                    dic[j].gameObject.SetActive(node.buttoncontrol[j] == 1);
                }
                if (_GoodsSelected != null)
                {
                    GoodsTypeNode gtn = DataTableManager.Get<ConfigGoodsType>().GetNodeByGoodsID(_GoodsSelected.GoodsID);
                    ConfigTradeGoodsData.TradeGoodsData tmTmp = null;
                    DataTableManager.Get<ConfigTradeGoodsData>().diamondMarketDict.TryGetValue(_GoodsSelected.GoodsID, out tmTmp);
                    if (gtn == null && tmTmp == null)
                    {
                        dic[j].gameObject.SetActive(false);
                    }
                }
            }
            else
                dic[j].gameObject.SetActive(node.buttoncontrol[j] != 0);

            //遍历后会将最后一个出现的gameobject设置到层级的最后
            if (dic[j].gameObject.activeSelf)
                dic[j].transform.SetAsLastSibling();
        }

        // Bound items never show sell, whatever the loop decided.
        if (_GoodsSelected != null && _GoodsSelected.Binding == 1)
        {
            dic[6].gameObject.SetActive(false);
        }
        //Disc图片的显隐依赖于回收按钮，其他按钮显隐后要重新计算最后一个显示的一定不能被disc图片遮住
        Button btnRecycle = null;
        dic.TryGetValue(9, out btnRecycle);

        Button btnEmpty = null;
        bool btnRecycleShow = false;
        dic.TryGetValue(14, out btnEmpty);

        // When recycle shows, the empty filler and then recycle move to the end, so recycle comes
        // last; the filler is shown only together with recycle.
        if (null != btnRecycle && btnRecycle.gameObject.activeSelf)
        {
            btnRecycleShow = true;
            if (null != btnEmpty)
                btnEmpty.transform.SetAsLastSibling();
            btnRecycle.transform.SetAsLastSibling();
        }

        if (null != btnEmpty)
            btnEmpty.gameObject.SetActive(btnRecycleShow);
    }

    /// <summary>
    /// 设置Tips底板的大小
    /// </summary>
    /// <param name="gd"></param>
    static void SetBgContentSize(GoodsData gd)
    {
        // Sizes the background behind the button column, leaving keys 9, 14 and 15 out. With none
        // of the other buttons active it returns, and the background stays hidden. Otherwise the
        // height is 13 plus the height of each counted active button, so three 60-unit buttons
        // give 193.
        bool isEquipState = (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID).Categoriy <= 25);

        Dictionary<int, Button> buttonPool = ButtonPool2;
        if (isEquipState)
        {
            buttonPool = ButtonPool;
        }

        bool hasBtnActive = false;

        foreach (KeyValuePair<int, Button> kp in buttonPool)
        {
            if (kp.Key != 15 && kp.Key != 14 && kp.Key != 9 && kp.Value.gameObject.activeSelf)
            {
                hasBtnActive = true;
                break;
            }
        }

        if (!hasBtnActive)
        {
            return;
        }

        Button btnBg = null;
        buttonPool.TryGetValue(15, out btnBg);

        if (null == btnBg)
        {
            return;
        }

        float bgHeight = 13;

        foreach (KeyValuePair<int, Button> kp in buttonPool)
        {
            if (kp.Value.gameObject.activeSelf)
            {
                if (kp.Key == 14) continue;
                if (kp.Key == 15) continue;
                if (kp.Key == 9) continue;

                bgHeight += kp.Value.GetComponent<RectTransform>().sizeDelta.y;
            }
        }

        var bgRectTransform = btnBg.GetComponent<RectTransform>();

        btnBg.gameObject.SetActive(true);

        bgRectTransform.sizeDelta = new Vector2(bgRectTransform.sizeDelta.x, bgHeight);
    }
    /// <summary>
    /// 通过根据前端显示的强化等级(加号前面的数字)对比
    /// </summary>
    /// <returns>The suit openhole node by identifier.</returns>
    /// <param name="goodData">Good data.</param>
    public static OpenholeNode GetSuitOpenholeNodeById(GoodsData goodData,int holeCount)
    {
        // Returns the OpenholeNode whose level range contains the item's current level and whose
        // HoleNum equals holeCount. If several match, the last in dictionary order wins; the
        // result is null when none matches or the goods config is missing.
        OpenholeNode openholeNode = null;
        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodData.GoodsID);
        if (gn != null)
        {
            int curLevel = EquipTipsView.GetGoodCurLevel(goodData, gn);

            foreach (OpenholeNode onNode in DataTableManager.Get<ConfigOpenhole>().OpenholeXmlDic.Values)
            {
                if (onNode.Minlevel <= curLevel && onNode.Maxlevel >= curLevel && onNode.HoleNum == holeCount)
                {
                    openholeNode = onNode;
                }
            }
        }
        return openholeNode;
    }
    /// <summary>
    /// Opens the split window one sorting order above the content canvas so it draws on top. The
    /// amount starts at 1, with a maximum of GCount - 1.
    /// </summary>
    void ShowSplitWin()
    {
        GlobalMethod.PlayUISound("ui_9", "ui");
        _splitWin.gameObject.SetActive(true);
        int order = _orderCavas.SortingOrder;
        _splitCanvas.sortingOrder = order + 1;
        _splitInput.text = 1.ToString();

        maxText.text = string.Format(GameGlobal.GetLang("最大可输入{0}"), _GoodsSelected.GCount - 1);
        CheckValue();
    }

    static void CheckValue()
    {
        // Minus shows above 1 and Plus below GCount - 1; on a stack of 5 at amount 4, Plus hides.
        _minus.gameObject.SetActive(int.Parse(_splitInput.text) > 1);
        _plus.gameObject.SetActive(int.Parse(_splitInput.text) < _GoodsSelected.GCount - 1);
    }

    /// <summary>
    /// 按装备或物品类型关掉按钮
    /// </summary>
    static void CloseAllBtn(GoodNode node)
    {
        // Hides the buttons of one panel, chosen by category (equipment at 25 or below). The goods
        // branch also hides the base attribute panel and the label.
        bool isEquipState = (node.Categoriy <= 25);
        if (isEquipState)
        {
            btn_Discharge.gameObject.SetActive(false);
            btn_Wear.gameObject.SetActive(false);
            btn_Use.gameObject.SetActive(false);
            btn_Cast.gameObject.SetActive(false);

            btn_Resolve.gameObject.SetActive(false);
            btn_Repair.gameObject.SetActive(false);
            Btn_LostSoulRepair.gameObject.SetActive(false);
            btn_Sell.gameObject.SetActive(false);

            btn_Binding.gameObject.SetActive(false);
            btn_Split.gameObject.SetActive(false);
            btn_Recycle.gameObject.SetActive(false);
            btn_Save.gameObject.SetActive(false);
            btn_Get.gameObject.SetActive(false);

            btn_Merge.gameObject.SetActive(false);
            btn_Auto.gameObject.SetActive(false);
        }
        else
        {
            btn_Discharge2.gameObject.SetActive(false);
            btn_Wear2.gameObject.SetActive(false);
            btn_Use2.gameObject.SetActive(false);
            btn_Cast2.gameObject.SetActive(false);

            btn_Resolve2.gameObject.SetActive(false);
            btn_Repair2.gameObject.SetActive(false);
            btn_Sell2.gameObject.SetActive(false);

            btn_Binding2.gameObject.SetActive(false);
            btn_Split2.gameObject.SetActive(false);
            btn_Recycle2.gameObject.SetActive(false);
            btn_Save2.gameObject.SetActive(false);
            btn_Get2.gameObject.SetActive(false);

            btn_Add2.gameObject.SetActive(false);
            btn_GemUp2.gameObject.SetActive(false);

            _BaseAttTip.gameObject.SetActive(false);
            welfareDay.gameObject.SetActive(false);
            btn_InlayGem2.gameObject.SetActive(false);
            btn_GemUnLoad.gameObject.SetActive(false);
            btn_GemGetWay2.gameObject.SetActive(false);
            btn_Merge2.gameObject.SetActive(false);
            btn_Auto2.gameObject.SetActive(false);
            btn_AkeyToReceive2.gameObject.SetActive(false);
        }
    }
    #region 07-07
    /// <summary>
    /// 关掉所有按钮
    /// </summary>
    static void CloseAllBtn(GoodsData gd)
    {
        // Hides every action button on the fabao, equipment and goods panels, along with the base
        // attribute panel and the label; gd is not read. The empty filler and background buttons
        // are left as they are.
        _btnDischargeFabao.gameObject.SetActive(false);
        _btnWearFabao.gameObject.SetActive(false);
        _btnSellFabao.gameObject.SetActive(false);
        _btnBindingFabao.gameObject.SetActive(false);
        _btnRecycleFabao.gameObject.SetActive(false);
        _btnResolveFabao.gameObject.SetActive(false);
        _btnCastFabao.gameObject.SetActive(false);
        _btnUpgradeFabao.gameObject.SetActive(false);
        _btnShowAttFabao.gameObject.SetActive(false);
        _btnSelectFabao.gameObject.SetActive(false);
        _btnSaveFabao.gameObject.SetActive(false);
        _btnGetFabao.gameObject.SetActive(false);

        btn_Discharge.gameObject.SetActive(false);
        btn_Wear.gameObject.SetActive(false);
        btn_Use.gameObject.SetActive(false);
        btn_Cast.gameObject.SetActive(false);

        btn_Resolve.gameObject.SetActive(false);
        btn_Repair.gameObject.SetActive(false);
        Btn_LostSoulRepair.gameObject.SetActive(false);
        btn_Sell.gameObject.SetActive(false);

        btn_Binding.gameObject.SetActive(false);
        btn_Split.gameObject.SetActive(false);
        btn_Recycle.gameObject.SetActive(false);
        btn_Save.gameObject.SetActive(false);
        btn_Get.gameObject.SetActive(false);

        btn_Merge.gameObject.SetActive(false);
        btn_Auto.gameObject.SetActive(false);
        btn_TakeOut.gameObject.SetActive(false);
        btn_AkeyToReceive.gameObject.SetActive(false);

        btn_Discharge2.gameObject.SetActive(false);
        btn_Wear2.gameObject.SetActive(false);
        btn_Use2.gameObject.SetActive(false);
        btn_Cast2.gameObject.SetActive(false);

        btn_Resolve2.gameObject.SetActive(false);
        btn_Repair2.gameObject.SetActive(false);
        btn_Sell2.gameObject.SetActive(false);

        btn_Binding2.gameObject.SetActive(false);
        btn_Split2.gameObject.SetActive(false);
        btn_Recycle2.gameObject.SetActive(false);
        btn_Save2.gameObject.SetActive(false);
        btn_Get2.gameObject.SetActive(false);

        btn_Add2.gameObject.SetActive(false);
        btn_GemUp2.gameObject.SetActive(false);

        _BaseAttTip.gameObject.SetActive(false);
        welfareDay.gameObject.SetActive(false);
        btn_InlayGem2.gameObject.SetActive(false);
        btn_GemUnLoad.gameObject.SetActive(false);
        btn_GemGetWay2.gameObject.SetActive(false);
        btn_Merge2.gameObject.SetActive(false);
        btn_Auto2.gameObject.SetActive(false);
        btn_TakeOut2.gameObject.SetActive(false);
        btn_AkeyToReceive2.gameObject.SetActive(false);
        Btn_Select.gameObject.SetActive(false);

        btn_AutoUse.gameObject.SetActive(false);
    }
    #endregion
}
