/*
 * Runs a multi-step view that exchanges one owned goods item either for a gift card or for a goods
 * pack. OnEnter clears the inputs, asks the server for today's exchange count, and assigns
 * goodsData. That assignment loads the goods and card config nodes and starts a fresh
 * m_JDCardData. Each assignment to showState rebuilds the screen through SetUpCurShowState, which
 * either toggles one panel or opens a confirmation box. The Next handlers validate a field, store
 * it in m_JDCardData and advance the state. The flow ends in SendJDCard or ConversionGoodsPack,
 * and each of these closes the view before sending its request. The static members keep a '|'
 * joined list of card IDs in PlayerPrefs.
 */
using DG.Tweening;
using TeldeRia.Common.Config;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
public class JDCardView : BaseView
{
    Button btnClose;
    Text txtTittle;
    Button btnSend;

    /// <summary>
    /// Steps of the exchange flow. ShowFirstConfirm and ShowTwiceConfirm only open a message box,
    /// so the panel that was active before stays visible behind it.
    /// </summary>
    private enum ShowState
    {
        ShowDes,           // 显示说明
        ShowFirstConfirm,  // 第一次确认，查看能否换京东卡
        ShowTwiceConfirm,  // 二次确认是否继续换京东卡
        ShowNameInput,     // 姓名填写
        ShowIDNumberInput, // 身份证号填写
        ShowAliPayAccountInput, //支付宝号填写
        ShowAddressInput,  // 详细地址填写
        ShowAllInfo,       // 展示当前填写的个人信息
    }

    /// <summary>
    /// PlayerPrefs key holding every saved card ID as a single '|' separated string.
    /// </summary>
    private static readonly string jingdongCardKey = "jingdongCardKey";

    private ShowState m_ShowState;
    /// <summary>
    /// The property has only a setter, and every assignment reruns SetUpCurShowState, even when the
    /// value is unchanged. Change the state through this property, not through m_ShowState, or the
    /// panels will not follow.
    /// </summary>
    private ShowState showState { set { m_ShowState = value; SetUpCurShowState(); } }

    private TeldeRia.Common.Data.GoodsData m_GoodsData;
    private TeldeRia.Common.Data.JDCardData m_JDCardData;
    private TeldeRia.Common.Config.NodeJDCard m_NodeJDCard;
    private GoodNode m_NodeGoods;

    /// <summary>
    /// A null value is replaced by a new GoodsData with a fixed GoodsID, so the config lookups
    /// below always get an ID. Each assignment also rebuilds m_JDCardData, which drops any personal
    /// data entered earlier.
    /// </summary>
    private TeldeRia.Common.Data.GoodsData goodsData {
            set {
                    m_GoodsData = value;
                    if (m_GoodsData == null) {
                            m_GoodsData = new TeldeRia.Common.Data.GoodsData();
                            m_GoodsData.GoodsID = 38003810;
                    }
                    if (m_GoodsData != null) {
                            m_NodeGoods = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(m_GoodsData.GoodsID);
                            m_NodeJDCard = DataTableManager.Get<ConfigJDCard>().GetNode(m_GoodsData.GoodsID);
                            // With no gift-card config node the view closes, but the setter still
                            // goes on to build m_JDCardData; OnEnter then stops early when
                            // m_NodeJDCard is null.
                            if (m_NodeJDCard == null) {
                                    CloseView();
                                    HintMsgView.Hint("Jingdongka.xml 中找不到" + m_NodeGoods.ID);
                            }
                    }
                    // itemUid takes the item instance Id, not the config GoodsID. The server
                    // request in SendJDCard is built from this object.
                    m_JDCardData = new JDCardData();
                    m_JDCardData.itemUid = m_GoodsData.Id;
                    m_JDCardData.roleId = GameGlobal.Data.roleData.RoleID;
            }
    }
    

    Button btnFillAgain;
    Button btnCommit;

    Button btnConversionGoodsPack;

    GameObject goDesRoot;
    Button btnDesNext;

