/*
 * Lets the player reroll one attribute entry of an equipment piece for a material cost, and shows
 * the result. OnEnter takes the goods from SmithyRepChgContext, and AddEquip fills the cost panel
 * through AddCailiao and adds one row per current entry through AddPropsList. The action button
 * sends EquipReplacementVocabularyentry. The server reply reaches OnVocabularyentry, which marks
 * the changed row, patches curGoodsData and recomputes the cost. matGoodsId links the chosen
 * material to the request, and m_bShowTip makes only the first request after each OnEnter ask for
 * confirmation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;

public class SmithyRepChgView : BaseView
{
    private Button btn_close;
    private Text txt_Name;
    private ScrollRect scl_words;
    private PackItem packItem;
    private PackItem packItem_cost;
    private Button btn_do;

    private GameObject prefabRepChgItem;

    public GoodsData curGoodsData;

    private int matLackNum;

    /// <summary>
    /// Material chosen by AddCailiao; it is sent with each reroll request and rechecked by
    /// ReCalcCost.
    /// </summary>
    private int matGoodsId;

    /// <summary>
    /// Indexed directly by the reply's ret code; codes at or past the array length show no hint.
    /// </summary>
    private String[] VocabularyentryErr = new String[] { "", "更换词条成功", "没有找到此物品", "此物品不能抽冰", "抽冰消耗道具不对", "抽冰消耗道具数量不足" };

    /// <summary>
    /// Row changed by the last successful reply; each new reply first resets it to its current text
    /// alone.
    /// </summary>
    private SmithyRepChgItem m_lastChoubingItem;
    /// <summary>
    /// Reset to true in OnEnter and cleared after a successful reply, so later requests skip the
    /// confirmation dialog.
    /// </summary>
    private bool m_bShowTip = true;

    private void Awake()
    {
        this.btn_close = base.transform.Find("bg/btn_close").GetComponent<Button>();
        this.txt_Name = base.transform.Find("bg/bg_full/right/bg_tip/Text").GetComponent<Text>();
        this.packItem = PackItem.CreateSmithyIcon(transform.Find("bg/bg_full/right/packItem"), PackItemType.SmithyCostL);
        this.scl_words = base.transform.Find("bg/bg_full/left/scl_words").GetComponent<ScrollRect>();
        this.btn_do = base.transform.Find("bg/btn_do").GetComponent<Button>();
        packItem_cost = PackItem.CreateSmithyIcon(transform.Find("bg/bg_full/right/packItem_cost"), PackItemType.SmithyCostL);

        this.prefabRepChgItem = base.transform.Find("prefabRepChgItem").gameObject;
    }

    public override void StartEx()
    {
        base.StartEx();
        this.btn_close.onClick.AddListener(new UnityEngine.Events.UnityAction(this.btnCloseCallBack));
        this.btn_do.onClick.AddListener(new UnityEngine.Events.UnityAction(this.btnDoCallback));

        //更换服务器发过来的消息
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)TCPServerCmds.CMD_SPR_PROPERTY_EQUIP_REPLACEMENT_VOCABULARYENTRY, OnVocabularyentry);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        m_bShowTip = true;

        // Assumes the context is a SmithyRepChgContext; the direct cast throws for any other
        // context type.
        this.AddEquip(((SmithyRepChgContext)context).goodsData);
    }

    private void AddEquip(GoodsData gd)
    {
        this.curGoodsData = gd;
        this.AddCailiao(this.curGoodsData);
        this.AddOldPropsList(this.curGoodsData);
    }

    private void btnCloseCallBack()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop();
    }

    public void AddCailiao(GoodsData gd)
    {
        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);

        // An unknown goods id returns before anything is shown or enabled.
        if (node == null)
        {
            return;
        }

        this.packItem.GoodInfo = this.curGoodsData;

        int level = EquipTipsView.GetGoodCurLevel(gd, node);
        ConsumeAgileNode agileNode = DataTableManager.Get<ConfigConsumeAgile>().GetAgileNode(node.QualityID, level, 0);

        // ItemIces is read as flat id/count pairs. With fewer than two values there is no cost to
        // show, so the name, cost icon and button keep their previous state.
        if (agileNode == null ||
            agileNode.ItemIces == null ||
            agileNode.ItemIces.Length < 2) return;

        this.txt_Name.text = GameGlobal.GetLang(this.packItem.GoodCellNode.Title);

        // Defaults to the first pair, so an unaffordable cost still shows a material and leaves
        // the button disabled.
        matGoodsId = agileNode.ItemIces[0];
        int costCount = agileNode.ItemIces[1];

        // With no break, the last affordable pair wins, and an odd trailing value is ignored.
        // Example: pairs {101,2, 102,1} with 5 of 101 and 3 of 102 in the bag select 102 for 1.
        // With none of either, the default 101 for 2 stays and the button is disabled because 0 <
        // 2.
        for (int i = 0; i < agileNode.ItemIces.Length - 1; i += 2)
        {
            int id = agileNode.ItemIces[i];
            int needNum = agileNode.ItemIces[i + 1];
            int hasNum = GameGlobal.GetTotalGoodsCountByID(id);

            if (hasNum >= needNum)
            {
                matGoodsId = id;
                costCount = needNum;
            }
        }

        // A non-positive id leaves the previous cost icon and button state in place.
        if (matGoodsId > 0)
        {
            packItem_cost.GoodInfo = GameGlobal.GetDummyGoodsData(matGoodsId);
            // ReCalcCost is passed along so the button can be rechecked against a different count.
            packItem_cost.SetSmithyCount(costCount, ReCalcCost);
            int totalCount = GameGlobal.GetTotalGoodsCountByID(matGoodsId);
            btn_do.interactable = totalCount >= costCount;
        }
    }

    /// <summary>
    /// Enables the button only when current stock of matGoodsId covers the given count.
    /// </summary>
    private void ReCalcCost(int need)
    {
        int totalCount = GameGlobal.GetTotalGoodsCountByID(matGoodsId);
        btn_do.interactable = totalCount >= need;
    }

    private void AddOldPropsList(GoodsData gd)
    {
        // Clears old rows first so a rebuild does not duplicate them.
        this.scl_words.content.transform.DestroyChildren();

        //情况1-更换原有的史诗属性
        if(gd.EpicPro != null && gd.EpicPro.online != null)
        {
            this.AddPropsList(this.scl_words.content.transform, gd.EpicPro.online);
        }
    }

    /// <summary>
    /// A site of 2 keeps every entry; any other value keeps only entries with that site. Each row
    /// stores its dictionary key in itemId, which OnVocabularyentry matches against the reply's
    /// indexs. Entries whose text comes out empty get no row and do not advance rowIndex, so
    /// backgrounds and animation delays stay consecutive.
    /// </summary>
    private void AddPropsList(Transform tr, Dictionary<int, EquipProAgile> propList, int site = 2)
    {
        if (propList == null)
        {
            return;
        }

        StringBuilder sb = new StringBuilder();

        int rowIndex = 0;
        foreach (int type in propList.Keys)
        {
            EquipProAgile pro = propList[type];
            if (site != 2 && pro.site != site) continue;

            // The text colour comes from the equipment being viewed, not from the entry.
            GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(curGoodsData.GoodsID);

            string str = GlobalMethod.GetProStr(pro.vale, sb, node.GoodsColor, false);
            if (!string.IsNullOrEmpty(str))
            {
   
                SmithyRepChgItem item = Instantiate(this.prefabRepChgItem).AddComponent<SmithyRepChgItem>();
                item.gameObject.SetActive(true);
                // rowIndex picks the row background and also the animation delay below, so visible
                // rows stagger in order.
                item.SetBg(rowIndex);
                item.itemId = type;
                item.SetContent(str, string.Empty);
                item.transform.SetParent(tr);
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                //动画
                GlobalMethod.PlayUIAnim(item.gameObject, rowIndex, UIMoveType.leftToRight, 10);
                rowIndex++;
            }
        }
    }

    private void btnDoCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");

        // Only the first request after OnEnter warns that the change is random and cannot be
        // undone.
        if(m_bShowTip)
        {
            string tip = GameGlobal.GetLang("词条更换将随机强制改变装备某一条洗练属性，且洗练属性无法复原，您确定要冒此风险吗？");
            string[] buttons = new string[2];
            buttons[0] = GameGlobal.GetLang("取消");
            buttons[1] = GameGlobal.GetLang("确定");
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), tip
                , buttons, i =>
                {
                    // Only callback value 2 sends the request; any other choice sends nothing.
                    if (i != 2) return;
                    GameNetworkManager.EquipReplacementVocabularyentry(curGoodsData.Id, matGoodsId, 0);
                });
        }
        else
        {
            GameNetworkManager.EquipReplacementVocabularyentry(curGoodsData.Id, matGoodsId, 0);
        }
    }

    /// <summary>
    /// Handles the server reply to a reroll request; the swap only touches rows and data when ret
    /// is 1.
    /// </summary>
    public void OnVocabularyentry(NetworkEventArgs e)
    {
        EquipProAgileReplace data = e.protoObj as EquipProAgileReplace;

        if (data == null)
        {
            HintMsgView.Hint("OnVocabularyentry:data == null");
            return;
        }

        // Shows the message for the ret code when the table has one; processing continues either
        // way.
        if(data.ret < VocabularyentryErr.Length)
        {
            HintMsgView.Hint(GameGlobal.GetLang(VocabularyentryErr[data.ret]));
        }

        // Runs on every reply, failed ones too, so at most one row shows both old and new text at
        // a time.
        if (this.m_lastChoubingItem != null)
        {
            this.m_lastChoubingItem.SetContent(this.m_lastChoubingItem.wordNow, string.Empty);
        }

        if(data.ret == 1)
        {
            // Finds the row for the changed entry by comparing its itemId with indexs.
            for (int i = 0; i < scl_words.content.transform.childCount; i++)
            {
                SmithyRepChgItem item = scl_words.content.transform.GetChild(i).GetComponent<SmithyRepChgItem>();

                if (item.itemId == data.indexs)
                {
                    GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(curGoodsData.GoodsID);
                    string str = GlobalMethod.GetProStr(data.pro.vale, null, node.GoodsColor, false);
                    if (!string.IsNullOrEmpty(str))
                    {
                        // Shows the new text together with the row's current wording, and
                        // remembers the row so the next reply collapses it.
                        item.SetContent(str, item.wordNow);
                        m_lastChoubingItem = item;
                    }

                    // Rows from index 5 onward scroll the list to the bottom, and earlier rows
                    // scroll it to the top, keeping the changed row in view; ScrollRect uses 0 for
                    // bottom and 1 for top.
                    if(i >= 5)
                    {
                        this.scl_words.verticalNormalizedPosition = 0;
                    }
                    else
                    {
                        this.scl_words.verticalNormalizedPosition = 1;
                    }

                    break;
                }
            }

            //更新
            this.curGoodsData = GameGlobal.GetGoodsDataByDbID(data.dbID);
            // The reply's entry and base property are written into the reloaded goods, so later
            // cost checks and requests use the changed equipment; goods without an online list are
            // left as loaded.
            if(this.curGoodsData != null && this.curGoodsData.EpicPro != null && this.curGoodsData.EpicPro.online != null)
            {
                this.curGoodsData.EpicPro.online[data.indexs] = data.pro;
                this.curGoodsData.newBaseProperty = data.basePro;
            }

            // The material was spent, so the cost and the button state are recomputed.
            this.AddCailiao(curGoodsData);//抽冰消耗
            m_bShowTip = false;
        }
    }
}
