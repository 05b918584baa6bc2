/*
 * Drives an equipment search panel for a trade screen. Six drop-down lists (occupation, level
 * band, equipment category, quality colour, concrete goods and attribute) each write one slot of
 * the per-tab selection array mark, and the search button sends the chosen criteria over the
 * network. Awake finds the UI, wires the listeners and loads the config tables once through
 * DataManage, which also seeds the default selections. OnEnable and every list click then go
 * through Refresh, which rebuilds the lists, narrows the trade-goods table in three steps, sends a
 * classify request and updates the labels. A toggle switches between a quality-and-goods search
 * and an attribute search with a minimum value, and requests go through TradeNoticeGoodsUI,
 * TradeGoldUI or the network manager directly, whichever is present.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UIFramework.Core;

public class EquipSearchPage : MonoBehaviour
{
	/// <summary>
	/// Owner page that receives the classify and sell requests. Awake fills it from the parent
	/// object's TradeGoldUI only when nothing was assigned before Awake ran.
	/// </summary>
	[HideInInspector]
	public TradeGoldUI BuyPageUI; //界面
	private GameObject BuyPage;
	/// <summary>
	/// Last drop-down the user opened. The filter-button listeners set it and pass it straight to
	/// SetActive.
	/// </summary>
	[HideInInspector]
	public ButtonState BState;
	/// <summary>
	/// When this is set, searches go to this notice UI instead of BuyPageUI or the network manager,
	/// and its UIState is switched to SHOW_ITEM.
	/// </summary>
	[HideInInspector]
	public TradeNoticeGoodsUI TradeNotice;
	private Button BTN_Od;
	private Button BTN_Level;
	private Button BTN_BigClass;
	private Button BTN_Color;
	private Button BTN_Equip;
	private Button BTN_Attribute;
	private Button BTN_Od_Arrow;
	private Button BTN_Level_Arrow;
	private Button BTN_BigClass_Arrow;
	private Button BTN_Color_Arrow;
	private Button BTN_Equip_Arrow;
	private Button BTN_Attribute_Arrow;
	private Button BTN_CiTiao1;
	private Button BTN_CiTiao2;
	private GameObject IMG_CiTiao1;
	private GameObject IMG_CiTiao2;
	private Text Label_Odcco;
	private Text Label_Level;
	private Text Label_BigClass;
	private Text Label_Color;
	private Text Label_Equip;
	private Text Label_Attribute;
	private Text Label_AttributeValue;
	private Text Label_AttributeValue2;
	private InputField InputNum;
    /// <summary>
    /// Label colours for quality and goods, computed in InitLabel and SetEquipLabel from hex
    /// strings. InitGrayLabel restores them when quality mode is turned back on; before the first
    /// Refresh they hold the default Color.
    /// </summary>
    private Color Cash_Color1;
    private Color Cash_Color2;
	private GameObject Panel_OD;
	private GameObject Panel_Level;
	private GameObject Panel_BigClass;
	private GameObject Panel_Color;
	private GameObject Panel_Equip;
	private GameObject Panel_Equip2;
	private GameObject Panel_Attribute;
	private GameObject Content_Odcc;
	private GameObject Content_Level;
	private GameObject Content_BigClass;
	private GameObject Content_Color;
	private GameObject Content_Equip;
	private GameObject Content_Equip2;
	private GameObject Content_Attribute;
	/// <summary>
	/// Authored local positions of the resizable panels, read once in Awake. Each resize offsets
	/// from these values, so repeated rebuilds do not stack their shifts.
	/// </summary>
	private Vector3 Panel_Color_Pos;
	private Vector3 Panel_Equip_Pos;
	private Vector3 Panel_Equip_Pos2;
	/// <summary>
	/// Anchor under which the number keyboard is spawned.
	/// </summary>
	private GameObject KeyBordPoint;

	// 这几个按钮，用来控制取消
	private SearchItemCell CurOdccButton;
	/// <summary>
	/// Each of these holds the highlighted cell of its list. The list rebuild sets it when a cell's
	/// id equals the matching mark slot, and it stays null if no cell matched; a click handler only
	/// moves the highlight when a cell is already held.
	/// </summary>
	private SearchItemCell CurLevelButton;
	private SearchItemCell CurBigButton;
	private SearchItemCell CurColorButton;
	private SearchItemCell CurEquipButton;
    private SearchItemCell CurAttributeButton;

    /// <summary>
    /// One-shot flags for Refresh. The first Refresh with initType 1, or the first with initType 2,
    /// overrides the colour slot; later calls leave it alone.
    /// </summary>
    private bool _initPage1 = false;
    private bool _initPage2 = false;


	// 按钮显示，按钮要不要刷新
	[HideInInspector]
	public ButtonUpdateState OD_UPDate;
	[HideInInspector]
	public ButtonUpdateState Level_UPDate;
	[HideInInspector]
	public ButtonUpdateState BigClass_UPDate;
	[HideInInspector]
	public ButtonUpdateState SmallClass_UPDate;
	[HideInInspector]
	public ButtonUpdateState Color_UPDate;
	/// <summary>
	/// Of these flags, only Equip_UPDate is read in this class. SetEquipLabel keeps the user-picked
	/// goods id while it is UPDATE and otherwise replaces mark[4] with the first filtered match.
	/// </summary>
	[HideInInspector]
	public ButtonUpdateState Equip_UPDate;
    [HideInInspector]
    public ButtonUpdateState Attribute_UPDate;

	// 搜索按钮
	private Button SearchButton;

	// 有没有搜出东西
	private bool IsSecleced = false;
    /// <summary>
    /// Set by the goods-list builders. It is true when more than five goods were added, which
    /// places them in the two-column Content_Equip2, and SetActive then shows Panel_Equip2 instead
    /// of Panel_Equip.
    /// </summary>
    private bool NeedDouble = false;

    [HideInInspector]
	public int BigClassSecleted = 0;
	private int ColorNum;
	private int ColorLabel;

	/// <summary>
	/// Holds the rows returned for the selected occupation. The numbered lists below are successive
	/// narrowings of it, and each is cleared and refilled on every filter pass.
	/// </summary>
	[HideInInspector]
    public List<ConfigTradeGoodsData.TradeGoodsData> TradeMatchList = new List<ConfigTradeGoodsData.TradeGoodsData>(); //主匹配列表
    [HideInInspector]
    private List<ConfigTradeGoodsData.TradeGoodsData> TradeMatchList1 = new List<ConfigTradeGoodsData.TradeGoodsData>();//第一次匹配列表
    [HideInInspector]
    private List<ConfigTradeGoodsData.TradeGoodsData> TradeMatchList2 = new List<ConfigTradeGoodsData.TradeGoodsData>();//第二次匹配列表
    [HideInInspector]
    private List<ConfigTradeGoodsData.TradeGoodsData> TradeMatchList3 = new List<ConfigTradeGoodsData.TradeGoodsData>();//第三次匹配列表
    [HideInInspector]
    private List<ConfigTradeGoodsData.TradeGoodsData> TradeMatchList4 = new List<ConfigTradeGoodsData.TradeGoodsData>();//第四次匹配列表
    [HideInInspector]
    private List<ConfigTradeGoodsData.TradeGoodsData> TradeMatchList5 = new List<ConfigTradeGoodsData.TradeGoodsData>();//装备匹配列表
	private List<OccupationData> ODList = new List<OccupationData>();//职业列表
	private List<LevelData> LDList = new List<LevelData>();//等级列表
	private List<BigClassData> BDList = new List<BigClassData>();//装备大类列表
	private List<SmaClassData> SDList = new List<SmaClassData>();//装备小类列表
    private List<ColorData> CDList = new List<ColorData>();//分类颜色列表
    private List<AttributeData> ATList = new List<AttributeData>();//属性列表
    private GameObject SearchItem2;
	/// <summary>
	/// Background objects of the six drop-down panels. Each one is shown together with its panel,
	/// and a click on any of them closes all panels.
	/// </summary>
	private GameObject[] Closeobj = new GameObject[6];
	/// <summary>
	/// Default selection template filled by DataManage. The slots are 0 occupation, 1 level band, 2
	/// category equipId, 3 colour index, 4 goods id and 5 attribute id; slot 4 stays 0 there.
	/// </summary>
	private int[] m_mark = new int[6];

	private int[] colorMark = new int[]{ -1, -1, -1, -1, -1 };
	Dictionary<int, int[]> propTabDict = new Dictionary<int, int[]>();
	/// <summary>
	/// Returns the selection array of the current PropTab2. The first read for a tab copies m_mark
	/// into a new array stored in propTabDict, so each tab keeps its own picks. For example, after
	/// choosing a level on tab 1, switching PropTab2 to 2 gives a fresh copy of the defaults, and
	/// returning to 1 gives back the earlier level. Tabs created before a later change to m_mark
	/// keep their older copy.
	/// </summary>
	private int[] mark
	{
		get
		{
			if (!propTabDict.ContainsKey(PropTab2))
			{
				int[] temp = new int[6];
				m_mark.CopyTo(temp, 0);
				propTabDict.Add(PropTab2, temp);
			}
			return propTabDict[PropTab2];
		}
	}

	/// <summary>
	/// Selects which mark array is used and which PropTab2 column trade rows must match in GetItem.
	/// It is also sent in requests, minus one for the goods-id searches. When it is 1, colour rows
	/// whose mark is 2 are hidden.
	/// </summary>
	[HideInInspector]
	public int PropTab2 = 1;

	// 属性值
	private int AttributeValue = 2;
	private int MixAttributeValue = 2;
	private int MaxAttributeValue = 12;
    
    private String cname = string.Empty;
    private bool SmallClass = true;
    private bool ColorClass = true;
    private bool EquipClass = true;
    /// <summary>
    /// When true, the quality and goods drop-downs work and a search sends goods id and colour.
    /// When false, only the attribute drop-down and the number keyboard work, and a search sends
    /// the attribute id and AttributeValue.
    /// </summary>
    private bool ShowColorSelect = true;

	void Awake()
    { 
        // The cell template is loaded once and kept inactive. Every list cell is an activated
        // clone of it.
        SearchItem2 = UIManager.Instance.LoadUiGameObject("View/SearchItem2", transform);
        SearchItem2.SetActive(false);
		Content_Odcc = transform.Find("Panel/Panel01/Scroll View/Viewport/Content").gameObject;
		Content_Level = transform.Find("Panel/Panel02/Scroll View/Viewport/Content").gameObject;
		Content_BigClass = transform.Find("Panel/Panel03/Scroll View/Viewport/Content").gameObject;
		Content_Color = transform.Find("Panel/Panel04/Scroll View/Viewport/Content").gameObject;
		Content_Equip = transform.Find("Panel/Panel05/Scroll View/Viewport/Content").gameObject;
		Content_Equip2 = transform.Find("Panel/Panel05/Scroll View2/Viewport/Content").gameObject;
		Content_Attribute = transform.Find("Panel/Panel06/Scroll View/Viewport/Content").gameObject;

		// 筛选按钮
		BTN_Od = transform.Find ("BtnContiner/btn1/Button").GetComponent<Button> ();
		BTN_Level = transform.Find ("BtnContiner/btn2/Button").GetComponent<Button> ();
		BTN_BigClass = transform.Find ("BtnContiner/btn3/Button").GetComponent<Button> ();
		BTN_Color = transform.Find ("BtnContiner/btn4/Button").GetComponent<Button> ();
		BTN_Equip = transform.Find ("BtnContiner/btn5/Button").GetComponent<Button> ();
        BTN_Attribute = transform.Find("BtnContiner/btn6/Button").GetComponent<Button>();

        BTN_Od_Arrow = transform.Find("BtnContiner/btn1/Button1").GetComponent<Button>();
        BTN_Level_Arrow = transform.Find("BtnContiner/btn2/Button1").GetComponent<Button>();
        BTN_BigClass_Arrow = transform.Find("BtnContiner/btn3/Button1").GetComponent<Button>();
        BTN_Color_Arrow = transform.Find("BtnContiner/btn4/Button1").GetComponent<Button>();
        BTN_Equip_Arrow = transform.Find("BtnContiner/btn5/Button1").GetComponent<Button>();
        BTN_Attribute_Arrow = transform.Find("BtnContiner/btn6/Button1").GetComponent<Button>();

        BTN_CiTiao1 = transform.Find("BtnContiner/btn4/gou").GetComponent<Button>();
        BTN_CiTiao2 = transform.Find("BtnContiner/btn6/gou").GetComponent<Button>();
        IMG_CiTiao1 = transform.Find("BtnContiner/btn4/gou/gouxuan").gameObject;
        IMG_CiTiao2 = transform.Find("BtnContiner/btn6/gou/gouxuan").gameObject;

		// 搜索按钮
		SearchButton = transform.Find("SearchBtn").GetComponent<Button> ();

		Label_Odcco = transform.Find ("BtnContiner/btn1/dec").GetComponent<Text>();
		Label_Level = transform.Find ("BtnContiner/btn2/dec").GetComponent<Text>();
		Label_BigClass = transform.Find ("BtnContiner/btn3/dec").GetComponent<Text>();
		Label_Color = transform.Find ("BtnContiner/btn4/dec").GetComponent<Text>();
		Label_Equip = transform.Find ("BtnContiner/btn5/dec").GetComponent<Text>();
        Label_Attribute = transform.Find("BtnContiner/btn6/dec").GetComponent<Text>();
        Label_AttributeValue = transform.Find("BtnContiner/btn7/dec").GetComponent<Text>();
        Label_AttributeValue2 = transform.Find("BtnContiner/btn7/dec2").GetComponent<Text>();

        InputNum = transform.Find("BtnContiner/btn7/Input").GetComponent<InputField>();
        KeyBordPoint = transform.Find("KeyBordPoint").gameObject;

        Panel_OD = transform.Find("Panel/Panel01/Scroll View").gameObject;
        Panel_Level = transform.Find("Panel/Panel02/Scroll View").gameObject;
        Panel_BigClass = transform.Find("Panel/Panel03/Scroll View").gameObject;
        Panel_Color = transform.Find("Panel/Panel04/Scroll View").gameObject;
        Panel_Equip = transform.Find("Panel/Panel05/Scroll View").gameObject;
        Panel_Equip2 = transform.Find("Panel/Panel05/Scroll View2").gameObject;
        Panel_Attribute = transform.Find("Panel/Panel06/Scroll View").gameObject;

		// Captured here, before any resize, because the list builders compute new positions
		// relative to these values.
		Panel_Color_Pos = Panel_Color.transform.localPosition;
		Panel_Equip_Pos = Panel_Equip.transform.localPosition;
		Panel_Equip_Pos2 = Panel_Equip2.transform.localPosition;

		// 关闭按钮
		Closeobj[0] = transform.Find ("Panel/Panel01/bg").gameObject;
		Closeobj[1] = transform.Find ("Panel/Panel02/bg").gameObject;
		Closeobj[2] = transform.Find ("Panel/Panel03/bg").gameObject;
		Closeobj[3] = transform.Find ("Panel/Panel04/bg").gameObject;
		Closeobj[4] = transform.Find ("Panel/Panel05/bg").gameObject;
		Closeobj[5] = transform.Find ("Panel/Panel06/bg").gameObject;

		BuyPage = transform.parent.gameObject;
		// The page expects to sit directly under the object that carries TradeGoldUI.
		if (null == BuyPageUI)
		{
			BuyPageUI = BuyPage.GetComponent<TradeGoldUI>();
		}
        
		//职业按钮
		BTN_Od.onClick.AddListener (() => {
			BState = ButtonState.ODCCUPATION;
			SetActive (BState);
		});
		// 等级按钮
		BTN_Level.onClick.AddListener (()=>{
			BState = ButtonState.LEVEL;
			SetActive (BState);
		});
		// 道具按钮
		BTN_BigClass.onClick.AddListener (() => {
			BState = ButtonState.BIGCLASS;
			SetActive (BState);
		});
		// 品质按钮
		BTN_Color.onClick.AddListener (() => {
            // The quality and goods lists open only in quality mode, and the attribute list only
            // in attribute mode, so clicks on the greyed controls do nothing.
            if (ShowColorSelect)
            {
                BState = ButtonState.COLOR;
                SetActive(BState);
            }
		});
		// 有装备按钮
		BTN_Equip.onClick.AddListener (() => {
            if (ShowColorSelect)
            {
                BState = ButtonState.EQUIP;
                SetActive(BState);
            }
		});
        // 属性按钮
		BTN_Attribute.onClick.AddListener(() => {
            if (!ShowColorSelect)
            {
                BState = ButtonState.Attribute;
                SetActive(BState);
            }
		});

		//品质按钮选中
        BTN_CiTiao1.onClick.AddListener(() =>
        {
            // Switching mode only flips the flag, recolours the controls and swaps the tick
            // images. The selections stored in mark are left unchanged.
            ShowColorSelect = true;
            InitGrayLabel();
            IMG_CiTiao1.SetActive(true);
            IMG_CiTiao2.SetActive(false);
        });
		//词条按钮选中
        BTN_CiTiao2.onClick.AddListener(()=>
        {
            ShowColorSelect = false;
            InitGrayLabel();
            IMG_CiTiao1.SetActive(false);
            IMG_CiTiao2.SetActive(true);
        });
		// 搜索按钮
		SearchButton.onClick.AddListener(()=>{
			OtherPlayerSellingGoodsRequest();
		});
		//关闭按钮
        for (int i = 0; i < Closeobj.Length; i++)
        {
            // Every panel background closes all panels; the GameObject argument is not used.
            EventTriggerListener.Get(Closeobj[i].gameObject).onClick = (GameObject g) =>
            {
                OnClickCloseBtn(null);
            };

        }
        // This call runs before InitLabel has filled Cash_Color1 and Cash_Color2. The quality and
        // goods labels get their proper colours only when the first Refresh recolours them.
        ShowColorSelect = true;
        InitGrayLabel();

        AttributeValue = MixAttributeValue;

        // DataManage must finish before the first Refresh in OnEnable. mark copies m_mark on its
        // first read, and the list builders read the data lists.
        DataManage ();
        LanguagesManager.Instance.SetTextsInChildren(transform);
	}



    /// <summary>
    /// Greys out the controls of the inactive mode. In quality mode the quality and goods labels
    /// take their cached colours, the attribute labels turn grey, and the attribute arrow drops to
    /// alpha 0.2 while the other two arrows are fully opaque; attribute mode reverses this. Only
    /// the arrows' alpha changes and their RGB is kept. A UI click sound plays on every call.
    /// </summary>
    private void InitGrayLabel()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        if (ShowColorSelect)
        {
            Label_Color.color = Cash_Color1;
            Label_Equip.color = Cash_Color2;

            Label_Attribute.color = Color.grey;
            Label_AttributeValue.color = Color.grey;
            Label_AttributeValue2.color = Color.grey;

            Color BtnOldColor = BTN_Color_Arrow.image.color;
            BTN_Color_Arrow.image.color = new Color(BtnOldColor.r, BtnOldColor.g, BtnOldColor.b, 1);

            Color BtnOldColor1 = BTN_Equip_Arrow.image.color;
            BTN_Equip_Arrow.image.color = new Color(BtnOldColor1.r, BtnOldColor1.g, BtnOldColor1.b, 1);

            Color BtnOldColor2 = BTN_Attribute_Arrow.image.color;
            BTN_Attribute_Arrow.image.color = new Color(BtnOldColor2.r, BtnOldColor2.g, BtnOldColor2.b, 0.2f);
        }
        else
        {
            Label_Color.color = Color.grey;
            Label_Equip.color = Color.grey;

            Label_Attribute.color = Color.white;
            Label_AttributeValue.color = Color.white;
            Label_AttributeValue2.color = Color.white;

            Color BtnOldColor = BTN_Color_Arrow.image.color;
            BTN_Color_Arrow.image.color = new Color(BtnOldColor.r, BtnOldColor.g, BtnOldColor.b, 0.2f);

            Color BtnOldColor1 = BTN_Equip_Arrow.image.color;
            BTN_Equip_Arrow.image.color = new Color(BtnOldColor1.r, BtnOldColor1.g, BtnOldColor1.b, 0.2f);

            Color BtnOldColor2 = BTN_Attribute_Arrow.image.color;
            BTN_Attribute_Arrow.image.color = new Color(BtnOldColor2.r, BtnOldColor2.g, BtnOldColor2.b, 1);
        }
    }

    void Start()
    {
        // A click on the input field opens the custom number keyboard instead of typing.
        EventTriggerListener.Get(InputNum.gameObject).onClick = OnClickNumInPutBtn;
    }

    /// <summary>
    /// 数字键盘
    /// </summary>
    /// <param name="go"></param>
    public void OnClickNumInPutBtn(GameObject go)
    {
        // The keyboard is offered only in attribute mode; in quality mode the click does nothing.
        if (!ShowColorSelect)
        {
            NumberKeyboardUI keyboardUI = UIUtility.AddNumberKeyboard(KeyBordPoint.transform);
            keyboardUI.OpenKeyboardUI(MixAttributeValue, MaxAttributeValue, (i) =>
            {
                // A value above the maximum first puts the maximum on the label. NumValue then
                // clamps the stored value and writes the label again.
                if (i > MaxAttributeValue)
                {
                    Label_AttributeValue.text = MaxAttributeValue.ToString();
                }

                NumValue(i);
            }, Label_AttributeValue);
        }
    }
    /// <summary>
    /// Clamps the keyed value to 2..12 and shows a hint when it has to clamp. For example, 15 gives
    /// a hint and AttributeValue 12, 1 gives a hint and 2, and 7 stays 7. The label always ends up
    /// showing the stored value.
    /// </summary>
    private void NumValue(int value)
    {
        if (value < MixAttributeValue)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("最小输入值为2"));
            AttributeValue = MixAttributeValue;
        }
        else if (value > MaxAttributeValue)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("最大输入值为12"));
            AttributeValue = MaxAttributeValue;
        }
        else
        {
            AttributeValue = value;
        }
        Label_AttributeValue.text = AttributeValue.ToString();

    }

    /// <summary>
    /// Runs after Awake on the first enable, so the data lists and m_mark are ready. Each re-enable
    /// repeats the full rebuild and the classify request.
    /// </summary>
    void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
	public void Refresh(int initType = 1)
    {
        // Each flag fires once per component lifetime, for whichever PropTab2 is current at that
        // call. The first Refresh(1) forces the colour slot to 4 and the first Refresh(2) forces
        // it to 5; later calls keep the user's colour.
        if (initType == 1 && !_initPage1)
        {
            mark[3] = 4;
            _initPage1 = true;
        }
        else if(initType == 2 && !_initPage2)
        {
            mark[3] = 5;
            _initPage2 = true;
        }

		// Order matters here. AddButton refills the filtered lists that SetEquipLabel reads, and
		// InitLabel and SetEquipLabel compute the cached colours that InitGrayLabel then applies.
		AddButton ();
		InitLabel ();
		SetEquipLabel ();
        InitGrayLabel();
	}

   

	//跨服交易界面刷新
    public void RefreshSellingPage(bool temp)
    {
        // The flag is not used. The goods list is rebuilt from BuyPageUI.CatalogueList.
        AddEquipButtonfromServer();
    }

    /// <summary>
    /// 数据管理
    /// </summary>
    public void DataManage()
    {
        // The lists are emptied before refilling so repeated calls do not duplicate rows. ODList
        // is then set to the list returned by the occupation config instead of being filled.
        if (null != ODList) { ODList.Clear(); }
        if (null != LDList) { LDList.Clear(); }
        if (null != BDList) { BDList.Clear(); }
        if (null != SDList) { SDList.Clear(); }
        if (null != CDList) { CDList.Clear(); }
        if (null != ATList) { ATList.Clear(); }

        List<OccupationData> ODxml = DataTableManager.Get<ConfigOccupation>().GetDataList();
        ODList = ODxml;
        
        List<LevelScreenData> LDxml = DataTableManager.Get<ConfigLevelScreen>().GetDataList();
        for (int i = 0; i < LDxml.Count; i++)
        {
            LevelData LD = new LevelData();
            // Level rows get their position as id. level is the key compared with mark[1] and with
            // trade rows' EquipLevel, and minlevel/maxlevel form the band shown as "{min}~{max}".
            LD.id = i;
            LD.level = LDxml[i].level;
            LD.minlevel = LDxml[i].minlevel;
            LD.maxlevel = LDxml[i].maxLevel;
            LDList.Add(LD);
        }

        List<EquipCategoryData> BDxml = DataTableManager.Get<ConfigEquipCategory>().GetDataList();
        for (int i = 0; i < BDxml.Count; i++)
        {
            BigClassData BD = new BigClassData();
            BD.id = i;
            BD.equipId = BDxml[i].equip;
            BD.goodsname = TeldeRia.Common.Data.GameGlobal.GetLang(BDxml[i].goodsname);
            BDList.Add(BD);
        }

        List<EquipSubCategoryData> SDxml = DataTableManager.Get<ConfigEquipSubCategory>().GetDataList();
        for (int i = 0; i < SDxml.Count; i++)
        {
            SmaClassData SD = new SmaClassData();
            SD.ToOccupation = SDxml[i].Conetction;
            SD.id = i;
			SD.EquipType2 = SDxml[i].equipType2;
            SD.goodsname = TeldeRia.Common.Data.GameGlobal.GetLang(SDxml[i].goodsname);
            SD.Conetction = SDxml[i].Conetction;
            SDList.Add(SD);
        }

        List<EquipQualityData> CDxml = DataTableManager.Get<ConfigEquipQuality>().GetDataList();
        for (int i = 0; i < CDxml.Count; i++)
        {
            ColorData CD = new ColorData();
            // Colour rows use the config id as index, which is compared with mark[3] and
            // EquipColour. colorValue is a hex string parsed in InitLabel, and mark carries
            // ColumnName for the filter in AddColorButton.
            CD.index = CDxml[i].id;
            CD.colorName = TeldeRia.Common.Data.GameGlobal.GetLang(CDxml[i].name);
            CD.colorValue = CDxml[i].color;
            CD.mark = CDxml[i].ColumnName;
            CDList.Add(CD);
        }

        List<ConfigEquipAttributeData> ATxml = DataTableManager.Get<ConfigEquipAttributeCategory>().GetDataList();
        for (int i = 0; i < ATxml.Count; i++)
        {
            AttributeData AT = new AttributeData();
            AT.id = ATxml[i].ID;
            AT.attibutename = ATxml[i].EquipAgileName;
            ATList.Add(AT);
        }

        // 职业
        m_mark[0] = TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.roleData.Occupation;

        // Picks the first band that contains the player's level. If no band contains it, NeedNum
        // stays 0 and the first band is used; for example, with bands 1~10 and 11~20, level 15
        // gives index 1.
        int ChaLevel = TeldeRia.Common.Data.GameGlobal.Data.roleData.Level;
        int NeedNum = 0;
        for (int i = 0; i < LDList.Count; i++)
        {
            if (ChaLevel >= LDList[i].minlevel && ChaLevel <= LDList[i].maxlevel)
            {
                NeedNum = i;
                break;
            }
        }
        m_mark[1] = LDList[NeedNum].level;
        // The default category is the eighth row's equipId and the default colour is the fifth
        // row's index. The tables therefore need at least eight and five rows, and the level and
        // attribute tables at least one, or these index reads throw.
        m_mark[2] = BDList[7].equipId;
        m_mark[3] = CDList[4].index;
        m_mark[5] = ATList[0].id;

        ColorLabel = CDList[4].index;
    }

    /// <summary>
    /// 添加按钮
    /// </summary>
    public void AddButton()
    {
		// Rebuilds every list except the goods list and re-runs the three filter steps. It then
		// sends a classify request with page 1, the current tab, category, occupation, level band
		// and colour: through BuyPageUI when present, otherwise directly with isNotice 1.
		AddODButton ();
        AddLVButton();
        AddBigButton();
		GetItem ();
        GetColorClassItem();
        GetEquipClassItem();
        AddColorButton();
        AddAttrButton();
		
       if (null != BuyPageUI)
       {
           BuyPageUI.PlayerClassifyGoodsRequest(1, PropTab2, mark[2], mark[0], mark[1], mark[3]);
       }
       else
       {
           PlayerClassifyGoodsRequest(1, PropTab2, mark[2], mark[0], mark[1], mark[3], 1);
       }      
    }

	// 发查询物品消息
    public void PlayerClassifyGoodsRequest(int propButton1, int propButton2, int equipType1, int occupation, int levelType, int colour, int isNotice)
    {
        // Shows the network-waiting indicator before the request is sent; the arguments are passed
        // through as given.
        HintMsgView.ShowNetWaiting(30, 1);
        GameNetworkManager.SpritePlayerClassissfyGoodData(propButton1, propButton2, equipType1, occupation, levelType, colour, isNotice);
    }

	public void AddODButton()
	{
        // The scan includes Content itself, which is kept by its name, and by default returns only
        // active objects. Destroy is deferred to the end of the frame, so old cells still exist
        // while the new ones are added.
        Transform[] oldButtonsObject = this.Content_Odcc.GetComponentsInChildren<Transform>();
        if (oldButtonsObject != null)
        {
            for (int i = oldButtonsObject.Length - 1; i >= 0; i--)
            {
                if (!oldButtonsObject[i].gameObject.name.Equals("Content")) GameObject.Destroy(oldButtonsObject[i].gameObject);
            }
        }

        for (int i = 0; i < ODList.Count; i++)
        {
            SearchItemCell CI = GameObject.Instantiate(SearchItem2).GetComponent<SearchItemCell>();
            CI.gameObject.SetActive(true);
            cname = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang(ODList[i].goodsname));
            CI.SetData(cname, 0, ODList[i].ToOccupation, 1);
            object[] os = { CI };
            // The lambda captures this iteration's CI, so each cell hands itself to the handler.
            CI.GetComponent<Button>().onClick.AddListener(() => OnClickODBtn(CI.gameObject, os));
            if (ODList[i].ToOccupation == mark[0])
            {
                CI.SetSeclected(true);
                CurOdccButton = CI;
            }
            CI.transform.SetParent(this.Content_Odcc.transform);
            CI.transform.localPosition = Vector3.zero;
            CI.transform.localScale = Vector3.one;
        }
        // Scrolls the list back to its start.
        this.Content_Odcc.transform.localPosition = Vector2.zero;
	}

	public void AddLVButton()
	{
        Transform[] oldButtonsObject = this.Content_Level.GetComponentsInChildren<Transform>();
        if (oldButtonsObject != null)
        {
            for (int i = oldButtonsObject.Length - 1; i >= 0; i--)
            {
                if (!oldButtonsObject[i].gameObject.name.Equals("Content")) GameObject.Destroy(oldButtonsObject[i].gameObject);
            }
        }

        for (int i = 0; i < LDList.Count; i++)
        {
            SearchItemCell CI = GameObject.Instantiate(SearchItem2).GetComponent<SearchItemCell>();
            CI.gameObject.SetActive(true);
            // Builds the band label from the translated "{0}~{1}级" pattern, for example min 11 and
            // max 20 give "11~20级".
            cname = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("{0}~{1}级"), LDList[i].minlevel, LDList[i].maxlevel);
            CI.SetData(cname, 0, LDList[i].level, 1);
            object[] os = { CI };
            CI.GetComponent<Button>().onClick.AddListener(() => OnClickLVBtn(CI.gameObject, os));
            if (LDList[i].level == mark[1])
            {
                CI.SetSeclected(true);
                CurLevelButton = CI;
            }
            CI.transform.SetParent(this.Content_Level.transform);
            CI.transform.localPosition = Vector3.zero;
            CI.transform.localScale = Vector3.one;
        }
        this.Content_Level.transform.localPosition = Vector2.zero;
	}

	public void AddBigButton()
	{
        Transform[] oldButtonsObject = this.Content_BigClass.GetComponentsInChildren<Transform>();
        if (oldButtonsObject != null)
        {
            for (int i = oldButtonsObject.Length - 1; i >= 0; i--)
            {
                if (!oldButtonsObject[i].gameObject.name.Equals("Content")) GameObject.Destroy(oldButtonsObject[i].gameObject);
            }
        }

        for (int i = 0; i < BDList.Count; i++)
        {
            SearchItemCell CI = GameObject.Instantiate(SearchItem2).GetComponent<SearchItemCell>();
            CI.gameObject.SetActive(true);
            cname = string.Format(BDList[i].goodsname);
            CI.SetData(cname, 0, BDList[i].equipId, 1);
            object[] os = { CI };
            CI.GetComponent<Button>().onClick.AddListener(() => OnClickBCBtn(CI.gameObject, os));
            if (BDList[i].equipId == mark[2])
            {
                CI.SetSeclected(true);
                CurBigButton = CI;
            }
            CI.transform.SetParent(this.Content_BigClass.transform);
            CI.transform.localPosition = Vector3.zero;
            CI.transform.localScale = Vector3.one;
        }
        this.Content_BigClass.transform.localPosition = Vector2.zero;
	}

	public void AddColorButton()
	{
        Transform[] oldButtonsObject = this.Content_Color.GetComponentsInChildren<Transform>();
        if (oldButtonsObject != null)
        {
            for (int i = oldButtonsObject.Length - 1; i >= 0; i--)
            {
                if (!oldButtonsObject[i].gameObject.name.Equals("Content")) GameObject.Destroy(oldButtonsObject[i].gameObject);
            }
        }

        // Counts only the cells actually shown, for the panel sizing below.
        int itemNum = 0;
        for (int i = 0; i < CDList.Count; i++)
        {
            // Rows whose index or mark is -1 are never listed. On tab 1, rows whose mark is 2 are
            // skipped as well.
            if (CDList[i].index == -1) continue;
            if (CDList[i].mark == -1) continue;
            if(PropTab2 == 1 && CDList[i].mark == 2) continue;
            itemNum++;
            SearchItemCell CI = GameObject.Instantiate(SearchItem2).GetComponent<SearchItemCell>();
            CI.gameObject.SetActive(true);
            String b = CDList[i].colorName;
            CI.SetData(b, CDList[i].index, CDList[i].index, 1);
            CI.SetColor2(CDList[i].index);
            object[] os = { CI };
            CI.GetComponent<Button>().onClick.AddListener(() => OnClickCoBtn(CI.gameObject, os));
            if (CDList[i].index == mark[3])
            {
                CI.SetSeclected(true);
                CurColorButton = CI;
            }
            CI.transform.SetParent(this.Content_Color.transform);
            CI.transform.localPosition = Vector3.zero;
            CI.transform.localScale = Vector3.one;
        }
        Vector2 sizeDelta = Panel_Color.GetComponent<RectTransform>().sizeDelta;
        // Height is 55 per cell plus 5. The panel is shifted down by half the space saved compared
        // with four cells, using integer division, then up by 5. Example: 3 cells give height 170
        // and y = original − 27 + 5 = original − 22, while 4 cells give 225 and original + 5.
        Panel_Color.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, (55 * itemNum) + 5);
        Panel_Color.transform.localPosition = new Vector3(Panel_Color_Pos.x, Panel_Color_Pos.y - (55 * (4 - itemNum) / 2) + 5, Panel_Color_Pos.z);

        this.Content_Color.transform.localPosition = Vector2.zero;
	}

    /// <summary>
    /// 刷新属性列表
    /// </summary>
    public void AddAttrButton()
    {
        Transform[] oldButtonsObject = this.Content_Attribute.GetComponentsInChildren<Transform>();
        if (oldButtonsObject != null)
        {
            for (int i = oldButtonsObject.Length - 1; i >= 0; i--)
            {
                if (!oldButtonsObject[i].gameObject.name.Equals("Content")) GameObject.Destroy(oldButtonsObject[i].gameObject);
            }
        }

        for (int i = 0; i < ATList.Count; i++)
        {
            SearchItemCell CI = GameObject.Instantiate(SearchItem2).GetComponent<SearchItemCell>();
            CI.gameObject.SetActive(true);
            // Attribute names are translated here, because ATList stores the raw keys.
            String b = TeldeRia.Common.Data.GameGlobal.GetLang(ATList[i].attibutename);
            CI.SetData(b, 0, ATList[i].id, 1);
            object[] os = { CI };
            CI.GetComponent<Button>().onClick.AddListener(() => OnClickAttributeBtn(CI.gameObject, os));
            if (ATList[i].id == mark[5])
            {
                CI.SetSeclected(true);
                CurAttributeButton = CI;
            }
            CI.transform.SetParent(this.Content_Attribute.transform);
            CI.transform.localPosition = Vector3.zero;
            CI.transform.localScale = Vector3.one;
        }
        this.Content_Attribute.transform.localPosition = Vector2.zero;
    }

    /// <summary>
    /// Fills the goods list from the given ShopGoods. Null or empty input clears both goods columns
    /// and returns without changing NeedDouble or the panel sizes.
    /// </summary>
    public void AddNoticeEquipSearch(List<ShopGoods> datas)
    {
        //清空按钮
        UIUtility.DestroyAllChild(this.Content_Equip.transform);
        UIUtility.DestroyAllChild(this.Content_Equip2.transform);

        if (null == datas || datas.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < datas.Count; i++)
        {
            ShopGoods db = datas[i];
            SearchItemCell CI = GameObject.Instantiate(SearchItem2).GetComponent<SearchItemCell>();
            CI.gameObject.SetActive(true);
            // Each goods id is resolved to its config node for title and colour; the node is
            // expected to exist.
            GoodNode g = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(db.GoodsID);
            CI.SetData(TeldeRia.Common.Data.GameGlobal.GetLang(g.Title), db.Colour, db.GoodsID, 2);
            CI.SetNum(db.GoodsNum);
            CI.SetColor(g);
            object[] os = { CI };
            CI.GetComponent<Button>().onClick.AddListener(() => OnClickEPBtn(CI.gameObject, os));
            if (db.GoodsID == mark[4])
            {
                CI.SetSeclected(true);
                CurEquipButton = CI;
            }
            // The total count decides the column, not the index, so all cells go to the same
            // container. More than five goods use the two-column Content_Equip2.
            if (datas.Count > 5)
            {
                CI.transform.SetParent(this.Content_Equip2.transform);
                NeedDouble = true;
            }
            else
            {
                CI.transform.SetParent(this.Content_Equip.transform);
                NeedDouble = false;
            }
            CI.transform.localPosition = Vector3.zero;
            CI.transform.localScale = Vector3.one;
        }
        if (!NeedDouble)
        {
            // Single column: height is 55·n + 5, shifted down by half the room five cells would
            // leave free, then down 5 more. Example: n = 3 gives height 170 and y = original − 55
            // − 5.
            int equipSearchNum = datas.Count;
            Vector2 sizeDelta = Panel_Equip.GetComponent<RectTransform>().sizeDelta;
            Panel_Equip.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, (55 * equipSearchNum) + 5);
            Panel_Equip.transform.localPosition = new Vector3(Panel_Equip_Pos.x, Panel_Equip_Pos.y - (55 * (5 - equipSearchNum) / 2) - 5, Panel_Equip_Pos.z);
        }
        else
        {
            // Two columns: height covers n/2 rows, with n capped at 16. Example: n = 10 gives
            // height 280 and y = original + (−110)/4 − 5 = original − 27 − 5, since C# integer
            // division truncates toward zero; n = 20 is treated as 16, giving height 445 and y =
            // original − 115.
            int equipSearchNum = datas.Count;
            if (equipSearchNum > 16) equipSearchNum = 16;
            Vector2 sizeDelta = Panel_Equip2.GetComponent<RectTransform>().sizeDelta;
            Panel_Equip2.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, (55 * equipSearchNum / 2) + 5);
            Panel_Equip2.transform.localPosition = new Vector3(Panel_Equip_Pos2.x, Panel_Equip_Pos2.y + (55 * (8 - equipSearchNum) / 4) - 5, Panel_Equip_Pos2.z);
        }
    }


	//跨服从服务器筛选信息
    /// <summary>
    /// 添加装备按钮
    /// </summary>
    public void AddEquipButtonfromServer()
    {
        //清空按钮
        Transform[] oldButtonsObject = this.Content_Equip.GetComponentsInChildren<Transform>();
        if (oldButtonsObject != null)
        {
            for (int i = oldButtonsObject.Length - 1; i >= 0; i--)
            {
                if (!oldButtonsObject[i].gameObject.name.Equals("Content")) GameObject.Destroy(oldButtonsObject[i].gameObject);
            }
        }
        Transform[] oldButtonsObject2 = this.Content_Equip2.GetComponentsInChildren<Transform>();
        if (oldButtonsObject2 != null)
        {
            for (int i = oldButtonsObject2.Length - 1; i >= 0; i--)
            {
                if (!oldButtonsObject2[i].gameObject.name.Equals("Content")) GameObject.Destroy(oldButtonsObject2[i].gameObject);
            }
        }
        for (int i = 0; i < BuyPageUI.CatalogueList.Count; i++)
        {
            SearchItemCell CI = GameObject.Instantiate(SearchItem2).GetComponent<SearchItemCell>();
            CI.gameObject.SetActive(true);
            GoodNode g = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(BuyPageUI.CatalogueList[i].GoodsID);
            CI.SetData(TeldeRia.Common.Data.GameGlobal.GetLang(g.Title), BuyPageUI.CatalogueList[i].Colour, BuyPageUI.CatalogueList[i].GoodsID, 2);
            CI.SetNum(BuyPageUI.CatalogueList[i].GoodsNum);
			CI.SetColor(g);
            object[] os = { CI };
            CI.GetComponent<Button>().onClick.AddListener(() => OnClickEPBtn(CI.gameObject, os));
            if (BuyPageUI.CatalogueList[i].GoodsID == mark[4])
            {
                CI.SetSeclected(true);
                CurEquipButton = CI;
            }
            if (BuyPageUI.CatalogueList.Count > 5)
            {
                CI.transform.SetParent(this.Content_Equip2.transform);
                NeedDouble = true;
            }
            else
            {
                CI.transform.SetParent(this.Content_Equip.transform);
                NeedDouble = false;
            }
            CI.transform.localPosition = Vector3.zero;
            CI.transform.localScale = Vector3.one;
        }

        if (!NeedDouble)
        {
            int equipSearchNum = BuyPageUI.CatalogueList.Count;
            Vector2 sizeDelta = Panel_Equip.GetComponent<RectTransform>().sizeDelta;
            Panel_Equip.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, (55 * equipSearchNum) + 8);
            Panel_Equip.transform.localPosition = new Vector3(Panel_Equip_Pos.x, Panel_Equip_Pos.y - (55 * (5 - equipSearchNum) / 2) - 5, Panel_Equip_Pos.z);
        }
        else
        {
            int equipSearchNum = BuyPageUI.CatalogueList.Count;
            if (equipSearchNum > 16) equipSearchNum = 16;
            Vector2 sizeDelta = Panel_Equip2.GetComponent<RectTransform>().sizeDelta;
            Panel_Equip2.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, (55 * equipSearchNum / 2) + 18);
            Panel_Equip2.transform.localPosition = new Vector3(Panel_Equip_Pos2.x, Panel_Equip_Pos2.y + (55 * (8 - equipSearchNum) / 4) - 5, Panel_Equip_Pos2.z);
        }
    }


    /// <summary>
    /// 添加装备按钮
    /// </summary>
    public void AddEquipButton()
    {
        // Re-runs only the three filter steps; no cells are rebuilt.
        GetItem();
        GetColorClassItem();
        GetEquipClassItem();
    }

	/// <summary>
	/// 全界面Lab显示
	/// </summary>
	public void InitLabel()
	{
		// This local is always true, so IMG_CiTiao1 is visible exactly when ShowColorSelect is
		// true.
		bool showColorSelect = true;
		{
			// Each lookup expects a row for the current slot value. FirstOrDefault yields null
			// otherwise, and the field read that follows throws.
			OccupationData OD = ODList.Where(m => m.ToOccupation == mark[0]).FirstOrDefault();
			Label_Odcco.text = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang(OD.goodsname));
			LevelData LD = LDList.Where(m => m.level == mark[1]).FirstOrDefault();
			Label_Level.text = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("{0}~{1}级"), LD.minlevel, LD.maxlevel);
			BigClassData BD = BDList.Where(m => m.equipId == mark[2]).FirstOrDefault();
			Label_BigClass.text = string.Format(BD.goodsname);
			ColorData CD = CDList.Where(m => m.index == mark[3]).FirstOrDefault();
			Label_Color.text = CD.colorName;
            // colorValue is parsed as a base-16 unsigned integer before conversion; a non-hex
            // string makes Convert throw.
            Cash_Color1 = GlobalMethod.HexToColorEx(System.Convert.ToUInt32(CD.colorValue, 16));
            Label_Color.color = Cash_Color1;
            AttributeData AT = ATList.Where(m => m.id == mark[5]).FirstOrDefault();
            Label_Attribute.text = TeldeRia.Common.Data.GameGlobal.GetLang(AT.attibutename);
            // The ">= N" text is formatted first and then passed through the language lookup.
            InputNum.text = TeldeRia.Common.Data.GameGlobal.GetLang(string.Format(">= {0}", AttributeValue.ToString()));
		}
        IMG_CiTiao1.SetActive(ShowColorSelect == showColorSelect);
        IMG_CiTiao2.SetActive(!ShowColorSelect);
	}

	/// <summary>
	/// 装备名称显示
	/// </summary>
	public void SetEquipLabel()
	{
		// NONE, meaning nothing was picked yet, and NOT_UPDATE, meaning another list was used
		// last, both reset the goods slot. It becomes the first row of TradeMatchList5, or 0 when
		// the filters left nothing; only right after a goods pick is the chosen id kept.
		if (Equip_UPDate == ButtonUpdateState.NONE || Equip_UPDate == ButtonUpdateState.NOT_UPDATE)
		{
			if (TradeMatchList5 != null && TradeMatchList5.Count > 0)
			{
				mark[4] = TradeMatchList5[0].GoodsID;
			}
			else
			{
				mark[4] = 0;
			}
		}
		// A null node, for id 0 or an unknown id, empties the label and clears IsSecleced, which
		// blocks the search button.
		GoodNode GN = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(mark[4]);
		if (null == GN)
		{
			Label_Equip.text = string.Empty;
			IsSecleced = false;
		}
		else
		{

			IsSecleced = true;
			string currentLevelStr = string.Empty;
			Label_Equip.text = string.Format("{0}{1}", currentLevelStr, TeldeRia.Common.Data.GameGlobal.GetLang(GN.Title));
			Cash_Color2 = GlobalMethod.HexToColorEx(System.Convert.ToUInt32(GN.GoodsColor, 16));
			Label_Equip.color = Cash_Color2;
		}
	}


	/// <summary>
	/// 第一阶段匹配，包括职业，等级，类型
	/// </summary>
	public void GetItem()
	{
		if (null != TradeMatchList) { TradeMatchList.Clear(); }
        if (null != TradeMatchList1) { TradeMatchList1.Clear(); }
        if (null != TradeMatchList2) { TradeMatchList2.Clear(); }

        // An occupation slot of -1 skips the lookup, which leaves every later list empty.
        // Otherwise TradeMatchList is replaced by the returned list.
        if (mark[0] != -1)
        {
            TradeMatchList = DataTableManager.Get<ConfigTradeGoodsData>().FindTradeGoodsDatasByOccupation(mark[0]);

            for (int i = 0; i < TradeMatchList.Count; i++)
            {
                ConfigTradeGoodsData.TradeGoodsData tr = TradeMatchList[i];
                // Keeps only rows with PropTab1 equal to 1 and a PropTab2 equal to the current
                // tab.
                if (tr.PropTab1 == 1 && tr.PropTab2 == this.PropTab2)
                {
                    TradeMatchList1.Add(tr);
                }
            }
        }


        for (int i = 0; i < TradeMatchList1.Count; i++)
        {
            ConfigTradeGoodsData.TradeGoodsData tr = TradeMatchList1[i];
            // Second narrowing, by level band and category. For example, mark[1] = 3 and mark[2] =
            // 7 keep rows with EquipLevel 3 and EquipType1 7.
            if (tr.EquipLevel == mark[1] && tr.EquipType1 == mark[2])
            {
                TradeMatchList2.Add(tr);
            }
        }
	}

	/// <summary>
	/// Narrows TradeMatchList2 to the current colour, so it must run after GetItem.
	/// </summary>
	public void GetColorClassItem()
	{
        if (null != TradeMatchList4) { TradeMatchList4.Clear(); }

		for (int i = 0; i < TradeMatchList2.Count; i++)
		{
            ConfigTradeGoodsData.TradeGoodsData tr = TradeMatchList2[i];
			if (tr.EquipColour == mark[3])
            {
                TradeMatchList4.Add(tr);
            }
		}
	}

	/// <summary>
	/// Copies into TradeMatchList5 the rows of TradeMatchList4 whose colour matches mark[3].
	/// SetEquipLabel uses its first row as the default goods.
	/// </summary>
	public void GetEquipClassItem()
	{
		if (null != TradeMatchList5) { TradeMatchList5.Clear(); }

        for (int i = 0; i < TradeMatchList4.Count; i++)
        {
            ConfigTradeGoodsData.TradeGoodsData tr = TradeMatchList4[i];
            if (tr.EquipColour == mark[3])
            {
                TradeMatchList5.Add(tr);
            }
        }
	}

	/// <summary>
	/// Compares an element's ToOccupation attribute with the player's occupation. A missing or
	/// empty value returns 0, an equal value returns the occupation, -1 returns -1, and anything
	/// else returns -3. For underscore lists the loop body returns on its first pass, so the first
	/// entry decides, for example "-1_2" gives -1. Non-numeric entries make int.Parse throw.
	/// </summary>
	public int PraseOccupation(XElement xt)
	{
		string toOccupation = GameGlobal.GetXElementAttributeStr(xt, "ToOccupation", string.Empty);
		if(string.IsNullOrEmpty(toOccupation))
		{
			return 0;
		}
		int GameOccupation = GameGlobal.Data.roleData.Occupation;
		if(toOccupation.Contains("_"))
		{
			string[]  OccupationArr = toOccupation.Split('_');
			for (int i = 0; i < OccupationArr.Length; i++) 
			{
				if(int.Parse(OccupationArr[i]) == GameOccupation)
				{
					return GameOccupation;
				}
				else
				{
					if(int.Parse(OccupationArr[i]) == -1)
					{
						return - 1;
					}
					return -3;
				}
			}
		}
		else
		{
			if(int.Parse(toOccupation) == GameOccupation)
			{
				return GameOccupation;
			}
			else
			{
				if(int.Parse(toOccupation) == -1)
				{
					return -1;
				}
				return -3;
			}
		}
		return -3;
	}

	public void OnClickCloseBtn(GameObject go)
	{
		SetAllfalse();
	}

	/// <summary>
	/// The highlight is swapped only when a current cell is held, and the Refresh rebuild
	/// highlights from mark anyway. The handler stores the id in slot 0, flags occupation as
	/// updated, runs a full Refresh including the classify request, and closes the panels.
	/// </summary>
	public void OnClickODBtn(GameObject btn, object[] s)
	{
        SearchItemCell odccf = s[0] as SearchItemCell;
		if(null != CurOdccButton)
		{
			CurOdccButton.SetSeclected(false);
			CurOdccButton = odccf;
			CurOdccButton.SetSeclected(true);
		}
		mark[0] = odccf.Goodsid;
		SetUpdate(1);
		Refresh ();
		SetAllfalse ();
	}

	public void OnClickLVBtn(GameObject btn, object[] s)
	{
        SearchItemCell lv = s[0] as SearchItemCell;
		if (null != CurLevelButton)
        {
            CurLevelButton.SetSeclected(false);
            CurLevelButton = lv;
            CurLevelButton.SetSeclected(true);
        }
        mark[1] = lv.Goodsid;
		SetUpdate(2);
		Refresh ();
		SetAllfalse ();
	}

	public void OnClickBCBtn(GameObject btn, object[] s)
	{
        SearchItemCell bc = s[0] as SearchItemCell;
		if (null != CurBigButton)
        {
            CurBigButton.SetSeclected(false);
            CurBigButton = bc;
            CurBigButton.SetSeclected(true);
        }
        mark[2] = bc.Goodsid;
		SetUpdate(3);
		Refresh ();
		SetAllfalse ();
	}

	public void OnClickCoBtn(GameObject btn, object[] s)
	{
        SearchItemCell co = s[0] as SearchItemCell;
        if (null != CurColorButton)
        {
            CurColorButton.SetSeclected(false);
            CurColorButton = co;
            CurColorButton.SetSeclected(true);
        }
        mark[3] = co.Goodsid;
        // A colour pick also updates ColorLabel.
        ColorLabel = co.Goodsid;
		SetUpdate(4);
		Refresh ();
		SetAllfalse ();
	}

	public void OnClickEPBtn(GameObject btn, object[] s)
	{
        SearchItemCell ep = s[0] as SearchItemCell;
        if (null != CurEquipButton)
        {
            CurEquipButton.SetSeclected(false);
            CurEquipButton = ep;
            CurEquipButton.SetSeclected(true);
        }
		// A goods pick also adopts that goods' colour into slot 3, so the colour list and filters
		// follow the chosen goods. SetUpdate(5) makes SetEquipLabel keep this id.
		mark[4] = ep.Goodsid;
		mark[3] = ep.Color;
		SetUpdate(5);
		Refresh ();
		SetAllfalse ();
	}

    public void OnClickAttributeBtn(GameObject btn, object[] s)
    {
        SearchItemCell at = s[0] as SearchItemCell;
        if (null != CurAttributeButton)
        {
            CurAttributeButton.SetSeclected(false);
            CurAttributeButton = at;
            CurAttributeButton.SetSeclected(true);
        }
        
        mark[5] = at.Goodsid;
        SetUpdate(6);
        Refresh();
        SetAllfalse();
    }

	/// <summary>
	/// Closes everything first, so at most one panel is open. The first three arrows turn −90° and
	/// the other three +90°; states without a case, NONE and SMALLCLASS, only close everything.
	/// </summary>
	public void SetActive(ButtonState State)
	{
		SetAllfalse();
		switch(State)
		{
		case ButtonState.ODCCUPATION:
			Closeobj[0].gameObject.SetActive(true);
			BTN_Od_Arrow.transform.localRotation = Quaternion.Euler(0,0,-90);
			Panel_OD.SetActive(true);
			break;
		case ButtonState.LEVEL:
			Closeobj[1].gameObject.SetActive(true);
			BTN_Level_Arrow.transform.localRotation = Quaternion.Euler(0,0,-90);
			Panel_Level.SetActive(true);
			break;
		case ButtonState.BIGCLASS:
			Closeobj[2].gameObject.SetActive(true);
			BTN_BigClass_Arrow.transform.localRotation = Quaternion.Euler(0,0,-90);
			Panel_BigClass.SetActive(true);
			break;
		case ButtonState.COLOR:
			Closeobj[3].gameObject.SetActive(true);
			BTN_Color_Arrow.transform.localRotation = Quaternion.Euler(0,0,90);
			Panel_Color.SetActive(true);
			break;
		case ButtonState.EQUIP:
			Closeobj[4].gameObject.SetActive(true);
			BTN_Equip_Arrow.transform.localRotation = Quaternion.Euler(0,0,90);
            // Shows whichever column layout the last goods-list builder chose.
            Panel_Equip.SetActive(!NeedDouble);
            Panel_Equip2.SetActive(NeedDouble);
			break;
        case ButtonState.Attribute:
            Closeobj[5].gameObject.SetActive(true);
            BTN_Attribute_Arrow.transform.localRotation = Quaternion.Euler(0, 0, 90);
            Panel_Attribute.SetActive(true);
            break;
		}
	}

	/// <summary>
	/// The null checks let this run before Awake has found the objects. It also resets every arrow
	/// to 0° and plays the click sound on each call.
	/// </summary>
	public void SetAllfalse()
	{
        GlobalMethod.PlayUISound("ui_8", "ui");
		if(null != Panel_OD)
		{
			Panel_OD.SetActive(false);
		}
		if(null != Panel_Level)
		{
			Panel_Level.SetActive(false);
		}
		if(null != Panel_BigClass)
		{
			Panel_BigClass.SetActive(false);
		}
		if(null != Panel_Color)
		{
			Panel_Color.SetActive(false);
		}
		if(null != Panel_Equip)
		{
			Panel_Equip.SetActive(false);
		}
        if (null != Panel_Equip2)
        {
            Panel_Equip2.SetActive(false);
        }
        if (null != Panel_Attribute) {
            Panel_Attribute.SetActive(false);
        }
		for(int i = 0;i < Closeobj.Length ;i++ )
		{
			if(null != Closeobj[i])
			{
				Closeobj[i].gameObject.SetActive(false);
			}
		}

		if (null != BTN_Od_Arrow)
		{
			BTN_Od_Arrow.transform.localRotation = Quaternion.Euler(0,0,0);
		}

		if (null != BTN_Level_Arrow)
		{
			BTN_Level_Arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}

		if (null != BTN_BigClass_Arrow)
		{
			BTN_BigClass_Arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}

		if (null != BTN_Color_Arrow)
		{
			BTN_Color_Arrow.transform.localRotation = Quaternion.Euler(0,0,0);
		}

		if (null != BTN_Equip_Arrow)
		{
			BTN_Equip_Arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
        if (null != BTN_Attribute_Arrow)
        {
            BTN_Attribute_Arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
	}

	/// <summary>
	/// Resets the flags, then marks one as UPDATE: 1 occupation, 2 level, 3 category, 4 colour, 5
	/// goods, 6 attribute. Any other value leaves all of them reset.
	/// </summary>
	public void SetUpdate(int btn)
	{
		SetAllNotUpdate();
		switch (btn)
		{
		case 1:
			OD_UPDate = ButtonUpdateState.UPDATE;
			break;
		case 2:
			Level_UPDate = ButtonUpdateState.UPDATE;
			break;
		case 3:
			BigClass_UPDate = ButtonUpdateState.UPDATE;
			break;
		case 4:
			Color_UPDate = ButtonUpdateState.UPDATE;
			break;
		case 5:
			Equip_UPDate = ButtonUpdateState.UPDATE;
			break;
        case 6:
            Attribute_UPDate = ButtonUpdateState.UPDATE;
            break;
		}
	}

	public void SetAllNotUpdate()
	{
		Level_UPDate = ButtonUpdateState.NOT_UPDATE;
		BigClass_UPDate = ButtonUpdateState.NOT_UPDATE;
		SmallClass_UPDate = ButtonUpdateState.NOT_UPDATE;
		Color_UPDate = ButtonUpdateState.NOT_UPDATE;
		Equip_UPDate = ButtonUpdateState.NOT_UPDATE;
        Attribute_UPDate = ButtonUpdateState.NOT_UPDATE;
	}

	private void OtherPlayerSellingGoodsRequest()
	{
		// Searches only after SetEquipLabel has found goods. Routing tries TradeNotice first, then
		// BuyPageUI, then the network manager. Quality mode sends goods id, colour and PropTab2 −
		// 1, while attribute mode sends every category slot with the attribute id and
		// AttributeValue. The last fallback always sends the attribute form, whatever the mode.
		if(IsSecleced)
		{
            if (null != TradeNotice)
            {
                if (ShowColorSelect)
                {
                    TradeNotice.SendTradeNoticeSearch(mark[4], mark[3], 0, PropTab2 - 1, 1);
                    TradeNotice.UIState = TradeNoticeGoodsUI.NoticeUiState.SHOW_ITEM;
                }
                else
                {
                    GameNetworkManager.OtherPlayerSellingEquipCiTiaoRequest(1, PropTab2, mark[2], mark[0], mark[1], mark[3], 1, mark[5], 1, AttributeValue, 1);
                    TradeNotice.UIState = TradeNoticeGoodsUI.NoticeUiState.SHOW_ITEM;
                }                
            }
            else if (null != BuyPageUI)
            {
                if (ShowColorSelect)
                {
                    BuyPageUI.OtherSellGoodsRequest(mark[4], mark[3], 1, PropTab2 - 1, 0, 1);
                }
                else
                {
                    BuyPageUI.OtherSellEquipCiTiaoRequest(1, PropTab2, mark[2], mark[0], mark[1], mark[3], 0, mark[5], 1, AttributeValue, 1);
                }                
            }
            else
            {
                GameNetworkManager.OtherPlayerSellingEquipCiTiaoRequest(1, PropTab2, mark[2], mark[0], mark[1], mark[3], 1, mark[5], 1, AttributeValue, 1);
            }
		}
		else
		{
			// Shown when the current filters resolved to no goods.
			HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("当前无匹配条件的装备"));
		}
	}

	//点击状态
	public enum ButtonState
	{
		NONE,
		ODCCUPATION,
		LEVEL,
		BIGCLASS,
		SMALLCLASS,
		COLOR,
		EQUIP,
        Attribute
	}

	//刷新状态
	public enum ButtonUpdateState
	{
		/// <summary>
		/// NONE is the value every flag has before SetUpdate or SetAllNotUpdate first runs.
		/// </summary>
		NONE,
		NOT_UPDATE,
		UPDATE
	}

	//等级具体数据
	public class LevelData
	{
		public int id;
		/// <summary>
		/// Key compared with mark[1] and EquipLevel; minlevel and maxlevel bound the band.
		/// </summary>
		public int level;
		public int minlevel;
		public int maxlevel;
	}

	//装备类型具体数据
	public class BigClassData
	{
		public int id;
		/// <summary>
		/// Key compared with mark[2] and with the trade rows' EquipType1.
		/// </summary>
		public int equipId;
		public string goodsname = string.Empty;
	}

	//装备小类的具体数据
	public class SmaClassData
	{
		public int id;
		public int EquipType2;
		public int ToOccupation;
		public int Conetction;
		public string goodsname = string.Empty;
	}

	//装备颜色具体数据
	public class ColorData
	{
		/// <summary>
		/// index is compared with mark[3]. mark holds the config's ColumnName and drives the filter
		/// in AddColorButton.
		/// </summary>
		public int index;
		public string colorName = string.Empty;
		public string colorValue = string.Empty;
		public int color;
        public int mark;
	}

    //装备属性具体数据
    public class AttributeData
    {
        /// <summary>
        /// Key compared with mark[5] and sent as the attribute id in attribute searches.
        /// </summary>
        public int id;
        public String attibutename = string.Empty;
    }
}
