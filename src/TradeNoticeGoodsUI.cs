/*
 * Drives a trade-notice goods panel. On Awake it reads category data from an XML config, builds
 * big and small category buttons under a scroll content, and registers handlers for several server
 * messages. Clicking a category sends a network request, and the matching handler rebuilds the
 * item list as CatalogueItem rows. QueryDataState records which kind of query produced the current
 * list, so the paging buttons and number keyboard resend that same query with a new page. UIState
 * picks which sub-panel is visible. Follow replies find their row again through a dictionary keyed
 * by goods database id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TradeNoticeGoodsUI : MonoBehaviour
{
	/// <summary>
	/// Parsed category config, one entry per "Notice" node. It is filled once by LoadButtonXml and
	/// indexed by AddBigButton.
	/// </summary>
	private List<TradeNoticeGoodsUI.ButtonData> BDList = new List<TradeNoticeGoodsUI.ButtonData>();
	/// <summary>
	/// Instantiated big buttons in display order. Index 1 is always the inserted attention button
	/// when any config data exists.
	/// </summary>
	private List<BigButton> BigButtonObjectList = new List<BigButton>();
	private Button btnAttention;
	private Transform m_TransRoot;
	private BigButton CurBigButton;
	private SmallButton CurSmallButton;
	private int ButtonNum;
	private int CurrentBigButtonID;
	private int CurrentSmallButtonID;
	private GameObject bigButton;
	private GameObject smallButton;
	private Transform m_TransItemRoot;
	private GameObject m_ObjBottom;
	private GameObject m_PageSelectorRoot;
	private Button btnAddNum;
	private Button btnSubNum;
	private Button btnShowKeyBoard;
	private Text txtPageNum;
	private Text txtAttention;
	private Text txtNothingNotice;
	/// <summary>
	/// Page indices are 1-based. m_CurMaxPage comes from the server index reply and is the
	/// keyboard's upper bound.
	/// </summary>
	private int m_CurPageIndex = 1;
	private int m_CurMaxPage = 1;
	/// <summary>
	/// Time of the last accepted page change, in the same units as
	/// TimeManager.GetCorrectLocalTime() / 1000. It is compared against m_SelectIntervalTime.
	/// </summary>
	private long m_LastSelectPageTime;
	private int m_SelectIntervalTime = 1;
	/// <summary>
	/// Last list from the all-notice reply. PlayerFocasGoodsReceive prunes unfollowed entries from
	/// it and redraws it.
	/// </summary>
	private List<MarketGoodsData> m_AllNoticeItem;
	/// <summary>
	/// Highlighted row. The attention button acts on its m_MarketGoodsData.
	/// </summary>
	private CatalogueItem m_SelectItem;
	private Transform m_KeyboardParent;
	private NumberKeyboardUI m_KeyBoarkUI;
	private GameObject m_EquipSearchPage;
	private EquipSearchPage monoEquipSearchPage;
	private GameObject m_FabaoSearchPage;
	private FabaoSearchPage monoFabaoSearchPage;
	/// <summary>
	/// Arguments of the last equip search, stored in the order goodsId, color, type, iszhenpin,
	/// pageNum. SendPageChange reads indices 0..3 to replay the search on another page.
	/// </summary>
	private List<int> sendTradeNoticeSearchDate;
	/// <summary>
	/// Arguments of the last fabao request, in the order goodsID, isNotice, startIndex, color,
	/// replayed by SendPageChange.
	/// </summary>
	private List<int> otherSellFabaoCiTiaoReqDate;
	private TradeNoticeGoodsUI.QueryNoticeDataState m_QueryState;
	private TradeNoticeGoodsUI.NoticeUiState m_UIState;
	private GameObject Content_Btn;
	private bool m_IsInited;
	/// <summary>
	/// Rows of the current sell list keyed by GoodsData.Id, rebuilt by ShowSellItems. Duplicate ids
	/// keep the last row.
	/// </summary>
	private Dictionary<long, CatalogueItem> m_CatalogueItems;
	/// <summary>
	/// Catalogue entry whose detail list is shown. CATALOGUE_DETAIL paging needs it;
	/// OnClickBigButton clears it.
	/// </summary>
	private ShopGoods m_CurSelectCatalogue;
	private BigButton selectBigBtn;
	private SmallButton selectSmallBtn;

	/// <summary>
	/// Setting this only records the query kind and changes no UI, unlike UIState.
	/// </summary>
	public TradeNoticeGoodsUI.QueryNoticeDataState QueryDataState
	{
		get
		{
			return this.m_QueryState;
		}
		set
		{
			this.m_QueryState = value;
		}
	}

	public TradeNoticeGoodsUI.NoticeUiState UIState
	{
		get
		{
			return this.m_UIState;
		}
		set
		{
			// Every assignment rebuilds the panels through SetUpUIState, which also destroys all
			// item rows.
			this.m_UIState = value;
			this.SetUpUIState(this.m_UIState);
		}
	}

	/// <summary>
	/// Resets the current selection and then acts as a click on the first big button.
	/// </summary>
	public void Open()
	{
		this.SelectFirst();
	}

	private void SelectFirst()
	{
		// Clearing CurBigButton first makes SetButtonTween treat the first button as a new
		// selection, so its click logic runs.
		this.ResetLastSelect();
		if (this.BigButtonObjectList != null && this.BigButtonObjectList.Count > 0)
		{
			BigButton bigButton = this.BigButtonObjectList[0];
			object[] s = new object[]
			{
				bigButton
			};
			this.OnClickBigButton(s);
		}
	}

	private void Awake()
	{
		// All references are found by fixed child paths. A missing path makes Find return null,
		// and the following .gameObject or GetComponent call then throws.
		this.m_TransRoot = base.transform.Find("BuyPage");
		this.bigButton = base.transform.Find("BigButton").gameObject;
		this.smallButton = base.transform.Find("SmallButton").gameObject;
		this.Content_Btn = this.m_TransRoot.Find("BtnPanel/Scroll View/Viewport/Content").gameObject;
		this.m_TransItemRoot = base.transform.Find("BuyPage/ItemPanel/Scroll View/Viewport/Content");
		this.m_EquipSearchPage = base.transform.Find("BuyPage/EquipSearchPage").gameObject;
		this.monoEquipSearchPage = this.m_EquipSearchPage.transform.GetComponent<EquipSearchPage>();
		this.monoEquipSearchPage.PropTab2 = 2;
		// Gives each search page a reference back to this panel.
		this.monoEquipSearchPage.TradeNotice = this;
		this.m_FabaoSearchPage = base.transform.Find("BuyPage/FabaoSearchPage").gameObject;
		this.monoFabaoSearchPage = this.m_FabaoSearchPage.transform.GetComponent<FabaoSearchPage>();
		this.monoFabaoSearchPage.PropTab2 = 2;
		this.monoFabaoSearchPage.TradeNotice = this;
		this.txtAttention = base.transform.Find("BuyPage/Bottom/ConcernBtn/Text").GetComponent<Text>();
		this.m_ObjBottom = base.transform.Find("BuyPage/Bottom").gameObject;
		this.m_PageSelectorRoot = base.transform.Find("BuyPage/Bottom/PageSelect").gameObject;
		this.btnAddNum = base.transform.Find("BuyPage/Bottom/PageSelect/Btn_Add").GetComponent<Button>();
		this.btnSubNum = base.transform.Find("BuyPage/Bottom/PageSelect/But_Sub").GetComponent<Button>();
		this.btnShowKeyBoard = base.transform.Find("BuyPage/Bottom/PageSelect/ButtonPageSelecter").GetComponent<Button>();
		this.txtPageNum = base.transform.Find("BuyPage/Bottom/PageSelect/TextPageNum").GetComponent<Text>();
		this.m_KeyboardParent = base.transform.Find("BuyPage/Bottom/PageSelect/KeyBoardParent");
		this.btnAttention = base.transform.Find("BuyPage/Bottom/ConcernBtn").GetComponent<Button>();
		this.txtNothingNotice = base.transform.Find("BuyPage/ItemPanel/Scroll View/TextNotice").GetComponent<Text>();
		this.m_CatalogueItems = new Dictionary<long, CatalogueItem>();
		// Builds the buttons before the listeners below are added. Building auto-clicks the first
		// data button, which may already send a request.
		this.InitDataAndLoadButton();
		MonoEventManager.AddServerMsgListener(base.gameObject, 1214, new Action<NetworkEventArgs>(this.GetAllNOticeItemsBack));
		MonoEventManager.AddServerMsgListener(base.gameObject, 929, new Action<NetworkEventArgs>(this.PlayerClassifyGoodsReceive));
		// Message handlers are shared: 929 and 2409 both go to PlayerClassifyGoodsReceive, and 930
		// and 2408 both go to OtherPlayerSellingDataRecieve.
		MonoEventManager.AddServerMsgListener(base.gameObject, 2409, new Action<NetworkEventArgs>(this.PlayerClassifyGoodsReceive));
		MonoEventManager.AddServerMsgListener(base.gameObject, 1215, new Action<NetworkEventArgs>(this.GetMarketGoodsCallBack));
		MonoEventManager.AddServerMsgListener(base.gameObject, 930, new Action<NetworkEventArgs>(this.OtherPlayerSellingDataRecieve));
		MonoEventManager.AddServerMsgListener(base.gameObject, 2408, new Action<NetworkEventArgs>(this.OtherPlayerSellingDataRecieve));
		MonoEventManager.AddServerMsgListener(base.gameObject, 2411, new Action<NetworkEventArgs>(this.OtherPlayerSellingFabaoDataRecieve));
		MonoEventManager.AddServerMsgListener(base.gameObject, 936, new Action<NetworkEventArgs>(this.PlayerFocasGoodsReceive));
		MonoEventManager.AddServerMsgListener(base.gameObject, 1213, new Action<NetworkEventArgs>(this.GetGoldMarketIndexCallBack));
		EquipSearchPage equipSearchPage = this.m_EquipSearchPage.GetComponent<EquipSearchPage>();
		this.btnAddNum.onClick.AddListener(new UnityAction(this.OnClickAddNum));
		this.btnSubNum.onClick.AddListener(new UnityAction(this.OnClickSubNum));
		this.btnShowKeyBoard.onClick.AddListener(new UnityAction(this.OnClickShowKeyBoardCallBack));
		this.btnAttention.onClick.AddListener(new UnityAction(this.OnClickAttentionBtnCallBack));
		LanguagesManager.Instance.SetTextsInChildren(base.transform);
	}

	private void OnClickAttentionBtnCallBack()
	{
		if (null != this.m_SelectItem)
		{
			// Toggles follow state. A current follow of 0 sends 1, and any non-zero follow sends
			// 0. The label is updated at once; the confirmed state arrives later in
			// PlayerFocasGoodsReceive.
			int isAttention = (this.m_SelectItem.m_MarketGoodsData.follow != 0) ? 0 : 1;
			this.PlayerFocasGoodsRequest(this.m_SelectItem.m_MarketGoodsData.GoodsData.Id, (this.m_SelectItem.m_MarketGoodsData.follow != 0) ? 0 : 1);
			this.UpdateAttentionBtn(isAttention);
		}
		else
		{
			HintMsgView.Hint(GameGlobal.GetLang("请先选中物品"));
		}
	}

	private void OnClickAddNum()
	{
		// No bounds check here. SetupPageNum disables this button on the last page.
		this.SendPageChange(this.m_CurPageIndex + 1, 0);
	}

	private void OnClickSubNum()
	{
		this.SendPageChange(this.m_CurPageIndex - 1, 0);
	}

	private void OnClickShowKeyBoardCallBack()
	{
		// Does not open the keyboard directly. It resends the current page with isOpenKeyBoard =
		// 1, and the index reply in GetGoldMarketIndexCallBack opens the keyboard with a fresh max
		// page.
		this.GetNewMaxIndex();
	}

	private void AddKeyBoard()
	{
		// The keyboard is created once under m_KeyboardParent and reused. Each open limits input
		// to 1..m_CurMaxPage.
		if (this.m_KeyBoarkUI == null)
		{
			this.m_KeyBoarkUI = UIUtility.AddNumberKeyboard(this.m_KeyboardParent);
		}
		this.m_KeyBoarkUI.OpenKeyboardUI(1L, m_CurMaxPage, delegate(int i)
		{
			this.NumKeyBoardCallBack(i);
		});
	}

	private void NumKeyBoardCallBack(int num)
	{
		this.SendPageChange(num, 0);
	}

	private void GetNewMaxIndex()
	{
		this.SendPageChange(this.m_CurPageIndex, 1);
	}

	/// <summary>
	/// Resends the active query for targetPageNum, throttled to one request per
	/// m_SelectIntervalTime. Example: last change at 100, now 100 gives elapsed 0 &lt; 1, so the
	/// change is rejected with a hint and the page index is unchanged; at 101 it is accepted.
	/// </summary>
	private void SendPageChange(int targetPageNum, int isOpenKeyBoard = 0)
	{
		long correctLocalTime = TimeManager.GetCorrectLocalTime() / 1000L;
		long elapsedSeconds = correctLocalTime - this.m_LastSelectPageTime;
		if (elapsedSeconds < m_SelectIntervalTime)
		{
			HintMsgView.Hint(GameGlobal.GetLang("切换操作过于频繁"));
			return;
		}
		this.m_LastSelectPageTime = correctLocalTime;
		// The page index is updated before any reply arrives.
		this.m_CurPageIndex = targetPageNum;
		HintMsgView.ShowNetWaiting(30f, 1f);
		// Branches on the query kind that produced the current list. Branches that send nothing
		// hide the wait indicator so it does not stay up.
		if (this.QueryDataState == TradeNoticeGoodsUI.QueryNoticeDataState.ALL_ATTENTION)
		{
			GameNetworkManager.SpritePlayerAttentionGoodData(1, targetPageNum, isOpenKeyBoard);
		}
		else if (this.QueryDataState == TradeNoticeGoodsUI.QueryNoticeDataState.ALL_NOTICE)
		{
			this.GetAllNoticeItems(targetPageNum, isOpenKeyBoard);
		}
		else if (this.QueryDataState == TradeNoticeGoodsUI.QueryNoticeDataState.CATALOGUE_DETAIL)
		{
			if (this.m_CurSelectCatalogue != null)
			{
				this.SelectCountNumItems(this.m_CurSelectCatalogue, targetPageNum, isOpenKeyBoard);
			}
			else
			{
				HintMsgView.HideNetWaiting();
			}
		}
		else if (this.QueryDataState == TradeNoticeGoodsUI.QueryNoticeDataState.EQUIP_SEARCH)
		{
			// This list exists only after SendTradeNoticeSearch, which also sets this state. That
			// call records the new page and sets the state again.
			this.SendTradeNoticeSearch(this.sendTradeNoticeSearchDate[0], this.sendTradeNoticeSearchDate[1], this.sendTradeNoticeSearchDate[2], this.sendTradeNoticeSearchDate[3], targetPageNum);
		}
		else if (this.QueryDataState == TradeNoticeGoodsUI.QueryNoticeDataState.EQUIP_FB_SEARCH)
		{
			// The target page goes into the startIndex slot of the fabao request.
			this.OtherSellFabaoCiTiaoRequest(this.otherSellFabaoCiTiaoReqDate[0], this.otherSellFabaoCiTiaoReqDate[1], targetPageNum, this.otherSellFabaoCiTiaoReqDate[3]);
		}
		else
		{
			HintMsgView.HideNetWaiting();
		}
	}

	private void PageChangeCallBack(int pageNum)
	{
		// Uses a fixed maximum of 10 pages.
		this.SetupPageNum(pageNum, 10, 1);
	}

	/// <summary>
	/// Shows "page/max" and disables paging buttons at the ends. Only one branch applies. Example:
	/// 1/1 disables both; 5/5 disables add; 1/5 disables sub; 3/5 leaves both enabled.
	/// </summary>
	private void SetupPageNum(int pageNum, int maxNum = 10, int minNum = 1)
	{
		this.btnAddNum.interactable = true;
		this.btnSubNum.interactable = true;
		this.txtPageNum.text = pageNum + "/" + maxNum;
		if (maxNum == minNum)
		{
			this.btnAddNum.interactable = false;
			this.btnSubNum.interactable = false;
		}
		else if (maxNum <= pageNum)
		{
			this.btnAddNum.interactable = false;
		}
		else if (minNum >= pageNum)
		{
			this.btnSubNum.interactable = false;
		}
	}

	private void GetAllNoticeItems(int pageIndex, int isOpenKeyBoard = 0)
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.GetAllNoticeItems(pageIndex, isOpenKeyBoard);
	}

	/// <summary>
	/// The treasure flag sent to the server is 1 when the goods type node for GoodsID has
	/// IsTreasure set, otherwise 0.
	/// </summary>
	private void SelectCountNumItems(ShopGoods item, int pageIndex, int isOpenKeyBoard = 0)
	{
		ShopGoods tempItem = item;
		GoodsTypeNode nodeByGoodsID = DataTableManager.Get<ConfigGoodsType>().GetNodeByGoodsID(tempItem.GoodsID);
		int isTreasure = (!nodeByGoodsID.IsTreasure) ? 0 : 1;
		GameNetworkManager.OtherPlayerSellingDatasRequest(tempItem.GoodsID, tempItem.Colour, 0, isTreasure, 1, pageIndex, isOpenKeyBoard);
	}

	/// <summary>
	/// Public search entry. It sends the request, switches to EQUIP_SEARCH and stores its arguments
	/// so paging can replay them. The request passes 0 in the slot after color, while type is only
	/// stored.
	/// </summary>
	public void SendTradeNoticeSearch(int goodsId, int color, int type, int iszhenpin = 0, int pageNum = 1)
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.OtherPlayerSellingDatasRequest(goodsId, color, 0, iszhenpin, 1, pageNum, 0);
		this.QueryDataState = TradeNoticeGoodsUI.QueryNoticeDataState.EQUIP_SEARCH;
		if (this.sendTradeNoticeSearchDate != null)
		{
			this.sendTradeNoticeSearchDate.Clear();
		}
		else
		{
			this.sendTradeNoticeSearchDate = new List<int>();
		}
		this.sendTradeNoticeSearchDate.Add(goodsId);
		this.sendTradeNoticeSearchDate.Add(color);
		this.sendTradeNoticeSearchDate.Add(type);
		this.sendTradeNoticeSearchDate.Add(iszhenpin);
		this.sendTradeNoticeSearchDate.Add(pageNum);
	}

	/// <summary>
	/// The attention list always restarts at page 1.
	/// </summary>
	public void PlayerAttentionGoodsRequest()
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		this.m_CurPageIndex = 1;
		this.QueryDataState = TradeNoticeGoodsUI.QueryNoticeDataState.ALL_ATTENTION;
		GameNetworkManager.SpritePlayerAttentionGoodData(1, this.m_CurPageIndex, 0);
	}

	/// <summary>
	/// Hides the list, bottom bar and both search pages, and destroys all item rows.
	/// </summary>
	private void HideAll()
	{
		this.m_TransItemRoot.gameObject.SetActive(false);
		this.m_ObjBottom.SetActive(false);
		this.m_EquipSearchPage.SetActive(false);
		this.m_FabaoSearchPage.SetActive(false);
		if (null != this.m_TransItemRoot)
		{
			UIUtility.DestroyAllChild(this.m_TransItemRoot);
		}
	}

	/// <summary>
	/// SHOW_ITEM shows the list with the bottom bar (paging and attention). SHOW_CATALOGUE_ITEM
	/// shows the list without it. NONE and SHOW_FUZZY_SEARCH leave everything hidden.
	/// </summary>
	private void SetUpUIState(TradeNoticeGoodsUI.NoticeUiState state)
	{
		this.HideAll();
		this.txtNothingNotice.text = string.Empty;
		switch (state)
		{
		case TradeNoticeGoodsUI.NoticeUiState.SHOW_EQUIP_SEARCH:
			this.m_EquipSearchPage.SetActive(true);
			break;
		case TradeNoticeGoodsUI.NoticeUiState.SHOW_FABAO_SEARCH:
			this.m_FabaoSearchPage.SetActive(true);
			break;
		case TradeNoticeGoodsUI.NoticeUiState.SHOW_ITEM:
			this.m_ObjBottom.SetActive(true);
			this.m_TransItemRoot.gameObject.SetActive(true);
			break;
		case TradeNoticeGoodsUI.NoticeUiState.SHOW_CATALOGUE_ITEM:
			this.m_TransItemRoot.gameObject.SetActive(true);
			break;
		}
	}

	private void GetAllAttentionNoticeItems()
	{
	}

	private void ShowFuzzySearchPage()
	{
	}

	private void ShowEquipSearchPage()
	{
	}

	/// <summary>
	/// Ignored while the panel is inactive. Fields are parsed as current page, max page and
	/// keyboard flag, and int.Parse throws on non-numeric text. Example: fields "2","7","1" give
	/// page 2 of 7, open the keyboard and show "2/7".
	/// </summary>
	private void GetGoldMarketIndexCallBack(NetworkEventArgs e)
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		this.m_CurPageIndex = int.Parse(e.fields[0]);
		this.m_CurMaxPage = int.Parse(e.fields[1]);
		int openKeyBoard = int.Parse(e.fields[2]);
		if (openKeyBoard > 0)
		{
			this.AddKeyBoard();
		}
		TradeNoticeGoodsUI.QueryNoticeDataState queryDataState = this.QueryDataState;
		this.SetupPageNum(this.m_CurPageIndex, this.m_CurMaxPage, 1);
	}

	private void GetAllNOticeItemsBack(NetworkEventArgs e)
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		// The reply is kept in m_AllNoticeItem so that unfollowing in attention mode can prune it
		// and redraw it.
		List<MarketGoodsData> noticeItems = e.protoObj as List<MarketGoodsData>;
		HintMsgView.HideNetWaiting();
		this.m_AllNoticeItem = noticeItems;
		this.ShowSellItems(noticeItems);
	}

	/// <summary>
	/// Rebuilds the sell list. It switches to SHOW_ITEM, destroys old rows and clears the id
	/// lookup, then creates one row per entry. The first row is auto-selected, which sets the
	/// attention label; an empty list resets the label to the follow state.
	/// </summary>
	private void ShowSellItems(List<MarketGoodsData> markeGoodsDatas)
	{
		this.UIState = TradeNoticeGoodsUI.NoticeUiState.SHOW_ITEM;
		if (markeGoodsDatas.Count > 0)
		{
			this.txtNothingNotice.text = GameGlobal.GetLang(string.Empty);
		}
		else
		{
			this.txtNothingNotice.text = GameGlobal.GetLang("暂时没有公示物品");
		}
		UIUtility.DestroyAllChild(this.m_TransItemRoot);
		this.m_CatalogueItems.Clear();
		int rowIndex = 0;
		if (markeGoodsDatas == null || markeGoodsDatas.Count == 0)
		{
			this.UpdateAttentionBtn(0);
		}
		using (List<MarketGoodsData>.Enumerator enumerator = markeGoodsDatas.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				// temp and catalogue are declared inside the loop, so each button closure captures
				// its own entry.
				MarketGoodsData temp = enumerator.Current;
				CatalogueItem catalogue = GlobalMethod.NEW<CatalogueItem>(null);
				int followCount = 0;
				if (temp.fllowRole != null)
				{
					// Follower count is 0 when fllowRole is null.
					followCount = temp.fllowRole.Count;
				}
				catalogue.SetSellDetail(temp.GoodsData, temp.follow, temp.GoodsData.SaleMoney1, followCount, temp.publiccityTicks);
				catalogue.SelectStat = false;
				catalogue.m_MarketGoodsData = temp;
				catalogue.GoodImg.GetComponent<Button>().onClick.AddListener(delegate
				{
					this.ShowTips(temp.GoodsData);
				});
				catalogue.GetComponent<Button>().onClick.AddListener(delegate
				{
					this.SelectMarketSellDetail(catalogue);
				});
				// Selects the first row as it is created, so a non-empty list always has a
				// selection.
				if (rowIndex == 0)
				{
					this.SelectMarketSellDetail(catalogue);
				}
				catalogue.SetActive(CatalogueType.Trade);
				catalogue.SetXiangou(temp.follow > 0);
				this.m_CatalogueItems[temp.GoodsData.Id] = catalogue;
				rowIndex++;
				catalogue.transform.SetParent(this.m_TransItemRoot.transform, false);
				// Keeps x and y after reparenting and forces z to 0.
				catalogue.transform.localPosition = new Vector3(catalogue.transform.localPosition.x, catalogue.transform.localPosition.y, 0f);
			}
		}
	}

	private void ShowTips(GoodsData goodsData)
	{
		UISystem.Push(new TipsContext(new TipsData(goodsData, TipsSender.TradeBank)), false);
	}

	/// <summary>
	/// Only one row is highlighted at a time: the previous one is cleared before the new one is
	/// marked. The label follows the new row's follow value.
	/// </summary>
	private void SelectMarketSellDetail(CatalogueItem catalogueItem)
	{
		if (null != this.m_SelectItem)
		{
			this.m_SelectItem.SelectStat = false;
		}
		this.m_SelectItem = catalogueItem;
		this.m_SelectItem.SelectStat = true;
		this.UpdateAttentionBtn(this.m_SelectItem.m_MarketGoodsData.follow);
	}

	private void UpdateAttentionBtn(int isAttention)
	{
		// Any positive value shows the label for cancelling a follow; 0 or less shows the label
		// for following.
		if (isAttention > 0)
		{
			this.txtAttention.text = GameGlobal.GetLang("取消关注");
		}
		else
		{
			this.txtAttention.text = GameGlobal.GetLang("关注");
		}
	}

	/// <summary>
	/// Shows catalogue rows, one per ShopGoods with its id and count, under SHOW_CATALOGUE_ITEM,
	/// which has no paging bar. Clicking a row starts a CATALOGUE_DETAIL query at page 1 and
	/// remembers the entry so later paging can repeat it.
	/// </summary>
	private void ShowCategoryItems(List<ShopGoods> shopGoods)
	{
		this.UIState = TradeNoticeGoodsUI.NoticeUiState.SHOW_CATALOGUE_ITEM;
		if (shopGoods.Count > 0)
		{
			this.txtNothingNotice.text = GameGlobal.GetLang(string.Empty);
		}
		else
		{
			this.txtNothingNotice.text = GameGlobal.GetLang("暂时没有公示物品");
		}
		UIUtility.DestroyAllChild(this.m_TransItemRoot);
		using (List<ShopGoods>.Enumerator enumerator = shopGoods.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ShopGoods temp = enumerator.Current;
				CatalogueItem catalogue = GlobalMethod.NEW<CatalogueItem>(null);
				catalogue.SetCatagoryInfo(temp.GoodsID, temp.GoodsNum);
				catalogue.m_ShopGoods = temp;
				catalogue.GetComponent<Button>().onClick.AddListener(delegate
				{
					this.m_CurPageIndex = 1;
					this.QueryDataState = TradeNoticeGoodsUI.QueryNoticeDataState.CATALOGUE_DETAIL;
					this.m_CurSelectCatalogue = temp;
					this.SelectCountNumItems(temp, this.m_CurPageIndex, 0);
				});
				// Clears existing icon listeners first, so the icon opens only this goods-id tips
				// view.
				catalogue.GoodImg.GetComponent<Button>().onClick.RemoveAllListeners();
				catalogue.GoodImg.GetComponent<Button>().onClick.AddListener(delegate
				{
					GlobalMethod.PlayUISound("ui_6", "ui");
					this.OnClickGoodsIcon(catalogue.GoodImg.gameObject, temp.GoodsID);
				});
				catalogue.transform.SetParent(this.m_TransItemRoot.transform, false);
				catalogue.transform.localPosition = new Vector3(catalogue.transform.localPosition.x, catalogue.transform.localPosition.y, 0f);
			}
		}
	}

	public void OnClickGoodsIcon(GameObject btn, int goodsId)
	{
		// Builds GoodsData from goodsId alone, passing zeros for the other numeric arguments and
		// fixed date strings, and shows it in a tips view.
		GoodsData dummyGoodsDataMu = GameGlobal.GetDummyGoodsDataMu(goodsId, 0, 0, 0, 0, 0, 0, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0);
		UISystem.Push(new TipsContext(new TipsData(dummyGoodsDataMu, TipsSender.TradeBank)), false);
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
	}

	private void OnDisable()
	{
	}

	private void InitDataAndLoadButton()
	{
		this.LoadDataAndAddButton();
	}

	/// <summary>
	/// The flag must be set after both calls, because each returns early once m_IsInited is true.
	/// </summary>
	private void LoadDataAndAddButton()
	{
		this.LoadButtonXml();
		this.AddBigButton();
		this.m_IsInited = true;
	}

	public void RefreshSellingPage(int goodid, int color, int type)
	{
		this.OtherSellGoodsRequest(goodid, color, type, 0);
	}

	/// <summary>
	/// Reads each "Notice" node as a big button, with name BigButtonName and id BigButton (default
	/// -1). Its "Item" children become small buttons holding a PropTab2 comma list and a
	/// ColumnName. It does nothing once initialised or when data is already loaded.
	/// </summary>
	public void LoadButtonXml()
	{
		if (this.m_IsInited)
		{
			return;
		}
		if (this.BDList != null && this.BDList.Count > 0)
		{
			return;
		}
		XElement goldClassXml = GameGlobal.GetGameResXml("Config/GoldClass.xml");
		List<XElement> bigBtnNodes = GameGlobal.GetXElementList(goldClassXml, "Notice");
		for (int i = 0; i < bigBtnNodes.Count; i++)
		{
			XElement bigBtnNode = bigBtnNodes[i];
			TradeNoticeGoodsUI.ButtonData buttonData = new TradeNoticeGoodsUI.ButtonData();
			buttonData.btnName = GameGlobal.GetXElementAttributeStr(bigBtnNode, "BigButtonName", string.Empty, false);
			buttonData.buttonId = GameGlobal.GetXElementAttributeInt(bigBtnNode, "BigButton", -1, false);
			List<XElement> smallBtnNodes = GameGlobal.GetXElementList(bigBtnNode, "Item");
			for (int j = 0; j < smallBtnNodes.Count; j++)
			{
				XElement smallBtnNode = smallBtnNodes[j];
				TradeNoticeGoodsUI.SmallButtonData smallButtonData = new TradeNoticeGoodsUI.SmallButtonData();
				smallButtonData.strButtonID = GameGlobal.GetXElementAttributeStr(smallBtnNode, "PropTab2", string.Empty, false);
				smallButtonData.sbtnName = GameGlobal.GetXElementAttributeStr(smallBtnNode, "ColumnName", string.Empty, false);
				// sbuttonId is not read from XML, so it stays 0 for every small button.
				buttonData.smallBtnDataList.Add(smallButtonData);
			}
			this.BDList.Add(buttonData);
		}
	}

	/// <summary>
	/// Builds BDList.Count + 1 big buttons and inserts the attention button (id 55) at position 1.
	/// Example with 3 entries: i=0 uses data 0, i=1 is attention, i=2 uses data 1, i=3 uses data 2.
	/// With no data it only clears and returns.
	/// </summary>
	public void AddBigButton()
	{
		if (this.m_IsInited)
		{
			return;
		}
		this.BigButtonObjectList.Clear();
		UIUtility.DestroyAllChild(this.Content_Btn.transform);
		this.ButtonNum = this.BDList.Count;
		if (this.BDList == null || this.BDList.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < this.BDList.Count + 1; i++)
		{
			BigButton bigBtn = UnityEngine.Object.Instantiate<GameObject>(this.bigButton).GetComponent<BigButton>();
			bigBtn.gameObject.SetActive(true);
			if (i == 1)
			{
				bigBtn.btnName.text = GameGlobal.GetLang("公示关注");
				bigBtn.ButtonId = 55;
				object[] s = new object[]
				{
					bigBtn
				};
				bigBtn.GetComponent<Button>().onClick.AddListener(delegate
				{
					this.OnClickBigButton(s);
				});
				// Position and scale are reset after reparenting, so the parent's transform does
				// not distort the button.
				bigBtn.transform.SetParent(this.Content_Btn.transform);
				bigBtn.transform.localPosition = Vector3.zero;
				bigBtn.transform.localScale = Vector3.one;
				this.BigButtonObjectList.Add(bigBtn);
				bigBtn.btnName.color = new Color(0.61960787f, 0.7294118f, 0.9372549f, 1f);
			}
			else
			{
				int dataIndex = i;
				// Shifts indices past the attention slot back by one so they line up with BDList.
				if (dataIndex > 1)
				{
					dataIndex--;
				}
				bigBtn.ButtonId = this.BDList[dataIndex].buttonId;
				bigBtn.btnName.text = GameGlobal.GetLang(this.BDList[dataIndex].btnName);
				bigBtn.SmallBtnNum = this.BDList[dataIndex].smallBtnDataList.Count;
				object[] s = new object[]
				{
					bigBtn
				};
				bigBtn.GetComponent<Button>().onClick.AddListener(delegate
				{
					this.OnClickBigButton(s);
				});
				float r = 0.61960787f;
				float g = 0.7294118f;
				float b = 0.9372549f;
				bigBtn.btnName.color = new Color(r, g, b, 1f);
				for (int k = 0; k < this.BDList[dataIndex].smallBtnDataList.Count; k++)
				{
					SmallButton sbt = UnityEngine.Object.Instantiate<GameObject>(this.smallButton).GetComponent<SmallButton>();
					sbt.gameObject.SetActive(true);
					sbt.SmallButtonId = this.BDList[dataIndex].smallBtnDataList[k].sbuttonId;
					sbt.Name.text = GameGlobal.GetLang(this.BDList[dataIndex].smallBtnDataList[k].sbtnName);
					object[] s2 = new object[]
					{
						sbt
					};
					// Comma-separated PropTab2 values that OnClickSmallButton converts to goods
					// type ids.
					sbt.NeedTypesStr = this.BDList[dataIndex].smallBtnDataList[k].strButtonID;
					sbt.GetComponent<Button>().onClick.AddListener(delegate
					{
						this.OnClickSmallButton(sbt.gameObject);
					});
					sbt.Name.color = new Color(0.38039216f, 0.49019608f, 0.6392157f, 1f);
					bigBtn.AddSmallButton(sbt);
					sbt.transform.SetParent(bigBtn.Content.transform);
				}
				bigBtn.transform.SetParent(this.Content_Btn.transform);
				bigBtn.transform.localPosition = Vector3.zero;
				bigBtn.transform.localScale = Vector3.one;
				this.BigButtonObjectList.Add(bigBtn);
				// Only i = 0 yields dataIndex 0, because i = 1 takes the attention branch. So the
				// first data button is auto-clicked during the build.
				if (dataIndex == 0)
				{
					object[] s3 = new object[]
					{
						bigBtn
					};
					this.OnClickBigButton(s3);
				}
			}
		}
	}

	/// <summary>
	/// Clears the query state and catalogue selection first, so paging sends nothing until a new
	/// request sets a state. Buttons with small buttons act through their first small button.
	/// Otherwise the id picks the action, following BigButtonIndex: 11 all notices, 22 equip
	/// search, 33 fabao search, 55 attention list. Other ids only toggle.
	/// </summary>
	public void OnClickBigButton(object[] s)
	{
		this.QueryDataState = TradeNoticeGoodsUI.QueryNoticeDataState.NONE;
		this.m_CurSelectCatalogue = null;
		if (s == null || s[0] == null)
		{
			return;
		}
		BigButton bgBtn = s[0] as BigButton;
		this.CurrentBigButtonID = bgBtn.ButtonId;
		if (this.SetButtonTween(bgBtn))
		{
			if (bgBtn.SmallBtnNum > 0)
			{
				this.OnClickSmallButton(bgBtn.SmallList[0].gameObject);
			}
			else if (bgBtn.ButtonId == 11)
			{
				this.m_CurPageIndex = 1;
				this.GetAllNoticeItems(this.m_CurPageIndex, 0);
				// The state is set after the request, so a later page change replays the
				// all-notice query.
				this.QueryDataState = TradeNoticeGoodsUI.QueryNoticeDataState.ALL_NOTICE;
			}
			else if (bgBtn.ButtonId == 22)
			{
				this.SetUpUIState(TradeNoticeGoodsUI.NoticeUiState.SHOW_EQUIP_SEARCH);
			}
			else if (bgBtn.ButtonId == 33)
			{
				this.SetUpUIState(TradeNoticeGoodsUI.NoticeUiState.SHOW_FABAO_SEARCH);
			}
			else if (bgBtn.ButtonId == 55)
			{
				this.OnClickConsernButton();
			}
		}
		this.locationScroll(bgBtn);
	}

	/// <summary>
	/// Looks for the child whose index + 40 equals the button id, sizes its Content to 50 per small
	/// button, and moves the button column up by that height when the id is over 3. Example: id 42
	/// matches child 2; with 4 small buttons the height is 200, and the column shifts up 200. If
	/// nothing matches, the height is 0 and no shift happens.
	/// </summary>
	private void locationScroll(BigButton btn)
	{
		float contentHeight = 0f;
		for (int i = 0; i < this.Content_Btn.transform.childCount; i++)
		{
			BigButton bigBtn = this.Content_Btn.transform.GetChild(i).GetComponent<BigButton>();
			if (i + 40 == btn.ButtonId)
			{
				Transform contentTrans = bigBtn.transform.Find("Content");
				int childCount = contentTrans.childCount;
				contentHeight = childCount * 50;
				Vector2 sizeDelta = contentTrans.rectTransform().sizeDelta;
				contentTrans.rectTransform().sizeDelta = new Vector2(sizeDelta.x, contentHeight);
				break;
			}
		}
		if (btn.ButtonId > 3)
		{
			Vector3 position = this.Content_Btn.GetComponent<RectTransform>().position;
			this.Content_Btn.transform.position = new Vector3(position.x, position.y + contentHeight, position.z);
		}
	}

	/// <summary>
	/// Always runs the button's own click first. A first selection or a different button collapses
	/// the previous content and expands the new one. Clicking the same button again keeps it
	/// toggled on and returns ToggleState read back after setting it true.
	/// </summary>
	private bool SetButtonTween(BigButton temp)
	{
		temp.BtnOnClick();
		if (null == this.CurBigButton)
		{
			this.CurBigButton = temp;
			this.CurBigButton.ToggleState = true;
			return true;
		}
		if (this.CurBigButton.ButtonId == temp.ButtonId)
		{
			this.CurBigButton.ToggleState = true;
			return this.CurBigButton.ToggleState;
		}
		this.CurBigButton.SetContent(false);
		this.CurBigButton.ToggleState = false;
		this.CurBigButton = temp;
		this.CurBigButton.ToggleState = true;
		this.CurBigButton.SetContent(true);
		return true;
	}

	/// <summary>
	/// Moves the small-button highlight, then requests notice items for every goods type whose
	/// NoticePropTab2 appears in the button's list.
	/// </summary>
	public void OnClickSmallButton(GameObject btn)
	{
		SmallButton smallBtn = btn.GetComponent<SmallButton>();
		this.SetOrtherBtnSecFalse();
		this.SetSmallBtnSeclected(smallBtn);
		this.CurrentSmallButtonID = smallBtn.SmallButtonId;
		HintMsgView.ShowNetWaiting(30f, 1f);
		List<int> needGoodsTypeID = this.GetNeedGoodsTypeID(smallBtn.NeedTypesStr);
		GameNetworkManager.GetNoticeItemByGoodsIDs(needGoodsTypeID);
	}

	/// <summary>
	/// Example: "3,5" gives [3,5]. Every ConfigGoodsType entry with NoticePropTab2 3 or 5 then adds
	/// its ID, in dictionary enumeration order. An empty or non-numeric part makes int.Parse throw.
	/// </summary>
	private List<int> GetNeedGoodsTypeID(string needIDStr)
	{
		List<int> propTab2Ids = new List<int>();
		string[] propTab2Strs = needIDStr.Split(new char[]
		{
			','
		});
		foreach (string propTab2Str in propTab2Strs)
		{
			propTab2Ids.Add(int.Parse(propTab2Str));
		}
		List<int> goodsTypeIds = new List<int>();
		foreach (KeyValuePair<int, GoodsTypeNode> keyValuePair in DataTableManager.Get<ConfigGoodsType>().GoodsTypes)
		{
			if (propTab2Ids.Contains(keyValuePair.Value.NoticePropTab2))
			{
				goodsTypeIds.Add(keyValuePair.Value.ID);
			}
		}
		return goodsTypeIds;
	}

	public void OnClickConsernButton()
	{
		this.PlayerAttentionGoodsRequest();
	}

	/// <summary>
	/// Collapses and untoggles the current big button, unselects the current small button and
	/// clears both references.
	/// </summary>
	private void ResetLastSelect()
	{
		if (null != this.CurBigButton)
		{
			this.CurBigButton.SetContent(false);
			this.CurBigButton.ToggleState = false;
		}
		this.CurBigButton = null;
		if (this.CurSmallButton)
		{
			this.CurSmallButton.SetSeclected(false);
		}
		this.CurSmallButton = null;
	}

	private void SetSmallBtnSeclected(SmallButton temp)
	{
		if (null != this.CurSmallButton)
		{
			this.CurSmallButton.SetSeclected(false);
		}
		this.CurSmallButton = temp;
		this.CurSmallButton.SetSeclected(true);
	}

	private void SetOrtherBtnSecFalse()
	{
	}

	/// <summary>
	/// Sends the fabao request, switches to EQUIP_FB_SEARCH and stores the arguments in order for
	/// SendPageChange to replay.
	/// </summary>
	public void OtherSellFabaoCiTiaoRequest(int goodsID, int isNotice, int startIndex, int color)
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.OtherPlayerSellingFabaoCiTiaoRequest(goodsID, isNotice, startIndex, color);
		this.QueryDataState = TradeNoticeGoodsUI.QueryNoticeDataState.EQUIP_FB_SEARCH;
		if (this.otherSellFabaoCiTiaoReqDate != null)
		{
			this.otherSellFabaoCiTiaoReqDate.Clear();
		}
		else
		{
			this.otherSellFabaoCiTiaoReqDate = new List<int>();
		}
		this.otherSellFabaoCiTiaoReqDate.Add(goodsID);
		this.otherSellFabaoCiTiaoReqDate.Add(isNotice);
		this.otherSellFabaoCiTiaoReqDate.Add(startIndex);
		this.otherSellFabaoCiTiaoReqDate.Add(color);
	}

	private void ShowConcernBtnSelect(bool isShow)
	{
	}

	public void PlayerSearchHistoryRequest()
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.SpritePlayerSearchHistroyGoodData();
	}

	private void GetMarketGoodsCallBack(NetworkEventArgs e)
	{
		// Checks activeSelf only, so it still runs when a parent is inactive.
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		HintMsgView.HideNetWaiting();
		List<ShopGoods> shopGoods = e.protoObj as List<ShopGoods>;
		this.ShowCategoryItems(shopGoods);
	}

	public void OtherPlayerSellingDataRecieve(NetworkEventArgs e)
	{
		// The wait indicator is hidden before the active check, so it clears even when the reply
		// is ignored.
		HintMsgView.HideNetWaiting();
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		List<MarketGoodsData> list = e.protoObj as List<MarketGoodsData>;
		// An empty reply leaves the current rows as they are. Otherwise the first element is
		// removed from the received list itself before the rest is shown.
		if (list.Count < 1)
		{
			return;
		}
		list.RemoveAt(0);
		this.ShowSellItems(list);
	}

	public void OtherPlayerSellingFabaoDataRecieve(NetworkEventArgs e)
	{
		HintMsgView.HideNetWaiting();
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		List<MarketGoodsData> markeGoodsDatas = e.protoObj as List<MarketGoodsData>;
		this.ShowSellItems(markeGoodsDatas);
	}

	private void PlayerClassifyGoodsReceive(NetworkEventArgs e)
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		HintMsgView.HideNetWaiting();
		List<ShopGoods> list = e.protoObj as List<ShopGoods>;
		// Sends the result to whichever search page is visible, checking the equip page first. If
		// neither is visible, the result is dropped.
		if (this.m_EquipSearchPage.gameObject.activeSelf)
		{
			this.monoEquipSearchPage.AddNoticeEquipSearch(list);
		}
		else if (this.m_FabaoSearchPage.gameObject.activeSelf)
		{
			this.monoFabaoSearchPage.AddNoticeFabaoSearch(list);
		}
	}

	public void PlayerFocasGoodsRequest(long GoodsDBID, int type)
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.SpriteChangePlayerAttentionGoodData(GoodsDBID, type);
	}

	/// <summary>
	/// Only Ret == 1 is acted on. It shows a hint and updates the matching row's followers and
	/// follow flag if that row is on screen. In attention mode an unfollow removes every entry with
	/// that id from m_AllNoticeItem and redraws the list.
	/// </summary>
	public void PlayerFocasGoodsReceive(NetworkEventArgs e)
	{
		HintMsgView.HideNetWaiting();
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		FocasGoods focasGoods = e.protoObj as FocasGoods;
		if (focasGoods == null)
		{
			return;
		}
		int ret = focasGoods.Ret;
		if (ret == 1)
		{
			long goodsDbId = focasGoods.GoodsDbId;
			int followCount = 0;
			if (focasGoods.FollowRoles != null)
			{
				followCount = focasGoods.FollowRoles.Count;
			}
			int isFollow = focasGoods.IsFollow;
			string hintText = string.Empty;
			if (isFollow > 0)
			{
				hintText = GameGlobal.GetLang("关注成功");
			}
			else
			{
				hintText = GameGlobal.GetLang("取消关注成功");
			}
			// hintText has already been localised, so GetLang is applied a second time here.
			HintMsgView.Hint(GameGlobal.GetLang(hintText));
			CatalogueItem catalogueItem = null;
			this.m_CatalogueItems.TryGetValue(goodsDbId, out catalogueItem);
			if (null != catalogueItem)
			{
				catalogueItem.m_MarketGoodsData.fllowRole = focasGoods.FollowRoles;
				catalogueItem.m_MarketGoodsData.follow = isFollow;
				catalogueItem.SetUpAttentionNums(followCount, 10);
				catalogueItem.SetXiangou(isFollow > 0);
			}
			if (this.QueryDataState == TradeNoticeGoodsUI.QueryNoticeDataState.ALL_ATTENTION && this.m_AllNoticeItem != null && isFollow == 0 && this.m_AllNoticeItem.Count > 0)
			{
				for (int i = 0; i < this.m_AllNoticeItem.Count; i++)
				{
					MarketGoodsData marketGoodsData = this.m_AllNoticeItem[i];
					if (marketGoodsData.GoodsData.Id == goodsDbId)
					{
						this.m_AllNoticeItem.RemoveAt(i);
						// Steps back after RemoveAt so the element that moved into slot i is
						// checked too.
						i--;
					}
				}
				this.ShowSellItems(this.m_AllNoticeItem);
			}
		}
	}

	public void PlayerBuyGoodsRequest(int GoodsDBID, int GoodsNum)
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.PlayerBuyGoodData(GoodsDBID, GoodsNum);
	}

	/// <summary>
	/// Maps the result code to localized text: -1 through -10 and -1000 each have a message, and
	/// any other code leaves lang empty.
	/// </summary>
	public void PlayerBuyGoodsReceive(NetworkEventArgs e)
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		HintMsgView.HideNetWaiting();
		int result = int.Parse(e.fields[0]);
		string lang = string.Empty;
		switch (result)
		{
		default:
			if (result != -1000)
			{
				break;
			}
			lang = GameGlobal.GetLang("交易市场禁用");
			break;
		case -1:
			lang = GameGlobal.GetLang("未找到该物品");
			break;
		case -2:
			lang = GameGlobal.GetLang("不能购买自己的物品");
			break;
		case -3:
			lang = GameGlobal.GetLang("您当前购买的物品已经被人抢光啦");
			break;
		case -4:
			lang = GameGlobal.GetLang("该物品因过期已经下架");
			break;
		case -5:
			lang = GameGlobal.GetLang("金币不足");
			break;
		case -6:
			lang = GameGlobal.GetLang("金币扣除失败");
			break;
		case -7:
			lang = GameGlobal.GetLang("物品拆分失败");
			break;
		case -8:
			lang = GameGlobal.GetLang("背包空间不足，请清理背包");
			break;
		case -9:
			lang = GameGlobal.GetLang("购买失败，写入数据库失败");
			break;
		case -10:
			lang = GameGlobal.GetLang("购买失败，当前市场没有符合您购买数量的物品");
			break;
		}
	}

	public void OtherSellGoodsRequest(int goodid, int color, int type, int iszhenpin = 0)
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
	}

	public void OtherSellGoodsReceive(NetworkEventArgs e)
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		HintMsgView.HideNetWaiting();
	}

	/// <summary>
	/// Config for one big button. column and smallBtnNum are set only through Set and
	/// SetSmallBtnNum, which LoadButtonXml does not call.
	/// </summary>
	public class ButtonData
	{
		public int buttonId;

		public string btnName = string.Empty;

		public int column = -1;

		public int smallBtnNum;

		public List<TradeNoticeGoodsUI.SmallButtonData> smallBtnDataList = new List<TradeNoticeGoodsUI.SmallButtonData>();

		public ButtonData()
		{
		}

		public void Set(int bigbtnid, string btnname, int col)
		{
			this.buttonId = bigbtnid;
			this.btnName = btnname;
			this.column = col;
		}

		public void SetSmallBtnNum(int num)
		{
			this.smallBtnNum = num;
		}

		/// <summary>
		/// Clears each small entry from last to first and then nulls the list, so adding to it
		/// after Destroy throws.
		/// </summary>
		public void Destroy()
		{
			this.buttonId = 0;
			this.btnName = null;
			this.column = -1;
			if (this.smallBtnDataList != null)
			{
				for (int i = this.smallBtnDataList.Count - 1; i >= 0; i--)
				{
					if (this.smallBtnDataList[i] != null)
					{
						this.smallBtnDataList[i].Destroy();
						this.smallBtnDataList[i] = null;
					}
				}
				this.smallBtnDataList.Clear();
				this.smallBtnDataList = null;
			}
		}
	}

	public class SmallButtonData
	{
		public int sbuttonId;

		public string sbtnName = string.Empty;

		/// <summary>
		/// Holds the PropTab2 comma list copied into SmallButton.NeedTypesStr.
		/// </summary>
		public string strButtonID;

		public SmallButtonData()
		{
		}

		public void Destroy()
		{
			this.sbuttonId = 0;
			this.sbtnName = null;
		}
	}

	/// <summary>
	/// These values match the ids OnClickBigButton checks, and the id AddBigButton gives the
	/// attention button (55).
	/// </summary>
	private enum BigButtonIndex
	{
		NONE = 0,
		AllNotice = 11,
		EQUIP_SEARCH = 22,
		FABAO_SEARCH = 33,
		PROP = 44,
		FOCUS = 55,
		MAX = 56
	}

	public enum NoticeUiState
	{
		NONE,
		SHOW_ITEM,
		SHOW_CATALOGUE_ITEM,
		SHOW_EQUIP_SEARCH,
		SHOW_FABAO_SEARCH,
		SHOW_FUZZY_SEARCH,
		MAX
	}

	/// <summary>
	/// The values are not ordered by range: MAX comes before EQUIP_SEARCH and EQUIP_FB_SEARCH.
	/// </summary>
	public enum QueryNoticeDataState
	{
		NONE,
		ALL_ATTENTION,
		CATALOGUE_DETAIL,
		ALL_NOTICE,
		MAX,
		EQUIP_SEARCH,
		EQUIP_FB_SEARCH
	}
}
