/*
 * Shows the engagement cost prompt: it reads the required goods ID and count from the marriage
 * config, checks the player's bag, and decides whether engaging uses those goods or diamonds.
 * OnEnter fills both the diamond cost panels and the item panel, leaving the item panel visible,
 * and sets diamondV and canEngaged, which the engage button handler from Awake reads. With enough
 * goods, one click opens the engagement view; otherwise the first click switches to the cost
 * panels, and the second click opens the engagement view or offers the recharge shop.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Context that opens EngagedHintView through UISystem.
/// </summary>
public class EngagedHintViewContext : BaseContext
{
    public EngagedHintViewContext()
        : base(UIType.EngagedHintView)
    {
    }
}

public class EngagedHintView : BaseView
{
    Transform propItem;            //有道具时界面
    Transform cost;                //需要花钻时界面
    Transform mycost;              //我已有花钻时界面
    Button cancelBtn;
    Button engagedBtn;
    Button closeBtn;
    Button btnPlus;
    Text titleTxt;
    Image itemIcon;
    Text costTxt;
    Text mycostTxt;
    bool diamondV;
    /// <summary>
    /// Whether the diamond panels are showing; reset on each OnEnter, so every opening starts on
    /// the item panel.
    /// </summary>
    bool openDiamondV;
    bool canEngaged = true;

    void Awake()
    {
        propItem = transform.Find("item");
        cost = transform.Find("cost");
        mycost = transform.Find("mycost");
        cancelBtn = transform.Find("btn1").GetComponent<Button>();
        engagedBtn = transform.Find("btn2").GetComponent<Button>();
        closeBtn = transform.Find("btnClose").GetComponent<Button>();
        titleTxt = transform.Find("titleTxt").GetComponent<Text>();
        costTxt = transform.Find("cost/money").GetComponent<Text>();
        mycostTxt = transform.Find("mycost/money").GetComponent<Text>();
        btnPlus = transform.Find("mycost/btnPlus").GetComponent<Button>();
        itemIcon = transform.Find("item/icon").GetComponent<Image>();


        transform.Find("cost/Text (1)").GetComponent<Text>().text = GameGlobal.GetLang("总共消耗") + ":";
        transform.Find("mycost/Text (1)").GetComponent<Text>().text = GameGlobal.GetLang("总共拥有") + ":";

        transform.Find("btn1/Text").GetComponent<Text>().text = GameGlobal.GetLang("取消");
        transform.Find("btn2/Text").GetComponent<Text>().text = GameGlobal.GetLang("订婚");
        cancelBtn.onClick.AddListener(() => { UISystem.Pop(UIType.EngagedHintView); });
        closeBtn.onClick.AddListener(() => { UISystem.Pop(UIType.EngagedHintView); });
        engagedBtn.onClick.AddListener(() =>
        {
            // Enough goods are held, so the view closes and the engagement view opens directly.
            if (!diamondV)      //道具
            {
                UISystem.CloseView(UIType.EngagedHintView, false);
                UISystem.Push(new EngagedViewContext(), false);
            }
            else               //钻石
            {
                // In diamond mode, the first click only switches panels, and the next click
                // decides.
                if (!openDiamondV)
                {
                    openDiamondV = true;
                    cost.gameObject.SetActive(true);
                    mycost.gameObject.SetActive(true);
                    propItem.gameObject.SetActive(false);
                }
                else
                {
                    UISystem.CloseView(UIType.EngagedHintView, false);
                    if (canEngaged)
                    {
                        UISystem.Push(new EngagedViewContext(), false);
                    }
                    else
                    {
                        string[] btn_text = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("您的钻石不足，是否前往充值界面"), btn_text, (i) =>
                        {
                            // Result 2 opens the recharge shop tab; result 1 does nothing further.
                            switch (i)
                            {
                                case 1:
                                    break;
                                case 2:
                                    UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi), false);
                                    break;
                            }
                        });
                    }
                }
            }
        });
    }

    public override void OnEnter(BaseContext context)
    {
        // A null bag list is treated as empty, so every held count below is 0.
        var goodsdata = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
        if (goodsdata == null)
            goodsdata = new System.Collections.Generic.List<GoodsData>();


        //订婚订单配置项
        string str = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedGoods");
        // Only the first '|' segment is used; its first two comma fields are the goods ID and the
        // required count, so a segment such as 101,2 means goods 101 is needed twice.
        string[] ss = str.Split('|');
        string[] data = ss[0].Split(',');
        //转换为数字
        int _GoodsID;
        int _GoodsNum;
        try
        {
            //物品ID
            _GoodsID = int.Parse(data[0]);
            //物品数量
            _GoodsNum = int.Parse(data[1]);
        }
        catch (System.Exception ex)
        {
            throw ex;
        }

        GoodsData goodsInBag = null;
        // Only the first bag entry with that ID is used; other stacks of the same ID are not
        // added.
        for(int i = 0; i < goodsdata.Count; i++)
        {
            var goods = goodsdata[i];
            if (goods.GoodsID == _GoodsID)
            {
                goodsInBag = goods;
                break;
            }
        }
        //订婚订单数据
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsID);
        //需要消耗钻石
        SetCost(goodNode, goodsInBag, _GoodsID, _GoodsNum);
        //需要消耗物品
        SetItem(goodNode, goodsInBag, _GoodsNum);

        // SetItem runs after SetCost, so every opening shows the item panel first, even in diamond
        // mode.
        openDiamondV = false;
        // A required count of 0 also selects diamond mode.
        if (goodsInBag == null || goodsInBag.GCount < _GoodsNum || _GoodsNum == 0)
        {
            diamondV = true;
        }
        else
        {
            diamondV = false;
        }
    }

    /// <summary>
    /// 需要消耗钻石的界面处理
    /// </summary>
    /// <param name="node"></param>
    /// <param name="gooddata"></param>
    /// <param name="GoodsID"></param>
    /// <param name="Num"></param>
    private void SetCost(GoodNode node, GoodsData gooddata, int GoodsID, int Num)
    {
        // Panels are switched before the null check, so they change even when nothing else is
        // filled.
        cost.gameObject.SetActive(true);
        mycost.gameObject.SetActive(true);
        propItem.gameObject.SetActive(false);

        // Returns only when both the config node and the bag entry are missing.
        if (node == null && gooddata == null) return;

        int curNum = gooddata != null ? gooddata.GCount : 0;
        titleTxt.text = GameGlobal.GetLang("订婚需要") + "【" + GameGlobal.GetLang(node.Title) + "】<color=#ffff00>(" + curNum + "/" + Num + ")</color>";

        int MayType = 1;
        NodeMall Mallitem = DataTableManager.Get<ConfigMall>().GetGoodByID(MayType, GoodsID);
        // The cost covers only the missing units: needing 3 while holding 1 at price 100 gives
        // 200, and holding more than needed gives a negative cost.
        int costnum = (Num - curNum) * Mallitem.OrigPrice;
        costTxt.text = costnum.ToString();

        // The balance is the Money4 currency, shown as text and compared as a long.
        long MyMoney = GlobalMethod.StrToLong(PlayerInfo.GetStr(PlayerInfo.Type.Money4));
        mycostTxt.text = PlayerInfo.GetStr(PlayerInfo.Type.Money4);
        // canEngaged is recomputed from the current balance on every opening of this view instance.
        canEngaged = MyMoney >= costnum;
        // Listeners are cleared and re-added on every OnEnter, so repeated openings keep one handler. The
        // same applies to the icon button in SetItem.
        btnPlus.onClick.RemoveAllListeners();
        btnPlus.onClick.AddListener(() => { UISystem.Pop(null, true); UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi), false); });
    }

    /// <summary>
    /// 需要消耗物品的界面处理
    /// </summary>
    /// <param name="node"></param>
    /// <param name="gooddata"></param>
    /// <param name="needNum"></param>
    private void SetItem(GoodNode node, GoodsData gooddata, int needNum)
    {
        propItem.gameObject.SetActive(true);
        cost.gameObject.SetActive(false);
        mycost.gameObject.SetActive(false);

        // Without a config node, the title, icon and count keep their previous values.
        if (node == null) return;

        int curNum = gooddata != null ? gooddata.GCount : 0;
        titleTxt.text = GameGlobal.GetLang("订婚需要") + "【" + GameGlobal.GetLang(node.Title) + "】<color=#ffff00>(" + curNum + "/" + needNum + ")</color>";

        GlobalMethod.AsynLoadSprite(itemIcon,"goods", node.IconCode.ToString(),false);
        Text countText = propItem.Find("count").GetComponent<Text>();
        // The count is shown in a light color when enough goods are held and in red otherwise.
        if (curNum >= needNum)
        {
            countText.text = "<color=#FAF2E1>(" + curNum + "/" + needNum + ")</color>";
        }
        else
        {
            countText.text = "<color=#FF3D3D>(" + curNum + "/" + needNum + ")</color>";
        }

        //tips响应
        Button iconButton = propItem.transform.GetComponent<Button>();
        iconButton.onClick.RemoveAllListeners();
        iconButton.onClick.AddListener(() =>
        {
            // The tips view shows dummy goods built from the config ID, not the player's own
            // stack.
            GoodsData temgood = GameGlobal.GetDummyGoodsData(node.ID);
            UISystem.Push(new TipsContext(new TipsData(temgood, TipsSender.Engaged)), false);
        });
    }

}
