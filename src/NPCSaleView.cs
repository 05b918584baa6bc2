/*
 * Drives an NPC exchange shop panel that borrows its widgets from a CommonShopView on the same
 * object and lists the goods of one NPC sale entry. Awake caches the shared widgets, StartEx
 * subscribes HandleGoodClick to the refresh event and loads the sale table, and each OnEnter
 * copies the chosen sale entry, moves goods tied to current tasks or freight orders within the
 * list, then fills rows one per frame through a coroutine. Clicking a row raises an event from
 * NPCsaleClick that comes back to HandleGoodClick, which refreshes the detail panel, the quantity
 * and cost fields, and rebinds the buy, add, subtract and keyboard buttons to that good. Quantity
 * limits and costs live in shared fields, so curGoodPrice must be set before GetCurGoodCount is
 * called.
 */
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine.Events;
using System.Linq;
using TeldeRia.Client.Module.GUI;

/// <summary>
/// Keeps one row per goods entry under leftPanel and reuses those children across visits; rows are
/// named by goods ID, and SetGoodState depends on that naming.
/// </summary>
public class NPCSaleView : BaseView
{
    /// <summary>
    /// Copied from the entry's needMask; when true, only the selected row shows the task marker,
    /// whether or not it is a task good.
    /// </summary>
    private bool hideMask;
    private Transform keyBroadPage;
    private Transform coinPage;

    private Transform leftPanel;
    private GameObject saleItem;

    private Button ipt_Bun;
    private Button btn_Buy;
    private Button btn_Close;
    private Button btn_Sub;
    private Button btn_Add;
    private Button gotoShop;

    private Image img_Good;
    private Image img_Cost;
    private Image img_Own;

    private Text equipExplain;
    private Text equipLevel;
    private Text equipName;
    private Text txt_Cost;
    private Text txt_Own;

    private Text ipf_Count;

    /// <summary>
    /// Indexed by GoodNode.ToOccupation in GetBackGoodInfoExplain, so any value other than -1 must
    /// fall in 0 to 3.
    /// </summary>
    private readonly string[] OccupationNames = { "荒古圣体", "先天道体", "梵天战体", "太上仙体" };

    private CommonShopView commonobj;
    public static bool IsTaskGoodFirst = true;


    /// <summary>
    /// Reused across visits; OnEnter overwrites its fields each time an entry is opened.
    /// </summary>
    private NPCSaleData originalData;
    /// <summary>
    /// Set to the first row's node while rows are built; it is the selection used when no target
    /// good is given.
    /// </summary>
    private GoodNode firstGood;
    /// <summary>
    /// Unit price of the selected good; GetCurGoodCount divides by it, so it has to be set before
    /// that call.
    /// </summary>
    private long curGoodPrice;
    private long gridNum;
    /// <summary>
    /// Upper bound for the Add button; every assignment in this class keeps it at least 1, which
    /// the modulo in SubButtonClick depends on.
    /// </summary>
    private long maxNumber;
    /// <summary>
    /// Starting quantity from the entry; SetPurchaseInfo shows it once and then resets it to 1.
    /// </summary>
    private int needCount;



    /// <summary>
    /// Replaced by the config table in StartEx; OnEnter does nothing more than the base call when
    /// the requested sale id is not in it.
    /// </summary>
    private Dictionary<int, NPCSaleData> SaleDic = new Dictionary<int, NPCSaleData>();

    private Transform CoinPoint;
    private SkeletonGraphic skeGraphic;


    /// <summary>
    /// Created on first use by SetKeyBorad and kept afterwards.
    /// </summary>
    private NumberKeyboardUI keyBoard;
    /// <summary>
    /// The good whose quantity the keyboard edits; SetValueChange reads it when the keyboard
    /// reports a value.
    /// </summary>
    private GoodNode curSetValue;
    /// <summary>
    /// Goods tied to current tasks or freight orders; rows for these show the task marker, and the
    /// first one becomes the default selection.
    /// </summary>
    private List<GoodNode> TaskGoods = new List<GoodNode>();

    /// <summary>
    /// Points at originalData after a successful OnEnter; the empty instance here only serves until
    /// then.
    /// </summary>
    private NPCSaleData saleData = new NPCSaleData();

