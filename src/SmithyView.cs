/*
 * Hosts the four-tab smithy screen: reproduce, strengthen, merge and gem inlay. OnEnter reads the
 * SmithyContext and switches on the requested tab, and mainMenuChosed then shows that part panel
 * and opens its sub-page. SetLeftShow, reached through the SetLeftShow event and several refresh
 * paths, builds the left list from owned equipment sorted and filtered by page or from merge
 * materials taken from config, fills pooled SmithyItem rows and moves the context's target goods
 * to the front. Selection is applied one frame later in delayChose, and a chosen row is forwarded
 * to the right side as AddRightIcon.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using Spine.Unity;
using UIFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SmithyView : BaseView
{
    private Button btn_close;

    private Text txt_noMaterial;

    private Toggle tgl_reproduce;

    private Toggle tgl_strengthen;

    private Toggle tgl_merge;

    private Toggle tgl_inlayGem;

    private SkeletonGraphic skeleGraphic;

    private SmithyView_Reproduce reproducePart;

    private SmithyView_Strengthen strengthenPart;

    private SmithyView_Merge mergePrat;

    private SmithyView_InlayGem inlayGem;

    private GameObject obj_equip;

    private GameObject bg_objEquip;

    private ScrollRect scl_equip;

    private Toggle tgl_equiped;

    private Toggle tgl_unequiped;

    private RectTransform img_bg;

    private RectTransform rect_leftScroll;

    private GameObject prefabSmithyItem;

    private Text txt_tips;

    private Text txt_title;

    private ScrollRect scRect_tips;

    private Transform trans_tips;

    private Button btn_closeHelp;

    /// <summary>
    /// True once OnEnable has refreshed the list since the view was last enabled; OnDisable clears
    /// it so the next enable refreshes again.
    /// </summary>
    private bool isOnEnableRefresh;

    /// <summary>
    /// Set only at the end of OnEnter and cleared in PreExit, so OnEnable does not rebuild the list
    /// while the view is still being entered or is leaving.
    /// </summary>
    private bool isOnEnterReresh;

    /// <summary>
    /// When set, the next SetLeftShow reselects the row for LastSmithyItem's goods and then clears
    /// the flag; set by OnEnable and by the reset event.
    /// </summary>
    private bool isRefreshSelected;

    /// <summary>
    /// The row last chosen, kept so the same goods can be reselected after the list is rebuilt.
    /// </summary>
    private SmithyItem LastSmithyItem;

    private Transform tr_goldPoint;

    private CoinSpine coin;

    /// <summary>
    /// Static, and cleared on entry so the tab switch done by OnEnter plays no click sound;
    /// mainMenuChosed plays the sound only while it is true.
    /// </summary>
    public static bool SmithyPlaySound;

    /// <summary>
    /// Sub-page from the context, passed to the part's SetPage by mainMenuChosed; OnEnter resets it
    /// to 0 after use, so later tab clicks open sub-page 0.
    /// </summary>
    private int subTypeChosed;

    /// <summary>
    /// Rows to select, rebuilt by each SetLeftShow and applied a frame later by delayChose.
    /// </summary>
    private List<SmithyItem> choseItems;

    /// <summary>
    /// 0 lists all goods, 1 only worn ones (Using not 0), 2 only unworn ones, and 3 merge materials
    /// taken from config.
    /// </summary>
    private int filterType;

    private GoodsData targetGoodsD;

    private GoodsData targetGoodsE;

    /// <summary>
    /// Set to the list length in SetLeftShow; delayShowTheRest starts filling from the row after
    /// it.
    /// </summary>
    private int showCountIndex = 6;

    /// <summary>
    /// Last page pair given to SetLeftShow, -1 until the first call; OnEnable, the equip event and
    /// the filter toggles rebuild from these values.
    /// </summary>
    private int pageType1 = -1;

    private int pageType2 = -1;

    /// <summary>
    /// lstLeftGoods and lstMergeNodes are kept parallel in merge mode: the node at index k belongs
    /// to the goods at index k.
    /// </summary>
    private List<GoodsData> lstLeftGoods = new List<GoodsData>();

    /// <summary>
    /// Pool of row objects that grows as needed; rows past the current list length are hidden, not
    /// destroyed.
    /// </summary>
    private List<SmithyItem> lstLeftItems = new List<SmithyItem>();

    private List<MergeItemNode> lstMergeNodes = new List<MergeItemNode>();

    /// <summary>
    /// The part panels are looked up on first access, so their fields stay null until then;
    /// mainMenuChosed checks the fields rather than the properties to avoid creating a part just to
    /// hide it.
    /// </summary>
    private SmithyView_Reproduce ReproducePart
    {
        get
        {
            if (this.reproducePart == null)
            {
                this.reproducePart = base.transform.Find("bg/right/SmithyView_Reproduce").GetComponent<SmithyView_Reproduce>();
            }
            return this.reproducePart;
        }
    }

    private SmithyView_Strengthen StrengthenPart
    {
        get
        {
            if (this.strengthenPart == null)
            {
                this.strengthenPart = base.transform.Find("bg/right/SmithyView_Strengthen").GetComponent<SmithyView_Strengthen>();
            }
            return this.strengthenPart;
        }
    }

    private SmithyView_Merge MergePrat
    {
        get
        {
            if (this.mergePrat == null)
            {
                this.mergePrat = base.transform.Find("bg/right/SmithyView_Merge").GetComponent<SmithyView_Merge>();
            }
            return this.mergePrat;
        }
    }

    private SmithyView_InlayGem InlayGem
    {
        get
        {
            if (this.inlayGem == null)
            {
                this.inlayGem = base.transform.Find("bg/right/SmithyView_InlayGem").GetComponent<SmithyView_InlayGem>();
            }
            return this.inlayGem;
        }
    }

    private void OnEnable()
    {
        // The list is rebuilt on re-enable only after OnEnter has finished and at most once per
        // enable, and the last chosen goods is marked for reselection.
        if (!this.isOnEnableRefresh && this.isOnEnterReresh)
        {
            this.isRefreshSelected = true;
            this.SetLeftShow(this.pageType1, this.pageType2);
            this.isOnEnableRefresh = true;
        }
    }

    private void OnDisable()
    {
        this.isOnEnableRefresh = false;
    }

    private void btnCloseCallBack()
    {
        // The choice is cleared before the view is popped, and the targets are dropped so a later
        // opening without goods doesn't preselect them; the fight point refresh is published only
        // while the role info view is open.
        LogicEvnetSystem.Publish("ClearSmithyChoose", "Smithy", new object[0]);
        UISystem.Pop(UIType.Smithy, true);
        this.targetGoodsD = null;
        this.targetGoodsE = null;
        if (UISystem.IsUIOpen(UIType.RoleInfoView, true))
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshFightPoint, LogicEventName.GROUP_UI, new object[0]);
        }
        LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY, null);
    }

    private void Awake()
    {
        this.img_bg = base.transform.Find("newbg/Image").GetComponent<RectTransform>();
        this.skeleGraphic = base.transform.Find("bg/tgl_group").GetComponent<SkeletonGraphic>();
        this.tr_goldPoint = base.transform.Find("tr_goldPoint");
        // The coin spine loads asynchronously, so coin stays null until the callback runs; PreExit
        // checks it for that reason, and the spine is given btnCloseCallBack as its close action.
        UIUtility.AysnAddCoinSpine(this.tr_goldPoint, delegate(CoinSpine coinSpine)
        {
            this.coin = coinSpine;
            coinSpine.SetMoneys(false, GameGlobal.GetLang("铸造"), new UnityAction(this.btnCloseCallBack), string.Empty);
        });
        this.txt_noMaterial = base.transform.Find("bg/txt_nomateria").GetComponent<Text>();
        this.btn_close = base.transform.Find("bg/btn_close").GetComponent<Button>();
        // The view's own close button is hidden; closing goes through the coin spine's action.
        this.btn_close.gameObject.SetActive(false);
        this.obj_equip = base.transform.Find("bg/left/tgl_group_equip").gameObject;
        this.bg_objEquip = base.transform.Find("newbg/Image (2)").gameObject;
        this.scl_equip = base.transform.Find("bg/left/scl_equip").GetComponent<ScrollRect>();
        this.rect_leftScroll = base.transform.Find("bg/left/scl_equip/Viewport/Content").GetComponent<RectTransform>();
        this.tgl_equiped = base.transform.Find("bg/left/tgl_group_equip/tgl_equiped").GetComponent<Toggle>();
        this.tgl_unequiped = base.transform.Find("bg/left/tgl_group_equip/tgl_unequiped").GetComponent<Toggle>();
        this.prefabSmithyItem = base.transform.Find("prefabSmithyItem").gameObject;
        this.tgl_reproduce = base.transform.Find("bg/tgl_group/tgl_reproduce").GetComponent<Toggle>();
        this.tgl_strengthen = base.transform.Find("bg/tgl_group/tgl_strengthen").GetComponent<Toggle>();
        this.tgl_merge = base.transform.Find("bg/tgl_group/tgl_merge").GetComponent<Toggle>();
        this.tgl_inlayGem = base.transform.Find("bg/tgl_group/tgl_InlayGem").GetComponent<Toggle>();
        this.trans_tips = base.transform.Find("bg/btn_helpAndClose");
        this.btn_closeHelp = this.trans_tips.GetComponent<Button>();
        this.scRect_tips = base.transform.Find("bg/btn_helpAndClose/Scroll View").GetComponent<ScrollRect>();
        this.txt_tips = base.transform.Find("bg/btn_helpAndClose/Scroll View/Viewport/Content/txt_help").GetComponent<Text>();
        this.txt_title = base.transform.Find("bg/btn_helpAndClose/title").GetComponent<Text>();
    }

    public override void StartEx()
    {
        base.StartEx();
        // The filter toggles rebuild the list only when one turns on, so the toggle turning off in
        // the same switch does not start a second rebuild.
        this.tgl_equiped.onValueChanged.AddListener(delegate (bool b)
        {
            if (b)
            {
                this.SetLeftShow(this.pageType1, this.pageType2);
            }
        });
        this.tgl_unequiped.onValueChanged.AddListener(delegate (bool b)
        {
            if (b)
            {
                this.SetLeftShow(this.pageType1, this.pageType2);
            }
        });
        // Tab toggles likewise react only when switched on; OnEnter relies on this by setting isOn
        // to open a tab.
        this.tgl_reproduce.onValueChanged.AddListener(delegate (bool b)
        {
            if (b)
            {
                this.mainMenuChosed(smithyType.reproduce);
            }
        });
        this.tgl_strengthen.onValueChanged.AddListener(delegate (bool b)
        {
            if (b)
            {
                this.mainMenuChosed(smithyType.strengthen);
            }
        });
        this.tgl_merge.onValueChanged.AddListener(delegate (bool b)
        {
            if (b)
            {
                this.mainMenuChosed(smithyType.merge);
            }
        });
        this.tgl_inlayGem.onValueChanged.AddListener(delegate (bool b)
        {
            if (b)
            {
                this.mainMenuChosed(smithyType.InlayGem);
            }
        });
        this.btn_closeHelp.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            this.trans_tips.gameObject.SetActive(false);
        });
        // All subscriptions are bound to this gameObject; SetLeftShow and SmithyItemChosed are the
        // entry points used by the part panels and the rows.
        MonoEventManager.Subscribe<int, int>(base.gameObject, "SetLeftShow", "Smithy", new LogicEvnetSystem.MyAction<int, int>(this.SetLeftShow));
        MonoEventManager.Subscribe<SmithyItem>(base.gameObject, "SmithyItemChosed", "Smithy", new LogicEvnetSystem.MyAction<SmithyItem>(this.SmithyItemChosed));
        MonoEventManager.Subscribe<int, GoodsData, Vector3>(base.gameObject, "SetInlayGemView", "Smithy", new LogicEvnetSystem.MyAction<int, GoodsData, Vector3>(this.SetInlayGemView));
        MonoEventManager.Subscribe<string, int>(base.gameObject, LogicEventName.EVE_SmithyCommonTips, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<string, int>(this.SetSmithyComonTips));
        MonoEventManager.Subscribe(base.gameObject, LogicEventType.OnSmithyViewLeftRectReset, new LogicEvnetSystem.LogicEventAction(this.OnResetLeftRect));
        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_ResetSmithyRefreshSelected, new LogicEvnetSystem.LogicEventAction(this.OnRsetisRefreshSelected));
        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_EQUIP_LoadORUnload, new LogicEvnetSystem.LogicEventAction(this.OnEquipLoadORUnload));
    }

    private void OnEquipLoadORUnload(LogicEventType e, object[] T)
    {
        // Ignored until a page has been shown and while the view is inactive, so a worn or removed
        // item only rebuilds a list that is on screen.
        if (this.pageType1 != -1 && this.pageType2 != -1 && base.isActiveAndEnabled)
        {
            this.SetLeftShow(this.pageType1, this.pageType2);
        }
    }

    public void OnResetLeftRect(LogicEventType e, object[] T)
    {
        if (this.rect_leftScroll != null)
        {
            // Only the y of the content is reset to 0, keeping x and z, which returns the left
            // list to its starting offset.
            this.rect_leftScroll.transform.localPosition = new Vector3(this.rect_leftScroll.transform.localPosition.x, 0f, this.rect_leftScroll.transform.localPosition.z);
        }
    }

    public void OnRsetisRefreshSelected(LogicEventType e, object[] T)
    {
        this.isRefreshSelected = true;
    }

    public override void PreExit()
    {
        base.PreExit();
        SpineExt.ResetSpine(this.skeleGraphic);
        if (this.coin != null)
        {
            this.coin.ResetPlay();
        }
        // Stops OnEnable from rebuilding the list until the next OnEnter has completed.
        this.isOnEnterReresh = false;
    }

    public override void OnPreEnter(BaseContext context)
    {
        SmithyContext smithyContext = context as SmithyContext;
        // Targets are replaced by current goods data looked up by db id; when the context carries
        // no goods, the field keeps whatever value it held before.
        if (smithyContext.goodsD != null)
        {
            this.targetGoodsD = GameGlobal.GetGoodsDataByDbID(smithyContext.goodsD.Id, null, -1);
        }
        if (smithyContext.goodsE != null)
        {
            this.targetGoodsE = GameGlobal.GetGoodsDataByDbID(smithyContext.goodsE.Id, null, -1);
        }
        // The targets are stored before base.OnPreEnter, so they are in place before the entry
        // steps that follow.
        base.OnPreEnter(context);
        SmithyView.SmithyPlaySound = false;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SmithyView.SmithyPlaySound = false;
        this.isOnEnterReresh = false;
        this.SetViewEnterAnim();
        SmithyContext smithyContext = context as SmithyContext;
        // mainMenuChosed, reached through the toggles below, reads subTypeChosed to open the
        // requested sub-page.
        this.subTypeChosed = smithyContext.subT;
        if (smithyContext.smithyT != smithyType.none)
        {
            switch (smithyContext.smithyT)
            {
                case smithyType.reproduce:
                    // Setting isOn on a toggle that is already on fires no listener, so
                    // mainMenuChosed is called directly in that case; the other tabs are then
                    // switched off.
                    if (this.tgl_reproduce.isOn)
                    {
                        this.mainMenuChosed(smithyType.reproduce);
                    }
                    else
                    {
                        this.tgl_reproduce.isOn = true;
                    }
                    this.tgl_strengthen.isOn = false;
                    this.tgl_merge.isOn = false;
                    this.tgl_inlayGem.isOn = false;
                    break;
                case smithyType.strengthen:
                    if (this.tgl_strengthen.isOn)
                    {
                        this.mainMenuChosed(smithyType.strengthen);
                    }
                    else
                    {
                        this.tgl_strengthen.isOn = true;
                    }
                    this.tgl_reproduce.isOn = false;
                    this.tgl_merge.isOn = false;
                    this.tgl_inlayGem.isOn = false;
                    break;
                case smithyType.merge:
                    if (this.tgl_merge.isOn)
                    {
                        this.mainMenuChosed(smithyType.merge);
                    }
                    else
                    {
                        this.tgl_merge.isOn = true;
                    }
                    this.tgl_reproduce.isOn = false;
                    this.tgl_strengthen.isOn = false;
                    this.tgl_inlayGem.isOn = false;
                    // For merge, subT is 1-based: subT 2 selects ToggleIndex 1, and 0 leaves the
                    // merge part's toggle unchanged.
                    if (smithyContext.subT > 0)
                    {
                        this.MergePrat.ToggleIndex = smithyContext.subT - 1;
                    }
                    break;
                case smithyType.InlayGem:
                    if (this.tgl_inlayGem.isOn)
                    {
                        this.mainMenuChosed(smithyType.InlayGem);
                    }
                    else
                    {
                        this.tgl_inlayGem.isOn = true;
                    }
                    this.tgl_reproduce.isOn = false;
                    this.tgl_strengthen.isOn = false;
                    this.tgl_merge.isOn = false;
                    break;
            }
        }
        else
        {
            // With no tab in the context, the reproduce toggle is switched on.
            this.tgl_reproduce.isOn = true;
        }
        // Cleared here, so tab clicks after entry open sub-page 0, and the flag lets OnEnable
        // refresh the list on later enables.
        this.subTypeChosed = 0;
        this.isOnEnterReresh = true;
    }

    private void SetViewEnterAnim()
    {
        // Widens the background from 0 to 1200 over one second while its height stays 584, and
        // plays the tab group's spine animation once.
        DOTween.To(delegate (float i)
        {
            this.img_bg.sizeDelta = new Vector2(i, 584f);
        }, 0f, 1200f, 1f);
        if (this.skeleGraphic != null)
        {
            SpineExt.Play(this.skeleGraphic, "animation", false, false);
        }
    }

    private void SetLeftShow(int type1, int type2)
    {
        // Stops filling rows from an earlier list before this one replaces it.
        base.StopCoroutine("delayShowTheRest");
        this.pageType1 = type1;
        this.pageType2 = type2;
        // The page pair (5, 0) is recorded but builds no list.
        if (type1 == 5 && type2 == 0)
        {
            return;
        }
        // autoSelectFirst is false only on page 2/3, the page with the worn and unworn filter. There the
        // first item is not auto-selected, and LeftItemUpdated is published at the end instead.
        bool autoSelectFirst = true;
        // Starts at 0 (all goods); only the strengthExchange page switches to the worn or unworn
        // filter and only merge uses 3.
        this.filterType = 0;
        // On the strengthExchange page the filter follows the two toggles; with neither on,
        // filterType stays 0 and all goods are listed.
        if (this.pageType1 == (int)smithyType.strengthen && this.pageType2 == (int)smithyStrengthenType.strengthExchange)
        {
            autoSelectFirst = false;
            this.obj_equip.SetActive(true);
            this.bg_objEquip.SetActive(true);
            if (this.tgl_equiped.isOn)
            {
                this.filterType = 1;
            }
            else if (this.tgl_unequiped.isOn)
            {
                this.filterType = 2;
            }
        }
        else if (this.pageType1 == (int)smithyType.merge)
        {
            this.bg_objEquip.SetActive(false);
            this.obj_equip.SetActive(false);
            this.filterType = 3;
        }
        else if (this.pageType1 == (int)smithyType.InlayGem)
        {
            this.bg_objEquip.SetActive(false);
            this.obj_equip.SetActive(false);
            this.filterType = 0;
        }
        else
        {
            // Reproduce and any other pages list all goods without the equipment filter.
            this.bg_objEquip.SetActive(false);
            this.obj_equip.SetActive(false);
        }
        // Both lists are cleared together so their indexes stay aligned in merge mode.
        this.lstLeftGoods.Clear();
        this.lstMergeNodes.Clear();
        if (this.filterType == 3)
        {
            // Each id in category pageType2 is looked up in the merge table first and otherwise in
            // the gem merge table; an id found in neither is skipped, and a missing category key
            // throws.
            for (int i = 0; i < DataTableManager.Get<ConfigGoodsMergeCategory>().ConfigCategoryDict[this.pageType2].ItemsList.Length; i++)
            {
                int mergeItemId = DataTableManager.Get<ConfigGoodsMergeCategory>().ConfigCategoryDict[this.pageType2].ItemsList[i];
                MergeItemNode mergeMode = null;
                if (!DataTableManager.Get<ConfigMerge>().ConfigMergeDict.ContainsKey(mergeItemId))
                {
                    if (DataTableManager.Get<ConfigGemMergeItems>().GemMergeItemsDict.ContainsKey(mergeItemId))
                    {
                        mergeMode = DataTableManager.Get<ConfigGemMergeItems>().GemMergeItemsDict[mergeItemId];
                    }
                }
                else
                {
                    mergeMode = DataTableManager.Get<ConfigMerge>().ConfigMergeDict[mergeItemId];
                }
                if (mergeMode != null)
                {
                    // The row shows the first original goods of the node, and only when the role
                    // owns at least one; OrigGoodsIDsList must hold at least one id.
                    int itemID = mergeMode.OrigGoodsIDsList[0];
                    GoodsData goodsData = GameGlobal.GetDummyGoodsData(itemID);
                    int totalGoodsCountByID = GameGlobal.GetTotalGoodsCountByID(goodsData.GoodsID);
                    if (totalGoodsCountByID > 0)
                    {
                        this.lstLeftGoods.Add(goodsData);
                        this.lstMergeNodes.Add(mergeMode);
                    }
                    // A node's first second-material id gets its own row, paired with the same
                    // node, when owned.
                    if (mergeMode.matGoodsId2 != null && mergeMode.matGoodsId2.Length > 0)
                    {
                        GoodsData secondMaterial = GameGlobal.GetDummyGoodsData(mergeMode.matGoodsId2[0]);
                        int secondMaterialCount = GameGlobal.GetTotalGoodsCountByID(secondMaterial.GoodsID);
                        // The Exists check keeps that material from being listed twice when
                        // several nodes share it; it also skips it when it is already listed as a
                        // first material.
                        if (secondMaterialCount > 0 && !this.lstLeftGoods.Exists(delegate (GoodsData q)
                        {
                            return q.GoodsID == mergeMode.matGoodsId2[0];
                        }))
                        {
                            this.lstLeftGoods.Add(secondMaterial);
                            this.lstMergeNodes.Add(mergeMode);
                        }
                    }
                }
            }
        }
        else
        {
            // A null goods list returns before any row is touched, so the rows from the previous
            // list stay as they were.
            List<GoodsData> goodsDataList = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
            if (goodsDataList == null)
            {
                return;
            }
            // Works on a sorted copy, so the role's own goods list keeps its order.
            goodsDataList = this.GoodDataListSortByAscOrder();
            for (int j = 0; j < goodsDataList.Count; j++)
            {
                GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsDataList[j].GoodsID);
                // Only goods with a config node and a category from 0 to 24 are listed; a category
                // of 25 or more is skipped.
                if (goodsXmlNodeByID == null || goodsXmlNodeByID.Categoriy < 0 || goodsXmlNodeByID.Categoriy >= 25)
                {
                    continue;
                }
                // Sub-pages 1 to 4 of page 1 each keep only goods that pass their own check: three
                // config tables, and for sub-page 4 a non-zero JuabeSpecialPro result for 54.
                if (type1 == 1 && type2 == 1)
                {
                    if (!DataTableManager.Get<ConfigConsumeAgile>().CanXilianByGoodsId(goodsDataList[j].GoodsID))
                    {
                        continue;
                    }
                }
                else if (type1 == 1 && type2 == 3)
                {
                    if (!DataTableManager.Get<ConfigAgileNum>().CanDrawIceByGoodsId(goodsDataList[j].GoodsID))
                    {
                        continue;
                    }
                }
                else if (type1 == 1 && type2 == 4)
                {
                    if (GlobalMethod.JuabeSpecialPro(goodsDataList[j], 54) == 0)
                    {
                        continue;
                    }
                }
                else if (type1 == 1 && type2 == 2 && !DataTableManager.Get<ConfigBaseProperty>().CanBaseProperty(goodsDataList[j].GoodsID))
                {
                    continue;
                }
                switch (this.filterType)
                {
                    case 0:
                        this.lstLeftGoods.Add(goodsDataList[j]);
                        break;
                    case 1:
                        if (goodsDataList[j].Using != 0)
                        {
                            this.lstLeftGoods.Add(goodsDataList[j]);
                        }
                        break;
                    case 2:
                        if (goodsDataList[j].Using == 0)
                        {
                            this.lstLeftGoods.Add(goodsDataList[j]);
                        }
                        break;
                }
            }
        }
        // The target goods moves to the front of the list. Merge rows are dummy goods built from
        // config ids and are matched by GoodsID, and their node moves with them so both lists stay
        // aligned; other lists are matched by db id.
        if (this.filterType == 3)
        {
            GoodsData matchedTarget = this.lstLeftGoods.Find(delegate (GoodsData q)
            {
                return (null != this.targetGoodsD && q.GoodsID == this.targetGoodsD.GoodsID) || (null != this.targetGoodsE && q.GoodsID == this.targetGoodsE.GoodsID);
            });
            if (matchedTarget != null)
            {
                // Only the first match moves; IndexOf finds it by reference, so the node taken is
                // the one at the goods' own index.
                int index = this.lstLeftGoods.IndexOf(matchedTarget);
                MergeItemNode item = this.lstMergeNodes[index];
                this.lstLeftGoods.Remove(matchedTarget);
                this.lstLeftGoods.Insert(0, matchedTarget);
                this.lstMergeNodes.Remove(item);
                this.lstMergeNodes.Insert(0, item);
            }
        }
        else
        {
            GoodsData matchedTarget = this.lstLeftGoods.Find(delegate (GoodsData q)
            {
                return (null != this.targetGoodsD && q.Id == this.targetGoodsD.Id) || (null != this.targetGoodsE && q.Id == this.targetGoodsE.Id);
            });
            if (matchedTarget != null)
            {
                this.lstLeftGoods.Remove(matchedTarget);
                this.lstLeftGoods.Insert(0, matchedTarget);
            }
        }
        // A new selection list for each rebuild, so rows chosen in an earlier list are not
        // selected again.
        this.choseItems = new List<SmithyItem>();
        int count = this.lstLeftGoods.Count;
        int poolCount = this.lstLeftItems.Count;
        // With showCountIndex equal to the list length, every row is filled in the loop below and
        // delayShowTheRest starts past the end of the list.
        this.showCountIndex = this.lstLeftGoods.Count;
        // Shows the empty-list text when nothing is listed, before the rows are filled.
        this.SetLeftStateNoList(this.lstLeftGoods.Count, type1, type2);
        DOTween.Sequence();
        // The loop spans the longer of list and pool: it creates rows where the pool is short,
        // fills rows below count and hides the rest. With 5 goods and 8 pooled rows, rows 0-4 are
        // filled and 5-7 hidden; with 10 goods, rows 8 and 9 are created.
        for (int k = 0; k < Mathf.Max(count, poolCount); k++)
        {
            SmithyItem smithyItem = null;
            if (k >= poolCount)
            {
                smithyItem = UnityEngine.Object.Instantiate<GameObject>(this.prefabSmithyItem).GetComponent<SmithyItem>();
                // New rows are only made for k below count, which is never above showCountIndex
                // here, so each new row is activated.
                if (k <= this.showCountIndex)
                {
                    smithyItem.gameObject.SetActive(true);
                }
                smithyItem.transform.SetParent(this.scl_equip.content.transform);
                smithyItem.transform.localScale = Vector3.one;
                smithyItem.transform.localPosition = Vector3.zero;
                this.lstLeftItems.Add(smithyItem);
            }
            else
            {
                smithyItem = this.lstLeftItems[k];
            }
            if (k < count)
            {
                smithyItem.Reset();
                // Merge rows get the merge icon type and their node; a row whose node id matches
                // SmithyView_Merge.CurrentMergeId is queued for selection.
                if (this.filterType == 3)
                {
                    smithyItem.packItem._packItemType = PackItemType.SmithyMerge;
                    smithyItem.mergeNode = this.lstMergeNodes[k];
                    smithyItem.Binding = true;
                    if (smithyItem.mergeNode.ID == SmithyView_Merge.CurrentMergeId && !this.choseItems.Contains(smithyItem))
                    {
                        this.choseItems.Add(smithyItem);
                    }
                }
                else
                {
                    smithyItem.Binding = false;
                    smithyItem.packItem._packItemType = PackItemType.SmithyEquip;
                }
                // ItemGoodsData is assigned after the icon type, so the row fills its icon with
                // the type just set.
                smithyItem.ItemGoodsData = this.lstLeftGoods[k];
                // References are compared, so the target is queued only when the list holds the
                // very object stored in targetGoodsD or targetGoodsE.
                if (this.targetGoodsD != null && this.targetGoodsD == this.lstLeftGoods[k] && !this.choseItems.Contains(smithyItem))
                {
                    this.choseItems.Add(smithyItem);
                }
                if (this.targetGoodsE != null && this.targetGoodsE == this.lstLeftGoods[k] && !this.choseItems.Contains(smithyItem))
                {
                    this.choseItems.Add(smithyItem);
                }
                smithyItem.gameObject.SetActive(true);
                // Called for each filled row; every call stops and restarts delayShowTheRest, so
                // only the last start runs.
                this.OnAnimDone();
                // Unless the worn and unworn filter page is shown, the first row is queued for
                // selection.
                if (k == 0 && this.choseItems != null)
                {
                    if (autoSelectFirst && !this.choseItems.Contains(smithyItem))
                    {
                        this.choseItems.Add(smithyItem);
                    }
                }
                // When a reselect was requested and this row's db id equals the last chosen
                // item's, the selection is replaced by this row alone and the flag is cleared, so
                // this happens once per request.
                if (autoSelectFirst && !this.choseItems.Contains(smithyItem) && this.isRefreshSelected && this.LastSmithyItem != null && this.LastSmithyItem.itemId == smithyItem.ItemGoodsData.Id)
                {
                    // Here the row's db id equals itemId, so both are -1, and the goods type must
                    // also match before the row is taken.
                    if (this.LastSmithyItem.itemId == -1L)
                    {
                        if (this.LastSmithyItem.ItemGoodsData.GoodsID == smithyItem.ItemGoodsData.GoodsID)
                        {
                            this.choseItems.Clear();
                            this.choseItems.Add(smithyItem);
                            this.isRefreshSelected = false;
                        }
                    }
                    else
                    {
                        this.choseItems.Clear();
                        this.choseItems.Add(smithyItem);
                        this.isRefreshSelected = false;
                    }
                }
            }
            else
            {
                smithyItem.gameObject.SetActive(false);
            }
        }
        // Restarted so only the newest list's selection is applied, one frame later.
        base.StopCoroutine("delayChose");
        base.StartCoroutine("delayChose");
        // On the filter page nothing was auto-selected, so listeners are told instead that the
        // list was rebuilt.
        if (!autoSelectFirst)
        {
            LogicEvnetSystem.Publish("LeftItemUpdated", "Smithy", new object[0]);
        }
    }

    /// <summary>
    /// The empty text is hidden first and shown again only for an empty list; pages 1 and 2 also
    /// ask the right side to refresh its icon.
    /// </summary>
    private void SetLeftStateNoList(int count, int type1, int type2)
    {
        this.txt_noMaterial.gameObject.SetActive(false);
        if (count == 0)
        {
            this.txt_noMaterial.text = this.LeftNoPropDesc(type1, type2);
            this.txt_noMaterial.gameObject.SetActive(true);
            this.RefreshLeftNoListByType(type1, type2);
        }
    }

    private void RefreshLeftNoListByType(int type1, int type2)
    {
        if (type1 == 1 || type1 == 2)
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_SmithyRefreshRightIcon, null);
        }
    }

    /// <summary>
    /// Page 2 sub-page 3 and any pair not listed give an empty string, leaving the text blank.
    /// </summary>
    private string LeftNoPropDesc(int type1, int type2)
    {
        string result = string.Empty;
        if (type1 == 2)
        {
            result = GameGlobal.GetLang("您当前没有可强化的装备");
            if (type2 == 3)
            {
                result = string.Empty;
            }
        }
        else if (type1 == 1)
        {
            result = GameGlobal.GetLang("您当前没有可洗炼的装备");
        }
        else if (type1 == 4)
        {
            result = GameGlobal.GetLang("您当前没有可镶嵌的装备");
        }
        else if (type1 == 3)
        {
            switch (type2)
            {
                case 1:
                    result = GameGlobal.GetLang("您当前没有神源石");
                    break;
                case 2:
                    result = GameGlobal.GetLang("您当前没有镶嵌宝石");
                    break;
                case 3:
                    result = GameGlobal.GetLang("您当前没有百炼钻");
                    break;
                case 4:
                    result = GameGlobal.GetLang("您当前没有合成材料");
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns a sorted copy of the role's goods list; the original is not reordered.
    /// </summary>
    private List<GoodsData> GoodDataListSortByAscOrder()
    {
        List<GoodsData> list = new List<GoodsData>();
        list.AddRange(GameGlobal.Data.CurrentSession.roleData.GoodsDataList);
        // A list of 0 or 1 items is returned as it is, without calling the comparer.
        if (list.Count <= 1)
        {
            return list;
        }
        // The comparer puts worn items (higher Using) first, then higher Forge_level, then
        // AppendPropLev, then Quality, and finally higher needLevel. The first branch returns 0
        // only when all five keys are equal, so the sort stays consistent. needLevel is parsed
        // with int.Parse, so a non-numeric needLevel throws here. A goods id with no config
        // node counts as level 0.
        list.Sort(delegate (GoodsData x, GoodsData y)
        {
            GoodNode nodeX = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(x.GoodsID);
            GoodNode nodeY = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(y.GoodsID);
            int needLevelX = (nodeX == null) ? 0 : int.Parse(nodeX.needLevel);
            int needLevelY = (nodeY == null) ? 0 : int.Parse(nodeY.needLevel);
            if (x.Using == y.Using && x.Forge_level == y.Forge_level && x.AppendPropLev == y.AppendPropLev && x.Quality == y.Quality && needLevelX == needLevelY)
            {
                return 0;
            }
            if (x.Using < y.Using)
            {
                return 1;
            }
            if (x.Using == y.Using && x.Forge_level < y.Forge_level)
            {
                return 1;
            }
            if (x.Using == y.Using && x.Forge_level == y.Forge_level && x.AppendPropLev < y.AppendPropLev)
            {
                return 1;
            }
            if (x.Using == y.Using && x.Forge_level == y.Forge_level && x.AppendPropLev == y.AppendPropLev && x.Quality < y.Quality)
            {
                return 1;
            }
            return (x.Using != y.Using || x.Forge_level != y.Forge_level || x.AppendPropLev != y.AppendPropLev || x.Quality != y.Quality || needLevelX >= needLevelY) ? -1 : 1;
        });
        return list;
    }

    /// <summary>
    /// Waits one frame so the rows set up this frame are ready, then calls ChoseSelf on each queued
    /// row. On the strengthExchange page it also publishes the left icon for targetGoodsD and a
    /// right icon taken from the chosen rows.
    /// </summary>
    private IEnumerator delayChose()
    {
        // Rows are selected in the next frame, after SetLeftShow has returned.
        yield return null;
        SmithyItem otherItem = null;
        if (this.choseItems != null && this.choseItems.Count > 0)
        {
            for (int i = 0; i < this.choseItems.Count; i++)
            {
                this.choseItems[i].ChoseSelf();
            }
            // Only on the strengthExchange page, and only with a target, is the left icon set from
            // targetGoodsD.
            if (this.targetGoodsD != null && this.pageType1 == (int)smithyType.strengthen && this.pageType2 == (int)smithyStrengthenType.strengthExchange)
            {
                LogicEvnetSystem.Publish(LogicEventType.EVE_SmithyRefreshLeftIcon, new object[]
                {
                    this.pageType1,
                    this.pageType2,
                    this.targetGoodsD
                });
            }
            if (this.targetGoodsE != null && this.pageType1 == (int)smithyType.strengthen && this.pageType2 == (int)smithyStrengthenType.strengthExchange)
            {
                for (int j = 0; j < this.choseItems.Count; j++)
                {
                    // The last chosen row whose goods isn't targetGoodsD wins; when none exists,
                    // targetGoodsE is sent as the right icon.
                    if (this.choseItems[j].ItemGoodsData != this.targetGoodsD)
                    {
                        otherItem = this.choseItems[j];
                    }
                }
                if (otherItem != null)
                {
                    LogicEvnetSystem.Publish("OnlyAddRightIcon", "Smithy", new object[]
                    {
                        this.pageType1,
                        this.pageType2,
                        otherItem.ItemGoodsData
                    });
                }
                else
                {
                    LogicEvnetSystem.Publish("OnlyAddRightIcon", "Smithy", new object[]
                    {
                        this.pageType1,
                        this.pageType2,
                        this.targetGoodsE
                    });
                }
            }
        }
    }

    /// <summary>
    /// Stops and restarts the fill coroutine; it is not started while the view is inactive in the
    /// hierarchy.
    /// </summary>
    private void OnAnimDone()
    {
        base.StopCoroutine("delayShowTheRest");
        if (base.gameObject.activeInHierarchy)
        {
            base.StartCoroutine("delayShowTheRest");
        }
    }

    private IEnumerator delayShowTheRest()
    {
        // Fills one row per frame from showCountIndex + 1 onward, and stops early when the pool
        // has fewer rows than needed.
        int i = this.showCountIndex + 1;
        while (i < this.lstLeftGoods.Count)
        {
            yield return null;
            if (this.lstLeftItems.Count < i + 1)
            {
                yield break;
            }
            this.lstLeftItems[i].gameObject.SetActive(true);
            SmithyItem smitem = this.lstLeftItems[i];
            smitem.Reset();
            if (this.filterType == 3)
            {
                smitem.packItem._packItemType = PackItemType.SmithyMerge;
                smitem.mergeNode = this.lstMergeNodes[i];
                if (smitem.mergeNode.ID == SmithyView_Merge.CurrentMergeId && !this.choseItems.Contains(smitem))
                {
                    this.choseItems.Add(smitem);
                }
            }
            else
            {
                smitem.packItem._packItemType = PackItemType.SmithyEquip;
            }
            smitem.ItemGoodsData = this.lstLeftGoods[i];
            smitem.gameObject.SetActive(true);
            i++;
        }
    }

    /// <summary>
    /// Shows the chosen part with Refresh(true) and hides the others only if they were already
    /// created. The chosen tab's toggle is made non-interactable so it can't be clicked again, and
    /// the others become clickable.
    /// </summary>
    private void mainMenuChosed(smithyType mmt)
    {
        // Silent while SmithyPlaySound is false, as it is during entry.
        if (SmithyView.SmithyPlaySound)
        {
            GlobalMethod.PlayUISound("ui_1", "ui");
        }
        switch (mmt)
        {
            case smithyType.reproduce:
                this.ReproducePart.Refresh(true);
                // The field is checked rather than the property, so a part never opened isn't
                // created just to be hidden.
                if (this.strengthenPart != null)
                {
                    this.StrengthenPart.Refresh(false);
                }
                if (this.mergePrat != null)
                {
                    this.MergePrat.Refresh(false);
                }
                if (this.inlayGem != null)
                {
                    this.InlayGem.gameObject.SetActive(false);
                }
                this.tgl_reproduce.interactable = false;
                this.tgl_strengthen.interactable = true;
                this.tgl_merge.interactable = true;
                this.tgl_inlayGem.interactable = true;
                // subTypeChosed is cast to the part's own page enum; 0 is passed after entry.
                this.ReproducePart.SetPage((smithyReproduceType)this.subTypeChosed);
                break;
            case smithyType.strengthen:
                if (this.reproducePart != null)
                {
                    this.ReproducePart.Refresh(false);
                }
                this.StrengthenPart.Refresh(true);
                if (this.mergePrat != null)
                {
                    this.MergePrat.Refresh(false);
                }
                if (this.inlayGem != null)
                {
                    this.InlayGem.gameObject.SetActive(false);
                }
                this.tgl_reproduce.interactable = true;
                this.tgl_strengthen.interactable = false;
                this.tgl_merge.interactable = true;
                this.tgl_inlayGem.interactable = true;
                this.StrengthenPart.SetPage((smithyStrengthenType)this.subTypeChosed);
                break;
            case smithyType.merge:
                if (this.reproducePart != null)
                {
                    this.ReproducePart.Refresh(false);
                }
                if (this.strengthenPart != null)
                {
                    this.StrengthenPart.Refresh(false);
                }
                if (this.inlayGem != null)
                {
                    this.InlayGem.gameObject.SetActive(false);
                }
                // The merge part is refreshed last, after the other parts are hidden, and no
                // SetPage call is made for it here.
                this.MergePrat.Refresh(true);
                this.tgl_reproduce.interactable = true;
                this.tgl_strengthen.interactable = true;
                this.tgl_inlayGem.interactable = true;
                this.tgl_merge.interactable = false;
                break;
            case smithyType.InlayGem:
                this.InlayGem.gameObject.SetActive(true);
                if (this.reproducePart != null)
                {
                    this.ReproducePart.Refresh(false);
                }
                if (this.strengthenPart != null)
                {
                    this.StrengthenPart.Refresh(false);
                }
                if (this.mergePrat != null)
                {
                    this.MergePrat.Refresh(false);
                }
                this.tgl_reproduce.interactable = true;
                this.tgl_strengthen.interactable = true;
                this.tgl_inlayGem.interactable = false;
                this.tgl_merge.interactable = true;
                // The inlay tab resets the left scroll and builds its own list straight away with
                // the page pair (InlayGem, 0).
                this.OnResetLeftRect(LogicEventType.OnSmithyViewLeftRectReset, null);
                this.SetLeftShow((int)smithyType.InlayGem, 0);
                break;
        }
    }

    /// <summary>
    /// Every choice is forwarded to the right side with the current page pair; only choices on the
    /// GemLevelUp page 0 are not remembered for reselection.
    /// </summary>
    private void SmithyItemChosed(SmithyItem smitem)
    {
        LogicEvnetSystem.Publish("AddRightIcon", "Smithy", new object[]
        {
            this.pageType1,
            this.pageType2,
            smitem
        });
        if (this.pageType1 == (int)smithyType.GemLevelUp && this.pageType2 == 0)
        {
            return;
        }
        this.LastSmithyItem = smitem;
    }

    private void SmithyItemChosedFromGemUpView(LogicEventType e, object[] T)
    {
        LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshInlayGem, LogicEventName.GROUP_UI, new object[0]);
    }

    private void SetInlayGemView(int hole, GoodsData equip, Vector3 pos)
    {
        // With a gem owned, the inlay screen opens with the hole, equipment and position;
        // otherwise the guide for NeedGem opens.
        if (GlobalMethod.JuageRoleHaveGem())
        {
            UISystem.Push(new InlayGemContext(new InlayGemData(hole, equip, pos)), false);
        }
        else
        {
            UISystem.Push(new GonglueGuideUIViewContent(GuideType.NeedGem), false);
        }
    }

    private void SetSmithyComonTips(string tips = "", int type = 0)
    {
        // An empty tip is ignored; otherwise the text scrolls to the top and the title is set by
        // type.
        if (tips != string.Empty)
        {
            this.scRect_tips.verticalNormalizedPosition = 1f;
            this.txt_tips.text = GameGlobal.GetLang(tips);
            // Types other than 1-4 leave the previous title in place.
            switch (type)
            {
                case 1:
                    this.txt_title.text = GameGlobal.GetLang("词条洗练说明");
                    break;
                case 2:
                    this.txt_title.text = GameGlobal.GetLang("词条置换说明");
                    break;
                case 3:
                    this.txt_title.text = GameGlobal.GetLang("铸造合成说明");
                    break;
                case 4:
                    this.txt_title.text = GameGlobal.GetLang("镶嵌宝石说明");
                    break;
            }
            this.trans_tips.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sums attribute values with effect id 35 from JewelAttri and GemCombinationEff, plus epic
    /// online values with effectID 46: entries 2 and 3 under 35 and one 1 under 46 give 6.
    /// </summary>
    public int GetSubLevel(GoodsData goodsData)
    {
        int subLevel = 0;
        // Each source is checked for null and emptiness before its entries are read; a null source
        // adds nothing.
        if (goodsData.JewelAttri != null && goodsData.JewelAttri.BaseJewelAttDic.Count > 0)
        {
            foreach (BaseJewelAttr jewelAttr in goodsData.JewelAttri.BaseJewelAttDic)
            {
                if (jewelAttr.EffectId == 35)
                {
                    subLevel += jewelAttr.Value;
                }
            }
        }
        if (goodsData.GemCombinationEff != null && goodsData.GemCombinationEff.BaseJewelAttDic.Count > 0)
        {
            foreach (BaseJewelAttr gemAttr in goodsData.GemCombinationEff.BaseJewelAttDic)
            {
                if (gemAttr.EffectId == 35)
                {
                    subLevel += gemAttr.Value;
                }
            }
        }
        // The epic source adds values from every online entry's list, using effectID 46 rather
        // than 35.
        if (goodsData.EpicPro != null && goodsData.EpicPro.online != null && goodsData.EpicPro.online.Count > 0)
        {
            foreach (KeyValuePair<int, EquipProAgile> epicEntry in goodsData.EpicPro.online)
            {
                foreach (ProAgile epicAttr in epicEntry.Value.vale)
                {
                    if (epicAttr.effectID == 46)
                    {
                        subLevel += epicAttr.vale;
                    }
                }
            }
        }
        return subLevel;
    }
}
