/*
 * Builds a weekly activity calendar panel. On Awake it reads each activity row of type 2 from the
 * activity config table and creates one item per weekday on which the row has a non-empty time. It
 * groups these items by day name in weekdict and parents each day's items under the matching
 * column in scrollList. It then selects today's tab and moves the selection frame onto it.
 * Whenever the panel is enabled the columns grow in one after another, and both closing and item
 * clicks are reported through DPSelectedItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common;



public class ActivityScheduleWeek : MonoBehaviour
{

    public Transform m_Items;
    public Transform m_biaoti;
    public GameObject m_zlSelEff;
    public List<Transform> scrollList;

    public Button m_CloseBtn;

    /// <summary>
    /// Receives the close event (ID 0) and item clicks (IDType 100, ID 0); it is invoked directly,
    /// so the owner must assign it before either can happen.
    /// </summary>
    public DPSelectedItemEventHandler DPSelectedItem;

    List<ActivityScheduleWeekItem> m_itemList = new List<ActivityScheduleWeekItem>();

    ActivityScheduleWeekItem m_lastItem;
    

    public Text txt_title;

    /// <summary>
    /// Maps each entry of daysArr to that day's items; daysArr order matches the scrollList columns
    /// and the tabs under m_biaoti, Monday first.
    /// </summary>
    Dictionary<string, List<ActivityScheduleWeekItem>> weekdict = new Dictionary<string, List<ActivityScheduleWeekItem>>();
    string[] daysArr = { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };
    void Awake()
    {
        //点击关闭
        m_CloseBtn.onClick.AddListener(delegate()
        {
            CloseWiew();
        });    

        //读数据
        InitDatas();

        //显示本周
        InitWeek();
        initialText();

        //设置多语言
        LanguagesManager.Instance.SetTextsInChildren(this.transform);        
            // The title is looked up by path after the localisation pass, replacing any Inspector
            // reference, and then given the localised text for its key.
            txt_title = this.transform.Find("BG/bg/Text").GetComponent<Text>();
            txt_title.text = GameGlobal.GetLang("活动周历");
    }
    void OnEnable()
    {
        // There is nothing to animate until InitDatas has added the day keys.
        if (weekdict == null || weekdict.Count == 0)
            return;

        Sequence seq = DOTween.Sequence();

        for (int i = 0; i < scrollList.Count; i++)
        {
            var trans = scrollList[i];
            trans.gameObject.SetActive(false);
            // Collapsing the x scale to zero first keeps each column hidden until its tween
            // starts.
            trans.localScale = new Vector3(0, 1, 1);
            // Intervals accumulate in the sequence, so column i starts after 0.01 × (0+1+…+i)
            // seconds; column 3, for example, starts at 0.06 s and then grows to full width over
            // 0.3 s.
            seq.AppendInterval(0.01f * i);
            seq.AppendCallback(delegate()
            {
                trans.DOScale(new Vector3(1, 1, 1), 0.3f);
            });
            trans.gameObject.SetActive(true);
        }
    }
    void initialText()
    {
        // Tab labels are found by the child names btZhou1 to btZhou7 and given localised text,
        // Monday first.
        RectTransform btList = this.transform.Find("biaoti").GetComponent<RectTransform>();

        //设置按钮文本
        btList.transform.Find("btZhou1").transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("周一");
        btList.transform.Find("btZhou2").transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("周二");
        btList.transform.Find("btZhou3").transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("周三");
        btList.transform.Find("btZhou4").transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("周四");
        btList.transform.Find("btZhou5").transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("周五");
        btList.transform.Find("btZhou6").transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("周六");
        btList.transform.Find("btZhou7").transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("周日");
    }

    void CloseWiew()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 0 });
    }


    void InitDatas()
    {	
        for (int i = 0; i < daysArr.Length; i++)
        {
            // InitDatas can run only once, because Add throws on a day key that is already
            // present.
            weekdict.Add(daysArr[i], new List<ActivityScheduleWeekItem>());
        }
        m_itemList.Clear();
        ActivityScheduleWeekItem pfb = null;
        // Only rows whose Type3 equals 2 are used, and each such row yields at most seven items,
        // one per day whose time field is not empty.
        for (var i = 0; i < DataTableManager.Get<ConfigActivity>().list.Count; i++)
        {
            ActivityItemData data = DataTableManager.Get<ConfigActivity>().list[i];
			
			//非策划表里配置的活动类型则跳过
            if(data.Type3 != 2)
                continue;
				
            //获取活动xml 判断是否显示 
            string strName = data.Name;
            string strTime = string.Empty;

            //读取活动表 判断时间  
            for (var j = 0; j < daysArr.Length; j++)
            {
                // Picks the time field for day j, so the item lands in the column with the same
                // index in daysArr.
                switch (j)
                {
                    case 0:
                        strTime = data.Mon;
                        break;
                    case 1:
                        strTime = data.Tue;
                        break;
                    case 2:
                        strTime = data.Wed;
                        break;
                    case 3:
                        strTime = data.Thu;
                        break;
                    case 4:
                        strTime = data.Fri;
                        break;
                    case 5:
                        strTime = data.Sat;
                        break;
                    case 6:
                        strTime = data.Sun;
                        break;
                    default:
                        break;
                }

                if (strTime == string.Empty)
                    continue;

                ActivityScheduleWeekItem item;
                // The first item created becomes the template; later items are clones of its
                // GameObject, and their texts are overwritten below.
                if (pfb == null)
                {
                    pfb = GlobalMethod.NEW<ActivityScheduleWeekItem>(null);
                    item = pfb;
                }
                else
                {
                    item = GameObject.Instantiate(pfb.gameObject).GetComponent<ActivityScheduleWeekItem>();
                }

                item.m_lbName.text = strName;
                item.m_strTime = strTime;

                // Only the first five characters are shown, while the full string stays in
                // m_strTime for comparisons; a time shorter than five characters makes Substring
                // throw.
                item.m_lbTime.text = strTime.Substring(0,5);
                item.ActivityXml = data;
                weekdict[daysArr[j]].Add(item);
            }	
        }

        //放置
        for (int i = 0; i < daysArr.Length; i++)
        {
            List<ActivityScheduleWeekItem> items = weekdict[daysArr[i]];
            for (int j = 0; j < items.Count; j++)
            {
                items[j].transform.SetParent(scrollList[i]);
                GameUtility.AddChild(scrollList[i].gameObject, items[j].gameObject, false);
                // Every placed item forwards its click to ItemsSelectionChanged.
                items[j].OnClick = ItemsSelectionChanged;
            }
        }
    }

    //初始化本周
    void InitWeek()
    {
        int todayIdx;
        //移到今天
        DateTime dtime = DateTime.Now;
        // Maps DayOfWeek (Sunday is 0) to a Monday-first index: Monday 1 gives 8 % 8 = 0, Saturday
        // 6 gives 13 % 8 = 5, and Sunday 0 gives 7, which is clamped to 6 below.
        todayIdx = ((int)dtime.DayOfWeek + 7) % 8;
        if (todayIdx == 7)
            todayIdx = 6; 

        m_biaoti.GetChild(todayIdx).GetComponent<Toggle>().isOn = true;

        //设置即将生效的框的位置
        Vector3 vSelEffPos = m_zlSelEff.transform.localPosition;
        // Moves the frame 103 units per tab from the Monday position; Wednesday (index 2) gives x
        // = -246 + 206 = -40.
        vSelEffPos.x = -246 + 103 * todayIdx;
        vSelEffPos.y = -44;
        m_zlSelEff.transform.localPosition = vSelEffPos;
    }

    /// <summary>
    /// Treats m_itemList as rows of seven, one slot per weekday. It moves the item in row cnt - 1
    /// of column wIndex upward while its time string sorts before the one above it, and stops at
    /// the first pair already in order. For wIndex 2 and cnt 3 it compares index 16 with 9, then 9
    /// with 2. In the Monday column, the first swap stores in m_lastItem the item that was pushed
    /// down.
    /// </summary>
    void SortItems(int wIndex,int cnt)
    {
        bool isFirstMax = false;
        while (cnt-- > 1)
        {
            int index1 = cnt * 7+wIndex;
            int index2 = (cnt - 1) * 7+wIndex;
            ActivityScheduleWeekItem item1 = m_itemList[index1];
            ActivityScheduleWeekItem item2 = m_itemList[index2];
            // Times are compared as strings, so the order is chronological only when the times
            // share one fixed-width format.
            if (item1.m_strTime.CompareTo(item2.m_strTime) < 0)
            {
                ExchangeItem(index1, index2);

                if (wIndex == 0 && isFirstMax == false)
                {
                    m_lastItem = item2;
                    isFirstMax = true;
                }
            }
            else
            {
                break;
            }
        }
    }

    public void ExchangeItem(int index1, int index2)
    {
        // Out-of-range indices turn the swap into a no-op instead of throwing.
        if (index1 < 0 || index1 >= m_itemList.Count)
            return;

        if (index2 < 0 || index2 >= m_itemList.Count)
            return;

        ActivityScheduleWeekItem temp = m_itemList[index1];
        m_itemList[index1] = m_itemList[index2];
        m_itemList[index2] = temp;
    }
    void ItemsSelectionChanged(ActivityScheduleWeekItem item)
    {
        // A null item is ignored; otherwise the item itself is passed as the event sender.
        if (null == item)
            return;

        DPSelectedItem(item, new DPSelectedItemEventArgs() { IDType = 100, ID = 0 });
    }
}