    //基本的数据是有的
    private void Awake()
    {
        // Every widget comes from the CommonShopView on this same GameObject, so that component
        // has to be present before Awake runs.
        commonobj = transform.GetComponent<CommonShopView>();
        leftPanel = commonobj._itemGrid;
        saleItem = commonobj._shopItem;
        keyBroadPage = commonobj.m_KeyboardParent;
        btn_Close = commonobj.btn_closeShop;
        btn_Buy = commonobj.btn_buyShopItem;
        btn_Sub = commonobj.btn_reduceForShop;
        btn_Add = commonobj.btn_plusForShop;
        gotoShop = commonobj.gotoShop;
        gotoShop.gameObject.SetActive(true);
        img_Good = commonobj.rightGoodIcon;
        img_Cost = commonobj.priceicon;
        img_Own = commonobj.ownpriceicon;
        equipExplain = commonobj._rightShopGoodsDes;
        equipLevel = commonobj._rightShopGoodsLv;
        equipName = commonobj._rightShopGoodsName;
        txt_Cost = commonobj._totalPrice;
        txt_Own = commonobj._ownJifen;
        ipf_Count = commonobj._numToBuy;
        commonobj._rightShopGoodsNum.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses a single tab under the child named TabGroup: built from the template the first time and
    /// reused afterwards, with its listeners cleared first so switching it on runs no earlier
    /// handler.
    /// </summary>
    private void RefreshBasicIcon()
    {
        commonobj.txt_title.text = GameGlobal.GetLang(saleData.Description);
        commonobj.buy_text.text = GameGlobal.GetLang("兑换");
        GameObject shopTabItem;
        if (transform.Find("TabGroup").childCount == 0)
        {
            shopTabItem = Instantiate(commonobj._ShopTabItem);
            shopTabItem.transform.SetParent(transform.Find("TabGroup"));
            shopTabItem.transform.localPosition = Vector3.zero;
            shopTabItem.transform.localScale = Vector3.one;
        }
        else
            shopTabItem = transform.Find("TabGroup").GetChild(0).gameObject;

        Toggle togtitem = shopTabItem.GetComponent<Toggle>();
        togtitem.onValueChanged.RemoveAllListeners();
        shopTabItem.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(saleData.Description);
        shopTabItem.SetActive(true);
        togtitem.isOn = true;
    }

    /// <summary>
    /// OnEnter finds nothing in SaleDic until this has run, because the dictionary starts empty and
    /// is filled here.
    /// </summary>
    public override void StartEx()
    {
        // Clicks published by NPCsaleClick arrive here carrying the row's good node.
        MonoEventManager.Subscribe<GoodNode>(gameObject, LogicEventName.EVE_RefreshNPCShop, LogicEventName.GROUP_UI, HandleGoodClick);
        SaleDic = DataTableManager.Get<ConfigNPCSaleList>().SaleDic;
       
        gotoShop.onClick.RemoveAllListeners();
        gotoShop.onClick.AddListener(() =>
        {
            UISystem.Push(new ShopRechargeContext(ShopTabType.crystal, 10026), false);
        });

        btn_Close.onClick.RemoveAllListeners();
        // The sound plays on pointer down, while the view is popped on the completed click.
        EventTriggerListener.Get(btn_Close.gameObject).onDown = (o) => { GlobalMethod.PlayUISound("ui_8", "ui"); };
        btn_Close.onClick.AddListener(() =>
        {
            UISystem.Pop(UIType.NPCSaleView, true);
        });
    }

    /// <summary>
    /// An id missing from SaleDic returns right after the base call and leaves the rows from the
    /// previous visit as they were.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        NPCSalePos si = (NPCSalePos)context.ViewType.Data;
        if (SaleDic.ContainsKey(si.NPCSaleid))
        {
            if (originalData == null)
            {
                originalData = new NPCSaleData();
            }
            // Fields are copied into the reused originalData, and goodInfos is cleared and
            // refilled rather than assigned, so the reordering below works on this object's own
            // list.
            originalData.ID = SaleDic[si.NPCSaleid].ID;
            originalData.SaleType = SaleDic[si.NPCSaleid].SaleType;
            originalData.npcCode = SaleDic[si.NPCSaleid].npcCode;
            originalData.mapCode = SaleDic[si.NPCSaleid].mapCode;
            originalData.Description = SaleDic[si.NPCSaleid].Description;
            originalData.NpcMapcode = SaleDic[si.NPCSaleid].NpcMapcode;
            originalData.Items = SaleDic[si.NPCSaleid].Items;
            if (originalData.goodInfos == null)
            {
                originalData.goodInfos = new List<GoodNode>();
            }
            originalData.goodInfos.Clear();
            originalData.goodInfos.AddRange(SaleDic[si.NPCSaleid].goodInfos);
            saleData = originalData; 
        }
        else
        {
            return;
        }
        needCount = si.count;
        hideMask = si.needMask;
        // Runs before the target is picked, because it fills TaskGoods and reorders
        // saleData.goodInfos, and both feed the choice below.
        GetTaskSaleGoodInfo();
        GoodNode finalset = null;
        // An explicit good in the entry wins; otherwise the first task good; if there is none the
        // target stays null and SetNPCSaleInfo selects the first row.
        if (si.Goodid == null)
        {
            if (TaskGoods.Count > 0)
                finalset = TaskGoods[0];
            else
                finalset = si.Goodid;
        }
        else
            finalset = si.Goodid;
        // Hides every existing row; SetNPCSaleInfo turns back on only as many as there are goods,
        // so extra rows left from a longer list stay hidden.
        ResetAliveGoodsCount();
           
        GetBackMoneySprite();
        // The coroutine runs up to its first yield right here, so the first row and its selection
        // are set before the title and tab are refreshed below.
        StartCoroutine(SetNPCSaleInfo(finalset));
        
        RefreshBasicIcon();
        commonobj.dragHelper.Refresh();
    }