    GameObject goNameInputRoot;
    InputField inputFiledName;
    Button btnNameNext;

    GameObject goIDNumberRoot;
    Button btnIDNumberNext;
    InputField inputFiledIDNumber;

    GameObject goAliPayAcountRoot;
    Button btnAliPayNext;
    InputField inputFiledAliPayAccount;

    GameObject goAddressRoot;
    Button btnAddressNext;
    InputField inputFiledAddress;

    GameObject goAllInfoRoot;
    Button btnAllInfoNext;
    Text txtCheckName;
    Text txtCheckIDNumber;
    Text txtCheckAliPayAccount;
    Text txtCheckAddress;

    Text txtDesc;
    Text txtRemainNum;    

    GameObject goItemTemplate;
    Transform transformItemPackRoot;

    /// <summary>
    /// Caches widgets by fixed hierarchy paths. If a child is renamed or moved, Find returns null
    /// and the GetComponent call throws.
    /// </summary>
    private void Awake()
    {
        txtTittle = transform.Find("FixedObj/TextViewTittle").GetComponent<Text>();
        btnClose = transform.Find("FixedObj/CloseBtn").GetComponent<Button>();
        Image backGroundTexture = btnClose.GetComponent<Image>();
        btnSend = transform.Find("Content/Send").GetComponent<Button>();
        goDesRoot = transform.Find("JDCardConversion/DesRoot").gameObject;
        goNameInputRoot = transform.Find("JDCardConversion/NameInputRoot").gameObject;
        goIDNumberRoot = transform.Find("JDCardConversion/IDNumberInputRoot").gameObject;
        goAliPayAcountRoot = transform.Find("JDCardConversion/AliPayAcountInputRoot").gameObject;
        goAddressRoot = transform.Find("JDCardConversion/AddressInputRoot").gameObject;
        goAllInfoRoot = transform.Find("JDCardConversion/InfoCheckInputRoot").gameObject;
        txtDesc = transform.Find("JDCardConversion/DesRoot/ScrollView/Viewport/Content/TextDesc").GetComponent<Text>();
        btnDesNext = transform.Find("JDCardConversion/DesRoot/btnNext").GetComponent<Button>();
        btnNameNext = transform.Find("JDCardConversion/NameInputRoot/btnNext").GetComponent<Button>();
        btnIDNumberNext = transform.Find("JDCardConversion/IDNumberInputRoot/btnNext").GetComponent<Button>();
        btnAliPayNext = transform.Find("JDCardConversion/AliPayAcountInputRoot/btnNext").GetComponent<Button>();
        btnAddressNext = transform.Find("JDCardConversion/AddressInputRoot/btnNext").GetComponent<Button>();
        // This path is the same one used for btnCommit below, so both fields hold the same Button.
        // Only btnAllInfoNext gets a listener in RegisterBtn.
        btnAllInfoNext = transform.Find("JDCardConversion/InfoCheckInputRoot/btnCommit").GetComponent<Button>();
        txtRemainNum = transform.Find("JDCardConversion/TextRemainNum").GetComponent<Text>();

        goItemTemplate = transform.Find("GoodsPackConversion/ItemTemplate").gameObject;
        transformItemPackRoot = transform.Find("GoodsPackConversion/ItemRoot");

        btnFillAgain = transform.Find("JDCardConversion/InfoCheckInputRoot/btnFillAgain").GetComponent<Button>();
        btnConversionGoodsPack = transform.Find("GoodsPackConversion/FixedObj/btnConvertGoodsPack").GetComponent<Button>();


        btnCommit = transform.Find("JDCardConversion/InfoCheckInputRoot/btnCommit").GetComponent<Button>();
        inputFiledName = transform.Find("JDCardConversion/NameInputRoot/InputFieldName").GetComponent<InputField>();
        inputFiledIDNumber = transform.Find("JDCardConversion/IDNumberInputRoot/InputFieldIDNumber").GetComponent<InputField>();
        inputFiledAliPayAccount = transform.Find("JDCardConversion/AliPayAcountInputRoot/InputFieldAliPayAcount").GetComponent<InputField>();
        inputFiledAddress = transform.Find("JDCardConversion/AddressInputRoot/InputFieldAddress").GetComponent<InputField>();

        txtCheckName = transform.Find("JDCardConversion/InfoCheckInputRoot/ItemRoot/InfoItemRoot/InfoItemName/Text").GetComponent<Text>();
        txtCheckIDNumber = transform.Find("JDCardConversion/InfoCheckInputRoot/ItemRoot/InfoItemRoot/InfoItemIDNumber/Text").GetComponent<Text>();
        txtCheckAliPayAccount = transform.Find("JDCardConversion/InfoCheckInputRoot/ItemRoot/InfoItemRoot/InfoItemAliPayAccount/Text").GetComponent<Text>();
        txtCheckAddress = transform.Find("JDCardConversion/InfoCheckInputRoot/ItemRoot/InfoItemRoot/InfoItemAddress/Text").GetComponent<Text>();
    }

