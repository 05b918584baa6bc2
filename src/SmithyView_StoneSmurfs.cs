using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gem-combination list for one equipment item: first the combinations sharing a gem type
/// with the item, then the rest. Clicking a row's gem selects that row (c_AllClick).
/// </summary>
public class SmithyView_StoneSmurfs : BaseView
{
    /// <summary>The equipment the list is for.</summary>
    public static GoodsData selectedGood;
    /// <summary>The selected combination's id.</summary>
    public static int secStoneid;
    /// <summary>Called with the row whose gem was clicked while the view is open.</summary>
    public static Action<StoneSmurfsItem> c_AllClick;

    private Transform content;
    private readonly List<StoneSmurfsItem> items = new List<StoneSmurfsItem>();

    private void Awake()
    {
        transform.Find("bg/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.SmithyView_StoneSmurfs);
        });
        content = transform.Find("Scroll View/Viewport/Content");
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        selectedGood = UItype.Data as GoodsData;
        c_AllClick = item => items.ForEach(i => i.ReceiveMsg(item));
        List<GemCombinationNode> have, notHave;
        DataTableManager.Get<ConfigGemCombination>().GetListByGoodsData(selectedGood, out have, out notHave);
        int n = 0;
        foreach (GemCombinationNode node in have)
        {
            SetRow(n++, node, true);
        }
        foreach (GemCombinationNode node in notHave)
        {
            SetRow(n++, node, false);
        }
        for (int i = n; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        c_AllClick = null;
    }

    private void SetRow(int index, GemCombinationNode node, bool haveGem)
    {
        if (index == items.Count)
        {
            items.Add(UIManager.Instance.LoadUiGameObject("View/StoneSmurfsItem", content).GetComponent<StoneSmurfsItem>());
        }
        StoneSmurfsItem item = items[index];
        item.gameObject.SetActive(true);
        item.CurGoodsData = selectedGood;
        item.JuageHaveGem = haveGem;
        item.SetItemInfo(node);
    }
}
