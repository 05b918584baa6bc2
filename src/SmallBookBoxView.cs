/*
 * Drives a two-panel screen that moves skill books between the player's bag (the right grid) and a
 * small book box (the left grid). Session role data is read into dictionaries keyed by slot index.
 * Cells are taken from PackItemPool and bound to click and double-click handlers, so clicks open
 * tips and double-clicks send single put-in or take-out requests, while buttons send bulk and tidy
 * requests. Refreshes come back through two subscribed events: one rebuilds both sides, or only
 * the left when its flag is true, and the other rebuilds only the left. A snapshot of the last bag
 * state lets the right grid redraw just the slots whose goods ID or count changed.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 小书盒面板对应的context
/// </summary>
public class SmallBookBoxContent : BaseContext
{
    /// <summary>
    /// Passes this view's UIType to the base context so the UI system opens SmallBookBoxView.
    /// </summary>
    public SmallBookBoxContent():base(UIType.SmallBookBoxView)
    {

    }
}
public class SmallBookBoxView : BaseView
{
    #region UI控件
    private Button Btn_Close;
    //左侧箱子
    private Transform _leftBookBoxRoot;
    //右侧箱子
    private Transform _rightBookBoxRoot;
    //整理按钮
    private Button _btnTidyBookBox;
    //取出按钮
    private Button _btnAllTakeOut;
    //放入按钮
    private Button _btnAllTakeIn;
    //整理按钮
    private Button _btnTidyPack;
    private GameObject _PackItem;
    /// <summary>
    /// Number of left cells built while the highest box index stays below 20.
    /// </summary>
    private int maxGridNum = 25;
    private int loadMaxCount = 24;
    #endregion

    #region private parameter
    /// <summary>
    /// Left grid cells in slot order, so list position equals the box index each cell shows.
    /// </summary>
    private List<PackItem> m_LeftBookBoxList = new List<PackItem>();
    private List<PackItem> m_RightWarehouseList = new List<PackItem>();
    /// <summary>
    /// Right grid cells. List position equals bag index, which StopCommonCd and
    /// refreshRightBookBoxOnly2 rely on.
    /// </summary>
    private List<PackItem> m_ItemList = new List<PackItem>();
    //玩家身上物品(右侧箱子)  GoodsDataList
    private Dictionary<int, GoodsData> goodsDicInBag = new Dictionary<int, GoodsData>();
    //玩家背包中物品(左侧箱子) BookPackList
    private Dictionary<int, GoodsData> goodsDicInBookBox = new Dictionary<int, GoodsData>();
    /// <summary>
    /// Highest BagIndex seen in the box. SetBookBoxItem only raises it, so the left grid never
    /// shrinks while this view lives.
    /// </summary>
    private int maxPackIndex = 0;
    /// <summary>
    /// Minimum number of seconds between two bag tidy requests.
    /// </summary>
    private int packTidyDelta = 3;
    /// <summary>
    /// Static, so the tidy throttle holds across closing and reopening this view.
    /// </summary>
    private static long lastTidyTime;
    #endregion

    #region 
    //当前已选物品
    private PackItem _secPackitem;
    #endregion 

    private List<long> secActionCache = new List<long>();
    #region private module
    /// <summary>
    /// Last seen goods per bag slot, kept between refreshes so SetItemDic can tell which slots
    /// changed.
    /// </summary>
    private Dictionary<int, GoodsData> bagOldData = new Dictionary<int, GoodsData>();
    /// <summary>
    /// Bag slots found changed by the latest SetItemDic. refreshRightBookBoxOnly2 reads this to
    /// redraw only those cells.
    /// </summary>
    private List<int> changs = new List<int>();
    private List<int> removeID = new List<int>();
    #endregion
    private Action<GameObject> secPack;
    /// <summary>
    /// Resolves fixed child paths under BG. A renamed node makes Find return null and the following
    /// GetComponent call throw. The cell template comes from a shared holder and is loaded from
    /// View/PackItem only when that holder has none.
    /// </summary>
    private void Awake()
    {
        Btn_Close = this.transform.Find("BG/Btn_Close").GetComponent<Button>();
        _leftBookBoxRoot = this.transform.Find("BG/BookBoxLeft/Viewport/Content");
        _rightBookBoxRoot = this.transform.Find("BG/BookBoxRight/Viewport/Content");
        _btnTidyPack = this.transform.Find("BG/Btn_TidyPack").GetComponent<Button>();
        _btnTidyBookBox = this.transform.Find("BG/Btn_TidyBookBox").GetComponent<Button>();
        _btnAllTakeIn = this.transform.Find("BG/Btn_AllPutIn").GetComponent<Button>();
        _btnAllTakeOut = this.transform.Find("BG/Btn_AllTakeOut").GetComponent<Button>();
        _PackItem = NKSporeMgr.Instance.m_packViewObj;
        if (null == _PackItem)
        {
            _PackItem = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/PackItem", null, false);
        }
    }
    /// <summary>
    /// EVE_RefreshBookBoxPage passes a bool to RefreshWearhousePage, while EVE_RefreshSmallBookPage
    /// refreshes only the left grid.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        _btnTidyPack.onClick.AddListener(BtnTidyPackCallBack);
        _btnTidyBookBox.onClick.AddListener(BtnTidyBookBoxCallBack);
        _btnAllTakeIn.onClick.AddListener(BtnAllTakeInCallBack);
        _btnAllTakeOut.onClick.AddListener(BtnAllTakeOutCallBack);

        Btn_Close.onClick.AddListener(() =>
        {
            UISystem.Pop(UIType.SmallBookBoxView, true);
        });
        MonoEventManager.Subscribe<bool>(gameObject, TeldeRia.Common.EvnetSystem.LogicEventName.EVE_RefreshBookBoxPage, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, RefreshWearhousePage);
        MonoEventManager.Subscribe(gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_RefreshSmallBookPage, RefreshLeftSmallBookOnly);
    }
    private void BtnTidyPackCallBack()
    {
        GlobalMethod.PlayUISound("ui_5","ui");
        // Local time is divided by 1000 to compare in seconds. With the last tidy at 100 and now
        // 102, delta 2 is under 3, so a hint is shown and no request is sent.
        var timeNow = TeldeRia.Util.TimeManager.GetCorrectLocalTime() / 1000;
        var delta = timeNow - lastTidyTime;
        if (delta < packTidyDelta)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("背包整理过快，请歇会"));
            return;
        }
        lastTidyTime = timeNow;
        StopCommonCd();
        GameNetworkManager.SpriteResetBag();
    }
    /// <summary>
    /// For each goods ID under cooldown, finds the bag GoodsData entries with that ID that also sit
    /// in goodsDicInBag, then stops the countdown on the matching right cell. Returns early when
    /// the bag dictionary is empty or the role has no cooldown record.
    /// </summary>
    private void StopCommonCd()
    {
        if (goodsDicInBag.Count == 0)
        {
            return;
        }
        var roleGoodCD = TeldeRia.Common.RoleGoodCoolDownMgr.Mgr.GetRoleCoolDown();
        if (null == roleGoodCD)
        {
            return;
        }
        var dict = roleGoodCD.GoodsCoolDownDict;
        var timeNow = TeldeRia.Util.TimeManager.GetCorrectLocalTime();
        foreach (var item in dict)
        {
            int keyInBag;
            var result = GlobalMethod.GetGoodsDatasByID(item.Key);
            for (int p = 0; p < result.Count; p++)
            {
                // FirstOrDefault yields key 0 when no slot holds this GoodsData. The next check
                // re-reads slot 0 and only proceeds if that slot really holds it.
                keyInBag = goodsDicInBag.FirstOrDefault(q => q.Value == result[p]).Key;
                if (goodsDicInBag.ContainsKey(keyInBag) && goodsDicInBag[keyInBag] == result[p])
                {
                    // The bag index doubles as the cell index. This guard covers a right grid that
                    // has not been built yet or has fewer cells.
                    if (keyInBag >= 0 && keyInBag < m_ItemList.Count)
                    {
                        PackItem p1 = m_ItemList[keyInBag];
                        p1.StopCountTime();
                    }
                }
            }
        }
    }
    private void BtnTidyBookBoxCallBack()
    {
        GameNetworkManager.SendResetBookCase();
    }
    private void BtnAllTakeInCallBack()
    {
        GameNetworkManager.SendOperationBookCase(1);
    }
    private void BtnAllTakeOutCallBack()
    {
        GameNetworkManager.SendOperationBookCase(2);
    }
    /// <summary>
    /// 退出gameobject
    /// </summary>
    /// <param name="context"></param>
    public override void OnExit(BaseContext context)
    {
        // Leaving the view stops countdowns and clears the highlight, so no cell stays selected
        // when the view returns.
        base.OnExit(context);
        StopCommonCd();
        unSecItem();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Only right grid cells are handed back to the pool here.
        PackItemPool.Instance.RecycleCells(m_ItemList);
    }
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // Returning to the view redraws only the left grid, and the bag side keeps its current
        // cells.
        RefreshLeftSmallBookOnly(TeldeRia.Common.EvnetSystem.LogicEventType.EVE_RefreshSmallBookPage, null);
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Entering passes false, so both grids are rebuilt from session data.
        RefreshWearhousePage(false);
    }
    /// <summary>
    /// The box dictionary and left grid are always rebuilt. With reset true, the bag dictionary,
    /// the change list and the right grid keep their current state.
    /// </summary>
    private void RefreshWearhousePage(bool reset)
    {
        SetBookBoxItem();
        if (!reset)
        {
            SetItemDic();
            refreshRightBookBoxOnly2();
        }
        RefreshLeftBookBoxOnly();
    }
    private void RefreshLeftSmallBookOnly(TeldeRia.Common.EvnetSystem.LogicEventType e, object[] t)
    {
        SetBookBoxItem();
        RefreshLeftBookBoxOnly();
    }
    /// <summary>
    /// On first use, fills the grid up to GlobalMethod.MaxBagGridNum cells from the pool.
    /// Afterwards it only updates cells listed in changs. Lock state is set on every cell in both
    /// paths, so a change in the role's BagNum shows even when no goods changed. The highlight is
    /// cleared first so it does not stay on a cell whose goods are replaced.
    /// </summary>
    private void refreshRightBookBoxOnly2()
    {
        unSecItem();
        if (m_ItemList.Count < GlobalMethod.MaxBagGridNum)
        {
            for (int i = m_ItemList.Count; i < GlobalMethod.MaxBagGridNum; i++)
            {
                var obj = PackItemPool.Instance.GetPackItem();
                obj.gameObject.SetActive(true);
                obj.transform.SetParent(_rightBookBoxRoot, false);
                obj.transform.localScale = Vector3.one;
                obj.name = "item" + i;
                obj.transform.SetAsLastSibling();
                PackItem item = obj.GetComponent<PackItem>();
                item._packItemType = PackItemType.SmallBookBoxRight;
                item.SecMask = CheckedInPackItem.Unchecked;
                m_ItemList.Add(item);
                RegisterItemClick(item);
                if (goodsDicInBag.ContainsKey(i))
                {
                    item.GoodInfo = goodsDicInBag[i];
                    // m_ItemList[i] is the cell just added, because the list held exactly i cells
                    // before Add.
                    SetEventWareHouse(m_ItemList[i], false);
                }
                else
                {
                    item.GoodInfo = null;
                }
                SetUnLockState(i);
            }
        }
        else
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                SetUnLockState(i);
                // Cells whose slot did not change keep their goods and double-click handlers.
                if (!changs.Contains(i))
                {
                    continue;
                }
                m_ItemList[i]._packItemType = PackItemType.SmallBookBoxRight;
                m_ItemList[i].SecMask = CheckedInPackItem.Unchecked;
                //再设置物品
                if (goodsDicInBag.ContainsKey(i))
                {
                    m_ItemList[i].GoodInfo = goodsDicInBag[i];
                    SetEventWareHouse(m_ItemList[i], false);
                }
                else
                {
                    m_ItemList[i].GoodInfo = null;
                }
            }
        }
    }

    private void SetUnLockState(int index)
    {
        // Slots below the role's BagNum are usable. With BagNum 40, index 39 is unlocked and index
        // 40 is locked.
        if (index < TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.roleData.BagNum)
            m_ItemList[index].UnLockState = PackItemUnlockState.Unlock;
        else
            m_ItemList[index].UnLockState = PackItemUnlockState.Lock;
    }

    /// <summary>
    /// Sizes the left grid from maxPackIndex, creating cells from the pool when more are needed,
    /// then fills every cell from goodsDicInBookBox. Cells are never removed, so a grid that grew
    /// stays at that size.
    /// </summary>
    private void RefreshLeftBookBoxOnly()
    {
        if (maxPackIndex < 20)
        {
            if (m_LeftBookBoxList.Count < maxGridNum)
            {
                for (int i = m_LeftBookBoxList.Count; i < maxGridNum; i++)
                {
                    var obj = PackItemPool.Instance.GetPackItem();
                    obj.transform.SetParent(_leftBookBoxRoot, false);
                    obj.transform.localScale = Vector3.one;
                    obj.name = "item" + i;
                    obj.transform.SetAsLastSibling();
                    PackItem item = obj.GetComponent<PackItem>();
                    item._packItemType = PackItemType.InSmallBookBox;
                    item.UnLockState = PackItemUnlockState.Unlock;
                    m_LeftBookBoxList.Add(item);
                    RegisterItemClick(item);
                    item.GoodInfo = GetGoodsDataInBookBox(i);
                    if (item.GoodInfo != null)
                    {
                        SetEventWareHouse(m_LeftBookBoxList[i], true);
                    }
                }
            }
            // This is also true right after the loop above, so newly made cells are filled a
            // second time along with the older ones.
            if (m_LeftBookBoxList.Count == maxGridNum)
            {
                for (int i = 0; i < m_LeftBookBoxList.Count; i++)
                {
                    m_LeftBookBoxList[i].GoodInfo = GetGoodsDataInBookBox(i);
                    if (m_LeftBookBoxList[i].GoodInfo != null)
                    {
                        SetEventWareHouse(m_LeftBookBoxList[i], true);
                    }
                }
            }
        }
        if (maxPackIndex >= 20)
        {
            // Rows hold 5 cells, and the grid gets the row of maxPackIndex plus one empty row,
            // which works out to (maxPackIndex / 5 + 2) * 5 cells. For 20: 21/5+1 = 5 with
            // remainder 1, giving (5+1)*5 = 30. For 24: 25/5+1 = 6 with remainder 0, giving 6*5 =
            // 30. For 25: 6 with remainder 1, giving 35.
            int totalPackPageNum = (maxPackIndex + 1) / 5 + 1;
            int BookBoxHavePageNum = (maxPackIndex + 1) % 5;
            if (BookBoxHavePageNum > 0)
            {
                totalPackPageNum = (totalPackPageNum + 1) * 5;
            }
            else
            {
                totalPackPageNum *= 5;
            }
            // When the grid already has at least that many cells, existing cells are only
            // refilled.
            if (totalPackPageNum > m_LeftBookBoxList.Count)
            {
                for (int i = 0; i < m_LeftBookBoxList.Count; i++)
                {
                    PackItem item = m_LeftBookBoxList[i].GetComponent<PackItem>();
                    item.GoodInfo = GetGoodsDataInBookBox(i);
                    if (item.GoodInfo != null)
                    {
                        SetEventWareHouse(m_LeftBookBoxList[i], true);
                    }

                }
                // New cells continue from the current count, so list index i matches box index i.
                for (int i = m_LeftBookBoxList.Count; i < totalPackPageNum; i++)
                {
                    var obj = PackItemPool.Instance.GetPackItem();
                    obj.transform.SetParent(_leftBookBoxRoot, false);
                    obj.transform.localScale = Vector3.one;
                    obj.name = "item" + i;
                    obj.transform.SetAsLastSibling();
                    PackItem item = obj.GetComponent<PackItem>();
                    item._packItemType = PackItemType.InSmallBookBox;
                    item.UnLockState = PackItemUnlockState.Unlock;
                    m_LeftBookBoxList.Add(item);
                    RegisterItemClick(item);
                    item.GoodInfo = GetGoodsDataInBookBox(i);
                    if (item.GoodInfo != null)
                    {
                        SetEventWareHouse(m_LeftBookBoxList[i], true);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_LeftBookBoxList.Count; i++)
                {
                    m_LeftBookBoxList[i].GoodInfo = GetGoodsDataInBookBox(i);
                    if (m_LeftBookBoxList[i].GoodInfo != null)
                    {
                        SetEventWareHouse(m_LeftBookBoxList[i], true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns null for an empty box slot, which callers use to skip binding a double-click
    /// handler.
    /// </summary>
    private GoodsData GetGoodsDataInBookBox(int index)
    {
        GoodsData goodsData = null;
        if (goodsDicInBookBox.ContainsKey(index))
        {
            goodsData = goodsDicInBookBox[index];
        }
        return goodsData;
    }
    #region 处理商品的操作
    /// <summary>
    /// Adds to the cell's ClickItem event, so this is called once per cell when the cell is
    /// created. A second call would run the click handler twice for that cell.
    /// </summary>
    private void RegisterItemClick(PackItem sender)
    {
        //将点击事件  绑定到对应的事件上
        sender.ClickItem += this.clickItemInPackView;
    }
    /// <summary>
    /// 物品点击事件
    /// </summary>
    /// <param name="arg"></param>
    private void clickItemInPackView(PackItem sender)
    {
        // Only the two cell types built by this view are handled. After the side-specific action,
        // the clicked cell becomes the single highlighted one, whether or not it holds goods.
        switch (sender._packItemType)
        {
            case PackItemType.InSmallBookBox:
                {
                    clickSmallBookBox(sender);
                    setSecItem(sender);
                }
                break;
            case PackItemType.SmallBookBoxRight:
                {
                    clickSmallBookBoxRight(sender);
                    setSecItem(sender);
                }
                break;
        }
    }
    //右侧箱子被点击
    private void clickSmallBookBoxRight(PackItem sender)
    {
        // secPack is an optional hook that receives the clicked cell's GameObject.
        if (secPack != null)
        {
            secPack(sender.gameObject);
        }
        if (sender.GoodInfo != null)
        {
            // Skill books get tips for the bag side. Other goods get tips without buttons, at a
            // fixed offset and with m_IsSwallow off.
            if (CanStoreSmallBookBox(sender))
            {
                TipsData tipData = new TipsData(sender.GoodInfo, TipsSender.SmallBookBoxRight);
                UISystem.Push(new TipsContext(tipData));
            }
            else
            {
                TipsData tipData = new TipsData(sender.GoodInfo, TipsSender.CommonNoBtn);
                tipData.m_OverridePos = new Vector3(-140, -6, 0);
                tipData.m_IsSwallow = false;
                UISystem.Push(new TipsContext(tipData));
            }
        }
    }
    //左侧箱子被点击
    private void clickSmallBookBox(PackItem sender)
    {
        if (secPack != null)
        {
            secPack(sender.gameObject);
        }
        if (sender.GoodInfo != null)
        {
            // Only the four skill card categories open box tips, and anything else in the box
            // shows a hint instead. Empty cells get nothing beyond the selection made by the
            // caller.
            if (sender.GoodCellNode.Categoriy == (int)GoodsCategory.OccupationSkillCard
                || sender.GoodCellNode.Categoriy == (int)GoodsCategory.ElementSkillCard
                || sender.GoodCellNode.Categoriy == (int)GoodsCategory.RecoverHPSkillCard
                || sender.GoodCellNode.Categoriy == (int)GoodsCategory.RecoverSPSkillCard)
            {
                TipsData tipData = new TipsData(sender.GoodInfo, TipsSender.SmallBookBox);
                UISystem.Push(new TipsContext(tipData));
            }
            else
            {
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("只有普通技能书可以放入小书箱中"));
            }
        }
    }

    /// <summary>
    /// Checks the same four categories as the left click and double-click handlers. A null cell
    /// returns false. It is called only for cells that hold goods.
    /// </summary>
    private bool CanStoreSmallBookBox(PackItem packItem)
    {
        if (packItem == null) 
        {
            return false;
        }
        //内容是技能书 就拿出去
        if(packItem.GoodCellNode.Categoriy == (int)GoodsCategory.OccupationSkillCard
            || packItem.GoodCellNode.Categoriy == (int)GoodsCategory.ElementSkillCard
            || packItem.GoodCellNode.Categoriy == (int)GoodsCategory.RecoverHPSkillCard
            || packItem.GoodCellNode.Categoriy == (int)GoodsCategory.RecoverSPSkillCard)
        {
            return true;
        }
        return false;
    }
    #endregion


    #region 处理商品信息
    /// <summary>
    /// 设置小书盒中物品(左侧箱子)
    /// </summary>
    private void SetBookBoxItem()
    {
        // Rebuilds the box dictionary keyed by each item's BagIndex, and when two items share an
        // index the later one wins. maxPackIndex is raised to the highest index seen.
        goodsDicInBookBox.Clear();
        if (TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.roleData.BookPackList != null)
        {
            List<GoodsData> goodsDatas = TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.roleData.BookPackList;
            if (goodsDatas == null)
                return;

            for (int i = 0; i < goodsDatas.Count; i++)
            {
                int index = goodsDatas[i].BagIndex;
                if (index > maxPackIndex) maxPackIndex = index;
                if (!goodsDicInBookBox.ContainsKey(index))
                {
                    goodsDicInBookBox.Add(index, new GoodsData());
                }
                goodsDicInBookBox[index] = goodsDatas[i];
            }
        }
    }
    /// <summary>
    /// 设置玩家背包物品(右侧箱子)
    /// </summary>
    private void SetItemDic()
    {
        // Rebuilds goodsDicInBag from session goods that are in the bag and not in use. Every slot
        // whose goods ID or count differs from the snapshot in bagOldData is recorded in changs.
        // For example, if slot 3 held goods 100 with count 2 and now has count 1, slot 3 is added
        // to changs and its snapshot is replaced.
        changs.Clear();
        removeID.Clear();
        goodsDicInBag.Clear();
        var bagtmp = TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
        if (bagtmp == null)
            return;
        foreach (var data in bagtmp)
        {
            if (data.Site == (int)PlayerDataEnum.ST_BAG && data.Using <= 0)
            {
                goodsDicInBag[data.BagIndex] = data;
                if (bagOldData.ContainsKey(data.BagIndex) &&
                    bagOldData[data.BagIndex].GoodsID == data.GoodsID &&
                    bagOldData[data.BagIndex].GCount == data.GCount)
                {
                    continue;
                }
                changs.Add(data.BagIndex);
                // The snapshot stores data.Clone() rather than the session object.
                bagOldData[data.BagIndex] = data.Clone();
            }
        }
        // Emptied slots are searched for only when the snapshot has more entries than the bag now
        // has. Each one found is marked changed so its cell gets cleared.
        if (bagOldData.Count > goodsDicInBag.Count)
        {
            foreach (var item in bagOldData)
            {
                if (!goodsDicInBag.ContainsKey(item.Value.BagIndex))
                {
                    changs.Add(item.Value.BagIndex);
                    removeID.Add(item.Value.BagIndex);
                }
            }
        }
        // Removal runs after the loop because a Dictionary can't be changed while it is being
        // enumerated.
        for (var p = 0; p < removeID.Count; p++)
        {
            bagOldData.Remove(removeID[p]);
        }
    }
    private void checkUnSecItem(PackItem packItem)
    {
        if (_secPackitem == packItem)
        {
            unSecItem();
        }
    }
    /// <summary>
    /// At most one cell is highlighted, and _secPackitem tracks it.
    /// </summary>
    private void unSecItem()
    {
        if (_secPackitem == null) return;
        _secPackitem.SetSecState(false);
        _secPackitem = null;
    }
    private void setSecItem(PackItem packItem)
    {
        unSecItem();
        if (packItem == null) return;
        _secPackitem = packItem;
        packItem.SetSecState(true);
    }

    #endregion 处理商品信息


    #region 左侧小书盒取出放入

    /// <summary>
    /// Assigns the double-click handler rather than adding to it, so re-binding on each refresh
    /// replaces the old one. isInPut true marks a box cell whose double-click takes the item out.
    /// false marks a bag cell whose double-click puts a skill book in, or shows a hint for other
    /// goods, checking the category the cell holds at click time.
    /// </summary>
    private void SetEventWareHouse(PackItem houseItem, bool isInPut)
    {
        if (!isInPut)
        {
            //放入小书盒
            houseItem.DoubleClickItem = new ClickPackItemEventHandler((PackItem n) => {
                if (houseItem.GoodCellNode.Categoriy == (int)GoodsCategory.OccupationSkillCard
                    || houseItem.GoodCellNode.Categoriy == (int)GoodsCategory.ElementSkillCard
                    || houseItem.GoodCellNode.Categoriy == (int)GoodsCategory.RecoverHPSkillCard
                    || houseItem.GoodCellNode.Categoriy == (int)GoodsCategory.RecoverSPSkillCard)
                {
                    SendSmallBookBoxInput(houseItem);
                }
                else 
                { 
                    HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("只有普通技能书可以放入小书箱中！"));
                }
            });
        }
        else
        {
            //取出小书盒
            houseItem.DoubleClickItem = new ClickPackItemEventHandler((PackItem n) => { SendSmallBookBoxOutPut(houseItem); });
        }
    }
    /// <summary>
    /// 快速放入小书盒
    /// </summary>
    /// <param name="packItem"></param>
    private void SendSmallBookBoxInput(PackItem packItem)
    {
        if (packItem.GoodInfo == null)
        {
            return;
        }
        BookCaseSingOpearData bookCaseSingOpearData = new BookCaseSingOpearData();
        bookCaseSingOpearData.RoleID = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        // OpearType 1 puts the item with this database Id into the box; the put-all button sends
        // the same code. Empty cells send nothing.
        bookCaseSingOpearData.OpearType = 1;
        bookCaseSingOpearData.dbId = packItem.GoodInfo.Id;//物品ID
        GameNetworkManager.SendOperationBookSingleCase(bookCaseSingOpearData);
    }
    /// <summary>
    /// 快速从小书盒拿出
    /// </summary>
    /// <param name="packItem"></param>
    private void SendSmallBookBoxOutPut(PackItem packItem)
    {
        if (packItem.GoodInfo == null)
        {
            return;
        }
        BookCaseSingOpearData bookCaseSingOpearData = new BookCaseSingOpearData();
        bookCaseSingOpearData.RoleID = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        // OpearType 2 takes the item out. The highlight is cleared after sending, which the put-in
        // path does not do.
        bookCaseSingOpearData.OpearType = 2;
        bookCaseSingOpearData.dbId = packItem.GoodInfo.Id;//物品ID
        GameNetworkManager.SendOperationBookSingleCase(bookCaseSingOpearData);
        unSecItem();
    }

    #endregion
}
