/*
 * Drives the fund page chosen by WelfareView.FundIndex, a 1-based index into the fund description
 * list and the platform recharge list. Awake loads the config tables and pre-creates item rows.
 * StartShow fills the header and buy button, collects the items of the current fund type into
 * currFundItemList, and draws them with an animation; UpdateBtnState events lead to RefreshShow,
 * which redraws without animation. Each row's state comes from the role's FundList: which funds
 * are bought, which prize ids are claimed, and the role level against the item level. Buying goes
 * through SDKManager.Pay, and claiming goes through Request_GetFundPrize.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Config;
using TeldeRia.Common.Manager;

public class Fund : MonoBehaviour
{
    private List<FundDesc> fundDescList;
    private List<FundRecharge> fundRechargeList;
    /// <summary>
    /// Holds the recharge rows for the current platform. RefreshBuyFund and BuyFund index it by
    /// FundIndex - 1, so its order must line up with fundDescList.
    /// </summary>
    private List<FundRecharge> fundReList = new List<FundRecharge>();
    private List<FundItem> fundItemList;
    private List<FundChannelItem> fundChannelList = new List<FundChannelItem>();
    private Transform scrollview;

    private Text txt_tittle;
    private Text txt_desc;

    private Button btnBuy;
    private Image imgBought;

    private GameObject objCell;

    /// <summary>
    /// Static, so every Fund instance shares it; StartShow rebuilds it and RefreshShow reuses it as
    /// it stands.
    /// </summary>
    private static List<FundItem> currFundItemList;

    private const string hasGot = "已领取";
    private const string got = "领取";
    public bool isPlay = true;//是否显示弹字效果

    private void Awake()
    {
        txt_tittle = transform.Find("Image/Tittle").GetComponent<Text>();
        txt_desc = transform.Find("Image/Desc").GetComponent<Text>();

        btnBuy = transform.Find("Image/BtnBuy").GetComponent<Button>();
        btnBuy.onClick.AddListener(BuyFund);
        imgBought = transform.Find("Image/Image").GetComponent<Image>();
        LanguagesManager.Instance.OnLoadSprite(imgBought, "dailyActivities", "NFuli_jijin_yigoumai");
        fundDescList = DataTableManager.Get<ConfigFund>().FundDescList;

        // Only recharge rows of type 3 are loaded here; LoadFundReItem then narrows them to the
        // current platform.
        fundRechargeList = DataTableManager.Get<ConfigRechargeAndrid>().GetRechargeListByType(3);

        fundItemList = DataTableManager.Get<ConfigFund>().FundItemList;
        fundChannelList = DataTableManager.Get<ConfigFund>().FundChannelList;
        LoadFundReItem();
        // scrollview must be found before SetGameObjectCount, which parents the new rows to it.
        scrollview = transform.Find("Scroll View/Viewport/Content");
        objCell = transform.Find("Cell").gameObject;

        SetGameObjectCount();
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    private void RegisterEvent()
    {
        // Routes UpdateBtnState events carrying FundData to UpdateCurFundState, so a fund change
        // redraws the page without animation.
        MonoEventManager.Subscribe<FundData>(gameObject, "UpdateBtnState", "Fund", UpdateCurFundState);
    }

    /// <summary>
    /// Adds one hidden clone of the FundItem row for each item of the current fund type except the
    /// first, which the existing row covers. For example, 4 matching items add 3 clones. Position
    /// and scale are reset after SetParent.
    /// </summary>
    private void SetGameObjectCount()
    {
        GameObject prefab = transform.Find("Scroll View/Viewport/Content/FundItem").gameObject;
        int checkNum = 0;
        for (int i = 0; i < fundItemList.Count; i++)
        {
            if (fundItemList[i].Type == WelfareView.FundIndex)
            {
                if (checkNum == 0)
                {
                    checkNum++;
                    continue;
                }

                GameObject go = Instantiate<GameObject>(prefab);
                go.transform.SetParent(scrollview);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = new Vector3(1, 1, 1);
                go.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Child i of the Content is used for item i; missing children are added and children past
    /// the end of currFundItemList are hidden.
    /// </summary>
    private void ShowItem(bool isRefresh)
    {
        bool isAlive = false;
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < currFundItemList.Count; i++)
        {
            if (i >= scrollview.childCount)
            {
                GameObject go = Instantiate<GameObject>(scrollview.GetChild(0).gameObject);
                go.transform.SetParent(scrollview);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = new Vector3(1, 1, 1);
            }
            Transform item = scrollview.GetChild(i);
            item.gameObject.SetActive(true);
            FundItem fi = currFundItemList[i];
            Text textLevel = item.Find("Level").GetComponent<Text>();
            textLevel.text = string.Format(GameGlobal.GetLang("{0}级"), fi.Level);
            Text textDiamond = item.Find("diamond").GetComponent<Text>();
            textDiamond.text = fi.Diamond;
            Text textFanli = item.Find("Fanli").GetComponent<Text>();
            textFanli.text = GameGlobal.GetLang(fi.Desc);
            Text textTip = item.Find("Tip").GetComponent<Text>();
            textTip.text = string.Format(GameGlobal.GetLang("当前等级:{0}"), GameGlobal.Data.roleData.Level);
            Image image = item.Find("Image").GetComponent<Image>();
            string imageFloder = string.Empty;
            string imageFile = string.Empty;
            ParseIcon(fi.Icon, out imageFloder, out imageFile);
            image.LoadSprite(imageFloder, imageFile);

            Button btnLingqu = item.Find("GetReward").GetComponent<Button>();
            Transform imgyilingqu = item.Find("yilingqv");
            LanguagesManager.Instance.OnLoadSprite(item.Find("yilingqv").GetComponent<Image>(), "pack", "N_lingqu");

            // A row has three states. A claimable row shows the claim button, and an already
            // claimed row shows the claimed image. Otherwise, when the fund is not bought or the
            // level is too low, both are hidden and only the first such row shows the
            // current-level tip.
            if (!IsFundCanGet(fi))
            {
                if (IsGotPointedFund(fi.Type, fi.ID))//如果已获取此项经费
                {
                    bool isFetch = IsFundFetch(WelfareView.FundIndex, 0);
                    imgyilingqu.gameObject.SetActive(true);

                    btnLingqu.gameObject.SetActive(false);
                    textTip.gameObject.SetActive(false);
                }
                else
                {
                    // isAlive limits the level tip to the first row that is neither claimable nor
                    // claimed.
                    if (!isAlive)
                    {
                        isAlive = true;
                        textTip.gameObject.SetActive(true);
                    }
                    btnLingqu.gameObject.SetActive(false);
                    imgyilingqu.gameObject.SetActive(false);
                }

            }
            else
            {
                bool isFetch = IsFundFetch(WelfareView.FundIndex, 0);
                imgyilingqu.gameObject.SetActive(false);
                btnLingqu.gameObject.SetActive(true);
                textTip.gameObject.SetActive(false);

                btnLingqu.interactable = true;
                // Rows are reused across refreshes, so old listeners are dropped; otherwise one
                // click would send a claim for every earlier binding. fi is declared inside the
                // loop, so each listener claims its own item.
                btnLingqu.onClick.RemoveAllListeners();
                btnLingqu.onClick.AddListener(() =>
                {
                    FetchFund(fi.ID);
                });
            }

            //初次刷新显示时有播放效果，否则直接设置状态
            if (!isRefresh && isPlay)
            {
                // Intervals are appended one after another, so row i starts growing after
                // 0.03*(0+1+...+i) seconds; row 3, for example, starts at 0.18 s. item is
                // loop-local, so each callback scales its own row from zero height back to full
                // over 0.3 s.
                item.gameObject.transform.localScale = new Vector3(1, 0, 1);
                seq.AppendInterval(0.03f * i);
                seq.AppendCallback(() => { item.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.3f); });
            }
        }
        // Rows left over from a fund with more items are hidden.
        for (int i = currFundItemList.Count; i < scrollview.childCount; i++)
        {
            scrollview.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Full first show: it subscribes to updates, fills the header and buy button, rebuilds
    /// currFundItemList from fundItemList in config order, and draws the rows with the pop-in
    /// effect when isPlay is set.
    /// </summary>
    public void StartShow()
    {
        RegisterEvent();
        string tittle = fundDescList[WelfareView.FundIndex - 1].Tittle;
        string channel = string.Empty;
        foreach (FundChannelItem fcItem in fundChannelList)
        {
            if (fundDescList[WelfareView.FundIndex - 1].Type == fcItem.type)
            {
                // The channel field holds entries such as "1_abc|2_xyz". The part after '_' in the
                // entry whose number equals SDKManager.Platform goes into the title's {0}, so
                // platform 2 gets "xyz". int.Parse throws on a non-numeric prefix, and only the
                // first channel row matching the fund type is read.
                string[] cnnalArray = fcItem.channel.Split('|');
                foreach (string platfomrStr in cnnalArray)
                {
                    string[] pArray = platfomrStr.Split('_');
                    if (pArray.Length > 1 && int.Parse(pArray[0]) == SDKManager.Platform)
                    {
                        channel = pArray[1];
                        break;
                    }
                }
                break;
            }
        }
        txt_tittle.text = string.Format(GameGlobal.GetLang(tittle), channel);
        txt_desc.text = GameGlobal.GetLang(fundDescList[WelfareView.FundIndex - 1].Desc);
        RefreshBuyFund();
        
        scrollview.localPosition = Vector3.zero;
        currFundItemList = new List<FundItem>(); ;
        for (int i = 0; i < fundItemList.Count; i++)
        {
            if (fundItemList[i].Type == WelfareView.FundIndex)
            {
                FundItem fi = fundItemList[i];
                currFundItemList.Add(fi);
            }
        }
        ShowItem(false);
    }

    /// <summary>
    /// Keeps the recharge rows whose Channel equals SDKManager.Platform, in config order.
    /// </summary>
    private void LoadFundReItem()
    {
        fundReList = new List<FundRecharge>();
        for (int i = 0; i < fundRechargeList.Count; i++)
        {
            int platId = fundRechargeList[i].Channel;
            if (platId == SDKManager.Platform)
            {
                fundReList.Add(fundRechargeList[i]);
            }
        }
    }

    /// <summary>
    /// Uses the same header logic as StartShow, but keeps currFundItemList and redraws the rows in
    /// place without animation.
    /// </summary>
    public void RefreshShow()
    {
        string tittle = fundDescList[WelfareView.FundIndex - 1].Tittle;
        string channel = string.Empty;
        foreach (FundChannelItem fcItem in fundChannelList)
        {
            if (fundDescList[WelfareView.FundIndex - 1].Type == fcItem.type)
            {
                string[] cnnalArray = fcItem.channel.Split('|');
                foreach (string platfomrStr in cnnalArray)
                {
                    string[] pArray = platfomrStr.Split('_');
                    if (pArray.Length > 1 && int.Parse(pArray[0]) == SDKManager.Platform)
                    {
                        channel = pArray[1];
                        break;
                    }
                }
                break;
            }
        }
        txt_tittle.text = string.Format(GameGlobal.GetLang(tittle), channel);
        txt_desc.text = GameGlobal.GetLang(fundDescList[WelfareView.FundIndex - 1].Desc);
        RefreshBuyFund();

        ShowItem(true);
        RefreshTipAlive();
        InitTipAlive();
    }

    /// <summary>
    /// 经费投资
    /// </summary>
    /// <returns>true可获取经费，false不可获取</returns>
    public static bool CanGetFund(int id)
    {
        List<int> boughtFundTypes = new List<int>();//已购买的经费类型
        boughtFundTypes.Add(id);
        // The single type is wrapped in a list. The result holds the type once for each claimable
        // item of it, so any non-empty result means at least one item can be claimed.
        List<int> canGetFundTypes = GetAllCanGetFundIDs(boughtFundTypes);

        if (canGetFundTypes == null || canGetFundTypes.Count <= 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    //获取所有达到可获取条件的经费类型
    private static List<int> GetAllCanGetFundIDs(List<int> allBoughtFundTypes)
    {
        if (allBoughtFundTypes == null)
        {
            return null;
        }

        List<int> canGetFundTypes = new List<int>();
        for (int i = 0; i < allBoughtFundTypes.Count; i++)
        {
            int type = allBoughtFundTypes[i];
            // Being static, this reads ConfigWelfare.FundItemList instead of an instance's
            // fundItemList.
            foreach (FundItem fi in ConfigWelfare.FundItemList)
            {
                if (fi.Type == type && IsFundCanGet(fi))
                {
                    canGetFundTypes.Add(type);
                    continue;
                }
            }
        }

        return canGetFundTypes;
    }

    /// <summary>
    /// An item is claimable when its fund type is bought, the role level is at least the item
    /// level, and its prize id is not yet recorded.
    /// </summary>
    private static bool IsFundCanGet(FundItem fi)
    {
        if (!IsBoughtFund(fi.Type))
        {
            return false;
        }

        // A Level that cannot be parsed becomes 0 and so never blocks the claim.
        int fundItemLevel = LibExt.SafeToInt32(fi.Level, 0);

        if (fundItemLevel > GameGlobal.Data.roleData.Level)
        {
            return false;
        }

        if (IsGotPointedFund(fi.Type, fi.ID))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 检查相应等级的经费是否已经购买
    /// </summary>
    /// <param name="fundType">经费类型</param>
    /// <returns>true已经购买，false尚未购买</returns>
    public static bool IsBoughtFund(int fundType)
    {
        List<FundData> tempList = GameGlobal.Data.roleData.FundList;
        if (tempList == null || tempList.Count <= 0)
        {
            return false;
        }
        foreach (FundData fd in tempList)
        {
            if (fundType == fd.FundId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads only the first FundData of the given type and reports whether its prize list holds the
    /// item id; a bought fund with no prizes yet gives false.
    /// </summary>
    private static bool IsGotPointedFund(int TypeID, int fundID)
    {
        List<FundData> tempList = GameGlobal.Data.roleData.FundList;
        if (tempList == null || tempList.Count <= 0)
        {
            return false;
        }

        foreach (FundData fd in tempList)
        {
            if (fd.FundId == TypeID)
            {
                if (fd.FundPrizeList != null && fd.FundPrizeList.Count > 0)
                {
                    foreach (FundPrizeData fpd in fd.FundPrizeList)
                    {
                        if (fpd.FundPrizeId == fundID)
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

    /// <summary>
    /// Returns null unless the current fund is bought; otherwise it returns the FundId of every
    /// bought fund, duplicates included.
    /// </summary>
    private static List<int> GetAllBoughtFundType()
    {
        List<FundData> fundDataList = GameGlobal.Data.roleData.FundList;
        if (!IsBoughtFund(WelfareView.FundIndex))
        {
            return null;
        }

        List<int> typeIDList = new List<int>();
        foreach (FundData fundData in fundDataList)
        {
            typeIDList.Add(fundData.FundId);
        }
        return typeIDList;
    }

    /// <summary>
    /// The event data itself is not read; the whole page is recomputed from role data.
    /// </summary>
    private void UpdateCurFundState(FundData data)
    {
        RefreshBuyFund();
        RefreshShow();
    }

    public static void InitTipAlive()
    {
    }

    public static void RefreshTipAlive()
    {
    }

    /// <summary>
    /// 经费投资提示显示增减
    /// </summary>
    /// <param>true是初始化福利界面投资按钮提示，false是键增减提示</param>
    private static bool AliveCountGrowth(bool isInit, int index)
    {
        bool isAlive = false;
        // index is 0-based and maps to fund type index + 1. A bought fund counts when it has a
        // claimable item; an unbought one counts only when isInit is true.
        if (IsBoughtFund(index + 1))
        {
            isAlive = CanGetFund(index + 1) ? true : false;
        }
        else
        {
            if (isInit)
            {
                isAlive = true;
            }
        }
        return isAlive;
    }

    public void SetUpBuyLevelChange()
    {
    }

    //是否在等级限制范围内
    private bool IsLevelInLimitRange()
    {
        bool ResultValue = false;
        int curLvl = GameGlobal.Data.roleData.Level;
        // Both bounds are inclusive: with MinLevel 30 and MaxLevel 60, levels 30 and 60 pass and
        // 61 fails.
        if (curLvl >= fundDescList[WelfareView.FundIndex-1].MinLevel && curLvl <= fundDescList[WelfareView.FundIndex - 1].MaxLevel)
        {
            ResultValue = true;
        }
        return ResultValue;
    }

    //刷新购买经费后的效果以及按钮文字
    private void RefreshBuyFund()
    {
        // FundIndex - 1 must be a valid position in both fundDescList and fundReList.
        if (fundDescList[WelfareView.FundIndex - 1] == null)
        {
            return;
        }
        bool bInLimitRange = IsLevelInLimitRange();
        // Outside the level range, the button stays visible but cannot be pressed.
        btnBuy.interactable = bInLimitRange;

        FundRecharge fundRechargeInfo = fundReList[WelfareView.FundIndex - 1];
        string BtnName = fundRechargeInfo.BtnName;
        btnBuy.transform.Find("Text").GetComponent<Text>().text = BtnName;

        bool isBuy = IsBoughtFund(WelfareView.FundIndex);
        btnBuy.gameObject.SetActive(!isBuy);
        imgBought.gameObject.SetActive(isBuy);
    }

    private void BuyFund()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        int pos = fundDescList[WelfareView.FundIndex-1].ID;
        // Returns without paying when the description's ID falls outside 1..fundReList.Count; the
        // payment itself uses the row at FundIndex - 1.
        if(pos > fundReList.Count || pos <= 0)
        {
            return;
        }
        SDKManager.Pay(fundReList[WelfareView.FundIndex - 1].ID);
    }

    /// <summary>
    /// 检查当前是否有足够钻石购买经费
    /// </summary>
    private bool CheckDiamond()
    {
        int pos = fundDescList[WelfareView.FundIndex-1].ID;
        // Returns true when the Money4 balance covers the row's RMB price; otherwise it shows the
        // not-enough-money hint.
        if (PlayerInfo.GetInt(PlayerInfo.Type.Money4) >= fundReList[pos].RMB)
        {
            return true;
        }
        HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money4);
        return false;
    }

    private void FetchFund(int fundTypeID)
    {
        GlobalMethod.PlayUISound("lingqu", "ui");
        // Sends the claim request only once the level is reached; otherwise it shows the level the
        // item requires.
        if (CheckFetchMoneyCondition(fundTypeID))
        {
            GameNetworkManager.Request_GetFundPrize(fundTypeID);
        }
        else
        {
            FundItem fi = fundItemList[fundTypeID-1];
            HintMsgView.Hint(GameGlobal.GetLang("等级达到") + fi.Level + GameGlobal.GetLang("级才可以领取"));
        }
    }

    private bool CheckFetchMoneyCondition(int fundTypeID)
    {
        // Item ID n is read from position n-1 of fundItemList, so item IDs must follow config
        // order. int.Parse throws on a non-numeric Level.
        FundItem fi = fundItemList[fundTypeID-1];
        if (GameGlobal.Data.roleData.Level >= int.Parse(fi.Level))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查是否领取经费
    /// </summary>
    /// <param name="fundType">经费类型</param>
    /// <param name="fundFetchID">经费领取ID</param>
    /// <returns>true已经领取，false尚未领取</returns>
    private bool IsFundFetch(int fundType, int fundFetchID = 0)
    {
        List<FundData> tempList = GameGlobal.Data.roleData.FundList;
        if (tempList == null || tempList.Count <= 0)
        {
            return false;
        }
        foreach (FundData fd in tempList)
        {
            if (fundType == fd.FundId)
            {
                // A fundFetchID of 0 only asks whether the fund type is bought. Other ids are
                // looked up in the prize lists of every FundData of that type.
                if (fundFetchID == 0)
                {
                    return true;
                }
                if (fd.FundPrizeList == null || fd.FundPrizeList.Count <= 0)
                {
                    return false;
                }
                foreach (FundPrizeData fpd in fd.FundPrizeList)
                {
                    if (fpd.FundPrizeId == fundFetchID)
                    {
                        return true;
                    }
                }
            }

        }
        return false;
    }

    private void ParseIcon(string imgPath, out string floder, out string file)
    {
        // Icon has the form "folder|file", so "icons|coin" gives folder icons and file coin. Fewer
        // than two parts yields empty strings, and any parts after the second are ignored.
        string[] imgInfo = imgPath.Split('|');
        if (imgInfo.Length < 2)
        {
            floder = string.Empty;
            file = string.Empty;
            return;
        }
        floder = imgInfo[0];
        file = imgInfo[1];
    }
}
