/*
 * Shows a diamond pack's login rewards day by day. OnEnter reads the DiamondPrizeInfoResData from
 * the context and destroys any cells left from an earlier visit. It then clones a hidden template
 * cell for each configured day, marks claimed days, wires each icon's click to a tip, a claim
 * request or a hint, and shows the activity progress for the current login day. Cells are kept by
 * day in dayObject, so RefreshDiamondUI, fired by the obtain-response event, can mark newly
 * claimed days without rebuilding the list.
 */
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;

/// <summary>
/// 钻石礼包界面.
/// </summary>
public class DiamondPackView : BaseView
{
    private Button closeBtn;
    private Text labDes;
    private Text labTitle;
    private Text labelActive;//当前活跃度

    private GameObject itemCell;
    private GameObject itemParent;
    /// <summary>
    /// Maps a reward's login day to its cell. It is rebuilt on each OnEnter and read by
    /// RefreshDiamondUI.
    /// </summary>
    private Dictionary<int, GameObject> dayObject;
    void Awake()
    {
        closeBtn = transform.Find("Bg/btnClose").GetComponent<Button>();
        closeBtn.onClick.AddListener(CloseView);
        labDes = transform.Find("Bg/labDes").GetComponent<Text>();
        labTitle = transform.Find("Bg/lab_title").GetComponent<Text>();
        labelActive = transform.Find("Bg/labelActive").GetComponent<Text>();

        // The template cell stays inactive and is only ever cloned.
        itemCell = transform.Find("itemcell").gameObject;
        itemCell.SetActive(false);

        itemParent = transform.Find("ScrollList/Viewport/Content").gameObject;

        // Ties RefreshDiamondUI to the obtain-response event, with this view's game object as the
        // subscriber.
        MonoEventManager.Subscribe<DiamondPrizeObtainResData>(gameObject, LogicEventName.EVE_REFRESHDIAMONDUI, LogicEventName.GROUP_UI, RefreshDiamondUI);

        LanguagesManager.Instance.OnLoadSprite(transform.Find("itemcell/imageHave/image").GetComponent<Image>(), "chongzhi", "N_lingqu", false, false);
    }

