/*
 * Shows a daily recharge activity as a horizontally scrolling row of reward tiers, with the
 * activity period and a description above it. SetDiamondConsumeListResData stores the list
 * response and copies the claimed tier ids, the diamond count and the charge rate into fields. It
 * also fills the texts and schedules a one-shot timer that places the two dots beside the
 * description. ReceiveRechargeData sorts the stored tiers and hands them to InitRechargeData,
 * which binds them to pooled item copies. BackDiamondReward, subscribed in Start, refreshes the
 * claimed ids and diamond count from a reward response and then calls ReceiveRechargeData. It has
 * no visible effect until a list response has been stored, because ReceiveRechargeData returns
 * while diamondRechargeData is null.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyRecharge : MonoBehaviour
{
    private Transform Bg;
    private Image ImgTop;
    private Text TxtTime;
    private Transform ImgDian1;
    private Text TxtDescribe;
    private Transform ImgDian2;
    private Transform PanelItem;
    private Transform Content;
    private Image ImgLeft;
    private Image ImgRight;
    private ScrollRect m_ScrollRect;
    /// <summary>
    /// Rate passed through to every item; a zero from the server is stored as 1.
    /// </summary>
    private int chargeRate = 1;

    /// <summary>
    /// Ids of tiers the player has already claimed, used by the sort and passed to every item.
    /// </summary>
    private List<int> rewardList = new List<int>();
    /// <summary>
    /// Diamond total taken from the latest list or reward response.
    /// </summary>
    private int newValue = 0;
    private DailyRechargeListResData diamondRechargeData;
    /// <summary>
    /// Non-null tiers copied from the list response, sorted in place by ReceiveRechargeData.
    /// </summary>
    private List<DailyRechargeData> accumulateData = new List<DailyRechargeData>();
    /// <summary>
    /// Pool of instantiated item copies, reused across rebuilds in creation order.
    /// </summary>
    private List<RechargeTransform> panelItemList = new List<RechargeTransform>();
    /// <summary>
    /// Pairs a tier id with the pooled item transform that shows it.
    /// </summary>
    struct RechargeTransform
    {
        public int id;
        public Transform itemTransform;
        public void  SetId(int value){
            id = value;
        }
    }
    #region 初始化 
    void Awake()
    {
        Bg = transform.Find("Bg");
        ImgTop = Bg.Find("ImgTop").GetComponent<Image>();
        TxtTime = transform.Find("TxtTime").GetComponent<Text>();
        ImgDian1 = transform.Find("ImgDian1");
        TxtDescribe = transform.Find("TxtDescribe").GetComponent<Text>();
        ImgDian2 = transform.Find("ImgDian2");
        PanelItem = transform.Find("PanelItem");
        Content = transform.Find("Scroll View/Viewport/Content");
        // The template stays hidden; only its copies under Content are shown.
        PanelItem.gameObject.SetActive(false);
        ImgLeft = transform.Find("ImgLeft").GetComponent<Image>();
        ImgRight = transform.Find("ImgRight").GetComponent<Image>();
        m_ScrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();
        #region 水平滚动条
        // Horizontal position 0 is the left end and 1 the right end, so at 0.4 both arrows show,
        // at 0 only the right one and at 1 only the left one.
        m_ScrollRect.onValueChanged.AddListener(delegate (Vector2 vec) {
            ImgLeft.gameObject.SetActive(vec.x > 0);
            ImgRight.gameObject.SetActive(vec.x < 1);
        });
        #endregion

        LanguagesManager.Instance.OnLoadSprite(transform.Find("Bg/ImgTop").GetComponent<Image>(), "dailyActivities", "NFuli_mrcz_banner2");
    }
    #endregion

    #region 监听接收的消息
    void Start()
    {
        // A reward response published under these keys refreshes the claimed state and the diamond
        // count.
        MonoEventManager.Subscribe<DailyRechargeGetRewardResData>(this.gameObject, "DiamondRechargeData", "DailyRecharge", BackDiamondReward);    
    }
    void BackDiamondReward(DailyRechargeGetRewardResData diamondRecharge)
    {
        newValue = diamondRecharge.playerDailyRechargeInfo.diamondNum;
        rewardList.Clear();
        for (int i = 0; i < diamondRecharge.playerRewardList.Count; i++)
        {
            rewardList.Add(diamondRecharge.playerRewardList[i].id);
        }
        ReceiveRechargeData();
    }
    #endregion

    #region 消息处理模块 
    /// <summary>
    /// 第一次接受数据操作
    /// </summary>
    /// <param name="data">消息信息</param>
    public void SetDiamondConsumeListResData(DailyRechargeListResData data, bool is_bar)
    {
		// A null response leaves all earlier state untouched.
		if (data == null)
			return;

        diamondRechargeData = data;

        /* Tab切换时显示列表开始过滤第一个 */
        if (is_bar)
            m_ScrollRect.horizontalNormalizedPosition = 0;

        rewardList.Clear();
        if (diamondRechargeData.playerRewardList != null)
        {
            for (int i = 0; i < diamondRechargeData.playerRewardList.Count; i++)
            {
                rewardList.Add(diamondRechargeData.playerRewardList[i].id);
            }
        }

        newValue = diamondRechargeData.playerDailyRechargeInfo.diamondNum;
        // A server rate of 0 becomes 1 and a rate of 5 stays 5.
        chargeRate = diamondRechargeData.chargeRate == 0 ? 1 : diamondRechargeData.chargeRate;
        accumulateData.Clear();
        foreach (DailyRechargeData data1 in diamondRechargeData.dailyRechargeList)
        {
            if (data1 == null)
                continue;
            accumulateData.Add(data1);
        }

        // Both dates are parsed and reformatted as year/month/day; a string that DateTime.Parse
        // cannot read throws here, after the lists have already been updated.
        string beginDate = System.DateTime.Parse(diamondRechargeData.beginDate).ToString("yyyy/MM/dd");
        string endDate = System.DateTime.Parse(diamondRechargeData.endDate).ToString("yyyy/MM/dd");
        TxtTime.text = string.Format(GameGlobal.GetLang("活动时间：{0}-{1}"), beginDate, endDate);
        TxtDescribe.text = GameGlobal.GetLang(diamondRechargeData.describe);
        // Dot placement runs on a single timer tick about one frame's duration later, not inline,
        // so it measures the description after its new text is set.
        NKTimer timer = new NKTimer("DailyRechargeTimer");
        timer.Interval = System.TimeSpan.FromSeconds(Time.deltaTime);
        timer.Tick += DailyRechargeTimer;
        timer.Times = 1;
        timer.Start();
    }
    #region 点的位置不正确 刷新显示
    /// <summary>
    /// 点的位置不正确 刷新显示
    /// </summary>
    void DailyRechargeTimer(object sender, System.EventArgs args)
    {
        var titleRect = TxtDescribe.transform.GetComponent<RectTransform>();
        var relWidth = titleRect.sizeDelta.x;
        var pos = titleRect.localPosition;
        // The dots sit 5 units outside each edge, with localPosition taken as the text's
        // horizontal center; for x 0 and width 200 they land at -105 and 105.
        var lx = pos.x - relWidth / 2-5;
        ImgDian1.localPosition = new Vector3(lx, ImgDian1.localPosition.y, ImgDian1.localPosition.z);
        var rx = pos.x + relWidth / 2+5;
        ImgDian2.localPosition = new Vector3(rx, ImgDian2.localPosition.y, ImgDian2.localPosition.z);
    }
    #endregion
    #endregion

    #region 钻石领取 操作
    /// <summary>
    /// 接收钻石
    /// </summary>
    public void ReceiveRechargeData()
    {
        if (diamondRechargeData == null)
            return;
        // While hidden the list is not rebuilt, and the stored data stays as it is.
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }

        // Unclaimed tiers come first and claimed ones last, each group by ascending costNum; costs
        // 100 (claimed), 50 and 300 give 50, 300, 100. List.Sort is not stable, so tiers of equal
        // cost may swap.
        accumulateData.Sort(delegate (DailyRechargeData x, DailyRechargeData y) {
            bool xClaimed = false;
            bool yClaimed = false;
            for (int i = 0; i < rewardList.Count; i++)
            {
                if (rewardList[i] == x.id)
                {
                    xClaimed = true;
                    break;
                }
            }

            for (int i = 0; i < rewardList.Count; i++)
            {
                if (rewardList[i] == y.id)
                {
                    yClaimed = true;
                    break;
                }
            }
            if (!xClaimed && yClaimed)
            {
                return -1;
            }
            else if (xClaimed && !yClaimed)
            {
                return 1;
            }
            else if (xClaimed && yClaimed)
            {
                return x.costNum.CompareTo(y.costNum);
            }
            else
            {
                return x.costNum.CompareTo(y.costNum);
            }
        });
        InitRechargeData(accumulateData);

    }
    #endregion
    #region 布局累计充值 显示
    void InitRechargeData(List<DailyRechargeData> rechargeData)
    {
        if (rechargeData == null)
            return;
        // A rebuild shows the list from its start, so the left arrow is off and the right arrow
        // shows only when there are more than three tiers.
        ImgLeft.gameObject.SetActive(false);
        ImgRight.gameObject.SetActive(rechargeData.Count>3);
        // All pooled items are hidden first, so copies beyond the new tier count remain hidden.
        foreach (RechargeTransform item in panelItemList)
        {
            item.itemTransform.gameObject.SetActive(false);
        }

        int itemIndex = 0;
        foreach (DailyRechargeData data in rechargeData)
        {
            Transform obj = null;
            // Existing copies are reused in order before any new ones are created.
            if (itemIndex< panelItemList.Count)
            {
                RechargeTransform nTransform = panelItemList[itemIndex];
                obj = nTransform.itemTransform;
                RechargeTransform rechargeTransform = panelItemList[itemIndex];
                rechargeTransform.SetId(data.id);
            }
            else
            {
                // A new copy is added under Content and recorded in the pool.
                obj = Instantiate(PanelItem, Content);
                RechargeTransform nTransform = new RechargeTransform();
                nTransform.id = data.id;
                nTransform.itemTransform = obj;
                panelItemList.Add(nTransform);
            }

            itemIndex++;
            obj.gameObject.SetActive(true);

            // The component is added when missing, so template copies without it still get bound.
            RechargePanelItem rechange = obj.gameObject.GetComponent<RechargePanelItem>();
            if (rechange == null)
                rechange = obj.gameObject.AddComponent<RechargePanelItem>();
            rechange.SetTransformMessage(data, rewardList, newValue, chargeRate);
        }
    }
    #endregion
}
