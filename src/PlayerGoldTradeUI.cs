/*
 * Hosts the gold trading screen, with a buy page and a shop page whose visibility is switched from
 * pState, from JiaoYiSuo.SmallPageType, or from m_path[2]. Awake finds both pages and their
 * TradeGoldUI and PlayerShopUI components, then wires scroll listeners that show or hide an arrow
 * image on each page. The item list panel is loaded from a prefab the first time it is needed and
 * reused afterwards. The class also carries small parsers for '|' and ',' separated number strings
 * used by other views.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using UIFramework.Core;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using Object = UnityEngine.Object;

public class PlayerGoldTradeUI : MonoBehaviour {
	public enum BuyOrSell {
		NONE,BUY,SELL
	}
	/// <summary>
	/// SetPage reads this; NONE leaves both pages as they are.
	/// </summary>
	[HideInInspector]public BuyOrSell pState = BuyOrSell.NONE;
	
	private GameObject BuyPage;
	private GameObject ShopPage;
	[HideInInspector]public TradeGoldUI TGoldUI;
	[HideInInspector]public PlayerShopUI PShopUI;
	[HideInInspector]public JiaoYiSuoView JiaoYiSuo;
	[HideInInspector]public PlayerTradeItemListPanel ItemListPanel;
	
	private GameObject itemListPanelObj;
	/// <summary>
	/// The first get loads the prefab under this transform and resets it to zero position and unit
	/// scale, and later gets return that same instance.
	/// </summary>
	private GameObject ItemListPanelObj
	{
		get {
			if (itemListPanelObj == null) {
				itemListPanelObj = UIManager.Instance.LoadUiGameObject("View/PlayerTradeItemListPanel",transform,false);
				itemListPanelObj.transform.localPosition = Vector3.zero;
				itemListPanelObj.transform.localScale = Vector3.one;
			}
			return itemListPanelObj;
		}
	}

	private Transform arrow;
	private LANVAREX_ScrollRect scroll;
	private ScrollRect scrollRect;
	private Transform img_arrow;
	
	private bool FirstAdd = true;
	/// <summary>
	/// Only index 2 is read here, in SetPath: 0 shows the buy page and any other value shows the
	/// shop page.
	/// </summary>
	[HideInInspector]public int[] m_path = new int[4];
	
	void Awake () {
		BuyPage = transform.Find("BuyPage").gameObject;
		ShopPage = transform.Find("ShopPage").gameObject;
		
		TGoldUI = BuyPage.GetComponent<TradeGoldUI>();
		PShopUI = ShopPage.GetComponent<PlayerShopUI>();

        // This is looked up before the listeners are added because the shop arrow listener reads
        // its child count.
        scrollRect = ShopPage.transform.Find("Shop/SellPanel/Scroll View").GetComponent<ScrollRect>();
		DataManage();
		arrow = transform.Find("BuyPage/BtnPanel/Scroll View/img_arrow");
		if (arrow != null)
		{
			arrow.gameObject.SetActive(false);
            scroll = transform.Find("BuyPage/BtnPanel/Scroll View").GetComponent<LANVAREX_ScrollRect>();
			Transform parent = scroll.content.parent;
			// Adds a scrollbar prefab, named "spce_scrollBar", only when the content parent has none;
			// the lookup below takes that one, else the parent's own "Scrollbar".
			if(parent.Find("Scrollbar") == null){
				GameObject spObj = UIManager.Instance.LoadUiGameObject("View/Space_scrollbar", null, false);
				if(spObj!=null){
					spObj.transform.SetParent(parent);
					spObj.transform.name = "spce_scrollBar";
					scroll.verticalScrollbar = spObj.GetComponent<Scrollbar>();
				}
			}
			Transform _scrollbarTrans = parent.Find("spce_scrollBar");
			if (_scrollbarTrans == null) _scrollbarTrans = parent.Find("Scrollbar");
			Scrollbar _scrollbar = _scrollbarTrans != null ? _scrollbarTrans.GetComponent<Scrollbar>() : null;
			// Existing listeners on the event are cleared first, so only this one reacts to
			// scrolling.
			scroll.onValueChanged2.RemoveAllListeners();
            scroll.onValueChanged2.AddListener((vct) =>
            {
                // With six or fewer entries the arrow stays hidden wherever the view is scrolled;
                // otherwise it is visible whenever the scrollbar value is not 0.
                if (scroll.content.childCount <= 6)
                {
                    arrow.gameObject.SetActive(false);
                    return;
                }
                if (_scrollbar == null) return;
                float _value = _scrollbar.value;
                arrow.gameObject.SetActive(_value != 0);
            });
		}
        img_arrow = transform.Find("ShopPage/Shop/SellPanel/img_arrow");
        if (img_arrow != null)
        {
            img_arrow.gameObject.SetActive(false);
            Scrollbar _scrollbar = ShopPage.transform.Find("Shop/SellPanel/Scroll View/Viewport/Scrollbar").GetComponent<Scrollbar>();
            _scrollbar.onValueChanged.RemoveAllListeners();
            _scrollbar.onValueChanged.AddListener((value) =>
            {
                // The shop page uses a threshold of twelve entries, and it skips the count check
                // when scrollRect is null.
                if (scrollRect != null && scrollRect.content.childCount <= 12)
                {
                    img_arrow.gameObject.SetActive(false);
                    return;
                }
                img_arrow.gameObject.SetActive(value != 0);
            });
        }

	}
	
	public void OnChangeTAB()
	{
		TGoldUI.OnClickGZButton();
	}
	
	public void PageRefresh()
	{
		SetPage();
	}
	public void Init()
	{
		// Nothing changes while JiaoYiSuo is unset, and any SmallPageType other than BUY shows the
		// shop page.
		if(null != JiaoYiSuo)
		{
			if(JiaoYiSuo.SmallPageType == JiaoYiSuoView.BuyOrSell.BUY)
			{
				SetPageActive(true, false);
			}
			else 
			{
				SetPageActive(false, true);
			}
		}
	}
	
	private void SetPageActive(bool buy, bool sell)
	{
		BuyPage.SetActive(buy);
		ShopPage.SetActive(sell);
	}
	
	public void DestroyItemList()
	{
		if(null == ItemListPanel) 
		{
			// Reading ItemListPanelObj loads the prefab if it is not loaded yet, so this call can
			// create the panel just to clear it.
			ItemListPanel = ItemListPanelObj.GetComponent<PlayerTradeItemListPanel>();
		}
		ItemListPanel.DestroyAll();
	}
	
	public void SetItemListPanel()
	{
		// The first call binds the panel back to this object through PlayerGoldUI. Later calls
		// re-activate the panel's GameObject before refreshing it.
		if(null == ItemListPanel) 
		{
			ItemListPanel = ItemListPanelObj.GetComponent<PlayerTradeItemListPanel>();
			if(null != ItemListPanel)
			{
				ItemListPanel.PlayerGoldUI = this;
			}
			SetItemListPageState();
			ItemListPanel.Refresh();
		}
		else
		{
			SetItemListPageState();
			ItemListPanel.gameObject.SetActive(true);
			ItemListPanel.Refresh();
		}
	}
	
	public void SetItemListPageState()
	{
		ItemListPanel.PState = PlayerTradeItemListPanel.PageState.MED;
	}
	
	public void SetPage()
	{
		switch (pState) {
		case BuyOrSell.BUY:
			pState = BuyOrSell.BUY;
			BuyPage.SetActive(true);
			ShopPage.SetActive(false);
			break;
		case BuyOrSell.SELL:
			pState = BuyOrSell.SELL;
			BuyPage.SetActive(false);
			ShopPage.SetActive(true);
			break;
		default:
			break;
		}
	}
	
	public void SetPath()
	{	
		if (m_path[2] == 0) {
			SetPageActive(true, false);
		} else {
			SetPageActive(false, true);
		}
		// FirstAdd is cleared once a path has been applied.
		FirstAdd = false;
	}
	
	public void DataManage()
	{
	}
	
	/// <summary>
	/// Reads the first three '|' fields, for example "3|7|2" gives {3,7,2}. Extra fields are
	/// ignored, fewer than three throws, and non-numeric fields throw.
	/// </summary>
	public int[] Parse(string key)
	{
		string[] strArr = key.Split('|');
		int[] iArr = { int.Parse(strArr[0]), int.Parse(strArr[1]), int.Parse(strArr[2]) };
		return iArr;
	}

	/// <summary>
	/// Each '|' segment is a comma pair, and the second number of each pair is kept. For example
	/// "1,100|2,250" gives {100,250}. A segment without a comma throws.
	/// </summary>
	public int[] ParsePrice(string key)
	{
		string[] strArr = key.Split('|');
        var iArr = new int[strArr.Length];
        var _strArr = new string[strArr.Length];
        for (int i = 0; i < strArr.Length; i++)
        {
            _strArr = strArr[i].Split(',');
            iArr[i] = int.Parse(_strArr[1]);

        }
		return iArr;
	}
	
	/// <summary>
	/// For example "5,300" returns 300; the first number is parsed too, so it must also be numeric.
	/// </summary>
	public int ParsePrice2(string key)
	{
		string[] strArr = key.Split(',');
		int[] iArr = { int.Parse(strArr[0]), int.Parse(strArr[1]) };
		return iArr[1];
	}
	
	string check = "-1";
	
	/// <summary>
	/// Returns false only for the exact string "-1"; a null key throws.
	/// </summary>
	public bool IsNeedParse(string key)
	{
		if (key.Equals(check))
		{
			return false;
		}
		return true;
	}

	public void SetSearchGoodsValue()
	{
		// Needs JiaoYiSuo assigned. When no goods entry matches SearchGoodsId, the previous tab
		// values stay.
		ConfigTradeGoodsData.TradeGoodsData data = DataTableManager.Get<ConfigTradeGoodsData>()
			.FindTradeGoodsDataById(JiaoYiSuo.SearchGoodsId);
		if (data != null)
		{
			JiaoYiSuo.SearchGoodsPropTab1 = data.PropTab1;
			JiaoYiSuo.SearchGoodsPropTab2 = data.PropTab2;
		}
	}
}