    public override void OnEnter(BaseContext context)
    {
        string diamond = DataTableManager.Get<ConfigSystemParams>().GetValueByName("ZuanShiLiBaoDis");
        // Escaped newline sequences in the localized text become line breaks.
        labDes.text = GameGlobal.GetLang(diamond).Replace("\\n", "\n");
        labelActive.text = string.Empty;
        // Cells from a previous visit are destroyed before the dictionary is replaced, so
        // reopening the view does not stack duplicate cells.
        if (dayObject != null)
        {
            foreach (GameObject oldObj in dayObject.Values)
            {
                Destroy(oldObj);
            }
        }
        dayObject = new Dictionary<int, GameObject>();
        base.OnEnter(context);
        DiamondPrizeInfoResData data = context.ViewType.Data as DiamondPrizeInfoResData;

        // goodsUid is a database id. The configured goods id looked up from it drives both the
        // title and the day list.
        GoodsData gd = GameGlobal.GetGoodsDataByDbID(data.goodsUid);
        labTitle.text = GameGlobal.GetLang("钻石礼包");

        var titleFull = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        // The generic title stays when the goods has no config node.
        if (titleFull != null)
        {
            labTitle.text = GameGlobal.GetLang(titleFull.Title);
        }

        List<DiamondPackNode> data0 = DataTableManager.Get<ConfigDiamondPack>().GetNodeListByGoodsID(gd.GoodsID);
        for (int i = 0; i < data0.Count; i++)
        {
            GameObject tempObj = GameObject.Instantiate(itemCell);
            // Assigning parent keeps the world transform, so scale and local position are reset
            // right after.
            tempObj.transform.parent = itemParent.transform;
            tempObj.transform.localScale = Vector3.one;
            tempObj.transform.localPosition = Vector3.zero;
            Image image_quality = tempObj.transform.Find("QualityLine").GetComponent<Image>();
            Image image_arrow = tempObj.transform.Find("arrow").GetComponent<Image>();
            Image image_got = tempObj.transform.Find("imageHave").GetComponent<Image>();
            Image image_icon = tempObj.transform.Find("icon").GetComponent<Image>();
            Text txt_day = tempObj.transform.Find("txtDay").GetComponent<Text>();
            Text txt_count = tempObj.transform.Find("txtCount").GetComponent<Text>();
            GameObject can_get = tempObj.transform.Find("canGet").gameObject;
            can_get.SetActive(false);
            // model is declared inside the loop, so each click lambda below captures its own day's
            // entry.
            var model = data0[i];
            var goodItem = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(model.RewardGoodsID);

            GlobalMethod.GetQualityLine(goodItem.QualityID, image_quality);


            txt_count.text = model.RewardCount.ToString();
            txt_day.text = string.Format(GameGlobal.GetLang("第{0}天"), model.LonginDays);

            // The last cell has no arrow after it.
            if (i == data0.Count - 1)
            {
                image_arrow.gameObject.SetActive(false);
            }
            // A missing list is replaced on the data object itself, so the later checks in this
            // method see an empty list instead of null.
            if (data.obtainPrizeList == null)
            {
                data.obtainPrizeList = new List<int>();
            }
            if (data.obtainPrizeList.Contains(model.LonginDays))
            {
                image_got.gameObject.SetActive(true);
            }
            else
            {
                image_got.gameObject.SetActive(false);
                // A future day's click shows the reward tip and first stores how many days remain.
                // For example, day 5 with 3 days logged in stores 2.
                if (data.loginDayNum < model.LonginDays)//天数未达到
                {
                    image_icon.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // 保存签到天数
                        WelfareView.signInDayCount = model.LonginDays - data.loginDayNum;
                        var goodinfo = new TeldeRia.Common.Data.GoodsData();
                        goodinfo.GoodsID = goodItem.ID;
                        UISystem.Push(new TipsContext(new TipsData(goodinfo, TipsSender.ShowWelfare)));
                    });
                }
                else
                {

                    if (data.loginDayNum == model.LonginDays)
                    {
                        //当前登录天数显示是否是绿色
                        can_get.SetActive(true);

                    }
                    if (data.qualificationList == null)
                    {
                        data.qualificationList = new List<int>();
                    }

                    // Only days the server lists as qualified send a claim request, which carries
                    // the goods uid and the day.
                    if (data.qualificationList.Contains(model.LonginDays))//已获得当前物品的领取资格
                    {
                        image_icon.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            Singleton<GameNetworkManager>.Instance.SendDiamondPrizeObtainReqData(data.goodsUid, model.LonginDays);
                        });
                        can_get.SetActive(true);
                    }
                    else
                    {
                        // Without qualification, the click only explains why. On the current day,
                        // State 1 gives the broken-streak message and any other state gives the
                        // activity threshold. Earlier days get the generic unmet-activity message.
                        image_icon.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            //此处确保获取资格的正确显示，真领取会在GameServer那里验证
                            if (data.loginDayNum == model.LonginDays)
                            {
                                if (data.State == 1)
                                {
                                    //连续登录断时术语解释
                                    HintMsgView.Hint(GameGlobal.GetLang("您的连续登录已中断不能领取!"));
                                }
                                else
                                {
                                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("今日活跃度达到{0}才能领取!"), model.huoyue));
                                }
                            }
                            else
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("当日活跃度条件未达成，不能领取该奖励。"));
                            }

                        });
                    }
                }
            }
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(image_icon, "goods", goodItem.IconCode, false, false);
            // Only the current day's cell writes the activity label: red below model.huoyue, green
            // at or above it. The pattern string is localized before it is formatted.
            if (data.loginDayNum == model.LonginDays)
            {
                string pn;

                if (data.ActiveValue < model.huoyue)
                {
                    pn = "活跃度：<color=#F77676FF>{0}</color>/{1}";
                }
                else
                {
                    pn = "活跃度：<color=#71D3AAFF>{0}</color>/{1}";
                }

                string showMessage = string.Format(GameGlobal.GetLang(pn), data.ActiveValue, model.huoyue);
                labelActive.text = showMessage;
            }
            tempObj.SetActive(true);
            // Cells are keyed by day, so two entries with the same day leave only the later cell
            // in the map.
            dayObject[model.LonginDays] = tempObj;
        }
        // Scroll positioning runs only when the login day count differs from the number of claimed
        // days.
        if (data.loginDayNum != data.obtainPrizeList.Count)//表示有领取礼包  强制定位传的天数
        {
            // Each unclaimed day past 7 moves the content, so the last such day wins. For example,
            // day 10 gives x = (8 - 10) * 105 - 130 = -340, with y and z kept.
            for (int i = 1; i < data.loginDayNum + 1; i++)
            {
                if (!(data.obtainPrizeList.Contains(i)))//id为i的物品没有领取
                {
                    if (i > 7)
                    {
                        Vector3 _SV = itemParent.GetComponent<RectTransform>().anchoredPosition3D;
                        itemParent.GetComponent<RectTransform>().anchoredPosition3D =
                            new Vector3((8 - i) * 105 - 130, _SV.y, _SV.z);
                    }
                }
            }

        }
    }

    /// <summary>
    /// 刷新钻石礼包界面
    /// </summary>
    private void RefreshDiamondUI(DiamondPrizeObtainResData data)
    {
        // Events that arrive while the view is hidden are ignored.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (data.obtainPrizeList != null)
        {
            for (int i = 0; i < data.obtainPrizeList.Count; i++)
            {
                // Claimed days that have no cell in this view are skipped.
                if (dayObject.ContainsKey(data.obtainPrizeList[i]))
                {
                    SetAlreadyGet(dayObject[data.obtainPrizeList[i]]);
                }
            }
        }
    }

    /// <summary>
    /// 设置当前礼包为已领取（GetIcon）
    /// </summary>
    private void SetAlreadyGet(GameObject obj)
    {
        GameObject gotImg = obj.transform.Find("imageHave").gameObject;
        // Cells already marked are left untouched. Otherwise the claim highlight is hidden and
        // raycastTarget is turned off, so pointer hits no longer land on the icon image.
        if (!gotImg.activeSelf)
        {
            gotImg.SetActive(true);
            obj.transform.Find("canGet").gameObject.SetActive(false);
            obj.transform.Find("icon").GetComponent<Image>().raycastTarget = false;
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    private void CloseView()
    {
        // Closing goes through UISystem by view type rather than destroying this object directly.
        UISystem.CloseView(UIType.DiamondPackView);
    }
}
