/*
 * Runs the smithy gem inlay panel for one selected piece of equipment. Start subscribes to smithy
 * events and wires four buttons, and choosing an item on the inlay page stores it in the static
 * secGoodsData and in the centre icon. SetGoodHoleState then looks up how many holes the item's
 * category allows, grows a pool of gem cells, gives each cell a hole id and state from the item's
 * HoleStates, and parents the cells under the spine anchors that match that count. The unload,
 * inlay and upgrade buttons all act on the equipment held by packItem, and unload also reads the
 * static selectGemCell.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 宝石镶嵌界面
/// </summary>
public class SmithyView_InlayGem : MonoBehaviour
{
    #region UI类型

    /// <summary>
    /// 卸载宝石
    /// </summary>
    private Button btn_UnLoad;
    /// <summary>
    /// 镶嵌宝石
    /// </summary>
    private Button btn_InlayStone;
    /// <summary>
    /// 升级宝石
    /// </summary>
    private Button btn_LeveUpGem;
    /// <summary>
    /// tips
    /// </summary>
    private Button btn_tips;
    /// <summary>
    /// 描述文本
    /// </summary>
    private Text txt_Stone;
    /// <summary>
    /// 装备图标
    /// </summary>
    private PackItem packItem;
    /// <summary>
    /// 孔位显示宝石的父类
    /// </summary>
    private Transform cellParent;

    /// <summary>
    /// Both spine graphics are played in a loop each time an item is chosen on the inlay page.
    /// </summary>
    private Spine.Unity.SkeletonGraphic skeleGraphic;
    private Spine.Unity.SkeletonGraphic skeleGraphicjt;

    /// <summary>
    /// Anchor transforms under the spine; SetHoleSpineByCount re-parents gem cells onto a subset of
    /// these that depends on the hole count, and SetBoneFollowerParentAtive hides the rest.
    /// </summary>
    private Transform tran_spine1;
    private Transform tran_spine2;
    private Transform tran_spine3;
    private Transform tran_spine4;
    private Transform tran_spine5;
    private Transform tran_spine6;
    private Transform tran_spine7;

    #endregion UI类型
    #region Field

    /// <summary>
    /// 选择的装备, 用于保存镶嵌卸下宝石的信息
    /// </summary>
    public static long selectGoodId;
    /// <summary>
    /// 选择的宝石
    /// </summary>
    public static SmithyView_GemCell selectGemCell;
    /// <summary>
    /// 镶嵌宝石时点击的背包物品(装备)
    /// </summary>
    public static ClickInlayCell InlayGemCellClick;
    /// <summary>
    /// 默认卸除宝石消耗绑银
    /// </summary>
    private static int removeGemCost = 0;
    /// <summary>
    /// 二级传递的数据
    /// </summary>
    public static GoodsData secGoodsData;

    /// <summary>
    /// Pool of gem cells; it only grows, and cells beyond the current hole count are hidden rather
    /// than destroyed.
    /// </summary>
    private List<SmithyView_GemCell> goodGems = new List<SmithyView_GemCell>();

    /// <summary>
    /// Local offsets per hole count, indexed by cell index; holeN holds exactly N positions and is
    /// chosen by GetAllHolePos.
    /// </summary>
    private Vector2[] hole1 = new Vector2[1]
    {
        new Vector2(0, 132),
    };

    private Vector2[] hole2 = new Vector2[2]
    {
        new Vector2(-156, -5),
        new Vector2(156, -5)
    };

    private Vector2[] hole3 = new Vector2[3]
    {
        new Vector2(0, 132),
        new Vector2(139, -103),
        new Vector2(-139, -103)
    };

    private Vector2[] hole4 = new Vector2[4]
    {
        new Vector2(-131, 84),
        new Vector2(131, 84),
        new Vector2(-131, -103),
        new Vector2(131, -103),
    };

    private Vector2[] hole5 = new Vector2[5]
    {
        new Vector2(0, 132),
        new Vector2(155, 17),
        new Vector2(96, -118),
        new Vector2(-96, -118),
        new Vector2(-155, 17),
    };

    private Vector2[] hole6 = new Vector2[6]
    {
        new Vector2(-79, 104),
        new Vector2(79, 104),
        new Vector2(156, -5),
        new Vector2(81, -130),
        new Vector2(-86, -130),
        new Vector2(-156, -5),
    };

    private Vector2[] hole7 = new Vector2[7]
    {
        new Vector2(0, 132),
        new Vector2(121, 85),
        new Vector2(165, -39),
        new Vector2(79, -133),
        new Vector2(-79, -133),
        new Vector2(-165, -39),
        new Vector2(-121, 85),
    };


    #endregion 数据域
    #region Method

    public static int RemoveGemCost
    {
        get
        {
            // removeGemCost doubles as a "not loaded" flag, so a configured value of 0 is re-read
            // and re-parsed on every access.
            var strcost=string.Empty;
            if (removeGemCost == 0)
            {
                strcost = DataTableManager.Get<ConfigSystemParams>().GetValueByName("RemoveGemCost");
                // A value that is not an integer makes int.Parse throw here.
                removeGemCost = int.Parse(strcost);
            }

            return removeGemCost;
        }
    } 
    #endregion 方法
    #region Unity回调方法
    private void Awake()
    {
        var trans = transform;
        btn_UnLoad = trans.Find("Btns/UnLoad").GetComponent<Button>();
        btn_InlayStone = trans.Find("Btns/InlayStone").GetComponent<Button>();
        btn_LeveUpGem = trans.Find("Btns/LeveUpGem").GetComponent<Button>();
        btn_tips = trans.Find("Btns/BtnTips").GetComponent<Button>();
        // packItem.GoodInfo is the equipment every button handler and the refresh methods read.
        packItem = PackItem.CreateSmithyIcon(trans.Find("MiddleGood/frame"),PackItemType.SmithyEquip);
        cellParent = trans.Find("spine_InlayGem/Gems");
        txt_Stone = trans.Find("spine_InlayGemjt/txt_bone/Text").GetComponent<Text>();

        tran_spine1 = trans.Find("spine_InlayGem/1");
        tran_spine2 = trans.Find("spine_InlayGem/2");
        tran_spine3 = trans.Find("spine_InlayGem/3");
        tran_spine4 = trans.Find("spine_InlayGem/4");
        tran_spine5 = trans.Find("spine_InlayGem/5");
        tran_spine6 = trans.Find("spine_InlayGem/6");
        tran_spine7 = trans.Find("spine_InlayGem/7");

        skeleGraphic = trans.Find("spine_InlayGem").GetComponent<Spine.Unity.SkeletonGraphic>();
        skeleGraphicjt = trans.Find("spine_InlayGemjt").GetComponent<Spine.Unity.SkeletonGraphic>();
    }

    void Start()
    {
        // Subscriptions are bound to this gameObject; item choice, inlay refresh and
        // gem-combination refresh all funnel into SetGoodHoleState or RefreshStoneSmurfs.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_SmithyRefreshRightIcon, ClearRightIcon);
        MonoEventManager.Subscribe<int, int, SmithyItem>(gameObject, "AddRightIcon", "Smithy", SmithyItemChosed);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RefreshInlayGem, LogicEventName.GROUP_UI, RefreshImlayGem);
        MonoEventManager.Subscribe(gameObject, "RefreshStoneSmurf", LogicEventName.GROUP_UI, RefreshStoneSmurfs);
        btn_UnLoad.onClick.AddListener(BtnClickUnLoad);
        btn_InlayStone.onClick.AddListener(BtnClickInlayStone);
        btn_LeveUpGem.onClick.AddListener(BtnClickLeveUpGem);
        btn_tips.onClick.AddListener(Btn_tipsCallBack);
    }

    /// <summary>
    /// 卸载宝石
    /// </summary>
    private void BtnClickUnLoad()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Unloading needs a selected cell whose state is Inlayed; empty or not-yet-drilled holes
        // are refused with a hint.
        if (selectGemCell == null || selectGemCell.CellState != SmithyView_GemCell.GemCellState.Inlayed)
        {
            HintMsgView.Hint(GameGlobal.GetLang("请选择一个宝石"));
            return;
        }
        var config = DataTableManager.Get<ConfigGemattribute>().GoodIdGemattribute;
        GemattributeNode nodeConfig = null;
        // If the gem has no attribute entry the click silently does nothing.
        if (config.TryGetValue(selectGemCell.GoodInfo.GoodsID, out nodeConfig))
        {
            // RemoveReturn[0] is read as a goods id and RemoveReturn[1] as a count; together they
            // form the "split into N items" message, with the item title colored by its
            // GoodsColor.
            GoodNode gdconfignode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(nodeConfig.RemoveReturn[0]);
            var quailtyName = string.Format("<color=#{0}>{1}</color>", gdconfignode.GoodsColor, GameGlobal.GetLang(gdconfignode.Title));
            var str = string.Format(GameGlobal.GetLang("卸下此宝石将拆解分成{0}个{1}"), nodeConfig.RemoveReturn[1], quailtyName);
            var packType = PlayerInfo.Type.Money3;
            var chooseList = new string[2]
            {
                GameGlobal.GetLang("取消"),
                GameGlobal.GetLang("确认")
            };
            var holeStates = packItem.GoodInfo.HoleStates;
            // List.Find returns the first hole holding a stone with the same goods id, so when
            // several holes hold the same gem type the first such hole is the one unloaded.
            var targHole = holeStates.Find(q => q.StoneId == selectGemCell.GoodInfo.GoodsID);
            // No matching hole means no dialog and no request.
            if (targHole != null)
            {
                var chsoelistNew = new string[2]
                {
                    GameGlobal.GetLang("取消"),
                    GameGlobal.GetLang("确定")
                };
                // The dialog shows the Money3 cost from RemoveGemCost and calls back with the
                // chosen button, where 1 is the first entry (cancel) and 2 the second (confirm).
                HintMsgView.ShowNeedCoinMessageBox(packType,
                    RemoveGemCost,
                    GameGlobal.GetLang("提示"),
                    str,
                    chooseList,
                    (i) =>
                {
                    switch (i)
                    {
                        case 1:
                            break;
                        case 2:
                            // Only confirmation sends the request, addressed by the equipment's Id
                            // and the hole's HoleId, not by the gem id.
                            GameNetworkManager.Sprite_UnLoadStone(packItem.GoodInfo.Id, targHole.HoleId);
                            break;
                    }
                });
            }
        }
    }

    /// <summary>
    /// 镶嵌宝石
    /// </summary>
    private void BtnClickInlayStone()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Opens the gem-choosing view for the current equipment without any check on holes or
        // selection.
        UISystem.Push(new SmithyView_StoneSmurfsContext(packItem.GoodInfo),false);
    }

    /// <summary>
    /// 升级宝石
    /// </summary>
    private void BtnClickLeveUpGem()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (packItem.GoodInfo != null && packItem.GoodInfo.HoleStates != null)
        {
            var holeInfoList = packItem.GoodInfo.HoleStates;
            // A hole State of 1 is the inlaid state, matching how SetAllHoleState marks Inlayed
            // cells; the upgrade view opens only if at least one hole holds a gem.
            var targGem = holeInfoList.Exists(q => q.State == 1);
            if (targGem)
            {
                // Selection state elsewhere is reset before the upgrade view is pushed.
                LogicEvnetSystem.Publish(LogicEventType.EVE_ResetSmithyRefreshSelected, null);
                UISystem.Push(new SmithyGemUpContext(packItem.GoodInfo), false);
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("无可操作宝石!"));
            }
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("无可操作宝石!"));
        }
    }

    /// <summary>
    /// 宝石镶嵌帮助
    /// </summary>
    private void Btn_tipsCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        var generalDetailsTipsContext = DataTableManager.Get<ConfigSystemParams>().GetValueByName("SmithyGemDescription");
        // The configured text stores line breaks as the two characters backslash and n; they are
        // turned into real newlines before publishing.
        if (generalDetailsTipsContext != null)
            LogicEvnetSystem.Publish(LogicEventName.EVE_SmithyCommonTips, LogicEventName.GROUP_UI, generalDetailsTipsContext.Replace("\\n", "\n"), 4);
    }

    /// <summary>
    /// Only the icon's goods data is cleared; secGoodsData keeps the last choice, so
    /// RefreshImlayGem can still rebuild the holes afterwards.
    /// </summary>
    private void ClearRightIcon(LogicEventType e, object[] t)
    {
        if (packItem.GoodInfo == null) return;
        packItem.GoodInfo = null;
    }

    private void SmithyItemChosed(int paget1, int paget2, SmithyItem smitem)
    {

        // Reacts only to the inlay-gem page with sub-page 0; other pages share the same
        // "AddRightIcon" event.
        if (paget1 != (int)smithyType.InlayGem || paget2 != 0) return;
        // The choice is stored in two places: the static secGoodsData read by RefreshImlayGem, and
        // the icon read by the buttons.
        secGoodsData = smitem.ItemGoodsData;
        packItem.GoodInfo = smitem.ItemGoodsData;
        SetGoodHoleState(smitem.ItemGoodsData);

        SpineExt.Play(skeleGraphic,true,1f);
        SpineExt.Play(skeleGraphicjt, true, 1f);
        // Re-broadcasts the chosen item after the holes are built.
        LogicEvnetSystem.Publish("SmithyItemOneChosed", "Smithy", smitem);
    }

    /// <summary>
    /// 刷新选中宝石况(镶嵌、卸载)
    /// </summary>
    private void RefreshImlayGem()
    {
        // Uses the stored secGoodsData, not the icon, so a refresh after an inlay or unload
        // rebuilds the last chosen equipment.
        if (secGoodsData != null)
        {
            LogicEvnetSystem.Publish("RefreshGoodsDisplay", "Smithy", secGoodsData);
            SetGoodHoleState(secGoodsData);
        }
    }

    private void RefreshStoneSmurfs()
    {
        // Skips work while the panel is hidden or no equipment is shown.
        if (!gameObject.activeSelf ||packItem.GoodInfo == null)
            return;

        if (packItem.GoodInfo == null)
            return;

        // With no combination effect, or an id missing from the table, the fallback text is shown.
        if (packItem.GoodInfo.GemCombinationEff == null)
        {
            txt_Stone.text = GameGlobal.GetLang("源中韵效果(无)");
        } else
        {
            GemCombinationNode combionNode = null;
            bool success = DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic.TryGetValue(packItem.GoodInfo.GemCombinationEff.GemConId, out combionNode);
            // On a hit the text is colored by the combination's quality and shows its name and
            // level.
            txt_Stone.text = success
                ? string.Format(GameGlobal.GetLang("<color=#{0}>{1}•{2}({3}级)</color>"),
                    GlobalMethod.GetColorByQuality(combionNode.QualityID),
                    GameGlobal.GetLang("源中韵属性"),
                    GameGlobal.GetLang(combionNode.Name),
                    combionNode.Level
                    ) : string.Format(GameGlobal.GetLang("源中韵效果(无)"));
        }
    }

    public void SetGoodHoleState(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }

        // The combination text is refreshed before the hole cells are laid out.
        RefreshStoneSmurfs();

        GoodNode gConfig = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        if (gConfig == null)
            return;

        // Hole count comes from the item's category in the hole table, not from the length of
        // HoleStates.
        int holeCount = DataTableManager.Get<ConfigCreatehole>().GetHoleCount(gConfig.Categoriy);

        // Example: 3 pooled cells and a 5-hole item add 2 cells; a 2-hole item adds none and hides
        // the extra cells.
        if (goodGems.Count < holeCount)
            AddCell(holeCount - goodGems.Count);

        SetAllHoleState(holeCount, gd);
    }

    /// <summary>
    /// Loads one cell prefab per iteration and parents it under cellParent with zero position and
    /// unit scale.
    /// </summary>
    private void AddCell(int count = 1)
    {
        for (var i = 0; i < count; i++)
        {
            var gemCellGameObject = UIManager.Instance.LoadUiGameObject("View/SmithyView_GemCell");
            var cell = gemCellGameObject.GetComponent<SmithyView_GemCell>();
            if (cell == null)
            {
                // Returning ends the loop, so later cells of this call are not created.
                return;
            }

            cell.transform.SetParent(cellParent);
            cell.transform.localPosition = Vector3.zero;
            cell.transform.localScale = Vector3.one;

            goodGems.Add(cell);
        }
    }

    private void SetAllHoleState(int allHole, GoodsData gd)
    {
        // GetAllHolePos also shows the inlay button only when the count is above 1.
        var holsPos = GetAllHolePos(allHole);

        var suitIndex = new List<int>();
        if (gd.HoleStates != null&& gd.HoleStates.Count!=0)
        {
            // suitIndex stays empty when there are no hole states; the loop below then never
            // indexes it, because i < 0 never holds.
            GetIndexList(gd.HoleStates, ref suitIndex);
        }

        // Walks the whole pool so that cells beyond allHole are hidden as well.
        for (var i = 0; i < goodGems.Count; i++)
        {
            if (i < allHole)
            {
                goodGems[i].GoodInfo = gd;
                // For counts 1 to 7, SetHoleSpineByCount later re-parents the cell and zeroes its
                // local position, so the spine anchor sets its final place.
                goodGems[i].transform.localPosition = holsPos[i];

                if (gd.HoleStates != null)
                {
                    // 有已经镶嵌了宝石的洞
                    var listCount = gd.HoleStates.Count;
                    if (i < listCount)
                    {
                        // suitIndex reorders the holes so that inlaid gems come first in the order
                        // GetIndexList gives; cell i shows hole suitIndex[i] and takes that hole's
                        // HoleId.
                        var holState = gd.HoleStates[suitIndex[i]];
                        goodGems[i].holeId = holState.HoleId;
                        // An inlaid hole replaces the cell's goods data with a stub built from the
                        // stone id; a state of 0 or below is an empty hole ready for a gem; any
                        // state above 1 leaves the cell's previous CellState.
                        if (holState.State == 1)
                        {
                            // 实际需要的数据只有stoneID，故这里如是构建
                            var dummyGoodsData = GlobalMethod.GetDummyGoodsDataMu(holState.StoneId, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0);
                            goodGems[i].GoodInfo = dummyGoodsData;
                            goodGems[i].CellState = SmithyView_GemCell.GemCellState.Inlayed;
                        }
                        else if (holState.State <= 0)
                        {
                            goodGems[i].CellState = SmithyView_GemCell.GemCellState.InlayGem;
                        }
                    }
                    // 打孔
                    else if (i >= listCount)
                    {
                        // Every hole past the known ones gets the same id, the next to drill: with
                        // 2 hole states and 4 holes, cells 2 and 3 both get holeId 3 and
                        // CreateHole.
                        goodGems[i].holeId = listCount + 1;
                        goodGems[i].CellState = SmithyView_GemCell.GemCellState.CreateHole;
                    }
                }
                else
                {
                    // 需要打孔
                    goodGems[i].holeId = 1;
                    // With no hole list at all every cell offers to drill hole 1.
                    goodGems[i].CellState = SmithyView_GemCell.GemCellState.CreateHole;
                }
            }

            // 超过洞个数，则隐藏
            goodGems[i].gameObject.SetActive(i < allHole);
        }

        // Runs after positions and states are set, so the re-parenting is the last step.
        SetHoleSpineByCount(allHole);
    }

    private void SetHoleSpineByCount(int allHole)
    {
        // Maps cell index to anchor per count, for example 2 holes use anchors 3 and 6 and 4 holes
        // use anchors 2, 4, 5 and 7; the visible anchors in SetBoneFollowerParentAtive follow the
        // same map.
        switch (allHole)
        {
            case 0:
                break;
            case 1:
                SetBoneFollowerParent(goodGems[0].gameObject, tran_spine1);
                break;
            case 2:
                SetBoneFollowerParent(goodGems[0].gameObject, tran_spine3);
                SetBoneFollowerParent(goodGems[1].gameObject, tran_spine6);
                break;
            case 3:
                SetBoneFollowerParent(goodGems[0].gameObject, tran_spine1);
                SetBoneFollowerParent(goodGems[1].gameObject, tran_spine3);
                SetBoneFollowerParent(goodGems[2].gameObject, tran_spine6);
                break;
            case 4:
                SetBoneFollowerParent(goodGems[0].gameObject, tran_spine2);
                SetBoneFollowerParent(goodGems[1].gameObject, tran_spine4);
                SetBoneFollowerParent(goodGems[2].gameObject, tran_spine5);
                SetBoneFollowerParent(goodGems[3].gameObject, tran_spine7);
                break;
            case 5:
                SetBoneFollowerParent(goodGems[0].gameObject, tran_spine1);
                SetBoneFollowerParent(goodGems[1].gameObject, tran_spine2);
                SetBoneFollowerParent(goodGems[2].gameObject, tran_spine3);
                SetBoneFollowerParent(goodGems[3].gameObject, tran_spine6);
                SetBoneFollowerParent(goodGems[4].gameObject, tran_spine7);
                break;
            case 6:
                SetBoneFollowerParent(goodGems[0].gameObject, tran_spine2);
                SetBoneFollowerParent(goodGems[1].gameObject, tran_spine3);
                SetBoneFollowerParent(goodGems[2].gameObject, tran_spine4);
                SetBoneFollowerParent(goodGems[3].gameObject, tran_spine5);
                SetBoneFollowerParent(goodGems[4].gameObject, tran_spine6);
                SetBoneFollowerParent(goodGems[5].gameObject, tran_spine7);
                break;
            case 7:
                SetBoneFollowerParent(goodGems[0].gameObject, tran_spine1);
                SetBoneFollowerParent(goodGems[1].gameObject, tran_spine2);
                SetBoneFollowerParent(goodGems[2].gameObject, tran_spine3);
                SetBoneFollowerParent(goodGems[3].gameObject, tran_spine4);
                SetBoneFollowerParent(goodGems[4].gameObject, tran_spine5);
                SetBoneFollowerParent(goodGems[5].gameObject, tran_spine6);
                SetBoneFollowerParent(goodGems[6].gameObject, tran_spine7);
                break;
            default:
                HintMsgView.Hint(GameGlobal.GetLang("错误的镶嵌洞个数"));
                break;
        }
        // Runs for every count; a count of 0 leaves the anchors as they were, and a count above 7
        // shows the error hint a second time.
        SetBoneFollowerParentAtive(allHole);
    }
    private void SetBoneFollowerParentAtive(int count)
    {
        switch (count)
        {
            case 0:
                break;
            case 1:
                tran_spine1.gameObject.SetActive(true);
                tran_spine2.gameObject.SetActive(false);
                tran_spine3.gameObject.SetActive(false);
                tran_spine4.gameObject.SetActive(false);
                tran_spine5.gameObject.SetActive(false);
                tran_spine6.gameObject.SetActive(false);
                tran_spine7.gameObject.SetActive(false);
                break;
            case 2:
                tran_spine1.gameObject.SetActive(false);
                tran_spine2.gameObject.SetActive(false);
                tran_spine3.gameObject.SetActive(true);
                tran_spine4.gameObject.SetActive(false);
                tran_spine5.gameObject.SetActive(false);
                tran_spine6.gameObject.SetActive(true);
                tran_spine7.gameObject.SetActive(false);
                break;
            case 3:
                tran_spine1.gameObject.SetActive(true);
                tran_spine2.gameObject.SetActive(false);
                tran_spine3.gameObject.SetActive(true);
                tran_spine4.gameObject.SetActive(false);
                tran_spine5.gameObject.SetActive(false);
                tran_spine6.gameObject.SetActive(true);
                tran_spine7.gameObject.SetActive(false);
                break;
            case 4:
                tran_spine1.gameObject.SetActive(false);
                tran_spine2.gameObject.SetActive(true);
                tran_spine3.gameObject.SetActive(false);
                tran_spine4.gameObject.SetActive(true);
                tran_spine5.gameObject.SetActive(true);
                tran_spine6.gameObject.SetActive(false);
                tran_spine7.gameObject.SetActive(true);
                break;
            case 5:
                tran_spine1.gameObject.SetActive(true);
                tran_spine2.gameObject.SetActive(true);
                tran_spine3.gameObject.SetActive(true);
                tran_spine4.gameObject.SetActive(false);
                tran_spine5.gameObject.SetActive(false);
                tran_spine6.gameObject.SetActive(true);
                tran_spine7.gameObject.SetActive(true);
                break;
            case 6:
                tran_spine1.gameObject.SetActive(false);
                tran_spine2.gameObject.SetActive(true);
                tran_spine3.gameObject.SetActive(true);
                tran_spine4.gameObject.SetActive(true);
                tran_spine5.gameObject.SetActive(true);
                tran_spine6.gameObject.SetActive(true);
                tran_spine7.gameObject.SetActive(true);
                break;
            case 7:
                tran_spine1.gameObject.SetActive(true);
                tran_spine2.gameObject.SetActive(true);
                tran_spine3.gameObject.SetActive(true);
                tran_spine4.gameObject.SetActive(true);
                tran_spine5.gameObject.SetActive(true);
                tran_spine6.gameObject.SetActive(true);
                tran_spine7.gameObject.SetActive(true);
                break;
            default:
                HintMsgView.Hint(GameGlobal.GetLang("错误的镶嵌洞个数"));
                break;
        }
    }

    private void SetBoneFollowerParent(GameObject obj, Transform cellParent)
    {
        // Resetting position and scale after SetParent makes the cell sit exactly on the anchor
        // whatever its old parent was.
        obj.transform.SetParent(cellParent);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
    }
    private void BoneFollowerGraphicSet(GameObject obj, string name)
    {
        // Adds a BoneFollowerGraphic if the object has none, and in both cases binds it to the
        // named bone.
        var boneG = obj.GetComponent<Spine.Unity.BoneFollowerGraphic>();
        if(boneG==null)
        {
            boneG=obj.AddComponent<Spine.Unity.BoneFollowerGraphic>();
            boneG.SetBone(name);
        } else
        {
            boneG.SetBone(name);
        }
    }

    /// <summary>
    /// 获取宝石镶嵌位置
    /// </summary>
    /// <param name="holeCount"></param>
    /// <returns></returns>
    private Vector2[] GetAllHolePos(int holeCount)
    {
        Vector2[] holes = null;

        // Hiding the inlay button is a side effect of this lookup, so it updates on every hole
        // layout.
        btn_InlayStone.gameObject.SetActive(holeCount > 1);

        switch (holeCount)
        {
            case 1:
                holes = hole1;
                break;
            case 2:
                holes = hole2;
                break;
            case 3:
                holes = hole3;
                break;
            case 4:
                holes = hole4;
                break;
            case 5:
                holes = hole5;
                break;
            case 6:
                holes = hole6;
                break;
            case 7:
                holes = hole7;
                break;
            // Any count outside 1 to 7, including 0, falls back to the single-hole layout.
            default:
                holes = hole1;
                break;
        }

        return holes;
    }

    public static void GetIndexList(List<HoleState> holes, ref List<int> suitIndex)
    {
        // The caller must pass an empty list; each hole index is added once. Inlaid holes are
        // inserted at the front, so states [1,0,1] give [2,0,1] before sorting.
        int i = 0;
        for (; i < holes.Count; i++)
        {
            if (holes[i].State == 1)
            {
                suitIndex.Insert(0, i);
            }
            else
            {
                suitIndex.Add(i);
            }
        }

        int tem = 0;
        // A bubble sort of the indices by ascending gem attribute ID, with n passes over n-1
        // adjacent pairs.
        if (suitIndex.Count != 0)
        {
            //排序类型
            for (int j = 0; j < suitIndex.Count; j++)
            {
                for (int k = 0; (k < suitIndex.Count - 1); k++)
                {
                    GemattributeNode node = DataTableManager.Get<ConfigGemattribute>().GetNode(holes[suitIndex[k]].StoneId, true);
                    GemattributeNode node1 = DataTableManager.Get<ConfigGemattribute>().GetNode(holes[suitIndex[k + 1]].StoneId, true);
                    // A pair where either lookup yields null is never swapped, so such entries
                    // keep their order relative to their neighbours.
                    if (node == null || node1 == null) continue;
                    if (node.ID > node1.ID)
                    {
                        tem = suitIndex[k];
                        suitIndex[k] = suitIndex[k + 1];
                        suitIndex[k + 1] = tem;
                    }
                }
            }
        }
    }
    #endregion Unity回调方法
}