    private void SetSpineEnterState()
    {
        if (skeGraphic != null)
        {
            skeGraphic.Play(true);
        }
    }

    public override void PreExit()
    {
        base.PreExit();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    /// <summary>
    /// 获取当前任务要购买道具的信息
    /// </summary>
    private void GetTaskSaleGoodInfo()
    {
        if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.TaskDataList==null||GameGlobal.Data.roleData.TaskDataList.Count == 0)
        {
            return;
        }
        TaskGoods.Clear();
        foreach (TaskData taskData in GameGlobal.Data.roleData.TaskDataList)
        {
            TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskData.DoingTaskID);
            if (taskNode != null && taskNode.TaskClass == 14 && taskNode.TargetType1 == 15)
            {
                if (taskNode.TargetNPC1 == 9999)
                {
                    // A single good matched by ID is moved to the front of the list.
                    GoodNode gn = saleData.goodInfos.Find(q => q.ID == taskNode.FallPercent1[0]);
                    if (gn != null)
                    {
                        TaskGoods.Add(gn);
                        saleData.goodInfos.Remove(gn);
                        saleData.goodInfos.Insert(0, gn);
                    }
                }
                else
                {
                    // Walking backwards keeps the indices valid while matches are removed; every
                    // good in the category is collected.
                    for (int i = saleData.goodInfos.Count - 1; i >= 0; i--)
                    {
                        if (saleData.goodInfos[i].Categoriy == taskNode.FallPercent1[0])
                        {
                            GoodNode g = saleData.goodInfos[i];
                            TaskGoods.Add(g);
                            saleData.goodInfos.Remove(g);
                        }
                    }
                    // This sorts the whole accumulated TaskGoods, including entries added by
                    // earlier tasks, and then moves all of them to the front. Each item is removed
                    // before it is reinserted, so it appears only once in goodInfos.
                    TaskGoods = TaskGoods.OrderBy(x => x.NpcSaleId).ToList();
                    // Inserting from last to first at index 0 leaves the front in sorted order:
                    // sorted A, B, C end up as A, B, C followed by the rest.
                    for (int i = TaskGoods.Count - 1; i >= 0; i--)
                    {
                        saleData.goodInfos.Remove(TaskGoods[i]);
                        saleData.goodInfos.Insert(0, TaskGoods[i]);
                    }
                }
               
            }
        }
      
