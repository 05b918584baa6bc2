/*
 * Drives a diamond-priced market screen in Unity with a buy page and a sell page. On the first
 * open it reads the "DiamondMarket" XML into big and small category buttons (DataManage). After a
 * prefab load it builds those buttons (AddButton) and selects one. Clicking a category sends a
 * goods-list request, and DiamondTradeReceive then either rebuilds the goods rows through the
 * asyload coroutine, refreshes them in place, or on the sell page feeds prices to the sell page.
 * CurBigButton, CurSmallButton and CurGoodButton hold the current selection that requests,
 * refreshes and the buy result reuse, while selectedID and NeedSelectGoodData steer the view to
 * one good.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine.UI;
using TeldeRia;
using TeldeRia.Common.Data;
using UIFramework;
using UIFramework.Core;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;

/// <summary>
/// Expects children named BuyPage and SellPage carrying TradeBuyPage and TradeSellPage, plus the
/// scroll views and labels looked up in Awake; a missing path throws in Awake or Start.
/// </summary>
public class DiamondTradeUI : MonoBehaviour
{
	//====JYH交易所主Tab
	[HideInInspector] public JiaoYiSuoView JiaoYiSuo;

	//买卖界面开关
	private GameObject Sellpageobj;
	private GameObject Buypageobj;

	//买卖按钮
	private GameObject         BuyBtn;
	private GameObject         UpBtn;
	private GameObject         DownBtn;

	[HideInInspector]
	public TradeBuyPage  BuyPage;
	[HideInInspector]
	public TradeSellPage SellPage;

    private int CurrentSmallButtonID;
    private int CurrentBigButtonID;
    /// <summary>
    /// Static copy of the big button id of the last goods-list request, written by
    /// DiamondTradeRequest.
    /// </summary>
    public static int FUCKID;

//增加存储四级路径防止逻辑跳转时增加多次通信
	[HideInInspector]
	public int[] m_path = new int[4];
	/// <summary>
	/// Number of goods rows asyload animates and shows right away; new rows past it each wait one
	/// frame before loading and stay hidden until the loop ends. With 10 and 25 goods, rows 0-9
	/// animate in and rows 10-24 appear together at the end.
	/// </summary>
	public int cashCount =10;


	//************************* 商品分类栏Start *********************

	//小按钮随机的选择id
	private int SmallButtonSelectedIndex;

	//current大小按钮
	private BigButton   CurBigButton;

	private SmallButton CurSmallButton;

	//current选择的商品
	[HideInInspector]
	public DiamondItem CurGoodButton;

	//当前选择道具拥有数量
	private Text CurGoodOwnedNum;

	private int GoodItemNum;

	/// <summary>
	/// Good found by LockAtGoodPosition; asyload and SetReturnNeedSelected highlight the row with
	/// its goodsID, and SetReturnNeedSelected clears it once that row is found.
	/// </summary>
	private GoodData NeedSelectGoodData;

	/// <summary>
	/// Goods id to jump to; -1 means none, and then LockAtGoodPosition only re-selects the current
	/// big button.
	/// </summary>
	public int selectedID = -1;

	//大小按钮信息存储结构
    public  Dictionary<int, ButtonData> ButtonDic = new Dictionary<int, ButtonData>();
	/// <summary>
	/// Built big button components keyed by ButtonId, filled in AddButton and used to find a button
	/// from a good's bigButton or from a catalogue id.
	/// </summary>
	public  Dictionary<int, BigButton> BBTDic = new Dictionary<int, BigButton>();
	/// <summary>
	/// Same ButtonData as ButtonDic, in XML order; AddButton builds one big button per entry, so
	/// list index i holds id i + 1 when no XML entry was skipped.
	/// </summary>
	public  List<ButtonData> ButtonList = new List<ButtonData>();

	//大小按钮content
	private GameObject Content;
	private GameObject Content_Item;


    //买进商品的ui元素处理Start
    public enum PageState
    {
        /// <summary>
        /// SetPage switches on these as ints, so BUY_PAGE is 1 and SELL_PAGE is 2; NONE matches no
        /// case and leaves both pages as they are.
        /// </summary>
        NONE,
        BUY_PAGE,
        SELL_PAGE
    }

    [HideInInspector]
    public PageState pState = PageState.BUY_PAGE;

    public enum OpenPagePath
    {
        NONE,
        JIAOYIHANG,
        BANGHUI
    };

    [HideInInspector]
    public OpenPagePath oPagePath = OpenPagePath.JIAOYIHANG;


    //卖出商品的ui元素处理Start
    public List<DiamondMarketData> DMDataList = new List<DiamondMarketData>();
	
	/// <summary>
	/// Rows in display order built by asyload; SetReturnNeedSelected indexes into it, so it must
	/// hold the rows it asks for when refreshList runs.
	/// </summary>
	public List<DiamondItem> DiamondItemList = new List<DiamondItem>();

    /// <summary>
    /// Holder of a skill id and name; the name starts as an empty string, not null.
    /// </summary>
    public class DiamondforBuyData
    {
        private int skillid;

        public int Skillid
        {
            get { return skillid; }
            set { skillid = value; }
        }
        private string skillname = string.Empty;

        public string SkillName
        {
            get { return skillname; }
            set { skillname = value; }
        }
    }

    /// <summary>
    /// Same shape as DiamondforBuyData, for the sell side.
    /// </summary>
    public class DiamondforSellData
    {
        private int skillid;

        public int Skillid
        {
            get { return skillid; }
            set { skillid = value; }
        }

        private string skillname = string.Empty;

        public string SkillName
        {
            get { return skillname; }
            set { skillname = value; }
        }
    }

	//卖出商品的ui刷新用额外变量

	private int CurrentBannerIndex = -1;

	//卖出商品的ui元素处理End

	private bool FirstOpenPage = true;

    //当前大按钮ID
    public int currentBigButtonID
    {
        get { return CurrentBigButtonID; }
        set { CurrentBigButtonID = value; }
    }

    //当前小按钮ID
    public int currentSmallButtonID
    {
        get { return CurrentSmallButtonID; }
        set { CurrentSmallButtonID = value; }
    }

    //大、小分类按钮数据定义
    public class ButtonData
    {
        /// <summary>
        /// 1-based position of the BigButton element in the XML, set by DataManage.
        /// </summary>
        public int buttonId;
		/// <summary>
		/// Highest Column seen among the big button's children, or 0 when they carry none;
		/// AddButton copies it to BigButton.SmallBtnNum, which decides whether a click goes on to a
		/// small button.
		/// </summary>
		public int smallBtnNum;
        public string btnName = string.Empty;
        /// <summary>
        /// -1 when the last child read had no Column, 0 otherwise.
        /// </summary>
        public int column = -1;

        public List<SmallButtonData> smallBtnDataList = new List<SmallButtonData>();

        /// <summary>
        /// Every good under this big button, whatever its Column; LockAtGoodPosition searches these
        /// lists.
        /// </summary>
        public List<GoodData> dataList = new List<GoodData>();

        public void Set(int bigbtnid,string btnname,int col)
        {
            buttonId = bigbtnid;
            btnName = btnname;
            column = col;
        }

		public void SetSmallBtnNum(int num)
		{
			smallBtnNum = num;
		}

		/// <summary>
		/// Releases the small button data from the end backwards and then drops the list, leaving
		/// dataList as it is; afterwards smallBtnDataList is null and must not be read.
		/// </summary>
		public void Destroy()
        {
			buttonId=0;
			btnName=null;
			column=-1;
            if (smallBtnDataList != null)
            {
                for (int i = smallBtnDataList.Count - 1; i >= 0; i--)
                {
                    if (smallBtnDataList[i] != null)
                    {
                        smallBtnDataList[i].Destroy();
                        smallBtnDataList[i] = null;
                    }
                }
                smallBtnDataList.Clear();
                smallBtnDataList = null;
            }
        }
    }

    public class SmallButtonData
    {
        public int sbuttonId;
        public string sbtnName = string.Empty;

        public List<GoodData> dataList = new List<GoodData>();

        public void Set(int sbid ,string sbtnname)
        {
            sbuttonId = sbid;
            sbtnName = sbtnname;
        }

		/// <summary>
		/// Calls Destroy on each good and nulls the list; goods are the same objects DataManage
		/// also put in ButtonData.dataList, so those entries are affected too.
		/// </summary>
		public void Destroy()
		{
			sbuttonId=0;
			sbtnName=null;
			if(dataList != null)
			{
				for(int i=dataList.Count - 1;i>=0;i--)
				{
					if(dataList[i]!=null)
					{
						dataList[i].Destroy();
						dataList[i]=null;
					}
				}
				dataList.Clear();
				dataList=null;
			}
		}
    }

    public class GoodData
    {
        public int goodsID;
        public int bigButton;
        public int column;
		public string BigButtonName = string.Empty;
        public string columnName = string.Empty;
        public int goodsType;
        /// <summary>
        /// -1 is the default here, and SetGoodData also uses -1 for any missing attribute.
        /// </summary>
        public int purchaseLinit =-1;
        public int stock;
        public int initialPrice;
        public int maxFloating;
        public int minFloating;
        public int num;
        public int price;
        public float floatingNum;
        public float floatingRatio;
        public float UpOrDown;
        public int buyNum = -1;
        public int canBuy;
        public int canSell;

        public bool isSelling = true;

        /// <summary>
        /// Only nulls columnName; the numeric fields keep their values.
        /// </summary>
        public void Destroy()
        {
            columnName = null;
        }

    }

    /// <summary>
    /// One sell entry with its own fresh DiamondMarketData; Destroy nulls that reference and the
    /// strings.
    /// </summary>
    public class SellData
    {
        public long goodbid;
        public int goodid;
		public int count;
        public string name = string.Empty;
        public string content = string.Empty;
        public string url = string.Empty;
		public DiamondMarketData DMD = new DiamondMarketData();

		public void Destroy()
		{
			DMD=null;
			name = null;
			content = null;
			url = null;
		}

    }

	private GameObject arrow;
	/// <summary>
	/// Resolves child objects by fixed paths, so the prefab hierarchy must keep these names. When
	/// the goods scroll has no child named Scrollbar, one is loaded and renamed spce_scrollBar, and
	/// the lookup below tries that name first.
	/// </summary>
	void Awake()
	{
        Buypageobj = transform.Find("BuyPage").gameObject;
        Sellpageobj = transform.Find("SellPage").gameObject;
		Content = transform.Find("BuyPage/BtnPanel/Scroll View/Viewport/Content").gameObject;
		Content_Item = transform.Find("BuyPage/ItemPanel/Scroll View/Viewport/Content").gameObject;
		CurGoodOwnedNum = transform.Find("BuyPage/Bottom/num").GetComponent<Text>();
		_scroll = transform.Find("BuyPage/ItemPanel/Scroll View").GetComponent<LANVAREX_ScrollRect>();
		arrow = transform.Find("BuyPage/img_arrow").gameObject;
		arrow.SetActive(false);
		LanguagesManager.Instance.SetTextsInChildren(transform);

		Transform scrolRoot = _scroll.content.parent;
		if (scrolRoot.Find("Scrollbar") == null)
		{
			GameObject sb = UIManager.Instance.LoadUiGameObject("View/Space_scrollbar");
			if (sb != null)
			{
				sb.transform.SetParent(scrolRoot);
				sb.name = "spce_scrollBar";
				_scroll.verticalScrollbar = sb.GetComponent<Scrollbar>();
			}
		}
		Transform sbTrans = scrolRoot.Find("spce_scrollBar");
		if (sbTrans == null) sbTrans = scrolRoot.Find("Scrollbar");
		Scrollbar _scrollbar = sbTrans.GetComponent<Scrollbar>();
		// Clearing first leaves this lambda as the only listener. The arrow shows only with more
		// than 8 goods and a scrollbar value other than 0; at 8 or fewer it stays hidden.
		_scroll.onValueChanged2.RemoveAllListeners();
		_scroll.onValueChanged2.AddListener(vct =>
		{
			if (DMDataList.Count <= 8)
			{
				arrow.gameObject.SetActive(false);
				return;
			}
			float v = _scrollbar.value;
			arrow.gameObject.SetActive(v != 0);
		});
	}

	private LANVAREX_ScrollRect _scroll;
    /// <summary>
    /// Runs after Awake, so the page objects exist. The back references let each page call into
    /// this component. The listeners route the goods-list and buy responses here. SetPage sends a
    /// request only if a big button is already current, and Refresh then loads the categories.
    /// </summary>
    void Start()
    {
        BuyPage = Buypageobj.GetComponent<TradeBuyPage>();
        SellPage = Sellpageobj.GetComponent<TradeSellPage>();
        BuyPage.DT = this;
        SellPage.DUI = this;

		MonoEventManager.AddServerMsgListener(gameObject, (int) eNet_SpriteMarket.KNetCode_ResSpriteMarketGoodsListForDiamondsTrade, DiamondTradeReceive);
		MonoEventManager.AddServerMsgListener(gameObject, (int) eNet_SpriteMarket.KNetCode_ResSpriteDiamondsTradeBuyGoods, DiamondBuyReceive);

		SetPage((int) pState);
		Refresh();
    }

	/// <summary>
	/// On the first open it clears all cached categories and goods, shows the current page and
	/// rebuilds category data from XML. Each call restarts refreshEx, so overlapping calls build
	/// buttons once, after the latest prefab load.
	/// </summary>
	public void Refresh()
	{
		{
			if (FirstOpenPage)
			{
				ButtonDic.Clear();
				ButtonList.Clear();
				BBTDic.Clear();
				DMDataList.Clear();
				SetPage((int)pState);
				DataManage();
			}
			StopCoroutine("refreshEx");
			StartCoroutine("refreshEx");
		}
	}
	/// <summary>
	/// FirstOpenPage is cleared only after AddButton, because AddButton builds the category buttons
	/// only while it is true; later runs only re-lock onto selectedID.
	/// </summary>
	IEnumerator refreshEx()
	{
		yield return TradeGoldUI.loadPrefab();
		AddButton();
		FirstOpenPage = false;
	}

    /// <summary>
    /// Re-applies pState: on the buy page this re-requests the current category, on the sell page
    /// it refreshes SellPage.
    /// </summary>
    public void SellPageRefresh()
    {
        SetPage((int)pState);
    }
    /// <summary>
    /// Builds one BigButton prefab per ButtonList entry under Content, and a SmallButton prefab per
    /// small button under that big button's own Content. It registers click handlers and BBTDic,
    /// then clicks the big button chosen by showBigBtnIndex. Does nothing when either category
    /// store is empty.
    /// </summary>
    public void AddButton()
    {
        if (FirstOpenPage)
        {
			BigButton _showBigBtn = null; //显示大盘不启用状态,为用户显示道具所在位置
            if (ButtonList == null || ButtonDic == null) 
            	return;
			if (ButtonList.Count == 0 || ButtonDic.Count == 0)
			{
				return;
			}

			bool t = false;
            for (int i = 0; i < ButtonList.Count; ++i)
            {
                GameObject BigBtnObj = UIManager.Instance.LoadUiGameObject("View/BigButton");
                BigButton BBB = BigBtnObj.GetComponent<BigButton>();
                BBB.btnName.text = GameGlobal.GetLang(ButtonList[i].btnName);
                BBB.ButtonId = ButtonList[i].buttonId;
                BBB.SmallBtnNum = ButtonList[i].smallBtnNum;

				// A big button is marked when TaskNeedGoods' diamond dictionary contains its id,
				// and its small buttons inherit the mark.
				t = TaskNeedGoods.GetDiamondDict().ContainsKey(BBB.ButtonId);
				BBB.TaskUIStat = t;
				if (i == showBigBtnIndex) _showBigBtn = BBB;
				object[] objs = new object[1] {BBB};
				if (i == 0) 
				{
					// firstBtn keeps the first big button for OnChangeTAB; each lambda captures
					// the objs array created in its own loop pass.
					firstBtn = objs;
				}
				BBB.GetComponent<Button>().onClick.AddListener(() =>
				{
					OnClickBigButton(objs);
				});

                if (ButtonList[i].smallBtnDataList.Count > 0)
                {
                    for (int j = 0; j < ButtonList[i].smallBtnDataList.Count; ++j)
                    {
                        GameObject SamllBtnObj = UIManager.Instance.LoadUiGameObject("View/SmallButton");
                        SmallButton sbt = SamllBtnObj.GetComponent<SmallButton>();
                        sbt.Name.text = GameGlobal.GetLang(ButtonList[i].smallBtnDataList[j].sbtnName);
                        sbt.SmallButtonId = ButtonList[i].smallBtnDataList[j].sbuttonId;
						if (t)
						{
							sbt.TaskUIStat = t;
						}
						object[] objs2 = new object[1] {sbt};

                        sbt.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            OnClickSmallButton(sbt);
                        });

                        BBB.AddSmallButton(sbt);
						SamllBtnObj.transform.SetParent(BBB.Content.transform, false);
                    }
                }

				// At i 0 the first button is taken unless a match was already found there; a later
				// match at showBigBtnIndex replaces it. With 5 buttons, showBigBtnIndex 2 selects
				// the third and 7 selects the first.
				if(i==0 && null == _showBigBtn) _showBigBtn = BBB;
				BBTDic[BBB.ButtonId] = BBB;
                BigBtnObj.transform.SetParent(Content.transform, false);
            }

			// A one-element array goes through SetButtonTween; with no current button this one
			// becomes CurBigButton and requests its goods, or those of its first small button.
			if (_showBigBtn != null)
			{
				object[] objs2 = new object[1] { _showBigBtn };
				OnClickBigButton(objs2);
			}
        }
		// Runs on every call, also after the first build, so a selectedID set before Refresh is
		// honoured.
		if (selectedID != -1) 
		{
			LockAtGoodPosition ();
		}
    }

	//点击list后锁定位置（交易所中点击list按钮）
	public void LockAtCatalogueBtn(int bigId, int smallId)
	{
		// If the big button exists it is clicked without scrolling the catalogue; otherwise its
		// list index, id minus 1, is stored for AddButton to open later. isLockAtCata makes the
		// next OnChangeTAB skip its default click once.
		isLockAtCata = true;
		BigButton bigBut = null;
		BBTDic.TryGetValue(bigId, out bigBut);
		if (bigBut)
		{
			object[] objs = new object[2] { bigBut, bigBut };
			OnClickBigButton(objs, null, false);
		}
		else
		{
			showBigBtnIndex = bigId - 1;
		}
	}
	//点击Icon后锁定当前放大 （其他页面跳转到交易所）
	public void LockAtGoodPosition()
	{
		// No good asked for: CurBigButton is cleared first so SetButtonTween treats the same
		// button as a new pick and re-sends its request. If no button was current, s[0] is null
		// and nothing happens.
		if (selectedID == -1)
		{
			BigButton temp = CurBigButton;
			CurBigButton = null;
			object[] objs = new object[1] { temp };
			OnClickBigButton(objs, null, true);
			return;
		}
		List<GoodData> alldataList = new List<GoodData>();
		BigButton bigBtn = null;
		SmallButton smallBtn = null;

		// Gathers goods from every category and takes the first whose goodsID equals selectedID.
		foreach (int key in ButtonDic.Keys)
		{
			ButtonData btnData = new ButtonData();
			List<GoodData> goodData = new List<GoodData>();
			ButtonDic.TryGetValue(key, out btnData);
			goodData = btnData.dataList;
			foreach (GoodData dat in goodData)
			{
				alldataList.Add(dat);
			}
		}
		foreach (GoodData data in alldataList)
		{
			if (selectedID == data.goodsID)
			{
				NeedSelectGoodData = data;
				break;
			}
		}
		// NeedSelectGoodData keeps its earlier value when no good matches here.
		if (NeedSelectGoodData != null)
		{
			BBTDic.TryGetValue(NeedSelectGoodData.bigButton, out bigBtn);
			// bigBtn comes from BBTDic by the good's bigButton, so AddButton must have run.
			// Without small buttons the big button is clicked; otherwise the small button whose id
			// equals the good's Column is clicked.
			if (bigBtn.SmallList.Count == 0)
			{
				smallBtn = null;
				// A two-element array lets OnClickBigButton proceed without SetButtonTween when
				// bigBtn is already current.
				object[] objs = new object[2] { bigBtn, bigBtn };
				OnClickBigButton(objs, null, true);
				// Only the good chosen in JiaoYiSuoView gets its buttons remembered and marked, so
				// OnEnable can later clear or restore the marks.
				if (selectedID == JiaoYiSuoView.selectItemID)
				{
					selectBigBtn = bigBtn;
					selectBigBtn.TaskUIStat = true;
				}
			}
			else if (bigBtn.SmallList.Count > 0)
			{
				object[] objs = new object[2] { bigBtn, bigBtn };
				foreach (SmallButton btn in bigBtn.SmallList)
				{
					if (btn.SmallButtonId == NeedSelectGoodData.column)
					{
						smallBtn = btn;
						OnClickBigButton(objs, smallBtn, true);
						if (selectedID == JiaoYiSuoView.selectItemID)
						{
							selectBigBtn = bigBtn;
							selectSmallBtn = btn;
							selectBigBtn.TaskUIStat = true;
							selectSmallBtn.TaskUIStat = true;
						}
					}
				}
			}
		}
	}

	//当前选中归位 显示或隐藏
	BigButton selectBigBtn = null;
	SmallButton selectSmallBtn = null;
	/// <summary>
	/// Without a chosen item the remembered marks are cleared; with one, they come back only in
	/// quick-buy mode. Outside quick buy every big button's mark is recomputed from the task
	/// dictionary.
	/// </summary>
	void OnEnable()
	{
		if (JiaoYiSuoView.selectItemID == -1)
		{
			if (selectBigBtn != null)
				selectBigBtn.TaskUIStat = false;
			if (selectSmallBtn != null)
				selectSmallBtn.TaskUIStat = false;
		}
		else
		{
			if (JiaoYiSuoView.isQuickBuy)
			{
				if (selectBigBtn != null)
					selectBigBtn.TaskUIStat = true;
				if (selectSmallBtn != null)
					selectSmallBtn.TaskUIStat = true;
			}
		}
		if (!JiaoYiSuoView.isQuickBuy)
		{
			foreach (var btn in BBTDic)
			{
				btn.Value.TaskUIStat = TaskNeedGoods.GetDiamondDict().ContainsKey(btn.Value.ButtonId);
			}
		}
	}

    /// <summary>
    /// Updates existing rows in place instead of rebuilding; DiamondTradeReceive uses it when the
    /// new list has the same length as the old. It returns when the list is empty, there are more
    /// goods than rows, or the object is inactive.
    /// </summary>
    void refreshList()
    {
        if (DMDataList == null || DMDataList.Count == 0 || DMDataList.Count > Content_Item.transform.childCount || !gameObject.activeSelf)
        {
            return;
        }

        for (int i = 0; i < DMDataList.Count; ++i)
        {
			GameObject obj = Content_Item.transform.GetChild(i).gameObject;
			DiamondItem DI = obj.GetComponent<DiamondItem>();
			// SetGoodUi can change the row, so its selected state is read first and written back
			// after.
			bool isSelectStat = DI.SelectStat;
            SetGoodUi(DI, DMDataList[i], i);
			DI.SetGoodsId(DMDataList[i].goodsID);


			// For goods type 3 the sell-out state gets surplus only when buyNum is 0 and surplus
			// is 0 or less; otherwise 8 is passed. Type 2 always passes surplus.
			if (DMDataList[i].goodsType == 3)
			{
				if (DMDataList[i].buyNum == 0 && DMDataList[i].surplus <= 0)
				{
					DI.SetSellOut(DMDataList[i].surplus);
				}
				else
				{
					DI.SetSellOut(8);
				}
			}
			else if (DMDataList[i].goodsType == 2)
			{
				DI.SetSellOut(DMDataList[i].surplus);
			}

			DI.SelectStat = isSelectStat;
			if (isSelectStat)
			{
				SetGoodBannerUI(DI);
			}
			// Task mark comes from TaskNeedGoods outside quick buy and is forced on for the good
			// chosen in JiaoYiSuoView.
			if (!JiaoYiSuoView.isQuickBuy)
				DI.TaskUIStat = TaskNeedGoods.GetNeedByGoodsId(DI.goodsId);
			if (DI.goodsId == JiaoYiSuoView.selectItemID && !JiaoYiSuoView.isQuickBuy)
			{
				DI.TaskUIStat = true;
			}
        }
		// Restores the banner selection and scrolls to NeedSelectGoodData.
		SetReturnNeedSelected();
    }

	/// <summary>
	/// Pool of the rows already under Content_Item, refilled at the start of each asyload.
	/// </summary>
	List<GameObject> diamondObjList = new List<GameObject>();
    void AddGoodItem()
    {
        if (DMDataList == null || DMDataList.Count == 0 || !gameObject.activeSelf)
        {
			return;
        }

		StopAllCoroutines();
		StartCoroutine(asyload());
    }
	IEnumerator asyload()
	{
		// All current rows are hidden and pooled; rows past the new list length stay hidden.
		diamondObjList.Clear();
		for (int i = 0; i < Content_Item.transform.childCount; ++i)
		{
			Transform objTrans =  Content_Item.transform.GetChild(i);
			objTrans.gameObject.SetActive(false);
			diamondObjList.Add(objTrans.gameObject);
		}
		DiamondItemList.Clear();
		CurGoodButton = null;

		List<DiamondMarketData> DMDataList2 = new List<DiamondMarketData>();
		// Goods matching JiaoYiSuoView.selectItemID move to the front; with several matches the
		// last one ends up first.
		if (JiaoYiSuoView.selectItemID > -1)
		{
			for (int j = 0; j < DMDataList.Count; j++)
			{
				if (DMDataList[j].goodsID == JiaoYiSuoView.selectItemID)
				{
					DMDataList2.Insert(0, DMDataList[j]);
				}
				else
				{
					DMDataList2.Add(DMDataList[j]);
				}
			}
			DMDataList = DMDataList2;
		}
		List<DiamondItem> dilist = new List<DiamondItem>();
		for (int i = 0; i < DMDataList.Count; i++)
		{
			DiamondItem DI;
			// Pooled rows are reused by index; a new row is loaded only when the pool runs out,
			// and past cashCount each new row waits one frame first.
			if (diamondObjList.Count > i)
			{
				DI = diamondObjList[i].GetComponent<DiamondItem>();
				DI.SelectStat = false;
				DI.gameObject.SetActive(true);
			}
			else
			{
				if (i >= cashCount)
				{
					yield return null;
				}
				GameObject DiamondObj = UIManager.Instance.LoadUiGameObject("View/DiamondItem");
				DiamondObj.transform.SetParent(Content_Item.transform);
				DI = DiamondObj.GetComponent<DiamondItem>();
			}

			object[] objs2 = new object[1] { DI };
			// Listeners are cleared before adding because pooled rows keep handlers from earlier
			// builds.
			DI.GetComponent<Button>().onClick.RemoveAllListeners();
			DI.GetComponent<Button>().onClick.AddListener(() =>
			{
				GlobalMethod.PlayUISound("ui_4", "ui");
				OnClickGoodBanner(DI.gameObject, objs2);
			});
			DI.GoodsIconBtn.onClick.RemoveAllListeners();
			DI.GoodsIconBtn.onClick.AddListener(() =>
			{
				GlobalMethod.PlayUISound("ui_8", "ui");
				OnClickGoodsIcon(DI.Equipicon.gameObject, objs2);
			});
			
			SetGoodUi(DI, DMDataList[i], i);

			DI.SetGoodsId(DMDataList[i].goodsID);
			if (DMDataList[i].goodsType == 3)
			{
				if (DMDataList[i].buyNum == 0 && DMDataList[i].surplus <= 0)
				{
					DI.SetSellOut(DMDataList[i].surplus);
				}
				else
				{
					DI.SetSellOut(8);
				}
			}
			else if (DMDataList[i].goodsType == 2)
			{
				DI.SetSellOut(DMDataList[i].surplus);
			}

			SetGoodIcon(DMDataList[i].goodsID, DI);
			DI.transform.localPosition = Vector3.zero;
			DI.transform.localScale = Vector3.one;
			DiamondItemList.Add(DI);
			if (!JiaoYiSuoView.isQuickBuy)
				DI.TaskUIStat = TaskNeedGoods.GetNeedByGoodsId(DI.goodsId);
			if (DI.goodsId == JiaoYiSuoView.selectItemID && !JiaoYiSuoView.isQuickBuy)
			{
				DI.TaskUIStat = true;
			}
			// Only the first cashCount rows animate in, with a delay from their index, and can
			// take the banner: row 0 by default, or the row of NeedSelectGoodData, which also gets
			// the task mark. Later rows are hidden until the loop ends.
			if (i < cashCount)
			{
				int showindex = i;
				GlobalMethod.PlayUIAnim(DI.gameObject, (showindex), UIMoveType.rightToLeft, 9);
				if (NeedSelectGoodData == null)
				{
					if (i == 0)
					{
						SetGoodBannerUI(DI);
					}
				}
				else
				{
					if (DI.goodsId == NeedSelectGoodData.goodsID)
					{
						SetGoodBannerUI(DI);
						SetTaskUIStat(true);
					}
				}
			}
			else
			{
				DI.gameObject.SetActive(false);
			}
			dilist.Add(DI);
		}
		// With more goods than cashCount, the first rows get layout back and the hidden rows are
		// shown together.
		if (DMDataList.Count > cashCount)
		{
			for (int i = 0; i < dilist.Count; ++i)
			{
				if (i < cashCount)
				{
					LayoutElement elem = dilist[i].GetComponent<LayoutElement>();
					if (elem != null)
					{
						elem.ignoreLayout = false;
					}
				}
				else
				{
					dilist[i].gameObject.SetActive(true);
				}
			}
		}
		// CurrentBannerIndex is 0 after each big button click, so the goods list is moved back to
		// the top.
		if (CurrentBannerIndex == 0)
		{
			Content_Item.transform.localPosition = Vector2.zero;
		}
	}

	/// <summary>
	/// 当刷新时，将之前当前选中对象 重设为选中状态
	/// </summary>
	void SetReturnNeedSelected()
	{
		// With no current row the first row is selected, so DiamondItemList must not be empty;
		// with one, the row at CurrentBannerIndex is re-selected when that index is above 0.
		if (CurGoodButton == null)
		{
			SetGoodBannerUI(DiamondItemList[0]);
		}
		else
		{
			if (CurrentBannerIndex > 0) SetGoodBannerUI(DiamondItemList[CurrentBannerIndex]);
		}
		if (NeedSelectGoodData != null)
		{
			DiamondItem DI;
			RectTransform trans = null;
			for (int i = 0; i < DiamondItemList.Count; i++)
			{
				DI = DiamondItemList[i];
				if (DI.goodsId == NeedSelectGoodData.goodsID)
				{
					SetGoodBannerUI(DI);
					NeedSelectGoodData = null;
					trans = DI.GetComponent<RectTransform>();
					break;
				}
			}
			if (trans != null)
			{
				// A row lower than y -400 pushes the content up so it comes into view. Example: y
				// -600 gives |-600 - 55 + 400| = 255, which is added to the content's y.
				float lastPos = trans.localPosition.y;
				if (lastPos < -400)
				{
					lastPos = Mathf.Abs(lastPos - 55 + 400);
					Vector3 v3 = Content_Item.transform.localPosition;
					v3.y = v3.y + lastPos;
					Content_Item.transform.localPosition = v3;
				}
			}
		}
	}
    #region 商品分类栏点击处理

    // STEP 4  页面设置,处理买买页面和卖卖页面

    void SetPage(int type)
    {
	
        // Buy page: re-requests goods for the current small button, else the current big button
        // with small id -1; nothing is sent before a big button is chosen. Sell page: hides the
        // buy page and lets SellPage refresh.
        switch (type)
        {
            case (int)PageState.BUY_PAGE:
                pState = PageState.BUY_PAGE;
                Buypageobj.SetActive(true);
			
                if (null != CurSmallButton)
                {
                    DiamondTradeRequest(1, CurBigButton.ButtonId, CurSmallButton.SmallButtonId, 0);
                }
                else if (null != CurBigButton)
                {
                    DiamondTradeRequest(1, CurBigButton.ButtonId, -1, 0);
                }
			
				Sellpageobj.SetActive(false);
                break;
            case (int)PageState.SELL_PAGE:
                pState = PageState.SELL_PAGE;
                Buypageobj.SetActive(false);
                Sellpageobj.SetActive(true);
				SellPage.Refresh();
                break;
        }
    }
	bool isLockAtCata = false;
	object[] firstBtn;
	//点击Tab后默认选中第一个
	public void OnChangeTAB() 
	{
		// The default click on the first big button is skipped once after LockAtCatalogueBtn.
		if (!isLockAtCata)
		{
			OnClickBigButton(firstBtn);
		}
		isLockAtCata = false;
	}
    // STEP 3
    public void OnClickBigButton(object[] s, SmallButton tempsmall = null, bool localtion = true)
    {
		// s[0] is the BigButton, and a second element only marks a re-select. CurrentBannerIndex 0
		// makes the rebuilt list select and scroll to its first row.
		if (s != null && s[0] != null)
		{
			BigButton btn = s[0] as BigButton;
			CurrentBannerIndex = 0;
			
			// && binds before ||, so this reads (two elements and already current) or
			// SetButtonTween(btn), and in the first case SetButtonTween is not called. For a
			// different button SetButtonTween closes the old one's content, opens this one and
			// returns true.
			if (s.Length == 2 && CurBigButton == btn || SetButtonTween(btn))
			{
				// With small buttons, the given one or else the first is selected and requests its
				// goods. Without them any small selection is cleared and the big button requests
				// with small id -1.
				if (btn.SmallBtnNum > 0)
				{
					if (tempsmall == null)
					{
						SmallButton temp = btn.SmallList[0];
						OnClickSmallButton(temp);
					}
					else
					{
						OnClickSmallButton(tempsmall);
					}
				}
				else
				{
					if (null != CurSmallButton)
					{
						CurSmallButton.SetSeclected(false);
					}
					CurSmallButton = null;
					DiamondTradeRequest(1, btn.ButtonId, -1, 0);
				}
			}
			if (localtion)
			{
				StartCoroutine(locationScroll(s[0] as BigButton));
			}
		}
    }

	/// <summary>
	/// Waits a frame after each step so the resize and layout are applied before positions are
	/// read. The big button is sized 196 wide and 58 plus 50 per small button tall; 3 small buttons
	/// give 208.
	/// </summary>
	IEnumerator locationScroll(BigButton btn)
	{
		ScrollRect scroll = Content.transform.parent.parent.GetComponent<ScrollRect>();
		scroll.StopMovement();
		yield return null;

		RectTransform rectTran = btn.GetComponent<RectTransform>();
		rectTran.sizeDelta = new Vector2(196, 58 + btn.Content.transform.childCount * 50);
		yield return null;
		VerticalLayoutGroup layout = Content.GetComponent<VerticalLayoutGroup>();
		layout.CalculateLayoutInputVertical();
		yield return null;

		float hei = rectTran.sizeDelta.y;
		// If the button's far edge, -pos + hei, lies past 300 + content y, content y becomes -pos
		// + hei - 300. Example: anchored y -500 and height 208 give pos -396 and edge 604; with
		// content y 0, 300 < 604, so content y becomes 304.
		float pos = rectTran.anchoredPosition3D.y + hei / 2;

		RectTransform contentTran = Content.GetComponent<RectTransform>();
		Vector3 contentPos = contentTran.anchoredPosition3D;

		//0防止刚进来时上下滑动，前面jyh加300，此处加300
		if (300 + contentPos.y < -pos + hei)
		{
			contentPos.y = contentPos.y - (300 + contentPos.y - (-pos + hei));
			contentTran.anchoredPosition3D = contentPos;
		}

		scroll.StopMovement();
	}

    // STEP 6
    public void OnClickSmallButton(GameObject btn, object[] s)
    {

        // Both overloads need CurBigButton set, since the request uses its id together with the
        // new small button's id.
        SetSmallBtnSeclected(btn.GetComponent<SmallButton>());
		DiamondTradeRequest(1, CurBigButton.ButtonId, CurSmallButton.SmallButtonId, 0);
    }
	public void OnClickSmallButton(SmallButton temp)
	{
		SetSmallBtnSeclected(temp);
		DiamondTradeRequest(1, CurBigButton.ButtonId, CurSmallButton.SmallButtonId,0);
	}
    // STEP 11
    public void OnClickGoodBanner(GameObject btn, object[] s)
    {
        // CurrentBannerIndex follows the clicked row so SetReturnNeedSelected can restore it after
        // an in-place refresh.
        if (s != null && s[0] != null)
        {
            DiamondItem DI = s[0] as DiamondItem;
            CurrentBannerIndex = DI.DataIndex;
            
           SetGoodBannerUI(DI);
        }
    }
	public void OnClickGoodsIcon(GameObject sender, object[] s)
	{
		// Builds GoodsData from the goods id with fixed remaining arguments for the tips view,
		// pushes the tips context, then selects the row as a banner click would.
		DiamondItem DI = s[0] as DiamondItem;
		GoodsData goodsData = GameGlobal.GetDummyGoodsDataMu (DI.goodsId, 0, 0, 0, 0, 0, 0, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00",0);
		UISystem.Push (new TipsContext (new TipsData (goodsData, TipsSender.TradeBank)), false);
		object[] objs = new object[1] { DI };
		OnClickGoodBanner (DI.gameObject, objs);
	}
	public void OnClickGoodsIcon()
	{
		
	}

	/// <summary>
	/// List index of the big button AddButton opens first; LockAtCatalogueBtn sets it to id minus
	/// 1.
	/// </summary>
	private int showBigBtnIndex = 0;//显示某个大按钮
    private void SetGoodBannerUI(DiamondItem DI)
    {
		// Reads the good through DI.DataIndex, so that index must be a valid position in
		// DMDataList. The label shows the sum of both GetGoodsAllNumByID calls, then the selected
		// look moves from the old row to this one.
		int bagnum = GlobalMethod.GetGoodsAllNumByID(DMDataList[DI.DataIndex].goodsID, true);
        int warenum = GlobalMethod.GetGoodsAllNumByID(DMDataList[DI.DataIndex].goodsID, false);
        int sumnum = bagnum + warenum;
        CurGoodOwnedNum.text = string.Format(GameGlobal.GetLang("当前拥有该物品{0}个"), sumnum);

        if (null != CurGoodButton)
        {
            CurGoodButton.SelectStat = false;
        }


		CurGoodButton = DI;
        CurGoodButton.SelectStat = true;
    }
	private void SetTaskUIStat(bool show)
    {
		// Needs CurGoodButton set, which SetGoodBannerUI does right before the only call.
		CurGoodButton.TaskUIStat = show;
    }

    private bool SetButtonTween(BigButton temp)
    {
        // BtnOnClick runs on every click. With no current button this one becomes current and open
        // and true is returned; a different button swaps in after the old one's content is hidden.
        temp.BtnOnClick();
        if (null == CurBigButton)
        {
            CurBigButton = temp;
            CurBigButton.ToggleState = true;
            return true;
        }
        else if (CurBigButton.ButtonId == temp.ButtonId)
        {
            CurBigButton.ToggleState = true;
            return !CurBigButton.ToggleState;
        }
        else
        {
            CurBigButton.SetContent(false);
            CurBigButton.ToggleState = false;
            CurBigButton = temp;
            CurBigButton.ToggleState = true;
            CurBigButton.SetContent(true);
            return true;
        }
    }
    private void SetSmallBtnSeclected(SmallButton temp)
    {
        // Deselects the previous small button before the new one becomes current, so only one
        // shows as selected.
        if (null != CurSmallButton)
        {
            CurSmallButton.SetSeclected(false);
        }

        CurSmallButton = temp;
        CurSmallButton.SetSeclected(true);
    }
    

    
    #endregion

    #region 买卖商品ui

    private void SetGoodUi(DiamondItem di, DiamondMarketData dmd,int index)
    {
        // The old sprite is cleared before the async load so a reused row shows no stale icon. A
        // non-negative floatingRate picks IconBG_SArrow, a negative one IconBG_SArrow1.
        GoodNode gNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(dmd.goodsID);

		di.Equipicon.sprite = null;
		GlobalMethod.AsynLoadSprite(di.Equipicon, "goods", gNode.IconCode,false);
		di.SetIndex(index);
        if (dmd.floatingRate >= 0)
        {
            di.SetItem(gNode, dmd.price.ToString(), dmd.floatingRate.ToString(), "IconBG_SArrow");
        }
        else
        {
            di.SetItem(gNode, dmd.price.ToString(), dmd.floatingRate.ToString(), "IconBG_SArrow1");
        }

        // The limit label starts hidden. Type 1 shows buyNum when it is 0 or more. Type 2 shows
        // sold out at surplus 0 or less. Type 3 with no surplus shows buyNum when it is 0 or more
        // and sold out when buyNum is 0 or negative.
        di.SetXiangou(false, "0");

        if (dmd.goodsType == 1)
        {
            if (dmd.buyNum >= 0)
            {
                di.SetXiangou(true, dmd.buyNum.ToString());
            }
            else
            {
                di.SetXiangou(false, "0");
            }
        }
        else if (dmd.goodsType == 2)
        {
            if (dmd.surplus <= 0)
            {
                di.SetXiangou(false, "0");
                di.SetSellOut(0);
            }
            else
            {
                di.SetXiangou(false, "0");
            }
        }
        else if (dmd.goodsType == 3)
        {
            if (dmd.surplus <= 0)
            {
				if (dmd.buyNum > 0)
				{
					di.SetXiangou(true, dmd.buyNum.ToString());
				}
				else if(dmd.buyNum == 0)
				{
					di.SetXiangou(true, dmd.buyNum.ToString());
					di.SetSellOut(0);
				}
				else
				{
					di.SetXiangou(false, "0");
					di.SetSellOut(0);
				}

            }
            else
            {
                di.SetXiangou(false, "0"); 
            }
        }
    }

    private void SetGoodIcon(int goodsID, DiamondItem DI)
    {
    }
    #endregion

    #region 静态数据读取

    /// <summary>
    /// Reads BigButton entries with index 1, 2, 3 and so on until one is missing, so the indices
    /// must run without gaps; each big button's id is its index.
    /// </summary>
    public void DataManage()
    {
        XElement root = GameGlobal.GetGameResXml("DiamondMarket");
        if (root == null)
        {
            return;
        }
        bool hasMoreButtons = true;
		int index = 0;
        while (hasMoreButtons)
        {
            index++;
            //对比获得一组数据，初始化判断索引
            ButtonData data = new ButtonData();
            List<XElement> childElementList = new List<XElement>();
            //大按钮该值为空
            XElement BigButtonData = null;

            BigButtonData = GameGlobal.GetXElement(root, "DiamondMarket", "BigButton", index.ToString());
            if (BigButtonData == null)
            {
                hasMoreButtons = false;
                break;
            }

            data.buttonId = index;
            data.btnName = GameGlobal.GetXElementAttributeStr(BigButtonData, "BigButtonName", string.Empty);
            childElementList = GameGlobal.GetXElementList(BigButtonData, "*");
            if (childElementList == null)
            {
                // A big button whose child list is null is added to neither ButtonDic nor
                // ButtonList.
                continue;
            }
			int tempC = -3;
            // For each child a Column of -1 means the big button has no small buttons; otherwise
            // the Column is a small button id. A small button is added only when its Column
            // exceeds the highest so far, so children must come in ascending Column order: Columns
            // 1, 1, 2 give small buttons 1 and 2.
            for (int i = 0; i < childElementList.Count; ++i)
            {
                XElement smBD = childElementList[i];
                SmallButtonData smData = new SmallButtonData();
                GoodData goodData = new GoodData();
				//获得小按钮
                tempC = GameGlobal.GetXElementAttributeInt(smBD, "Column", -1);
				//获得道具数据
                goodData = SetGoodData(smBD);
				//绑定大按钮
                goodData.bigButton = index;
				goodData.BigButtonName = GameGlobal.GetXElementAttributeStr(BigButtonData, "BigButtonName", string.Empty);
				//添加道具，无论如何有
                data.dataList.Add(goodData);

                // Since smallBtnNum starts at 0, the first child with a Column other than -1
                // always creates its small button.
                if (i == 0)
                {
                    if (tempC == -1)
                    {
                        data.column = tempC;
						data.smallBtnNum = 0;
                    }
                    else
                    {
                        data.column = 0;
						data.smallBtnNum = tempC;
                        smData = SetSmallButtonData(smBD, tempC);
                        smData.dataList.Add(goodData);
                        data.smallBtnDataList.Add(smData);
                    }
                }
                else
                {
					//当有多个，存在小按钮的大按钮
                    if (tempC == -1)
                    {
                        data.column = tempC;
						data.smallBtnNum = 0;
                    }
                    else
                    {
                        data.column = 0;
						if (data.smallBtnNum < tempC)
						{
							smData = SetSmallButtonData(smBD, tempC);
							data.smallBtnDataList.Add(smData);
							data.smallBtnNum = tempC;
						}
                        smData.dataList.Add(goodData);
                    }

                }
            }
            // The indexer overwrites an entry with the same id, while ButtonList gets the entry
            // regardless.
            ButtonDic[data.buttonId] = data;
            ButtonList.Add(data);
        }
    }

    #region 配置读取，道具、按钮
    // STEP 1,2
    public GoodData SetGoodData(XElement good)
    {
        // A missing numeric attribute becomes -1 and a missing ColumnName an empty string;
        // bigButton and BigButtonName are filled in by DataManage.
        GoodData data = new GoodData();
        data.goodsID = GameGlobal.GetXElementAttributeInt(good, "GoodsID", -1);
        data.columnName = GameGlobal.GetXElementAttributeStr(good, "ColumnName", string.Empty);
        data.goodsType = GameGlobal.GetXElementAttributeInt(good, "GoodsType", -1);
        data.purchaseLinit = GameGlobal.GetXElementAttributeInt(good, "PurchaseLinit", -1);
        data.stock = GameGlobal.GetXElementAttributeInt(good, "Stock", -1);
        data.initialPrice = GameGlobal.GetXElementAttributeInt(good, "InitialPrice", -1);
        data.column = GameGlobal.GetXElementAttributeInt(good, "Column", -1);
        data.canBuy = GameGlobal.GetXElementAttributeInt(good, "CanBuy", -1);
        data.canSell = GameGlobal.GetXElementAttributeInt(good, "CanSell", -1);

        return data;
    }

    public SmallButtonData SetSmallButtonData(XElement smBD, int value)
    {
        // The id comes from the value argument, not the element; the name comes from the child's
        // ColumnName.
        SmallButtonData ss = new SmallButtonData();
        //此处的小按钮id不能只读一个坐着的Column，因为那是道具的Column！！
        ss.sbuttonId = value;
        ss.sbtnName = GameGlobal.GetXElementAttributeStr(smBD, "ColumnName", string.Empty);
        return ss;
    }

    #endregion
    #endregion

    #region 发送、接受服务器

    public void DiamondTradeRequest(int BuyOrSell, int BigButtonId, int SmallButtonId, int GoodsId)
    {
		// Every call in this class passes 1 as BuyOrSell and 0 as GoodsId, and SmallButtonId -1
		// means the whole big button. The response arrives in DiamondTradeReceive through the
		// listener added in Start.
		FUCKID = BigButtonId;
		GameNetworkManager.SpriteMarketGoodsListForDiamondsTrade(BuyOrSell, BigButtonId, SmallButtonId, GoodsId);
    }
	public void DiamondTradeReceive(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
		// The payload is cast with as, so any other payload type gives null and fails at
		// data.diamondMarketData.
		DiamondMarketSaveClientData data = e.protoObj as DiamondMarketSaveClientData;
	       if (pState == PageState.BUY_PAGE)
        {
			GoodItemNum = data.diamondMarketData.Count;
			
			bool resetScrollPosition = false;

			// A non-zero row count equal to the previous one means the rows are refreshed in
			// place; otherwise, including when either list is empty, they are rebuilt. The chosen
			// good is moved to the front here as well.
			if (DMDataList.Count > 0 && data.diamondMarketData.Count > 0)
			{
				resetScrollPosition = GoodItemNum == DMDataList.Count;
			}
            DMDataList.Clear();
            for (int i = 0; i < GoodItemNum; i++)
            {
                DiamondMarketData item = data.diamondMarketData[i];
                if (item.goodsID == JiaoYiSuoView.selectItemID)
                {
                    DMDataList.Insert(0, item);
                }
                else
                {
                    DMDataList.Add(item);
                }
            }

	        if (!resetScrollPosition)
	        {
	            AddGoodItem();
	        }
	        else
	        {
	            refreshList();
	        }
        }
        else if (pState == PageState.SELL_PAGE)
        {
			// Each received entry replaces or adds the price data for its goodsID in
			// SellPage.CurDmdDict; entries not received stay as they were.
			GoodItemNum = data.diamondMarketData.Count;
			for (int i = 0; i < GoodItemNum; i++)
            {
                DiamondMarketData item = data.diamondMarketData[i];
                if (SellPage.CurDmdDict.ContainsKey(item.goodsID))
                {
					SellPage.CurDmdDict[item.goodsID] = item;
                }
                else
                {
					SellPage.CurDmdDict.Add(item.goodsID, item);
                }
            }
			SellPage.RefreshPrice();
        }
    }
	public void DiamondBuyReceive(NetworkEventArgs e)
    {
        // fields[0] must parse as an int or int.Parse throws. Each code maps to a localized hint;
        // -4 opens the not-enough-money view instead, and -4 or an unknown code leaves the message
        // empty, yet Hint is still called.
        int result = int.Parse(e.fields[0]);
        string message = string.Empty;
        switch (result)
        {
            case 0: message = "物品购买成功!"; break;
            case -1: message = "交易不合法"; break;
            case -2: message = "物品价值为0"; break;
            case -3: message = "当前死亡状态不可购买"; break;
            case -4: HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money3); break;
            case -5: message = "背包空间不足，请清理背包"; break;
            case -6: message = "水晶扣除失败，无法购买该件道具"; break;
            case -7: message = "物品价格发生变化，购买失败"; break;
			case -8: message = "您限购次数已用完"; break;
			case -9: message = "您当前购买的道具已经被抢光啦"; break;

        }
		HintMsgView.Hint(GameGlobal.GetLang(message));
        // After a purchase the money display is refreshed and the current category re-requested,
        // so CurBigButton must be set.
        if (result == 0)
        {
			JiaoYiSuo.RefreshMoney();
			
			if (null != CurSmallButton)
            {
                DiamondTradeRequest(1, CurBigButton.ButtonId, CurSmallButton.SmallButtonId, 0);
            }
            else 
            {
                DiamondTradeRequest(1, CurBigButton.ButtonId, -1, 0);
            }
            
        }

    }




    #endregion

}
