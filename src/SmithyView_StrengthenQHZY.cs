/*
 * Lets the player pick two pieces of equipment and swap their forge and append levels for a
 * crystal cost. Items arrive through subscribed events into a left and a right slot, chosen by two
 * toggles. Each change runs RefreshCost, which redraws the level labels and prices the swap from
 * two level-to-cost tables read from config. The button checks the choice and balance, then asks
 * for confirmation before sending a request. One server reply reports the outcome code, and a
 * second server message clears both slots.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class SmithyView_StrengthenQHZY : MonoBehaviour
{
    private Toggle tgl_leftItem;
    private Toggle tgl_righttItem;

    private Dictionary<int, int> qianghuacost = new Dictionary<int, int>();
    private Dictionary<int, int> zhuijiacost = new Dictionary<int, int>();

    /// <summary>
    /// Slot icons; their GoodInfo is the data the cost and labels are read from, so a slot counts
    /// as filled only when both its id and GoodInfo are set.
    /// </summary>
    private PackItem leftItem;
    private PackItem rightItem;

    private Text txt_levelLeft;
    private Text txt_levelRight;

    private GameObject obj_starLeft;
    private GameObject obj_starRight;

    private Image img_starLeft;
    private Image img_starRight;

    private Button btn_do;

    private CurrencyInfo cryif_need;
    private CurrencyInfo cryif_have;

    /// <summary>
    /// Ids last placed by SmithyItemChosed, kept so ClearNullChooseItem can detect when that item
    /// has left the role's goods list.
    /// </summary>
    private long lastId1;
    private long lastId2;

    /// <summary>
    /// Ids of the items now in each slot, where 0 means the slot is empty; these are what the
    /// button checks and what is published to listeners.
    /// </summary>
    private long itemId1;
    private long itemId2;

    private static Action<int> evc;
    private static Action<int> evd;

    private void Awake()
    {
        tgl_leftItem = transform.Find("tgl_groupItem/tgl_itemLeft").GetComponent<Toggle>();
        tgl_righttItem = transform.Find("tgl_groupItem/tgl_itemRight").GetComponent<Toggle>();
        leftItem = PackItem.CreateSmithyIcon(transform.Find("packItem_left"), PackItemType.SmithyCostL);
        rightItem = PackItem.CreateSmithyIcon(transform.Find("packItem_right"), PackItemType.SmithyCostL);

        txt_levelLeft = transform.Find("txt_levelLeft").GetComponent<Text>();
        txt_levelRight = transform.Find("txt_levelRight").GetComponent<Text>();

        obj_starLeft = transform.Find("obj_starLeft").gameObject;
        obj_starRight = transform.Find("obj_starRight").gameObject;

        img_starLeft = transform.Find("obj_starLeft/img_starLeft").GetComponent<Image>();
        img_starRight = transform.Find("obj_starRight/img_starRight").GetComponent<Image>();

        btn_do = transform.Find("btn_do").GetComponent<Button>();

        cryif_need =  transform.Find("cryif_need").GetComponent<CurrencyInfo>();
        cryif_have = transform.Find("cryif_have").GetComponent<CurrencyInfo>();
    }

    /// <summary>
    /// Unity calls OnEnable after Awake and before Start, so the first OnEnable refresh runs before
    /// the tables load; it can only skip them because both slots are still empty.
    /// </summary>
    private void Start()
    {
        btn_do.onClick.AddListener(btnDoCallback);

        // The tables must be loaded before RefreshCost, which indexes them by level.
        LoadXml();
        RefreshCost();

        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_SmithyRefreshRightIcon, ClearRightIcon);
        MonoEventManager.Subscribe<int, int, SmithyItem>(gameObject, "AddRightIcon", "Smithy", SmithyItemChosed);
        MonoEventManager.Subscribe<int, int, GoodsData>(gameObject, "OnlyAddRightIcon", "Smithy", SmithyItemRight);

        MonoEventManager.Subscribe(gameObject, "LeftItemUpdated", "Smithy", PublishChoseItemToLeft);
        MonoEventManager.Subscribe(gameObject, "ClearSmithyChoose", "Smithy", ReChooseSwap);

        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_EQUIPMENT_TRANSFROM, getServerResult);
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_MESSAGE_EQUIP_CHANGE, onSwapComplete);

        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_SmithyRefreshLeftIcon, SmithyItemLeft);
    }

    private void OnEnable()
    {
        RefreshCost();
    }

    /// <summary>
    /// Handles the transfer reply: field 0 holds a result code, with 0 meaning success and negative
    /// codes each mapped to a hint. The slots are not cleared here; onSwapComplete does that.
    /// </summary>
    private void getServerResult(NetworkEventArgs e)
    {
        // The reply must carry exactly 22 fields; any other count is reported through
        // AssertException and the reply is dropped.
        if (!GameGlobal.AssertException(e.fields.Length == 22,
            string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds) e.CmdID)))
        {
            return;
        }
        int result = int.Parse(e.fields[0]); //返回的结果

        switch (result)
        {
            case 0:
            {
                LogicEvnetSystem.Publish(LogicEventType.EVE_ResetBagGROUP_UI, new object[] {false});
                break;
            }
            case -1:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("没有找到左边物品"));
                    break;
                }
            case -2:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("没有找到右边物品"));
                    break;
                }
            case -3:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("物品不属于装备"));
                    break;
                }
            case -4:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("物品不在背包中"));
                    break;
                }
            case -5:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("只有强化过的装备才能转移强化等级"));
                    break;
                }
            case -6:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("只有追加过的装备才能转移追加等级"));
                    break;
                }
            case -7:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("水晶不足"));
                    string[] msgText = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                    // Only callback index 2 opens the exchange shop; index 1 does nothing.
                    HintMsgView.ShowMessageBox("提示", "您的水晶不足，是否前往兑换", msgText, (i) =>
                    {
                        switch (i)
                        {
                            case 1:
                                break;
                            case 2:
                                UISystem.Push(new ShopUIExchangeContent());
                                break;
                        }
                    });
                    break;
                }
            case -8:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("转移失败"));
                    break;
                }
            default:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("未知的错误码：" + result + "：TCPServerCmds.CMD_SPR_EQUIPMENT_TRANSFROM"));
                    break;
                }
        }
    }

    /// <summary>
    /// Empties both slots after the server's equipment-change message, publishes the empty pair and
    /// makes the left toggle active again for the next pick.
    /// </summary>
    private void onSwapComplete(NetworkEventArgs e)
    {
        itemId1 = 0;
        itemId2 = 0;
        leftItem.GoodInfo = null;
        rightItem.GoodInfo = null;

        // The hint must read the price before RefreshCost below, because with both slots empty
        // RefreshCost sets the needed count to 0.
        HintMsgView.Hint(string.Format(GameGlobal.GetLang("花费{0}水晶，成功互换强化及附魔属性"), cryif_need.count.ToString()));

        PublishChoseItemToLeft();
        RefreshCost();
        tgl_leftItem.isOn = true;
    }

    /// <summary>
    /// Same reset as after a swap, but with no hint.
    /// </summary>
    private void ReChooseSwap()
    {
        itemId1 = 0;
        itemId2 = 0;
        leftItem.GoodInfo = null;
        rightItem.GoodInfo = null;

        PublishChoseItemToLeft();
        RefreshCost();

        tgl_leftItem.isOn = true;
    }

    private void ClearRightIcon(LogicEventType e, object[] t)
    {
        ClearNullChooseItem();
    }

    /// <summary>
    /// Clears any slot whose last chosen item is gone from the role's goods list, for example after
    /// it was used or sold; it does nothing while no role or goods list exists.
    /// </summary>
    private void ClearNullChooseItem()
    {
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }

        if (GameGlobal.Data.roleData.GoodsDataList == null)
        {
            return;
        }

        if (lastId1 != 0)
        {
            var gd = GameGlobal.Data.roleData.GoodsDataList.Find(q => q.Id == lastId1);
            if (gd == null)
            {
                lastId1 = 0;
                itemId1 = 0;
                leftItem.GoodInfo = null;
                txt_levelLeft.text = string.Empty;
                obj_starLeft.SetActive(false);
            }
        }

        if (lastId2 != 0)
        {
            var gd = GameGlobal.Data.roleData.GoodsDataList.Find(q => q.Id == lastId2);
            if (gd == null)
            {
                lastId2 = 0;
                itemId2 = 0;
                rightItem.GoodInfo = null;
                txt_levelRight.text = string.Empty;
                obj_starRight.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Places a picked item in the slot whose toggle is on, but only for the strengthen page and
    /// its exchange sub-page. Example: both slots empty with the left toggle on; picking A fills
    /// the left and moves the toggle to the right; picking B fills the right, and since the left is
    /// filled the toggle stays right, so a third pick C replaces B.
    /// </summary>
    private void SmithyItemChosed(int paget1, int paget2, SmithyItem smitem)
    {
        // Drops stale slots first so the duplicate check below does not compare against items that
        // no longer exist.
        ClearNullChooseItem();

        if (paget1 != (int)smithyType.strengthen || paget2 != (int)smithyStrengthenType.strengthExchange)
        {
            return;
        }
        long id = smitem.itemId;
        // The same item cannot sit in both slots; picking the item already in the target slot is
        // refused as well.
        if (id == itemId1 || id == itemId2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该装备已经添加"));
            return;
        }
        if (tgl_leftItem.isOn)
        {
            itemId1 = id;
            lastId1 = itemId1;
            leftItem.GoodInfo = smitem.ItemGoodsData;
            if (itemId2 == 0)
            {
                lastId2 = 0;
                tgl_leftItem.isOn = false;
                tgl_righttItem.isOn = true;
            }
        }
        else
        {
            itemId2 = id;
            lastId2 = itemId2;
            rightItem.GoodInfo = smitem.ItemGoodsData;
            if (itemId1 == 0)
            {
                lastId1 = 0;
                tgl_righttItem.isOn = false;
                tgl_leftItem.isOn = true;
            }
        }
        PublishChoseItemToLeft();
        RefreshCost();
    }

    /// <summary>
    /// Fills the left slot from a logic event whose args are two ints and a GoodsData; it acts only
    /// when they are 2 and 3. It does not set lastId1, so ClearNullChooseItem does not track this
    /// item.
    /// </summary>
    private void SmithyItemLeft(LogicEventType e, object[] t)
    {
        var id = (int) t[0];
        var arg = (int) t[1];
        var gd = t[2] as GoodsData;
        if (id != 2 || arg != 3)
        {
            return;
        }
        itemId1 = gd.Id;
        leftItem.GoodInfo = gd;
        RefreshCost();
    }

    /// <summary>
    /// Fills the right slot without the duplicate check or toggle handling of SmithyItemChosed, and
    /// without setting lastId2.
    /// </summary>
    private void SmithyItemRight(int paget1, int paget2, GoodsData gd)
    {
        if (paget1 != (int)smithyType.strengthen || paget2 != (int)smithyStrengthenType.strengthExchange)
        {
            return;
        }
        itemId2 = gd.Id;
        rightItem.GoodInfo = gd;
        RefreshCost();
    }


    /// <summary>
    /// Shows each filled slot's append level out of its maximum, its forge level and its star
    /// sprite, and hides both for an empty slot.
    /// </summary>
    private void UpdateLevelInfo()
    {
        if (itemId1 == 0)
        {
            txt_levelLeft.gameObject.SetActive(false);
            obj_starLeft.SetActive(false);
        }
        else
        {
            txt_levelLeft.gameObject.SetActive(true);
            if (leftItem.GoodInfo == null)
                return;
            var maxlevel = GameGlobal.GetMaxZhuijiaLevelByGoodsData(leftItem.GoodInfo);
            txt_levelLeft.text = GameGlobal.GetLang("附魔属性") + ": +" + string.Format("{0}/{1}", leftItem.GoodInfo.AppendPropLev, maxlevel);
            txt_levelLeft.text += "\n";
            txt_levelLeft.text += GameGlobal.GetLang("强化等级") + ": +" + leftItem.GoodInfo.Forge_level;
            obj_starLeft.SetActive(true);
            var data = GameGlobal.CalEquipForgeInfo(leftItem.GoodInfo);
            GlobalMethod.SetForgeStarSprite(img_starLeft,data.Starlevel1,data.Starlevel2); 
        }

        if (itemId2 == 0)
        {
            txt_levelRight.gameObject.SetActive(false);
            obj_starRight.SetActive(false);
        }                
        else
        {
            txt_levelRight.gameObject.SetActive(true);
            // Expects rightItem.GoodInfo to be set whenever itemId2 is nonzero.
            var maxlevel = GameGlobal.GetMaxZhuijiaLevelByGoodsData(rightItem.GoodInfo);
            txt_levelRight.text = GameGlobal.GetLang("附魔属性") + ": +" + string.Format("{0}/{1}", rightItem.GoodInfo.AppendPropLev, maxlevel);
            txt_levelRight.text += "\n";
            obj_starRight.SetActive(true);
            var data = GameGlobal.CalEquipForgeInfo(rightItem.GoodInfo);
            GlobalMethod.SetForgeStarSprite(img_starRight, data.Starlevel1, data.Starlevel2);
            txt_levelRight.text += GameGlobal.GetLang("强化等级") + ": +" + rightItem.GoodInfo.Forge_level;
        }
    }

    /// <summary>
    /// Sends the current pair of ids, either of which may be 0, so other panels can mark the chosen
    /// items.
    /// </summary>
    private void PublishChoseItemToLeft()
    {
        LogicEvnetSystem.Publish("SmithyItemStrengthenAdded", "Smithy", itemId1, itemId2);
    }

    /// <summary>
    /// Prices the swap by the higher level on each side, because each item ends up with the other's
    /// levels.
    /// </summary>
    private void RefreshCost()
    {
        UpdateLevelInfo();

        // If either slot has no goods data, the cost is zeroed.
        if (leftItem.GoodInfo == null || rightItem.GoodInfo == null)
        {
            cryif_need.SetCount(0);
            return;
        }

        if (itemId1 != 0 && itemId2 != 0)
        {
            var left = leftItem.GoodInfo;
            var right = rightItem.GoodInfo;
            // Example: left forge 5, append 2 and right forge 3, append 4 give maxforge 5 and
            // maxapplev 4, so the cost is qianghuacost[5] + zhuijiacost[4].
            var maxforge = left.Forge_level <= right.Forge_level ? right.Forge_level : left.Forge_level;
            var maxapplev = left.AppendPropLev <= right.AppendPropLev ? right.AppendPropLev : left.AppendPropLev;

            // Both maxima must be keys in their tables; a level missing from the config throws
            // KeyNotFoundException here.
            cryif_need.SetCount(qianghuacost[maxforge] + zhuijiacost[maxapplev]);
        }
        else
        {
            cryif_need.SetCount(0);
        }

        // Reached only when both slots have goods data; an empty slot returns before the balance
        // is refreshed.
        cryif_have.Refresh();
    }

    /// <summary>
    /// Reads each chuanchengItem's Type, Level and Cost, with -1 for a missing attribute. Type 1
    /// rows go to qianghuacost and every other type, including -1, goes to zhuijiacost. A level
    /// repeated within one table makes Dictionary.Add throw.
    /// </summary>
    private void LoadXml()
    {
        XElement xml = GameGlobal.GetGameResXml("Config/Chuancheng.xml");
        List<XElement> xList = GameGlobal.GetXElementList(xml, "chuanchengItem");
        for (int i = 0; i < xList.Count; i++)
        {
            var type = GameGlobal.GetXElementAttributeInt(xList[i], "Type", -1, false);
            var level = GameGlobal.GetXElementAttributeInt(xList[i], "Level", -1, false);
            var cost = GameGlobal.GetXElementAttributeInt(xList[i], "Cost", -1, false);
            if(type == 1)
            {
                qianghuacost.Add(level, cost);
            }
            else
            {
                zhuijiacost.Add(level, cost);
            }
        }
    }

    private void btnDoCallback()
    {
        GlobalMethod.PlayUISound("ui_4");
        if (itemId1 == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("第一件装备未选择"));
            return;
        }
        if (itemId2 == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("第二件装备未选择"));
            return;
        }

        // The balance check runs before the null check below, so it can compare a stale cost left
        // when a slot is cleared without a following RefreshCost.
        if (cryif_need.count > cryif_have.count)
        {
            HintMsgView.Hint(GameGlobal.GetLang("水晶不足"));
            string[] msgText = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("您的水晶不足，是否前往兑换"), msgText, (i) =>
            {
                switch (i)
                {
                    case 1:
                        break;
                    case 2:
                        UISystem.Push(new ShopUIExchangeContent());
                        break;
                }
            });
            return;
        }
        if(leftItem.GoodInfo == null || rightItem.GoodInfo == null)
        {
            HintMsgView.Hint("leftItem.GoodInfo == null || rightItem.GoodInfo == null");
            return;
        }

        // A zero price alone does not block the swap; it is refused only when all four levels are
        // also 0, since there is nothing to swap.
        if (cryif_need.count == 0)
        {
            if (leftItem.GoodInfo.AppendPropLev == 0 && leftItem.GoodInfo.Forge_level == 0 &&
                rightItem.GoodInfo.AppendPropLev == 0 && rightItem.GoodInfo.Forge_level == 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("只有强化过或附魔过的装备才可以互换"));
                return;
            }
        }

        string[] msgT = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        // The two items are captured now, so the request sends these ids even if the slots change
        // while the dialog is open.
        var gd1 = leftItem.GoodInfo;
        var gd2 = rightItem.GoodInfo;
        string nameStr = GameGlobal.GetLang("确定要交换") + GetName(gd1) + GameGlobal.GetLang("和") + GetName(gd2) + GameGlobal.GetLang("强化及附魔属性等级吗？")
            + "\n" + GameGlobal.GetLang("本次交换需要消耗") + GlobalMethod.ChangeStrColor(cryif_need.count.ToString(), "fff43d") + GameGlobal.GetLang("水晶")+"\n\n"
            + GameGlobal.GetLang("<color=#f4c552>(铸造互换成功后, 未绑定的装备将自动绑定)</color>");
        

        HintMsgView.ShowMessageBox(GameGlobal.GetLang("转移"), nameStr, msgT, i =>
        {
            if (i != 2)
            {
                return;
            }
            // Only confirmation (index 2) sends the request; the final 3 is passed as it stands.
            GameNetworkManager.SpriteNewChuancheng(gd1.Id, gd2.Id, 3);
        }, "startQHZY", false);
    }

    /// <summary>
    /// Returns the localized title of the item's config entry, or an empty string when the GoodsID
    /// has no entry.
    /// </summary>
    public string GetName(GoodsData goodsData)
    {
        var goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);
        if (null != goodNode)
        {
            return GameGlobal.GetLang(goodNode.Title);
        }
        return string.Empty;
    }
}
