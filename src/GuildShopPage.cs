/*
 * Runs a guild shop panel whose widgets all come from a CommonShopView on the same object.
 * InitGuildShop builds the tab toggles from config and turns one on, which sets NowGuildShopTab;
 * that setter calls RefreshGuildShopPage, which fills pooled item toggles with the tab's exchange
 * items, their limits and lock masks. Turning an item on stores it in _nowSelectedExChangeItem and
 * fills the right-hand panel, resetting the quantity to 1. The plus and minus buttons step that
 * quantity, and the buy button checks the remaining limit and currency before sending the request.
 * Awake must run before InitGuildShop, because the backdrop and templates are fetched there.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using TeldeRia.Client.Module.GUI;

public class GuildShopPage : MonoBehaviour
{
    /// <summary>
    /// Invoked by the close button with no null check, so closeGuildShop must be assigned before
    /// the panel can be closed.
    /// </summary>
    public delegate void CloseGuildShop();

    #region shop 代理

    private Button btn_closeGuildShop;
    private Button btn_buyGuildShopItem;
    private Transform _guildItemGrid;
    private GameObject _guildShopItem;
    private Text _rightGuidShopGoodsName;
    private Text _rightGuidShopGoodsDes;
    private Text _rightGuidShopGoodsNum;
    private Text _rightGuidShopGoodsPrice;
    private Text _rightGuidShopGoodsLv;
    private Button btn_reduceForGuildShop;
    private Button btn_plusForGuildShop;
    private Text _numToBuy;
    private Text _totalPrice;
    private Text _ownBanggong;
    private GameObject _guildShopTabItem;
    private GameObject _blackBG;
    /// <summary>
    /// Item pool only grows; entries beyond the current tab's count are hidden, not destroyed.
    /// </summary>
    private List<Transform> _guildItemPool = new List<Transform>();
    /// <summary>
    /// Maps each pooled item object to the exchange item it currently shows, and is overwritten on
    /// every refresh.
    /// </summary>
    private Dictionary<GameObject, ExChangeItem> _guildItemDic = new Dictionary<GameObject, ExChangeItem>();
    private List<GameObject> _guildShopTabPool = new List<GameObject>();
    /// <summary>
    /// Toggle to config tab ID, read when a tab toggle turns on.
    /// </summary>
    private Dictionary<Toggle, int> _guildShopTabDic = new Dictionary<Toggle, int>();

    private ExChangeItem _nowSelectedExChangeItem;
    private int nowShopLevel;
    private int _nowGuildShopTab;
    /// <summary>
    /// Goods ID to preselect on the next refresh; -1 means none.
    /// </summary>
    private int _selectedGoodsID;

    /// <summary>
    /// When true, a refresh selects the first item; when false, it reselects the previous selection
    /// by id.
    /// </summary>
    public bool needReset = false;

    private string jinbiIconname;
    CommonShopView commonobj;
    public CloseGuildShop closeGuildShop;

    /// <summary>
    /// The setter refreshes on every assignment, even of the same value, so OnGuildShopTabChanged
    /// compares before assigning.
    /// </summary>
    private int NowGuildShopTab
    {
        get
        {
            return _nowGuildShopTab;
        }
        set
        {
            this._nowGuildShopTab = value;
            RefreshGuildShopPage();
        }
    }


    void Awake()
    {
        GetGuildShopPageComponents();
        // Localisation runs after the components are fetched.
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    private void GetGuildShopPageComponents()
    {
        commonobj = this.transform.GetComponent<CommonShopView>();
   
        btn_closeGuildShop = commonobj.btn_closeShop;
        btn_buyGuildShopItem = commonobj.btn_buyShopItem;
        _guildItemGrid = commonobj._itemGrid;
        _guildShopItem = commonobj._shopItem;
        _rightGuidShopGoodsName = commonobj._rightShopGoodsName;
        _rightGuidShopGoodsDes = commonobj._rightShopGoodsDes;
        _rightGuidShopGoodsNum = commonobj._rightShopGoodsNum;
        _rightGuidShopGoodsPrice = commonobj._rightShopGoodsPrice;
        _rightGuidShopGoodsLv = commonobj._rightShopGoodsLv;
        btn_reduceForGuildShop = commonobj.btn_reduceForShop;
        btn_plusForGuildShop = commonobj.btn_plusForShop;
        _numToBuy = commonobj._numToBuy;
        _totalPrice = commonobj._totalPrice;
        _ownBanggong = commonobj._ownJifen;
        _guildShopTabItem = commonobj._ShopTabItem;
        _blackBG = commonobj.guildShopBg;

        btn_closeGuildShop.onClick.AddListener(delegate()
        {
            _blackBG.SetActive(false);
            closeGuildShop();

        });

        // Sound is bound to press-down, separate from the click that closes.
        EventTriggerListener.Get(btn_closeGuildShop.gameObject).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };

        // Both step buttons pass their own object, and ChangeGuildShopNum picks the direction from
        // its name.
        btn_reduceForGuildShop.onClick.AddListener(delegate ()
            {
                ChangeGuildShopNum(btn_reduceForGuildShop.gameObject);

            });

            btn_plusForGuildShop.onClick.AddListener(delegate ()
            {
                ChangeGuildShopNum(btn_plusForGuildShop.gameObject);

            });
            
            btn_buyGuildShopItem.onClick.AddListener(SendBuyGuildItem);

            // Must run at setup because it sets jinbiIconname, which every item refresh uses for
            // its price icon.
            RefreshBasicIcon();
    }

    private void RefreshBasicIcon()
    {
        jinbiIconname = "Icon_banggong";
        commonobj.txt_title.text = "公会商店";
        spriteLoaderExt.LoadSprite(commonobj.priceicon, "common", jinbiIconname, true);
        spriteLoaderExt.LoadSprite(commonobj.ownpriceicon, "common", jinbiIconname, true);
        commonobj.buy_text.text = "购买";

    }

    private void SendBuyGuildItem()
    {
        GlobalMethod.PlayUISound("ui_9", "ui");
        // Remaining purchases are sellNum minus soldNum; with a limit of 5 and 3 sold, asking for
        // 3 fails because 3 > 2. The cost check then compares quantity times price with BangGong;
        // 2 × 100 = 200 against 150 fails. The request is sent only when both checks pass.
        int sellNum = GlobalMethod.GetGuildSellNum(_nowSelectedExChangeItem, nowShopLevel);
        int soldNum = GlobalMethod.GetGuildSoldNum(_nowSelectedExChangeItem.id);
        if (int.Parse(_numToBuy.text) > sellNum - soldNum)
        {
            HintMsgView.Hint(GameGlobal.GetLang("升级公会商店可增加购买次数"));
            return;
        }
        if (int.Parse(_numToBuy.text) * _nowSelectedExChangeItem.price > GameGlobal.Data.CurrentSession.roleData.BangGong)
        {
            HintMsgView.Hint(GameGlobal.GetLang("战功不足"));
            return;
        } 
        GameNetworkManager.SpriteBangHuiBuyGoods(_nowSelectedExChangeItem.id, int.Parse(_numToBuy.text));
    }

    private void ChangeGuildShopNum(GameObject obj)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Only objects named "But_Sub" or "Btn_Add" change the count, and SetCountPart clamps the
        // result to at least 1.
        if (obj.name == "But_Sub")
        {
            SetCountPart(int.Parse(_numToBuy.text) - 1);
        }
        else if (obj.name == "Btn_Add")
        {
            SetCountPart(int.Parse(_numToBuy.text) + 1);
        }
    }

    public void InitGuildShop(int selectedID,bool _needReset)
    {
        _blackBG.SetActive(true);
        _selectedGoodsID = selectedID;
        needReset = _needReset;
        List<GuildShopTab> tabList = DataTableManager.Get<ConfigGuild>().GuildShopTabs;

        // The tab pool grows to the config count; extra tabs stay hidden by the loop below.
        if (_guildShopTabPool.Count < tabList.Count)
        {
            int toAdd = tabList.Count - _guildShopTabPool.Count;
            for (int i = 0; i < toAdd; i++)
            {
                GameObject InstanceObj = Instantiate(_guildShopTabItem);
                InstanceObj.transform.SetParent(this.transform.Find("TabGroup"));
                InstanceObj.transform.localPosition = Vector3.zero;
                InstanceObj.transform.localScale = Vector3.one;
                _guildShopTabPool.Add(InstanceObj);
            }
        }

        // All tabs are hidden first, then only the first tabList.Count are reactivated.
        foreach (GameObject go in _guildShopTabPool)
        {
            go.SetActive(false);
        }

        for (int i = 0; i < tabList.Count; i++)
        {
            Toggle tog = _guildShopTabPool[i].GetComponent<Toggle>();
            // Old listeners are removed before isOn is cleared, so the reset fires no handler and
            // repeated InitGuildShop calls don't stack listeners. tog is declared inside the loop,
            // so each closure holds its own toggle.
            tog.onValueChanged.RemoveAllListeners();
            tog.isOn = false;
            _guildShopTabDic[tog] = tabList[i].TabID;
            _guildShopTabPool[i].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(tabList[i].TabName);
            tog.onValueChanged.AddListener(delegate(bool isOn)
            {
                OnGuildShopTabChanged(isOn, tog);
            });

            EventTriggerListener.Get(_guildShopTabPool[i]).onClick = delegate (GameObject o)
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
            };

            _guildShopTabPool[i].SetActive(true);
            //默认选中第一个Tab
            if (_selectedGoodsID >= 0 &&
                DataTableManager.Get<ConfigGuild>().exChangeItemsDic.ContainsKey(_selectedGoodsID))
            {
                if (Array.IndexOf(DataTableManager.Get<ConfigGuild>().exChangeItemsDic[_selectedGoodsID].tabIDs,
                        _guildShopTabDic[tog]) != -1)
                {
                    tog.isOn = true;
                }
            } 
            else if (i == 0)
            {
                tog.isOn = true;
            }
        }

        // Refreshes explicitly, because no toggle callback refreshes when the chosen tab equals
        // the current NowGuildShopTab.
        RefreshGuildShopPage();
        commonobj.dragHelper.Refresh();
    }

    private void OnGuildShopTabChanged(bool isOn, Toggle tog)
    {
        // Turning a toggle off is ignored, and reselecting the current tab causes no extra
        // refresh.
        if (isOn && NowGuildShopTab != _guildShopTabDic[tog])
        {
            NowGuildShopTab = _guildShopTabDic[tog];
        }
    }

    public void RefreshGuildShopPage()
    {
        // The shop level is read first, because limits and lock states below depend on it.
        nowShopLevel = GlobalMethod.GuildShopLevel();
        List<ExChangeItem> showList = GetGuildShopInfoByTab();
        // Each new item's closure captures its own object, so OnSelectGuildShopItem can look up
        // what it shows in _guildItemDic.
        while (_guildItemPool.Count < showList.Count)
        {
            GameObject Go = Instantiate(_guildShopItem);
            Go.transform.SetParent(_guildItemGrid);
            Go.transform.localPosition = Vector3.zero;
            Go.transform.localScale = Vector3.one;
            Go.SetActive(true);
            _guildItemPool.Add(Go.transform);
            Go.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool isOn)
            {
                OnSelectGuildShopItem(isOn, Go);
            });

            EventTriggerListener.Get(Go).onClick = delegate (GameObject o)
            {
                GlobalMethod.PlayUISound("ui_6", "ui");
            };

        }
        for (int i = 0; i < showList.Count; i++)
        {
            Transform item = _guildItemPool[i];
            Toggle itemTog = item.GetComponent<Toggle>();
            // Clearing isOn fires OnSelectGuildShopItem with false, which does nothing, so stale
            // selections clear quietly.
            itemTog.isOn = false;
            ExChangeItem exItem = showList[i];
            // The first comma-separated field of Detail is the goods ID used for the icon and
            // level text.
            string[] detail = exItem.Detail.Split(',');
            GoodNode good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(detail[0]));
            item.Find("Title").GetComponent<Text>().text = GameGlobal.GetLang(exItem.Name);
            GlobalMethod.AsynLoadSprite(item.Find("GoodIcon").GetComponent<UnityEngine.UI.Image>(), "goods", good.IconCode, false);
            LanguagesManager.Instance.OnLoadSprite(item.Find("saleOutbg").GetComponent<Image>(), "common", "nshop_saled", false);

            item.Find("Price").GetComponent<Text>().text = exItem.price.ToString();
 
            spriteLoaderExt.LoadSprite(item.transform.Find("jinbi").GetComponent<Image>(), "common", jinbiIconname, true);

            string lvTxt = "Lv:" + good.needLevel;
            item.transform.Find("LV").GetComponent<Text>().text = lvTxt;
            //显示限购和售罄
            Text Xiangou = item.Find("XiangouText").GetComponent<Text>();
            GameObject Xiangoubg = item.Find("xiangoubg").gameObject;
            GameObject Mask = item.Find("Mask").gameObject;
            GameObject soldOutBg = item.Find("saleOutbg").gameObject;
            // Despite its name, remainNum is the sell limit at this shop level. With a limit of 5
            // and 2 sold, the badge shows 3; with 5 sold, the sold-out background shows instead.
            int remainNum = GlobalMethod.GetGuildSellNum(exItem, nowShopLevel);
            int soldCount = GlobalMethod.GetGuildSoldNum(exItem.id);
            if (remainNum > soldCount)
            {
                Xiangou.text = String.Format(GameGlobal.GetLang("限购{0}"), remainNum - soldCount);
                Xiangoubg.gameObject.SetActive(true);
                soldOutBg.SetActive(false);
            }
            else
            {
                Xiangou.text = string.Empty;
                Xiangoubg.SetActive(false);
                soldOutBg.SetActive(true);
            }

            // An item whose unlock level is above the shop level can't be toggled, and its mask
            // names the required level.
            if (exItem.unlock > nowShopLevel)
            {
                itemTog.interactable = false;
                Mask.SetActive(true);
                Mask.transform.Find("masktext").GetComponent<Text>().text =
                    StringUtils.substitute(GameGlobal.GetLang("需要{0}级公会商店"), exItem.unlock);
            }
            else
            {
                itemTog.interactable = true;
                Mask.SetActive(false);
            }

            // The map is updated before any toggle turns on, so the selection handler finds the
            // new item.
            _guildItemDic[item.gameObject] = exItem;
            item.gameObject.SetActive(true);
            Toggle itemtoggle= item.GetComponent<Toggle>();
            // Each toggle turned on here fires OnSelectGuildShopItem, so the last item turned on
            // in the loop becomes the selection. The preselected ID, the first item on reset, or
            // the previous item by id can each turn one on.
            if (exItem.id == _selectedGoodsID)
            {
                itemtoggle.isOn = true;
            }

            if (needReset && i==0)
            {
                itemtoggle.isOn = true;
            }
            else if(!needReset && exItem.id == _nowSelectedExChangeItem.id)
            {
                itemtoggle.isOn = true;
            }
        }

        // Hides pooled items left over from a longer list.
        for (int i = showList.Count; i < _guildItemPool.Count; i++)
        {
            _guildItemPool[i].gameObject.SetActive(false);
        }

        // Clears the preselection so it applies to one refresh only.
        _selectedGoodsID = -1;
    }

    private List<ExChangeItem> GetGuildShopInfoByTab()
    {
        List<ExChangeItem> list = new List<ExChangeItem>();
        // Items keep config order, and the break adds an item once even if its tabIDs repeat the
        // tab.
        foreach (var exChangeItem in DataTableManager.Get<ConfigGuild>().exChangeItems)
        {
            foreach (var i in exChangeItem.tabIDs)
            {
                if (i == NowGuildShopTab)
                {
                    list.Add(exChangeItem);
                    break;
                }
            }
        }

        return list;
    }
    
    private void OnSelectGuildShopItem(bool isOn, GameObject o)
    {
        if (isOn)
        {
            // Relies on _guildItemDic having been filled for this object during the refresh.
            _nowSelectedExChangeItem = _guildItemDic[o];
            SetRightInfos();
        }
    }

    private void SetRightInfos()
    {
        string[] detail = _nowSelectedExChangeItem.Detail.Split(',');
        GoodNode good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(detail[0]));
        _rightGuidShopGoodsName.text = GameGlobal.GetLang(_nowSelectedExChangeItem.Name);
        _rightGuidShopGoodsDes.text = StringUtils.TakeOutLinBreak(GameGlobal.GetLang(good.Description));
        _rightGuidShopGoodsNum.text = String.Format(GameGlobal.GetLang("每周限购:{0}"), GlobalMethod.GetGuildSellNum(_nowSelectedExChangeItem, nowShopLevel));
        _rightGuidShopGoodsPrice.text = _nowSelectedExChangeItem.price.ToString();
        // The level line appears only when UnLockLevel is above 1. It shows needLevel but colours
        // red (ed4343) by comparing the role level with UnLockLevel.
        if (good.UnLockLevel > 1)
        {
            string lvTxt = "Lv:" + good.needLevel;
            _rightGuidShopGoodsLv.text = GameGlobal.Data.roleData.Level < good.UnLockLevel ? GlobalMethod.ChangeStrColor(lvTxt, "ed4343") : GlobalMethod.ChangeStrColor(lvTxt, "ffffff");
        }
        else
        {
            _rightGuidShopGoodsLv.text = string.Empty;
        }
        // SetCountPart reads _nowSelectedExChangeItem and nowShopLevel, so it must come after both
        // are set.
        SetCountPart(1); //设置购买数量默认为1
        // Locked items can be viewed but not bought.
        btn_buyGuildShopItem.interactable = (_nowSelectedExChangeItem.unlock <= nowShopLevel) ? true : false;
        spriteLoaderExt.LoadSprite(commonobj.rightGoodIcon, "goods", good.IconCode, true);


    }

    private void SetCountPart(int count) //设置购买数量部分
    {
        // Counts below 1 become 1, and minus is disabled at that floor.
        if (count <= 1)
        {
            count = 1;
            btn_reduceForGuildShop.interactable = false;
        }
        else
        {
            btn_reduceForGuildShop.interactable = true;
        }

        int sellNum = GlobalMethod.GetGuildSellNum(_nowSelectedExChangeItem, nowShopLevel);
        int soldNum = GlobalMethod.GetGuildSoldNum(_nowSelectedExChangeItem.id);
        _numToBuy.text = count.ToString();
        int realNeedGold = count * _nowSelectedExChangeItem.price;
        int own = GameGlobal.Data.CurrentSession.roleData.BangGong;
        _totalPrice.text =
            GlobalMethod.ChangeNumColor(realNeedGold);

        // Owned currency turns red when it is below the total cost.
        _ownBanggong.text = (own < realNeedGold) ? string.Format("<color=#{0}>{1}</color>", "ed4343", own) : GlobalMethod.ChangeNumColor(own);

        // Plus is enabled only if another unit stays within the limit and is affordable. With 3
        // remaining, count 2, price 100 and 350 owned, 2 < 3 and 350 − 200 = 150 ≥ 100, so it is
        // enabled; at count 3 it is disabled.
        if (count < sellNum - soldNum && own - realNeedGold >= _nowSelectedExChangeItem.price)
        {
            btn_plusForGuildShop.interactable = true;
        }
        else
        {
            btn_plusForGuildShop.interactable = false;
        }

    }

    #endregion
}