    /// <summary>
    /// Called from OnEnter so a reopened view starts blank. Going back through btnFillAgain does
    /// not call it, so the earlier text is still in the fields.
    /// </summary>
    private void ClearAllInput()
    {
        inputFiledName.text = string.Empty;
        inputFiledIDNumber.text = string.Empty;
        inputFiledAliPayAccount.text = string.Empty;
        inputFiledAddress.text = string.Empty; 
    }


    /// <summary>
    /// Compares the counted login days with the config requirement. For example, 3 days against
    /// LoginDays 5 gives false. m_NodeJDCard must already be set, which OnEnter ensures before any
    /// button can call this.
    /// </summary>
    private bool CheckContinueLoginTime()
    {
        if (GetLoginDays()>=m_NodeJDCard.LoginDays)
        {
           return true;
        }
        return false;
    }

    /// <summary>
    /// Gates the flow on the description panel. When both checks fail, only the login-day box is
    /// shown, because that branch is tested first. At this step the count check uses &lt;=, so a
    /// count equal to MaxExchangeNum still passes.
    /// </summary>
    private void OnClickDesNext()
    {
        bool loginDaysSatisfy = CheckContinueLoginTime();
        // JDCardGetNum is the exchanged-today count last received from the server, as shown by
        // UpdateRemainNum.
        bool remainNumEnough = GameNetworkManager.JDCardGetNum <= DataTableManager.Get<ConfigJDCard>().MaxExchangeNum;

        if (loginDaysSatisfy&&remainNumEnough)
        {
            showState = ShowState.ShowFirstConfirm;
            return;
        }

        if (!loginDaysSatisfy)
        {
            ShowNotMatchLoginDay();
        }
        else if(!remainNumEnough)
        {
            ShowNotEnoughRemain();
        }


    }

    private bool CheckContinueLoginDays()
    {
        return true;
    }

    /// <summary>
    /// Shows a message box whose second label is the goods-pack option. A callback value of 2
    /// switches to the pack; any other value just closes the box.
    /// </summary>
    private void ShowNotEnoughRemain()
    {
        string[] dicOpperate = { GameGlobal.GetLang("确定"), GameGlobal.GetLang("换礼包")};
        string strTitle = GameGlobal.GetLang("京东卡兑换");
        string desc = GameGlobal.GetLang("今日的京东卡已被领完，请明日再来") + "!";

        HintMsgView.ShowMessageBox(strTitle, desc, dicOpperate, (obj) =>
        {
            if (obj == 2)
            {
                ConversionGoodsPack();
            }
        });
    }


