/*
 * Shows one gem-combination row: its name colored by quality, a marker when the current
 * equipment's combination has the same subtype key, and one gem cell for each required subtype.
 * SetItemInfo is the entry point; it adds cells when too few exist, fills each one and hides any
 * surplus. ReceiveMsg is called with the chosen row, so only that row shows its selection mark.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

public class StoneSmurfsItem : MonoBehaviour
{
    private GameObject obj_SmurfsItem;

    private GameObject obj_Select;

    /// <summary>
    /// Cells are only ever added, never removed; rows that need fewer subtypes hide the surplus
    /// cells.
    /// </summary>
    public List<SmithyView_GemCell> gemsCell = new List<SmithyView_GemCell>();

    private Transform gemGroups;

    private Button btn_CallLevel;

    private Text txt_ItemName;

    private GoodsData curGoodsData;

    private GemCombinationNode curNode;

    private bool juageHaveGem;

    public GoodsData CurGoodsData
    {
        get
        {
            return curGoodsData;
        }
        set
        {
            curGoodsData = value;
        }
    }

    private GemCombinationNode CurNode
    {
        get
        {
            return curNode;
        }
        set
        {
            curNode = value;
        }
    }

    /// <summary>
    /// SetAllCellInfo copies this value into each cell, so it must be set before SetItemInfo for
    /// the cells to receive it.
    /// </summary>
    public bool JuageHaveGem
    {
        get
        {
            return juageHaveGem;
        }
        set
        {
            juageHaveGem = value;
        }
    }

    private void Awake()
    {
        obj_SmurfsItem = base.transform.Find("txt_Curren").gameObject;
        obj_Select = base.transform.Find("obj_select").gameObject;
        gemGroups = base.transform.Find("GemGroup");
        txt_ItemName = base.transform.Find("txt_GemsName").GetComponent<Text>();
    }

    /// <summary>
    /// CurNode is set only through SetItemInfo, so a node must already have been passed in before
    /// Start, because ResetInfo reads it.
    /// </summary>
    private void Start()
    {
        SetItemInfo(CurNode);
    }

    public void SetItemInfo(GemCombinationNode node)
    {
        CurNode = node;
        AutoSuitCount();
        ResetInfo();
        SetAllCellInfo();
    }

    private void ResetInfo()
    {
        txt_ItemName.text = $"<color=#{GlobalMethod.GetColorByQuality(CurNode.QualityID)}>{GameGlobal.GetLang(CurNode.Name)}</color>";
        obj_SmurfsItem.SetActive(GetCurStoneGemState());
    }

    /// <summary>
    /// The equipped combination's category is used to compute both keys, so this row's subtypes are
    /// compared under that category. Returns false when there is no goods data, no combination
    /// effect, or the effect's ID is not in the table.
    /// </summary>
    private bool GetCurStoneGemState()
    {
        bool result = false;
        if (CurGoodsData != null && CurGoodsData.GemCombinationEff != null)
        {
            GemCombinationNode value = null;
            if (DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic.TryGetValue(CurGoodsData.GemCombinationEff.GemConId, out value))
            {
                int subTypeKey = DataTableManager.Get<ConfigGemCombination>().GetSubTypeKey(value.SubTypeneed, value.Categoriy);
                result = (DataTableManager.Get<ConfigGemCombination>().GetSubTypeKey(curNode.SubTypeneed, value.Categoriy) == subTypeKey);
            }
        }
        return result;
    }

    public void ReceiveMsg(StoneSmurfsItem item)
    {
        if (item == this)
        {
            obj_Select.SetActive(true);
            // The chosen row's node ID is written to a static field on the view, so one value
            // holds the selection across all rows.
            SmithyView_StoneSmurfs.secStoneid = curNode.ID;
        }
        else
        {
            obj_Select.SetActive(false);
        }
    }

    private void AutoSuitCount()
    {
        // Compares against the transform's child count, not gemsCell, and adds only the
        // difference; for example, 2 children and 4 subtypes add 2 cells.
        if (gemGroups.childCount < CurNode.SubTypeneed.Length)
        {
            AddCell(CurNode.SubTypeneed.Length - gemGroups.childCount);
        }
    }

    private void SetAllCellInfo()
    {
        for (int i = 0; i < gemsCell.Count; i++)
        {
            if (i < CurNode.SubTypeneed.Length)
            {
                int gemGoodsId = DataTableManager.Get<ConfigGemattribute>().AutoSuitGetGoodId(CurNode.SubTypeneed[i]);
                GoodsData goodInfo = GlobalMethod.GetDummyGoodsDataMu(gemGoodsId);
                gemsCell[i].GoodId = gemGoodsId;
                gemsCell[i].StoneId = CurNode.ID;
                gemsCell[i].JuageHaveGem = JuageHaveGem;
                gemsCell[i].GoodInfo = goodInfo;
                gemsCell[i].ClickStone = this;
                gemsCell[i].CellState = SmithyView_GemCell.GemCellState.StoneSmurfs;
            }
            gemsCell[i].gameObject.SetActive(i < CurNode.SubTypeneed.Length);
        }
    }

    private void AddCell(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            // Stops at the first loaded object that lacks the cell component, leaving fewer cells
            // than requested; SetAllCellInfo then fills only the cells that exist.
            SmithyView_GemCell component = UIManager.Instance.LoadUiGameObject("View/SmithyView_GemCell").GetComponent<SmithyView_GemCell>();
            if (component == null)
            {
                return;
            }
            // Local position and scale are reset after parenting so that each new cell starts from
            // the group's origin and scale.
            component.transform.SetParent(gemGroups);
            component.transform.localPosition = Vector3.zero;
            component.transform.localScale = Vector3.one;
            gemsCell.Add(component);
        }
    }
}
