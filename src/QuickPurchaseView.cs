/*
 * Shows one item that can be bought from one of several shops, lets the player pick a quantity,
 * and sends the matching buy request. OnEnter reads a 'key,id|key,id' string from the view data.
 * refreshPurchase maps each key to a shop type and builds a list of QuickPurchaseInfo entries from
 * mall nodes or from the guild, arena and master shop lookups, and the left and right arrows page
 * through that list by index. SetCurrentNodeinfo makes one entry current and fills in the name,
 * icon, currency and quota display. SelectCount, NumValue and the add and subtract buttons keep
 * quantity and total cost in step, and BuyGoodsFunc checks the balance for the current shop type
 * before calling the network layer.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class QuickPurchaseView : BaseView
{    
    /// <summary>
    /// Guild exchange items keyed by int. StartEx replaces this with the ConfigGuild table, but
    /// only when that table's exChangeItems list is not null.
    /// </summary>
    public Dictionary<int, ExChangeItem> exChangeItemsDicList = new Dictionary<int, ExChangeItem>();
    
    Button                  btn_Add;              //增加按钮
    Button                  btn_Jian;             //减少按钮
    Button                  btn_Buy;              //购买按钮      
    Button                  btn_Close;             //关闭按钮 
    /// <summary>
    /// Shows the quantity. NumValue and CheckValue also parse it back with int.Parse, so it must
    /// always hold a plain integer.
    /// </summary>
    Text                    txt_InputBakVal;       //购买数量
    
    Text                    txt_Title;             //标题
    Text                    txt_ResduceMouey;      //货币数量
    Text                    txt_OwnMoney;          //拥有货币
    Text                    txt_GoodName;          //物品名字
    /// <summary>
    /// Badge object that RefreshQuotaInfo shows for sold-out or limited items and hides when no
    /// limit applies.
    /// </summary>
    Transform               img_XianGou;           //限购标志 
    Text                    txt_XianGou;           //限购数量 

    Button leftBtn;
    Button rightBtn;

    /// <summary>
    /// Number keypad created the first time the quantity text is tapped and reused after that.
    /// </summary>
    private NumberKeyboardUI _keyBoard;

    /// <summary>
    /// Resolves each child widget by hierarchy path once and wires the click handlers. If a child
    /// is renamed or moved, Find returns null and the GetComponent call on it throws here. Tapping
    /// the quantity text opens the keypad instead of editing in place.
    /// </summary>
    void Awake()
    {
        txt_Title           = transform.Find("TopObj/Text").GetComponent<Text>();
        btn_Close           = transform.Find("TopObj/Btn_Close").GetComponent<Button>();

        btn_Add             = transform.Find("Content/AddBtn").GetComponent<Button>();
        btn_Jian            = transform.Find("Content/SubBtn").GetComponent<Button>();
        btn_Buy             = transform.Find("Content/BuyBtn").GetComponent<Button>();
        txt_InputBakVal     = transform.Find("Content/InputBakBtn/Text").GetComponent<Text>();
        txt_ResduceMouey    = transform.Find("Content/ResduceMoney/Text").GetComponent<Text>();
        txt_OwnMoney        = transform.Find("Content/OwnMoney/Text").GetComponent<Text>();

        txt_GoodName        = transform.Find("Content/GoodName/Text").GetComponent<Text>();

        img_XianGou         = transform.Find("Content/XianGouCount");
        txt_XianGou         = transform.Find("Content/XianGouCount/Text").GetComponent<Text>();

        leftBtn             = transform.Find("TopObj/leftBtn").GetComponent<Button>();
        rightBtn            = transform.Find("TopObj/rightBtn").GetComponent<Button>();

        img_resume          = transform.Find("Content/ResduceMoney/jinbi").GetComponent<Image>();
        img_own             = transform.Find("Content/OwnMoney/jinbi").GetComponent<Image>();
        IconList            = transform.Find("Content/IconList");

        EventTriggerListener.Get(txt_InputBakVal.gameObject, null).onClick = Btn_BuyAmountValFunc;

        btn_Close.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.QuickPurchaseView);
        });


        btn_Add.onClick.AddListener(ClickAdd);
        btn_Jian.onClick.AddListener(ClickSub);
        btn_Buy.onClick.AddListener(BuyGoodsFunc);

        leftBtn.onClick.AddListener(BtnLeftBtnCallBack);
        rightBtn.onClick.AddListener(BtnRightBtnCallBack);
    }

    public override void StartEx()
    {
        base.StartEx();       

        // Each config table is copied only when it is present; otherwise the previous value stays.
        // GetMallNodeInfo later loops over MallXmlNodeDict, so it must have been set by this
        // point.
        if (DataTableManager.Get<ConfigMall>().MallXmlNodeDict != null)
        {
            MallXmlNodeDict = DataTableManager.Get<ConfigMall>().MallXmlNodeDict; 
        }
        if (DataTableManager.Get<ConfigGuild>().exChangeItems != null)
        {
            this.exChangeItemsDicList = DataTableManager.Get<ConfigGuild>().exChangeItemsDic;
        }

        // Asks the server for shop purchase-limit counts, then subscribes RefreshQuotaInfo to this
        // view's RefreshQuato event so the quota badge can be redrawn later.
        GameNetworkManager.Request_ShopLimitBuyNum();

        MonoEventManager.Subscribe(this.gameObject, "QuickPurchaseView", "RefreshQuato", RefreshQuotaInfo);

    }
    private int selectCount;//选中的数量
    /// <summary>
    /// Setting the quantity also disables the minus button at 1 and rewrites the quantity and
    /// total-cost texts, so currentInfo must already be the entry on show. For example, 3 at price
    /// 20 shows 60. NumValue writes the field directly and skips these side effects.
    /// </summary>
    public int SelectCount
    {
        set 
        {
            selectCount = value;
            btn_Jian.interactable = selectCount == 1 ? false:true;
            txt_InputBakVal.text = value.ToString();
            txt_ResduceMouey.text = (selectCount * currentInfo.price).ToString();
        }
        get
        {
            return selectCount;
        }
    }

    /// <summary>
    /// Entries built by refreshPurchase for the current wayString, one per matching shop item;
    /// index picks the one on show.
    /// </summary>
    private List<QuickPurchaseInfo> quickPurchaseInfoDict = new List<QuickPurchaseInfo>();
    /// <summary>
    /// Starts as an empty instance so the SelectCount setter and the type switches have something
    /// to read before the first SetCurrentNodeinfo.
    /// </summary>
    private QuickPurchaseInfo currentInfo = new QuickPurchaseInfo();
    
    List<NodeMall> MallXmlNodeDict;
    Dictionary<int, XElement> baodianPromptDict = new Dictionary<int, XElement>();
    Transform IconList;
    Image        img_resume;          //消耗的货币
    Image        img_own;             //拥有的货币
    /// <summary>
    /// Takes the shop list string from the view data, resets paging to the first entry and rebuilds
    /// the list, so every entry into the view starts at entry 0.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        wayString = (string)UItype.Data;

        index = 0;
        refreshPurchase();        
    }
    /// <summary>
    /// Position of currentInfo in quickPurchaseInfoDict. The arrow handlers move it by one, and
    /// hiding the arrows at the ends keeps it in range.
    /// </summary>
    int index = 0;
    string wayString = string.Empty;
    /// <summary>
    /// Maps each shop type to the item id parsed from wayString. The dictionary holds only one id
    /// per shop type.
    /// </summary>
    Dictionary<QuickPurchaseShopType, int> WayCountDict = new Dictionary<QuickPurchaseShopType, int>();
    private void refreshPurchase()
    {
        WayCountDict.Clear();
        // Segments are split by '|' and each one is 'key,id'. For example, '602,15|801,3' gives
        // DiamondShop→15 and GuildShop→3. A segment with no comma throws IndexOutOfRangeException,
        // non-numeric text throws FormatException, keys other than the five tested are skipped,
        // and two segments for the same shop type make Dictionary.Add throw ArgumentException.
        string[] needGoods = wayString.Split('|');
        for (int i = 0; i < needGoods.Length; i++)
        {
            int key = int.Parse(needGoods[i].Split(',')[0]);
            int value = int.Parse(needGoods[i].Split(',')[1]);
            if(key == 602)
            {
                WayCountDict.Add(QuickPurchaseShopType.DiamondShop, value);
            }
            if (key == 612)
            {
                WayCountDict.Add(QuickPurchaseShopType.CrystalShop, value);
            }
            if(key == 801)
            {
                WayCountDict.Add(QuickPurchaseShopType.GuildShop, value);
            }
            if (key == 804)
            {
                WayCountDict.Add(QuickPurchaseShopType.ArenaShop, value);
            }
            if (key == 802)
            {
                WayCountDict.Add(QuickPurchaseShopType.MasterShop, value);
            }
        }
        // Each loader appends zero or more entries. Diamond and Crystal both go through the mall
        // lookup, and there the entry type comes from the node's own FirstTabID, not from the key.
        quickPurchaseInfoDict.Clear();
        foreach (var item in WayCountDict)
        {
            switch (item.Key)
            {
                case QuickPurchaseShopType.DiamondShop:
                    GetMallNodeInfo(item.Value);
                    break;
                case QuickPurchaseShopType.CrystalShop:
                    GetMallNodeInfo(item.Value);
                    break;
                case QuickPurchaseShopType.GuildShop:
                    GetGuildShopItemInfo(item.Value);
                    break;
                case QuickPurchaseShopType.ArenaShop:
                    GetArenaShopItemInfo(item.Value);
                    break;
                case QuickPurchaseShopType.MasterShop:
                    GetShiTuShopItemInfo(item.Value);
                    break;
                default:
                    break;
            }
        }
        // index is always 0 here because OnEnter resets it just before. With no entries the view
        // only logs and keeps whatever it showed before. With one entry both arrows hide;
        // otherwise only the right arrow shows, since the first entry is current.
        if (index == 0)
        {
            if (quickPurchaseInfoDict.Count == 0)
            {
                NKDebugTool.Log(("quickPurchaseInfoDict == null"));
                return;
            }
            if (quickPurchaseInfoDict.Count == 1)
            {
                leftBtn.gameObject.SetActive(false);
                rightBtn.gameObject.SetActive(false);
            }
            else
            {
                leftBtn.gameObject.SetActive(false);
                rightBtn.gameObject.SetActive(true);
            }
            SetCurrentNodeinfo(index);
        }
    }
    /// <summary>
    /// Adds an entry for every mall node whose ID matches, so repeated IDs in the table give
    /// repeated entries. Price falls back to OrigPrice when Price is 0 or less; for example, Price
    /// 0 with OrigPrice 50 gives 50. TabID takes the node's LimitTime, which RefreshQuotaInfo reads
    /// as 8 for a daily label and 9 for a weekly one.
    /// </summary>
    private void GetMallNodeInfo(int onlyId)
    {
        foreach (var nodemall in MallXmlNodeDict)
        {
            if (nodemall.ID == onlyId)
            {
                QuickPurchaseInfo info = new QuickPurchaseInfo();
                info.type = (QuickPurchaseShopType)nodemall.FirstTabID;
                info.price = nodemall.Price > 0 ? nodemall.Price : nodemall.OrigPrice;
                info.xiangouNum = GlobalMethod.GetMallQuotaCount(nodemall);
                info.shopTypeName = GameGlobal.GetLang(nodemall.FirstTabName);
                info.TabID = nodemall.LimitTime;
                info.ID = nodemall.ID;
                info.goodid = nodemall.GoodsID;
                quickPurchaseInfoDict.Add(info);
            }
        }       
    }
    /// <summary>
    /// Adds a guild entry only when the item is on sale and the role's Faction is above 0. TabID 8
    /// matches the value RefreshQuotaInfo treats as daily, and xiangouNum starts as the remaining
    /// count.
    /// </summary>
    private void GetGuildShopItemInfo(int onlyId)
    {
        ShopItemSellInfo info = GlobalMethod.GetGuildShopItemInfo(onlyId);
        if (info.BeSell && GameGlobal.Data.roleData.Faction > 0)
        {
            QuickPurchaseInfo quickinfo = new QuickPurchaseInfo();
            quickinfo.type = QuickPurchaseShopType.GuildShop;
            quickinfo.price = info.Price;
            quickinfo.xiangouNum = info.Count;
            quickinfo.shopTypeName = GameGlobal.GetLang("公会商店");
            quickinfo.TabID = 8;
            quickinfo.ID = info.ID;
            quickinfo.goodid = info.GoodId;
            quickPurchaseInfoDict.Add(quickinfo);
        }
    }
    /// <summary>
    /// Adds an arena entry only when the item is on sale. TabID -1 marks it as outside the mall tab
    /// limits.
    /// </summary>
    private void GetArenaShopItemInfo(int onlyId)
    {
        ShopItemSellInfo info = GlobalMethod.GetArenaShopItemInfo(onlyId);
        if (info.BeSell)
        {
            QuickPurchaseInfo quickinfo = new QuickPurchaseInfo();
            quickinfo.type = QuickPurchaseShopType.ArenaShop;
            quickinfo.price = info.Price;
            quickinfo.xiangouNum = info.Count;
            quickinfo.shopTypeName = GameGlobal.GetLang("积分商店");
            quickinfo.TabID = -1;
            quickinfo.ID = info.ID;
            quickinfo.goodid = info.GoodId;
            quickPurchaseInfoDict.Add(quickinfo);
        }
    }
    /// <summary>
    /// Same as the arena loader, but reads the master shop item looked up by the id from wayString.
    /// </summary>
    private void GetShiTuShopItemInfo(int onlyId)
    {
        ShopItemSellInfo info = GlobalMethod.GetShiTuShopItemInfo(onlyId);
        if (info.BeSell)
        {
            QuickPurchaseInfo quickinfo = new QuickPurchaseInfo();
            quickinfo.type = QuickPurchaseShopType.MasterShop;
            quickinfo.price = info.Price;
            quickinfo.xiangouNum = info.Count;
            quickinfo.shopTypeName = GameGlobal.GetLang("师徒商店");
            quickinfo.TabID = -1;
            quickinfo.ID = info.ID;
            quickinfo.goodid = info.GoodId;
            quickPurchaseInfoDict.Add(quickinfo);
        }
    }
    /// <summary>
    /// Moves back one entry, relying on the left arrow being hidden at index 0 to keep index from
    /// going negative. Landing on 0 hides the left arrow; the other branches set both arrows for
    /// the new position before the entry is shown.
    /// </summary>
    void BtnLeftBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        index--;
        if (index == 0)
        {
            leftBtn.gameObject.SetActive(false);
            rightBtn.gameObject.SetActive(true);
        }
        else if(index == quickPurchaseInfoDict.Count - 1)
        {
            leftBtn.gameObject.SetActive(true);
            rightBtn.gameObject.SetActive(false);
        }
        else
        {
            leftBtn.gameObject.SetActive(true);
            rightBtn.gameObject.SetActive(true);
        }
        SetCurrentNodeinfo(index);
    }
    /// <summary>
    /// Moves forward one entry, relying on the right arrow being hidden on the last index. With
    /// three entries, stepping from 1 to 2 hides the right arrow and shows the left.
    /// </summary>
    void BtnRightBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        index ++;
        if (index == 0)
        {
            leftBtn.gameObject.SetActive(false);
            rightBtn.gameObject.SetActive(true);
        }
        else if (index == quickPurchaseInfoDict.Count - 1)
        {
            leftBtn.gameObject.SetActive(true);
            rightBtn.gameObject.SetActive(false);
        }
        else
        {
            leftBtn.gameObject.SetActive(true);
            rightBtn.gameObject.SetActive(true);
        }
        SetCurrentNodeinfo(index);
    }
    /// <summary>
    /// currentInfo must be replaced first, because the SelectCount setter, SetOwnMoney,
    /// RefreshQuotaInfo and SetCoinIcon all read it. An index outside the list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void SetCurrentNodeinfo(int index)
    {
        currentInfo = quickPurchaseInfoDict[index];
        // Old icons are cleared before the new one is added, so only one item icon shows.
        UIUtility.DestroyAllChild(IconList);
        GoodNode goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(currentInfo.goodid);
        UIUtility.AddGoodsIcon(IconList, currentInfo.goodid, TipsSender.SysGifts, false, 1);
        // The name is wrapped in a rich-text colour tag built with '#' + GoodsColor, so GoodsColor
        // must be a hex colour without the '#'.
        txt_GoodName.text = "<color=#" + goodsNode.GoodsColor + ">" + GameGlobal.GetLang(goodsNode.Title) + "</color>";
        // Resets the quantity to 1, which also resets the total cost and disables the minus
        // button.
        SelectCount = 1;
        SetOwnMoney();
        txt_Title.text = currentInfo.shopTypeName;
        RefreshQuotaInfo();
        SetCoinIcon();
    }   
    /// <summary>
    /// Redraws the owned currency and the purchase-limit badge for the current entry; it is also
    /// the RefreshQuato event handler. Where no limit applies it raises xiangouNum to 99, so the
    /// keypad and CheckValue cap the quantity at 99.
    /// </summary>
    public void RefreshQuotaInfo()
    {
        SetOwnMoney();

        var type = currentInfo.type;

        switch (type)
        {
            case QuickPurchaseShopType.DiamondShop:
            case QuickPurchaseShopType.CrystalShop:
                // These tests are not exclusive. After the hide step, a count of 0 shows the
                // sold-out text and returns; otherwise the TabID test decides the final state. So
                // TabID 8 with a count of 5 shows a daily limit of 5, while any TabID other than 8
                // or 9 hides the badge and sets the cap to 99.
                int counts = GlobalMethod.GetMallQuotaCountByOnlyId(currentInfo.ID);
                if (currentInfo.TabID == -1 || counts < 0)
                {
                    img_XianGou.gameObject.SetActive(false);
                    txt_XianGou.text = string.Empty;
                }
                if (counts == 0)
                {
                    img_XianGou.gameObject.SetActive(true);
                    txt_XianGou.text = GameGlobal.GetLang("已售完");
                    return ;
                }
                if (currentInfo.TabID == 8)
                {
                    img_XianGou.gameObject.SetActive(true);
                    txt_XianGou.text = string.Format(GameGlobal.GetLang("(每日限购:{0})"), counts);
                }
                else if (currentInfo.TabID == 9)
                {
                    img_XianGou.gameObject.SetActive(true);
                    txt_XianGou.text = string.Format(GameGlobal.GetLang("(每周限购:{0})"), counts);
                }
                else
                {
                    currentInfo.xiangouNum = 99;              
                    img_XianGou.gameObject.SetActive(false);
                    txt_XianGou.text = string.Empty;                   
                }
                break;
            case QuickPurchaseShopType.GuildShop:
                // Guild limits come from a fresh lookup, not from the stored xiangouNum. A count
                // of 0 shows sold out, a positive count shows a daily limit, and a negative count
                // hides the badge and caps at 99.
                ShopItemSellInfo info = GlobalMethod.GetGuildShopItemInfo(currentInfo.ID);
                if (info.Count == 0)
                {
                    img_XianGou.gameObject.SetActive(true);
                    txt_XianGou.text = GameGlobal.GetLang("已售完");
                    return;                    
                }
                else if (info.Count > 0)
                {
                    img_XianGou.gameObject.SetActive(true);
                    txt_XianGou.text = string.Format(GameGlobal.GetLang("(每日限购:{0})"), info.Count.ToString());
                }
                else
                {
                    currentInfo.xiangouNum = 99;
                    img_XianGou.gameObject.SetActive(false);
                    txt_XianGou.text = string.Empty;
                }
                break;
            case QuickPurchaseShopType.ArenaShop:
                // Arena shows a weekly limit for any count of 0 or more, including 0. A negative
                // count hides the badge and caps at 99.
                ShopItemSellInfo arenaInfo = GlobalMethod.GetArenaShopItemInfo(currentInfo.ID);
                if (arenaInfo.Count >= 0)
                {
                    img_XianGou.gameObject.SetActive(true);
                    txt_XianGou.text = string.Format(GameGlobal.GetLang("(每周限购:{0})"), arenaInfo.Count.ToString());
                }
                else
                {
                    currentInfo.xiangouNum = 99;
                    img_XianGou.gameObject.SetActive(false);
                    txt_XianGou.text = GameGlobal.GetLang("");
                }
                break;
            case QuickPurchaseShopType.MasterShop:
                // Looks up by goodid. Only a negative count hides the badge; any other count
                // leaves the badge and text as the previous entry left them.
                ShopItemSellInfo msInfo = GlobalMethod.GetShiTuShopItemInfo(currentInfo.goodid);
                if (msInfo.Count < 0)
                {
                    img_XianGou.gameObject.SetActive(false);
                    txt_XianGou.text = GameGlobal.GetLang("");
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Points the cost and balance icons at the current shop type's currency. Diamond and guild set
    /// the sprite directly and then also request it through the async loader, while the other types
    /// use only the async loader. A type not listed keeps the previous icons.
    /// </summary>
    private void SetCoinIcon()
    {
        switch (currentInfo.type)
        {
            case QuickPurchaseShopType.DiamondShop:        
                img_resume.LoadSprite("common", "Icon_zuanshi");
                img_own.LoadSprite("common", "Icon_zuanshi");
                GlobalMethod.AsynLoadSprite(img_resume, "common", "Icon_zuanshi", false);
                GlobalMethod.AsynLoadSprite(img_own, "common", "Icon_zuanshi", false); 
                break;
            case QuickPurchaseShopType.CrystalShop:
                GlobalMethod.AsynLoadSprite(img_resume, "common", "Icon_shuijing", false);
                GlobalMethod.AsynLoadSprite(img_own, "common", "Icon_shuijing", false);
                break;
            case QuickPurchaseShopType.GuildShop:
                img_resume.LoadSprite("guild", "Icon_banggong");
                img_own.LoadSprite("guild", "Icon_banggong");
                GlobalMethod.AsynLoadSprite(img_resume, "guild", "Icon_banggong", false);
                GlobalMethod.AsynLoadSprite(img_own, "guild", "Icon_banggong", false);
                break;
            case QuickPurchaseShopType.ArenaShop:
                GlobalMethod.AsynLoadSprite(img_resume, "common", "Icon_jinfen", false);
                GlobalMethod.AsynLoadSprite(img_own, "common", "Icon_jinfen", false); 
                break;
            case QuickPurchaseShopType.MasterShop:
                GlobalMethod.AsynLoadSprite(img_resume, "goods", "66010", false);
                GlobalMethod.AsynLoadSprite(img_own, "goods", "66010", false); 
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Writes the player's balance in the currency that matches the current shop type. A type not
    /// listed keeps the previous text.
    /// </summary>
    void SetOwnMoney()
    {
        switch (currentInfo.type)
        {
            case QuickPurchaseShopType.DiamondShop:
                txt_OwnMoney.text = PlayerInfo.GetStr(PlayerInfo.Type.Money4);
                break;
            case QuickPurchaseShopType.CrystalShop:
                txt_OwnMoney.text = PlayerInfo.GetStr(PlayerInfo.Type.Money3);
                break;
            case QuickPurchaseShopType.GuildShop:
                txt_OwnMoney.text = PlayerInfo.GetStr(PlayerInfo.Type.BangGong);
                break;
            case QuickPurchaseShopType.ArenaShop:
                txt_OwnMoney.text = PlayerInfo.GetStr(PlayerInfo.Type.ArenaIntegral);  
                break;
            case QuickPurchaseShopType.MasterShop:
                txt_OwnMoney.text = PlayerInfo.GetStr(PlayerInfo.Type.MasterPoint);
                break;
            case QuickPurchaseShopType.AncientShop:
                txt_OwnMoney.text = PlayerInfo.GetStr(PlayerInfo.Type.AncientIntegral);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Opens the keypad with 0, the current cap xiangouNum, NumValue as the result callback and the
    /// quantity text.
    /// </summary>
    private void Btn_BuyAmountValFunc(GameObject obj)
    {
        if (_keyBoard == null)
            _keyBoard = UIUtility.AddNumberKeyboard(transform.Find("Num_kayCode"));
        _keyBoard.OpenKeyboardUI(0, currentInfo.xiangouNum, (i) =>
            {
                NumValue(i);
            }, txt_InputBakVal);
    }

    /// <summary>
    /// Applies a keypad result. -1 resets the quantity to 1, and any other value is clamped down to
    /// xiangouNum; for example, 150 with a cap of 99 becomes 99 and costs 99 times the price. A
    /// value of 0 passes through unchanged. Because selectCount is written directly, CheckValue
    /// runs afterwards to set both button states.
    /// </summary>
    public void NumValue(int value)
    {
        if (value != -1)
        {
            txt_InputBakVal.text = value.ToString();
            txt_InputBakVal.text = int.Parse(txt_InputBakVal.text) <= currentInfo.xiangouNum ? txt_InputBakVal.text : currentInfo.xiangouNum.ToString();
            txt_ResduceMouey.text = (int.Parse(txt_InputBakVal.text) * currentInfo.price).ToString();
            selectCount = int.Parse(txt_InputBakVal.text);
        }
        else
        {
            txt_InputBakVal.text = "1";
            txt_ResduceMouey.text = (int.Parse(txt_InputBakVal.text) * currentInfo.price).ToString();
            selectCount = int.Parse(txt_InputBakVal.text);
        }
        CheckValue();
    }
    /// <summary>
    /// Enables minus only above 1 and plus only below the cap, reading the quantity back from the
    /// text.
    /// </summary>
    void CheckValue()
    {
        btn_Jian.interactable = int.Parse(txt_InputBakVal.text) > 1 ? true : false;
        btn_Add.interactable = int.Parse(txt_InputBakVal.text) <currentInfo.xiangouNum ? true : false;
    }

    /// <summary>
    /// Keeps the last mall node with the given ID and returns its quota count when that lies
    /// between 1 and 98, otherwise 99. For example, a count of 5 gives 5, and 0 or a negative count
    /// gives 99.
    /// </summary>
    int GetMaxBuyNum(int OnlyID)
    {
        NodeMall mall = null;
        foreach (var item in MallXmlNodeDict)
        {
            if (item.ID == OnlyID)
            {
                mall = item;
            }
        }

        int max = 99;

        int count = GlobalMethod.GetMallQuotaCount(mall);
        if (count < max && count > 0)
            max = count;

        return max;
    }
    //增加数量
    public void ClickAdd()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // The ceiling here is a fixed 99. The SelectCount setter refreshes the cost text and the
        // minus button.
        if (SelectCount >= 99)
        {
            return;
        }
        SelectCount = ++SelectCount;
    }
    //减少数量
    public void ClickSub()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Stops at 1, so this button never takes the quantity below one.
        if (SelectCount <= 1)
        {
            return;
        }
        SelectCount = --SelectCount;
    }
    //购买物品
    private void BuyGoodsFunc()
    {
        GlobalMethod.PlayUISound("ui_9", "ui");

        // Each shop type checks quantity times price against its own balance; on a shortage it
        // shows a hint and sends nothing. Diamond, arena and ancient all use
        // Request_ShopDiamondBuy, passing 1 as the last argument for diamond and 3 for the other
        // two. Guild also rejects quantities above xiangouNum, and the master shop buys by goodid
        // instead of the entry ID.
        switch (currentInfo.type)
        {
            case QuickPurchaseShopType.DiamondShop:
                if (SelectCount * currentInfo.price >  PlayerInfo.GetInt(PlayerInfo.Type.Money4))
                {
                    HintMsgView.Hint(GameGlobal.GetLang("钻石不足"));
                    return;
                }
                GameNetworkManager.Request_ShopDiamondBuy(currentInfo.ID, SelectCount, false,1);
                break;
            case QuickPurchaseShopType.CrystalShop:
                if (SelectCount * currentInfo.price > PlayerInfo.GetInt(PlayerInfo.Type.Money3))
                {
                    HintMsgView.Hint(GameGlobal.GetLang("水晶不足"));
                    string[] btnTitles = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                    // On a crystal shortage a two-button box is offered. A callback value of 2
                    // pushes the crystal exchange view, and 1 does nothing further.
                    HintMsgView.ShowMessageBox("提示", "您的水晶不足，是否前往兑换", btnTitles, i =>
                    {
                        switch (i)
                        {
                            case 1: break;
                            case 2:
                                /*调到水晶兑换页面*/
                                UISystem.Push(new ShopUIExchangeContent(), false);
                                break;
                        }
                    }, "default", false, 0, 0, true, true, null, false);
                    return;
                }
                GameNetworkManager.Request_ShopYuanbaoBuy(currentInfo.ID, SelectCount);
                break;
            case QuickPurchaseShopType.GuildShop:
                if (SelectCount > currentInfo.xiangouNum)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("购买次数不足"));
                    return;
                }
                if (SelectCount * currentInfo.price > PlayerInfo.GetInt(PlayerInfo.Type.BangGong))
                {
                    HintMsgView.Hint(GameGlobal.GetLang("公会贡献不足"));
                    return;
                }
                GameNetworkManager.SpriteBangHuiBuyGoods(currentInfo.ID, SelectCount);
                break;
            case QuickPurchaseShopType.ArenaShop:
                if (SelectCount * currentInfo.price > PlayerInfo.GetInt(PlayerInfo.Type.ArenaIntegral))
                {
                    HintMsgView.Hint(GameGlobal.GetLang("积分不足"));
                    return;
                }

                GameNetworkManager.Request_ShopDiamondBuy(currentInfo.ID, SelectCount,false,3);
                break;
            case QuickPurchaseShopType.AncientShop:
                if (SelectCount * currentInfo.price > PlayerInfo.GetInt(PlayerInfo.Type.AncientIntegral))
                {
                    HintMsgView.Hint(GameGlobal.GetLang("积分不足"));
                    return;
                }
                GameNetworkManager.Request_ShopDiamondBuy(currentInfo.ID, SelectCount, false, 3);
                break;
            case QuickPurchaseShopType.MasterShop:
                if (SelectCount * currentInfo.price > PlayerInfo.GetInt(PlayerInfo.Type.MasterPoint))
                {
                    HintMsgView.Hint(PlayerInfo.GetStrName(PlayerInfo.Type.MasterPoint) + GameGlobal.GetLang("不足, 无法购买"));
                    return;
                }
                GameNetworkManager.Request_MasterShopBuy(currentInfo.goodid, SelectCount);
                break;
        }
    }


    static UnityAction eio;
    static Action<int> eip;
}