        // Freight orders are handled after the task loop; a matched good is recorded in TaskGoods,
        // and Remove followed by Add places the node looked up in ConfigGoods at the end of the
        // list, after the task goods at the front.
        if (GameGlobal.Data.freightTaskClientData!=null && GameGlobal.Data.freightTaskClientData.frightID > 0)
        {
            List<CurrentOrderClientData> cell = GameGlobal.Data.freightTaskClientData.currentPresent;
      
            for (int i = 0; i < cell.Count; i++)
            {
              
                // Only goods this NPC actually sells are considered.
                if (saleData.goodInfos.Exists(q => q.ID == cell[i].goodsID))
                {
                    GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(cell[i].goodsID);
                    TaskGoods.Add(gn);
                    saleData.goodInfos.Remove(gn);
                    saleData.goodInfos.Add(gn);  
                }
            }
        }
    }

    /// <summary>
    /// Works on a copy of goodInfos, so moving the target to the front does not change saleData's
    /// order; a target with no matching ID leaves the list as it is.
    /// </summary>
    private IEnumerator SetNPCSaleInfo(GoodNode target)
    {
        List<GoodNode> goodsInfo = new List<GoodNode>();
        goodsInfo.AddRange(saleData.goodInfos);
        GoodNode findGoodNode = null;
        if (target != null)
        {
            foreach (var item in goodsInfo)
            {
                if (item.ID == target.ID)
                {
                    findGoodNode = item;
                }
            }
            if (findGoodNode != null)
            {
                goodsInfo.Remove(findGoodNode);
                goodsInfo.Insert(0, findGoodNode);
            }
        }
        int arrayCount = goodsInfo.Count;
        // i and j always advance together; j indexes existing children, which are reused before
        // any new row is instantiated.
        for (int i = 0, j = 0; i < arrayCount; i++, j++)
        {
            Transform goodItem = null;
            if (j < leftPanel.childCount)
            {
                goodItem = leftPanel.GetChild(j);
            }
            else
            {
                GameObject good = Instantiate(saleItem);
                goodItem = good.transform;
                good.name = goodsInfo[i].ID.ToString();
                goodItem.SetParent(leftPanel);
                goodItem.SetAsLastSibling();
                goodItem.localPosition = Vector3.zero;
                goodItem.localScale = Vector3.one;
            }
            goodItem.gameObject.SetActive(true);
            if (i == 0)
            {
                firstGood = goodsInfo[0];
            }
            // With no target the first row's node is selected, so the first row fills the detail
            // panel.
            GoodNode gn = (target != null) ? target : firstGood;
            SetGoodData(goodItem, goodsInfo[i], gn);
            // Yielding spreads row setup over frames: a list of 30 goods takes 30 frames to fill.
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// A node whose Description is null is ignored.
    /// </summary>
    private void HandleGoodClick(GoodNode goodNode)
    {
        if (goodNode.Description == null)
        {
            return;
        }
        // The price is set before GetCurGoodCount, which divides by curGoodPrice; a result of 0 is
        // raised to 1 so one unit can still be chosen.
        curGoodPrice = goodNode.salegold;
        maxNumber = GetCurGoodCount(goodNode);
        maxNumber = maxNumber > 0 ? maxNumber : 1;
        SetGoodState(goodNode);

        LoadGoodInfo(goodNode);

        SetPurchaseInfo(goodNode);

        ChangeValueByAddOrSub(goodNode);
    }

    /// <summary>
    /// Does nothing when the entry has no goods list.
    /// </summary>
    private void ResetAliveGoodsCount()
    {
        if (saleData.goodInfos == null)
        {
            return;
        }
        foreach (Transform trans in leftPanel)
        {
            trans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Relies on every row under leftPanel being named with an integer goods ID, as SetNPCSaleInfo
    /// and SetGoodData name them; int.Parse throws on any other name.
    /// </summary>
    private void SetGoodState(GoodNode goodNode)
    {
        foreach (Transform good in leftPanel)
        {
            int id = int.Parse(good.name);
            Toggle toggle = good.transform.GetComponent<Toggle>();
            if (id == goodNode.ID)
            {
                toggle.isOn = true;
            }
            else
            {
                toggle.isOn = false;
            }
        }
    }

    /// <summary>
    /// Fills one row and, when its node equals gn under ==, also fills the detail panel, quantity
    /// and cost and rebinds the buttons, the same steps HandleGoodClick takes on a click.
    /// </summary>
    private void SetGoodData(Transform saleItem, GoodNode goodInfo,GoodNode gn)
    {
        var temp = goodInfo;
        saleItem.name = temp.ID.ToString();
        Text title = saleItem.Find("Title").GetComponent<Text>();
        Text price = saleItem.Find("Price").GetComponent<Text>();
        Text level = saleItem.Find("LV").GetComponent<Text>();
        Image icon = saleItem.Find("GoodIcon").GetComponent<Image>();
        Image image_jinbi = saleItem.Find("jinbi").GetComponent<Image>();
       
        GameObject taskUI = saleItem.Find("TaskUI").gameObject;

        Text XiangouText = saleItem.Find("XiangouText").GetComponent<Text>();
        XiangouText.gameObject.SetActive(false);

        // Without hideMask each task good shows the marker; with it, the marker is set further
        // down, on for the selected row and off for the rest.
        if(!hideMask)
        taskUI.SetActive(TaskGoods.Contains(goodInfo));
        string nameAndTitle = string.Format("<color=#{0}>{1}</color>", temp.GoodsColor, GameGlobal.GetLang(temp.Title));
        title.text = nameAndTitle;
        int salegold = temp.salegold;
        price.text = salegold.ToString();
        // needLevel is read with int.Parse here, so it must be numeric; LoadGoodInfo uses TryParse
        // instead.
        int needlevel = int.Parse(temp.needLevel);
        int curlevel = GameGlobal.Data.roleData.Level;
        string editlevel;
        // Red level text marks a good above the player's level, for example needLevel 30 at level
        // 25.
        if (curlevel < needlevel)
        {
            editlevel = string.Format("<color=#ed4343>Lv.{0}</color>", temp.needLevel);
        }
        else
        {
            editlevel = string.Format("Lv.{0}", temp.needLevel);
        }
       
        level.text = editlevel;
        GlobalMethod.AsynLoadSprite(icon, "goods", temp.IconCode, false);
        PlayerInfo.GetCoinIconSprite(image_jinbi, PlayerInfo.Type.Money1);
       

        // The click component is added once per row and kept; its node is replaced each time the
        // row is refilled.
        NPCsaleClick clickComponent = saleItem.GetComponent<NPCsaleClick>();
        if (clickComponent == null)
        {
            clickComponent = saleItem.gameObject.AddComponent<NPCsaleClick>();
        }
        
        clickComponent.theGoodData = temp;
        Toggle toggle = clickComponent.transform.GetComponent<Toggle>();

        if (temp == gn)
        {
            if (hideMask)
            {
                taskUI.SetActive(hideMask);
            }
          
            toggle.isOn = true;
            LoadGoodInfo(gn);
            
            // Same order as in HandleGoodClick: the price is stored before the affordable count is
            // computed.
            curGoodPrice = gn.salegold;
            maxNumber = GetCurGoodCount(gn);
            maxNumber = maxNumber > 0 ? maxNumber : 1;
            SetPurchaseInfo(gn);
            ChangeValueByAddOrSub(gn);
        }
        else
        {
            toggle.isOn = false;
            if (hideMask)
            {
                taskUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns without changes when role data or the node is missing; an empty IconCode is logged,
    /// but the sprite load is still attempted.
    /// </summary>
    private void LoadGoodInfo(GoodNode goodNode)
    {
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
        {
            return;
        }
        if (goodNode == null)
        {
            return;
        }
        if (string.Empty == goodNode.IconCode)
        {
            Debug.LogError("++Error++LoadGoodInfo++ goodNode.IconCode=null ");
        }
        GlobalMethod.AsynLoadSprite(img_Good, "goods", goodNode.IconCode);


        if (equipName != null)
        {
            equipName.text = string.Format("<color=#{0}>{1}</color>", goodNode.GoodsColor, GameGlobal.GetLang(goodNode.Title));
        }

        int needlevel = 0;
        // A non-numeric needLevel leaves needlevel at 0, which never turns the level red.
        int.TryParse(goodNode.needLevel, out needlevel);
        int curlevel = GameGlobal.Data.roleData.Level;
        string editlevel;
        if (curlevel < needlevel)
        {
            editlevel = string.Format("<color=#ed4343>Lv.{0}</color>", goodNode.needLevel);
        }
        else
        {
            editlevel = string.Format("Lv.{0}", goodNode.needLevel);
        }
        if (equipLevel != null)
        {
            equipLevel.text = editlevel;
        }


        string goodinfoexplain = string.Empty;

        goodinfoexplain = GetBackGoodInfoExplain(goodNode);

        if (equipExplain != null)
        {
            equipExplain.text = GameGlobal.GetLang(goodinfoexplain);
        }
    }

    /// <summary>
    /// The entry's starting count is shown only on the first call after OnEnter, because needCount
    /// is reset to 1 right after; later selections start at 1.
    /// </summary>
    private void SetPurchaseInfo(GoodNode goodNode)
    {
        ipf_Count.text = needCount.ToString();
        needCount = 1;
        btn_Sub.interactable = needCount == 1 ? false : true;
        PlayerInfo.GetCoinIconSprite(img_Cost, PlayerInfo.Type.Money1);
        PlayerInfo.GetCoinIconSprite(img_Own, PlayerInfo.Type.Money1);


        int tempValue = 0;
        // The cost comes from the displayed count: a count of 5 at salegold 20 gives 100.
        int.TryParse(ipf_Count.text, out tempValue);
        curGoodPrice = goodNode.salegold;
        long theCountValue = curGoodPrice * tempValue;

        txt_Cost.text = GlobalMethod.ChangeNumColor(theCountValue);

        long theOwnValue = GlobalMethod.StrToLong(GetBackOwnNumber());
        // Owned funds turn red when they do not cover the cost.
        txt_Own.text = theCountValue <= theOwnValue ? GlobalMethod.ChangeNumColor(theOwnValue) : GlobalMethod.ChangeStrColor(theOwnValue.ToString(), "ff0000");

        // Rebinding with the current node leaves one buy handler, for the selected good.
        btn_Buy.onClick.RemoveAllListeners();
        btn_Buy.onClick.AddListener(() => ButtonBuy(goodNode));
    }

    /// <summary>
    /// Replaces the listeners on the amount, add and subtract buttons so each captures the node
    /// that is selected now.
    /// </summary>
    private void ChangeValueByAddOrSub(GoodNode goodNode)
    {
        ipt_Bun = commonobj.btn_BuyAmountVal;
        ipt_Bun.onClick.RemoveAllListeners();
        ipt_Bun.onClick.AddListener(() => SetKeyBorad(goodNode));
        btn_Add.onClick.RemoveAllListeners();
        btn_Add.onClick.AddListener(() => AddButtonClick(goodNode));
        btn_Sub.onClick.RemoveAllListeners();
        btn_Sub.onClick.AddListener(() => SubButtonClick(goodNode));
    }

    /// <summary>
    /// Adds one and clamps to the range 1 to maxNumber: a count of 3 with maxNumber 3 stays 3. Add
    /// is turned off once the count equals the affordable count recomputed by GetCurGoodCount.
    /// </summary>
    private void AddButtonClick(GoodNode goodNode)
    {
        long tempNumber = int.Parse(ipf_Count.text);
        int  singelValue = goodNode.salegold;
        long theGridNum = maxNumber;
        tempNumber++;
        if (tempNumber > theGridNum)
        {
            tempNumber = theGridNum;
        }
        if (tempNumber <= 0)
        {
            tempNumber = 1;
        }
        long theCount = tempNumber * singelValue;
        txt_Cost.text = GlobalMethod.ChangeNumColor(theCount);
        ipf_Count.text = tempNumber.ToString();
        GetBackGridNumber(goodNode);
        btn_Sub.interactable = tempNumber == 1 ? false : true;
        long curGoodNumber = GetCurGoodCount(goodNode);
        curGoodNumber = curGoodNumber > 0 ? curGoodNumber : 1;
        btn_Add.interactable = tempNumber == curGoodNumber ? false : true;
    }

    /// <summary>
    /// Subtracts one, takes the result modulo maxNumber, then raises it to at least 1: a count of 4
    /// with maxNumber 10 gives 3, and a count of 1 gives 0, shown as 1.
    /// </summary>
    private void SubButtonClick(GoodNode goodNode)
    {
        long tempNumber = int.Parse(ipf_Count.text);
        int singelValue = goodNode.salegold;
        long theGridNum = maxNumber;
        tempNumber--;
        tempNumber %= theGridNum;
        if (tempNumber <= 0)
        {
            tempNumber = 1;
        }
        long theCount = tempNumber * singelValue;
        txt_Cost.text = GlobalMethod.ChangeNumColor(theCount);
        ipf_Count.text = tempNumber.ToString();
        btn_Sub.interactable = tempNumber == 1 ? false : true;
        btn_Add.interactable = tempNumber == maxNumber ? false : true;
    }

    /// <summary>
    /// Compares the displayed cost with the funds from GetBackOwnNumber; if they cover it the
    /// request is sent, otherwise the shortfall is checked against Money2 alone. Example: cost 100,
    /// owned 60, shortfall 40, and Money2 of 50 opens the confirm dialog for 40.
    /// </summary>
    private void ButtonBuy(GoodNode goodNode)
    {
        GlobalMethod.PlayUISound("ui_9", "ui");
        if (string.IsNullOrEmpty(txt_Cost.text) || string.IsNullOrEmpty(ipf_Count.text))
        {
            return;
        }
        long sourceCost = GlobalMethod.StrToLong(txt_Cost.text);
        long sourceMoney = GlobalMethod.StrToLong(GetBackOwnNumber());
        long result = sourceMoney - sourceCost;
        int theCount = int.Parse(ipf_Count.text);
        if (result >= 0)
        {
            GameNetworkManager.SpriteBuyNPCShopGood(goodNode.ID, theCount, saleData.SaleType);
        }
        if (result < 0)
        {
            long value = GlobalMethod.StrToLong(PlayerInfo.GetStr(PlayerInfo.Type.Money2));
            result = -result;
            if (value >= result)
            {
                SetSecondPageInfo(result,goodNode.ID,theCount);
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
            }
        }
    }

    /// <summary>
    /// Remembers the node for SetValueChange and opens the keyboard bound to ipf_Count, limited to
    /// the range 0 to the affordable count.
    /// </summary>
    private void SetKeyBorad(GoodNode goodNum)
    {
        curSetValue = goodNum;
        if (keyBoard == null)
        {
            keyBoard = UIUtility.AddNumberKeyboard(keyBroadPage);
        }
        gridNum = GetBackGridNumber(goodNum);
        keyBoard.OpenKeyboardUI(0, gridNum, (value) =>
        {
            SetValueChange(value);
        } , this.ipf_Count);
    }

    /// <summary>
    /// Clamps the entered value to the range 1 to the affordable count, recomputes the cost from
    /// curGoodPrice, and stores the value as maxNumber, so Add afterwards stays at or below what
    /// was typed.
    /// </summary>
    private void SetValueChange(long number)
    {
        long curGoodNumber = GetCurGoodCount(curSetValue);
        curGoodNumber = (curGoodNumber > 0) ? curGoodNumber : 1;
        if (number > curGoodNumber)
        {
            number = curGoodNumber;
        }
        if (number <= 0)
        {
            number = 1;
        }
        long singelValue = curGoodPrice;
        long result = number * singelValue;
        txt_Cost.text = GlobalMethod.ChangeNumColor(result);
        ipf_Count.text = number.ToString();
        maxNumber = number;
        btn_Add.interactable = (number < curGoodNumber) ? true : false;
        btn_Sub.interactable = (number > 1) ? true : false;
    }

    /// <summary>
    /// Capped at 999. When GridNum is 1 the limit is GlobalMethod.GetBackRemainPack(); otherwise
    /// Money1 plus Money2 divided by curGoodPrice, not by the node's own price. Example: 5000 at
    /// price 40 gives 125; 100000 at price 10 gives 10000, capped to 999; a price of 0 or less
    /// gives 1.
    /// </summary>
    private long GetCurGoodCount(GoodNode goodNode)
    {
        long number = 0;
        if (goodNode.GridNum == 1)
        {
            number = GlobalMethod.GetBackRemainPack();
        }
        else
        {
            long selfMoney = PlayerInfo.GetLong(PlayerInfo.Type.Money2) + PlayerInfo.GetLong(PlayerInfo.Type.Money1);
            if (curGoodPrice <= 0)
            {
                number = 1;
            }
            else
            {
                number = (selfMoney) / curGoodPrice;
            }
        }
        number = number <= 999 ? number : 999;
        return number;
    }
  
    /// <summary>
    /// The message shows the shortfall; option 2 sends the same buy request as a direct purchase,
    /// and option 1 only logs.
    /// </summary>
    private void SetSecondPageInfo(long theNumber, int goodid, int theCount)
    {
        string text = string.Format(GameGlobal.GetLang("绑金不足，是否使用{0}金币继续购买"), theNumber);
        string[] selectContent = new string[] { TeldeRia.Common.Data.GameGlobal.GetLang("取消"), TeldeRia.Common.Data.GameGlobal.GetLang("确定") };
        HintMsgView.ShowMessageBox(TeldeRia.Common.Data.GameGlobal.GetLang("提示"), text, selectContent, (select) =>
        {
            switch (select)
            {
                case 1:
                    NKDebugTool.Log("取消");
                    break;
                case 2:
                    GameNetworkManager.SpriteBuyNPCShopGood(goodid, theCount, saleData.SaleType);
                    break;
                default:
                    break;
            }

        },
        "default");
    }

    /// <summary>
    /// 获取货币icon
    /// </summary>
    private void GetBackMoneySprite()
    {
        switch (saleData.SaleType)
        {
            case 1:
                break;
            case 8:
            case 120:
                break;
            case 13:
                break;
            case 14:
                break;
            case 20:
                break;
            case 30:
                break;
            case 90:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the same value as GetCurGoodCount for the node.
    /// </summary>
    private long GetBackGridNumber(GoodNode goodNode)
    {
        long number = 0;
        number = GetCurGoodCount(goodNode);
        return number;
    }

    /// <summary>
    /// SaleType 1 counts Money1 only, and 8 and 120 count Money1 plus Money2; every other type
    /// returns an empty string.
    /// </summary>
    private string GetBackOwnNumber()
    {
        string number = string.Empty;
        switch (saleData.SaleType)
        {
           
            case 1:
                number = PlayerInfo.GetStr(PlayerInfo.Type.Money1);
                break;
          
            case 8:
            case 120:
                {
                    number = (PlayerInfo.GetDouble(PlayerInfo.Type.Money1)+PlayerInfo.GetDouble(PlayerInfo.Type.Money2)).ToString();
                }
                break;
            case 13:
                break;
            case 14:
                break;
            case 20:
                break;
            case 30:
                break;
            case 90:
                break;
            default:
                break;
        }
        return number;
    }

    /// <summary>
    /// Builds the description in one of three forms by category: a type line with an occupation
    /// suffix, a type line alone for the second category group, or the plain description.
    /// </summary>
    private string GetBackGoodInfoExplain(GoodNode goodNode)
    {
        string explain = string.Empty;
        string describ = GameGlobal.GetLang(goodNode.Description);

        bool showTypeLine = goodNode.Categoriy == 11
                 || goodNode.Categoriy == 0
                 || goodNode.Categoriy == 1
                 || goodNode.Categoriy == 2
                 || goodNode.Categoriy == 4
                 || goodNode.Categoriy == 5
                 || goodNode.Categoriy == 6
                 || goodNode.Categoriy == 23
                 || goodNode.Categoriy == 24;   //品类


        bool canChenHao = goodNode.Categoriy == 180
                        || goodNode.Categoriy == 181
                        || goodNode.Categoriy == 182
                        ||goodNode.Categoriy == 50;//称号类型

        if (showTypeLine)
        {
            explain = explain + GameGlobal.GetLang("类型") + "\t" + GameGlobal.GetLang(DataTableManager.Get<ConfigGoodsTypeinto>().GetGoodsTypeintoByCategoriy(goodNode.Categoriy).goodsname);
            // -1 marks a good for every occupation; an occupation other than the player's is shown
            // in red.
            if (goodNode.ToOccupation == -1)
            {
                explain += GameGlobal.GetLang("(通用)");
            }
            else if (goodNode.ToOccupation == GameGlobal.Data.roleData.Occupation)
            {
                explain = explain + "(" + GameGlobal.GetLang(OccupationNames[goodNode.ToOccupation]) + ")";
            }
            else
            {
                explain = explain + "<color=#ed4343>" + "(" + GameGlobal.GetLang(OccupationNames[goodNode.ToOccupation]) + ")" + "</color>";
            }
            explain = explain + '\n' + describ;
        }
        else if(canChenHao)
        {
            explain = GameGlobal.GetLang("类型") + (string.Format("\t{0}\n{1}",GameGlobal.GetLang(DataTableManager.Get<ConfigGoodsTypeinto>().GetGoodsTypeintoByCategoriy(goodNode.Categoriy).goodsname), describ));
        }
        else
        {
            explain = describ;
        }
        // Turns literal backslash-r-backslash-n text in the description into real line breaks.
        return explain.Replace("\\r\\n", "\r\n");
    }
}


/// <summary>
/// Each row's click publishes its node on EVE_RefreshNPCShop; NPCSaleView subscribes to that event
/// in StartEx and handles it in HandleGoodClick.
/// </summary>
public class NPCsaleClick : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Holds an empty node until SetGoodData assigns the row's good.
    /// </summary>
    public GoodNode theGoodData = new GoodNode();
    public void OnPointerClick(PointerEventData eventData)
    {
        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshNPCShop, LogicEventName.GROUP_UI, new object[] { theGoodData });
    }
}
