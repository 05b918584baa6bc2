/*
 * Shows the selected magic weapon's current extra properties next to a server-rolled substitute
 * set, scores both, and lets the player roll again or accept the substitute. Awake caches widgets
 * by hierarchy path, StartEx wires the buttons and subscribes to two server result events, and
 * OnPreEnter loads the selected item and draws every panel. Roll and replace requests go out as
 * colon-joined strings over TCP, and the subscribed handlers write the result back into
 * curGoodsData and redraw. needItemId and needItemNum are filled by RefreshCostPanel and then read
 * by the cost display, the stock check and the roll request.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using System.Collections.Generic;
using TeldeRia.Common;
using UIFramework;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;

public class MagicWeaponLianHuaView : BaseView
{
    Button btn_close;
    MagicWeaponPostionItem magicWeaponItem;
    ScrollRect scl_old;
    ScrollRect scl_new;
    Text txt_scoreOld;
    Text txt_scoreNew;
    Button btn_compare;
    Text txt_baseCompare;    //基础属性的比较文本
    Button btn_baseCompare;  //比较基础属性按钮
    Button btn_do;
    Button btn_replace;
    CurrencyInfo cryif_DiamondNeed;
    CurrencyInfo cryif_DiamondHave;
    CurrencyInfo cryif_MoneyNeed;
    CurrencyInfo cryif_MoneyHave;
    GameObject obj_costMoney;
    GameObject obj_costGoods;
    PackItem packItem_cost;
    Toggle tgl_useMoney;

    /// <summary>
    /// Template row that AddPropsList clones when the row pool has no spare entry.
    /// </summary>
    GameObject prefabRepSpeItem;

    /// <summary>
    /// Row pools for the two scroll lists. Rows are hidden rather than destroyed between refreshes
    /// and reused by index.
    /// </summary>
    List<SmithyRepSpeItem> listTargetPropItem = new List<SmithyRepSpeItem>();
    List<SmithyRepSpeItem> listCurrentPropItem = new List<SmithyRepSpeItem>();

    private GoodsData curGoodsData;//选中要炼化的装备  

    /// <summary>
    /// Cost material id and count taken from ItemAgiles. They keep their previous values, 0 at
    /// first, when no config node is found.
    /// </summary>
    int needItemId;
    int needItemNum;

    int currentScore; //战力评分
    int targetScore;  //新属性的战力评分


    void Awake()
    {
        // Transform.Find returns null for a path that does not exist, so any change to the prefab
        // hierarchy makes the GetComponent call after it throw.
        btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
        magicWeaponItem = transform.Find("bg/bg_full/right/Item").GetComponent<MagicWeaponPostionItem>();

        scl_old = transform.Find("bg/bg_full/left/scl_old").GetComponent<ScrollRect>();
        scl_new = transform.Find("bg/bg_full/middle/scl_new").GetComponent<ScrollRect>();
        txt_scoreOld = transform.Find("bg/bg_full/left/txt_scoreOld").GetComponent<Text>();
        txt_scoreNew = transform.Find("bg/bg_full/middle/txt_scoreNew").GetComponent<Text>();
        btn_compare = transform.Find("bg/bg_full/middle/btn_compare").GetComponent<Button>();

        btn_do = transform.Find("bg/btn_do").GetComponent<Button>();
        btn_replace = transform.Find("bg/btn_replace").GetComponent<Button>();
        cryif_DiamondNeed = transform.Find("bg/bg_full/right/obj_costMoney/cryif_DiamondNeed").GetComponent<CurrencyInfo>();
        cryif_DiamondHave = transform.Find("bg/bg_full/right/obj_costMoney/cryif_DiamondHave").GetComponent<CurrencyInfo>();
        cryif_MoneyNeed = transform.Find("bg/bg_full/right/cryif_MoneyNeed").GetComponent<CurrencyInfo>();
        cryif_MoneyHave = transform.Find("bg/bg_full/right/cryif_MoneyHave").GetComponent<CurrencyInfo>();
        obj_costMoney = transform.Find("bg/bg_full/right/obj_costMoney").gameObject;
        obj_costGoods = transform.Find("bg/bg_full/right/obj_costGoods").gameObject;
        // The cost icon is built through PackItem.CreateSmithyIcon on the found transform instead
        // of being read with GetComponent.
        packItem_cost = PackItem.CreateSmithyIcon(transform.Find("bg/bg_full/right/obj_costGoods/packItem_cost"), PackItemType.SmithyCostS); 

        tgl_useMoney = transform.Find("bg/bg_full/right/tgl_useMoney").GetComponent<Toggle>();
        
        prefabRepSpeItem = transform.Find("prefabRepSpeItem").gameObject;

        LanguagesManager.Instance.OnLoadSprite(transform.Find("bg/bg_full/middle/btn_compare").GetComponent<Image>(), "smithy", "n_BI", false, false);
    }

    public override void StartEx()
    {
        // The roll and replace buttons only send requests; the UI changes when the subscribed
        // result events arrive.
        btn_do.onClick.AddListener(OnClickLianHua);
        btn_replace.onClick.AddListener(OnClickReplace);
        tgl_useMoney.onValueChanged.AddListener((b) =>
        {
            UpdateCostUse();
        });
        btn_compare.onClick.AddListener(OnClickCompare);
        btn_close.onClick.AddListener(OnClickClose);
        // Press sounds play on pointer down, and only while the button is interactable, so
        // disabled compare or replace buttons stay silent. Close and the toggle always play.
        EventTriggerListener.Get(btn_do.gameObject).onDown = (o) => { if (btn_do.interactable) GlobalMethod.PlayUISound("ui_5", "ui"); };
        EventTriggerListener.Get(btn_replace.gameObject).onDown = (o) => { if (btn_replace.interactable) GlobalMethod.PlayUISound("ui_5", "ui"); };
        EventTriggerListener.Get(btn_compare.gameObject).onDown = (o) => { if (btn_compare.interactable) GlobalMethod.PlayUISound("ui_5", "ui"); };
        EventTriggerListener.Get(btn_close.gameObject).onDown = (o) => { GlobalMethod.PlayUISound("ui_8", "ui"); };
        EventTriggerListener.Get(tgl_useMoney.gameObject).onDown = (o) => { GlobalMethod.PlayUISound("ui_10", "ui"); };

        // Both subscriptions are tied to this gameObject. The roll result goes to
        // OnFabaoPropertyRenascence and the replace result goes to OnFabaoPropertySubstitute.
        MonoEventManager.Subscribe<EquipProAgileRenascence>(gameObject, LogicEventName.EVE_FabaoPropertyEquipRenascene, LogicEventName.GROUP_UI, OnFabaoPropertyRenascence);
        MonoEventManager.Subscribe<UpdataGoodsData>(gameObject, LogicEventName.EVE_FabaoPropertyEquipSubstitute, LogicEventName.GROUP_UI, OnFabaoPropertySubstitute);
    }

    void Update()
    {

    }
    
    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);

        // A Dictionary indexer throws KeyNotFoundException if the selected db id is not in
        // MagicWeaponDic.
        curGoodsData = MagicWeaponManager.Instance.MagicWeaponDic[MagicWeaponManager.Instance.CurrentSelectItemDbId];
        RefreshCurrentPanel();
    }

    /// <summary>
    /// 设置基础详情显示
    /// </summary>
    void RefreshCurrentPanel()
    {
        magicWeaponItem.Data = curGoodsData;
        magicWeaponItem.TipsSenderType = TipsSender.FabaoNoButton;
        SetCurrentProperties();
        SetTargetProperties();
        RefreshCostPanel();
    }

    /// <summary>
    /// 计算当前和替换的消耗材料和道具
    /// </summary>
    void RefreshCostPanel()
    {
        // Looked up by item quality with the fixed arguments 1 and 2. Index 0 of ItemAgiles is
        // read as the item id and index 1 as the count.
        ConsumeAgileNode agileNode = DataTableManager.Get<ConfigConsumeAgile>().GetAgileNode(curGoodsData.Quality, 1, 2);
        if(agileNode!=null)
        {
            needItemId = agileNode.ItemAgiles[0];
            needItemNum = agileNode.ItemAgiles[1];
            // The dummy goods data only gives the cost icon its look. SetSmithyCount shows the
            // required amount.
            GoodsData dumGoods = GameGlobal.GetDummyGoodsData(needItemId);
            packItem_cost.GoodInfo = dumGoods;
            packItem_cost.SetSmithyCount(needItemNum);
        }
    }

    void SetCurrentProperties()
    {
        ClearPropList(listCurrentPropItem);
        // The score is reset first, so an item with no online properties shows 0.
        currentScore = 0;

        if (curGoodsData.EpicPro != null && curGoodsData.EpicPro.online != null)
        {
            AddPropsList(scl_old.content.transform, curGoodsData.EpicPro.online.Values, listCurrentPropItem, 2);
            currentScore = CalculetPropertyScore(curGoodsData.EpicPro.online.Values);
        }
        
        txt_scoreOld.text = GameGlobal.GetLang("评分: ") + currentScore.ToString();
    }
    void SetTargetProperties()
    {
        ClearPropList(listTargetPropItem);
        targetScore = 0;
        // With no substitute there is nothing to compare or accept, so both buttons are disabled.
        // OnClickReplace relies on this and makes no check of its own.
        if (curGoodsData.EpicPro != null && curGoodsData.EpicPro.substitute != null)
        {
            btn_compare.interactable = true;
            btn_replace.interactable = true;
            AddPropsList(scl_new.content.transform, curGoodsData.EpicPro.substitute, listTargetPropItem, 2);
            targetScore = CalculetPropertyScore(curGoodsData.EpicPro.substitute);
        }
        else
        {
            btn_compare.interactable = false;
            btn_replace.interactable = false;
        }

        txt_scoreNew.text = GameGlobal.GetLang("评分") + targetScore.ToString();
    }

    void ClearPropList(List<SmithyRepSpeItem> listPropItem)
    {
        // Only hides the rows. The objects and their list order stay so that AddPropsList can
        // reuse them.
        for (int i = 0; i < listPropItem.Count; i++)
        {
            listPropItem[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sums GetEntryScore over every (ID, vale) pair of every group. For example, one group with
    /// entries scoring 10 and 5 plus another scoring 7 gives 22. An empty sequence gives 0.
    /// </summary>
    int CalculetPropertyScore(IEnumerable<EquipProAgile> propList)
    {
        var temp = 0;
        foreach (var eqpp in propList)
        {
            if (eqpp.vale.Count > 0)
            {
                for (int i = 0; i < eqpp.vale.Count; i++)
                {
                    temp += MagicWeaponManager.Instance.GetEntryScore(eqpp.vale[i].ID, eqpp.vale[i].vale);
                }
            }
        }
        return temp;
    }

    /// <summary>
    /// A site of 2 takes every group; any other value keeps only groups whose site matches. A row
    /// slot is used only when the formatted string is non-empty. For example, with 3 pooled rows
    /// and 5 strings, rows 0 to 2 are reused, 2 clones are added, and the pool grows to 5. Leftover
    /// pooled rows stay hidden from ClearPropList.
    /// </summary>
    void AddPropsList(Transform tr, IEnumerable<EquipProAgile> propList, List<SmithyRepSpeItem> listPropItem, int site = 2)
    {
        if (propList == null) return;

        SmithyRepSpeItem item;
        StringBuilder sb = new StringBuilder();
        int repNameIndex = 0;
        foreach (var pItem in propList)
        {
            if (site != 2 && pItem.site != site) continue;

            // The goods colour passed to GetProStr comes from the config node of the item being
            // refined.
            GoodNode good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(curGoodsData.GoodsID);
            string pStr = GlobalMethod.GetProStr(pItem.vale, sb, good.GoodsColor, false);
            if (!string.IsNullOrEmpty(pStr))
            {
                if (repNameIndex < listPropItem.Count)
                {
                    listPropItem[repNameIndex].Word = pStr;
                    listPropItem[repNameIndex].transform.localScale = Vector3.one;
                    listPropItem[repNameIndex].transform.localPosition = Vector3.zero;
                    listPropItem[repNameIndex].gameObject.SetActive(true);
                    Text txtWord = listPropItem[repNameIndex].transform.Find("txt_word").GetComponent<Text>();
                    // The text height is fitted to its preferred height, and the row is made 2
                    // units taller so that wrapped text is not clipped.
                    txtWord.GetComponent<RectTransform>().sizeDelta = new Vector2(txtWord.GetComponent<RectTransform>().sizeDelta.x, txtWord.preferredHeight);
                    listPropItem[repNameIndex].GetComponent<RectTransform>().sizeDelta = new Vector2(listPropItem[repNameIndex].GetComponent<RectTransform>().sizeDelta.x, txtWord.preferredHeight + 2f);
                }
                else
                {
                    // The SmithyRepSpeItem component is added at runtime to each clone.
                    item = Instantiate(prefabRepSpeItem).AddComponent<SmithyRepSpeItem>();
                    item.gameObject.SetActive(true);
                    item.Word = pStr;
                    // SetParent keeps the world transform by default, so scale and position are
                    // reset afterwards to sit the row correctly in the content.
                    item.transform.SetParent(tr);
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = Vector3.zero;
                    listPropItem.Add(item);
                    Text txtWord = item.transform.Find("txt_word").GetComponent<Text>();
                    txtWord.GetComponent<RectTransform>().sizeDelta = new Vector2(txtWord.GetComponent<RectTransform>().sizeDelta.x, txtWord.preferredHeight);
                    item.GetComponent<RectTransform>().sizeDelta = new Vector2(item.GetComponent<RectTransform>().sizeDelta.x, txtWord.preferredHeight + 2f);
                }

                repNameIndex++;
            }
        }
    }

    /// <summary>
    /// With the toggle off, or with enough items in the bag, the goods cost is shown. Otherwise the
    /// diamond cost covers the shortfall: needing 5, holding 2 at an OrigPrice of 20 gives (5 - 2)
    /// * 20 = 60.
    /// </summary>
    void UpdateCostUse()
    {
        if (tgl_useMoney.isOn)
        {
            int totalGoodsCnt = GameGlobal.GetTotalGoodsCountByID(needItemId);
            if (totalGoodsCnt >= needItemNum)
            {
                obj_costGoods.SetActive(true);
                obj_costMoney.SetActive(false);
            }
            else
            {
                NodeMall mallItem = DataTableManager.Get<ConfigMall>().GetGoodByID(1, needItemId);
                if (mallItem != null)
                {
                    cryif_DiamondNeed.SetCount((needItemNum - totalGoodsCnt) * mallItem.OrigPrice);
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("error： 商城中没有此商品"));
                }
                obj_costGoods.SetActive(false);
                obj_costMoney.SetActive(true);
            }
        }
        else
        {
            obj_costGoods.SetActive(true);
            obj_costMoney.SetActive(false);
        }
    }

    /// <summary>
    /// A successful roll overwrites the pending substitute, so the player is asked to confirm when
    /// the substitute already scores higher than the current set. Otherwise the request is sent
    /// straight away once HasEnoughItem passes.
    /// </summary>
    void OnClickLianHua()
    {
        int itemCnt = GameGlobal.GetTotalGoodsCountByID(needItemId);
        if (targetScore > currentScore)
        {
            string[] strAry = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("当前新额外属性评分高于原额外属性评分，您确定再次炼化吗？"),
                strAry, (s) =>
                {
                    // Buttons are numbered from 1 in strAry order, so 2 is the second (confirm)
                    // button.
                    if (s == 2)
                    {
                        if (HasEnoughItem())
                        {
                            HintMsgView.ShowNetWaiting(30,1);
                            // Payload is roleId:itemDbId:costItemId:useMoney, where useMoney is 1
                            // when the toggle is on and 0 when it is off.
                            string value = string.Format("{0}:{1}:{2}:{3}",
                                 GameGlobal.Data.roleData.RoleID,
                                 curGoodsData.Id,//装备ID
                                 needItemId,
                                 tgl_useMoney.isOn?1:0);

                            GameNetworkManager.tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, value, (int)TCPServerCmds.CMD_SPR_PROPERTY_EQUIP_RENASCENCE));
                        }
                    }
                }, "default", false);
        }
        else
        {
            if (HasEnoughItem())
            {
                HintMsgView.ShowNetWaiting(30,1);
                string value = string.Format("{0}:{1}:{2}:{3}",
                    GameGlobal.Data.roleData.RoleID,
                    curGoodsData.Id,//装备ID
                    needItemId,
                    tgl_useMoney.isOn ? 1 : 0);

                GameNetworkManager.tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, value, (int)TCPServerCmds.CMD_SPR_PROPERTY_EQUIP_RENASCENCE));
            }
        }
    }

    void OnClickReplace()
    {
        HintMsgView.ShowNetWaiting(30,1);
        // Payload is roleId:itemDbId. The server result comes back through
        // OnFabaoPropertySubstitute.
        string value = string.Format("{0}:{1}",
              GameGlobal.Data.roleData.RoleID,
              curGoodsData.Id);//装备ID

        GameNetworkManager.tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, value, (int)TCPServerCmds.CMD_SPR_PROPERTY_EQUIP_SUBSTITUTE));
    }

    /// <summary>
    /// Builds the rows for EquipScoreContext. Each row is formatted by AddCompareItem, so values
    /// that are equal produce no row.
    /// </summary>
    void OnClickCompare()
    {
        if (curGoodsData.EpicPro.substitute == null) return;

        var lstValue = new List<string>();

        int tmpScore = MagicWeaponManager.Instance.GetItemScore(curGoodsData);

        // The projected item score swaps the current extra-property score for the substitute's.
        // For example, a whole score of 1000 with current 120 and target 150 gives 1030.
        AddCompareItem(GameGlobal.GetLang("装备评分"), tmpScore, tmpScore - currentScore + targetScore, lstValue);

        int cr = 0, tr = 0;
        // Entries with ID 2046 are summed on both sides and shown under the 幸运 label, but only
        // when either sum is non-zero.
        foreach (var cur in curGoodsData.EpicPro.online.Values)
        {
            for (int i = 0; i < cur.vale.Count; i++)
            {
                if (cur.vale[i].ID == 2046)
                    cr += cur.vale[i].vale;
            }
        }

        foreach (var cur in curGoodsData.EpicPro.substitute)
        {
            for (int i = 0; i < cur.vale.Count; i++)
            {
                if (cur.vale[i].ID == 2046)
                    tr += cur.vale[i].vale;
            }
        }

        if (cr != 0 || tr != 0)
        {
            AddCompareItem(GameGlobal.GetLang("幸运"), cr, tr, lstValue);
        }
        UISystem.Push(new EquipScoreContext(lstValue), false);
    }

    /// <summary>
    /// With enough items the request is allowed. When short with the toggle on, the diamond balance
    /// (Money4) must cover the shortfall times OrigPrice. When short with the toggle off, or when
    /// the mall has no entry, the request is refused.
    /// </summary>
    bool HasEnoughItem()
    {
        if (needItemNum > GameGlobal.GetTotalGoodsCountByID(needItemId))
        {
            if (tgl_useMoney.isOn)
            {
                NodeMall mallItem = DataTableManager.Get<ConfigMall>().GetGoodByID(1, needItemId);
                if (mallItem != null)
                {
                    int tm1 = GameGlobal.GetTotalGoodsCountByID(needItemId);
                    int dNum = (needItemNum - tm1) * mallItem.OrigPrice;

                    if (PlayerInfo.GetInt(PlayerInfo.Type.Money4) < dNum)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("钻石数量不足"));
                        return false;
                    }
                    else
                        return true;
                }
                else
                {
                    NKDebugTool.LogError("Mall.xml 里没有！！！");
                    return false;
                }
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("物品数量不足"));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Adds "name|old|new|Up" or "name|old|new|Down", for example "装备评分|1000|1030|Up". Since equal
    /// values add nothing, Up only appears when the new value is strictly greater.
    /// </summary>
    void AddCompareItem(string name, int value1, int value2, List<string> resultList)
    {
        StringBuilder sb = new StringBuilder();
        if (value1 != value2)
        {
            sb.Append(name);
            sb.Append("|");
            sb.Append(value1.ToString());
            sb.Append("|");
            sb.Append(value2.ToString());
            sb.Append("|");
            if (value1 <= value2)
            {
                sb.Append("Up");
            }
            else
            {
                sb.Append("Down");
            }
            resultList.Add(sb.ToString());
        }
    }

    /// <summary>
    /// A ret of 1 stores the new substitute and redraws only the target list, because the current
    /// properties did not change. The cost panel is refreshed whatever the outcome.
    /// </summary>
    void OnFabaoPropertyRenascence(EquipProAgileRenascence data)
    {
        if (data.ret == 1)
        {
            curGoodsData.EpicPro.substitute = data.pro;
            SetTargetProperties();
        }
        UpdateCostUse();
    }
    /// <summary>
    /// On success the whole item object from the server replaces curGoodsData, so the current list,
    /// target list and cost icon are all redrawn.
    /// </summary>
    void OnFabaoPropertySubstitute(UpdataGoodsData data)
    {
        if (data.ret == 1)
        {
            curGoodsData = data.item;
            RefreshCurrentPanel();
        }
    }

    void OnClickClose()
    {
        UISystem.Pop(UIType.MagicWeaponLianHuaView, true);
    }
}

/// <summary>
/// Plain data holder with five public int fields and no behaviour.
/// </summary>
public class FabaoSetAttrReplaceData
{
    public int FabaoLanIndex;
    public int SetId;
    public int EffectId;
    public int OriginAttrId;
    public int ResultAttrId;
}
