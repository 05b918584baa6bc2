/*
 * Popup that unlocks an extra pet grid slot, paid with a consumable item or, when the player holds
 * too few, with diamonds. SetCurrentCostInfo fills the popup and decides whether a purchase is
 * needed. The confirm button then either sends the unlock request at once or first switches to a
 * diamond cost view. buyAction, canAddGrid and costItemid carry state between these calls, so the
 * purchase path takes two confirm clicks: one to show the diamond price and one to send.
 * Cancelling resets that state and hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class PetAddGridView : MonoBehaviour
{

    Button confirm_btn;
    Button cancle_btn;
    Text title;
    Image itemIcon;
    Text itemNum;
    Transform itemTrans;
    Transform costDimondTrans;
    Transform ownDimondTrans;
    Text costDimondValue;
    Text ownDimondValue;

    //默认消耗灵兽固定消耗品
    bool buyAction;
    /// <summary>
    /// Owned and required counts of the unlock item, filled by SetCurrentCostInfo and used by
    /// showCostDimondData to price the shortfall.
    /// </summary>
    int ownItemCount, costItemNum;
    /// <summary>
    /// Turns false only when owned diamonds fall short of the price; SetCurrentCostInfo and cancel
    /// set it back to true.
    /// </summary>
    private bool canAddGrid = true;
    int costItemid = 44990031;

    //开启框初始化显示钻石消耗数据
    public void SetCurrentCostInfo()
    {
        canAddGrid = true;
        costItemid = PetManager.GetAddGridItemId();
        GoodNode good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(costItemid);
        ownItemCount = GameGlobal.GetTotalGoodsCountByID(costItemid);
        costItemNum = PetManager.GetAddCurrentPetGridCostValue();

        string s_itemNum = "(" + ownItemCount + "/" + costItemNum + ")";
        string goodName = good.Title;

        title.text = GameGlobal.GetLang("解锁需要消耗") + "[" + GameGlobal.GetLang(goodName) + "]" + s_itemNum;
        itemNum.text = (ownItemCount + "/" + costItemNum);

        itemTrans.gameObject.SetActive(true);
        confirm_btn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("解锁");

        GlobalMethod.AsynLoadSprite(itemIcon, "goods", good.IconCode);
        // Marks that the item shortfall must be paid in diamonds; owning 2 of the 5 needed sets it
        // true.
        if (ownItemCount < costItemNum)
        {
            buyAction = true;
        }
        else
        {
            buyAction = false;
        }
    }


    //上方为界面数据初始化
    //-------------------------------------------
    //下方为界面交互


    void confirmAddGridAction()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Three outcomes: show the diamond price, prompt for recharge after a failed diamond
        // check, or send the unlock request with the current costItemid.
        if (buyAction && canAddGrid)
        {
            showCostDimondData();
        }
        else if (buyAction && !canAddGrid)
        {
            string[] btns = { GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("您的钻石不足，是否前往充值界面"), btns, (i) => 
            {
                if (i == 1)
                {
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("ShopRecharge", "chongzhi");
                    UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi), false);
                    cancleCurrentAction();
                    GlobalMethod.PlayUISound("ui_5", "ui");
                }
            });
        }
        else
        {
            GameNetworkManager.PetGirdAddAction(costItemid);
            cancleCurrentAction();
        }
    }
    void showCostDimondData()
    {
        itemTrans.gameObject.SetActive(false);
        costDimondTrans.gameObject.SetActive(true);
        ownDimondTrans.gameObject.SetActive(true);

        int resType = 1;
        NodeMall node = DataTableManager.Get<ConfigMall>().GetGoodByID(resType, costItemid);//获取商城道具金额
        int costDimond = 0;
        if (node == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("error：商城中没有此商品"));
        }
        else
        {
            // Only the missing items are priced: needing 5, owning 2, at a price of 10 gives
            // (5-2)*10 = 30 diamonds. With no mall entry the cost stays 0.
            costDimond = (costItemNum - ownItemCount) * node.OrigPrice;
        }
        costDimondValue.text = costDimond.ToString();

        long ownDimond = GlobalMethod.StrToLong(PlayerInfo.GetStr(PlayerInfo.Type.Money4));
        ownDimondValue.text = PlayerInfo.GetStr(PlayerInfo.Type.Money4);

        // With enough diamonds, clearing buyAction sends the next confirm to the request branch
        // with id 30007 in place of the item id. Otherwise canAddGrid=false sends it to the
        // recharge prompt.
        if (ownDimond < costDimond)
        {
            canAddGrid = false;
        }
        else
        {
            buyAction = false;
            costItemid = 30007;
        }
    }

    //取消当前操作，重置界面数据
    void cancleCurrentAction()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        canAddGrid = true;
        buyAction = false;
        costDimondTrans.gameObject.SetActive(false);
        ownDimondTrans.gameObject.SetActive(false);
        // Restores the item row in place of the diamond rows, so the next opening starts from the
        // item view.
        itemTrans.gameObject.SetActive(true);
        itemNum.text = string.Empty;
        gameObject.SetActive(false);
    }

    void Awake()
    {
        confirm_btn = transform.Find("confirm").GetComponent<Button>();
        cancle_btn = transform.Find("cancle").GetComponent<Button>();

        // Listeners are bound once here; every lookup below expects these child names in the
        // prefab.
        cancle_btn.onClick.AddListener(cancleCurrentAction);
        confirm_btn.onClick.AddListener(confirmAddGridAction);

        title = transform.Find("title").GetComponent<Text>();
        itemIcon = transform.Find("item/icon").GetComponent<Image>();
        itemNum = transform.Find("item/num").GetComponent<Text>();
        itemTrans = transform.Find("item").transform;
        costDimondTrans = transform.Find("cost").transform;
        costDimondValue = costDimondTrans.Find("money").transform.GetComponent<Text>();
        ownDimondTrans = transform.Find("mycost").transform;
        ownDimondValue = ownDimondTrans.Find("money").transform.GetComponent<Text>();

        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }
}
