/*
 * Drives the sub-page that swaps equipment attributes, in two modes picked by a pair of toggles:
 * plain attribute change and no-drill change. SmithyType records the mode. A selection arrives
 * through the AddRightIcon event for either mode, and the matching routine fills the right slot:
 * the consume table for attribute change, or GetSuitLevel's level ranges for no-drill. Switching
 * mode clears both slots with ResetInfo and publishes SetLeftShow, so the left panel lists items
 * for the new mode. The start button either opens the attribute-change dialog or, in no-drill
 * mode, confirms the material cost before sending the request.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;

/// <summary>
/// 此类实现属性转换与无钻置换功能。
/// </summary>
public class SmithyView_ReproduceCTZH : MonoBehaviour
{
    private Button
        btn_kszh;                       //开始转换按钮
    private PackItem packItem_left;     //左边的装备栏
    private PackItem packItem_right;    //右边的装备栏
    /// <summary>
    /// SmithyType starts at the enum's default value and is set by the two toggle listeners and by
    /// SmithyItemChosed.
    /// </summary>
    private smithyReproduceType SmithyType; //重铸的类型，属性置换

    private Toggle attrbutChng;             //属性转换
    private Toggle noDrill;                 //无钻转换
    private Button btn_help;                //帮助按钮

    private SkeletonGraphic skeleGraphic;     //脚底光效
    private SkeletonGraphic skeleGraphicjt;   //箭头的动画

    private Text txt_rightName;             //右边装备的名称

    /// <summary>
    /// In no-drill mode this holds the table's full material count, and the start button shows its
    /// dialog only while it is nonzero.
    /// </summary>
    private int matLackNum = 0;             //材料数量缺少

    private int matGoodsId = 0;             //还需要的材料的GoodsID

    void Awake()
    {
        btn_kszh = transform.Find("btn_kszh").GetComponent<Button>();
        attrbutChng = transform.Find("ShowMode/Show_Ctzh").GetComponent<Toggle>();
        noDrill = transform.Find("ShowMode/Show_Wzzh").GetComponent<Toggle>();
        btn_help = transform.Find("btn_help").GetComponent<Button>();
        skeleGraphic = transform.Find("spine_ctzh").GetComponent<SkeletonGraphic>();
        skeleGraphicjt = transform.Find("spine_ctzhjt").GetComponent<SkeletonGraphic>();
        txt_rightName = transform.Find("spine_ctzhjt/txt_rightName/Text").GetComponent<Text>();
        packItem_left = PackItem.CreateSmithyIcon(transform.Find("spine_ctzh/packItem_left"),
            PackItemType.SmithyCostL, new Vector3(0f, 1.8f, 0f));
        packItem_right = PackItem.CreateSmithyIcon(transform.Find("spine_ctzh/packItem_right"),
            PackItemType.SmithyCostL, new Vector3(0f, 1.8f, 0f));
    }

    void Start()
    {
        MonoEventManager.Subscribe<int, int, SmithyItem>(this.gameObject, "AddRightIcon", "Smithy", SmithyItemChosed);
        //绿需的右边装备栏清空
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_SmithyRefreshRightIcon, ClearRightIcon);
        //属性置换的toggle
        attrbutChng.onValueChanged.AddListener((b) => {
            // The mode check keeps the attribute toggle from clearing the slots when the mode is
            // already attribute change.
            if (b == true
                && SmithyType != smithyReproduceType.attributeChange)
            {
                ResetInfo();
                LogicEvnetSystem.Publish("SetLeftShow", "Smithy", (int)smithyType.reproduce, (int)smithyReproduceType.attributeChange);
                SmithyType = smithyReproduceType.attributeChange;

            }
        });

        noDrill.onValueChanged.AddListener((b) => {
            if (b == true)
            {

                // An empty left slot skips this check, so the mode can be switched before any item
                // is chosen.
                if (packItem_left.GoodInfo != null
                    && GlobalMethod.JuabeSpecialPro(packItem_left.GoodInfo, ((int)TreasureSpecialAbilityType.NODRILLABILITY)) == 0)
                {
                    // An item without the no-drill affix cannot use this mode, so the
                    // attribute-change toggle is turned on instead, and nothing further is reset
                    // here.
                    HintMsgView.Hint(GameGlobal.GetLang("只有拥有无钻词条的装备才能进行无钻置换"));
                    attrbutChng.isOn = true;
                    return;
                }

                // This branch has no check on the current SmithyType, so turning the no-drill
                // toggle on always clears both slots.
                ResetInfo();
                LogicEvnetSystem.Publish("SetLeftShow", "Smithy", (int)smithyType.reproduce, (int)smithyReproduceType.NoDrillChange);
                SmithyType = smithyReproduceType.NoDrillChange;
            }
        });

        btn_kszh.onClick.AddListener(btnKSZHCallback);

        btn_help.onClick.AddListener(() =>{
			GlobalMethod.PlayUISound("ui_5", "ui");
			var str = GameGlobal.GetSystemParamByName("changeshowtips");
	        if (null != str)
	        {
				LogicEvnetSystem.Publish(LogicEventName.EVE_SmithyCommonTips, LogicEventName.GROUP_UI, str.Replace(@"\n", "\n"), 2);
	        }
        });
    }

    //重置信息。
    private void ResetInfo()
    {
        // The material counters are cleared along with the slots, so the start button does not act
        // on a cost left from the previous item. The name label is not touched here.
        packItem_left.IsClickToGetItem = false;
        packItem_right.IsClickToGetItem = false;
        packItem_right.GoodInfo = null;
        packItem_left.GoodInfo = null;

        matLackNum = 0;
        matGoodsId = 0;
    }

    //开始转换。
    private void btnKSZHCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");

        if (packItem_left.GoodInfo == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有选中装备"));
            return;
        }

        // Attribute change needs no cost check here; the pushed dialog is given the left item.
        if (SmithyType == smithyReproduceType.attributeChange)
        {
            //锻造替换属性
            UISystem.Push(new SmithyRepChgContext(packItem_left.GoodInfo),false);
            return;
        }
        else if (this.matLackNum != 0)
        {
            // The confirm text and the need-item box both use matLackNum together with the item
            // shown in the right slot.
            var str = string.Format(GameGlobal.GetLang("您确认要消耗{0}个苍炎陨石，将此装备一条“无钻”词条置换为“神赐”词条吗？"), this.matLackNum);
            string[] strs = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowNeedItemMessageBox(this.packItem_right.GoodInfo, this.matLackNum, "无钻置换", str, strs, (int i) =>
            {
                // Only case 2 acts. It counts the right-slot item again at the moment of
                // confirming and sends the request for the left item's id only if enough is owned.
                switch (i)
                {
                    case 1:
                        {//cancel
                            break;
                        }
                    case 2:
                        {
                            var sl = GameGlobal.GetTotalGoodsCountByID(this.packItem_right.GoodInfo.GoodsID);
                            if (sl >= this.matLackNum)
                            {
                                GameNetworkManager.SpriteWuZuanXiLian(packItem_left.GoodInfo.Id);
                            }
                            break;
                        }
                }
            }, true, false);
        }
    }

    /// <summary>
    /// 清空右边装备栏。
    /// </summary>
    private void ClearRightIcon(LogicEventType e, object[] t)
    {
        // Returns early when both slots are already empty; otherwise it clears the items, the
        // click flags and the name label.
        if (packItem_left.GoodInfo == null && packItem_right.GoodInfo == null)
            return;
        packItem_left.GoodInfo = null;
        packItem_left.IsClickToGetItem = false;
        packItem_right.GoodInfo = null;
        packItem_right.IsClickToGetItem = false;
        txt_rightName.text = string.Empty;
    }

    //此函数完成视图的修改
    private void SmithyItemChosed(int paget1, int paget2, SmithyItem smitem)
    {
        // AddRightIcon is shared by every smithy sub-page, so only reproduce selections for the
        // two swap modes are handled.
        if (paget1 != (int)smithyType.reproduce)
        {
            return;
        }
        if (paget2 != (int)smithyReproduceType.attributeChange && paget2 != (int)smithyReproduceType.NoDrillChange)
        {
            return;
        }

        // SmithyType is set before the toggle is switched on below. The attribute listener
        // therefore sees the mode already set and skips ResetInfo, which would otherwise empty the
        // left slot filled on the next line.
        SmithyType = paget2 == (int)smithyReproduceType.attributeChange ? smithyReproduceType.attributeChange : smithyReproduceType.NoDrillChange;
	    packItem_left.GoodInfo = smitem.ItemGoodsData;

        if (SmithyType == smithyReproduceType.attributeChange)
        {
            if (attrbutChng.isOn == false)
                attrbutChng.isOn = true;

            AddCailiao(smitem.ItemGoodsData);
        }
        else
        {
            // No-drill selections leave the toggles alone and take their material from the level
            // ranges instead of the consume table.
            AddCailiaoForNoDrill(smitem.ItemGoodsData);
        }

        LogicEvnetSystem.Publish("SmithyItemOneChosed", "Smithy", smitem);
        string name = string.Empty;
        // The label falls back to empty when the right slot has no item, so no earlier name
        // remains on screen.
        if (this.packItem_right.GoodInfo != null)
        {
            var goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(this.packItem_right.GoodInfo.GoodsID);
            name = string.Format("<color=#{0}>{1}</color>", goodsNode.GoodsColor, GameGlobal.GetLang(goodsNode.Title));
        }
        this.txt_rightName.text = name;
        if (skeleGraphic != null) SpineExt.Play(skeleGraphic, true);
        if (skeleGraphicjt != null) SpineExt.Play(skeleGraphicjt, true);
    }

    /// <summary>
    /// 为属性转换功能选择的装备添加材料。
    /// </summary>
    /// <param name="gd"></param>
    public void AddCailiao(GoodsData gd)
    {
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        if (goodNode == null)
            return;

        int level = EquipTipsView.GetGoodCurLevel(gd, goodNode);	// 如果GoodsData在pack中，则level用level最大值；不然用Strength，

        ConsumeAgileNode consumeAgileNode = DataTableManager.Get<ConfigConsumeAgile>().GetAgileNode(goodNode.QualityID, level, 0);

        if (consumeAgileNode == null
            || consumeAgileNode.ItemIces == null
            || consumeAgileNode.ItemIces.Length < 2
            )
        {
            return;
        }

        // ItemIces is read as id and count pairs, and the first pair is the default.
        matGoodsId = consumeAgileNode.ItemIces[0];
        int matGoodsCount = consumeAgileNode.ItemIces[1];

        // There is no break, so the last pair the player can afford wins. For [101, 5, 102, 3]
        // with 6 of item 101 and 4 of 102 owned, both qualify and the result is 102 with count 3;
        // owning neither keeps 101 with count 5.
        for (int i = 0; i < consumeAgileNode.ItemIces.Length - 1; i += 2)
        {
            int goodsId = consumeAgileNode.ItemIces[i];
            int goodsCount = consumeAgileNode.ItemIces[i + 1];
            var iCount = GameGlobal.GetTotalGoodsCountByID(goodsId);
            if (iCount >= goodsCount)
            {
                matGoodsId = goodsId;
                matGoodsCount = goodsCount;
            }
        }

        if (matGoodsId > 0)
        {
            this.packItem_right.GoodInfo = GameGlobal.GetDummyGoodsData(matGoodsId);
            // No count callback is passed, and matLackNum is not changed by this routine.
            this.packItem_right.SetSmithyCount(matGoodsCount, null);
        }
    }
    
    /// <summary>
    /// 为无钻置换功能的背包栏添加材料。
    /// </summary>
    /// <param name="gd"></param>
    public void AddCailiaoForNoDrill(GoodsData gd)
    {
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);

        if (goodNode == null)
            return;

        int[] material = null;
        // material stays null unless GetSuitLevel finds a range, so it is read only when that call
        // returns true, as index 0 for the id and index 1 for the count.
        if (GetSuitLevel(gd, goodNode, ref material))
        {
            int goodsid = material[0];
            int goodscount = material[1];
            // matLackNum takes the table count itself, so in no-drill mode the start button shows
            // its dialog whenever that count is nonzero.
            this.matLackNum = material[1];
            this.packItem_right.GoodInfo = GameGlobal.GetDummyGoodsData(goodsid);
            this.packItem_right.SetSmithyCount(goodscount, null);
        }
    }

    /// <summary>
    /// 根据来源goodsData获得所对应的合并数据；
    /// 没找到数据时，返回false；
    /// </summary>
    /// <param name="goodNode">装备数据,一般为背包里面的数据</param>
    /// <param name="material">消耗数据，当返回值为真时，表示能够找到当前装备所对应的数据；当数据为负时，表示没找到对应的数据</param>
    public static bool GetSuitLevel(GoodsData goodData, GoodNode goodNode, ref int[] material)
    {
        bool IsFindData = false;
        int Level = EquipTipsView.GetGoodCurLevel(goodData, goodNode);

        // 根据level和最大最小值
        foreach (var item in DataTableManager.Get<ConfigNoholechangegod>().NoholechangegodXmlDic)
        {
            // Entries are scanned in dictionary order, and the first whose inclusive range holds
            // Level wins; for example, Level 35 matches Minlevel 30 and Maxlevel 40. When ranges
            // overlap, the result depends on that order. If nothing matches, material keeps the
            // caller's value and false is returned.
            if (Level <= item.Value.Maxlevel && Level >= item.Value.Minlevel)
            {
                IsFindData = true;
                material = item.Value.Material;
                break;
            }
        }
        return IsFindData;
    }
}
