/*
 * Daily recharge offer view built on two Spine skeletons. Awake caches the UI and picks this
 * platform's extra text keys from a system parameter. StartEx reads the reward goods and
 * description from an XML config. Each OnEnter fills the texts, rebuilds the reward icons pinned
 * to bones of the right skeleton and plays the entry animations. Closing can queue a countdown
 * popup that carries this view's context. The recharge button swaps this view for the shop
 * recharge tab.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using UIFramework;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using DG.Tweening;
using Spine.Unity;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Module.GUI;

public class ShouChongDailyView : BaseView
{
    /// <summary>
    /// Copied from the entering context on each OnEnter; decides whether closing queues the
    /// countdown popup.
    /// </summary>
    public bool backToCountDown = false;
    /// <summary>
    /// Carries the entering context through the popup queue to PopupCommonCountDownUIViewCallBack.
    /// </summary>
    public class PopupCommonCountDownUIViewArg : EventArgs
    {
        public BaseContext enterContext;
    }
    private Button CloseBtn;
    private Transform content;
    private Text txt_Desc1;
    private Text txt_Desc2;
    private Text txt_Rechargemoney;
    private Text txt_Desc4;
    private Text txt_Desc5;
    private Text txt_Desc6;
    private Button GotoRecharge;
    private Transform leftRole;
    private Transform rightPanel;
    private Transform packItemParent;
    private Sequence sequence;
    private SkeletonGraphic leftSkel;
    private SkeletonGraphic rightSkel;

    private List<ShouChongFirstItem> ShouChongItemList = new List<ShouChongFirstItem>();
    private List<string> descList = new List<string>();
    private string bottomGoodsStr = string.Empty;
    private string desc = string.Empty;

    /// <summary>
    /// Extra text keys for this platform, keyed by each entry's leading id; SetText reads ids 1, 2
    /// and 3.
    /// </summary>
    private Dictionary<int, string> destList = new Dictionary<int, string>();

    void Awake()
    {
        leftSkel = transform.Find("LeftRole").GetComponent<SkeletonGraphic>();
        rightSkel = transform.Find("RightPanel").GetComponent<SkeletonGraphic>();
        LanguagesManager.Instance.OnLoadSpineTexture(rightSkel, "SpineTexture", "chongzhi");
        txt_Desc1 = transform.Find("RightPanel/TextList/Text1").GetComponent<Text>();
        txt_Desc2 = transform.Find("RightPanel/TextList/Text2").GetComponent<Text>();
        txt_Rechargemoney = transform.Find("RightPanel/TextList/Text3").GetComponent<Text>();
        txt_Desc4 = transform.Find("RightPanel/TextList/Text4").GetComponent<Text>();
        txt_Desc5 = transform.Find("RightPanel/TextList/Text5").GetComponent<Text>();
        txt_Desc6 = transform.Find("RightPanel/TextList/Text6").GetComponent<Text>();
        CloseBtn = transform.Find("RightPanel/Btn_Close").GetComponent<Button>();
        content = transform.Find("RightPanel/Content/");
        packItemParent = this.transform.Find("RightPanel/Content/Content");
        GotoRecharge = transform.Find("RightPanel/Content/GotoRecharge").GetComponent<Button>();
        LanguagesManager.Instance.OnLoadSprite(GotoRecharge.GetComponent<Image>(), "chongzhi", "btn_recharge", false);
        destList.Clear();
        string rstr = DataTableManager.Get<ConfigSystemParams>().GetValueByName("RechargeInterfaceTitle");
        // Each '|' entry is id_platform_key, and only entries for the current SDKManager.Platform
        // are kept. For example, "1_6001_keyA|1_1_keyB" on platform 1 stores {1: keyB}. Text after
        // a third underscore is dropped, and entries with fewer than three parts are skipped. A
        // repeated id for the same platform makes Dictionary.Add throw.
        string[] splitstr = rstr.Split('|');
        for (int i = 0; i < splitstr.Length; i++)
        {
            string[] splitstr1 = splitstr[i].Split('_');
            if (splitstr1.Length > 2 && int.Parse(splitstr1[1]) == SDKManager.Platform)
            {
                destList.Add(int.Parse(splitstr1[0]), splitstr1[2]);
            }
        }
    }

    public override void StartEx()
    {
        base.StartEx();
        InitXml();
        CloseBtn.onClick.AddListener(CloseBtnCallBack); GotoRecharge.onClick.AddListener(GotoRechargeCallBack);
    }

    /// <summary>
    /// InitXml读取xml配置
    /// </summary>
    private void InitXml()
    {
        string url = "Config/Gifts/DayfirstCharge.xml";
        XElement xe = GameGlobal.GetGameIsoXml(url);
        if (xe == null)
            return;
        XElement xel = GameGlobal.GetXElement(xe, "GiftList");
        if (xel == null)
            return;
        List<XElement> list = GameGlobal.GetXElementList(xe, "Award");
        // Only the first Award element is used.
        xel = list[0];
        if (xel == null)
            return;

        // GoodsOne holds the reward goods list and Desc the '|'-separated text keys; InitPartData
        // uses both on each entry.
        bottomGoodsStr = GameGlobal.GetXElementAttributeStr(xel, "GoodsOne", string.Empty, false);
        desc = GameGlobal.GetXElementAttributeStr(xel, "Desc", string.Empty, false);
        if (desc == null)
            return;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Entering with any other context type makes the cast null and throws here.
        backToCountDown = (context as ShouChongDailyContent).backToCountDown;
        // Re-shows the content that CloseBtnCallBack hid.
        content.gameObject.SetActive(true);
        InitPartData();
        SetEnterViewAnima();
    }

    private void SetEnterViewAnima()
    {
        SpineExt.Play(leftSkel, true);
        SpineExt.Play(rightSkel, "animation", false, false);
    }

    public override void PreExit()
    {
        base.PreExit();
        // Resets both skeletons on exit; SetEnterViewAnima plays them again on the next entry.
        SpineExt.ResetSpine(leftSkel);
        SpineExt.ResetSpine(rightSkel);
    }

    public void CloseBtnCallBack()
    {
        // Hides the content and the recharge and platform text lines; SetText turns the text lines
        // back on during the next entry.
        content.gameObject.SetActive(false);
        txt_Rechargemoney.gameObject.SetActive(false);
        txt_Desc4.gameObject.SetActive(false);
        txt_Desc5.gameObject.SetActive(false);
        txt_Desc6.gameObject.SetActive(false);
        GlobalMethod.PlayUISound("ui_8", "ui");
        if (backToCountDown)
        {
            PopupCommonCountDownUIViewArg arg = new PopupCommonCountDownUIViewArg();
            ShouChongDailyContent enterContext = this.enterContext as ShouChongDailyContent;
            // Clears the flag on the stored context, so a later entry with that same context does
            // not queue the popup again on close.
            enterContext.backToCountDown = false;
            arg.enterContext = enterContext;
            UIPopupQueueManager.UIPopupQueue popup = new UIPopupQueueManager.UIPopupQueue(PopupUIType.CommonCountDownUIView, UIPopupQueueManager.UIPopupStateEnum.None, arg, PopupCommonCountDownUIViewCallBack);
            // The queued popup carries arg, which PopupCommonCountDownUIViewCallBack unpacks.
            UIPopupQueueManager.Instance.AddPopup(popup, false, true);
        }
        // The view is popped whether or not a popup was queued.
        UISystem.Pop(UIType.ShouChongDailyView, true);
    }

    private void PopupCommonCountDownUIViewCallBack(EventArgs args)
    {
        PopupCommonCountDownUIViewArg arg = args as PopupCommonCountDownUIViewArg;
        // Hands the stored context to the countdown view, along with title and message strings
        // passed as they stand.
        UISystem.Push(new CommonCountDownUIContext(new CommonCountDownArg(arg.enterContext, "新人福利", "这么便宜的事情，你真的要错过吗？本皇再给你一次考虑的机会。这次可要想好咯……")), false);
    }

    public void GotoRechargeCallBack()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        // Clears the popup queue manager's pause flag before leaving.
        if (UIPopupQueueManager.Instance.autoFindRoadPause)
        {
            UIPopupQueueManager.Instance.autoFindRoadPause = false;
        }
        UISystem.Pop(UIType.ShouChongDailyView, true);
        // Opens the shop recharge view on its chongzhi tab after this view is popped.
        UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi));
    }

    public void InitPartData()
    {
        // Both fields start as empty strings, so this also runs with those values if InitXml
        // returned early.
        if (bottomGoodsStr != null && desc != null)
        {
            SetText(desc);
            addGoodsIconList(bottomGoodsStr);
        }

    }
    private void SetText(string desc)
    {
        // Desc parts 0 and 1 are language keys for the first two lines.
        string[] s = desc.Split('|');
        txt_Desc1.text = GameGlobal.GetLang(s[0]);
        txt_Desc2.text = GameGlobal.GetLang(s[1]);
        float reCharge = float.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("LeiChongRechargeChangeAccumulative"));
        var maxTemp = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("LanguageRechargeType"));
        string SymbolType ="$";
        // Currency prefix by platform: 1 gives ￥, 6001 gives TWD and any other gives "$". For
        // example, platform 6001 with nRechargeMoney 300 fills {0}{1} with "TWD" and "300".
        if(SDKManager.Platform == 1)
        {
            SymbolType = "￥";
        }else if(SDKManager.Platform == 6001)
        {
            SymbolType = "TWD";
        }
        var temp = string.Format(GameGlobal.GetLang("已充值 {0}{1}"), SymbolType, GlobalMethod.nRechargeMoney.ToString());
        // The formatted string goes through GetLang a second time.
        txt_Rechargemoney.text = GameGlobal.GetLang(temp);
        txt_Rechargemoney.gameObject.SetActive(true);
        txt_Desc4.gameObject.SetActive(true);
        txt_Desc5.gameObject.SetActive(true);
        txt_Desc6.gameObject.SetActive(true);
        // Ids 1, 2 or 3 not configured for this platform are skipped.
        if (destList.ContainsKey(1) && destList[1] != null)
        {
            txt_Desc4.text = GameGlobal.GetLang(destList[1]);
        }
        if (destList.ContainsKey(2) && destList[2] != null)
        {
            // Turns literal \n sequences in the key into newlines before lookup.
            txt_Desc5.text = GameGlobal.GetLang(destList[2].Replace("\\n", "\n"));
        }
        if (destList.ContainsKey(3) && destList[3] != null)
        {
            txt_Desc6.text = GameGlobal.GetLang(destList[3]);
        }
    }
    private void addGoodsIconList(string goodsStr)
    {
        // Without the award flag string the method returns before clearing, so icons from a
        // previous entry stay.
        if (GlobalMethod.nGlobalAwardFlag == null)
        {
            return;
        }
        // Removes icons from a previous entry before rebuilding.
        UIUtility.DestroyAllChild(packItemParent);
        string[] allTargetGoods = goodsStr.Split('|');
        string[] tg = null;
        GoodsData gd = null;
        // Award states parsed from the global flag string; field 10 of each goods entry is a
        // 1-based index into this array.
        int[] state = TeldeRia.Util.NKConvert.String2IntArray(GlobalMethod.nGlobalAwardFlag);
        int index = 0;
        for (int i = 0; i < allTargetGoods.Length; i++)
        {
            tg = allTargetGoods[i].Split(',');
            // Each goods entry is comma-separated with at least 11 fields. Field 9 goes through
            // Convert.ToBoolean, which accepts "True" or "False" in any case and throws
            // FormatException otherwise; false skips the entry.
            if (!Convert.ToBoolean(tg[9]))
            {
                continue;
            }
            // Fields 0 to 7 go to GetDummyGoodsDataMu in the order 0,3,4,6,5,2,1,7; field 8 is the
            // quality.
            gd = GlobalMethod.GetDummyGoodsDataMu(Convert.ToInt32(tg[0]), Convert.ToInt32(tg[3]), Convert.ToInt32(tg[4]), Convert.ToInt32(tg[6]), Convert.ToInt32(tg[5]), Convert.ToInt32(tg[2]), Convert.ToInt32(tg[1]), Convert.ToInt32(tg[7]));
            gd.Quality = Convert.ToInt32(tg[8]);
            int nState = Convert.ToInt32(tg[10]);
            GoodNode gNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
            if (gNode != null)
            {
                // index counts only goods found in ConfigGoods, so skipped or unknown entries take
                // no bone slot.
                index++;
                ShouChongFirstItem pi = GlobalMethod.NEW<ShouChongFirstItem>(null);
                pi.transform.SetParent(packItemParent);
                pi.transform.localPosition = Vector3.zero;
                pi.transform.localScale = Vector3.one;
                BoneFollowerGraphic boneFollower = pi.GetComponent<BoneFollowerGraphic>();
                if (boneFollower == null)
                {
                    boneFollower = pi.gameObject.AddComponent<BoneFollowerGraphic>();
                }
                string boneName = null;
                // Slots 1 to 7 map to bones txk1 to txk7; an eighth item gets a null bone name.
                switch (index)
                {
                    case 1:
                        boneName = "txk1";
                        break;
                    case 2:
                        boneName = "txk2";
                        break;
                    case 3:
                        boneName = "txk3";
                        break;
                    case 4:
                        boneName = "txk4";
                        break;
                    case 5:
                        boneName = "txk5";
                        break;
                    case 6:
                        boneName = "txk6";
                        break;
                    case 7:
                        boneName = "txk7";
                        break;
                }
                // BoneFollowerGraphic makes the item follow that bone of rightSkel as it animates.
                boneFollower.boneName = boneName;
                boneFollower.skeletonGraphic = rightSkel;
                pi.SetItemInfo(gd);
                // A state of 2 turns on the item's marker image; for example, field 10 of "3"
                // reads state[2].
                pi.IsShow = state[nState - 1] == 2 ? true : false;
                // The special effect is shown only when ChangeLifeLevForEquip is 1.
                pi.specialEffect.gameObject.SetActive(gd.ChangeLifeLevForEquip == 1 ? true : false);
            }
        }
    }

    /// <summary>
    /// 检测装备是否是玩家【原始职业】可以穿戴的
    /// </summary>
    /// <param name="nGoodsID">装备ID</param>
    /// <returns>可以穿戴返回 true, 不可以穿戴返回 false</returns>
    private bool IsGoodsToOccupation(int nGoodsID)
    {
        // 检测ID是否有效
        if (0 >= nGoodsID)
            return false;

        // 通过物品信息取出指定物品
        GoodNode itemNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(nGoodsID);
        // A ToOccupation of -1 accepts every occupation.
        int toOccupation = itemNode.ToOccupation;
        if (-1 == toOccupation)
            return true;

        // Otherwise compares against the original occupation derived from the current role's
        // occupation.
        if (GameGlobal.CalcOriginalOccupationID(GameGlobal.Data.roleData.Occupation) ==
            itemNode.ToOccupation)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Builds one item for gd under packItemParent, attached to bone txk1 because index starts at 0
    /// in each call.
    /// </summary>
    private void addGoodsIcon(GoodsData gd, string up)
    {
        GoodNode gNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        int index = 0;
        if (gNode != null)
        {
            index++;
            ShouChongFirstItem pi = GlobalMethod.NEW<ShouChongFirstItem>(null);
            pi.transform.SetParent(packItemParent);
            pi.transform.localPosition = Vector3.zero;
            pi.transform.localScale = Vector3.one;
            BoneFollowerGraphic boneFollower = pi.GetComponent<BoneFollowerGraphic>();
            if (boneFollower == null)
            {
                boneFollower = pi.gameObject.AddComponent<BoneFollowerGraphic>();
            }
            string boneName = null;
            switch (index)
            {
                case 1:
                    boneName = "txk1";
                    break;
                case 2:
                    boneName = "txk2";
                    break;
                case 3:
                    boneName = "txk3";
                    break;
                case 4:
                    boneName = "txk4";
                    break;
                case 5:
                    boneName = "txk5";
                    break;
            }
            boneFollower.boneName = boneName;
            boneFollower.skeletonGraphic = rightSkel;
            pi.SetItemInfo(gd);
            pi.specialEffect.gameObject.SetActive(gd.ChangeLifeLevForEquip == 1 ? true : false);
        }
    }

}
