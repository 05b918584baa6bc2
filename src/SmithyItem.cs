/*
 * Shows one selectable row in smithy lists: a goods icon, a colored name and, for equipment, a
 * strip of inlaid gem icons. Assigning ItemGoodsData rebuilds the label and the gem strip, and
 * RefreshGoodsDisplay reassigns it when an updated copy with the same Id is broadcast. Clicking
 * publishes SmithyItemChosed with this row. The SmithyItemOneChosed event, which SmithyGemUpView
 * publishes, turns obj_select on only for the row it carries, so the highlight stays on one row
 * among the subscribers.
 */
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SmithyItem : MonoBehaviour
{
    private GameObject obj_select;
    private GameObject obj_added;
    private Button btn_self;
    private Text txt_binding;
    public PackItem packItem;
    private Text txt_name;
    public MergeItemNode mergeNode;
    private Transform gemsBox;
    private GameObject singleBox;
    /// <summary>
    /// Hole that the shown gem sits in, set by SmithyGemUpView; -1 until assigned.
    /// </summary>
    public int holeId = -1;

    /// <summary>
    /// Stored in packItem.GoodInfo, so the icon and this property always refer to the same object.
    /// </summary>
    public GoodsData ItemGoodsData
    {
        get
        {
            if (packItem == null)
            {
                return null;
            }
            return packItem.GoodInfo;
        }
        set
        {
            if (packItem == null)
            {
                NKDebugTool.LogWarning("[SmithyItem]set itemGoodsData:packItem must be unnull!");
                return;
            }
            // value must be non-null, because its GoodsID is read for the config lookup.
            GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(value.GoodsID);
            packItem.GoodInfo = value;
            string title = GameGlobal.GetLang(node.Title);
            // Categories up to 25 get the forge level and an enchant line. Example: forge level 3
            // with AppendPropLev 2 of a maximum 5 gives the title plus +3, a line break, then the
            // enchant label with +2/5.
            if (node.Categoriy <= 25)
            {
                title = title + "+" + value.Forge_level.ToString();
                title += "\n";
                int maxAppendLevel = GameGlobal.GetMaxZhuijiaLevelByGoodsData(value);
                title = title + GameGlobal.GetLang("附魔属性") + ": +" + string.Format("{0}/{1}", value.AppendPropLev, maxAppendLevel);
            }
            // The whole label is wrapped in the goods' configured color.
            txt_name.text = "<color=#" + node.GoodsColor + ">" + title + "</color>";
            RefreshGoodsGemState(node);
        }
    }

    public long itemId
    {
        get
        {
            // Instance Id of the goods, or 0 when the row is empty.
            if (ItemGoodsData != null)
            {
                return ItemGoodsData.Id;
            }
            return 0L;
        }
    }

    public bool Binding { get; set; }

    private void Awake()
    {
        btn_self = transform.Find("btn_self").GetComponent<Button>();
        packItem = PackItem.CreateSmithyIcon(transform.Find("PackItem"), PackItemType.SmithyEquip);
        obj_select = transform.Find("obj_select").gameObject;
        obj_added = transform.Find("obj_added").gameObject;
        gemsBox = transform.Find("InlayGemBoxs");
        singleBox = transform.Find("GemBox").gameObject;
        txt_name = transform.Find("txt_name").GetComponent<Text>();
        txt_binding = transform.Find("Binding").GetComponent<Text>();
    }

    private void Start()
    {
        btn_self.onClick.AddListener(btSelfCallback);
        // Clicking the icon behaves like the row button and also closes tips while a guide is
        // playing.
        packItem.ClickItem += (PackItem p) =>
        {
            btSelfCallback();
            if (GuideManager.IsPlaying())
            {
                LogicEvnetSystem.Publish(LogicEventName.EVE_CloseTips, LogicEventName.GROUP_UI, new object[0]);
            }
        };
        MonoEventManager.Subscribe<SmithyItem>(gameObject, "SmithyItemOneChosed", "Smithy", new LogicEvnetSystem.MyAction<SmithyItem>(SmithyItemOneChosed));
        MonoEventManager.Subscribe<long, long>(gameObject, "SmithyItemStrengthenAdded", "Smithy", new LogicEvnetSystem.MyAction<long, long>(SmithyItemStrengthenAdded));
        MonoEventManager.Subscribe<GoodsData>(gameObject, "RefreshGoodsDisplay", "Smithy", new LogicEvnetSystem.MyAction<GoodsData>(RefreshGoodsDisplay));
    }

    private void SetStoneState()
    {
        // Hides the gem strip when the goods has no holes.
        if (ItemGoodsData == null || ItemGoodsData.HoleStates == null || ItemGoodsData.HoleStates.Count == 0)
        {
            gemsBox.gameObject.SetActive(false);
            return;
        }
        // Gem boxes are cloned from singleBox up to the hole count and never removed; extra boxes
        // are hidden below.
        if (ItemGoodsData.HoleStates.Count > gemsBox.childCount)
        {
            int addCount = ItemGoodsData.HoleStates.Count - gemsBox.childCount;
            for (int i = 0; i < addCount; i++)
            {
                GameObject box = Instantiate<GameObject>(singleBox);
                box.transform.SetParent(gemsBox);
                box.transform.localScale = Vector3.one;
                box.transform.localPosition = Vector3.zero;
            }
        }
        List<int> indexList = new List<int>();
        if (ItemGoodsData.HoleStates != null && ItemGoodsData.HoleStates.Count != 0)
        {
            // indexList sets the display order: child i shows HoleStates[indexList[i]].
            SmithyView_InlayGem.GetIndexList(ItemGoodsData.HoleStates, ref indexList);
        }
        for (int i = 0; i < gemsBox.childCount; i++)
        {
            Transform child = gemsBox.GetChild(i);
            if (ItemGoodsData.HoleStates.Count > i)
            {
                HoleState holeState = ItemGoodsData.HoleStates[indexList[i]];
                Image icon = child.Find("Image").GetComponent<Image>();
                // Only filled holes (State 1) show an icon, with its sprite loaded from the
                // stone's config.
                icon.gameObject.SetActive(holeState.State == 1);
                if (holeState.State == 1)
                {
                    GoodNode stoneNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(holeState.StoneId);
                    spriteLoaderExt.LoadSprite(icon, "goods", stoneNode.IconCode, false, null, false);
                }
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    private void RefreshGoodsDisplay(GoodsData gd)
    {
        // Matches on the instance Id; reassigning through the setter redraws the label and the gem
        // strip.
        if (ItemGoodsData != null && ItemGoodsData.Id == gd.Id)
        {
            ItemGoodsData = gd;
        }
    }

    private void btSelfCallback()
    {
        // A row that is already selected ignores clicks, so the selection is not published again.
        if (obj_select.activeSelf)
        {
            return;
        }
        GlobalMethod.PlayUISound("ui_4", "ui");
        ChoseSelf();
    }

    /// <summary>
    /// Clears both highlights and the merge node but keeps the goods data.
    /// </summary>
    public void Reset()
    {
        mergeNode = null;
        obj_select.SetActive(false);
        obj_added.SetActive(false);
    }

    /// <summary>
    /// Only equipment shows the gem strip. With Binding set and goods present, the label shows the
    /// count from GetGoodsAllNumByID for this goods id.
    /// </summary>
    public void RefreshGoodsGemState(GoodNode goodNode = null)
    {
        if (goodNode == null)
        {
            goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(ItemGoodsData.GoodsID);
        }
        if (goodNode == null)
        {
            gemsBox.gameObject.SetActive(false);
            return;
        }
        if (GlobalMethod.IsEquipGood(goodNode.ID, goodNode))
        {
            gemsBox.gameObject.SetActive(true);
            SetStoneState();
        }
        else
        {
            gemsBox.gameObject.SetActive(false);
        }
        txt_binding.gameObject.SetActive(Binding && packItem.GoodInfo != null);
        if (Binding && packItem.GoodInfo != null)
        {
            int count = GlobalMethod.GetGoodsAllNumByID(packItem.GoodInfo.GoodsID, true);
            txt_binding.text = string.Format(GameGlobal.GetLang("含绑定X{0}"), count);
        }
    }

    public void ChoseSelf()
    {
        // Only publishes; the highlight itself is set by SmithyItemOneChosed.
        LogicEvnetSystem.Publish("SmithyItemChosed", "Smithy", new object[] { this });
    }

    private void SmithyItemOneChosed(SmithyItem smitem)
    {
        obj_select.SetActive(this == smitem);
    }

    private void SmithyItemStrengthenAdded(long id1, long id2)
    {
        // The added marker shows when this row's id equals either id in the event.
        obj_added.SetActive(itemId == id1 || itemId == id2);
    }
}
