/*
 * Drives the gem upgrade panel for one piece of equipment. The left list shows the gems inlaid in
 * the equipment's holes. For the chosen gem, a dropdown offers higher levels of the same gem
 * subtype, with owned versus required material and the role level needed. OnEnter takes the
 * equipment from the context and builds the left list. A SmithyItem that arrives through the
 * AddRightIcon event becomes curSmithyItem, which SetUpInfo, ResetSmithyitemContent and
 * ClickLevelUp all read. ResetDropDown must fill secetedIndex, which maps dropdown positions to
 * m_nodeList indices, before ResetDropDownClickEvent reads it.
 */
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SmithyGemUpView : BaseView
{
    private Button btn_Close;
    private Text txt_GemName;
    private Text txt_GemValue;
    private DropDownC m_DropDown;
    private Text txt_NeedLevel;
    private Text txt_curGemValue;
    private Text txt_Reduce;
    private Button btn_LevelUp;
    private PackItem packItem;
    private ScrollRect goodContent;
    private GameObject smithyItem;
    /// <summary>
    /// All gem attribute nodes sharing the chosen gem's subtype; entries are reached through
    /// secetedIndex.
    /// </summary>
    private List<GemattributeNode> m_nodeList;
    private GoodsData goodsData;
    private SmithyItem curSmithyItem;
    /// <summary>
    /// Attribute node of the gem currently inlaid; its Level is the floor for dropdown options and
    /// for the material sum.
    /// </summary>
    private GemattributeNode selectedNode;
    private int thisType1;
    private int thisType2;
    /// <summary>
    /// Attribute node of the target level picked in the dropdown; it feeds the cost text, the level
    /// checks and the upgrade request.
    /// </summary>
    private GemattributeNode sectedNode;
    /// <summary>
    /// GoodsID of the first node in the subtype group; the owned count and the cost icon both use
    /// this goods.
    /// </summary>
    private int baseGoodId;
    /// <summary>
    /// Last dropdown position shown, replayed by OnResume to refresh the counts.
    /// </summary>
    private int currentIndex;
    private List<SmithyItem> itemContent = new List<SmithyItem>();
    private List<MergeItemNode> lstMergeNodes = new List<MergeItemNode>();
    /// <summary>
    /// Maps each dropdown position to its index in m_nodeList; rebuilt by ResetDropDown.
    /// </summary>
    private List<int> secetedIndex = new List<int>();

    private void Awake()
    {
        btn_Close = transform.Find("bg/btn_close").GetComponent<Button>();
        txt_GemName = transform.Find("right/bg_title/GemName").GetComponent<Text>();
        txt_GemValue = transform.Find("right/Describe").GetComponent<Text>();
        m_DropDown = transform.Find("right/ChooseGemLevel/Dropdown").GetComponent<DropDownC>();
        txt_NeedLevel = transform.Find("right/ChooseGemLevel/NeedLevel").GetComponent<Text>();
        txt_curGemValue = transform.Find("right/NeedLevel").GetComponent<Text>();
        txt_Reduce = transform.Find("right/ReduseGem/GemName").GetComponent<Text>();
        btn_LevelUp = transform.Find("right/btn_LevelUp").GetComponent<Button>();
        packItem = PackItem.CreateSmithyIcon(transform.Find("right/PackItem"), PackItemType.SmithyCostL);
        goodContent = transform.Find("left").GetComponent<ScrollRect>();
        smithyItem = transform.Find("prefabSmithyItem").gameObject;
        // Closing pops the view and publishes EVE_RefreshInlayGem so that subscribers redraw their
        // inlay state.
        btn_Close.onClick.AddListener(() =>
        {
            UISystem.Pop(UIType.SmithyGemUpView, true);
            LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshInlayGem, LogicEventName.GROUP_UI, new object[0]);
        });
        btn_LevelUp.onClick.AddListener(ClickLevelUp);
        // Any dropdown change recomputes the cost, the level text and the icon for the new
        // position.
        m_DropDown.onValueChanged.AddListener((int s) =>
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            ResetDropDownClickEvent(s);
        });
        m_DropDown.onClickEvt += () =>
        {
            GlobalMethod.PlayUISound("ui_2", "ui");
        };
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // packItem.GoodInfo is set by ResetDropDownClickEvent and cleared by ResetAllState, so
        // this guard means a dropdown entry has been shown since the last reset.
        if (packItem != null && packItem.GoodInfo != null)
        {
            ResetDropDownClickEvent(currentIndex);
        }
    }

    public override void StartEx()
    {
        base.StartEx();
        // Gem rows picked in the left list arrive here and are filtered by SmithyItemChosed.
        MonoEventManager.Subscribe<int, int, SmithyItem>(gameObject, "AddRightIcon", "Smithy", new LogicEvnetSystem.MyAction<int, int, SmithyItem>(SmithyItemChosed));
        // The same event this view raises when it closes; RefreshGemLevelUp returns at once while
        // the object is inactive.
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RefreshInlayGem, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction(RefreshGemLevelUp));
        EventTriggerListener.Get(btn_Close.gameObject, null).onDown = (GameObject o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The context's data must be the equipment GoodsData; any other type makes the cast throw.
        goodsData = (GoodsData)context.ViewType.Data;
        // Other listeners get the SetLeftShow request through the event, while this view builds
        // its own list directly with the first gem auto-chosen.
        LogicEvnetSystem.Publish("SetLeftShow", "Smithy", new object[] { (int)smithyType.GemLevelUp, 0 });
        SetLeftShow((int)smithyType.GemLevelUp, 0, true);
        // SetUpInfo reads curSmithyItem, so a gem must already be chosen at this point.
        SetUpInfo();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Publishes SetLeftShow with type 4, then blanks every text, the cost icon and the
        // dropdown.
        LogicEvnetSystem.Publish("SetLeftShow", "Smithy", new object[] { 4, 0 });
        ResetAllState();
    }

    private void RefreshGemLevelUp()
    {
        // Nothing is redrawn while hidden or before a gem with data has been chosen.
        if (!gameObject.activeSelf || curSmithyItem == null || curSmithyItem.ItemGoodsData == null)
        {
            return;
        }
        // The left list is rewritten from the current holes first; the header and the dropdown are
        // then recomputed from curSmithyItem's data.
        RefreshLeft();
        SetUpInfo();
        ResetSmithyitemContent(curSmithyItem.ItemGoodsData);
    }

    private void SetUpInfo()
    {
        // The gem's name comes from the goods config, and its value text is computed from both the
        // equipment id and the gem id.
        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(curSmithyItem.ItemGoodsData.GoodsID);
        txt_GemName.text = GameGlobal.GetLang(node.Title);
        txt_GemValue.text = GlobalMethod.GetGemBaseValue(goodsData.GoodsID, curSmithyItem.ItemGoodsData.GoodsID, true);
    }

    public void ResetAllState()
    {
        txt_GemName.text = string.Empty;
        txt_GemValue.text = string.Empty;
        txt_curGemValue.text = string.Empty;
        txt_Reduce.text = string.Empty;
        txt_NeedLevel.text = string.Empty;
        packItem.GoodInfo = null;
        m_DropDown.ClearOptions();
    }

    private void SmithyItemChosed(int type1, int type2, SmithyItem item)
    {
        // Only events for GemLevelUp with subtype 0 are handled here.
        if (type1 != (int)smithyType.GemLevelUp || type2 != 0)
        {
            return;
        }
        // Without equipment data there is nothing to compute the gem values against.
        if (goodsData == null)
        {
            return;
        }
        curSmithyItem = item;
        SetUpInfo();
        ResetSmithyitemContent(item.ItemGoodsData);
        // Rebroadcasting the row lets every subscribed SmithyItem toggle its highlight, so only
        // this one shows as selected.
        LogicEvnetSystem.Publish("SmithyItemOneChosed", "Smithy", new object[] { item });
    }

    /// <summary>
    /// Builds one entry per hole whose State is 1, in HoleStates order. Each entry pairs the hole
    /// id with a placeholder GoodsData made from the stone id. Holes whose placeholder comes back
    /// null are skipped, so entry i need not match HoleStates[i].
    /// </summary>
    private List<GemGoodAndHoleId> CollectInlaidGems()
    {
        List<GemGoodAndHoleId> gems = new List<GemGoodAndHoleId>();
        for (int i = 0; i < goodsData.HoleStates.Count; i++)
        {
            if (goodsData.HoleStates[i].State == 1)
            {
                GoodsData stone = GlobalMethod.GetDummyGoodsDataMu(goodsData.HoleStates[i].StoneId, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0L);
                if (stone != null)
                {
                    gems.Add(new GemGoodAndHoleId(goodsData.HoleStates[i].HoleId, stone));
                }
            }
        }
        return gems;
    }

    /// <summary>
    /// Rewrites only the cells that already exist and hides cells past the gem count. The cell
    /// holding the same GoodsID as curSmithyItem is chosen again; with no current item, the first
    /// cell is chosen.
    /// </summary>
    private void RefreshLeft()
    {
        List<GemGoodAndHoleId> gems = CollectInlaidGems();
        for (int i = 0; i < itemContent.Count; i++)
        {
            SmithyItem item = itemContent[i];
            item.gameObject.SetActive(i < gems.Count);
            if (i < gems.Count)
            {
                item.Reset();
                item.packItem._packItemType = PackItemType.SmithyEquip;
                item.ItemGoodsData = gems[i].goodsData;
                item.holeId = gems[i].holeId;
                if (curSmithyItem != null)
                {
                    if (curSmithyItem.ItemGoodsData != null && gems[i].goodsData.GoodsID == curSmithyItem.ItemGoodsData.GoodsID)
                    {
                        item.ChoseSelf();
                    }
                }
                else if (i == 0)
                {
                    item.ChoseSelf();
                }
            }
        }
    }

    private void SetLeftShow(int type1, int type2, bool autoChoose = true)
    {
        // Also returns when there is no equipment or the equipment has no holes.
        if (type1 != (int)smithyType.GemLevelUp && type2 != 0 || goodsData == null || goodsData.HoleStates == null || goodsData.HoleStates.Count == 0)
        {
            return;
        }
        thisType1 = type1;
        thisType2 = type2;
        Transform contentTransform = goodContent.content.transform;
        // Scrolls the list back to the top before refilling it.
        contentTransform.localPosition = new Vector3(contentTransform.localPosition.x, 0f, contentTransform.localPosition.z);
        List<GemGoodAndHoleId> gems = CollectInlaidGems();
        // Cells are only ever added, never destroyed; surplus cells are hidden in the loop below.
        if (goodContent.content.childCount < gems.Count)
        {
            int addCount = gems.Count - goodContent.content.childCount;
            for (int i = 0; i < addCount; i++)
            {
                SmithyItem cell = UIUtility.AddCell<SmithyItem>(smithyItem, goodContent.content);
                itemContent.Add(cell);
            }
        }
        // True when the gem highlighted in the inlay view is among these gems. It also keeps the
        // dereference of selectGemCell.GoodInfo below from running when either of them is null.
        bool hasSelectedGem = gems.Exists((GemGoodAndHoleId q) =>
            SmithyView_InlayGem.selectGemCell != null
            && SmithyView_InlayGem.selectGemCell.GoodInfo != null
            && q.goodsData.GoodsID == SmithyView_InlayGem.selectGemCell.GoodInfo.GoodsID);
        for (int i = 0; i < itemContent.Count; i++)
        {
            SmithyItem item = itemContent[i];
            item.gameObject.SetActive(i < gems.Count);
            if (i < gems.Count)
            {
                item.Reset();
                item.packItem._packItemType = PackItemType.SmithyEquip;
                item.ItemGoodsData = gems[i].goodsData;
                item.holeId = gems[i].holeId;
                if (hasSelectedGem && gems[i].goodsData.GoodsID == SmithyView_InlayGem.selectGemCell.GoodInfo.GoodsID)
                {
                    item.ChoseSelf();
                }
                // With autoChoose, the first cell is chosen as well. Cells are visited in order,
                // so a matching cell further down is chosen after it: for gems [A, B] with B
                // highlighted, A's choice is published first and B's last.
                if (i == 0 && autoChoose)
                {
                    item.ChoseSelf();
                }
            }
        }
    }

    /// <summary>
    /// A null gem clears the panel. Otherwise the gem's attribute node gives its subtype, and that
    /// subtype's group supplies the dropdown entries. The group's first GoodsID becomes the
    /// material that is counted and shown. A subtype missing from subTypeDic leaves the dropdown
    /// unchanged.
    /// </summary>
    private void ResetSmithyitemContent(GoodsData good)
    {
        if (good == null)
        {
            ResetAllState();
            return;
        }
        selectedNode = DataTableManager.Get<ConfigGemattribute>().GetNode(good.GoodsID, true);
        List<GemattributeNode> nodes = null;
        if (DataTableManager.Get<ConfigGemattribute>().subTypeDic.TryGetValue(selectedNode.SubType, out nodes))
        {
            baseGoodId = nodes[0].GoodsID;
            ResetDropDown(nodes, selectedNode.Level);
        }
    }

    /// <summary>
    /// Only levels above the current one become options, and secetedIndex records where they sit in
    /// nodeList. Example: levels [1, 2, 3, 4] with current level 2 give two options and
    /// secetedIndex [2, 3], so picking the second option maps to node 3. When no level is higher,
    /// the last node is offered alone, so a non-empty list never leaves the dropdown empty.
    /// </summary>
    private void ResetDropDown(List<GemattributeNode> nodeList, int level)
    {
        m_DropDown.value = 0;
        m_DropDown.ClearOptions();
        secetedIndex.Clear();
        if (nodeList == null || nodeList.Count == 0)
        {
            return;
        }
        m_nodeList = nodeList;
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        for (int i = 0; i < nodeList.Count; i++)
        {
            if (nodeList[i].Level > level)
            {
                Dropdown.OptionData option = new Dropdown.OptionData();
                option.text = GameGlobal.GetLang(nodeList[i].Name);
                options.Add(option);
                secetedIndex.Add(i);
            }
        }
        if (options.Count == 0 && nodeList.Count > 0)
        {
            Dropdown.OptionData lastOption = new Dropdown.OptionData();
            lastOption.text = GameGlobal.GetLang(nodeList[nodeList.Count - 1].Name);
            options.Add(lastOption);
            secetedIndex.Add(nodeList.Count - 1);
        }
        m_DropDown.AddOptions(options);
        ResetDropDownClickEvent(0);
    }

    /// <summary>
    /// Maps the dropdown position to a node index, then fills the value comparison, the have/need
    /// counter and the cost icon. The index must be within secetedIndex.
    /// </summary>
    private void ResetDropDownClickEvent(int index)
    {
        currentIndex = index;
        int nodeIndex = secetedIndex[index];
        sectedNode = m_nodeList[nodeIndex];
        int haveCount = GetHaveCountGood(baseGoodId);
        int needCount = GetNeedCountGood(nodeIndex);
        // Placeholder goods for the subtype's base gem, shown in the cost icon.
        GoodsData baseGood = GlobalMethod.GetDummyGoodsDataMu(baseGoodId, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0L);
        txt_curGemValue.text = GlobalMethod.GetGemBaseValue(goodsData.GoodsID, sectedNode.GoodsID, true);
        txt_Reduce.text = string.Format("({0}/{1})", haveCount, needCount);
        // The requirement is drawn in red while the role level is below the target's need.
        if (GameGlobal.Data.roleData.Level < sectedNode.NeedLevel)
        {
            txt_NeedLevel.text = string.Format(GameGlobal.GetLang("需求:<color=#ed4343>{0}</color>级"), sectedNode.NeedLevel);
        }
        else
        {
            txt_NeedLevel.text = string.Format(GameGlobal.GetLang("需求:{0}级"), sectedNode.NeedLevel);
        }
        packItem.GoodInfo = baseGood;
        // The icon acts as a shortcut to obtaining material only when a non-zero need is not met;
        // ClickLevelUp checks this flag first.
        packItem.IsClickToGetItem = haveCount < needCount && needCount != 0;
    }

    /// <summary>
    /// Sums GCount over every stack returned for the goods id; the result is 0 when none are
    /// returned.
    /// </summary>
    private int GetHaveCountGood(int goodId)
    {
        int count = 0;
        List<GoodsData> goods = GlobalMethod.GetGoodsDatasByID(goodId);
        if (goods != null)
        {
            for (int i = 0; i < goods.Count; i++)
            {
                count += goods[i].GCount;
            }
        }
        return count;
    }

    /// <summary>
    /// Sums Upgradeneed over entries 0 to index whose Level exceeds the inlaid gem's, so every step
    /// between the current gem and the target counts. Example: levels [1, 2, 3, 4] with Upgradeneed
    /// [0, 2, 3, 4], current level 2 and index 3 give 3 + 4 = 7. The argument is an m_nodeList
    /// index, not a dropdown position.
    /// </summary>
    private int GetNeedCountGood(int index)
    {
        int count = 0;
        if (m_nodeList != null)
        {
            for (int i = 0; i < index + 1; i++)
            {
                if (selectedNode.Level < m_nodeList[i].Level)
                {
                    count += m_nodeList[i].Upgradeneed;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Checks run in order. Missing material opens the get window, and a role level below the
    /// target's need shows a hint. Otherwise the request goes out for the first hole whose StoneId
    /// equals the chosen gem's GoodsID.
    /// </summary>
    private void ClickLevelUp()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (packItem.IsClickToGetItem)
        {
            packItem.ShowGetWindow();
        }
        else if (GameGlobal.Data.roleData.Level < sectedNode.NeedLevel)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("无法升级宝石，升级后装备穿戴等级升到{0}级，您将无法穿戴"), sectedNode.NeedLevel));
        }
        else if (curSmithyItem != null && sectedNode != null)
        {
            GoodNode equipNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);
            HoleState holeState = goodsData.HoleStates.Find((HoleState q) => q.StoneId == curSmithyItem.ItemGoodsData.GoodsID);
            // When the target's level need does not exceed the equipment's first required level,
            // the request is sent at once; otherwise the player must confirm first.
            if (sectedNode.NeedLevel <= equipNode.NeedLevelList[0])
            {
                GameNetworkManager.Sprite_StoneLevelUp(goodsData.Id, holeState.HoleId, sectedNode.GoodsID);
            }
            else
            {
                string title = GameGlobal.GetLang("提示");
                string content = GameGlobal.GetLang("升级宝石会造成装备穿戴需求等级提升，您是否继续操作？");
                string[] buttons = new string[] { GameGlobal.GetLang("继续"), GameGlobal.GetLang("取消") };
                // Callback index 1 sends the same request; index 2 only plays the cancel sound.
                HintMsgView.ShowMessageBox(title, content, buttons, (int index) =>
                {
                    switch (index)
                    {
                        case 1:
                            GlobalMethod.PlayUISound("ui_5", "ui");
                            GameNetworkManager.Sprite_StoneLevelUp(goodsData.Id, holeState.HoleId, sectedNode.GoodsID);
                            break;
                        case 2:
                            GlobalMethod.PlayUISound("ui_8", "ui");
                            break;
                    }
                }, "default", false, 0, 0, true, true, null, false);
            }
        }
    }
}

/// <summary>
/// Pairs a hole id with the placeholder goods built for the stone in that hole.
/// </summary>
public struct GemGoodAndHoleId
{
    public GemGoodAndHoleId(int id, GoodsData good)
    {
        this.holeId = id;
        this.goodsData = good;
    }

    public int holeId;

    public GoodsData goodsData;
}
