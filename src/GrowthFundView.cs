/*
 * Drives the growth fund screen: a horizontal row of tabs, one per fund in ConfigFund, plus a
 * detail panel (rightPart) that is slotted in right after the clicked tab while the row slides.
 * Selecting a tab loads that fund into the fundMoney property, and its setter refreshes the buy
 * zone and rebuilds the reward list. Purchase and claim state are read from roleData.FundList.
 * Buying goes through SDKManager.Pay with a recharge entry cached in Awake, claiming sends
 * Request_GetFundPrize, and the level and UpdateBtnState events reload the current fund.
 */
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Config;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Util;

public class GrowthFundView : BaseView
{
    #region Variables
    private Button btnClose;
    private Text txtTittle;

    private SkeletonGraphic girl;
    private SkeletonGraphic MasonryBox;

    /// <summary>
    /// Localization keys passed to GameGlobal.GetLang for the fetch button label, for claimed and
    /// unclaimed rows.
    /// </summary>
    private const string hasGot = "已领取";
    private const string got = "领取";

    private Transform rightPart;

    private GameObject goBuyRoot;
    private Button btnBuyFund;

    private GameObject goFetchRoot;
    private Transform transFetchItemRoot;
    private GameObject goFetchItem, goSelectTab;
    private Transform transformSelectRoot;
    private Button btnFetchFund;
    private Transform transFormFundGet;

    private Text txtPrice;
    private Text txt_explain;
    private const string s_FetchStr = "等级达到{0}级";
    private int m_BuyID = -1;
    private int m_FetchID = -1;

    private FundMoney m_FundMoney;
    /// <summary>
    /// Recharge entries of type 3, keyed by their Params string and filled once in Awake; BuyFund
    /// looks them up by the selected fund's ID as text.
    /// </summary>
    private Dictionary<string,FundRecharge> chongzhiInfoDict = new Dictionary<string, FundRecharge>();
    /// <summary>
    /// ID of the fund whose tab is open, or -1 when none is; OnclickToggle compares against it to
    /// spot a second click on the same tab.
    /// </summary>
    private int currentFundId = -1;
    /// <summary>
    /// Assigning this refreshes the buy zone and rebuilds the reward list; code that only needs to
    /// read the fund uses the backing field m_FundMoney directly.
    /// </summary>
    private FundMoney fundMoney { 
        get{ 
            return m_FundMoney; 
        } 
        set { 
            m_FundMoney = value;
            SetUpBuyLevelChange();
            RefreshBuyFund(m_FundMoney);
            RefreshFetchFund(m_FundMoney);
        } 
    }
    /// <summary>
    /// Seconds for the buy zone and the detail panel to scale from 0 to 1 when a tab opens.
    /// </summary>
    [SerializeField]
    private float rightPartScaleDuration = 0.3f;
    #endregion

    /// <summary>
    /// rightPart is a child of the tab content, so it moves with the tabs and is reordered among
    /// them; the recharge table is read here, before any purchase can happen.
    /// </summary>
    private void Awake()
    {
        btnClose = transform.Find("FixedObj/CloseBtn").GetComponent<Button>();

        girl = transform.Find("Girl").GetComponent<SkeletonGraphic>();
        MasonryBox = transform.Find("FrontFixObj/MasonryBox").GetComponent<SkeletonGraphic>();

        transformSelectRoot = transform.Find("LeftPanel/Viewport/Content");
        rightPart = transformSelectRoot.Find("rightPart");
        goSelectTab = transform.Find("LeftPanel/Viewport/SeclectItem").gameObject;

        btnBuyFund = transform.Find("GotoBuyZone/ButtonBuy").GetComponent<Button>();
        txtPrice = transform.Find("GotoBuyZone/ButtonBuy/TextPrice").GetComponent<Text>();
        transFormFundGet = transform.Find("LeftPanel/Viewport/Content/rightPart/GotoFetchZone/Scroll View/Viewport/Content");

        goBuyRoot = transform.Find("GotoBuyZone").gameObject;
        txt_explain = this.transform.Find("GotoBuyZone/txt_explain").GetComponent<Text>();
        goFetchRoot = rightPart.transform.Find("GotoFetchZone").gameObject;
        transFetchItemRoot = rightPart.transform.Find("GotoFetchZone/Scroll View/Viewport/Content");
        goFetchItem = rightPart.transform.Find("GotoFetchZone/GrowFundFetchItem").gameObject;
        LoadChongZhiItemConf();
    }
    /// <summary>
    /// Copies ID, RMB, productId and Params of each type-3 recharge entry; if two entries share
    /// Params, the later one in enumeration order replaces the earlier one.
    /// </summary>
    public void LoadChongZhiItemConf()
    {
        FundRecharge data = null;
        Dictionary<int, FundRecharge> temtDic = null;
        temtDic = DataTableManager.Get<ConfigRechargeAndrid>()._ChargeDatas;
            foreach (KeyValuePair<int, FundRecharge > item in temtDic)
            {
                if (item.Value.Type == 3)
                {
                    data = new FundRecharge();
                    data.ID = item.Value.ID;
                    data.RMB = item.Value.RMB;
                    data.productId = item.Value.productId;
                    data.Params = item.Value.Params;
                    // BuyFund indexes this with fundMoney.ID.ToString(), so a purchasable fund
                    // needs an entry whose Params equals its ID text; indexing with a missing key
                    // throws KeyNotFoundException.
                    chongzhiInfoDict[data.Params] = data;
                }
            }
    }