    private void ShowNotMatchLoginDay()
    {
        string[] dicOpperate = { GameGlobal.GetLang("确定"), GameGlobal.GetLang("换礼包") };
        string strTitle = GameGlobal.GetLang("京东卡兑换");
        int destContinueLoginDaysRequired = m_NodeJDCard.LoginDays;
        int currentContinueLoginDays =GetLoginDays();
        // The localized template comes from the system parameter JDcardLoginDaysTips. Placeholder
        // {0} is filled with the required days and {1} with the counted days.
        string desc = string.Format(GameGlobal.GetLang(DataTableManager.Get<ConfigSystemParams>().GetValueByName("JDcardLoginDaysTips")), destContinueLoginDaysRequired, currentContinueLoginDays);
        HintMsgView.ShowMessageBox(strTitle, desc, dicOpperate, (obj) =>
        {
            if (obj == 2)
            {
                ConversionGoodsPack();
            }
        });
    }


    /// <summary>
    /// Counts only the streak days that fall on or after the day the item was gained. The current
    /// time minus SeriesLoginNum whole days gives the streak start. Multiplying millisecond values
    /// by 10000 turns them into DateTime ticks.
    /// </summary>
    private int GetLoginDays()
    {
        int days = 0;
        int seriesLoginDays = GameGlobal.Data.roleData.SeriesLoginNum;
        long delta = seriesLoginDays * 24L * 3600 * 1000;

        long mutableLoginTime = GameGlobal.GetCorrectLocalTimeTick() - delta;
        int loginDayOfYear = new DateTime(mutableLoginTime * 10000).DayOfYear;
        int receivedDayOfYear = new DateTime(m_GoodsData.gainTime * 10000).DayOfYear;

        // Whole calendar-day difference between the streak start date and the gain date.
        int deltaDays = (new DateTime(mutableLoginTime * 10000).Date - new DateTime(m_GoodsData.gainTime * 10000).Date).Days;

        // If the streak began on or after the gain date, the whole streak counts. Otherwise only
        // the days from the gain date through today count. Example: a 10-day streak started 10
        // days ago and an item gained 3 days ago give deltaDays -7, so days = 10 - 7 + 1 = 4.
        if(deltaDays>=0)
        {
            days = seriesLoginDays;
        }
        else
        {
            days = seriesLoginDays + deltaDays+1;
        }


        return days;
    }

    /// <summary>
    /// Only an empty name is rejected; text made of whitespace passes. The stored value is what
    /// SendJDCard sends and what ShowAllInfo displays.
    /// </summary>
    private void OnClickNameInput()
    {
        if (string.IsNullOrEmpty(inputFiledName.text))
        {
            HintMsgView.Hint(GameGlobal.GetLang("请输入名字"));
            return;
        }
        m_JDCardData.realName = inputFiledName.text;
        showState = ShowState.ShowIDNumberInput;
    }

    private void OnClickIDNumberNext()
    {
        // The ID number is checked only for an exact length of 18 characters; its content is not
        // checked.
        if (inputFiledIDNumber.text.Length!=18)
        {
            HintMsgView.Hint(GameGlobal.GetLang("身份证号码长度不正确"));
            return;
        }
        m_JDCardData.idCard = inputFiledIDNumber.text;
        showState = ShowState.ShowAliPayAccountInput;
    }

    /// <summary>
    /// The payment-account field (alipayId) only has to be non-empty.
    /// </summary>
    private void OnClickAliPayNext()
    {
        if (string.IsNullOrEmpty(inputFiledAliPayAccount.text))
        {
            HintMsgView.Hint(GameGlobal.GetLang("请输入支付宝账号"));
            return;
        }
        m_JDCardData.alipayId = inputFiledAliPayAccount.text;
        showState = ShowState.ShowAddressInput;
    }

    /// <summary>
    /// A non-empty address completes the form and moves to the summary screen.
    /// </summary>
    private void OnClickAddressNext()
    {
        if (string.IsNullOrEmpty(inputFiledAddress.text))
        {
            HintMsgView.Hint(GameGlobal.GetLang("请输入地址"));
            return;
        }
        m_JDCardData.address = inputFiledAddress.text;
        showState = ShowState.ShowAllInfo;
    }

