/*
 * Drives a cumulative diamond-spending reward panel. SetDiamondConsumeListResData stores the
 * activity payload, fills the date and description texts, and copies the claimed ids, spent total
 * and non-null tiers into fields. ReceiveConsumeData then sorts those tiers and lays out one
 * pooled ConsumePanelItem row per tier. A DiamondRewardData event, handled by BackDiamondReward,
 * replaces the claimed ids and spent total from the server reply and rebuilds the rows the same
 * way. Row transforms are reused across rebuilds through panelItemList, and the left and right
 * arrow images follow the horizontal scroll position.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TeldeRia;
using TeldeRia.Util;
using TeldeRia.Common.EvnetSystem;


public class AccumulateConsume : UnityEngine.MonoBehaviour
{
    Transform Bg;
    Image ImgTop;
    Text TxtTime;
    Transform ImgDian1;
    Text TxtDescribe;
    Transform ImgDian2;
    Transform PanelItem;
    Transform Content;
    Image ImgLeft;
    Image ImgRight;
    /// <summary>
    /// Pairs a pooled row transform with a tier id; rows are matched to tiers by list index during
    /// rebuilds, not by this id.
    /// </summary>
    struct ConsumeTransform
    {
        public int id;

        public Transform itemTransform;
        public void SetId(int value)
        {
            this.id = value;
        }
    };

    /// <summary>
    /// Ids of tiers the player has already claimed. Both data paths clear and refill this list, so
    /// it mirrors the latest payload rather than accumulating.
    /// </summary>
    List<int> rewardList = new List<int>();
    List<ConsumeTransform> panelItemList = new List<ConsumeTransform>();
    List<DiamondConsumeData> accumulateData = new List<DiamondConsumeData>();
    int newValue;
    DiamondConsumeListResData currConsumeListData;
    ScrollRect m_ScrollRect;
    private void Awake()
    {
        Bg = transform.Find("Bg");
        ImgTop = Bg.Find("ImgTop").GetComponent<Image>();
        TxtTime = transform.Find("TxtTime").GetComponent<Text>();
        ImgDian1 = transform.Find("ImgDian1");
        TxtDescribe = transform.Find("TxtDescribe").GetComponent<Text>();
        ImgDian2 = transform.Find("ImgDian2");
        PanelItem = transform.Find("PanelItem");
        Content = transform.Find("Scroll View/Viewport/Content");
        PanelItem.gameObject.SetActive(false);
        ImgLeft = transform.Find("ImgLeft").GetComponent<Image>();
        ImgRight = transform.Find("ImgRight").GetComponent<Image>();
        m_ScrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();

        // Horizontal normalized position runs from 0 at the left edge to 1 at the right. The left
        // arrow shows once the list is scrolled past 0 and the right arrow until 1 is reached, so
        // at x = 0.4 both are visible.
        m_ScrollRect.onValueChanged.AddListener(
            (vec) =>
            {
                ImgLeft.gameObject.SetActive(vec.x > 0);
                ImgRight.gameObject.SetActive(vec.x < 1);
            }
        );
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Bg/ImgTop").GetComponent<Image>(), "dailyActivities", "NFuli_ljcz_banner", false, false);
    }

    private void Start()
    {
        MonoEventManager.Subscribe<DiamondConsumeGetRewardResData>(gameObject, "DiamondRewardData", "AccumulateConsume", BackDiamondReward);
    }

    void BackDiamondReward(DiamondConsumeGetRewardResData diamondConsume)
    {
        // Only the claimed ids and spent total are replaced here. currConsumeListData and
        // accumulateData keep the tier list from the last SetDiamondConsumeListResData call.
        newValue = diamondConsume.playerDiamondConsumeInfo.diamondNum;
        rewardList.Clear();
        for (int i = 0; i < diamondConsume.playerRewardList.Count; i++)
        {
            rewardList.Add(diamondConsume.playerRewardList[i].id);
        }
        ReceiveConsumeData();
    }

    public void SetDiamondConsumeListResData(DiamondConsumeListResData data, bool is_bar)
    {
        if (data == null)
            return;
        // Rows are not built in this method; they appear when ReceiveConsumeData runs with this
        // data.
        currConsumeListData = data;
        // When is_bar is true the list jumps back to its left edge; otherwise the current scroll
        // offset is kept.
        if (is_bar) 
            m_ScrollRect.horizontalNormalizedPosition = 0;

        rewardList.Clear();
        if (currConsumeListData.playerRewardList != null)
        {
            for (int i = 0; i < currConsumeListData.playerRewardList.Count; i++)
            {
                rewardList.Add(currConsumeListData.playerRewardList[i].id);
            }
        }

        newValue = currConsumeListData.playerDiamondConsumeInfo.diamondNum;
        accumulateData.Clear();
        foreach (DiamondConsumeData item in currConsumeListData.diamondConsumeList)
        {
            if (item == null)
                continue;
            accumulateData.Add(item);
        }
        // DateTime.Parse throws on strings it cannot parse. Both dates are reformatted as
        // year/month/day with slashes and inserted into a localized format string.
        string beginTimes = DateTime.Parse(currConsumeListData.beginDate).ToString("yyyy/MM/dd");
        string endTimes = DateTime.Parse(currConsumeListData.endDate).ToString("yyyy/MM/dd");
        TxtTime.text = string.Format(GameGlobal.GetLang("活动时间：{0}-{1}"), beginTimes, endTimes);
        TxtDescribe.text = GameGlobal.GetLang(currConsumeListData.describe);

        // Dot placement is deferred to a one-shot timer whose interval is the current frame's
        // deltaTime. It runs after this call returns instead of reading the description's width
        // right away.
        var timer2 = new NKTimer("AccumulateConsumeTimer");
        timer2.Interval = TimeSpan.FromSeconds(Time.deltaTime);
        timer2.Tick += AccumulateConsumeTimer;
        timer2.Times = 1;
        timer2.Start();
    }

    /// <summary>
    /// Places the two decoration dots 5 units outside the description's edges, computed from its
    /// local x and width. With x = 0 and width 200, ImgDian1 goes to -105 and ImgDian2 to 105;
    /// their y and z are kept.
    /// </summary>
    void AccumulateConsumeTimer(object sender, EventArgs args)
    {
        RectTransform describe = TxtDescribe.transform.GetComponent<RectTransform>();
        var contentSize = describe.sizeDelta.x;
        float dian1X = describe.localPosition.x - contentSize / 2 - 5;
        ImgDian1.localPosition = new Vector3(dian1X, ImgDian1.localPosition.y, ImgDian1.localPosition.z);
        float dian2X = describe.localPosition.x + contentSize / 2 + 5;
        ImgDian2.localPosition = new Vector3(dian2X, ImgDian2.localPosition.y, ImgDian2.localPosition.z);
    }

    public void ReceiveConsumeData()
    {
        if (null == currConsumeListData)
        {
            return;
        }
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // Orders unclaimed tiers before claimed ones and, within each group, by ascending costNum.
        // For example, costs 100 (claimed), 300 and 200 sort as 200, 300, 100.
        accumulateData.Sort((x, y) =>
        {
            bool _x;
            bool _y;
            _x = _y = false;
            for (int i = 0; i < rewardList.Count; i++)
            {
                if (rewardList[i] == x.id)
                {
                    _x = true;
                    break;
                }
            }
            for (int j = 0; j < rewardList.Count; j++)
            {
                if (rewardList[j] == y.id)
                {
                    _y = true;
                    break;
                }
            }
            if (!_x)
            {
                if (_y)
                {
                    return -1;
                }
            }
            if (_x)
            {
                if (!_y)
                {
                    return 1;
                }
            }
            if (_x)
            {
                if (_y)
                {
                    return x.costNum.CompareTo(y.costNum);
                }
            }
            return x.costNum.CompareTo(y.costNum);
        }
        );
        InitConsumeData(accumulateData);
    }

    private void InitConsumeData(List<DiamondConsumeData> consumeData)
    {
        if(null == consumeData)
        {
            return;
        }
        // Arrow state is reset as if the list were at its left edge: the left arrow is hidden and
        // the right arrow shows only for more than three tiers. Later scroll events update both.
        ImgLeft.gameObject.SetActive(false);
        ImgRight.gameObject.SetActive(consumeData.Count > 3);
        foreach( var panelItem in panelItemList)
        {
            panelItem.itemTransform.gameObject.SetActive(false);
        }
        int showCount = 0;//控制显示在面板中的个数
        int activeCount = panelItemList.Count;//保存在List中的已激活个数
        foreach ( DiamondConsumeData item in consumeData)
        {
            Transform instTransform = null;
            // Rows are reused by index while the pool lasts, then cloned from the hidden PanelItem
            // template. With 2 pooled rows and 5 tiers, rows 0 and 1 are reused and 3 clones are
            // added, growing the pool to 5.
            if (activeCount > 0 && showCount < activeCount)
            {
                ConsumeTransform change = panelItemList[showCount];
                instTransform = change.itemTransform;
                ConsumeTransform consume = panelItemList[showCount];
                consume.SetId(item.id);
            }
            else
            {
                instTransform = Instantiate(PanelItem, Content);
                ConsumeTransform trans = new ConsumeTransform();
                trans.id = item.id;
                trans.itemTransform = instTransform;
                panelItemList.Add(trans);
            }
            showCount++;
            instTransform.gameObject.SetActive(true);
            ConsumePanelItem change1 = instTransform.gameObject.GetComponent<ConsumePanelItem>();
            if (change1 == null)
            {
                change1 = instTransform.gameObject.AddComponent<ConsumePanelItem>();
            }
            change1.SetTransformMessage(item, rewardList, newValue);
        }
    }
}
