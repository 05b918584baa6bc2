/*
 * Dialog that moves funds between the player's Money2 holdings and a player shop's operating gold,
 * either depositing (PUT_INTO, SHANGJIA) or withdrawing (TAKE). Cashstate has to be set before the
 * object is enabled, because OnEnable reads it to work out the withdrawable amount, the starting
 * value and which labels to show. SetPageContent sets the title, and SetPutIntoText sets the
 * SHANGJIA minimum. The amount in Money changes through the plus/minus buttons, the number
 * keyboard or typed input. Each of these paths caps Money at the current limit and refreshes the
 * step buttons through CheckTackMoneyShowBtn. OK sends PlayerTakeGoldNumRequest, and both OK and
 * cancel close the page through ShopSonPage.
 */
using TeldeRia;
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// 存入提取资金界面
/// </summary>
public class TakeCash : MonoBehaviour
{
    /// <summary>
    /// PUT and SHANGJIAPUT are aliases with the same values as PUT_INTO and SHANGJIA, so checks
    /// against PUT_INTO or SHANGJIA also match them.
    /// </summary>
    public enum CashState
    {
        NONE,
        TAKE,
        PUT_INTO,
        SHANGJIA,
        PUT = PUT_INTO,
        SHANGJIAPUT = SHANGJIA,
    }

    /// <summary>
    /// This is read by OnEnable, the buttons and the keyboard callbacks, so changing it while the
    /// dialog is enabled does not relayout the labels until the next OnEnable.
    /// </summary>
    [HideInInspector]
    public CashState Cashstate;
    [HideInInspector]
    public PlayerShopUI PlayerShop;
    GameObject PlayerShopObj;
    [HideInInspector]
    public ShopSonPage ShopSonUI;
    GameObject ShopSonObj;
    Button OKBtn;
    Button CanselBtn;

