/*
 * Exchange dialog that converts a Money4 balance into another currency at a configured ratio.
 * StartEx wires the buttons, the number keyboard and a server reply listener, and reads the
 * SwapRatio parameter. OnEnter positions the view, writes the ratio text and resets the amount to
 * 1. The amount lives in SelectCount, whose setter also enables or disables the minus and plus
 * buttons and updates the payout text. The +/- buttons, the keyboard and setup all change the
 * amount through that property. The exchange button sends the amount to the server, and the reply
 * either refreshes the balance or shows a hint.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Network;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.EventSystem;

public class ShopUIExchangeView : BaseView
{
    /// <summary>
    /// Currency received per unit spent; stays 1 when SwapRatio is empty.
    /// </summary>
    private int exchangeRatio = 1;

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
    private Transform _keyBoardRoot;
    private NumberKeyboardUI _keyBoard;


    /// <summary>
    /// Balance cached by RefreshMyMoney; the plus button caps against this copy, while the
    /// SelectCount setter reads PlayerInfo directly.
    /// </summary>
    private int myMoney = 0;

    private Image img_sub;
    private Image img_add;

    private int selectCount;
    public int SelectCount
    {
        get { return selectCount; }
        // Minus is disabled at 1 or below; plus is disabled when the balance is 0 or less or the
        // amount already reaches it. Example: with balance 3 and amount 3, minus is on and plus is
        // off; with ratio 10 the payout text shows 30.
        set
        {
            selectCount = value;
            if (selectCount <= 1)
            {
                spriteLoaderExt.LoadSprite(img_sub, "spineCommon", "Nshop_btn_minus1", true);
                subBtn.interactable = false;
            }
            else
            {
                spriteLoaderExt.LoadSprite(img_sub, "spineCommon", "Nshop_btn_minus", true);
                subBtn.interactable = true;
            }

            if(PlayerInfo.GetInt(PlayerInfo.Type.Money4) <= 0)
            {
                spriteLoaderExt.LoadSprite(img_add, "spineCommon", "Nshop_btn_plus1", true);
                AddBtn.interactable = false;
            }else if(selectCount < PlayerInfo.GetInt(PlayerInfo.Type.Money4))
            {
                spriteLoaderExt.LoadSprite(img_add, "spineCommon", "Nshop_btn_plus", true);
                AddBtn.interactable = true;
            }
            else
            {
                AddBtn.interactable = false;
                spriteLoaderExt.LoadSprite(img_add, "spineCommon", "Nshop_btn_plus1", true);
            }
            InputBak.text = value.ToString();
            GetMoneyVal.text = (value * exchangeRatio).ToString();

        }
    }

    void Awake()
    {
        CloseBtn = transform.Find("Btn_Close").GetComponent<Button>();
        lblDesc = transform.Find("LeftContent/lblDesc").GetComponent<Text>();
        ExchangeRatio = transform.Find("LeftContent/ExchangeRatio").GetComponent<Text>();
        MyMoneyVal = transform.Find("RightContent/MyMoneyVal").GetComponent<Text>();
        subBtn = transform.Find("RightContent/SubBtn/SubBtn (1)").GetComponent<Button>();
        InputBak = transform.Find("RightContent/Btn_BuyAmountVal/Text").GetComponent<Text>();
        img_sub = transform.Find("RightContent/SubBtn").GetComponent<Image>();
        img_add = transform.Find("RightContent/AddBtn").GetComponent<Image>();
        AddBtn = transform.Find("RightContent/AddBtn/AddBtn (1)").GetComponent<Button>();
        GetMoneyVal = transform.Find("RightContent/GotMoneyVal").GetComponent<Text>();
        ExchangeBtn = transform.Find("RightContent/ExchangeBtn").GetComponent<Button>();
        // Only the root is found here; the keyboard itself is created on the first tap of the
        // amount field.
        _keyBoardRoot = this.transform.Find("RightContent/Num_kayCode");
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    public override void StartEx()
    {
        base.StartEx();
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_EXCHANGE_DIAMONDSOR_ACER, Response_ShopExchangeDiamondYuanbao);
        CloseBtn.onClick.AddListener(OnCloseBtnCallBack);
        subBtn.onClick.AddListener(SubBtnCallBack);
        EventTriggerListener.Get(InputBak.gameObject).onClick = Btn_BuyAmountValFunc;
        AddBtn.onClick.AddListener(AddBtnCallBack);
        ExchangeBtn.onClick.AddListener(ExchangeBtnCallBack);
        // An empty parameter keeps the ratio at 1; a set but non-numeric value makes int.Parse
        // throw.
        string systemParamByName = GameGlobal.GetSystemParamByName("SwapRatio");
        if (systemParamByName != string.Empty)
        {
            this.exchangeRatio = int.Parse(systemParamByName);
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        ShopUIExchangeContent data = context as ShopUIExchangeContent;
        if(data != null)
        {
            // Only a ShopUIExchangeContent moves the view; any other context leaves its position
            // unchanged.
            transform.localPosition = data.position;
        }
        SetExchangeinfo();
        RefreshMyMoney();
    }

    private void SetExchangeinfo()
    {
        // The description comes from language ID 102, with literal \r\n sequences in the text
        // turned into real line breaks.
        string langKey = GameGlobal.GetLangByID(102);
        if (langKey != null)
        {
            this.lblDesc.text = GameGlobal.GetLang(langKey).Replace(@"\r\n", "\r\n");
        }
        else
        {
            this.lblDesc.text = GameGlobal.GetLang("请配置 Language.Xml 表格 ID 为 102");
        }
        int diamondAmount = 1;
        string ratioLabel = GameGlobal.GetLang("兑换比例");
        string diamondName = GameGlobal.GetLang("钻石");
        string crystalName = GameGlobal.GetLang("水晶");
        // Builds "label:1name=ratio name" from four localized parts, so ratio 10 shows 1 on the
        // left side and 10 on the right.
        this.ExchangeRatio.text = string.Format("{0}:{1}{2}={3}{4}", new object[]
		{
			ratioLabel, 
			diamondAmount, 
			diamondName, 
			this.exchangeRatio, 
			crystalName
		});
        // Resets the amount to 1 on each entry, which also refreshes the button states and the
        // payout text through the setter.
        SelectCount = 1;
    }

    public void RefreshMyMoney()
    {
        this.myMoney = PlayerInfo.GetInt(PlayerInfo.Type.Money4);
        MyMoneyVal.text = myMoney.ToString();

    }
    private void OnCloseBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(null, true);
    }

    private void Btn_BuyAmountValFunc(GameObject obj)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Created once under _keyBoardRoot and reused on later taps.
        if (_keyBoard == null)
        {
            _keyBoard = UIUtility.AddNumberKeyboard(_keyBoardRoot);
        }
        int val = PlayerInfo.GetInt(PlayerInfo.Type.Money4);
        // Passes a range of 1 to the current balance; the chosen number comes back through
        // NumValue.
        _keyBoard.OpenKeyboardUI(1, val, (value) => { NumValue(value); }, InputBak);
    }

    public void NumValue(int value)
    {
        if (value != -1 || value != 0)
        {
            // Amounts above the balance are clamped to it; for example, balance 5 and typed 8
            // gives 5.
            if (value > PlayerInfo.GetInt(PlayerInfo.Type.Money4))
            {
                SelectCount = PlayerInfo.GetInt(PlayerInfo.Type.Money4);
                InputBak.text = SelectCount.ToString();
            }
            else
            {
                SelectCount = value;
                InputBak.text = value.ToString();
            }
            // A 0 from the clamp or the keyboard, such as with a zero balance, is raised to 1.
            if (SelectCount == 0)
            {
                SelectCount = 1;
            }
        }
        else
        {
            InputBak.text = "1";
            GetMoneyVal.text = (int.Parse(InputBak.text) * exchangeRatio).ToString();
            SelectCount = int.Parse(InputBak.text);
        }
        // Recomputes the button states from the shown text, overriding the setter's choice: minus
        // is enabled above 1 and plus below the balance. The sprites stay as the setter left them.
        if(string.IsNullOrEmpty(InputBak.text))
        {
            subBtn.interactable = false;
            AddBtn.interactable = false;
        }
        else
        {
            subBtn.interactable = int.Parse(InputBak.text) > 1 ? true : false;
            AddBtn.interactable = int.Parse(InputBak.text) < PlayerInfo.GetInt(PlayerInfo.Type.Money4) ? true : false;
        }
    }

    private void SubBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        int value = 1;
        // Keeps a floor of 1: from 1 the Max yields 0, which is then reset to 1.
        SelectCount = System.Math.Max(SelectCount - value, 0);
        if (SelectCount == 0)
        {
            SelectCount = 1;
        }
    }
    private void AddBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        int value = 1;
        // Capped at the cached myMoney; amount 4 with myMoney 5 gives 5, while a zero balance
        // yields 0 and then 1.
        SelectCount = System.Math.Min(SelectCount + value, myMoney);
        if (SelectCount == 0)
        {
            SelectCount = 1;
        }
    }

    private void ExchangeBtnCallBack()
    {
        // With a live balance of 0 or less, shows an error hint and sound and sends no request.
        if(PlayerInfo.GetInt(PlayerInfo.Type.Money4) <= 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("钻石不足，无法兑换"));
            GlobalMethod.PlayUISound("error", "ui");
            return;
        }
        GlobalMethod.PlayUISound("ui_9", "ui");
        GameNetworkManager.Request_ShopExchangeDiamondYuanbao(SelectCount);
    }
    public void Response_ShopExchangeDiamondYuanbao(NetworkEventArgs e)
    {
        // The first reply field is the result code: 1 is success, and -1 to -3 map to hint keys
        // below.
        int nRet = System.Convert.ToInt32(e.fields[0]);
        string hint = string.Empty;
        switch (nRet)
        {
            case 1:
                // Updates the shown balance and publishes RefreshCrystal on the ShopUIExchange
                // channel for its listeners.
                RefreshMyMoney();
                LogicEvnetSystem.Publish("ShopUIExchange", "RefreshCrystal");
                break;
            case -1:
                hint = "钻石不足";
                break;
            case -2:
                hint = "扣除钻石失败";
                break;
            case -3:
                hint = "添加元宝失败";
                break;
            default:
                // Unknown codes are only logged; hint stays empty, so no message is shown.
                NKDebugTool.LogErrorFormat("未知错误: {0}", nRet);
                break;
        }
        if (hint != string.Empty)
        {
            // hint is a language key and is translated before display.
            HintMsgView.Hint(string.Format(GameGlobal.GetLang(hint)));
        }
    }
}
