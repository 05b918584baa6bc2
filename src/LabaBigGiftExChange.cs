/*
 * Runs an exchange panel that turns a chosen amount of one currency into another at a configured
 * ratio and sends the request to the server. Awake looks up the child widgets by path. Start wires
 * the button and server-message listeners, reads the ratio and fills the labels. Every change to
 * the amount goes through the SelectCount setter, which keeps the amount label and the preview
 * total in step. The amount comes from the plus and minus buttons or a numeric keyboard, and is
 * capped by the player's Money4 balance. The server's reply code either refreshes the balance or
 * shows a hint.
 */
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LabaBigGiftExChange : MonoBehaviour
{
    private Button CloseBtn;
    private Text lblDesc;
    private Text ExchangeRatio;
    private Text MyMoneyVal;
    private Button subBtn;

    private Text InputBak;
    private Text ExchangeNum;

    private Button AddBtn;
    private Text GetMoneyVal;

    private Button ExchangeBtn;

    Transform _keyBoardRoot;
    /// <summary>
    /// Created lazily on the first tap of the amount label and reused after that.
    /// </summary>
    NumberKeyboardUI _keyBoard;       //数字键盘
    /// <summary>
    /// Cached balance that AddBtnCallBack caps against; only RefreshMyMoney updates it, so it stays
    /// 0 until a refresh runs.
    /// </summary>
    int myMoney = 0;       //本账户的钻石

    int selectCount = 0;
    /// <summary>
    /// Stays 1 unless the SwapRatio system parameter is non-empty.
    /// </summary>
    int exchangeRatio = 1;      //兑换比例
    /// <summary>
    /// The setter is the one place that syncs the amount label and the preview; e.g. value 3 with a
    /// ratio of 10 shows "3" and a preview of "30".
    /// </summary>
    public int SelectCount
    {
        get
        {
            return selectCount;
        }
        set
        {
            selectCount = value;
            subBtn.interactable = selectCount != 1;
            InputBak.text = value.ToString();

            GetMoneyVal.text = (value * exchangeRatio).ToString();
        }
    }

    /// <summary>
    /// Each path must match the prefab hierarchy; if Find returns null, the GetComponent call
    /// throws a NullReferenceException.
    /// </summary>
    void Awake()
    {
        CloseBtn = transform.Find("Btn_Close").GetComponent<Button>();
        lblDesc = transform.Find("LeftContent/lblDesc").GetComponent<Text>();
        ExchangeRatio = transform.Find("LeftContent/ExchangeRatio").GetComponent<Text>();
        MyMoneyVal = transform.Find("RightContent/MyMoneyVal").GetComponent<Text>();
        subBtn = transform.Find("RightContent/SubBtn/SubBtn (1)").GetComponent<Button>();
        InputBak = transform.Find("RightContent/Btn_BuyAmountVal/Text").GetComponent<Text>();
        AddBtn = transform.Find("RightContent/AddBtn/AddBtn (1)").GetComponent<Button>();
        GetMoneyVal = transform.Find("RightContent/GotMoneyVal").GetComponent<Text>();

        ExchangeBtn = transform.Find("RightContent/ExchangeBtn").GetComponent<Button>();

        _keyBoardRoot = transform.Find("RightContent/Num_kayCode");
    }

    // Use this for initialization
    void Start ()
    {
        // Server message 994 is routed to Response_ShopExchangeDiamondYuanbao for as long as this
        // gameObject is registered.
        MonoEventManager.AddServerMsgListener(gameObject, 994, Response_ShopExchangeDiamondYuanbao);
        CloseBtn.onClick.AddListener(OnCloseBtnCallBack);
        subBtn.onClick.AddListener(SubBtnCallBack);
        // The amount label itself is clickable and opens the numeric keyboard instead of taking
        // typed text.
        EventTriggerListener.Get(InputBak.gameObject).onClick = Btn_BuyAmountValFunc;
        AddBtn.onClick.AddListener(AddBtnCallBack);
        ExchangeBtn.onClick.AddListener(ExchangeBtnCallBack);

        var txt = GameGlobal.GetSystemParamByName("SwapRatio");
        if (txt != string.Empty)
        {
            // int.Parse throws if the parameter is not a plain integer.
            exchangeRatio = int.Parse(txt);
        }

        // Has to run after the ratio is read, because the SelectCount setter inside it multiplies
        // by exchangeRatio.
        SetExchangeinfo();
    }

    /// <summary>
    /// 设置兑换界面的信息
    /// </summary>
    private void SetExchangeinfo()
    {
        string expstar = GameGlobal.GetLang(GameGlobal.GetLangByID(102));
        if (expstar != null)
        {
            // Turns literal backslash-r-backslash-n sequences in the localized text into real line
            // breaks.
            lblDesc.text = expstar.Replace("\\r\\n", "\r\n");
        }
        else
        {
            lblDesc.text = "请配置 Language.Xml 表格 ID 为 102";
        }

        int diamondAmount = 1;
        string ratioLabel=GameGlobal.GetLang("兑换比例");
        string zuanshi=GameGlobal.GetLang("钻石");
        string shuijing=GameGlobal.GetLang("水晶");
        // With a ratio of 10 this gives "label:1diamond=10crystal", where each word is the
        // localized text for that key.
        ExchangeRatio.text =string.Format("{0}:{1}{2}={3}{4}",ratioLabel,diamondAmount,zuanshi,exchangeRatio,shuijing) ;
        // Starts at 1 so the amount and preview labels are filled before any input.
        SelectCount = 1;
    }

    public void RefreshMyMoney()
    {
        // Called after a successful exchange so the displayed balance matches the server.
        myMoney = PlayerInfo.GetInt(PlayerInfo.Type.Money4);
        MyMoneyVal.text = myMoney.ToString();
    }

    void OnCloseBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        // Only hides the panel; listeners and the cached keyboard survive for the next time it is
        // shown.
        this.gameObject.SetActive(false);
    }


    private void Btn_BuyAmountValFunc(GameObject obj)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (_keyBoard == null)
            _keyBoard = UIUtility.AddNumberKeyboard(_keyBoardRoot);
        int money = PlayerInfo.GetInt(PlayerInfo.Type.Money4);
        // Limits keyboard input to 1 through the current Money4 balance, shows digits in InputBak
        // and reports the result to NumValue.
        _keyBoard.OpenKeyboardUI(1, money, NumValue, InputBak);
    }
    /// <summary>
    /// 数字小于1表示关闭小键盘
    /// </summary>
    /// <param name="value"></param>
    public void NumValue(int value)
    {
        // -1 and 0 both mean the keyboard closed without a usable value, so the amount falls back
        // to 1.
        if (value == -1 || value == 0)
        {
            InputBak.text = "1";
            GetMoneyVal.text = (int.Parse(InputBak.text) * exchangeRatio).ToString();
            SelectCount = int.Parse(InputBak.text);
        }
        else
        {
            InputBak.text = value.ToString();

            // Clamps to the live balance; e.g. entering 500 with a balance of 120 leaves "120".
            InputBak.text = int.Parse(InputBak.text) <= PlayerInfo.GetInt(PlayerInfo.Type.Money4) ? InputBak.text : PlayerInfo.GetStr(PlayerInfo.Type.Money4);

            SelectCount = int.Parse(InputBak.text);

            // A zero balance clamps the amount to 0, so it is raised back to the minimum of 1.
            if (SelectCount == 0)
            {
                SelectCount = 1;
            }
        }
        // Keyboard input can jump past several steps at once, so both buttons are re-enabled or
        // disabled against the new amount.
        CheckValue();
    }

    void CheckValue()
    {
        // Minus works only above 1, and plus only below the live balance.
        subBtn.interactable = int.Parse(this.InputBak.text) > 1;
        AddBtn.interactable = int.Parse(this.InputBak.text) < PlayerInfo.GetInt(PlayerInfo.Type.Money4);
    }
    //减
    void SubBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        int delta = 1;
        // Math.Max plus the reset below keeps the amount at no less than 1.
        SelectCount = Math.Max(SelectCount - delta, 0);
        if (SelectCount == 0)
        {
            SelectCount = 1;
        }
    }

    void AddBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        int delta = 1;
        // Capped at the cached balance; when myMoney is 0, Min gives 0 and the next check raises
        // it to 1.
        SelectCount = Math.Min(SelectCount + delta, myMoney);
        if (SelectCount == 0)
        {
            SelectCount = 1;
        }
    }

    /// <summary>
    /// 兑换按钮点击回调，发送兑换请求
    /// </summary>
    void ExchangeBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_9", "ui");
        // Blocks a request for zero units and shows the localized hint instead.
        if(SelectCount==0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("钻石不足，无法兑换"));
            return;
        }
        //发送兑换请求
        GameNetworkManager.Request_ShopExchangeDiamondYuanbao(SelectCount);
    }
    /// <summary>
    /// 兑换响应
    /// </summary>
    /// <param name="e"></param>
    public void Response_ShopExchangeDiamondYuanbao(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // The first response field holds the result code: 1 is success and the negative codes map
        // to hint texts.
        int rseult = Convert.ToInt32(e.fields[0]);
        string str = string.Empty;
        switch (rseult)
        {
            // On success the balance is re-read and other listeners are told through the
            // ShopUIExchange channel to refresh.
            case 1: RefreshMyMoney();
                LogicEvnetSystem.Publish("ShopUIExchange", "RefreshCrystal");
                break;        //成功
            case -1: str = "钻石不足"; break;
            case -2: str = "扣除钻石失败"; break;
            case -3: str = "添加元宝失败"; break;
            default:
                {
                    // Unknown codes are only logged; str stays empty, so no hint is shown.
                    NKDebugTool.LogErrorFormat("未知错误: {0}", rseult);
                }
                break;
        }
        // Only the known failure codes fill str, so success and unknown codes show no hint.
        if (str != string.Empty)
            HintMsgView.Hint(string.Format(GameGlobal.GetLang(str)));
    }
}