    /// <summary>
    /// Final count check before sending. It uses a strict &lt;, so with MaxExchangeNum 10 and a
    /// count of 10 the limit box is shown instead of sending.
    /// </summary>
    private void OnClickAllInfoNext()
    {
        bool remainNumEnough = GameNetworkManager.JDCardGetNum < DataTableManager.Get<ConfigJDCard>().MaxExchangeNum;
        if (remainNumEnough)
        {
            SendJDCard();
        }
        else
        {
            ShowNotEnoughRemain();
        }
    }

    public override void StartEx()
    {
        base.StartEx();
        // The config text stores line breaks as the literal characters \r\n. The Replace call
        // turns them into real line breaks for the Text component.
        txtDesc.text = DataTableManager.Get<ConfigSystemParams>().GetValueByName("JingDongCardRedeem").Replace("\\r\\n","\r\n");

        RegisterEvent();
        RegisterBtn();
    }


    /// <summary>
    /// 刷新兑换礼包
    /// </summary>
    private void RefreshRewardGoodsPack()
    {
        // The pack shown is the one whose ID is the goods node's BaoguoID. Old cells are destroyed
        // first, then one cell with an icon and count is added per drop item.
        var nodePack = DataTableManager.Get<ConfigGoodsPackData>().GetNode(m_NodeGoods.BaoguoID);
        List<NodePackItem.ItemInfo> dropItems = nodePack.DropItemInfos;

        UIUtility.DestroyAllChild(transformItemPackRoot);

        foreach (var item in dropItems)
        {
            var cell = UIUtility.AddCell<GoodsItem>(goItemTemplate, transformItemPackRoot);
            var icon = UIUtility.AddGoodsIcon(cell.transform, item.ID, TipsSender.SysGifts, false, item.Num);
        }
    }

    /// <summary>
    /// Builds a placeholder GoodsData for goodsID through GlobalMethod.GetDummyGoodsDataMu and
    /// pushes a tips view for it.
    /// </summary>
    private void OpenItemTips(int goodsID)
    {
        GoodsData goodsData = GlobalMethod.GetDummyGoodsDataMu(
                  goodsID,
                  0,
                  0,
                  0,
                  0,
                  0,
                  1,
                  0,
                  null,
                  "1900-01-01 12:00:00",
                  "1900-01-01 12:00:00",
                  0);

        UISystem.Push(new TipsContext(new TipsData(goodsData, TipsSender.BaseDes)), false);
    }


    /// <summary>
    /// 设置当前显示的状态
    /// </summary>
    private void SetUpCurShowState()
    {
        // The remaining-count line is hidden only on the summary screen.
        txtRemainNum.gameObject.SetActive(ShowState.ShowAllInfo != m_ShowState);

        // The two confirmation states leave the panels untouched. Their message-box callbacks set
        // the next state.
        if (m_ShowState==ShowState.ShowFirstConfirm)
        {
            ShowFirstConfirm();
        }
        else if (m_ShowState==ShowState.ShowTwiceConfirm)
        {
            ShowTwiceConfirm();
        }
        else
        {
            goDesRoot.SetActive(ShowState.ShowDes == m_ShowState);
            goNameInputRoot.SetActive(ShowState.ShowNameInput == m_ShowState);
            goIDNumberRoot.SetActive(ShowState.ShowIDNumberInput == m_ShowState);
            goAliPayAcountRoot.SetActive(ShowState.ShowAliPayAccountInput == m_ShowState);
            goAddressRoot.SetActive(ShowState.ShowAddressInput == m_ShowState);
            goAllInfoRoot.SetActive(ShowState.ShowAllInfo == m_ShowState);

            // Entering the summary asks the server for the count again. The reply arrives through
            // the RemainJDCardsNum event handled by UpdateRemainNum. The summary texts are filled
            // from m_JDCardData.
            if (m_ShowState == ShowState.ShowAllInfo)
            {
                GameNetworkManager.C2SGetReaminJDCardNum();
                ShowAllInfo(m_JDCardData);
            }
        }
    }