    Button PlusBtn;
    Button SubTractBtn;
    InputField InputNum;
    Text InputTextNum;
    Text Content;
    Text CanGetMoneyTittle;
    Text CanGetMoneyNum;
    Transform KeyBordPoint01;
    [HideInInspector]
    public long Money = 1;
    /// <summary>
    /// This is the lower bound used to disable the minus button. It is 1 except in SHANGJIA, where
    /// OnEnable raises it to the configured parameter.
    /// </summary>
    public long minMoney = 1;
    /// <summary>
    /// This is shop OperateGold minus ConfigGoldShopParam.GoldMarketTotalRunMoney. It is recomputed
    /// in OnEnable and on typed TAKE input, and it can be negative.
    /// </summary>
    [HideInInspector]
    public long CanGetMoney;
    Text desc;
    long temp_price;
    void Awake()
    {
        // The object must sit under a ShopSonPage whose own parent holds the PlayerShopUI, because
        // both are found by walking up two levels.
        ShopSonObj = transform.parent.gameObject;
        PlayerShopObj = ShopSonObj.transform.parent.gameObject;
        PlayerShop = PlayerShopObj.GetComponent<PlayerShopUI>();
        ShopSonUI = ShopSonObj.GetComponent<ShopSonPage>();
        OKBtn = transform.Find("OKBtn").GetComponent<Button>();
        CanselBtn = transform.Find("CanselBtn").GetComponent<Button>();
        PlusBtn = transform.Find("PlusBtn").GetComponent<Button>();
        SubTractBtn = transform.Find("SubTractBtn").GetComponent<Button>();
        InputNum = transform.Find("InputField").GetComponent<InputField>();
        InputTextNum = transform.Find("InputField/Text").GetComponent<Text>();
        Content = transform.Find("title").GetComponent<Text>();
        CanGetMoneyTittle = transform.Find("canget").GetComponent<Text>();
        CanGetMoneyNum = transform.Find("canget2").GetComponent<Text>();
        KeyBordPoint01 = transform.Find("fuckThis");
        InputNum.onEndEdit.AddListener((a) =>
        {
        });
        // Clicking the input field opens the number keyboard through OnClickNumInPutBtn.
        EventTriggerListener.Get(InputNum.gameObject).onClick = OnClickNumInPutBtn;
        desc = transform.Find("desc").GetComponent<Text>();
        desc.gameObject.SetActive(false);
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    /// <summary>
    /// Resets the amount to 1. The null check skips this if Awake has not found InputTextNum yet.
    /// </summary>
    public void changeCashstate()
    {
        if (InputTextNum != null)
        {
            InputTextNum.text = "1";
            Money = 1;

        }

    }

    /// <summary>
    /// Opens a number keyboard at KeyBordPoint01 with the range 0 to the current limit: CanGetMoney
    /// for TAKE, or the Money2 holdings for PUT_INTO and SHANGJIA. Each callback caps the shown
    /// text at that limit with a hint. It then re-reads Money from that text rather than from the
    /// callback value and refreshes the step buttons.
    /// </summary>
    void OnClickNumInPutBtn(GameObject go)
    {
        NumberKeyboardUI n = UIUtility.AddNumberKeyboard(KeyBordPoint01);
        if (Cashstate == CashState.TAKE)
            n.OpenKeyboardUI(0, CanGetMoney, (i) =>
           {
               long g = CanGetMoney;
               if (i > g)
               {
                   InputTextNum.text = g.ToString();
                   string hintText = string.Format(GameGlobal.GetLang("取出数量大于运营资金可取数量"));
                   HintMsgView.Hint(hintText);
               }
               Money = Convert.ToInt32(InputTextNum.text);
               CheckTackMoneyShowBtn(Money, CanGetMoney);
           },
                InputTextNum);
        else if (Cashstate == CashState.PUT_INTO)
            n.OpenKeyboardUI(0, PlayerInfo.GetLong(PlayerInfo.Type.Money2), (i) =>
            {
                var moner2 = PlayerInfo.GetLong(PlayerInfo.Type.Money2);
                if (i > moner2)
                {
                    InputTextNum.text = moner2.ToString();
                    string text = GameGlobal.GetLang("转入数量大于持有数量");
                    HintMsgView.Hint(GameGlobal.GetLang(text));
                }
                Money = Convert.ToInt32(InputTextNum.text);
                CheckTackMoneyShowBtn(Money, moner2);
            },
                InputTextNum);
        else if (Cashstate == CashState.SHANGJIA)
        {
            n.OpenKeyboardUI(0, PlayerInfo.GetLong(PlayerInfo.Type.Money2), (i) =>
            {
                var moner2 = PlayerInfo.GetLong(PlayerInfo.Type.Money2);
                if (i > moner2)
                {
                    InputTextNum.text = moner2.ToString();
                    string text = string.Format(GameGlobal.GetLang("转入数量大于持有数量"));
                    HintMsgView.Hint(text);
                }
                Money = Convert.ToInt32(InputTextNum.text);
                CheckTackMoneyShowBtn(Money, moner2);
            },
                    InputTextNum);

        }

    }

    void OnEnable()
    {
        // Example: OperateGold 50000 and GoldMarketTotalRunMoney 30000 give CanGetMoney 20000. In
        // TAKE, a negative result is displayed as 0.
        CanGetMoney = PlayerShop.ShopServerData.OperateGold - ConfigGoldShopParam.GoldMarketTotalRunMoney;
        InputNum.text = "1";
        Money = 1;
        // The buttons are refreshed for the amount 1 against CanGetMoney in every state, before
        // the SHANGJIA branch changes the starting amount.
        CheckTackMoneyShowBtn(1, (int)CanGetMoney);
        if (Cashstate == CashState.PUT_INTO)
        {
            CanGetMoneyTittle.gameObject.SetActive(false);
            CanGetMoneyNum.gameObject.SetActive(false);
            desc.gameObject.SetActive(false);
        }
        else if (Cashstate == CashState.TAKE)
        {
            CanGetMoneyTittle.gameObject.SetActive(true);
            CanGetMoneyNum.gameObject.SetActive(true);
            desc.gameObject.SetActive(false);
            CanGetMoneyNum.text = GlobalMethod.ChangeNumColor(((CanGetMoney <= 0) ? 0 : CanGetMoney).ToString());
        }
        else if (Cashstate == CashState.SHANGJIA)
        {
            CanGetMoneyTittle.gameObject.SetActive(false);
            CanGetMoneyNum.gameObject.SetActive(false);
            desc.gameObject.SetActive(false);
            // SHANGJIA starts at the shouxufei Value from the GoldShopParam resource XML and uses
            // it as minMoney. It is parsed with int.Parse, so it must be an integer string.
            XElement x = GameGlobal.GetGameResXml("GoldShopParam");
            XElement node = GameGlobal.GetXElement(x, "Param", "Name", "shouxufei");
            string str = GameGlobal.GetXElementAttributeStr(node, "Value", string.Empty, false);
            InputNum.text = str;
            Money = int.Parse(str);
            minMoney = int.Parse(str);
        }

    }
    /// <summary>
    /// Restores the defaults so the next opening starts at 1 and the SHANGJIA minimum does not
    /// carry over to other states.
    /// </summary>
    void OnDisable()
    {
        InputNum.text = "1";
        Money = 1;
        minMoney = 1;
    }
    void Start()
    {
        OKBtn.onClick.AddListener(() =>
        {
            // This check comes first and returns, so a zero or negative amount sends nothing and
            // leaves the dialog open.
            if (Money <= 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您的输入有误，请输入正确的数字"));
                return;
            }
            // Deposits (PUT_INTO and SHANGJIA) send request type 1, and TAKE sends type 2, each
            // with the current Money.
            if (Cashstate == CashState.PUT_INTO)
            {
                if (Money <= 0)
                    HintMsgView.Hint(GameGlobal.GetLang("请输入操作数"));
                else
                    PlayerShop.PlayerTakeGoldNumRequest(1, Money);
            }
            else if (Cashstate == CashState.SHANGJIA)
            {
                if (Money <= 0)
                    HintMsgView.Hint(GameGlobal.GetLang("请输入操作数"));
                else
                    PlayerShop.PlayerTakeGoldNumRequest(1, Money);
            }
            else if (Cashstate == CashState.TAKE)
            {
                if (Money <= 0)
                    HintMsgView.Hint(GameGlobal.GetLang("请输入操作数"));
                else
                    PlayerShop.PlayerTakeGoldNumRequest(2, Money);
            }
            // Any positive amount closes the dialog here, including in NONE, where no request is
            // sent.
            ShopSonUI.SetPageActive(ShopSonUI.pSate = ShopSonPage.PageState.NONE);
        });
        CanselBtn.onClick.AddListener(() =>
        {
            ShopSonUI.SetPageActive(ShopSonUI.pSate = ShopSonPage.PageState.NONE);
        });
        PlusBtn.onClick.AddListener(() =>
        {
            OnClickPriceBtn(1); ;
        });
        SubTractBtn.onClick.AddListener(() =>
        {
            OnClickPriceBtn(0); ;
        });
    }
    /// <summary>
    /// Steps Money by one: type 1 adds and type 0 subtracts with a floor of 1, and a Money of 0
    /// counts as 1 first. Deposits are then capped at the Money2 holdings, and TAKE at OperateGold
    /// minus 12000 (not below 0), with a hint when the cap applies. Example: with Money 5 and 5
    /// held, plus gives 6, which is capped back to 5 and disables plus.
    /// </summary>
    public void OnClickPriceBtn(int type)
    {
        if (Money == 0)
        {
            Money = 1;
        }
        temp_price = Money;
        if (type == 1)
        {
            temp_price++;
        }
        else if (type == 0)
        {
            temp_price--;
            if (temp_price <= 1)
            {
                temp_price = 1;
            }
        }
        long g = 0;
        if (Cashstate == CashState.PUT_INTO || Cashstate == CashState.SHANGJIA)
        {
            long moneyleft = PlayerInfo.GetLong(PlayerInfo.Type.Money2);
            g = moneyleft;
            if (temp_price > moneyleft)
            {
                string hintText = string.Format(GameGlobal.GetLang("转入数量大于持有数量"));
                HintMsgView.Hint(hintText);
                temp_price = moneyleft;
            }
        }
        else if (Cashstate == CashState.TAKE)
        {
            // The plus-button limit here is CanGetMoney, while the clamp below subtracts 12000
            // from OperateGold.
            g = (int)CanGetMoney;
            long opretor = PlayerShop.ShopServerData.OperateGold;
            if (temp_price > opretor - 12000)
            {
                string hintText = string.Format(GameGlobal.GetLang("取出数量大于运营资金可取数量"));
                HintMsgView.Hint(hintText);
                temp_price = opretor - 12000;
                if (temp_price <= 0)
                    temp_price = 0;
            }
        }
        Money = temp_price;
        InputTextNum.text = temp_price.ToString();
        CheckTackMoneyShowBtn(Money, g);
    }


    /// <summary>
    /// Enables both step buttons, then disables minus at or below minMoney and plus at or above the
    /// cap. A cap of 0 or less leaves plus enabled. Example: with minMoney 1, amount 1 and cap 10,
    /// only minus is disabled.
    /// </summary>
    private void CheckTackMoneyShowBtn(long tackMoney, long canTackMoney)
    {
        PlusBtn.interactable = true;
        SubTractBtn.interactable = true;
        if (tackMoney <= minMoney)
        {
            SubTractBtn.interactable = false;
        }
        if (tackMoney >= canTackMoney && canTackMoney > 0)
        {
            PlusBtn.interactable = false;
        }
    }

    public void OnClickInput(GameObject go)
    {
    }
    /// <summary>
    /// Handles typed input by stripping leading zeros, parsing the result into Money and capping it
    /// for the current state with hints. Each character goes through int.Parse, so the value must
    /// contain only digits.
    /// </summary>
    public void OnClickInputNum(string value)
    {
        string inputStr = value;
        char[] inputChars = inputStr.ToCharArray();
        List<char> charList = new List<char>(inputChars);
        int zeroCount = -1;
        bool hasLeadingZero = false;
        for (int i = 0; i < charList.Count; i++)
        {
            // zeroCount counts the leading zeros minus one, and the loop below removes up to zeroCount+1 characters,
            // keeping at least one.
            // The first non-zero digit stops the count.
            if (int.Parse(charList[i].ToString()) == 0 && i == 0)
            {
                zeroCount++;
                hasLeadingZero = true;
            }
            else
            {
                if (hasLeadingZero)
                {
                    if (int.Parse(charList[i].ToString()) == 0)
                    {
                        zeroCount++;
                        hasLeadingZero = true;
                        continue;
                    }
                }
                if (hasLeadingZero)
                {

                    if (int.Parse(charList[i].ToString()) != 0)
                    {
                        hasLeadingZero = false;
                    }
                }
            }
        }
        // Example: "007" gives zeroCount 1, so two characters are removed and "7" is left. "100"
        // leaves zeroCount at -1 and removes nothing.
        for (int i = 0; i < zeroCount + 1 && charList.Count > 1; i++)
        {
            charList.RemoveAt(0);
        }
        int charCount = charList.Count;
        StringBuilder builder = new StringBuilder(charCount);
        for (int i = 0; i < charCount; i++)
        {
            builder.Append(charList[i]);
        }
        string digits = builder.ToString();
        // An all-zero input such as "000" keeps a single "0", so the amount becomes 0.
        Money = int.Parse(digits);
        if (Cashstate == CashState.PUT_INTO)
        {
            var moner2 = PlayerInfo.GetLong(PlayerInfo.Type.Money2);
            if (Money > moner2)
            {
                Money = moner2;
                InputNum.text = GlobalMethod.ChangeNumColor(moner2);
                string text = string.Format(GameGlobal.GetLang("转入数量大于持有数量"));
                HintMsgView.Hint(GameGlobal.GetLang(text));
            }
        }
        else if (Cashstate == CashState.SHANGJIA)
        {
            var moner2 = PlayerInfo.GetLong(PlayerInfo.Type.Money2);
            // Enforces the minimum from SetPutIntoText. If the holdings are below it, Money
            // becomes the holdings and a shortfall hint is shown. Otherwise Money is kept between
            // the minimum and the holdings.
            if (moner2 < shangJiaMongy)
            {
                Money = moner2;
                InputNum.text = GlobalMethod.ChangeNumColor(moner2);
                string text = string.Format(GameGlobal.GetLang("资金不足"));
                HintMsgView.Hint(GameGlobal.GetLang(text));
            }
            else if (Money > moner2)
            {
                Money = moner2;
                InputNum.text = GlobalMethod.ChangeNumColor(moner2);
                string text = string.Format(GameGlobal.GetLang("转入数量大于持有数量"));
                HintMsgView.Hint(GameGlobal.GetLang(text));
            }
            else if (Money < shangJiaMongy)
            {
                Money = shangJiaMongy;
                InputNum.text = GlobalMethod.ChangeNumColor(moner2);
            }
        }
        else if (Cashstate == CashState.TAKE)
        {
            // Recomputes CanGetMoney from the current shop data before capping, so the cap follows
            // any OperateGold change since OnEnable.
            var moner2 = CanGetMoney = PlayerShop.ShopServerData.OperateGold - ConfigGoldShopParam.GoldMarketTotalRunMoney;
            if (Money > moner2)
            {
                Money = moner2;
                InputNum.text = GlobalMethod.ChangeNumColor(moner2);
                string text = GameGlobal.GetLang("取出数量大于运营资金数量");
                HintMsgView.Hint(GameGlobal.GetLang(text));
            }
        }

        // This runs after every branch, so any text written above is replaced by the final Money.
        InputNum.text = GlobalMethod.ChangeNumColor(Money);

    }
    CashState _state;
    /// <summary>
    /// Sets the title prompt, and SHANGJIA shares the deposit prompt. Content is looked up here if
    /// Awake has not run, so this works before the first enable.
    /// </summary>
    public void SetPageContent(CashState state)
    {
        _state = state;
        if (null == Content)
        {
            Content = transform.Find("title").GetComponent<Text>();
        }

        if (state == CashState.PUT_INTO)
        {
            Content.text = GameGlobal.GetLang("请输入需要存入的资金");
        }
        else if (state == CashState.TAKE)
        {
            Content.text = GameGlobal.GetLang("请输入需要提取的资金");
        }
        else if (state == CashState.SHANGJIA)
        {
            Content.text = GameGlobal.GetLang("请输入需要存入的资金");
        }

    }
    int shangJiaMongy = 0;
    /// <summary>
    /// Stores the SHANGJIA minimum that OnClickInputNum checks and builds the desc note around it.
    /// Awake and OnEnable both turn desc off.
    /// </summary>
    public void SetPutIntoText(int money)
    {
        shangJiaMongy = money;
        desc.text = GameGlobal.GetLang("(每次最少投入") + money + GameGlobal.GetLang("运营资金)");
    }
}
