/// <summary>
/// ShowRwardView.
/// </summary>
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// Context
/// </summary>
public class ShowRwardViewContext : BaseContext
{
    public List<BaseItemData> BaseItemDatas;
    public string Tittle = string.Empty;
    public ShowRwardViewContext(List<BaseItemData> baseItemDatas,string tittle) : base(UIType.ShowRwardView)
    {
        BaseItemDatas = baseItemDatas;
        Tittle = tittle;
    }
}

/// <summary>
/// View
/// </summary>
public class ShowRwardView : BaseView
{
    Transform transformItemParent;
    Button btnBigClose;
    Button btnClose;
    Button btnOK;
    Text txtTitle;
    GameObject objItemTemplate;
    List<BaseItemData> m_ShowBaseItemDatas;

    void Awake()
    {
        btnBigClose = transform.Find("FixObjs/ButtonBigClose").GetComponent<Button>();
        btnClose = transform.Find("FixObjs/BtnClose").GetComponent<Button>();
        btnOK = transform.Find("FixObjs/BtnOK").GetComponent<Button>();
        txtTitle = transform.Find("FixObjs/Title").GetComponent<Text>();
        transformItemParent = transform.Find("Scroll View/Viewport/Content");
        objItemTemplate = transform.Find("PackItem").gameObject;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        ShowRwardViewContext viewContext = context as ShowRwardViewContext;
        txtTitle.text = viewContext.Tittle;
        TryRefresh(viewContext.BaseItemDatas);
    }

    /// <summary>
    /// Old cells are destroyed and one cell is cloned from the template for each item, in list
    /// order, so the list fully replaces the previous content.
    /// </summary>
    private void TryRefresh(List<BaseItemData> srcDatas)
    {
        m_ShowBaseItemDatas = srcDatas;
        UIUtility.DestroyAllChild(transformItemParent);
        foreach (var data in m_ShowBaseItemDatas)
        {
            // The item ID is looked up in the goods table to get its icon and the node used for
            // the tips popup.
            GoodNode goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.ID);
            var item = UIUtility.AddCell<GoodItem>(objItemTemplate, transformItemParent);
            item.SetIcon(goodsNode.IconCode, "goods");
            item.SetCount(data.Count);
            Toggle toggle = item.TryGetToggleSelect();
            if (null != toggle)
            {
                // The toggle is cleared before the listener is added, so this reset does not open
                // a tip.
                toggle.isOn = false;
                toggle.onValueChanged.AddListener((bool isOn) =>
                {
                    // Only a switch to on opens the tip. Each closure keeps its own goodsNode,
                    // because the variable is declared inside the loop.
                    if (isOn)
                    {
                        OpenBaseItemTips(goodsNode);
                    }
                });
            }
        }
    }
    /// <summary>
    /// Two nulls count as equal and one null does not. Otherwise the lists must have the same count
    /// and match element by element in order under !=.
    /// </summary>
    private bool IsDataEqual(List<BaseItemData> srcDatas, List<BaseItemData> desDatas)
    {
        if (null == srcDatas && null == desDatas)
        {
            return true;
        }
        if (null == srcDatas || null == desDatas)
        {
            return false;
        }
        if (srcDatas.Count != desDatas.Count)
        {
            return false;
        }
        for (int i = 0; i < srcDatas.Count; i++)
        {
            if (srcDatas[i] != desDatas[i])
            {
                return false;
            }
        }
        return true;
    }

    public static void OpenBaseItemTips(GoodNode node)
    {
        if (node == null)
        {
            return;
        }

        // A dummy goods record is built from the node ID, with quality fixed at 2, just for
        // display in the tips view.
        GoodsData goodsData = GlobalMethod.GetDummyGoodsDataMu(node.ID, 0, 0, 0, 0);
        goodsData.Quality = 2;
        UISystem.Push(new TipsContext(new TipsData(goodsData, TipsSender.BaseDes)));
    }

    private void CloseView()
    {
        UISystem.Pop(UIType.ShowRwardView, true);
    }

    public override void StartEx()
    {
        base.StartEx();
        // The close, background and OK buttons all just pop this view.
        btnClose.onClick.AddListener(CloseView);
        btnBigClose.onClick.AddListener(CloseView);
        btnOK.onClick.AddListener(CloseView);
    }
}
