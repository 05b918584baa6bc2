using System;
using System.Collections.Generic;
using System.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
 
public class LuckPackView : BaseView
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance, giving other code a static handle to
    /// this pack view.
    /// </summary>
    public static LuckPackView Instance;
    private Button CloseBtn;
    private Button GotoRecharge;
    private Text txt_time;
    private Text txt_originalPrice;
    private Text txt_presentPrice;
    private Text txt_profit;
    private Transform ListObj;
    private GameObject goodCell;
    /// <summary>
    /// Cached in setPack from the role data; supplies prices, currency symbol and recharge ID for
    /// the labels and the buy button.
    /// </summary>
    private LuckPackDataResponse luckPackData;
    private List<LuckPackItemData> luckPackItemList;
    private string rewardItem;
    /// <summary>
    /// Kept as a string so the click listener can hand it to GoToRecharge, which parses it back to
    /// an int for the recharge table lookup.
    /// </summary>
    private string RechargeID;
    /// <summary>
    /// Deadline read by the once-a-second tick; the tick scales its difference from the corrected
    /// local time by 0.001 to get seconds, so both values are treated as millisecond counts.
    /// </summary>
    private long endTicks;

	#region cycle

	private void Awake()
	{
        Instance = this;
		CloseBtn = transform.Find("Btn_Close").GetComponent<Button>();
        GotoRecharge = transform.Find("GotoRecharge").GetComponent<Button>();  
        txt_time = transform.Find("BG/LuckBg/time").GetComponent<Text>();
        txt_originalPrice = transform.Find("GotoRecharge/OriginalPrice").GetComponent<Text>();
        txt_presentPrice = transform.Find("GotoRecharge/PresentPrice").GetComponent<Text>();
        txt_profit = transform.Find("BG/LuckBg/profit_num").GetComponent<Text>();
        ListObj = transform.Find("BG/ListObj");
        goodCell = transform.Find("GoodIconItem").gameObject;

	    // The click sound plays on pointer down rather than on click, so it is heard before the
	    // view is popped.
	    EventTriggerListener.Get(CloseBtn.gameObject).onDown = o => GlobalMethod.PlayUISound("ui_8", "ui");

        CloseBtn.onClick.AddListener(() =>
        {
            UISystem.Pop(UIType.LuckPackView);
            // After closing, players inside an instance get a hint about where the pack can be
            // viewed again; the view is popped either way.
            if (MainUI_TopIconBox.Instance.isFubenOpen)
            {
                HintMsgView.Hint(GameGlobal.GetLang("可在非副本场景主界面查看"));
            }
        });
        // RechargeID is read when the button is clicked, not when the listener is added, so it
        // uses the value the latest setPack stored.
        GotoRecharge.onClick.AddListener(() => GoToRecharge(RechargeID));
        LanguagesManager.Instance.SetTextsInChildren(transform);
	    LanguagesManager.Instance.OnLoadSprite(transform.Find("BG/LuckBg").GetComponent<Image>(), "LuckPack", "tjhf-bt1", false);
	}
    /// <summary>
    /// Runs each time the view becomes active, so prices, item cells and the countdown are rebuilt
    /// from the current role data on every show.
    /// </summary>
    void OnEnable()
    {
        setPack();
    }

    #endregion

    /// <summary>
    /// 设置礼包界面
    /// </summary>
    public void setPack()
    {
        luckPackData = GameGlobal.Data.roleData.LuckPackData;
        LuckPackData pack = luckPackData.LuckPack;
        // Without a pack no timer starts and the labels, item list and RechargeID keep whatever
        // they held before.
        if (pack == null)
        {
            return;
        }
        // A new named timer is started on each call; it stops itself in LuckPackViewTick once this
        // view is destroyed or inactive.
        NKTimer time = new NKTimer("luckPackView");
        time.Interval = TimeSpan.FromSeconds(1);
        time.Tick = LuckPackViewTick;
        time.Start();
        int id = pack.PackID;
        endTicks = pack.EndTicks;
        luckPackItemList = pack.LuckPackItemDataList;
        float originalPrice = luckPackData.OriginalPrice;
        float presentPrice = luckPackData.PresentPrice;
        string CurrencySymbol = luckPackData.CurrencySymbol;
        // The profit label is the original price as a percentage of the present price, rounded up.
        // Example: 648 and 98 give 648 / 98 * 100 = 661.22, shown as "662%"; 30 and 6 give exactly
        // "500%".
        int profit = (int)Math.Ceiling(originalPrice / presentPrice * 100);
        txt_profit.text = profit + "%";
        txt_originalPrice.text = CurrencySymbol + originalPrice;
        txt_presentPrice.text = CurrencySymbol + presentPrice;
        RechargeID = luckPackData.RechargeID.ToString();
        InitItem();
    }

    /// <summary>
    /// 初始化礼包物品描述
    /// </summary>
    public void InitItem()
    {
        // Old cells are destroyed first so repeated setPack calls do not stack duplicate item
        // cells.
        UIUtility.DestroyAllChild(ListObj);
        if (luckPackItemList != null)
        {
            for (int i = 0; i < luckPackItemList.Count; i++)
            {
                GameObject itemG = null;
                // Each cell is a copy of the GoodIconItem template placed under ListObj; its child
                // names quality, goodsIcon, Yilingqu and Number must exist on the template.
                itemG = UIUtility.AddCell(goodCell, ListObj);
                Image qualityImage = itemG.transform.Find("quality").GetComponent<Image>();
                Image iconImage = itemG.transform.Find("goodsIcon").GetComponent<Image>();
                Image getedImage = itemG.transform.Find("Yilingqu").GetComponent<Image>();
                Text numText = itemG.transform.Find("Number").GetComponent<Text>();
                Button btn = itemG.GetComponent<Button>();

                int goodid = luckPackItemList[i].GoodsID;
                GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodid);
                // A goods ID missing from the goods config ends the whole method, so this item and
                // every later one get no configured cell.
                if (node == null)
                {
                    return;
                }
                GlobalMethod.GetQualityLine(node.QualityID, qualityImage);
                iconImage.LoadSprite("goods", node.IconCode.ToString());
                numText.text = luckPackItemList[i].GCount.ToString();
                // The claimed marker is always hidden here, since these cells only preview the
                // pack contents.
                getedImage.gameObject.SetActive(false);
                // goodid and containerid are declared inside the loop body, so each click closure
                // captures its own item's values rather than the last iteration's.
                long containerid = luckPackItemList[i].ActualNum;
                // Zero means no container value: the tooltip's dummy goods is built without the
                // extra argument; any other value is passed as the last argument of
                // GetDummyGoodsDataMu.
                if (containerid == 0)
                {
                    btn.onClick.AddListener(() =>
                    {
                        GlobalMethod.PlayUISound("ui_6", "ui");
                        GoodsData goods = GlobalMethod.GetDummyGoodsDataMu(goodid, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");
                        UISystem.Push(new TipsContext(new TipsData(goods, TipsSender.ShouChong)));
                    });
                }
                else
                {
                    btn.onClick.AddListener(() =>
                    {
                        GlobalMethod.PlayUISound("ui_6", "ui");
                        GoodsData goods = GlobalMethod.GetDummyGoodsDataMu(goodid, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", containerid);
                        UISystem.Push(new TipsContext(new TipsData(goods, TipsSender.ShouChong)));
                    });
                }
            }
        }
    }

    /// <summary>
    /// 跳转充值
    /// </summary>
    public void GoToRecharge(string rechargeID)
    {
        // Network calls go out in order: a process report, then IntoRecharge only when role data
        // exists, then the payment request.
        GameNetworkManager.GetProcessRealityData(12);
        GlobalMethod.PlayUISound("ui_3", "ui");
        if (GameGlobal.Data.roleData != null)
        {
            GameNetworkManager.IntoRecharge(GameGlobal.Data.roleData.RoleID);

        }
        // The recharge row is looked up by the parsed ID; when no row matches, no payment is
        // started.
        FundRecharge data = DataTableManager.Get<ConfigRechargeAndrid>().GetRechargeById(int.Parse(rechargeID));
        if (data != null)
        {
            SDKManager.Pay(data.ID);
        }
    }

    public void LuckPackViewTick(object sender, EventArgs args)
    {
        // this == null uses Unity's destroyed-object check, so a timer that outlives the view
        // disposes itself instead of writing to destroyed labels.
        if (this == null || !gameObject.activeSelf)
        {
            NKTimer ntimer = sender as NKTimer;
            ntimer.Dispose();
            return;
        }
        if (gameObject.activeSelf)
        {
            long correctLocalTimeTick = TimeManager.GetCorrectLocalTimeTick();
            // Example: 3,725,000 remaining gives 3725 seconds, shown as 01:02:05 (3725 / 3600 = 1,
            // 125 / 60 = 2, 3725 % 60 = 5).
            int time = (int)((endTicks - correctLocalTimeTick) * 0.001f);
            txt_time.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}:{1:D2}:{2:D2}"), time / 3600, (time % 3600) / 60, time % 60);
            // At zero or below the view pops itself; the timer is then disposed on the next tick
            // because the object is no longer active.
            if (time <= 0)
            {
                UISystem.Pop(UIType.LuckPackView);
            }
        }
    }
}

 public class LuckConvertView : BaseView
 {
     #region 组件

     private GameObject equipObj;
     private ScrollRect scroll;
     private Button closeBtn;
     private Button convertBtn;
     private Text hasTxt;
     private Text todayTxt;
     private Text canTxt;

     private GameObject crystalObj;
     private Text desTxt;
     private Text maxTxt;
     private Text inputTxt;
     private Button subBtn;
     private Button plusBtn;
     private Button canelBtn;
     private Button sureBtn;
     private Button inputBtn;

     private Text txt_title;

     #endregion


     #region 变量

     /// <summary>
     /// Only inventory items whose config category is one of these codes are offered for equipment
     /// conversion in setEquip.
     /// </summary>
     private List<int> equipTypeArr = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 11, 23, 24 };
     /// <summary>
     /// Holds the PackItem cells currently checked; the convert button builds its request from
     /// these.
     /// </summary>
     private List<PackItem> equipList = new List<PackItem>();

     /// <summary>
     /// Stacks of the configured crystal ID, bound stacks first and unbound after, so sureBtn takes
     /// from bound stacks before unbound ones.
     /// </summary>
     private List<GoodsData> crytalList = new List<GoodsData>();
     /// <summary>
     /// Amount chosen for crystal exchange; the buttons and keyboard keep it within 1..maxNum, and
     /// it is 0 only when maxNum is 0.
     /// </summary>
     private int crystalNum;
     private int crystalId;
     /// <summary>
     /// Luck per crystal in thousandths of a point, read from the second comma-separated field of
     /// the system parameter.
     /// </summary>
     private float crystalRate;
     private int maxNum;
     /// <summary>
     /// Running sum of LuckyDonation over the checked equipment, compared in whole points against
     /// today's remaining allowance.
     /// </summary>
     private float equipluckvalue;

     /// <summary>
     /// Chosen in OnEnter and used by R_Lucky to decide which crystal panel to recompute after a
     /// server reply.
     /// </summary>
     private LuckType curluckType;

     #endregion


     #region 声明周期

     private void Awake()
     {
         equipObj = transform.Find("equip").gameObject;
         scroll  = transform.Find("equip/Scroll View").GetComponent<ScrollRect>();
         closeBtn = transform.Find("equip/closeBtn").GetComponent<Button>();
         convertBtn = transform.Find("equip/convertBtn").GetComponent<Button>();

         hasTxt = transform.Find("equip/hasTxt").GetComponent<Text>();
         todayTxt = transform.Find("equip/todatyTxt").GetComponent<Text>();
         canTxt = transform.Find("equip/canTxt").GetComponent<Text>();

         txt_title = transform.Find("crystal/newbg/title").GetComponent<Text>();
         
         closeBtn.onClick.AddListener(() => onBtnClick("closeBtn"));
         convertBtn.onClick.AddListener(() => onBtnClick("convertBtn"));

         crystalObj = transform.Find("crystal").gameObject;
         desTxt = transform.Find("crystal/desTxt").GetComponent<Text>();
         maxTxt = transform.Find("crystal/maxTxt").GetComponent<Text>();
         inputTxt = transform.Find("crystal/InputTxt").GetComponent<Text>();
         subBtn = transform.Find("crystal/SubBtn").GetComponent<Button>();
         plusBtn = transform.Find("crystal/PlusBtn").GetComponent<Button>();
         canelBtn = transform.Find("crystal/canselBtn").GetComponent<Button>();
         sureBtn = transform.Find("crystal/sureBtn").GetComponent<Button>();
         inputBtn = transform.Find("crystal/InputTxt").GetComponent<Button>();
         
         subBtn.onClick.AddListener(() => onBtnClick("subBtn"));
         plusBtn.onClick.AddListener(() => onBtnClick("plusBtn"));
         canelBtn.onClick.AddListener(() => onBtnClick("canelBtn"));
         sureBtn.onClick.AddListener(() => onBtnClick("sureBtn"));
         inputBtn.onClick.AddListener(() => onBtnClick("inputBtn"));


         // Both handlers are registered on this gameObject under the view's event group, keyed
         // "equip" and "net"; each takes the owned and today-remaining luck values.
         MonoEventManager.Subscribe<int,int>(gameObject, "LuckConvertView", "equip", R_ExchangeLucky);
         MonoEventManager.Subscribe<int,int>(gameObject, "LuckConvertView", "net", R_Lucky);
         

     }

     

     /// <summary>
     /// Stores the new totals in PlayerInfo, then setEquip clears the selection and rebuilds the
     /// equipment list from the current inventory.
     /// </summary>
     private void R_ExchangeLucky(int has, int today)
     {
         PlayerInfo.HasLuckyValue = has;
         PlayerInfo.TodayCanLuckyValue = today;
         setEquip();
     }

     /// <summary>
     /// Refreshes the labels and the crystal cap from PlayerInfo, which the reply handler has
     /// already updated; the values passed in are not read here.
     /// </summary>
     private void R_Lucky(int has, int today)
     {
         // Luck values are kept as thousandths: 12345 shows as 12.345.
         hasTxt.text = GameGlobal.GetLang("当前已兑换幸运") + (PlayerInfo.HasLuckyValue / 1000f).ToString("#0.000");
         todayTxt.text = GameGlobal.GetLang("今日还可兑换") + (PlayerInfo.TodayCanLuckyValue / 1000f).ToString("#0.000") + GameGlobal.GetLang("点幸运");
         if (curluckType == LuckType.RedCrystal)
         {
             setRedCrystal();
         }
         else if (curluckType == LuckType.PurpleCrystal)
         {
             setPurpleCrystal();
         }
     }

     #endregion

     #region 按钮事件

     private void onBtnClick(string btn)
     {
         GlobalMethod.PlayUISound("ui_8", "ui");
         switch (btn)
         {
             case "convertBtn":
                 // An empty scroll content means setEquip found no eligible equipment.
                 if (scroll.content.childCount <= 0)
                 {
                     HintMsgView.Hint(GameGlobal.GetLang("没有满足条件的装备"));
                     return;
                 }
                 List<ExchangeItemData> ieList = new List<ExchangeItemData>();
                 for (int i = 0; i < equipList.Count; i++)
                 {
                     GoodsData gd = equipList[i].GoodInfo;
                     // Selected entries with zero count are left out of the request; if nothing
                     // remains the player is asked to select equipment.
                     if (gd.GCount == 0) continue;
                     ieList.Add(new ExchangeItemData { goodsId = gd.Id, goodsNum = gd.GCount });
                 }
                 if (ieList.Count <= 0)
                 {
                     HintMsgView.Hint(GameGlobal.GetLang("请先选择装备"));
                     return;
                 }
                 // Today's allowance is converted from thousandths to points. Example: 2500
                 // becomes 2.5, so a selection summing to 3.0 is refused and nothing is sent.
                 float dayInt = float.Parse(PlayerInfo.TodayCanLuckyValue.ToString()) / 1000f;
                 if (equipluckvalue > dayInt)
                 {
                     HintMsgView.Hint(GameGlobal.GetLang("超出今日可兑换值"));
                     return;
                 }
                 // The view stays open here; the refreshed equipment list comes through
                 // R_ExchangeLucky.
                 GameNetworkManager.S_ExchangeLucky(ieList);
                 break;
             case "closeBtn":
                 UISystem.CloseView(UIType.LuckConvertView);
                 break;
             case "subBtn":
                 // The lower bound is 1, so minus stops at 1; both buttons' enabled state is
                 // recomputed after each step.
                 if (crystalNum <= 1) return;
                 crystalNum--;
                 inputTxt.text = crystalNum.ToString();
                 subBtn.interactable = crystalNum > 1;
                 plusBtn.interactable = crystalNum < maxNum;
                 break;
             case "plusBtn":
                 if (crystalNum >= maxNum) return;
                 crystalNum++;
                 inputTxt.text = crystalNum.ToString();
                 subBtn.interactable = crystalNum > 1;
                 plusBtn.interactable = crystalNum < maxNum;
                 break;
             case "canelBtn":
                 UISystem.CloseView(UIType.LuckConvertView);
                 break;
             case "sureBtn":
                 // crystalNum is 0 when nothing can be exchanged, either because none are owned or
                 // today's allowance covers less than one crystal.
                 if (crystalId <= 0 || crystalNum <= 0)
                 {
                     string msg = curluckType == LuckType.RedCrystal ? GameGlobal.GetLang("没有红晶钻") : GameGlobal.GetLang("没有紫晶钻");
                     HintMsgView.Hint(msg);
                     return;
                 }
                 List<ExchangeItemData> itemList = new List<ExchangeItemData>();
                 int count = 0;
                 // Amounts are taken stack by stack until crystalNum is reached. Example:
                 // crystalNum 7, stacks 5 (bound) and 4: first 5, count 5; then 5 + 4 > 7, so 2;
                 // count 7 ends the loop.
                 for (int i = 0; i < crytalList.Count; i++)
                 {
                     if (count >= crystalNum)
                     {
                         break;
                     }
                     ExchangeItemData item = new ExchangeItemData();
                     item.goodsId = crytalList[i].Id;
                     item.goodsNum = (count + crytalList[i].GCount) > crystalNum ? crystalNum - count : crytalList[i].GCount;
                     itemList.Add(item);
                     count += item.goodsNum;
                 }
                 GameNetworkManager.S_ExchangeLucky(itemList);
                 // Unlike the equipment path, the view closes right after sending.
                 UISystem.CloseView(UIType.LuckConvertView);
                 break;
             case "inputBtn":
                 var numPoint = inputBtn.transform.Find("NumPoint");
                 NumberKeyboardUI nui = UIUtility.AddNumberKeyboard(numPoint);
                 // With nothing exchangeable the keyboard range is 0..0; otherwise 1..maxNum.
                 int min = maxNum <= 0 ? 0 : 1;
                 nui.OpenKeyboardUI(min, maxNum, (int i) =>
                 {
                     // The typed value is clamped again into min..maxNum before it is stored and
                     // shown.
                     i = i >= min ? i : min;
                     i = i <= maxNum ? i : maxNum;
                     crystalNum = i;
                     inputTxt.text = i.ToString();
                     subBtn.interactable = crystalNum > 1;
                     plusBtn.interactable = crystalNum < maxNum;
                 }, inputTxt);
                 break;
         }
     }

     #endregion
     

     #region 界面控制


     public override void OnEnter(BaseContext context)
     {
         base.OnEnter(context);

         // Both panels are hidden and the crystal state zeroed first, so values from an earlier
         // opening cannot leak into the new mode.
         equipObj.SetActive(false);
         crystalObj.SetActive(false);

         crystalNum = 0;
         crystalId = 0;
         crystalRate = 0;

         LuckConvertContext lccontext = context as LuckConvertContext;
         // The context must be a LuckConvertContext; its luck type picks which panel is shown and
         // filled.
         curluckType = lccontext.luckType;
         switch (lccontext.luckType)
         {
             case LuckType.Equip:
                 equipObj.SetActive(true);
                 setEquip();
                 break;
             case LuckType.RedCrystal:
                 crystalObj.SetActive(true);
                 setRedCrystal();
                 break;
             case LuckType.PurpleCrystal:
                 crystalObj.SetActive(true);
                 setPurpleCrystal();
                 break;
         }
         // Requested after the panel is filled from cached PlayerInfo values.
         GameNetworkManager.S_ExchangeLuckyInfo();
     }

     #region 兑换装备

     private void setEquip()
     {
         // Reopening or a server reply resets the selection and running total before the list is
         // rebuilt.
         equipList.Clear();
         equipluckvalue = 0f;
         hasTxt.text = GameGlobal.GetLang("当前已兑换幸运") + (PlayerInfo.HasLuckyValue / 1000f).ToString("#0.000");
         todayTxt.text = GameGlobal.GetLang("今日还可兑换") + (PlayerInfo.TodayCanLuckyValue / 1000f).ToString("#0.000") + GameGlobal.GetLang("点幸运");
         canTxt.text = GameGlobal.GetLang("可兑换幸运") + equipluckvalue.ToString("#0.000");
         List<GoodsData> goodList = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
         List<GoodsData> equipGoodsList = new List<GoodsData>();
         for (int i = 0; i < goodList.Count; i++)
         {
             GoodNode gd = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodList[i].GoodsID);
             // An item qualifies only if it is unequipped (Using is 0), its category is in
             // equipTypeArr and its quality has an entry in the disintegration table.
             if (goodList[i].Using == 0 && equipTypeArr.Contains(gd.Categoriy) && DataTableManager.Get<ConfigDisintegrateEquip>().qualityDict.ContainsKey(gd.QualityID))
             {
                 equipGoodsList.Add(goodList[i]);
             }
         }

         scroll.content.DestroyChildren();

         // With no eligible items the content stays empty, which the convert button treats as
         // nothing to convert.
         if (equipGoodsList.Count <= 0) return;

         // One PackItem template is created and then cloned once per eligible item.
         var packItem = GlobalMethod.NEW<PackItem>();
         for (int i = 0; i < equipGoodsList.Count; i++)
         {
             PackItem Item = Instantiate(packItem.gameObject).GetComponent<PackItem>();
             GameUtility.AddChild(scroll.content.gameObject, Item.gameObject);
             Item.GoodInfo = equipGoodsList[i];
             Item.ClickItem += ClickItemEvent;
         }
     }

     private void ClickItemEvent(PackItem item)
     {

         GoodsData gInfo = item.GoodInfo;
         // Items carrying forge properties cannot be selected; the hint asks the player to move
         // them off first.
         if (gInfo.ForgeProps != null && gInfo.ForgeProps.Count > 0)
         {
             HintMsgView.Hint(GameGlobal.GetLang("不可选择！请转移装备上的神源石等级！"));
             return;
         }

         // The donation comes from the disintegration row for the item's quality and its cell's
         // unlock level; with no row the click does nothing.
         var disequip = DataTableManager.Get<ConfigDisintegrateEquip>().GetDisintegrateNode(item.GoodInfo.Quality, item.GoodCellNode.UnLockLevel);
         if (disequip == null)
         {
             return;
         }

         // Each click toggles the check mark and adds or subtracts the same donation, keeping
         // equipluckvalue equal to the sum over equipList.
         if (item.SecMask == CheckedInPackItem.Unchecked)
         {
             item.SecMask = CheckedInPackItem.Checked;
             equipluckvalue += disequip.LuckyDonation;
             equipList.Add(item);
         }else
         {
             item.SecMask = CheckedInPackItem.Unchecked;
             equipluckvalue -= disequip.LuckyDonation;
             equipList.Remove(item);
         }

         // The item tooltip opens on every click, whether checking or unchecking.
         UISystem.Push(new TipsContext(new TipsData(item.GoodInfo, TipsSender.Lucky)));
         canTxt.text = GameGlobal.GetLang("可兑换幸运") + equipluckvalue.ToString("#0.000");
     }

     #endregion

     #region 红晶钻兑换

     private void setRedCrystal()
     {
         txt_title.text = GameGlobal.GetLang("红晶钻兑换");
         crytalList.Clear();
         string[] redCrystal = DataTableManager.Get<ConfigSystemParams>().GetValueByName("RedCrystal").Split(',');
         // The first comma-separated field of the RedCrystal parameter is the goods ID to collect.
         crystalId = int.Parse(redCrystal[0]);
         crystalRate = float.Parse(redCrystal[1]);
         List<GoodsData> goodsList = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
         maxNum = 0;
         List<GoodsData> redList = new List<GoodsData>();
         for (int i = 0; i < goodsList.Count; i++)
         {
             if (goodsList[i].GoodsID == crystalId)
             {
                 // maxNum first counts every owned crystal, bound and unbound, before being capped
                 // by today's allowance.
                 maxNum += goodsList[i].GCount;
                 //绑定物品
                 if (goodsList[i].Binding == 1)
                 {
                     crytalList.Add(goodsList[i]);
                 }
                 else
                 {
                     redList.Add(goodsList[i]);
                 }
             }
         }
         crytalList.AddRange(redList);
         desTxt.text = GameGlobal.GetLang("请输入要兑换的红晶钻数量，每件红晶钻最高可兑换") + (crystalRate / 1000f).ToString("#0.000")+GameGlobal.GetLang("点");

         // Integer division gives how many whole crystals today's allowance covers. Example:
         // allowance 3500 and rate 1000 give 3, so owning 10 caps maxNum at 3.
         int i_v = PlayerInfo.TodayCanLuckyValue / (int)crystalRate;
         maxNum = maxNum >= i_v ? i_v : maxNum;
         maxTxt.text = maxNum.ToString();
         inputTxt.text = maxNum.ToString();
         // The amount starts at the maximum, so plus is disabled until minus is pressed.
         crystalNum = maxNum;

         subBtn.interactable = crystalNum > 1;
         plusBtn.interactable = crystalNum < maxNum;
     }

     #endregion

     #region 紫晶钻兑换

     /// <summary>
     /// Same steps as setRedCrystal, but reads the PurpleCrystal parameter and purple titles.
     /// </summary>
     private void setPurpleCrystal()
     {
         txt_title.text = GameGlobal.GetLang("紫晶钻兑换");
         crytalList.Clear();
         string[] purpCrystal = DataTableManager.Get<ConfigSystemParams>().GetValueByName("PurpleCrystal").Split(',');
         // The first comma-separated field of the PurpleCrystal parameter is the goods ID to
         // collect.
         crystalId = int.Parse(purpCrystal[0]);
         crystalRate = float.Parse(purpCrystal[1]);
         List<GoodsData> goodsList = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
         maxNum = 0;
         List<GoodsData> purpleList = new List<GoodsData>();
         for (int i = 0; i < goodsList.Count; i++)
         {
             if (goodsList[i].GoodsID == crystalId)
             {
                 maxNum += goodsList[i].GCount;
                 //绑定物品
                 if (goodsList[i].Binding == 1)
                 {
                     crytalList.Add(goodsList[i]);
                 }
                 else
                 {
                     purpleList.Add(goodsList[i]);
                 }
             }
         }
         crytalList.AddRange(purpleList);
         desTxt.text = GameGlobal.GetLang("请输入要兑换的紫晶钻数量，每件紫晶钻最高可兑换") + (crystalRate / 1000f).ToString("#0.000") + GameGlobal.GetLang("点");

         // Example: allowance 2000 and rate 500 give 4 crystals as today's cap.
         int i_v = PlayerInfo.TodayCanLuckyValue / (int)crystalRate;
         maxNum = maxNum >= i_v ? i_v : maxNum;
         maxTxt.text = maxNum.ToString();
         inputTxt.text = maxNum.ToString();
         crystalNum = maxNum;

         subBtn.interactable = crystalNum > 1;
         plusBtn.interactable = crystalNum < maxNum;
     }

     #endregion


     #endregion

 }
 public class LuckPackContext : BaseContext
 {
     /// <summary>
     /// The optional data value, -1 when omitted, is stored on the view type for the pack view.
     /// </summary>
     public LuckPackContext(int data = -1) : base(UIType.LuckPackView)
     {
         ViewType.Data = data;
     }
 }
 public class MagicCrystalContext : BaseContext
 {
     /// <summary>
     /// The initializer's empty GoodsData is replaced by the constructor argument.
     /// </summary>
     public GoodsData goodsData = new GoodsData();
     public MagicCrystalContext(GoodsData gd) : base(UIType.MagicCrystalView)
     {
         goodsData = gd;
     }
 }