    /// <summary>
    /// Button listeners and event subscriptions are added once here, while the tabs are rebuilt on
    /// every OnEnter.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        RegisterBtnCallBack();
        RegisterEvent();
    }

    private void InitSelectToggles()
    {
        // Removes the tabs from the previous entry but keeps rightPart, which is reused; Destroy
        // takes effect at the end of the frame.
        foreach (Transform item in transformSelectRoot)
        {
            if (item.name != "rightPart")
            {
                Destroy(item.gameObject);
            }
        }

        Dictionary<int, FundMoney> GrowFund = DataTableManager.Get<ConfigFund>().GrowthFundMoneyDict;

        // One tab per fund in GrowthFundMoneyDict, in dictionary enumeration order.
        foreach (FundMoney fundItem in GrowFund.Values)
        {
            GrowFundToggle cell = UIUtility.AddCell<GrowFundToggle>(goSelectTab, transformSelectRoot);
            cell.img_bg.LoadSprite("fund", fundItem.Icon, true);
            cell.txtDes.text = GameGlobal.GetLang(fundItem.Name);
            cell.txtDetail.text = fundItem.Tittle;
            // The listener runs on every value change, on and off alike; OnclickToggle decides
            // whether to open or close from currentFundId, not from isOn. fundItem and cell are
            // captured per iteration.
            cell.TogSelect.onValueChanged.AddListener((bool isOn) => {
                GlobalMethod.PlayUISound("ui_4","ui");
                OnclickToggle(fundItem, cell.transform);
            });
        }
        // The screen starts collapsed: panel hidden and moved to the end, buy zone hidden, nothing
        // selected.
        rightPart.SetAsLastSibling();
        rightPart.gameObject.SetActive(false);
        goBuyRoot.SetActive(false);
        currentFundId = -1;
    }
    private void OnclickToggle(FundMoney fundData, Transform tr)
    {
        // A second click on the open tab collapses it and slides the row back to x = 0.
        if (currentFundId == fundData.ID)
        {
            currentFundId = -1;
            rightPart.gameObject.SetActive(false);
            goBuyRoot.SetActive(false);
            rightPart.SetAsLastSibling();
            transformSelectRoot.DOLocalMove(new Vector3(0, transformSelectRoot.localPosition.y, transformSelectRoot.localPosition.z), 0.5f);
            return;
        }
        else
        {
            currentFundId = fundData.ID;
        }
        rightPart.gameObject.SetActive(true);
        goBuyRoot.SetActive(true);
        // The buy zone pops in from zero scale each time a tab opens.
        goBuyRoot.transform.localScale = new Vector3(0, 0, 1);
        goBuyRoot.transform.DOScale(new Vector3(1, 1, 1), rightPartScaleDuration);

        // Moving rightPart to the end first makes tr's sibling index count tabs only; if the panel
        // stayed between tabs, every tab after it would read one higher.
        rightPart.SetAsLastSibling();
        int soltIndex = tr.GetSiblingIndex();
        // Only the first tab animates the panel's scale, after a 0.01 s delay, and this also
        // resets the reward list to its top; for other tabs the panel keeps its current scale.
        if (soltIndex == 0)
        {
            rightPart.localScale = new Vector3(0, 0, 1);
            Sequence tempSeq = DOTween.Sequence();
            tempSeq.AppendInterval(0.01f);
            tempSeq.AppendCallback(() =>
            {
                rightPart.DOScale(new Vector3(1, 1, 1), rightPartScaleDuration);
                transFormFundGet.localPosition = new Vector3(transFormFundGet.localPosition.x, 0, transFormFundGet.localPosition.z);
            });
        }
        // Places the panel directly after the selected tab; for example, the tab at index 2 puts
        // the panel at index 3.
        rightPart.SetSiblingIndex(soltIndex + 1);
        // Slides the row left by 238 per tab index over 0.5 s; for example, tab index 2 moves the
        // content to x = -476.
        transformSelectRoot.DOLocalMove(new Vector3(-soltIndex * 238, transformSelectRoot.localPosition.y, transformSelectRoot.localPosition.z), 0.5f);
        SetUpFundData(fundData.ID);
        // Resets the reward list content to y = 0 so each opened fund starts at its first reward.
        transFormFundGet.localPosition = new Vector3(transFormFundGet.localPosition.x, 0, transFormFundGet.localPosition.z);
    }
    private void SetUpFundData(int ID)
    {
        // Assigning through the property runs both the buy-zone refresh and the reward-list
        // rebuild.
        fundMoney = DataTableManager.Get<ConfigFund>().GetFoundMoneyNode(ID);
    }
    void RefreshFetchFund(FundMoney data)
    {
        if (data == null)
            return;
        // Old rows are cleared first because one list is shared by every fund.
        UIUtility.DestroyAllChild(transFetchItemRoot);
        // Rewards are listed by the fund's Type, the same key that FundList entries store as
        // FundId.
        List<FundMoneyType> instance = DataTableManager.Get<ConfigFund>().GetFoundMoneyTypeList(data.Type);

        for (int i = 0; i < instance.Count; i++)
        {
            FundMoneyType item = instance[i];
            GrowFundFetchItem temp = UIUtility.AddCell<GrowFundFetchItem>(goFetchItem, transFetchItemRoot);
            temp.fundMoneyType = item;
            temp.txtPrice.text = "X" + item.Diamond.ToString();
            temp.TxtDes.text = string.Format(GameGlobal.GetLang(item.Desc), item.Level);
            temp.Icon.LoadSprite(item.Atlas, item.Icon, false);
            // A row counts as claimed only if the fund type is bought and the reward's ID is in
            // its prize list; rows of a fund that is not bought always show the fetch button.
            bool isFetch = IsFundFetch(item.Type);
            if (isFetch)
            {
                isFetch = IsFundFetch(item.Type, item.ID);
                temp.btnFetch.interactable = true;
            }
            else
            {
                temp.btnFetch.interactable = true;
            }
            // Exactly one of the fetch button and the claimed marker is visible on each row.
            temp.btnFetch.gameObject.SetActive(!isFetch);
            temp.TransformHasGot.gameObject.SetActive(isFetch);
            temp.txtBtnGet.text = (!isFetch) ? GameGlobal.GetLang(got) : GameGlobal.GetLang(hasGot);
            // item is captured per iteration, so each button claims its own reward ID.
            temp.btnFetch.onClick.AddListener(()=> FetchFund(item.ID));
        }
    }
    void RefreshBuyFund(FundMoney data)
    {
        if (data == null)
            return;
        // The buy button is clickable only inside the fund's level range; the condition text is
        // appended in green when in range and red when not, e.g. "...<color=red>cond</color>".
        bool isLevelInRange = IsLevelInLimitRange();
        btnBuyFund.interactable = isLevelInRange;
        txt_explain.text = string.Format("{0}<color={1}>{2}</color>", GameGlobal.GetLang(data.Desc).TakeOutLinBreak(), !isLevelInRange ? "red" : "green", data.BuyConditionDesc);
        txtPrice.text = data.CostMoney.ToString();
        bool IsFetch = IsFundFetch(data.Type);
        // Once the fund type appears in roleData.FundList, the buy button is hidden.
        btnBuyFund.gameObject.SetActive(!IsFetch);

    }
    void RegisterEvent()
    {
        // Both subscriptions are tied to this gameObject; level changes refresh the open fund, and
        // UpdateBtnState reloads the fund named by the FundData's FundId.
        MonoEventManager.Subscribe<int>(
            this.gameObject,
            TeldeRia.Common.EvnetSystem.LogicEventName.ROLE_LEVEL_CHANGE,
            TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI,
            RoleLevelChange);

        MonoEventManager.Subscribe<FundData>(this.gameObject, "UpdateBtnState", "GrowthFundView", UpdateCurFundState);
    }

    public static void RefreshTipAlive()
    {
    }

    static bool AliveCountGrowth(bool isInit)
    {
        // When a fund is bought, the result is true only if some reward is ready to claim; when
        // nothing is bought, the result is isInit.
        bool result = false;
        if (IsBoughtFund())
            result = (CanGetFund()) ? true : false;
        else if (isInit){
            result = true;
        }
            
        return result;
    }
    /// <summary>
    /// 已购买的基金是否可以领取
    /// </summary>
    /// <returns></returns>
    public static bool CanGetFund()
    {
        // A null or empty list at either step means there is nothing to claim.
        List<int> allBoughtFundTypes = GetAllBoughtFundType();
        if (allBoughtFundTypes == null || allBoughtFundTypes.Count <= 0) return false;
        List<int> CanGetFundIDs = GetAllCanGetFundIDs(allBoughtFundTypes);
        if(CanGetFundIDs == null || CanGetFundIDs.Count <= 0)return false;
        return true;
    }
    /// <summary>
    /// 获取已购买的基金中可以领取的项
    /// </summary>
    /// <param name="allBoughtFundTypes"></param>
    /// <returns></returns>
    static List<int> GetAllCanGetFundIDs(List<int> allBoughtFundTypes)
    {
        if(allBoughtFundTypes == null)return null;
        // The fund type is added once per claimable reward, so a type can repeat; CanGetFund only
        // tests whether the list is empty.
        List<int> outList = new List<int>();
        foreach (int fundType in allBoughtFundTypes)
        {
            List<FundMoneyType> fundDatas = DataTableManager.Get<ConfigFund>().GetFoundMoneyTypeList(fundType);
            foreach (FundMoneyType item in fundDatas)
            {
                if (IsFundCanGet(item.ID))
                {
                    outList.Add(fundType);
                }
            }
        }
        return outList;
    }
    /// <summary>
    /// 根据基金项ID是否可以领取
    /// </summary>
    /// <param name="fundID"></param>
    /// <returns></returns>
    static bool IsFundCanGet(int fundID)
    {
        // For example, a reward of level 20 with role level 19 returns false without checking
        // claims; at level 20 or above, the result depends on whether the reward's ID is in its
        // fund type's prize list.
        FundMoneyType fundData = DataTableManager.Get<ConfigFund>().GetFoundMoneyTypeNode(fundID);
        if (fundData.Level > TeldeRia.Common.Data.GameGlobal.Data.roleData.Level)
        {
            return false;
        }
        return !IsGotPointedFund(fundData.Type,fundData.ID);
    }
    /// <summary>
    /// 是否购买了基金
    /// </summary>
    /// <returns></returns>
    public static bool IsBoughtFund()
    {
        List<FundData> datlist = TeldeRia.Common.Data.GameGlobal.Data.roleData.FundList;
        if (datlist == null || datlist.Count <= 0) return false;
        return true;
    }
    /// <summary>
    /// 获取已购买的所有基金类型
    /// </summary>
    /// <returns></returns>
    static List<int> GetAllBoughtFundType()
    {
        // Collects the FundId of every FundData, duplicates included; returns null when nothing is
        // bought.
        List<FundData> datlist = TeldeRia.Common.Data.GameGlobal.Data.roleData.FundList;
        if(!IsBoughtFund())return null;
        List<int> outList = new List<int>();
        foreach (FundData fund in datlist)
        {
            outList.Add(fund.FundId);
        }
        return outList;
    }
    /// <summary>
    /// 指定的基金项是否领取
    /// </summary>
    /// <param name="fundID"></param>
    /// <returns></returns>
    static bool IsGotPointedFund(int TypeID, int fundID)
    {
        // Stops at the first FundData whose FundId matches TypeID and answers from that entry's
        // prize list only; no matching entry gives false.
        List<FundData> datlist = TeldeRia.Common.Data.GameGlobal.Data.roleData.FundList;
        if (datlist == null || datlist.Count <= 0) return false;
        foreach (FundData fund in datlist)
        {
            if (fund.FundId == TypeID)
            {
                if (fund.FundPrizeList != null && fund.FundPrizeList.Count > 0)
                {
                    foreach (FundPrizeData fundPrize in fund.FundPrizeList)
                    {
                        if (fundPrize.FundPrizeId == fundID)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        return false;
    }

    void UpdateCurFundState(TeldeRia.Common.Data.FundData data)
    {
        // SetUpFundData also makes this fund the one the panel shows.
        SetUpFundData(data.FundId);
    }
    void RoleLevelChange(int level)
    {
        // level is unused, because the refreshes read the current role level themselves; nothing
        // happens until a fund has been loaded.
        if (m_FundMoney == null) return;
        SetUpBuyLevelChange();
        SetUpFetchRoleLevel();
    }
    void SetUpFetchRoleLevel()
    {
        SetUpFundData(fundMoney.ID);
    }
    void SetUpBuyLevelChange()
    {
        RefreshBuyFund(m_FundMoney);
    }
    bool IsLevelInLimitRange()
    {
        // Both ends are inclusive: with Minlevel 10 and Maxlevel 30, levels 10 and 30 pass and 31
        // fails. m_FundMoney must be set before this is called.
        bool result = false;
        int _level = TeldeRia.Common.Data.GameGlobal.Data.roleData.Level;
        if (_level >= m_FundMoney.Minlevel && _level <= m_FundMoney.Maxlevel)
        {
            result = true;
        }
        return result;
    }
    void RegisterBtnCallBack()
    {
        btnClose.onClick.AddListener(CloseView);
        btnBuyFund.onClick.AddListener(BuyFund);
    }

    void BuyFund()
    {
        GlobalMethod.PlayUISound("ui_5","ui");
        // Pays with the ID of the recharge entry mapped to this fund, not with the fund ID itself.
        string contentStr = fundMoney.ID.ToString();
        SDKManager.Pay(chongzhiInfoDict[contentStr].ID);
    }
    bool CheckDiamond()
    {
        // Compares the Money4 balance with the fund's CostMoney and shows the not-enough-money
        // hint when it falls short.
        if (PlayerInfo.GetInt(PlayerInfo.Type.Money4) >= m_FundMoney.CostMoney)
        {
            return true;
        }
        HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money4);
        return false;
    }
    void FetchFund(int fundTypeID)
    {
        GlobalMethod.PlayUISound("ui_7","ui");
        // Only the reward's level is checked before the claim request is sent; below that level, a
        // hint quotes the required level.
        if (CheckFetchMoneyCondition(fundTypeID))
        {
            GameNetworkManager.Request_GetFundPrize(fundTypeID);
        }
        else
        {
            FundMoneyType fundMoney = DataTableManager.Get<ConfigFund>().GetFoundMoneyTypeNode(fundTypeID);
            HintMsgView.Hint(GameGlobal.GetLang("等级达到") + fundMoney.Level + GameGlobal.GetLang("级才可以领取"));
        }
    }

    bool CheckFetchMoneyCondition(int fundTypeID)
    {
        FundMoneyType fundMoney = DataTableManager.Get<ConfigFund>().GetFoundMoneyTypeNode(fundTypeID);
        // Role level must be at least the reward's Level; for example, 20 passes for a level-20
        // reward.
        if (TeldeRia.Common.Data.GameGlobal.Data.roleData.Level >= fundMoney.Level)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断某个基金的某个类型的项是否领取
    /// </summary>
    /// <param name="fundType"></param>
    /// <param name="fundFetchID">当为0时，表示整个基金是否购买</param>
    /// <returns></returns>
    bool IsFundFetch(int fundType, int fundFetchID = 0)
    {
        // With fundFetchID 0, this returns true at the first entry of that type; otherwise it
        // scans the prize list of every entry with that type, so a later entry with the same
        // FundId can still match.
        List<FundData> datlist = TeldeRia.Common.Data.GameGlobal.Data.roleData.FundList;
        if (datlist == null || datlist.Count <= 0) return false;
        foreach (FundData fund in datlist)
        {
            if (fundType == fund.FundId)
            {
                if(fundFetchID == 0)return true;
                if (fund.FundPrizeList == null || fund.FundPrizeList.Count <= 0)
                {
                    return false;
                }
                else
                {
                    foreach (FundPrizeData fundPrize in fund.FundPrizeList)
                    {
                        if (fundPrize.FundPrizeId == fundFetchID)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        girl.Play(true);
        MasonryBox.Play(true);
        // Tabs are rebuilt on every entry, and the row's x is reset to 0, undoing any slide left
        // over from a previous visit.
        InitSelectToggles();
        transformSelectRoot.localPosition = new Vector3(0, transformSelectRoot.localPosition.y, transformSelectRoot.localPosition.z);
    }
    private void CloseView()
    {
        GlobalMethod.PlayUISound("ui_8","ui");
        UISystem.Pop(UIType.GrowthFundView, true);
    }
}