    private void RegisterEvent()
    {
        // The subscription is tied to this gameObject. Each RemainJDCardsNum UI event refreshes
        // txtRemainNum.
        MonoEventManager.Subscribe(gameObject, "RemainJDCardsNum", LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction(UpdateRemainNum));
    }

    private void RegisterBtn()
    {
        btnClose.onClick.AddListener(CloseView);
        btnSend.onClick.AddListener(SendJDCard);
        btnDesNext.onClick.AddListener(OnClickDesNext);
        btnConversionGoodsPack.onClick.AddListener(ConversionGoodsPack);
        btnNameNext.onClick.AddListener(OnClickNameInput);
        btnIDNumberNext.onClick.AddListener(OnClickIDNumberNext);
        btnAliPayNext.onClick.AddListener(OnClickAliPayNext);
        btnAddressNext.onClick.AddListener(OnClickAddressNext);
        btnAllInfoNext.onClick.AddListener(OnClickAllInfoNext);

        //重新输入信息
        btnFillAgain.onClick.AddListener(() =>
        {
            showState = ShowState.ShowDes;
        });
    }
    private bool CheckAllContinueLoginDays()
    {
        return true;
    }
    private bool CheckRemainNum()
    {
        return true;
    }

    private JDCardData GetJDCard()
    {
        return m_JDCardData;
    }

    private void ShowAllInfo(JDCardData data)
    {
        txtCheckName.text = data.realName;
        txtCheckIDNumber.text = data.idCard;
        txtCheckAliPayAccount.text = data.alipayId;
        txtCheckAddress.text = data.address;
    }

    private void ShowGoodsPack()
    {
    }

    private void ShowFirstConfirm()
    {
        // Labels are listed in button order. A callback value of 1 (pack) closes the view and uses
        // the item. A value of 2 (continue) moves to the second confirmation. Any other value
        // leaves the state unchanged.
        string[] dicOpperate = { GameGlobal.GetLang("换礼包"), GameGlobal.GetLang("继续") };
        string strTitle = GameGlobal.GetLang("京东卡兑换");
        string desc = GameGlobal.GetLang("兑换京东卡需要登录个人信息，是否继续") + "?";

        HintMsgView.ShowMessageBox(strTitle, desc, dicOpperate, (obj) =>
        {
            switch (obj)
            {
                case 1:
                    ConversionGoodsPack();
                    break;
                case 2:
                    showState = ShowState.ShowTwiceConfirm;
                    break;
            }
        });
    }

    private void ShowTwiceConfirm()
    {
        string[] dicOpperate = { GameGlobal.GetLang("换礼包"), GameGlobal.GetLang("继续") };
        string strTitle = GameGlobal.GetLang("京东卡兑换");
        // The message includes the card value from m_NodeJDCard. Choosing continue here leads to
        // the name input panel.
        string desc = $"{m_NodeJDCard.Value}{GameGlobal.GetLang("元京东卡可以兑换")}{GameGlobal.GetLang("礼包，您真的不再考虑了吗")}?";

        HintMsgView.ShowMessageBox(strTitle, desc, dicOpperate, (obj) =>
        {
            switch (obj)
            {
                case 1:
                    ConversionGoodsPack();
                    break;
                case 2:
                    showState = ShowState.ShowNameInput;
                    break;
            }
        });
    }

    /// <summary>
    /// Closes the view first, then asks the server to use one unit of this item instance (Id
    /// together with GoodsID).
    /// </summary>
    private void ConversionGoodsPack()
    {
        CloseView();
        GameNetworkManager.SpriteUseGoods(m_GoodsData.Id, m_GoodsData.GoodsID, 1, 0, string.Empty);
    }

    /// <summary>
    /// Closes the view, then sends m_JDCardData with the fields collected by the input steps.
    /// </summary>
    private void SendJDCard()
    {
        CloseView();
        GameNetworkManager.C2SJDCard(GetJDCard());
    }

    /// <summary>
    /// The order matters. The inputs are cleared and the count request is sent before goodsData
    /// loads the config nodes, and the pack list and title need those nodes. The context must be a
    /// JDCardViewContext, or the cast yields null and reading goodsData throws.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        ClearAllInput();
        GameNetworkManager.C2SGetReaminJDCardNum();

