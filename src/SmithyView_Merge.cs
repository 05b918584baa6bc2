/*
 * Runs an item-merge panel. Awake builds one toggle per merge category from the category table,
 * and Start wires the toggles, buttons and three Smithy events. Choosing a category clears the
 * slots and publishes "SetLeftShow". A chosen recipe item then arrives through "AddRightIcon" and
 * fills the left material slot or slots and the right target slot. The shared mergeCount is
 * clamped by the refresh methods to what the owned materials allow, and is shown with a
 * bound/unbound split. The merge button checks stock before sending a network request, and the
 * result event redraws the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using System;
using TeldeRia.Common.EvnetSystem;
using System.Collections.Generic;
using TeldeRia.Common.Manager;
using TeldeRia.Common;
using TeldeRia.Common.Data;

public class SmithyView_Merge : MonoBehaviour
{
    #region UI资源引用
    /// <summary>
    /// Category key used to look up NameTips in ConfigCategoryDict for the binding text; it is set
    /// from the second page value of every "AddRightIcon" event, matching or not.
    /// </summary>
    private int keyPage;

    #endregion
    private PackItem packItem_left;
    private PackItem packItem_left2;
    private PackItem packItem_right;
    private Button btn_minus;
    private Button btn_plus;
    private Button btn_numBoard;
    private Text txt_count;
    private Text txt_Binding;
    private Button btn_merge;
    private Button btn_help;
    private GameObject btnItem;
    private SkeletonGraphic skeGra;
    private SkeletonGraphic skeGrajt;
    private SkeletonGraphic skeGra2;
    private SkeletonGraphic skeGrajt2;
    private Text leftName1;
    private Text leftName2;
    private Text rightName;
    private Transform spine_merge2;
    private Transform spine_merge2jt;


    /// <summary>
    /// Number of material slots in the current recipe: 2 when the recipe lists a second material, 1
    /// otherwise, and 0 after ResetInfo. It selects both the refresh path and the spine layout.
    /// </summary>
    private int packItemLeftCount;
    int PackItemLeftCount
    {
        get
        {
            return packItemLeftCount;
        }
        set
        {
            packItemLeftCount = value;
            if (packItemLeftCount == 2)
            {
            }
        }
    }

    private List<Toggle> tgl_items = new List<Toggle>();

    private int toggleIndex;
    /// <summary>
    /// Out-of-range values, including negatives, fall back to 0; for example, with 3 toggles,
    /// setting 5 stores 0. Turning the toggle on fires the listener added in Start, which selects
    /// that toggle's category.
    /// </summary>
    public int ToggleIndex
    {
        get
        {
            return toggleIndex;
        }
        set
        {
             toggleIndex = value >= 0 && tgl_items.Count > value ? value : 0;
             if (tgl_items.Count != 0)
             {
                 tgl_items[toggleIndex].isOn = true;
            }
        }
    }
    private NumberKeyboardUI _keyBoard;
    /// <summary>
    /// ID of the chosen category, or -1 for none, so that the next toggle-on is not dropped by the
    /// repeat check in tglMergeCatChosen.
    /// </summary>
    private int currentCatIndex = -1;
    /// <summary>
    /// Static recipe ID recorded after a merge result or gem refresh, and reset to -1 whenever a
    /// new item is chosen.
    /// </summary>
    public static int CurrentMergeId = -1;
    SmithyItem currentItem = null;
    /// <summary>
    /// Number of batches to merge. When nothing can be afforded, the max clamp gives 0 and the min
    /// clamp then raises it to 1.
    /// </summary>
    int mergeCount = 0;

    void Awake()
    {
        btnItem = transform.Find("tgl_group/tgl_hc_1").gameObject;
        skeGra = transform.Find("spine_merge").GetComponent<SkeletonGraphic>();
        skeGrajt = transform.Find("spine_mergejt").GetComponent<SkeletonGraphic>();
        skeGra2 = transform.Find("spine_merge2").GetComponent<SkeletonGraphic>();
        skeGrajt2 = transform.Find("spine_merge2jt").GetComponent<SkeletonGraphic>();
        leftName2 = transform.Find("spine_merge2jt/leftName1/Text").GetComponent<Text>();
        leftName1 = transform.Find("spine_mergejt/leftName2/Text").GetComponent<Text>();
        rightName = transform.Find("spine_mergejt/rightName/Text").GetComponent<Text>();
        Transform toggleGroup = transform.Find("tgl_group");
        int childCount = toggleGroup.childCount;

        // The loop runs to the larger of the category count and the existing cells. Cells named
        // tgl_hc_1..N are reused, and missing ones are cloned from tgl_hc_1; for example, 5
        // categories with 3 cells clone tgl_hc_4 and tgl_hc_5.
        for (int i = 0; i < Mathf.Max(DataTableManager.Get<ConfigGoodsMergeCategory>().ConfigCategoryDict.Count, childCount); i++)
        {
            Transform cell = toggleGroup.Find(string.Format("tgl_hc_{0}", i + 1));
            Toggle toggle;
            if (cell != null)
            {
                toggle = toggleGroup.Find(string.Format("tgl_hc_{0}", i + 1)).GetComponent<Toggle>();
            }
            else
            {
                toggle = UIUtility.AddCell<Toggle>(btnItem, toggleGroup);
                toggle.gameObject.name = string.Format("tgl_hc_{0}", i + 1);
            }

            tgl_items.Add(toggle);
        }

        #region UI资源获取



        // The second left icon sits under spine_merge2, which is shown only for two-material
        // recipes.
        packItem_left = PackItem.CreateSmithyIcon(transform.Find("spine_merge/packItem_left"), PackItemType.SmithyCostL, new Vector3(0, 1.8f, 0));
        packItem_left2 = PackItem.CreateSmithyIcon(transform.Find("spine_merge2/packItem_left"), PackItemType.SmithyCostL, new Vector3(0, 1.8f, 0));
        packItem_right = PackItem.CreateSmithyIcon(transform.Find("spine_merge/packItem_right"), PackItemType.SmithyMergeTarget, new Vector3(0, 1.8f, 0));

        btn_minus = transform.Find("btn_minus").GetComponent<Button>();
        btn_numBoard = transform.Find("countbg").GetComponent<Button>();
        btn_plus = transform.Find("btn_plus").GetComponent<Button>();
        txt_count = transform.Find("txt_count").GetComponent<Text>();
        txt_Binding = transform.Find("Binding").GetComponent<Text>();
        btn_merge = transform.Find("btn_merge").GetComponent<Button>();
        btn_help = transform.Find("btn_help").GetComponent<Button>();

        #endregion
    }
    void Start()
    {
        int index = 0;
        // Toggles are matched to categories in dictionary enumeration order. Each listener passes
        // the category's ID, not the toggle's position, to tglMergeCatChosen.
        foreach (int key in DataTableManager.Get<ConfigGoodsMergeCategory>().ConfigCategoryDict.Keys)
        {
            // A per-iteration copy, so each lambda keeps its own category ID.
            int tempIndex = DataTableManager.Get<ConfigGoodsMergeCategory>().ConfigCategoryDict[key].ID;

            tgl_items[index].gameObject.SetActive(true);
            tgl_items[index].transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigGoodsMergeCategory>().ConfigCategoryDict[key].Name);
            tgl_items[index].onValueChanged.AddListener((b) =>
            {
                if (b)
                {
                    tglMergeCatChosen(tempIndex);
                }
                
            });
            index++;
        }

        // Hides the toggles beyond the category count, such as leftover cells in the prefab.
        for (int i = DataTableManager.Get<ConfigGoodsMergeCategory>().ConfigCategoryDict.Count; i < tgl_items.Count; i++)
        {
            tgl_items[i].gameObject.SetActive(false);
        }

        // Resetting the category and turning every toggle off first makes the final isOn = true
        // raise a change, so the category is selected even if that toggle was already on.
        currentCatIndex = -1;
        for (int i = 0; i < tgl_items.Count; i++)
        {
            tgl_items[i].isOn = false;
        }
        
        tgl_items[toggleIndex].isOn = true;

        btn_minus.onClick.AddListener(btnMinusCallback);
        btn_plus.onClick.AddListener(btnPlusCallback);
        btn_merge.onClick.AddListener(btnMergeCallback);
        btn_help.onClick.AddListener(BtnHelpCallBack);
        btn_numBoard.onClick.AddListener(CallKeyBoard);

        // "AddRightIcon" delivers the page type, the category and the chosen item, "OnMergeResult"
        // delivers a return code and text, and "GemMergeRefresh" carries no arguments.
        MonoEventManager.Subscribe<int, int, SmithyItem>(this.gameObject, "AddRightIcon", "Smithy", SmithyItemChosed);
        MonoEventManager.Subscribe<int, string>(this.gameObject, "OnMergeResult", "Smithy", OnMergeResult);
        MonoEventManager.Subscribe(this.gameObject, "GemMergeRefresh", "Smithy", RefreshForGemMerge);
    }
    /// <summary>
    /// The keyboard is created once, on first use, under the "keyboard" child. Its maximum counts
    /// only the first material: the owned count divided by the per-batch amount at index 1, so 23
    /// owned at 5 per batch gives 4.
    /// </summary>
    void CallKeyBoard()
    {
        if (currentItem == null)
            return;
        if (_keyBoard == null)
        {
            _keyBoard = UIUtility.AddNumberKeyboard(transform.Find("keyboard"));
        }
        var count = GameGlobal.GetTotalGoodsCountByID(currentItem.ItemGoodsData.GoodsID);
        var maxcount = count / currentItem.mergeNode.OrigGoodsIDsList[1];
        _keyBoard.OpenKeyboardUI(0, maxcount, i => { NumValue(i); }, txt_count);
    }
    /// <summary>
    /// Zero and negative values are ignored. Accepted values still pass through RefreshAllCount,
    /// which can clamp them.
    /// </summary>
    public void NumValue(int value)
    {
        if (value > 0)
        {
            txt_count.text = value.ToString();
            mergeCount = value;
            RefreshAllCount();
        }
    }
    /// <summary>
    /// Events for other page types, or for a category other than currentCatIndex, are ignored after
    /// keyPage is stored. UpdateContent must run before ClickCellSetSpinePlay, because it sets the
    /// slot goods and PackItemLeftCount that the animation step reads.
    /// </summary>
    void SmithyItemChosed(int paget1, int paget2, SmithyItem smitem)
    {
        CurrentMergeId = -1;//    选中其它物品的时候重置记录的合成物品ID，

        keyPage = paget2;
        if (paget1 != (int)smithyType.merge || paget2 != currentCatIndex)
            return;

        keyPage = paget2;

        currentItem = smitem;
        LogicEvnetSystem.Publish("SmithyItemOneChosed", "Smithy", new object[] { smitem });
        mergeCount = 1;
        UpdateContent();
        ClickCellSetSpinePlay();
    }
    void ClickCellSetSpinePlay()
    {
        // Each present slot's name is wrapped in a rich-text color tag taken from the goods table.
        // The two-material layout also plays and shows the second spine pair, while the
        // one-material layout hides it.
        if (PackItemLeftCount == 2)
        {
            if (packItem_left.GoodInfo != null)
            {
                GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(packItem_left.GoodInfo.GoodsID);
                string name = string.Format("<color=#{0}>{1}</color>", node.GoodsColor, GameGlobal.GetLang(node.Title));
                leftName1.text = name;
            }
            if (packItem_left2.GoodInfo != null)
            {
                GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(packItem_left2.GoodInfo.GoodsID);
                string name = string.Format("<color=#{0}>{1}</color>", node.GoodsColor, GameGlobal.GetLang(node.Title));
                leftName2.text = name;
            }
            if (packItem_right.GoodInfo != null)
            {
                GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(packItem_right.GoodInfo.GoodsID);
                string name = string.Format("<color=#{0}>{1}</color>", node.GoodsColor, GameGlobal.GetLang(node.Title));
                rightName.text = name;
            }
            skeGra.Play(true, 1);
            skeGrajt.Play(true, 1);
            skeGra2.Play(true, 1);
            skeGrajt2.Play(true, 1);
            skeGra2.gameObject.SetActive(true);
            skeGrajt2.gameObject.SetActive(true);
        }
        else
        {
            if (packItem_left.GoodInfo != null)
            {
                GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(packItem_left.GoodInfo.GoodsID);
                string name = string.Format("<color=#{0}>{1}</color>", node.GoodsColor, GameGlobal.GetLang(node.Title));
                leftName1.text = name;
            }
            if (packItem_right.GoodInfo != null)
            {
                GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(packItem_right.GoodInfo.GoodsID);
                string name = string.Format("<color=#{0}>{1}</color>", node.GoodsColor, GameGlobal.GetLang(node.Title));
                rightName.text = name;
            }
            skeGra.Play(true, 1);
            skeGrajt.Play(true, 1);
            skeGra2.gameObject.SetActive(false);
            skeGrajt2.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    void UpdateContent()
    {
        //  更新左边物品
        packItem_left.GoodInfo = currentItem.ItemGoodsData;
        //  更新右边物品
        GoodsData goodsData = GameGlobal.GetDummyGoodsData(currentItem.mergeNode.NewGoodsID);
        // A recipe has a second material when matGoodsId2 is non-empty. The count set here decides
        // which refresh path RefreshAllCount takes, so it must be set before that call.
        if (currentItem.mergeNode.matGoodsId2 != null && currentItem.mergeNode.matGoodsId2.Length > 0)
        {
            PackItemLeftCount = 2;
        }
        else
        {
            PackItemLeftCount = 1;
        }
        packItem_right.GoodInfo = goodsData;
        RefreshAllCount();
    }
    #region Button

    /// <summary>
    /// Decrements without a bound check; RefreshAllCount pulls the value back into range.
    /// </summary>
    private void btnMinusCallback()
    {
        GlobalMethod.PlayUISound("ui_5","ui");
        mergeCount--;
        RefreshAllCount();
    }

    /// <summary>
    /// Increments without a bound check; the clamp in the refresh path caps it.
    /// </summary>
    private void btnPlusCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        mergeCount++;
        RefreshAllCount();
    }

    /// <summary>
    /// Returns early until both the left and right slots hold goods, so after ResetInfo the counts
    /// stay as cleared until an item is chosen.
    /// </summary>
    void RefreshAllCount()
    {
        if (packItem_right.GoodInfo == null || packItem_left.GoodInfo == null)
            return;

        if (PackItemLeftCount == 2)
        {
            RefreshCountOfDoublePack();
        }
        else
        {
            RefreshCount();
        }

        UpdateBindintCount();
    }
    //  检查自身数值
    private void RefreshCount()
    {
        // With no item or recipe, the count drops to 0 and both step buttons are disabled.
        if (currentItem == null || currentItem.mergeNode == null)
        {
            btn_plus.interactable = false;
            btn_minus.interactable = false;
            mergeCount = 0;
            txt_count.text = mergeCount.ToString();
            return;
        }
        int haveCount = GameGlobal.GetTotalGoodsCountByID(currentItem.ItemGoodsData.GoodsID);
        // Batches allowed = owned units / per-batch amount, with integer division. For example, 23
        // owned at 5 per batch gives 4, so a count of 6 becomes 4 and plus is disabled.
        int canMergeCount = haveCount / currentItem.mergeNode.OrigGoodsIDsList[1];
        //设置最大值
        if (mergeCount >= canMergeCount)
        {
            mergeCount = canMergeCount;
            btn_plus.interactable = false;

        }
        else
        {
            btn_plus.interactable = true;
        }
        //设置最小值
        if (mergeCount <= 1)
        {
            mergeCount = 1;
            btn_minus.interactable = false;
        }
        else
        {
            btn_minus.interactable = true;
        }

        // The left slot shows the total consumed: 4 batches × 5 per batch shows 20.
        packItem_left.SetSmithyCount(mergeCount * currentItem.mergeNode.OrigGoodsIDsList[1]);
        packItem_right.SetSmithyCount(mergeCount);
        txt_count.text = mergeCount.ToString();
    }

    /// <summary>
    /// Splits mergeCount into bound and unbound batches. With maxbind 3 and maxNobind 2: count 2
    /// gives 2/0, count 4 gives 3 bound and 1 unbound, and count 7 (over the total of 5) takes the
    /// last branch for 5 bound and 2 unbound.
    /// </summary>
    private void UpdateBindintCount()
    {
        if (currentItem == null || currentItem.ItemGoodsData == null || currentItem.mergeNode == null)
        {
            // With no item, zero counts are shown using the NameTips of keyPage.
            txt_Binding.text = GameGlobal.GetLang("绑定") + string.Format("{0}X0\n{1}{0}X0", GameGlobal.GetLang(DataTableManager.Get<ConfigGoodsMergeCategory>().ConfigCategoryDict[keyPage].NameTips), GameGlobal.GetLang("非绑定"));
            return;
        }
        int maxbindMerge = 0;
        int maxNobindMerge = 0;
        DisposeNum(ref maxbindMerge, ref maxNobindMerge);
        int canBindMergeCount = 0;
        int canNobindMergeCount = 0;
        if (maxbindMerge > 0)
        {
            canBindMergeCount = mergeCount > maxbindMerge ? maxbindMerge : mergeCount;
        }
        if (maxNobindMerge > 0 && mergeCount > maxbindMerge && mergeCount <= (maxbindMerge + maxNobindMerge))
        {
            canNobindMergeCount = mergeCount - maxbindMerge;
        }
        if ((maxbindMerge > 0 && mergeCount > (maxbindMerge + maxNobindMerge)) || (maxNobindMerge > 0 && mergeCount > (maxbindMerge + maxNobindMerge)))
        {
            canNobindMergeCount = maxNobindMerge;
            canBindMergeCount = mergeCount - maxNobindMerge;
        }

        // The format string itself passes through GetLang, so a translation must keep placeholders
        // {0} to {3}.
        txt_Binding.text = GameGlobal.GetLang("绑定") + string.Format(GameGlobal.GetLang("{2}X{0}\n{3}{2}X{1}"), canBindMergeCount, canNobindMergeCount, GameGlobal.GetLang(DataTableManager.Get<ConfigGoodsMergeCategory>().ConfigCategoryDict[keyPage].NameTips), GameGlobal.GetLang("非绑定"));
    }

    void DisposeNum(ref int maxbindMerge,ref int maxNobindMerge)
    {
        // With neither material listed, the bound and unbound counts stay at zero; a recipe of one
        // material is counted on it alone below.
        if (currentItem.mergeNode.OrigGoodsIDsList.Length < 1 && currentItem.mergeNode.matGoodsId2.Length < 1)
            return;
        // Reads the backing field directly, which holds the same value as PackItemLeftCount.
        if (packItemLeftCount == 2)
        {
            // For example, 10 units of the first material and 4 of the second selects the second
            // material, paired with matGoodsId2[1] as its per-batch amount; a tie also selects the
            // second.
            int goodsall = GlobalMethod.GetGoodsAllNumByID(currentItem.mergeNode.OrigGoodsIDsList[0], true);
            int origiallAll = GlobalMethod.GetGoodsAllNumByID(currentItem.mergeNode.matGoodsId2[0], true);
            // With two materials, the binding split is worked out on the one with fewer bound
            // units, with that material's own per-batch amount.
            int _origingoodsId1 = goodsall >= origiallAll ? currentItem.mergeNode.matGoodsId2[0] : currentItem.mergeNode.OrigGoodsIDsList[0];
            int numLimit = goodsall >= origiallAll ? currentItem.mergeNode.matGoodsId2[1] : currentItem.mergeNode.OrigGoodsIDsList[1];
            GetBindingNum(_origingoodsId1, numLimit, ref maxbindMerge, ref maxNobindMerge);
        }
        else
        {
            GetBindingNum(currentItem.ItemGoodsData.GoodsID, currentItem.mergeNode.OrigGoodsIDsList[1], ref maxbindMerge, ref maxNobindMerge);
        }
    }
    //计算可以合成的个数
    void GetBindingNum(int GoodId,int numLimit,ref int maxbindMerge,ref int maxNobindMerge)
    {
        // Trace: 10 owned, 6 from the flagged count and 2 per batch gives maxbind 3 and maxNobind
        // (10-6)/2 = 2. When at least 2 are owned and the flagged count is exactly 1, maxbind is 1
        // with no division: 5 owned at 2 per batch gives 1 and 2.
        int haveCount = GameGlobal.GetTotalGoodsCountByID(GoodId);
        int origingoodsId = GlobalMethod.GetGoodsAllNumByID(GoodId, true);
        maxbindMerge = haveCount < 2 || origingoodsId != 1 ? origingoodsId / numLimit : origingoodsId;
        maxNobindMerge = (haveCount- origingoodsId) / numLimit;
    }
    /// <summary>
    /// Clamps the count for two-material recipes, where the cap is the smaller of the two
    /// materials' batch counts.
    /// </summary>
    private void RefreshCountOfDoublePack()
    {
        if (currentItem == null)
        {
            btn_plus.interactable = false;
            btn_minus.interactable = false;
            mergeCount = 0;
            txt_count.text = mergeCount.ToString();
            return;
        }
        // If either material list is empty, returns before any clamping or display.
        if (currentItem.mergeNode.matGoodsId2.Length < 1 || currentItem.mergeNode.OrigGoodsIDsList.Length < 1)
            return;
        int originPackNum = GameGlobal.GetTotalGoodsCountByID(currentItem.mergeNode.OrigGoodsIDsList[0]);
        int originPackNum2 = GameGlobal.GetTotalGoodsCountByID(currentItem.mergeNode.matGoodsId2[0]);

        int canMaxMergeCount1 = originPackNum / currentItem.mergeNode.OrigGoodsIDsList[1];
        int canMaxMergeCount2 = originPackNum2 / currentItem.mergeNode.matGoodsId2[1];

        // For example, 12 of the first at 3 per batch gives 4, and 5 of the second at 2 per batch
        // gives 2, so the cap is 2.
        int canMaxMergeCount = Mathf.Min(canMaxMergeCount1, canMaxMergeCount2);

        //设置最大值
        if (mergeCount >= canMaxMergeCount)
        {
            mergeCount = canMaxMergeCount;
            btn_plus.interactable = false;

        }
        else
        {
            btn_plus.interactable = true;
        }
        //设置最小值
        if (mergeCount <= 1)
        {
            mergeCount = 1;
            btn_minus.interactable = false;
        }
        else
        {
            btn_minus.interactable = true;
        }
        // The second left slot gets a placeholder goods record for whichever material is not in
        // the first slot, built with fixed timestamps.
        int _goodsId1 = packItem_left.GoodInfo.GoodsID != currentItem.mergeNode.matGoodsId2[0] ? currentItem.mergeNode.matGoodsId2[0] : currentItem.mergeNode.OrigGoodsIDsList[0];
        GoodsData tmpGoods = GlobalMethod.GetDummyGoodsDataMu(_goodsId1,0,0,0,0,0,1,0,null,"1900-01-01 12:00:00","1900-01-01 12:00:00",0L);
        packItem_left2.GoodInfo = tmpGoods;
        // Per-batch amounts are matched to each slot's goods ID, so the displayed totals follow
        // the material shown in that slot.
        int _num1 = packItem_left.GoodInfo.GoodsID != currentItem.mergeNode.OrigGoodsIDsList[0] ? currentItem.mergeNode.matGoodsId2[1] : currentItem.mergeNode.OrigGoodsIDsList[1];
        int _num2 = packItem_left2.GoodInfo.GoodsID != currentItem.mergeNode.matGoodsId2[0] ? currentItem.mergeNode.OrigGoodsIDsList[1] : currentItem.mergeNode.matGoodsId2[1];
        packItem_left.SetSmithyCount(mergeCount * _num1);
        packItem_left2.SetSmithyCount(mergeCount * _num2);
        packItem_right.SetSmithyCount(mergeCount);
        txt_count.text = mergeCount.ToString();
    }
    /// <summary>
    /// Shows or hides the panel. When shown, it clears the category and reselects the first toggle,
    /// whose listener then runs tglMergeCatChosen.
    /// </summary>
    public  void Refresh(bool isAlive)
    {
        gameObject.SetActive(isAlive);
        if (isAlive)
        {
            currentCatIndex = -1;
            for (int i = 0; i < tgl_items.Count; i++)
            {
                tgl_items[i].isOn = false;
            }
            
            tgl_items[0].isOn = true;
            RefreshAllCount();
        }
    }

    /// <summary>
    /// Asks the left list to rebuild for the merge page and the current category, then turns off
    /// click-to-get on the first left slot.
    /// </summary>
    void RefreshLeftShow()
    {
        LogicEvnetSystem.Publish("SetLeftShow", "Smithy", new object[] { (int)smithyType.merge, currentCatIndex });
        packItem_left.IsClickToGetItem= false;
    }

    private void tglMergeCatChosen(int catIndex)
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        // 防止重复点击出现左侧菜单重复
        if (currentCatIndex == catIndex)
            return;
        // Hides the second spine pair and blanks the names, and ResetInfo empties the slots. All
        // of this happens before the new category is stored.
        skeGra2.gameObject.SetActive(false);
        skeGrajt2.gameObject.SetActive(false);
        leftName1.text = string.Empty;
        leftName2.text = string.Empty;
        rightName.text = string.Empty;
        ResetInfo();
        currentCatIndex = catIndex;
        // The zero-count text is built from the new category's NameTips and replaces the generic
        // text that ResetInfo just wrote.
        txt_Binding.text = GameGlobal.GetLang("绑定") + string.Format("{0}X0\n{1}{0}X0", GameGlobal.GetLang(DataTableManager.Get<ConfigGoodsMergeCategory>().ConfigCategoryDict[catIndex].NameTips), GameGlobal.GetLang("非绑定"));
        RefreshLeftShow();
    }

    private void BtnHelpCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // If the system parameter is present, literal backslash-n sequences are turned into real
        // newlines before the text is published with the value 3.
        string contents = GameGlobal.GetSystemParamByName("SmithyMergeDescription");
        if (contents != null)
            LogicEvnetSystem.Publish(LogicEventName.EVE_SmithyCommonTips, LogicEventName.GROUP_UI, new object[] { contents.Replace("\\n", "\n"), 3 });
    }
    #endregion

    #region Merge callback
    private void btnMergeCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (packItem_left.GoodInfo == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有选中物品"));
            return;
        }
        // When the first material falls short, the left slot's get-item window opens instead of
        // sending a request; for example, 5 batches at 5 per batch need 25 units.
        int haveCount = GameGlobal.GetTotalGoodsCountByID(currentItem.ItemGoodsData.GoodsID);
        if (mergeCount * currentItem.mergeNode.OrigGoodsIDsList[1] > haveCount)
        {
            packItem_left.ShowGetWindow();
            return;
        }
        // Two-material recipes also check the second material and open its own get-item window
        // when it falls short.
        if (PackItemLeftCount == 2)
        {
            int originPackNum2 = GameGlobal.GetTotalGoodsCountByID(currentItem.mergeNode.matGoodsId2[0]);
            if (mergeCount * currentItem.mergeNode.matGoodsId2[1] > originPackNum2)
            {
                // 跳转到材料来源
                packItem_left2.ShowGetWindow();
                return;
            }
        }

        // Category IDs 2 and 3 send Sprite_StoneSynthesis with the target goods ID and count,
        // while every other category sends SpriteGoodsMergeMsg with the recipe ID.
        if (currentCatIndex == 2 || currentCatIndex == 3)
        {
            // In category 3, a target other than goods 60000101 first shows a confirm box with the
            // count and the first-material cost. Only button index 2 sends the request.
            if (currentCatIndex == 3 && packItem_right.GoodInfo.GoodsID != 60000101)
            {
                string title = GameGlobal.GetLang("提示");
                string rightItemName = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(currentItem.mergeNode.NewGoodsID).Title;
                string leftItemName = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(currentItem.mergeNode.OrigGoodsIDsList[0]).Title;
                string messageContent = string.Format(GameGlobal.GetLang("合成{0}个{1}将消耗{2}个{3}"), mergeCount, GameGlobal.GetLang(rightItemName), currentItem.mergeNode.OrigGoodsIDsList[1] * mergeCount, GameGlobal.GetLang(leftItemName));
                string[] messageTitle = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };

                HintMsgView.ShowMessageBox(title, messageContent, messageTitle,
                (index) =>
                {
                    switch (index)
                    {
                        case 1:
                            {
                            }
                            break;
                        case 2:
                            {
                                GameNetworkManager.Sprite_StoneSynthesis(packItem_right.GoodInfo.GoodsID, mergeCount);
                            }
                            break;
                    }
                });
                return;
            }
            GameNetworkManager.Sprite_StoneSynthesis(packItem_right.GoodInfo.GoodsID, mergeCount);
        }
        else
        {
            GameNetworkManager.SpriteGoodsMergeMsg(currentItem.mergeNode.ID, 0, -1, -1, 1, mergeCount);
        }
    }
    void OnMergeResult(int retCode, string text)
    {
        // Codes -1 and -2 have their own hint text, other negative codes show the numeric code,
        // and codes of 0 or more show nothing.
        if (retCode >= 0)// 成功
        {
        }
        else if (retCode == -1)
            HintMsgView.Hint(GameGlobal.GetLang("合成失败，您的背包否已满,请留出足空间再合成！"));
        else if (retCode == -2)
            HintMsgView.Hint(GameGlobal.GetLang("合成失败，合成所需材料不足！"));
        else
            HintMsgView.Hint(GameGlobal.GetLang("合成失败，错误:" + retCode.ToString()));
        // For every code, the recipe ID is recorded and both the left list and the slots are
        // rebuilt, so stock counts are read again.
        CurrentMergeId = currentItem.mergeNode.ID;
        RefreshLeftShow();
        UpdateContent();
    }
    void RefreshForGemMerge()
    {
        // The same refresh as a merge result, without any hint.
        CurrentMergeId = currentItem.mergeNode.ID;
        RefreshLeftShow();
        UpdateContent();
    }
    void ResetInfo()
    {
        // Zero slots and an empty count disable both step buttons. Clearing all three slots makes
        // RefreshAllCount return early until a new item is chosen.
        PackItemLeftCount = 0;
        btn_plus.interactable = false;
        btn_minus.interactable = false;
        mergeCount = 0;
        txt_count.text = mergeCount.ToString();
        txt_Binding.text = GameGlobal.GetLang("绑定神源石") + "X0\n"+ GameGlobal.GetLang("非绑定神源石X0");
        packItem_left2.GoodInfo = null;
        packItem_left.GoodInfo = null;
        packItem_right.GoodInfo = null;
    }
    #endregion

}
