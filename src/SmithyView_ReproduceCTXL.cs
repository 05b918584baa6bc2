/*
 * Drives the new-affix reforge sub-page: the chosen gear is shown in the left slot, and the
 * material the reforge needs is worked out and shown in the right slot. A selection arrives
 * through the shared AddRightIcon event, filtered to this page. AddCailiao then reads the consume
 * table for the item's quality and level. The material is recomputed when an equipment renascence
 * event arrives, and both slots are emptied on the refresh-right-icon event. The button opens the
 * reforge dialog for the left item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;

/// <summary>
/// 锻造界面-重铸新词。
/// </summary>
public class SmithyView_ReproduceCTXL : MonoBehaviour
{
    private Button
        btn_xct,        //新词条按钮
        btn_help;   //帮助按钮
    private PackItem packItem_left,//左边的装备栏
        packItem_right;//右边的装备栏
    private SkeletonGraphic skeleGraphic;     //脚底光效
    private SkeletonGraphic skeleGraphicjt;   //箭头的动画

    private Text rightName;             //右边装备的名称
    
    void Awake()
    {
        btn_xct = transform.Find("btn_xct").GetComponent<Button>();
        packItem_left = PackItem.CreateSmithyIcon(transform.Find("spine_ctxl/packItem_left"), 
            PackItemType.SmithyCostL, new Vector3(0f, 1.8f, 0f));
        packItem_right = PackItem.CreateSmithyIcon(transform.Find("spine_ctxl/packItem_right"), 
            PackItemType.SmithyCostL, new Vector3(0f, 1.8f, 0f));
        btn_help = transform.Find("btn_help").GetComponent<Button>();
        skeleGraphic = transform.Find("spine_ctxl").GetComponent<SkeletonGraphic>();
        skeleGraphicjt = transform.Find("spine_ctxljt").GetComponent<SkeletonGraphic>();
        rightName = transform.Find("spine_ctxljt/txt_rightName/Text").GetComponent<Text>();
       
        MonoEventManager.Subscribe<EquipProAgileRenascence>(this.gameObject, LogicEventName.EVE_PropertyEquipRenascene, LogicEventName.GROUP_UI, OnPropertyEquipRenascene);
    }

    void Start()
    {
        btn_xct.onClick.AddListener(btnXCTCallback);
        btn_help.onClick.AddListener(() => {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // The parameter text stores each line break as a backslash followed by n, which
            // Replace turns into a real newline before the tips event is published.
            string message = GameGlobal.GetSystemParamByName("zhuzaoshoutips");
            if (message != null)
            {
                LogicEvnetSystem.Publish(LogicEventName.EVE_SmithyCommonTips, LogicEventName.GROUP_UI, message.Replace(@"\n", "\n"), 1);
            }            
        });
        MonoEventManager.Subscribe<int, int, SmithyItem>(this.gameObject, "AddRightIcon", "Smithy", SmithyItemChosed);
        //绿需的右边装备栏清空
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_SmithyRefreshRightIcon, ClearRightIcon);
    }

    /// <summary>
    /// 新词条按钮callback。
    /// </summary>
    private void btnXCTCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");

        // 检测左边物品栏是否存在物品
        if (packItem_left.GoodInfo == null)
        {
            // Without a chosen item there is nothing to reforge, so the player gets a hint and no
            // dialog opens.
            HintMsgView.Hint(GameGlobal.GetLang("没有选中装备"));
            return;
        }

        UISystem.Push(new SmithyRepSpeContext(packItem_left.GoodInfo),false);
    }

    /// <summary>
    /// 清空右边装备栏。
    /// </summary>
    private void ClearRightIcon(LogicEventType e, object[] t)
    {
        // When both slots are already empty there is nothing to clear; otherwise the items, click
        // flags and name label are all reset.
        if (packItem_left.GoodInfo == null && packItem_right.GoodInfo == null)
            return;
        packItem_left.GoodInfo = null;
        packItem_left.IsClickToGetItem = false;
        packItem_right.GoodInfo = null;
        packItem_right.IsClickToGetItem = false;
        rightName.text = string.Empty;
    }

    //此函数完成视图的修改
    /// <summary>
    /// 所在页面的选择物品函数。
    /// </summary>
    private void SmithyItemChosed(int paget1, int paget2, SmithyItem smitem)
    {
        // AddRightIcon is shared by every smithy sub-page, so both page ids are checked, and only
        // reproduce with specialAttribute is handled here.
        if (paget1 != (int)smithyType.reproduce)
        {
            return;
        }
        if (paget2 != (int)smithyReproduceType.specialAttribute)
        {
            return;
        }

        packItem_left.GoodInfo = smitem.ItemGoodsData;
        AddCailiao(smitem.ItemGoodsData);
        LogicEvnetSystem.Publish("SmithyItemOneChosed", "Smithy", smitem);
        // The label is rewritten only when the right slot holds an item, using the table's color
        // value and localized title; otherwise it keeps its earlier text.
        if (this.packItem_right.GoodInfo != null)
        {
            var goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(this.packItem_right.GoodInfo.GoodsID);
            string name = string.Format("<color=#{0}>{1}</color>", goodsNode.GoodsColor, GameGlobal.GetLang(goodsNode.Title));
            this.rightName.text = name;
        }
        if (skeleGraphic != null) SpineExt.Play(skeleGraphic, true);
        if (skeleGraphicjt != null)  SpineExt.Play(skeleGraphicjt, true);
    }

    private void OnPropertyEquipRenascene(EquipProAgileRenascence data)
    {
        // The left item's level feeds the table lookup, so the material is worked out again from
        // the item's current state.
        AddCailiao(packItem_left.GoodInfo);
    }

    private int matLackNum = 0;             //材料的缺失数
    private int matGoodsId = 0;             //新词条按钮需要的材料id

    /// <summary>
    /// 添加材料。
    /// </summary>
    /// <param name="gd"></param>
    public void AddCailiao(GoodsData gd)
    {
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        if (goodNode == null)
            return;

        int level = EquipTipsView.GetGoodCurLevel(gd, goodNode);	// 如果GoodsData在pack中，则level用level最大值；不然用Strength，

        ConsumeAgileNode consumeAgileNode = DataTableManager.Get<ConfigConsumeAgile>().GetAgileNode(goodNode.QualityID, level, 0);

        // ItemAgiles is read as id and count pairs, so at least one full pair is required before
        // anything is shown.
        if (
            consumeAgileNode == null
            || consumeAgileNode.ItemAgiles == null
            || consumeAgileNode.ItemAgiles.Length < 2
            )
        {
            return;
        }

        int len = consumeAgileNode.ItemAgiles.Length;
        // The last pair is the default, and it stays in use when the player cannot afford any
        // pair.
        matGoodsId = consumeAgileNode.ItemAgiles[len - 2];
        int matGoodsCount = consumeAgileNode.ItemAgiles[len - 1];

        // The bound len-1 stops before a trailing unpaired value. The first pair the player owns
        // enough of wins: for [101, 5, 102, 3] with 6 of item 101 owned, the result is 101 with
        // count 5; owning none of either keeps the default 102 with count 3.
        for (int i = 0; i < len-1; i += 2)
        {
            int goodsId = consumeAgileNode.ItemAgiles[i];
            int goodsCount = consumeAgileNode.ItemAgiles[i + 1];
            var iCount = GameGlobal.GetTotalGoodsCountByID(goodsId);
            if (iCount >= goodsCount)
            {
                matGoodsId = goodsId;
                matGoodsCount = goodsCount;
                break;
            }
        }

        if (matGoodsId > 0)
        {
            this.packItem_right.GoodInfo = GameGlobal.GetDummyGoodsData(matGoodsId);
            // The count callback lets the right slot report a changed need, which ReCalcCost turns
            // into a new shortfall.
            this.packItem_right.SetSmithyCount(matGoodsCount, (int need) => { ReCalcCost(need); });
        }

        int content = GameGlobal.GetTotalGoodsCountByID(matGoodsId);
        // matLackNum is the shortfall against what the player owns: a need of 5 with 2 owned gives
        // 3, and owning at least 5 gives 0.
        if (content < matGoodsCount)
        {
            this.matLackNum = matGoodsCount - content;
        }
        else
        {
            this.matLackNum = 0;
        }
    }
    private void ReCalcCost(int need)
    {
        // Same shortfall rule as the end of AddCailiao, but using the need passed in by the right
        // slot and the material id stored there.
        int content = GameGlobal.GetTotalGoodsCountByID(this.matGoodsId);
        if (content < need)
        {
            this.matLackNum = need - content;
        }
        else
        {
            this.matLackNum = 0;
        }
    }
}
