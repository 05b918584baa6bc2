/*
 * Fills the activity schedule list with items for the current main type and keeps their states
 * updated. RefreshByServerData picks one of three layouts: main type 100 shows activities the role
 * cannot reach yet, main type 1 builds items and a tab bar and then shows the first tab, and any
 * other type shows matching items directly. Items live in m_ItemList as a pool. The container
 * m_Items is emptied by moving its children under this object and hiding them, and the chosen
 * items are then moved back in with a staggered grow animation. ActivityMainType must be set
 * before RefreshByServerData, and for types other than 100 a one-second timer then calls
 * UpdateState on every pooled item.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using System.Linq;
using DG.Tweening;

public class ActivityScheduleListPage : MonoBehaviour
{
    // 未开放活动主类别
    private const int MainTypeNotIn = 100;
    // 带标签列表主类别
    private const int MainTypeList = 1;

    /// <summary>
    /// 列表左侧按钮类型
    /// </summary>
    private int m_ActivityMainType = 0;
    /// <summary>
    /// Setting the main type only stores it; the list changes on the next RefreshByServerData call.
    /// </summary>
    public int ActivityMainType
    {
        set
        {
            SetMainType(value);
        }
        get
        {
            return m_ActivityMainType;
        }
    }

    /// <summary>
    /// 活动项列表
    /// </summary>
    public List<ActivityScheduleListItem> m_ItemList;

    // 活动子页签标签预设
    public Transform m_ListTabBtn;
    // 活动项容器
    public Transform m_Items;
    //标签列表
    private List<int> TabTypeList = new List<int>();
    //标签元素列表
    private List<TabBtnTop> n_TabItemList = new List<TabBtnTop>();
    //定时器
    private NKTimer Timer;
    //列表容器
    public GameObject img;
    //子项容器
    private RectTransform ItemsParent;
    //标签栏
    public Transform imgTabBg;
    //列表组
    public Transform transPanelSize;
    //列表组
    public RectTransform RectTransPanelSize;

    private int pageIndex;

    //活动项预设
    private ActivityScheduleListItem prefab;

    /// <summary>
    /// 记录选中项的下标
    /// </summary>
    private int m_curItemIndex = -1;

    /// <summary>
    /// Raised when an item is clicked, and used to forward each item's own event with that item as
    /// sender; it is called without a null check, so it must be set before items can be clicked.
    /// </summary>
    public DPSelectedItemEventHandler DPSelectedItem;

    private void Awake()
    {
        m_ItemList = new List<ActivityScheduleListItem>();
        // This path must exist under this object; ItemsParent is the scroll content that each tab
        // switch moves back to x 7.
        this.ItemsParent = this.transform.Find("Panel/Panel/Viewport/Items").GetComponent<RectTransform>();
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    } 

    /// <summary>
    /// 设置显示主类别
    /// </summary>
    /// <param name="type"></param>
    protected void SetMainType(int type)
    {
        m_ActivityMainType = type;
    }

    /// <summary>
    /// 后台数据刷新
    /// </summary>
    /// <param name="dataList"></param>
    public void RefreshByServerData(List<TodayCandoData> dataList, int pageIndex = -1)
    {
        // Resetting to -1 keeps SetTabBtnIndex from skipping the first tab as already selected
        // after new data arrives.
        m_curItemIndex = -1;
        if (m_ActivityMainType == MainTypeNotIn)
        {
            imgTabBg.gameObject.SetActive(false);
            // Without the tab bar the list panel sits higher and is taller: y 42 and height 385,
            // against y -4 and height 365 when tabs are shown.
            transPanelSize.localPosition = new Vector3(77f, 42f, 0);
            RectTransPanelSize.sizeDelta = new Vector2(693, 385);
            // Scroll content returns to the top on every refresh.
            m_Items.localPosition = new Vector3(m_Items.localPosition.x, 0, m_Items.localPosition.z);
            InitDataNotIn(dataList);
        }
        else if (m_ActivityMainType == MainTypeList)
        {
            imgTabBg.gameObject.SetActive(true);
            m_Items.localPosition = new Vector3(m_Items.localPosition.x, 0, m_Items.localPosition.z);
            transPanelSize.localPosition = new Vector3(77f, -4f, 0);
            RectTransPanelSize.sizeDelta = new Vector2(693, 365);
            // InitData must run first because it fills TabTypeList, which InitTabBtn turns into
            // buttons.
            InitData(dataList);
            InitTabBtn();
            // At least one button exists because InitData always adds the All entry to
            // TabTypeList, so index 0 is always present.
            TabBtnSelectChange(n_TabItemList[0].gameObject);
        }
        else 
        {
            imgTabBg.gameObject.SetActive(false);
            transPanelSize.localPosition = new Vector3(77f, 42f, 0);
            RectTransPanelSize.sizeDelta = new Vector2(693, 385);
            m_Items.localPosition = new Vector3(m_Items.localPosition.x, 0, m_Items.localPosition.z);
            InitDataBySoLo(dataList);
        }
        // StartTimer returns at once when a timer is already running, so repeated refreshes keep a
        // single timer; it stops only in OnDestroy.
        if (m_ActivityMainType != MainTypeNotIn && ItemCnt() > 0)
        {
            StartTimer();
        }
    }

    /// <summary>
    /// 初始化显示项（已开放的活动显示在前，未开发的活动显示在后）
    /// </summary>
    /// <param name="dataList"></param>
    private void InitData(List<TodayCandoData> dataList)
    {
        // TabTypeList is rebuilt on every refresh and starts with the All entry; with null data it
        // holds only that entry and the pool is left as it was.
        TabTypeList.Clear();
        TabTypeList.Add((int)TabType.All);
        Sequence clickSequence = DOTween.Sequence();
        List<TodayCandoData> tempDataList = new List<TodayCandoData>();
        if (null != dataList)
        {
            //清空现有子物体
            while (m_Items.childCount > 0)
            {
                // Children are moved out and hidden rather than destroyed, so pooled items survive
                // for reuse; the loop always takes child 0 because each reparent lowers
                // childCount.
                Transform tempChildTransform = m_Items.GetChild(0);
                tempChildTransform.SetParent(this.transform);
                tempChildTransform.gameObject.SetActive(false);
            }

            TodayCandoData data = null;
            int cnt = 0;
            for (int i = 0, imax = dataList.Count; i < imax; i++)
            {
                data = dataList[i];
                // Entries with a non-positive ID are skipped and take no pool slot.
                if (data.ID <= 0) continue;
                ActivityItemData itemData = DataTableManager.Get<ConfigActivity>().dict[data.ID];
                // An activity can list several main types in Type1; only activities that list the
                // current one are used.
                if (itemData.Type1.Contains(m_ActivityMainType)
                        )
                {
                    // Existing pooled items are reused by the match count cnt, so each item lines
                    // up with its entry in tempDataList.
                    ActivityScheduleListItem item = cnt < m_ItemList.Count ? m_ItemList[cnt] : CreatePooledItem();
                    item.transform.localPosition = Vector2.zero;
                    item.transform.localScale = new Vector3(1, 1, 1);
                    // Reused items stay hidden and outside m_Items here; SetTabBtnIndex later
                    // moves the ones that match the chosen tab into the container.
                    item.gameObject.SetActive(false);
                    item.OnClick = this.ItemsSelectionChanged;
                    // m_index holds the position in dataList, not the position in the pool.
                    item.m_index = i;
                    item.ActivityXml = itemData;
                    tempDataList.Add(data);
                    // The lambda captures this iteration's item, so each item reports itself as
                    // the sender.
                    item.DPSelectedItem = (s, e) => { DPSelectedItem.Invoke(item, e); };
                    cnt++;
                    for (int j = 0;j < itemData.Type2.Length; j++)
                    {
                        // Each distinct sub-type is added once, which gives one tab per sub-type
                        // among the matching activities.
                        if (TabTypeList.IndexOf(itemData.Type2[j]) == -1)
                        {
                            TabTypeList.Add(itemData.Type2[j]);
                        }
                    }
                }
            }
            // Items are refreshed by pool index, one for each entry in tempDataList. Pooled items
            // beyond that count still hold an earlier list's entries, so they are removed.
            for (int k = 0; k < tempDataList.Count; k++)
            {
                m_ItemList[k].RefreshByID(tempDataList[k]);
            }
            for (int k = m_ItemList.Count - 1; k >= tempDataList.Count; k--)
            {
                Destroy(m_ItemList[k].gameObject);
                m_ItemList.RemoveAt(k);
            }
            tempDataList.Clear();
        }
        // The sort is ascending, so tab order follows the numeric sub-type values; the All entry
        // stays first only if its value is the smallest.
        TabTypeList.Sort();
        // The background frame img is shown only when the container holds more than six children;
        // WaitTime applies this after one frame.
        bool isShow = m_Items.childCount > 6 ? true : false;
        StopCoroutine("WaitTime");
        StartCoroutine(WaitTime(isShow));
    }

    /// <summary>
    /// 初始化未开放的活动显示项
    /// </summary>
    /// <param name="dataList"></param>
    private void InitDAtaNotin(List<TodayCandoData> dataList)
    {
        List<ActivityItemData> confList = DataTableManager.Get<ConfigActivity>().list;
        m_ItemList.Clear();
        UIUtility.DestroyAllChild(m_Items.transform);
        if (null != dataList && null != confList)
        {
            confList.OrderBy(x => x.Minlevel);
            for (int i = 0; i < dataList.Count; i++)
            {
                TodayCandoData data = dataList[i];
                ActivityItemData itemData = DataTableManager.Get<ConfigActivity>().dict[data.ID];
                if (GameGlobal.Data.roleData.Level < itemData.Minlevel || GetActivityItemState(data) == (int)ActivityState.Unstart)
                {
                    ActivityScheduleListItem item = CreatePooledItem();
                    item.transform.localPosition = Vector2.zero;
                    item.transform.localScale = Vector3.one;
                    item.OnClick = this.ItemsSelectionChanged;
                    item.m_index = i;
                    item.ActivityXml = itemData;
                    item.RefreshUnOpen();
                    item.DPSelectedItem = (s, e) => { DPSelectedItem.Invoke(item, e); };
                }
            }
        }
        bool isShow = m_Items.childCount > 6 ? true : false;
        StopCoroutine("WaitTime");
        StartCoroutine(WaitTime(isShow));
    }


    /// <summary>
    /// 初始化未开放的活动是否补显示项
    /// </summary>
    /// <param name="dataList"></param>
    private void InitDataNotIn(List<TodayCandoData> dataList)
    {
        // The config rows read here are reordered in place by the sort below.
        List<ActivityItemData> confList = DataTableManager.Get<ConfigActivity>().list;
        while (m_Items.childCount > 0)
        {
            Transform tempChildTransform = m_Items.GetChild(0);
            tempChildTransform.SetParent(this.transform);
            tempChildTransform.gameObject.SetActive(false);
        }
        List<ActivityItemData> needShowItems = new List<ActivityItemData>();
        if (null != dataList && null != confList)
        {
            //按等级排序
            for (int i = 0; i < confList.Count - 1; i++)
            {
                for (int j = i + 1; j < confList.Count; j++)
                {
                    var row_i_level = confList[i].Minlevel;
                    var row_j_level = confList[j].Minlevel;
                    if (row_i_level > row_j_level)
                    {
                        var row_tmp = confList[i];
                        confList[i] = confList[j];
                        confList[j] = row_tmp;
                    }
                }
            }
            // currMinLevel holds the lowest Minlevel above the role level, and currAcId holds the
            // activity Id taken last, so rows that repeat that Id right after it are dropped.
            int currMinLevel = -1;
            int currAcId = -1;
            //需要补充的活动
            for (int i = 0; i < confList.Count; i++)
            {
                var confItem = confList[i];
                // Rows whose level the role already meets are not candidates.
                if (GameGlobal.Data.roleData.Level >= confItem.Minlevel)
                {
                    continue;
                }
                if (currMinLevel == -1)
                {
                    currMinLevel = confItem.Minlevel;
                }
                // Only rows at the first unreachable level are kept. With role level 30 and sorted
                // Minlevel values 20, 35, 35 and 40, the 20 row is passed over, currMinLevel
                // becomes 35, both 35 rows are checked and the 40 row is skipped.
                if (confItem.Minlevel > currMinLevel)
                {
                    continue;
                }
                var configId = confItem.NO;
                var activityId = confItem.Id;
                if (currAcId == activityId)
                {
                    continue;
                }
                currAcId = activityId;
                // dataList is searched backwards for a match on config NO or on activity Id; break
                // leaves j at the match, so j >= 0 means the activity already has server data.
                int j = dataList.Count - 1;
                for (; j >= 0; j--)
                {
                    if (dataList[j].ID == configId)
                    {
                        //已经有这个数据
                        break;
                    }
                    var tempAcItem = DataTableManager.Get<ConfigActivity>().dict[dataList[j].ID];
                    if (tempAcItem != null && tempAcItem.Id == activityId)
                    {
                        //已经有这个数据
                        break;
                    }
                }
                if (j >= 0)
                {
                    //有这个数据，跳过，无需补充
                    continue;
                }
                needShowItems.Add(confItem);
            }
        }
        Sequence clickSequence = DOTween.Sequence();
        for (int i = 0; i < needShowItems.Count; i++)
        {
            // Items come from m_ItemList by index. Missing items are created and added to the
            // pool.
            ActivityScheduleListItem item = i < m_ItemList.Count ? m_ItemList[i] : CreatePooledItem();
            item.transform.SetParent(m_Items.transform, false);
            item.transform.localScale = new Vector3(1, 0f, 1);
            // Each item's grow starts 0.03 seconds after the previous one: the sequence adds an
            // interval and then a callback that tweens the scale from y 0 to 1 over 0.3 seconds,
            // so the fifth item starts at 0.15 seconds.
            clickSequence.AppendInterval(0.03f);
            clickSequence.AppendCallback(() =>
            {
                item.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
            });
            item.gameObject.SetActive(true);
            item.OnClick = this.ItemsSelectionChanged;
            // Here m_index is the position in needShowItems.
            item.m_index = i;
            item.ActivityXml = needShowItems[i];
            // RefreshUnOpen is used instead of RefreshByID because these rows have no server
            // entry.
            item.RefreshUnOpen();
            item.DPSelectedItem = (s, e) => { DPSelectedItem.Invoke(item, e); };
        }
        bool isShow = m_Items.childCount > 6 ? true : false;
        StopCoroutine("WaitTime");
        StartCoroutine(WaitTime(isShow));
    }


    /// <summary>
    /// 初始化显示项（按时间排序）
    /// </summary>
    /// <param name="dataList"></param>
    private void InitDataBySoLo(List<TodayCandoData> dataList)
    {
        // Unlike the type 1 path, matching items go straight into m_Items with the grow animation,
        // and no tab bar is built.
        while (m_Items.childCount > 0)
        {
            Transform tempChildTransform = m_Items.GetChild(0);
            tempChildTransform.SetParent(this.transform);
            tempChildTransform.gameObject.SetActive(false);
        }

        Sequence clickSequence = DOTween.Sequence();
        if (null != dataList)
        {
            TodayCandoData data = null;
            int cnt = 0;
            for (int i = 0, imax = dataList.Count; i < imax; i++)
            {
                data = dataList[i];
                if (data.ID <= 0) continue;
                ActivityItemData itemData = DataTableManager.Get<ConfigActivity>().dict[data.ID];
                if (itemData.Type1.Contains(m_ActivityMainType)
                        )
                {
                    // The pool slot is chosen by match count, and nothing is trimmed here, so
                    // pooled items past the last match stay hidden outside the container.
                    ActivityScheduleListItem item = cnt < m_ItemList.Count ? m_ItemList[cnt] : CreatePooledItem();
                    item.transform.SetParent(m_Items.transform, false);
                    item.transform.localScale = new Vector3(1, 0f, 1);
                    clickSequence.AppendInterval(0.03f);
                    clickSequence.AppendCallback(() =>
                    {
                        item.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
                    });
                    item.gameObject.SetActive(true);
                    item.OnClick = this.ItemsSelectionChanged;
                    item.m_index = i;
                    item.ActivityXml = itemData;
                    // Each item is refreshed at once with its own server data, not in a second
                    // pass.
                    item.RefreshByID(data);
                    item.DPSelectedItem = (s, e) => { DPSelectedItem.Invoke(item, e); };
                    cnt++;
                }
            }
        }
        bool isShow = m_Items.childCount > 6 ? true : false;
        StopCoroutine("WaitTime");
        StartCoroutine(WaitTime(isShow));
    }

    /// <summary>
    /// The first call builds an item with GlobalMethod.NEW, keeps it as prefab and also uses it as
    /// a list item; later calls clone it under m_Items. Unity's null check treats a destroyed
    /// object as null, so if the prefab item is destroyed while the pool is trimmed, the next call
    /// builds a new one. Every created item is appended to m_ItemList.
    /// </summary>
    private ActivityScheduleListItem CreatePooledItem()
    {
        ActivityScheduleListItem item;
        if (prefab == null)
        {
            prefab = GlobalMethod.NEW<ActivityScheduleListItem>(null);
            item = prefab;
            item.transform.SetParent(m_Items.transform, false);
        }
        else
        {
            item = Instantiate(prefab.gameObject, m_Items.transform).GetComponent<ActivityScheduleListItem>();
        }
        m_ItemList.Add(item);
        return item;
    }

    /// <summary>
    /// 初始化标签
    /// </summary>
    private void InitTabBtn()
    {
        // Reuses existing tab buttons by index and creates only the missing ones. Surplus buttons
        // from a longer earlier tab set stay in place but are hidden.
        for (int i = 0, imax = TabTypeList.Count; i < imax; i++)
        {
            TabBtnTop _itemScript = null;
            if (i < n_TabItemList.Count)
            {
                _itemScript = n_TabItemList[i];
            }
            else
            {
                // New buttons are added as children of m_ListTabBtn in list order, and SetBtnStat
                // relies on that order when it looks up a button by child index.
                _itemScript = GlobalMethod.NEW<TabBtnTop>(null);
                GameUtility.AddChild(m_ListTabBtn.gameObject, _itemScript.gameObject, false);
                n_TabItemList.Add(_itemScript);
            }
            int activityViceType = TabTypeList[i];
            string key = ActivityScheduleView.GetTabBtnText((int)EnumViewType.ActivityScheduleView, activityViceType);
            _itemScript.m_index = i;
            _itemScript.m_ActivityViceType = activityViceType;
            _itemScript.m_txt.text = GameGlobal.GetLang(key);
            // Assigning onClick replaces the handler, so a reused button does not gain a second
            // one.
            EventTriggerListener.Get(_itemScript.gameObject).onClick = this.TabBtnSelectChange;
            _itemScript.gameObject.SetActive(true);
        }
        for (int i = TabTypeList.Count; i < n_TabItemList.Count; i++)
        {
            n_TabItemList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 改变标签
    /// </summary>
    /// <param name="sender"></param>
    private void TabBtnSelectChange(GameObject sender)
    {
        TabBtnTop _itemScript = sender.GetComponent<TabBtnTop>();
        // Switching tabs moves the scroll content back to x 7, y 0.
        ItemsParent.localPosition = new Vector3(7, 0, 0);
        SetTabBtnIndex(_itemScript.m_index, _itemScript.m_ActivityViceType);
    }

    /// <summary>
    /// 显示对应标签的活动项
    /// </summary>
    /// <param name="nIndex"></param>
    private void SetTabBtnIndex(int nIndex, int m_ActivityViceType)
    {
        // Selecting the tab that is already selected does nothing.
        if (m_curItemIndex == nIndex)
        {
            return;
        }
        while (m_Items.childCount > 0)
        {
            Transform tempChildTransform = m_Items.GetChild(0);
            tempChildTransform.SetParent(this.transform);
            tempChildTransform.gameObject.SetActive(false);
        }

        List<GameObject> itemShow = new List<GameObject>();
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            ActivityScheduleListItem item = m_ItemList[i];
            // A tab whose type equals ActivityViceType.All shows every pooled item; any other tab
            // shows the items whose Type2 lists that tab's type.
            if (TabTypeList[nIndex] == (int)ActivityViceType.All || item.Type2.Contains(TabTypeList[nIndex]))
            {
                // Items whose m_spState object is inactive are added at once, and the rest are
                // collected and appended afterwards, so items with an active m_spState end up at
                // the bottom of the list.
                if (!item.m_spState.gameObject.activeSelf)
                {
                    item.transform.SetParent(m_Items.transform, false);
                }
                else
                {
                    itemShow.Add(item.gameObject);
                }
                item.transform.localPosition = Vector2.zero;
                item.transform.localScale = Vector3.one;
                item.OnClick = this.ItemsSelectionChanged;
                // m_index becomes the pool index here and replaces the dataList index set in
                // InitData.
                item.m_index = i;
            }
        }
        for (int i = 0, imax = itemShow.Count; i < imax; i++)
        {
            itemShow[i].transform.SetParent(m_Items.transform, false);
        }
        Sequence clickSequence = DOTween.Sequence();
        // Every child of the container, hidden until now, gets the staggered grow animation and is
        // shown.
        for (int i = 0; i < m_Items.transform.childCount; i++)
        {
            Transform item = m_Items.transform.GetChild(i);
            item.transform.localScale = new Vector3(1, 0f, 1);
            clickSequence.AppendInterval(0.03f);
            clickSequence.AppendCallback(() =>{
                item.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
            });
            item.gameObject.SetActive(true);
        }

        m_curItemIndex = nIndex;
        for (int i = 0, imax = TabTypeList.Count; i < imax; i++)
        {
            // Only the button at nIndex whose sub-type matches is marked selected; every other
            // button is cleared.
            if (i == nIndex && m_ActivityViceType == TabTypeList[i])
            {
                SetBtnStat(nIndex, true);
            }
            else
            {
                SetBtnStat(i, false);
            }
        }
        bool isShow = m_Items.childCount > 6 ? true : false;
        StopCoroutine("WaitTime");
        StartCoroutine(WaitTime(isShow));
    }

    /// <summary>
    /// 延时一帧显示背景框
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator WaitTime(bool isShow)
    {
        yield return null;
        img.SetActive(isShow);
    }

    private void SetBtnStat(int index, bool selected)
    {
        // The index is checked against the container's children, which include hidden surplus
        // buttons; the method returns quietly when the index is out of range or the child has no
        // TabBtnTop.
        if ((index < 0) || (index >= m_ListTabBtn.childCount))
            return;

        GameObject btnObj = m_ListTabBtn.GetChild(index).gameObject;
        if (btnObj == null)
            return;

        TabBtnTop btnScript = btnObj.GetComponent<TabBtnTop>();
        if (btnScript == null)
            return;

        btnScript.OnSelActivity(selected);
    }

    /// <summary>
    /// 点击活动项
    /// </summary>
    /// <param name="item"></param>
    private void ItemsSelectionChanged(ActivityScheduleListItem item)
    {
        // The click sound plays even for a null item; the event then carries IDType 100, ID 0 and
        // the item as sender.
        GlobalMethod.PlayUISound("ui_4", "ui");
        if (null == item)
            return;
        DPSelectedItem(item, new DPSelectedItemEventArgs() { IDType = 100, ID = 0 });
    }


    /// <summary>
    /// 定时器
    /// </summary>
    private void StopTimer()
    {
        // Clearing Tick, stopping the timer and dropping the reference lets StartTimer create a
        // new timer later.
        if (Timer != null)
        {
            Timer.Tick = null;
            Timer.Stop();
            Timer = null;
        }
    }

    private void StartTimer()
    {
        if (Timer != null)
            return;
        Timer = new NKTimer("ActivitySchedule_Timer");
        Timer.Interval = TimeSpan.FromSeconds(1);
        Timer.Tick = new DispatcherTimerEventHandler(Timer_Tick);
        Timer.Start();
    }

    private void Timer_Tick(object sender, object e)
    {
        // Every pooled item is updated each second, including hidden ones outside the container.
        for (int i = 0, imax = m_ItemList.Count; i < imax; i++)
        {
            m_ItemList[i].UpdateState();
        }
    }

    /// <summary>
    /// 获取项数.
    /// </summary>
    /// <returns></returns>
    public int ItemCnt()
    {
        return m_ItemList.Count;
    }

    private void OnDestroy()
    {
        StopTimer();
    }

    /// <summary>
    /// Returns the earliest window start later than now, or null if there is none; entries that do
    /// not split into exactly two parts on ';' are ignored. Times are compared as strings, which
    /// follows clock order for zero-padded HH:MM. Example: at 10:30 with windows 09:00;10:00,
    /// 12:00;13:00 and 18:00;19:00 it returns 12:00, and at 19:30 it returns null.
    /// </summary>
    public static string GetNextStartTime(string now, string[] windows)
    {
        string next = null;
        for (int i = 0; i < windows.Length; i++)
        {
            string[] window = windows[i].Split(';');
            if (window.Length == 2 && now.CompareTo(window[0]) < 0 && (next == null || window[0].CompareTo(next) < 0))
            {
                next = window[0];
            }
        }
        return next;
    }

    /// <summary>
    /// 获取活动项状态
    /// </summary>
    /// <param name="candoData"></param> 活动数据
    /// ActivityState.Available = 0; // 可进行状态
    /// ActivityState.Unstart = 1;   // 未开始状态
    /// ActivityState.OutOfDate = 2; // 已过期状态（玩家等级未达到）【废弃，策划说不要再出现了这种状态了；没删除是怕其他程序逻辑出错】
    /// ActivityState.UsedUp = 3;    // 已结束状态（当前不在活动开始和结束时间内）
    /// ActivityState.Finished = 4;   // 挑战次数用完
    /// <returns></returns>
    public int GetActivityItemState(TodayCandoData candoData)
    {
        int state = -1;
        ActivityItemData itemData = DataTableManager.Get<ConfigActivity>().dict[candoData.ID];
        // A missing config row counts as available.
        if (null == itemData)
        {
            return (int)ActivityState.Available;
        }

        //历史累计次数，用光状态，则返回挑战次数用完状态
        int max_times = itemData.Times2;
        // A Times2 of 0 turns this check off. Otherwise Finished is returned when LeftCount
        // reaches both MaxCount and Times2, unless the server state is 1.
        if (max_times != 0)
        {
            if (candoData.LeftCount >= candoData.MaxCount && candoData.LeftCount >= max_times)
            {
                if (candoData.state != 1)
                {
                    state = (int)ActivityState.Finished;
                    return state;
                }
            }
        }

        bool isInOpenDay = false;
        DateTime correctTime = TimeManager.GetCorrectDateTime();
        //周几开放
        int day = (int)(TimeManager.GetCorrectDateTime().DayOfWeek);
        string curWeek = ActivityScheduleView.WeekStr[day];
        string dateTimeHHMM = string.Empty;

        switch (curWeek)
        {
            case "Mon":
                dateTimeHHMM = itemData.Mon;
                break;
            case "Tue":
                dateTimeHHMM = itemData.Tue;
                break;
            case "Wed":
                dateTimeHHMM = itemData.Wed;
                break;
            case "Thu":
                dateTimeHHMM = itemData.Thu;
                break;
            case "Fri":
                dateTimeHHMM = itemData.Fri;
                break;
            case "Sat":
                dateTimeHHMM = itemData.Sat;
                break;
            case "Sun":
                dateTimeHHMM = itemData.Sun;
                break;
        }

        string leftTime = null;
        // An empty field for today leaves leftTime null and isInOpenDay false, which leads to
        // UsedUp below.
        if (!string.IsNullOrEmpty(dateTimeHHMM))
        {
            // The day's field lists windows separated by '|', each written as start;end.
            string[] str_split = dateTimeHHMM.Split('|');
            if (str_split.Length > 0)
            {
                // The time is zero-padded so that string comparisons against window times follow
                // clock order.
                string n = string.Format("{0:D2}:{1:D2}", correctTime.Hour, correctTime.Minute);
                if (ActivityScheduleView.GetIsInTime(n, str_split))
                {
                    leftTime = null;
                    isInOpenDay = true;
                }
                else
                {
                    //还有剩余时间
                    string[] firstTime = str_split[0].Split(';');
                    string[] lastTime = str_split[str_split.Length - 1].Split(';');
                    if (firstTime.Length == 2 && lastTime.Length == 2)
                    {
                        // If the first window starts before the last one ends, all windows fall
                        // within one day. Before the start of a window still to come the state is
                        // Unstart, and after the last start the state is UsedUp.
                        if (firstTime[0].CompareTo(lastTime[1]) < 0)
                        {
                            //非跨越第二天
                            if (n.CompareTo(firstTime[0]) < 0)
                            {
                                //还没开始
                                leftTime = firstTime[0];
                                isInOpenDay = true;

                            }
                            else
                            {
                                //等待下一时段或已经结束
                                leftTime = GetNextStartTime(n, str_split);
                                // With windows 10:00;11:00|20:00;21:00, at 08:00 leftTime is 10:00
                                // and the state is Unstart. At 15:00 the next start is 20:00,
                                // which is also Unstart. At 22:00 no start remains, so isInOpenDay
                                // is false and the state is UsedUp.
                                isInOpenDay = leftTime != null;
                            }
                        }
                        else
                        {
                            //跨越第二天
                            leftTime = firstTime[0];
                            // When the first start is not before the last end, as in 22:00;02:00,
                            // any time outside the windows reports the first start, so the state
                            // is Unstart.
                            isInOpenDay = true;
                        }
                    }
                }
            }
        }
        // A server state of 1 skips both Unstart and UsedUp, so the item falls through to
        // Available.
        if (!string.IsNullOrEmpty(leftTime) && candoData.state != 1)
        {
            state = (int)ActivityState.Unstart;
            return state;
        }

        if (!isInOpenDay && candoData.state != 1)
        {
            state = (int)ActivityState.UsedUp;
            return state;
        }

        state = (int)ActivityState.Available;
        return state;
    }
}
