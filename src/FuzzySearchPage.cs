using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The trading house's search page: looks up every goods whose name holds the typed text and asks
/// the server for their offers (first result page); the goods list that answers is then shown without the tab filter.
/// </summary>
public class FuzzySearchPage : MonoBehaviour
{
    /// <summary>True from a search request until the goods list it answers has been shown.</summary>
    public static bool isFuzzySearchDatasRequest;

    private InputField input;
    private GameObject historyPanel;

    void Awake()
    {
        input = transform.Find("InputField").GetComponent<InputField>();
        historyPanel = transform.Find("History").gameObject;
        transform.Find("btn_search").GetComponent<Button>().onClick.AddListener(Search);
    }

    /// <summary>Shows or hides the search history (TradeGoldUI refreshes it when the history arrives).</summary>
    public void RefreshSearchHistory(bool show)
    {
        historyPanel.SetActive(show);
    }

    private void Search()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        string text = input.text.Trim();
        List<ShopGoldSearchData> search = new List<ShopGoldSearchData>();
        if (text.Length > 0)
        {
            foreach (GoodNode node in DataTableManager.Get<ConfigGoods>().GoodsXmlNodeDict.Values)
            {
                if (!string.IsNullOrEmpty(node.Title) && GameGlobal.GetLang(node.Title).Contains(text))
                {
                    search.Add(new ShopGoldSearchData() { index = 1, GoodsID = node.ID });
                }
            }
        }
        if (search.Count == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有找到相关物品"));
            return;
        }
        // The trading page keeps the search to ask for its other result pages.
        GetComponentInParent<TradeGoldUI>().SaveSearchData(search);
        isFuzzySearchDatasRequest = true;
        GameNetworkManager.FuzzySearchDatasRequest(new GoldSearchData() { roleID = GameGlobal.Data.RoleID, SearchList = search });
    }
}