        var tempContext = context as JDCardViewContext;
        goodsData = tempContext.goodsData;  
        // The goodsData setter has already closed the view in this case, so nothing else is set
        // up.
        if (m_NodeJDCard == null)
        {
            return;
        }
        RefreshRewardGoodsPack();
        SetUpTittle();



        showState = ShowState.ShowDes;
    }

    /// <summary>
    /// Shows the count exchanged today and the count left, as MaxExchangeNum minus that count.
    /// Example: a maximum of 5 with 2 exchanged shows 2 and 3.
    /// </summary>
    private void UpdateRemainNum()
    {
        string strValue = string.Empty;

        int destJDCardNum = DataTableManager.Get<ConfigJDCard>().MaxExchangeNum;
        int currentJDCardNum = GameNetworkManager.JDCardGetNum;

        strValue = GameGlobal.GetLang("今日已兑换:") + currentJDCardNum + "     " + GameGlobal.GetLang("今日剩余:") + (destJDCardNum - currentJDCardNum);

        txtRemainNum.text = strValue;
    }

    private void UpdateContinueLoginDays()
    {

    }

    private void SetUpTittle()
    {
        // The title is the card value from config followed by a localized suffix.
        txtTittle.text = m_NodeJDCard.Value + GameGlobal.GetLang("元京东卡兑换");
    }

    /// <summary>
    /// Pops this view, then, if the top icon box exists, asks it to try showing its card
    /// confirmation.
    /// </summary>
    private void CloseView()
    {
        UISystem.Pop(UIFramework.UIType.JDCardView, true);
        if(null!=MainUI_TopIconBox.Instance)
        {
            MainUI_TopIconBox.Instance.TryShowGetJDCardConfirm();
        }
    }




    /// <summary>
    /// Loads from PlayerPrefs on the first call only. Later calls return the same list object, so
    /// changes a caller makes to it also change the cache.
    /// </summary>
    public static List<string> GetOldJDCards()
    {
        if (localCardsCache == null)
        {
            localCardsCache = GetCardIdsFormLocal();
        }
        return localCardsCache;
    }


    /// <summary>
    /// Null until GetOldJDCards or SaveOldCardId loads it.
    /// </summary>
    static List<string> localCardsCache;

    /// <summary>
    /// Returns an empty list when the key is missing or holds an empty string. Otherwise the string
    /// is split on '|', so stored IDs must not contain '|'.
    /// </summary>
    private static List<string> GetCardIdsFormLocal()
    {
        List<string> list = new List<string>();
        var bHas = PlayerPrefs.HasKey(jingdongCardKey);
        if (bHas)
        {
            string strValue = PlayerPrefs.GetString(jingdongCardKey);
            if (string.IsNullOrEmpty(strValue))
            {
                return list;
            }
            return strValue.Split('|').ToList();
        }
        return list;
    }

    /// <summary>
    /// Null cards and IDs already in the list are ignored. Otherwise the ID is appended and the
    /// whole list is written again. Example: cache a, b plus new c is stored as "a|b|c".
    /// </summary>
    public static void SaveOldCardId(JDCardData newCard)
    {
        if (newCard==null)
        {
            return;
        }
        // The cache is loaded from PlayerPrefs first if needed, so stored IDs are kept.
        if (GetOldJDCards().Contains(newCard.JDCardId))
        {
            //已经保存过了
            return;
        }

        string strValue = string.Empty;
        if (localCardsCache == null)
        {
            localCardsCache = new List<string>();
        }
        localCardsCache.Add(newCard.JDCardId);

        for (int i = 0; i < localCardsCache.Count; i++)
        {
            if (i==0)
            {
                strValue = localCardsCache[i];
            }
            else
            {
                strValue = strValue + "|" + localCardsCache[i];
            }
        }

        PlayerPrefs.SetString(jingdongCardKey, strValue);
    }

}
